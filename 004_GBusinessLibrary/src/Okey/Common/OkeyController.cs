/*
 * Decides whether the local player may throw, draw or finish in an Okey game, using the shared
 * GameData and a two-state PState. GStart sets the starting state from whose turn it is. PTasAt
 * and PTasCek only report whether a move is allowed. PBit validates the laid-out groups with
 * GameFinish and, on success, returns them in a FinishData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GBusinessLibrary.Okey.Model;
using BrateTo.Common;
using BrateTo.OkeyControl.Enumerations;
using BrateTo.OkeyControl.Table;

namespace GBusinessLibrary.Okey.Common
{
    public class OkeyController
    {
        private GameData _data;

        public GameData GameData
        {
            get { return _data; }
            private set { _data = value; }
        }
        
		public PState PlayerState;

        public OkeyController()
        {

        }

        public OkeyController(GameData data)
        {
            GameData = data;
            PlayerState = new PState();
        }

        public void GStart()
        {
            // From a fresh PState, which starts in DRAW, the player whose turn it is moves to
            // THROW and every other player stays in DRAW.
            if (IsMyTurn())
            {
                PlayerState.Draw();
            }
            else
            {
                PlayerState.Throw();
            }
        }

        public bool IsMyTurn()
        {
            return (GameData.MyDirection == GameData.CurrentTurn);
        }

        public OResult PTasAt(Piece p)
        {
            if (!IsMyTurn())
                return OResult.NotYourTurn;

            // Checks only; the state changes only through PlayerState's Draw and Throw.
            if (PlayerState.Can(PState.THROW))
            {
                return OResult.Allow;
            }
            else
				return OResult.Deny;
        }

        public Piece cachePiece { get; set; }

        public OResult PTasCek(PieceLocation loc)
        {
            if (!IsMyTurn())
                return OResult.NotYourTurn;

            if (PlayerState.Can(PState.DRAW))
            {
                if (loc == PieceLocation.Left)
                    return OResult.Allow;
                else
                {
                    return OResult.Allow;
                }
            }
            else return OResult.Deny;
        }

        public OResult PBit(WinRequestEventArgs args)
        {
            // Checks run in this order: missing GameData, then turn, then state, so a finish needs
            // the player's turn and the THROW state.
            if (GameData != null)
            {
                if (!IsMyTurn())
                    return OResult.NotYourTurn;

                if (!PlayerState.Can(PState.THROW))
                    return OResult.Deny;
            }
            else
                return OResult.NullResult;
            var data = new FinishData();
            data.Data = new List<FinishGroup>();
            // The fake piece is the first piece in the Fake location of the play info; each group
            // is judged against it.
            var fakepiece = GameData.PlayInfo.Pieces[(int)PieceLocation.Fake][0];
            args.Groups.ForEach(delegate(PieceGroup group)
                                    {
                                        List<Piece> pieces = group.Cast<Piece>().ToList();
                                        FinishGroup fg = GameFinish.DefineGroup(pieces, fakepiece);
                                        
                                        // A group too long to classify is split. If splitting
                                        // fails, an empty UNKNOWN group is added so the final
                                        // check denies the finish.
                                        if (fg.FinishType == FinishGroupType.CANDIVIDE)
                                        {
                                            List<FinishGroup> candivide = GameFinish.DefineComposed(fg, fakepiece);
                                            if (candivide == null || candivide.Any(ng => ng == null || ng.FinishType == FinishGroupType.UNKNOWN))
                                                data.Data.Add(new FinishGroup(null,FinishGroupType.UNKNOWN));
                                            else
                                                data.Data.AddRange(candivide);
                                        }
                                        else
                                            data.Data.Add(fg);
                                    });
            // Any null, UNKNOWN or short group denies the whole finish, so every laid-out group
            // must be a set.
            if (data.Data.Any(finishgroup => finishgroup == null || finishgroup.FinishType == FinishGroupType.UNKNOWN || finishgroup.Count < 3))
                return OResult.Deny;

            // Atilan is null when args.Piece is not a Piece.
            data.Atilan = args.Piece as Piece;
            return new OResult { Data = data, Result = OkeyResult.SUCCESS };
        }

        public class PState
        {
            /// <summary>
            /// THROW and DRAW are the two values of one flag, so PieceState holds exactly one of
            /// them at a time.
            /// </summary>
            public const bool THROW = true;
            public const bool DRAW = false;

            public bool PieceState;

            public PState()
            {
                PieceState = DRAW;
            }

            /// <summary>
            /// Moves DRAW to THROW; returns true if it moved and false otherwise.
            /// </summary>
            public bool Draw()
            {
                if (Can(DRAW))
                {
                    PieceState = THROW;
                    return THROW;
                }
                return DRAW;
            }

            /// <summary>
            /// Moves THROW to DRAW; like Draw, returns true only if it moved.
            /// </summary>
            public bool Throw() // At
            {
                if (Can(THROW))
                {
                    PieceState = DRAW;
                    return THROW;
                }
                return DRAW;
            }

            public bool Can(bool flag)
            {
                return PieceState.Equals(flag);
            }
        }
    }

    /// <summary>
    /// Each static property builds a new instance, so a caller can set Data on one without
    /// affecting others. Only PBit's success result carries Data.
    /// </summary>
    public class OResult
    {
        public OkeyResult Result;
        public Object Data;

        public static OResult NullResult
        {
            get { return new OResult { Result = OkeyResult.NULL }; }
        }
        public static OResult NotYourTurn
        {
            get { return new OResult { Result = OkeyResult.NOT_YOUR_TURN }; }
        }
        public static OResult Allow
        {
            get { return new OResult { Result = OkeyResult.ALLOW }; }
        }
        public static OResult Deny
        {
            get { return new OResult { Result = OkeyResult.DENY }; }
        }
    }
}
