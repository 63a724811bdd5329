/*
 * Holds the Okey rules as static helpers: initgame builds, shuffles and deals a 106-tile set into
 * a GameState, checkfinish validates a declared finish, and calculatepoints deducts points after a
 * finish. Tiles are compared by Color and Number. Colors 1, 2, 3 and 8 are the four ordinary
 * colors, color 6 matches any tile in the comparisons, and color 5 stands for NextPiece(fake).
 * Runs wrap from 13 to 1 through NextPiece and PreviousPiece.
 */
using System;
using MiriNia.Util;
using GCSi.protocols.applications;

namespace MiriNia.Okey
{
    class OkeyGame
    {
        public static bool calculatepoints(OkeyGameIdentifier game, OkeyTasIdentifier atilan, OkeyTasIdentifier fake)
        {
            bool isfake = false;
            // A discard counts double when it is the tile after the fake or a color 6 tile; the %
            // 13 + 1 wraps, so fake 13 gives 1 and fake 5 gives 6.
            if (atilan.Color == fake.Color && atilan.Number == fake.Number % 13 + 1)
                isfake = true;
            else if (atilan.Color == 6)
                isfake = true;
            bool end = false;
            for (int i = 0; i < 4; i++)
            {
                // Every side except the finisher loses 2 points, or 4 in the double case.
                if (i != game.Options.TurnSide)
                    game.Players[i].CPoints -= isfake ? 4 : 2;
                // The end test covers all four sides, the finisher included; with 20 starting
                // points, five double finishes bring a loser to 0 and end the game.
                if (game.Players[i].CPoints <= 0)
                    end = true;
            }

            return end;
        }

        /// <summary>
        /// First confirms that the declared groups use only tiles from the hand, then checks the
        /// rule for each group. A finish with no groups is refused.
        /// </summary>
        public static bool checkfinish(OkeyTasIdentifier[] pieces, OkeyTasIdentifier fake, OkeyFinishIdentifier finishdata)
        {
            if (finishdata.Groups == null || finishdata.Groups.Length == 0)
                return false;
            if (!initialcheck(pieces, fake, finishdata))
                return false;
            foreach (FinishGroupIdentifier groupitem in finishdata.Groups)
            {
                if (!CheckGroup(groupitem, fake))
                    return false;
            }
            return true;
        }

        public static bool initialcheck(OkeyTasIdentifier[] pieces, OkeyTasIdentifier fake, OkeyFinishIdentifier finishdata)
        {

            // Works on a separate list built from the rack, so removals leave Pieces as it is.
            // Each removal consumes one entry, so a tile can appear in the groups only as often as
            // the rack holds it.
            List<OkeyTasIdentifier> pieceslist = new List<OkeyTasIdentifier>();
            for (int i = 0; i < pieces.Length; i++)
            {
                pieceslist.Add(new OkeyTasIdentifier(pieces[i]));
            }
            foreach (FinishGroupIdentifier groupitem in finishdata.Groups)
            {
                // Any group with fewer than three tiles fails the whole finish.
                if (groupitem.Group.Length < 3) return false;

                for (int i = 0; i < groupitem.Group.Length; i++)
                {
                    // Util.List.Remove matches by the element's Equals and removes a single
                    // occurrence.
                    if (!pieceslist.Remove(groupitem.Group[i]))
                        return false;
                    // Color 5 tiles in the group are rewritten in place to the tile after the fake,
                    // the one they stand for, which changes the caller's finish data.
                    if (groupitem.Group[i].Color == 5)
                        groupitem.Group[i] = NextPiece(fake);
                }

            }

            return true;
        }

        public static bool CheckGroup(FinishGroupIdentifier group, OkeyTasIdentifier fake)
        {
            // FinishType 1 is a same-number set, 2 an ascending run and 3 a descending run; any
            // other value is refused.
            if (group.FinishType == 1)
            {
                return SameNumberGroup(group.Group, fake);
            }
            else if (group.FinishType == 2)
            {
                return StraightColorsGroup(group.Group, fake, NextPiece);
            }
            else if (group.FinishType == 3)
            {
                return StraightColorsGroup(group.Group, fake, PreviousPiece);
            }
            return false;
        }

        public static bool StraightColorsGroup(OkeyTasIdentifier[] pieces, OkeyTasIdentifier fake, Func<OkeyTasIdentifier, OkeyTasIdentifier> func)
        {

            int i = 0;
            // Skips leading color 6 tiles to find the first real tile, which anchors the run.
            while (pieces[i].Color == 6)
                if ((i = i + 1) > pieces.Length)
                    return false;
            int firstpieceidx = i;
            OkeyTasIdentifier compare = new OkeyTasIdentifier(pieces[firstpieceidx].Color, pieces[firstpieceidx].Number);
            // Steps the anchor back once per skipped tile using the opposite step, so compare
            // holds the value expected at index 0. For example, an ascending [color 6, color 1
            // number 5, color 1 number 6] anchors on 5 and steps back to 4.
            while (i-- > 0)
                compare = (func == NextPiece ? new Func<OkeyTasIdentifier, OkeyTasIdentifier>(PreviousPiece) : new Func<OkeyTasIdentifier, OkeyTasIdentifier>(NextPiece))(compare);
            // After the countdown i is -1, so this loop starts at index 0 and checks every tile,
            // wildcards included.
            while ((i = i + 1) < pieces.Length)
            {
                // Color and number are compared against the stepped value of compare.
                if (!ApplyFake(compare, pieces[i], fake, Equals))
                    return false;
                compare = func(compare);
            }
            return true;
        }

        public static bool SameNumberGroup(OkeyTasIdentifier[] pieces, OkeyTasIdentifier fake)
        {
            // Color uniqueness is tested first, which also caps a set at four tiles.
            if (!AllDifColorTest(pieces, fake))
                return false;
            int i = 0;
            while (pieces[i].Color == 6)
                if ((i = i + 1) > pieces.Length)
                    return false;
            int firstpieceidx = i;
            OkeyTasIdentifier compare = new OkeyTasIdentifier(pieces[firstpieceidx].Color, pieces[firstpieceidx].Number);
            // Each tile, the anchor included, is compared by number only; color 6 tiles pass, and
            // color 5 is read as NextPiece(fake).
            foreach (OkeyTasIdentifier piece in pieces)
                if (!ApplyFake(piece, compare, fake, SameNumber))
                    return false;
            return true;
        }

        public static bool AllDifColorTest(OkeyTasIdentifier[] pieces, OkeyTasIdentifier fake)
        {
            // The allowed colors; colorfound[i] marks colors[i] as already used.
            int[] colors = new int[4] { 2, 3, 8, 1 };
            bool[] colorfound = new bool[4];
            int countset = 0;
            foreach (OkeyTasIdentifier item in pieces)
            {
                int color = item.Color;
                // A color 6 tile counts toward the size but claims no color.
                if (color == 6)
                {
                    countset++;
                    continue;
                }
                else if (color == 5)
                {
                    // A color 5 tile takes the fake's color, as it stands for the tile after the
                    // fake.
                    color = fake.Color;
                }
                bool found = false;
                for (int i = 0; i < 4; i++)
                {
                    if (color == colors[i])
                    {
                        // A repeated color fails the set, e.g. colors 1, 2, 2.
                        if (colorfound[i])
                            return false;
                        colorfound[i] = true;
                        found = true;
                        break;
                    }
                }
                if (!found)
                {
                    return false;
                }
                countset++;
                // More than four tiles, wildcards included, fails.
                if (countset > 4) return false;
            }
            if (countset > 4) return false;
            return true;
        }

        public static bool ApplyFake(OkeyTasIdentifier t1, OkeyTasIdentifier t2, OkeyTasIdentifier fake, Func<OkeyTasIdentifier, OkeyTasIdentifier, bool> func)
        {
            // A color 5 t1 is replaced by NextPiece(fake); otherwise a color 5 t2 is.
            OkeyTasIdentifier t2new = t2;
            if (t2.Color == 5)
                t2new = NextPiece(fake);
            if (t1.Color == 5)
                return func(NextPiece(fake), t2);
            return func(t1, t2new);
        }

        public static bool SameColor(OkeyTasIdentifier t1, OkeyTasIdentifier t2)
        {
            // Color 6 matches any color, just as SameNumber lets it match any number.
            if (t1.Color == 6 || t2.Color == 6) return true;
            return t1.Color == t2.Color;
        }

        public static bool SameNumber(OkeyTasIdentifier t1, OkeyTasIdentifier t2)
        {
            if (t1.Color == 6 || t2.Color == 6) return true;
            return t1.Number == t2.Number;
        }

        public static bool Equals(OkeyTasIdentifier t1, OkeyTasIdentifier t2)
        {
            return SameColor(t1, t2) && SameNumber(t1, t2);
        }

        public static OkeyTasIdentifier NextPiece(OkeyTasIdentifier t)
        {
            // Keeps the color and wraps 13 to 1, so color 8 number 13 gives color 8 number 1.
            OkeyTasIdentifier ret = new OkeyTasIdentifier() { Color = t.Color };
            if (t.Number == 13)
                ret.Number = 1;
            else ret.Number = t.Number + 1;
            return ret;
        }

        public static OkeyTasIdentifier PreviousPiece(OkeyTasIdentifier t)
        {
            // Wraps 1 to 13, the inverse of NextPiece.
            OkeyTasIdentifier ret = new OkeyTasIdentifier() { Color = t.Color };
            if (t.Number == 1)
                ret.Number = 13;
            else ret.Number = t.Number - 1;
            return ret;
        }


        public static void initgame(GameState game, int cturn)
        {
            // The stash has 106 tiles: 2 of color 5 and two copies of 1 to 13 in each of four
            // colors. The first pop becomes the fake indicator, 56 go to the racks and one more to
            // the opening side, leaving 48 in the centre.
            Stack<OkeyTasIdentifier> centrepieces = new Stack<OkeyTasIdentifier>();
            OkeyTasIdentifier[] tasarray = new OkeyTasIdentifier[6];
            PlayerState[] players = new PlayerState[4];

            getpiecestash(centrepieces);
            shuffle(centrepieces);

            tasarray[5] = centrepieces.Pop();
            for (int i = 0; i < 4; i++)
            {
                // Fifteen slots with the last one left empty, matching PlayerState's starting
                // empty slot 14.
                OkeyTasIdentifier[] istaka = new OkeyTasIdentifier[15];
                for (int k = 0; k < 14; k++)
                {
                    istaka[k] = centrepieces.Pop();
                }
                players[i] = new PlayerState(istaka);
            }
            // The opening side gets the fifteenth tile, so it must discard first.
            players[cturn].OneExtra(centrepieces.Pop());
            game.SetGameState(centrepieces, tasarray, players);
        }

        private static void getpiecestash(Stack<OkeyTasIdentifier> centrepieces)
        {
            // Number is left unset on the color 5 tiles.
            for (int i = 0; i < 2; i++)
                centrepieces.Push(new OkeyTasIdentifier() { Color = 5 });
            for (int i = 0; i < 2; i++)
            {
                for (int k = 1; k < 14; k++)
                {
                    centrepieces.Push(new OkeyTasIdentifier() { Color = 1, Number = k });
                    centrepieces.Push(new OkeyTasIdentifier() { Color = 3, Number = k });
                    centrepieces.Push(new OkeyTasIdentifier() { Color = 2, Number = k });
                    centrepieces.Push(new OkeyTasIdentifier() { Color = 8, Number = k });
                }
            }
        }

        private static readonly Random random = new Random();

        /// <summary>
        /// Empties the stack, orders its tiles at random (Fisher-Yates) and pushes them back.
        /// </summary>
        public static void shuffle(Stack<OkeyTasIdentifier> pieces)
        {
            OkeyTasIdentifier[] all = new OkeyTasIdentifier[pieces.Count];
            for (int i = 0; i < all.Length; i++)
                all[i] = pieces.Pop();
            // Random instances are not meant for concurrent use, so the shared one is locked while
            // indices are drawn.
            lock (random)
            {
                for (int i = all.Length - 1; i > 0; i--)
                {
                    int k = random.Next(i + 1);
                    OkeyTasIdentifier t = all[i];
                    all[i] = all[k];
                    all[k] = t;
                }
            }
            foreach (OkeyTasIdentifier t in all)
                pieces.Push(t);
        }
    }
}
