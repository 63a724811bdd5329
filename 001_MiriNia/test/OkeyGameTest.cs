using Microsoft.VisualStudio.TestTools.UnitTesting;
using GCSi.protocols.applications;
using MiriNia.Okey;

namespace MiriNiaTest
{
    /// <summary>
    /// The finish rules the table checks a Bit against.
    /// </summary>
    [TestClass]
    public class OkeyGameTest
    {
        // The indicator is Red (2) 7, so the okey is Red 8, and a fake tile (5) stands for Red 8.
        private static readonly OkeyTasIdentifier indicator = new OkeyTasIdentifier(2, 7);

        private static OkeyTasIdentifier T(int color, int number)
        {
            return new OkeyTasIdentifier(color, number);
        }

        private static bool Finish(int type, params OkeyTasIdentifier[] group)
        {
            OkeyTasIdentifier[] hand = new OkeyTasIdentifier[15];
            group.CopyTo(hand, 0);
            OkeyFinishIdentifier f = new OkeyFinishIdentifier() { Groups = new[] { new FinishGroupIdentifier() { Group = group, FinishType = type } } };
            return OkeyGame.checkfinish(hand, indicator, f);
        }

        [TestMethod]
        public void GroupsOfOneNumberAndRuns()
        {
            Assert.IsTrue(Finish(1, T(1, 8), T(3, 8), T(8, 8), T(2, 8)));
            Assert.IsFalse(Finish(1, T(1, 8), T(1, 8), T(3, 8)), "a suit twice");
            Assert.IsFalse(Finish(1, T(1, 8), T(3, 8), T(8, 9)), "another number");
            Assert.IsTrue(Finish(2, T(3, 12), T(3, 13), T(3, 1)), "upwards over 13");
            Assert.IsTrue(Finish(3, T(3, 2), T(3, 1), T(3, 13)), "downwards over 1");
            Assert.IsFalse(Finish(2, T(3, 2), T(3, 5), T(3, 9)), "one suit but no run");
            Assert.IsFalse(Finish(2, T(3, 2), T(3, 3), T(1, 4)), "a run changes suit");
        }

        [TestMethod]
        public void TheFakeTileStandsForTheOkey()
        {
            Assert.IsTrue(Finish(1, T(1, 8), T(3, 8), T(5, 0)));
            Assert.IsTrue(Finish(2, T(2, 6), T(2, 7), T(5, 0)));
            Assert.IsFalse(Finish(1, T(1, 7), T(3, 7), T(5, 0)), "not the indicator's number");
        }

        [TestMethod]
        public void RemovingTheOnlyTileEmptiesTheList()
        {
            MiriNia.Util.List<OkeyTasIdentifier> hand = new MiriNia.Util.List<OkeyTasIdentifier>();
            hand.Add(T(1, 8));
            Assert.IsTrue(hand.Remove(T(1, 8)));
            hand.Add(T(3, 9));
            Assert.AreEqual(T(3, 9), hand.RemoveLast());
            Assert.AreEqual(0, hand.Count);
        }
    }
}
