namespace GBusinessTest
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using BrateTo.Common;
    using BrateTo.OkeyControl.Enumerations;
    using BrateTo.OkeyControl.Table;
    using GBusinessLibrary.Okey.Common;
    using GBusinessLibrary.Okey.Model;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    /// The client's rules: which tile groups finish a hand (GameFinish) and which moves the local
    /// player may make (OkeyController). Tiles are written as colour letter and number: R red,
    /// B blue, G green, Y yellow, F the fake, O an okey.
    /// </summary>
    [TestClass]
    public class OkeyRulesTest
    {
        internal static Piece P(string s)
        {
            var colors = new Dictionary<char, TasColor> { { 'R', TasColor.Red }, { 'B', TasColor.Blue }, { 'G', TasColor.Green }, { 'Y', TasColor.Yellow }, { 'F', TasColor.Fake }, { 'O', TasColor.Okey } };
            return new Piece { Color = colors[s[0]], Number = s.Length > 1 ? s.Substring(1) : "0" };
        }

        internal static List<Piece> Tiles(string s)
        {
            return s.Split(' ').Select(P).ToList();
        }

        internal static PieceGroup Group(string s)
        {
            var group = new PieceGroup();
            group.AddRange(Tiles(s));
            return group;
        }

        [TestMethod]
        [DataRow("R4 B4 G4 Y4", "Y7", FinishGroupType.SAMENUMBER, DisplayName = "one number in four colours")]
        [DataRow("R4 R4 B4", "Y7", FinishGroupType.UNKNOWN, DisplayName = "a colour twice is no set")]
        [DataRow("R1 R2 B3", "Y7", FinishGroupType.UNKNOWN, DisplayName = "a run keeps one colour")]
        [DataRow("R12 R13 R1", "Y7", FinishGroupType.SAMECOLORINCREASING, DisplayName = "upwards run wraps 13 to 1")]
        [DataRow("R1 R13 R12", "Y7", FinishGroupType.SAMECOLORDECREASING, DisplayName = "downwards run wraps 1 to 13")]
        [DataRow("F R2 R3", "R13", FinishGroupType.SAMECOLORINCREASING, DisplayName = "the fake is the indicator's successor")]
        [DataRow("F B1 G1", "R13", FinishGroupType.SAMENUMBER, DisplayName = "the fake takes the indicator's colour")]
        [DataRow("F R1 B1", "R13", FinishGroupType.UNKNOWN, DisplayName = "the fake's colour counts in a set")]
        [DataRow("O R1 R2", "Y7", FinishGroupType.SAMECOLORINCREASING, DisplayName = "an okey before 1 stands for 13")]
        [DataRow("R5 O B5 G5", "Y7", FinishGroupType.SAMENUMBER, DisplayName = "an okey fills a set")]
        public void DefineGroup_ClassifiesSetsAndRuns(string tiles, string indicator, FinishGroupType expected)
        {
            Assert.AreEqual(expected, GameFinish.DefineGroup(Tiles(tiles), P(indicator)).FinishType);
        }

        [TestMethod]
        public void DefineComposed_SplitsALongGroupIntoValidParts()
        {
            FinishGroup group = GameFinish.DefineGroup(Tiles("R1 R2 R3 B5 G5 Y5"), P("Y7"));
            Assert.AreEqual(FinishGroupType.CANDIVIDE, group.FinishType);

            List<FinishGroup> parts = GameFinish.DefineComposed(group, P("Y7"));

            Assert.AreEqual(2, parts.Count);
            Assert.AreEqual(FinishGroupType.SAMENUMBER, parts[0].FinishType);
            Assert.AreEqual(FinishGroupType.SAMECOLORINCREASING, parts[1].FinishType);
            Assert.IsNull(GameFinish.DefineComposed(GameFinish.DefineGroup(Tiles("R1 R2 R3 B5 G6 Y5"), P("Y7")), P("Y7")));
        }

        /// <summary>
        /// The local player sits South; the indicator is Red 13 (so the fake is Red 1).
        /// </summary>
        private static OkeyController Controller(Direction turn)
        {
            var data = new GameData { MyDirection = Direction.South, CurrentTurn = turn, PlayInfo = new GamePlay() };
            data.PlayInfo.Pieces = new ObservableCollection<Piece>[6];
            data.PlayInfo.Pieces[(int)PieceLocation.Fake] = new ObservableCollection<Piece> { P("R13") };
            var controller = new OkeyController(data);
            controller.GStart();
            return controller;
        }

        private static WinRequestEventArgs Win(Piece dropped, params string[] groups)
        {
            var args = new WinRequestEventArgs(new RequestEventArgs { Data = dropped });
            args.Groups = groups.Select(Group).ToList();
            return args;
        }

        [TestMethod]
        public void OkeyController_RefusesEveryMoveOutOfTurn()
        {
            OkeyController controller = Controller(Direction.East);

            Assert.AreEqual(OkeyResult.NOT_YOUR_TURN, controller.PTasCek(PieceLocation.Center).Result);
            Assert.AreEqual(OkeyResult.NOT_YOUR_TURN, controller.PTasAt(P("R5")).Result);
            Assert.AreEqual(OkeyResult.NOT_YOUR_TURN, controller.PBit(Win(P("R5"), "R1 R2 R3")).Result);
        }

        [TestMethod]
        public void OkeyController_DrawsThenThrows()
        {
            // The opening seat holds 15 tiles, so it starts by throwing.
            OkeyController controller = Controller(Direction.South);
            Assert.AreEqual(OkeyResult.DENY, controller.PTasCek(PieceLocation.Left).Result);
            Assert.AreEqual(OkeyResult.ALLOW, controller.PTasAt(P("R5")).Result);

            controller.PlayerState.Throw();
            Assert.AreEqual(OkeyResult.ALLOW, controller.PTasCek(PieceLocation.Left).Result);
            Assert.AreEqual(OkeyResult.ALLOW, controller.PTasCek(PieceLocation.Center).Result);
            Assert.AreEqual(OkeyResult.DENY, controller.PTasAt(P("R5")).Result);
            Assert.AreEqual(OkeyResult.DENY, controller.PBit(Win(P("R5"), "R1 R2 R3")).Result);

            controller.PlayerState.Draw();
            Assert.AreEqual(OkeyResult.ALLOW, controller.PTasAt(P("R5")).Result);
        }

        [TestMethod]
        public void OkeyController_WinsOnlyWithValidGroups()
        {
            Piece dropped = P("Y9");
            OResult result = Controller(Direction.South).PBit(Win(dropped, "R1 R2 R3", "F B1 G1", "Y10 Y11 Y12 B8 G8 R8"));

            Assert.AreEqual(OkeyResult.SUCCESS, result.Result);
            var data = (FinishData)result.Data;
            Assert.AreSame(dropped, data.Atilan);
            Assert.AreEqual(4, data.Data.Count);
            Assert.IsTrue(data.Data.All(g => g.Count >= 3 && g.FinishType != FinishGroupType.UNKNOWN && g.FinishType != FinishGroupType.CANDIVIDE));

            Assert.AreEqual(OkeyResult.DENY, Controller(Direction.South).PBit(Win(dropped, "R1 R2 R3", "B5 G5")).Result);
            // The only split of this group leaves a first part that is no group (R1-R5 B7).
            Assert.AreEqual(OkeyResult.DENY, Controller(Direction.South).PBit(Win(dropped, "R1 R2 R3 R4 R5 B7 Y9 G9 B9")).Result);
        }
    }
}
