/*
 * Checks whether the groups a player lays out form valid finishing sets in Okey. A group of three
 * or more pieces is a set when all pieces share a number with distinct colors, or share a color
 * and form an increasing or decreasing run with wraparound. Pieces of color Okey match anything,
 * and Fake pieces stand for the successor of the fake piece. Groups of six or more that are
 * neither kind can be split by DefineComposed, which tries each leading set in turn and
 * recursively splits the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GBusinessLibrary.Okey.Model;
using BrateTo.OkeyControl.Enumerations;


namespace GBusinessLibrary.Okey.Common
{
    public class GameFinish
    {
        /// <summary>
        /// Classifies one group. It works on copies, so the caller's pieces are not changed. Each
        /// FAKE piece becomes the fake piece's successor: with fake RED 5 it counts as RED 6, and
        /// with fake RED 13 it counts as RED 1. The group returned holds the caller's pieces, fakes
        /// as they are, since the server looks for them in the rack.
        /// </summary>
        public static FinishGroup DefineGroup(List<Piece> pieces, Piece fake)
        {
            List<Piece> given = pieces;
            List<Piece> temp = new List<Piece>();
            pieces.ForEach(delegate(Piece p)
            {
                Piece np = new Piece()
                   {
                       Color = p.Color,
                       Number = p.Number
                   };
                if (p.Color == TasColor.Fake)
                    np = NextPiece(fake, FinishGroupType.SAMECOLORINCREASING);
                temp.Add(np);
            });
            pieces = temp;

            FinishGroupType type = FinishGroupType.UNKNOWN;

            // Fewer than three pieces never form a set.
            if (pieces.Count < 3)
                return new FinishGroup(given,type);

            // Same number is tried first, then an increasing run, then a decreasing one. A group
            // that fails all three is only worth splitting when it has six or more pieces, the
            // least that can hold two sets.
            if (CheckSameNumberType(pieces, fake))
                type = FinishGroupType.SAMENUMBER;
            else if (CheckStraightColorsType(pieces, fake, FinishGroupType.SAMECOLORINCREASING))
                type = FinishGroupType.SAMECOLORINCREASING;
            else if (CheckStraightColorsType(pieces, fake, FinishGroupType.SAMECOLORDECREASING))
                type = FinishGroupType.SAMECOLORDECREASING;
            else if (pieces.Count > 5)
                type = FinishGroupType.CANDIVIDE;
            return new FinishGroup(given, type);
        }
        /// <summary>
        /// Returns the sets with the remainder's sets first and the leading set last, or null when
        /// no split works. Example: RED 1 to 7 splits as RED 1-3 plus RED 4-7 and is returned as
        /// [RED 4-7, RED 1-3].
        /// </summary>
        public static List<FinishGroup> DefineComposed(FinishGroup group, Piece fake)
        {
            List<Piece> pieces = group.ToList();
            if (pieces.Count < 6)
            {
                // Three to five pieces cannot hold two sets, so they are classified as one group,
                // which may still be UNKNOWN.
                if( pieces.Count < 3)
                    return null;
                return new List<FinishGroup>(){DefineGroup(pieces,fake)};
            }
            else 
            {
                List<Piece> first = pieces.GetRange(0,3);
                List<Piece> second = pieces.GetRange(3,pieces.Count-3);
                bool flag = true;

                while (flag)
                {
                    FinishGroup f = DefineGroup(first, fake);
                    FinishGroup s = DefineGroup(second, fake);

                    // A first part that forms no group (UNKNOWN, or CANDIVIDE once it is six long)
                    // ends the search, since no longer first part forms one either.
                    if (f.FinishType == FinishGroupType.UNKNOWN || f.FinishType == FinishGroupType.CANDIVIDE)
                        return null;

                    // A remainder of fewer than three pieces gives null here, so the loop moves on
                    // to a longer leading part.
                    List<FinishGroup> flist =  DefineComposed(s, fake);
                    if (flist != null && flist.All(g => (g != null && g.FinishType != FinishGroupType.UNKNOWN && g.FinishType != FinishGroupType.CANDIVIDE)))
                    {
                        flist.Add(f);
                        return flist;
                    }

                    // Moves one piece from the remainder to the leading part and retries; the loop
                    // ends once the remainder is empty.
                    first.Add(second[0]);
                    second.RemoveAt(0);
                    flag = second.Count > 0;
                }
            }
            return null;
        }
        public static bool CheckStraightColorsType(List<Piece> pieces, Piece fake,FinishGroupType type)
        {
            if (!AllSameCheck(pieces, fake, SameColor))
                return false;

            // Finds the first non-Okey piece, walks back from it to the number the first position
            // must hold, then walks forward checking each piece. Example, increasing: [Okey, RED
            // 5, RED 6] starts from RED 5 and steps back once to RED 4. It then matches Okey to 4,
            // RED 5 to 5 and RED 6 to 6. With wraparound, RED 12, RED 13, RED 1 passes as
            // increasing.
            int x = 0;
            while (pieces[x].Color == TasColor.Okey)
                if (++x > pieces.Count) return false;
            Piece temp = new Piece()
                    {
                        Color = pieces[x].Color, Number = pieces[x].Number
                    };
            // Leaves x at -1, so the next loop starts checking at index 0.
            while (x-- > 0)
                temp = NextPiece(temp,Opposite(type));
            while (++x < pieces.Count)
            {
                if (!SameCheck(temp,pieces[x],fake,SameNumber))
                    return false;
                temp = NextPiece(temp, type);
            }
            return true;
        }
        public static bool CheckSameNumberType(List<Piece> pieces, Piece fake)
        {
            // The color check runs first and caps a same-number set at four pieces, one per color.
            if (!AllDiffColor(pieces, fake))
                return false;
            if (!AllSameCheck(pieces,fake,SameNumber))
                return false;
            return true;
        }
        public static bool AllSameCheck(List<Piece> pieces, Piece fake, Func<Piece,Piece,bool> func)
        {
            // Uses the first non-Okey piece as the reference and compares every piece with it
            // through func, including the Fake handling in SameCheck.
            int x = 0;
            while (pieces[x].Color == TasColor.Okey)
                if (++x > pieces.Count) return false;
            Piece test = new Piece()
                    {
                        Color = pieces[x].Color,
                        Number = pieces[x].Number
                    };

            foreach (Piece p in pieces)
                if (!SameCheck(p, test, fake, func))
                    return false;

            return true;
        }
        public static bool AllDiffColor(List<Piece> pieces, Piece fake)
        {
            TasColor[] colorlist = { TasColor.Red, TasColor.Green, 
                TasColor.Blue, 
                TasColor.Yellow};

            // Each slot records whether its color is already used; a second piece of one color, or
            // a color outside the four, fails.
            bool[] colors = new bool[4];
            int count = 0;

            foreach (var v in pieces)
            {
                var c = v.Color;
                if (c == TasColor.Okey)
                {
                    // Okey pieces take no color but still count toward the four-piece limit.
                    count++;
                    continue;
                }
                // A Fake piece counts as the fake piece's color.
                if (c == TasColor.Fake) 
                    c = fake.Color;
                bool flag = false;
                for (int i = 0; i < 4; i++)
                {
                    if (c == colorlist[i])
                    {
                        if (colors[i])
                            return false;
                        colors[i] = true;
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    return false;
                }
                count++;
                if (count > 4) return false;
            }
            // Catches Okey pieces that come after the fourth colored one, which the check inside
            // the loop does not reach.
            if (count > 4) return false;
            return true;
        }
        public static bool SameCheck(Piece p1, Piece p2, Piece fakep,Func<Piece,Piece,bool> func)
        {
            // Either piece of color Fake is replaced by the fake piece's successor before func
            // compares them.
            Piece item = p2;
            if (p2.Color == TasColor.Fake)
                item = NextPiece(fakep, FinishGroupType.SAMECOLORINCREASING);
            if( p1.Color== TasColor.Fake)
                return func(NextPiece(fakep, FinishGroupType.SAMECOLORINCREASING), item);
            return func(p1, item); 
        }
        public static bool SameColor(Piece p1, Piece p2)
        {
            return HasOkey(p1, p2) || p1.Color == p2.Color;
        }
        public static bool SameNumber(Piece p1, Piece p2)
        {
            return HasOkey(p1, p2) || p1.Number == p2.Number;
        }
        public static bool HasOkey(Piece p1, Piece p2)
        {
            // A piece of color Okey matches any piece, which makes it a wild card in both
            // SameColor and SameNumber.
            return p1.Color == TasColor.Okey || p2.Color == TasColor.Okey;
        }
        public static Piece NextPiece(Piece p, FinishGroupType t)
        {
            Piece np = new Piece(){
                Color = p.Color
            };
            // Number is held as text, so it is parsed, stepped by NextNumber and written back; the
            // new piece keeps the color.
            int next = NextNumber(Convert.ToInt32(p.Number),t);
            np.Number = next + "";
            return np;
        }
        /// <summary>
        /// Increasing wraps 13 to 1 and decreasing wraps 1 to 13, as the server's rules do, so a
        /// run reads the same either way. Any other type gives -1.
        /// </summary>
        public static int NextNumber(int current, FinishGroupType t)
        {
            int next= -1;
            if (t == FinishGroupType.SAMECOLORDECREASING)
            {
                next = current - 1;
                if (next == 0)
                    next = 13;
            }
            else if(t == FinishGroupType.SAMECOLORINCREASING)
            {
                next = current + 1;
                if (next == 14)
                    next = 1;
            }
            return next;
        }
        public static FinishGroupType Opposite(FinishGroupType type)
        {
            // Any type other than SAMECOLORDECREASING maps to SAMECOLORDECREASING.
            if (type == FinishGroupType.SAMECOLORDECREASING)
                return FinishGroupType.SAMECOLORINCREASING;
            return FinishGroupType.SAMECOLORDECREASING;
        }
    }
    /// <summary>
    /// A group's pieces plus the type DefineGroup gave them. A null list makes an empty group,
    /// which PBit uses as a failing placeholder.
    /// </summary>
    public class FinishGroup : List<Piece>
    {
        public FinishGroupType FinishType;

        public FinishGroup(List<Piece> pieces, FinishGroupType type)
        {
            if (pieces != null)
                foreach (Piece m in pieces)
                    Add(m);
            FinishType = type;
        }
    }
    /// <summary>
    /// Result of a successful finish check: its sets and, in Atilan, the piece passed as
    /// args.Piece.
    /// </summary>
    public class FinishData
    {
        public List<FinishGroup> Data;
        public Piece Atilan;
    }
}
