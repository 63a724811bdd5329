/*
 * Holds one table's round state and enforces the order of play. The handler calls NewGame, then
 * NewRound, which deals through OkeyGame.initgame; initgame hands the centre stack, the tile slot
 * array and the four racks back through SetGameState. Each move method (PTasat, PTasCek, PBit)
 * first requires the Playing state and the turn player's draw-or-discard phase. It returns null to
 * refuse a move, and otherwise an OkeyResult carrying a state code or tile data. SuspendGame and
 * ResumeGame save and restore the state around an interruption, and GameInfo builds the per-side
 * view sent when a round starts or resumes.
 */
using System;
using System.Linq;
using GCSi.protocols.applications;
using MiriNia.Util;

namespace MiriNia.Okey
{
    public class GameState
    {
        /// <summary>
        /// State to restore on ResumeGame; only SuspendGame sets it.
        /// </summary>
        GameStates sbeforesuspend;
        /// <summary>
        /// Seat that opens each round: NewRound copies it into Turn, and initgame gives that seat
        /// the fifteenth tile.
        /// </summary>
        int RoundTurn;
        /// <summary>
        /// Index of the side to move, used both into m_players and into the discard slots of
        /// m_pieces.
        /// </summary>
        int Turn;
        int GamePoints;
        PlayerState[] m_players;
        /// <summary>
        /// Draw pile; RollTurn ends the round once it is empty.
        /// </summary>
        Stack<OkeyTasIdentifier> m_centrepieces;
        /// <summary>
        /// Six slots: indices 0 to 3 hold each side's last discard (PTasat writes m_pieces[Turn])
        /// and index 5 holds the tile FakePiece returns. PTasCek reads a Color of 0 in a discard
        /// slot as nothing to take.
        /// </summary>
        OkeyTasIdentifier[] m_pieces;
        GameStates m_gamestate;

        /// <summary>
        /// Starts in GameEnded, so NewRound refuses until NewGame has moved the state to
        /// RoundEnded.
        /// </summary>
        private GameState(int rt, int ct, int gp)
        {
            RoundTurn = rt;
            Turn = ct;
            GamePoints = gp;
            m_gamestate = GameStates.GameEnded;
        }

        public static GameState NewGame(OkeyOptionsIdentifier options)
        {
            GameState stat = new GameState(options.RoundTurn, options.TurnSide, options.GamePoints);
            stat.NewGame();
            return stat;
        }

        public void NewGame() 
        {
            m_gamestate = GameStates.RoundEnded;
        }

        /// <summary>
        /// Only valid from RoundEnded, so a second call while Playing, or a call on a suspended
        /// game, returns null; the handler relies on that null to fall back to ResumeGame.
        /// </summary>
        public OkeyResult NewRound()
        {
            if (m_gamestate != GameStates.RoundEnded)
                return null;
            m_gamestate = GameStates.Playing;
            Turn = RoundTurn;
            // Replaces the racks, centre and tile slots through SetGameState, so GameInfo below
            // already sees the new deal.
            OkeyGame.initgame(this, Turn);
            OkeyResult curresult = new OkeyResult();
            curresult.Data = GameInfo();
            return curresult;
        }

        public OkeyResult PTasat(OkeyTasIdentifier t)
        {
            if (m_gamestate != GameStates.Playing)
                return null;
            // TasAt fails when the player must draw first or lacks the tile; nothing then changes
            // and null is returned.
            if (TurnPlayer.TasAt(t))
            {
                m_pieces[Turn] = t;
                OkeyResult curresult = new OkeyResult();
                // The centre is checked after the discard: if it is empty the turn does not pass,
                // the round ends, and Result reports RoundEnded instead of Playing.
                if (!RollTurn())
                {
                    EndRound();
                }
                curresult.Result = (int)m_gamestate;
                return curresult;
            }
            else return null;
        }

        public OkeyResult PTasCek(int where)
        {
            if (m_gamestate != GameStates.Playing)
                return null;
            if (TurnPlayer.AllowTasCek())
            {
                OkeyTasIdentifier curpiece;
                // A where of 0 takes the previous side's last discard, which stays in its slot;
                // any other value pops the draw pile.
                if (where == 0)
                {
                    int previous = GameFunctions.previousside(Turn);
                    curpiece = m_pieces[previous];
                    if (curpiece.Color == 0)
                        return null;
                }
                else curpiece = PopPiece();
                TurnPlayer.TasCek(curpiece);
                OkeyResult curresult = new OkeyResult();
                curresult.Data = curpiece;
                return curresult; 
            }
            else return null;

        }

        public OkeyResult PBit(OkeyFinishIdentifier f)
        {
            if (m_gamestate != GameStates.Playing)
                return null;
            OkeyResult curresult = null;
            if (TurnPlayer.AllowTasAt())
            {
                // The finish is judged against the turn player's whole rack, which holds fifteen
                // tiles while AllowTasAt is true.
                if (OkeyGame.checkfinish(TurnPlayer.Pieces, FakePiece, f))
                {
                    curresult = new OkeyResult();
                    EndRound();
                    // A finish moves the opening seat on by one; a round whose centre ran out
                    // keeps it.
                    RoundTurn = GameFunctions.nextside(RoundTurn);
                }
                else
                {
                    curresult = null;
                }
            }
            return curresult;
        }

        public OkeyResult SuspendGame()
        {
            // A running or round-ended game can be suspended, and the state it had comes back in
            // Result.
            if(m_gamestate == GameStates.Suspended || m_gamestate == GameStates.GameEnded)
                return null;
            sbeforesuspend = m_gamestate;
            m_gamestate = GameStates.Suspended;
            OkeyResult curresult = new OkeyResult();
            curresult.Result = (int)sbeforesuspend;
            return curresult;
        }

        public OkeyResult ResumeGame()
        {
            if(m_gamestate != GameStates.Suspended)
                return null;
            // A game suspended between rounds comes back as RoundEnded, and the racks are sent as
            // they were.
            m_gamestate = sbeforesuspend;
            OkeyResult curresult = new OkeyResult();
            curresult.Data = GameInfo();
            return curresult;
        }

        /// <summary>
        /// The tile popped first from the shuffled centre in initgame.
        /// </summary>
        public OkeyTasIdentifier FakePiece { get { return m_pieces[5]; } }

        public bool Suspended { get { return m_gamestate == GameStates.Suspended; } }

        public PlayerState TurnPlayer { get { return m_players[Turn]; } }

        internal void EndRound()
        {
            // A second call leaves the state untouched.
            if (m_gamestate == GameStates.RoundEnded)
                return;
            m_gamestate = GameStates.RoundEnded;
        }

        internal void EndGame() 
        {
            m_gamestate = GameStates.GameEnded;
        }

        // return false if no more piece left.
        private bool RollTurn()
        {
            if (m_centrepieces.Count <= 0) return false;
            Turn = GameFunctions.nextside(Turn);
            return true;
        }

        internal OkeyTasIdentifier PopPiece()
        {
            return m_centrepieces.Pop();
        }

        private OkeyStartIdentifier[] GameInfo() 
        {
            // Each entry is given that side's rack together with the m_pieces slots, which include
            // the discards and the tile at index 5.
            OkeyStartIdentifier[] ret = new OkeyStartIdentifier[4];
            for (int i = 0; i < 4; i++)
            {
                ret[i].Istaka = m_players[i].Pieces;
                ret[i].Pieces = m_pieces;
            }
            return ret;
        }

        /// <summary>
        /// Stores the given stack and arrays as they are, so later moves change the very objects
        /// initgame built.
        /// </summary>
        public void SetGameState(Util.Stack<OkeyTasIdentifier> centre, OkeyTasIdentifier[] pieces,PlayerState[] players)
        {
            m_centrepieces = centre;
            m_pieces = pieces;
            m_players = players;
        }
    }
}
