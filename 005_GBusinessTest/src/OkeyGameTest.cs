/*
 * Unit tests for the Okey controller's PBit method. The constructor builds a minimal GameData with
 * a single-piece pile, creates an OkeyController from it and starts it. The test then builds a win
 * request whose groups overlap and repeat, and passes it to PBit. Private helpers make pieces by
 * colour and number and build descending runs.
 */
namespace GBusinessTest
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Microsoft.VisualStudio.TestTools.UnitTesting;
    using GBusinessLibrary.Okey.Model;
    using GBusinessLibrary.Okey.Common;
    using BrateTo.OkeyControl.Table;
    using BrateTo.OkeyControl.Enumerations;
    using BrateTo.Common;
    using System.Collections.ObjectModel;
    
    
    /// <summary>
    ///This is a test class for OkeyController and is intended
    ///to contain all OkeyController Unit Tests
    ///</summary>
    [TestClass()]
    public class OkeyGameTest
    {
        /// <summary>
        /// Built and started in the constructor; MSTest creates a new class instance for each test
        /// method, so each test gets a fresh controller.
        /// </summary>
        private OkeyController controller;

        /// <summary>
        //Every Test method has a TestContext property. This property 
        //contains values such as the current test run.
        ///</summary>
        public Microsoft.VisualStudio.TestTools.UnitTesting.TestContext TestContext
        {
            get
            {
                return testContextInstance;
            }
            set
            {
                testContextInstance = value;
            }
        }
        private Microsoft.VisualStudio.TestTools.UnitTesting.TestContext testContextInstance;

        public OkeyGameTest()
        {
            GameData data = new GameData();
            // Both directions get the enum's zero value, so the player's direction equals the
            // current turn.
            data.MyDirection = default(Direction);
            data.CurrentTurn = default(Direction);
            data.PlayInfo = new GamePlay();
            // The table's piles by PieceLocation; only Fake (5) is set: the indicator, Red 13.
            data.PlayInfo.Pieces = new ObservableCollection<Piece>[7]
            {
                null, null, null, null, null, new ObservableCollection<Piece> { this.Red(13) }, null
            }; // Sol alttaki oyuncunun taşlarını manuel veriyorum.
            // GStart runs right after construction, so PBit is only called on a started
            // controller.
            this.controller = new OkeyController(data);
            this.controller.GStart();
        }
        
        /// <summary>
        ///A test for PBit
        ///</summary>
        [TestMethod()]
        public void PBit_TakesOverlappingGroupsWithoutThrowing()
        {
            PieceGroup group1 = new PieceGroup()
            {
                this.Fake(), this.Red(2), this.Okey()
            };
            PieceGroup group2 = new PieceGroup()
            {
                this.Red(4), this.Blue(4), this.Green(4)
            };
            PieceGroup group3 = new PieceGroup()
            {
                this.Green(13), this.Yellow(13), this.Red(13), this.Okey()
            };
            PieceGroup group4 = this.Straight(TasColor.Red, 5, 13, this.Decrease);
            WinRequestEventArgs e = new WinRequestEventArgs(new RequestEventArgs());
            e.Groups = new System.Collections.Generic.List<PieceGroup>();
            // AddRange appends the other groups' pieces, so group1 ends with 3 + 3 + 4 + 4 = 14
            // pieces and shares its Piece objects with group2, group3 and group4.
            group1.AddRange(group2);
            group1.AddRange(group3);
            group1.AddRange(group4);
            e.Groups.Add(group1);
            e.Groups.Add(group3);
            e.Groups.Add(group2);
            
            // group1 is already in e.Groups, so this call acts on that same entry too.
            group1.Reverse();
            // The same group1 object is added a second time, so two entries refer to one group.
            e.Groups.Add(group1);

            // Nothing is asserted, so the test passes as long as PBit returns without throwing.
            this.controller.PBit(e);
        }

        private PieceGroup Straight(TasColor c, int s, int i, Func<int, int> func)
        {
            PieceGroup result = new PieceGroup();
            while ((s = s - 1) > 0) result.Add(this.NewPiece(c, i = func(i)));
            return result;
        }

        private Piece Fake()
        {
            return this.NewPiece(TasColor.Fake, 1);
        }

        private Piece Okey()
        {
            return this.NewPiece(TasColor.Okey, 1);
        }

        private Piece Red(int n)
        {
            return this.NewPiece(TasColor.Red, n);
        }

        private Piece Blue(int n)
        {
            return this.NewPiece(TasColor.Blue, n);
        }

        private Piece Green(int n)
        {
            return this.NewPiece(TasColor.Green, n);
        }

        private Piece Yellow(int n)
        {
            return this.NewPiece(TasColor.Yellow, n);
        }

        private Piece NewPiece(TasColor c, int n)
        {
            // Number is stored as text, so 13 becomes "13".
            return new Piece() { Color = c, Number = n + string.Empty };
        }

        private int Increase(int n)
        {
            n++;
            // Wraps past the top, so 13 becomes 1.
            if (n > 13) n = 1;
            return n;
        }

        private int Decrease(int n)
        {
            n = n - 1;
            // Stops at zero instead of wrapping, so 1 becomes 0.
            return (n < 1) ? 0 : n;
        }
    }
}
