using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using GCSi.protocols;
using GCSi.protocols.applications;
using GCSi.protocols.enums;
using MiriNia;
using MiriNia.Okey;

namespace MiriNiaTest
{
    /// <summary>
    /// Drives one table as a server does: its public calls, and what it publishes.
    /// </summary>
    [TestClass]
    public class OkeyApplicationHandlerTest
    {
        private static readonly string[] ids = { "c0", "c1", "c2", "c3" };
        private OkeyApplicationHandler table;
        private List<PropertyChangedEventArgs> events;

        private int points = 10;

        private OkeyApplicationHandler NewTable(int owner, out List<PropertyChangedEventArgs> events)
        {
            OkeyOptionsIdentifier options = new OkeyOptionsIdentifier() { OwnerSide = owner, RoundTurn = owner, TurnSide = owner, GamePoints = points };
            OkeyApplicationHandler t = new OkeyApplicationHandler(new ApplicationIdentifier() { rID = "t1", Type = "Okey_AppType", sub = options }, ids[owner]);
            List<PropertyChangedEventArgs> list = new List<PropertyChangedEventArgs>();
            t.PropertyChanged += (sender, args) => list.Add(args);
            events = list;
            return t;
        }

        /// <summary>Seats the three others and turns all four Ready, which deals.</summary>
        private static void StartGame(OkeyApplicationHandler t, int owner)
        {
            for (int i = 0; i < 4; i++)
                if (i != owner) t.sit(ids[i], i);
            for (int i = 0; i < 4; i++)
                t.changestate((int)LState.Ready, i);
        }

        private OkeyStartIdentifier[] Deal()
        {
            OkeyStartIdentifier[] deal = new OkeyStartIdentifier[4];
            foreach (PropertyChangedEventArgs e in events.Where(e => e.Property == "Start"))
                deal[e.Side] = (OkeyStartIdentifier)e.Value;
            return deal;
        }

        private int Turn()
        {
            return Enumerable.Range(0, 4).Single(i => table.isturn(ids[i]));
        }

        private List<PropertyChangedEventArgs> Named(string property)
        {
            return events.Where(e => e.Property == property).ToList();
        }

        private static OkeyTasIdentifier[] Hand(OkeyStartIdentifier seat)
        {
            return seat.Istaka.Where(t => t.Color != 0).ToArray();
        }

        [TestInitialize]
        public void Start()
        {
            table = NewTable(0, out events);
            StartGame(table, 0);
        }

        [TestMethod]
        public void FourReadySeatsGetAShuffledDeal()
        {
            OkeyStartIdentifier[] deal = Deal();
            Assert.AreEqual(4, Named("Start").Count);
            Assert.AreEqual(15, Hand(deal[0]).Length, "the opener holds 15");
            for (int i = 1; i < 4; i++)
                Assert.AreEqual(14, Hand(deal[i]).Length);
            OkeyTasIdentifier indicator = deal[0].Pieces[5];
            Assert.AreNotEqual(0, indicator.Color);
            // Every tile exists twice, so no tile is dealt three times.
            IEnumerable<OkeyTasIdentifier> all = deal.SelectMany(Hand).Concat(new[] { indicator });
            Assert.IsTrue(all.GroupBy(t => t).All(g => g.Count() <= 2));
            Assert.IsTrue(Enumerable.Range(0, 4).All(i => table.Players[i].State == (int)LState.Started));
            Assert.AreEqual(0, Turn());

            List<PropertyChangedEventArgs> other;
            OkeyApplicationHandler second = NewTable(0, out other);
            StartGame(second, 0);
            OkeyStartIdentifier seconddeal = (OkeyStartIdentifier)other.First(e => e.Property == "Start" && e.Side == 0).Value;
            CollectionAssert.AreNotEqual(deal[0].Istaka, seconddeal.Istaka, "two deals are not the same stash order");
        }

        [TestMethod]
        public void ReadyTwiceIsCountedOnce()
        {
            events.Clear();
            List<PropertyChangedEventArgs> other;
            OkeyApplicationHandler t = NewTable(2, out other);
            t.sit(ids[0], 0);
            t.sit(ids[1], 2);
            Assert.AreEqual(ids[2], t.getid(2), "a taken seat stays its owner's");
            t.changestate((int)LState.Ready, 0);
            t.changestate((int)LState.Ready, 0);
            t.changestate((int)LState.Ready, 2);
            t.sit(ids[1], 1);
            t.changestate((int)LState.Ready, 1);
            Assert.IsFalse(other.Any(e => e.Property == "Start"));
        }

        [TestMethod]
        public void DiscardMovesTheTurnAndTheNextSeatDraws()
        {
            OkeyStartIdentifier[] deal = Deal();
            // Nothing is discarded yet, so the side pile is empty, and a tile not in hand is refused.
            table.tascek(0);
            table.tasat(new OkeyTasIdentifier(4, 1));
            Assert.AreEqual(0, Named("TasCek").Count + Named("TasAt").Count);

            OkeyTasIdentifier discard = deal[0].Istaka[3];
            table.tasat(discard);
            Assert.AreEqual(discard, (OkeyTasIdentifier)Named("TasAt").Single().Value);
            Assert.AreEqual(1, Turn());

            table.tascek(0);
            PropertyChangedEventArgs info = Named("TasCekInfo").Single();
            Assert.AreEqual(discard, (OkeyTasIdentifier)info.Value, "the side pile holds the previous seat's discard");
            Assert.AreEqual(1, info.Side);
            table.tascek(1);
            Assert.AreEqual(1, Named("TasCekInfo").Count, "one draw a turn");

            table.tasat(discard);
            Assert.AreEqual(2, Turn());
            table.tascek(1);
            OkeyTasIdentifier centre = (OkeyTasIdentifier)Named("TasCekInfo").Last().Value;
            Assert.AreEqual(1, (int)Named("TasCek").Last().Value);
            Assert.AreNotEqual(0, centre.Color);
        }

        [TestMethod]
        public void RunningTheCentreOutDealsTheNextRound()
        {
            table.tasat(Deal()[0].Istaka[0]);
            int draws = 0;
            while (Named("Start").Count == 4)
            {
                table.tascek(1);
                table.tasat((OkeyTasIdentifier)Named("TasCekInfo").Last().Value);
                Assert.IsTrue(++draws <= 48, "106 tiles less the indicator and the deal leave 48 to draw");
            }
            Assert.AreEqual(48, draws);
            Assert.AreEqual(8, Named("Start").Count);
            // The same seat opens the new round, and the turn the table and the deal agree on.
            OkeyStartIdentifier opener = (OkeyStartIdentifier)Named("Start").Skip(4).Single(e => e.Side == 0).Value;
            Assert.AreEqual(15, Hand(opener).Length);
            Assert.AreEqual(0, Turn());
            int discards = Named("TasAt").Count;
            table.tasat(opener.Istaka[0]);
            Assert.AreEqual(discards + 1, Named("TasAt").Count);
            Assert.AreEqual(1, Turn());
        }

        [TestMethod]
        public void FinishIsCheckedAndPointsAreDeducted()
        {
            FinishGroupIdentifier group = FindFinish();
            OkeyStartIdentifier opener = Deal()[0];
            OkeyTasIdentifier indicator = opener.Pieces[5];
            OkeyTasIdentifier okey = new OkeyTasIdentifier(indicator.Color, indicator.Number % 13 + 1);
            OkeyTasIdentifier atilan = Hand(opener).First(t => !group.Group.Contains(t));

            // Refused: no groups, two tiles are no group, and tiles not in hand are no group.
            table.bit(new OkeyFinishIdentifier() { Groups = new FinishGroupIdentifier[0], Atilan = atilan });
            table.bit(new OkeyFinishIdentifier() { Groups = new[] { new FinishGroupIdentifier() { Group = group.Group.Take(2).ToArray(), FinishType = group.FinishType } }, Atilan = atilan });
            table.bit(new OkeyFinishIdentifier() { Groups = new[] { new FinishGroupIdentifier() { Group = new[] { new OkeyTasIdentifier(4, 1), new OkeyTasIdentifier(4, 2), new OkeyTasIdentifier(4, 3) }, FinishType = 2 } }, Atilan = atilan });
            Assert.AreEqual(0, Named("Bit").Count);
            Assert.IsTrue(table.Players.All(p => p.CPoints == 10));

            table.bit(new OkeyFinishIdentifier() { Groups = new[] { group }, Atilan = atilan });
            Assert.AreEqual(1, Named("Bit").Count);
            int lost = atilan.Equals(okey) ? 4 : 2;
            Assert.AreEqual(10, table.Players[0].CPoints);
            for (int i = 1; i < 4; i++)
                Assert.AreEqual(10 - lost, table.Players[i].CPoints);
            Assert.AreEqual(8, Named("Start").Count, "the next round is dealt");
            Assert.AreEqual(1, Turn());
        }

        [TestMethod]
        public void AFinishToZeroEndsTheGameAndTheNextOneStarts()
        {
            points = 2;
            Start();
            FinishGroupIdentifier group = FindFinish();
            table.bit(new OkeyFinishIdentifier() { Groups = new[] { group }, Atilan = Hand(Deal()[0]).First(t => !group.Group.Contains(t)) });
            Assert.AreEqual(4, Named("Start").Count, "no round after the game's end");
            Assert.IsTrue(table.Players.All(p => p.State == (int)LState.Sat));
            for (int i = 0; i < 4; i++)
                table.changestate((int)LState.Ready, i);
            Assert.AreEqual(8, Named("Start").Count);
            Assert.AreEqual(1, Turn(), "the next seat opens the next game");
            OkeyStartIdentifier opener = (OkeyStartIdentifier)Named("Start").Skip(4).Single(e => e.Side == 1).Value;
            table.tasat(opener.Istaka[0]);
            Assert.AreEqual(1, Named("TasAt").Count);
        }

        /// <summary>
        /// A deal is random: takes the first table whose opener holds a group of three.
        /// </summary>
        private FinishGroupIdentifier FindFinish()
        {
            FinishGroupIdentifier group;
            for (int tries = 0; (group = FindGroup(Hand(Deal()[0]))) == null; tries++)
            {
                Assert.IsTrue(tries < 500);
                Start();
            }
            return group;
        }

        /// <summary>Three tiles of one number in three suits (type 1), or a run of one suit (type 2).</summary>
        private static FinishGroupIdentifier FindGroup(OkeyTasIdentifier[] hand)
        {
            foreach (OkeyTasIdentifier t in hand.Where(t => t.Color != 5))
            {
                OkeyTasIdentifier[] same = hand.Where(o => o.Number == t.Number && o.Color != 5).GroupBy(o => o.Color).Select(g => g.First()).Take(3).ToArray();
                if (same.Length == 3)
                    return new FinishGroupIdentifier() { Group = same, FinishType = 1 };
                OkeyTasIdentifier[] run = { t, new OkeyTasIdentifier(t.Color, t.Number + 1), new OkeyTasIdentifier(t.Color, t.Number + 2) };
                if (run.All(hand.Contains))
                    return new FinishGroupIdentifier() { Group = run, FinishType = 2 };
            }
            return null;
        }

        [TestMethod]
        public void LeavingSuspendsTheGameAndAFilledTableResumesIt()
        {
            OkeyStartIdentifier[] deal = Deal();
            OkeyTasIdentifier discard = deal[0].Istaka[0];
            table.tasat(discard);
            table.leave(ids[2]);
            Assert.AreEqual("NO_ID", table.getid(2));
            Assert.AreEqual((int)LState.None, table.Players[2].State);
            Assert.IsTrue(new[] { 0, 1, 3 }.All(i => table.Players[i].State == (int)LState.Sat));
            Assert.IsFalse(table.isturn(ids[1]));
            table.tascek(1);
            Assert.AreEqual(0, Named("TasCek").Count);

            // A new player takes the seat; the same round goes on, with its racks, turn and discard.
            table.sit("c4", 2);
            for (int i = 0; i < 4; i++)
                table.changestate((int)LState.Ready, i);
            Assert.AreEqual(8, Named("Start").Count);
            OkeyStartIdentifier[] resumed = Deal();
            for (int i = 0; i < 4; i++)
                CollectionAssert.AreEqual(deal[i].Istaka, resumed[i].Istaka);
            Assert.AreEqual(14, Hand(resumed[0]).Length, "the discarded slot is empty");
            Assert.AreEqual(discard, resumed[1].Pieces[0]);
            Assert.AreEqual(1, Turn());
        }
    }
}
