/*
 * Runs one four-seat table. It tracks each seat's lobby state and client id, starts the game when
 * all four seats are Ready, and forwards draw, discard and finish moves to a GameState. Every
 * change is announced through NotifyPropertyChanged with an event name, a payload and the side it
 * concerns. The options keep their own turn side and opening seat, which are advanced in step with
 * GameState. When a seat is left mid-game the game is suspended and the others drop back to Sat;
 * once all four are Ready again, gamestart resumes the suspended round.
 */
using GCSi.protocols;
using GCSi.protocols.enums;
using GCSi.protocols.applications;

namespace MiriNia.Okey
{   
    public class OkeyApplicationHandler : SimpleNotifier
    {
        private GameState m_gamestate;
        private OkeyGameIdentifier m_game;
        /// <summary>
        /// Number of seats in the Ready state, maintained by changestate; reaching 4 starts the
        /// game.
        /// </summary>
        private int m_readyplayers;

        public OkeyGameIdentifier Info { get { return m_game; } }
        public OkeyApplicationHandler(ApplicationIdentifier ai, string cid)
        {
            // Expects the application's sub payload to be the Okey options; the cast throws if it
            // is not.
            OkeyOptionsIdentifier options = (OkeyOptionsIdentifier)ai.sub;
            m_game = new OkeyGameIdentifier() { Options = options };
            m_game.Players = new OkeyPlayerIdentifier[4];
            for (int i = 0; i < 4; i++)
            {
                m_game.Players[i].Side = i;
                // NO_ID marks an empty seat, and getside compares client ids against these values.
                m_game.Players[i].ID = "NO_ID";
            }
            sit(cid, m_game.Options.OwnerSide);
        }

        public void tascek(int where)
        {
            // Drawing does not pass the turn, so TurnSide is left alone here.
            int side = m_game.Options.TurnSide;
            OkeyResult p = m_gamestate.PTasCek(where);
            if (p != null)
            {
                // One event names the source and the other carries the drawn tile; both are tagged
                // with the drawing side.
                NotifyPropertyChanged("TasCek", where, side);
                NotifyPropertyChanged("TasCekInfo", p.Data, side);
            }
        }

        public void tasat(OkeyTasIdentifier t) 
        {
            // The acting side is read before the move, because TurnSide advances when the move
            // succeeds.
            int side = m_game.Options.TurnSide;
            OkeyResult p = m_gamestate.PTasat(t);
            if (p != null)
            {
                // Mirrors the advance GameState made to its own Turn in RollTurn; if the round
                // ended instead, roundstart resets TurnSide to RoundTurn.
                m_game.Options.TurnSide = GameFunctions.nextside(m_game.Options.TurnSide);
                NotifyPropertyChanged("TasAt", t, side);
                // A RoundEnded result here means the draw stack ran out, so a new round is dealt by
                // the same opening seat without deducting points.
                if (p.Result == (int)GameStates.RoundEnded)
                {
                    roundstart();
                }
            }
        }

        public void bit(OkeyFinishIdentifier f)
        {
            int side = m_game.Options.TurnSide;
            OkeyResult p = m_gamestate.PBit(f);
            if (p != null)
            {
                NotifyPropertyChanged("Bit", f, side);
                // The finishing side is TurnSide, which calculatepoints spares from the deduction;
                // f.Atilan decides between a 2 and a 4 point loss.
                if (OkeyGame.calculatepoints(m_game, f.Atilan, m_gamestate.FakePiece))
                {
                    gameend();
                }
                else
                {
                    nextround();
                }

            }
        }

        private void nextround()
        {
            // Mirrors the RoundTurn advance that PBit has already made inside GameState.
            m_game.Options.RoundTurn = GameFunctions.nextside(m_game.Options.RoundTurn);
            roundstart();
        }

        private void roundstart()
        {
            // NewRound returns null unless the state is RoundEnded, and that null routes a
            // suspended game to ResumeGame, which restores the racks instead of dealing.
            OkeyResult p = m_gamestate.NewRound();
            if (p != null)
            {
                // Only a fresh deal resets the turn to the opening seat; a resume keeps the turn
                // side it had.
                m_game.Options.TurnSide = m_game.Options.RoundTurn;
            }
            else
            {
                p = m_gamestate.ResumeGame();
            }
            if (p != null)
            {
                OkeyStartIdentifier[] tasarr = (OkeyStartIdentifier[])p.Data;
                for (int i = 0; i < 4; i++)
                {
                    // Moving each seat from Ready to Started lowers m_readyplayers, so the first
                    // change drops it below 4 and changestate does not call gamestart again.
                    // Mid-game the seats are already Started, so only the Start events go out.
                    changestate((int)LState.Started, i);
                    NotifyPropertyChanged("Start", tasarr[i], i);
                }
            }
        }

        /// <summary>
        /// The finish ended the round, so the opening seat moves on, as in the game state, for the
        /// next game.
        /// </summary>
        private void gameend()
        {
            m_game.Options.RoundTurn = GameFunctions.nextside(m_game.Options.RoundTurn);
            interruptplayers();
            m_gamestate.EndGame();
        }

        private void gamestart()
        {
            // The first start of the table creates the game; a start after gameend reuses it
            // through NewGame.
            if (m_gamestate == null)
            {
                m_gamestate = GameState.NewGame(m_game.Options);
            }
            else if (m_gamestate.Suspended)
            {
                // A round suspended by a leave resumes with its racks, turn and points.
                roundstart();
                return;
            }
            else
            {
                m_gamestate.NewGame();
            }
            for (int i = 0; i < 4; i++)
            {
                // Points are reset only for a new game, since the resume branch above returns
                // first.
                m_game.Players[i].CPoints = m_game.Options.GamePoints;
            }
            roundstart();
        }

        public void changestate(int newstate, int side)
        {
            int curstate = m_game.Players[side].State;
            // A Started seat cannot go back to Ready, so a Ready request mid-round is ignored;
            // setting the current state again is a no-op that sends no event.
            if (curstate == newstate || (curstate == (int)LState.Started && newstate == (int)LState.Ready))
                return;
            // The counter follows moves into and out of Ready; for example, Ready to None on leave
            // lowers it by one.
            if (newstate == (int)LState.Ready) m_readyplayers++;
            if (curstate == (int)LState.Ready) m_readyplayers--;
            m_game.Players[side].State = newstate;
            NotifyPropertyChanged("Player", m_game.Players[side], -1);
            if (m_readyplayers == 4)
            {
                gamestart();
            }
        }

        public void sit(string cid, int side)
        {
            // Only an empty seat can be taken; sitting on an occupied seat does nothing and sends
            // no event.
            if (m_game.Players[side].State == (int)LState.None)
            {
                m_game.Players[side].ID = cid;
                changestate((int)LState.Sat, side);
                NotifyPropertyChanged("Game", m_game, side);
            }
        }

        public void leave(string cid)
        {
            int side = getside(cid);
            if (side == -1) return;
            m_game.Players[side].ID = "NO_ID";
            // Moving to None lowers the ready count if the seat was Ready.
            changestate((int)LState.None, side);
            if (m_gamestate != null)
            {
                // SuspendGame returns null for a game already suspended or ended, so the players
                // are interrupted only once.
                OkeyResult p = m_gamestate.SuspendGame();
                if (p != null)
                {
                    interruptplayers();
                }
            }
        }

        private void interruptplayers()
        {
            for (int i = 0; i < 4; i++)
            {
                // Empty seats stay None; every occupied seat, whether Started or Ready, drops to
                // Sat and must ready again.
                if (m_game.Players[i].State != (int)LState.None)
                {
                    changestate((int)LState.Sat, i);
                }
            }
        }

        public void RequestInfo()
        {
            NotifyPropertyChanged("Game", m_game, m_game.Options.OwnerSide);
        }

        public bool isturn(string cid)
        {
            int side = getside(cid);
            // True only for the seated client whose side is TurnSide and whose seat is Started, so
            // moves between rounds or during a suspension are refused.
            return side == m_game.Options.TurnSide && m_game.Players[side].State == (int)LState.Started;
        }

        public bool contains(string cid)
        {
            return getside(cid) != -1;
        }

        public string getid(int side)
        {
            return m_game.Players[side].ID;
        }

        public int getside(string cid)
        {
            // Searches the four seats in order, and the first seat whose ID equals cid wins; -1
            // means the client is not seated.
            for (int i = 0; i < 4; i++)
            {
                if (m_game.Players[i].ID == cid)
                    return i;
            }
            return -1;
        }

        public OkeyPlayerIdentifier[] Players { get { return m_game.Players; } }
    }
}
