/*
 * Holds one game table's state: rule flags, players, seat directions and whose turn it is.
 * CurrentPlayer is looked up from CurrentTurn through GetRelativePieceLocation, so setting
 * CurrentTurn moves the TurnTime state from the previous seat to the new one.
 */
using System.Collections.ObjectModel;
using GBusinessLibrary.Common;
using GBusinessLibrary.Lobby.Model;
using GBusinessLibrary.Okey.Common;
using BrateTo.OkeyControl.Enumerations;

namespace GBusinessLibrary.Okey.Model
{
    public class GameData : SimpleNotifier
    {
        private Direction _currentTurn;

        public string Name { get; set; }

        public int Points { get;  set; }

        public bool Esli { get;  set; }

        public bool Renkli { get;  set; }

        public string RID { get;  set; }

        public GamePlay PlayInfo { get;  set; }

        public ObservableCollection<Player> Players { get; set; }

        public Direction MyDirection { get; set; }

        public Direction RoundTurn { get; set; }

        public PieceLocation RelativeTurnLocation { get { return this.GetRelativePieceLocation(CurrentTurn); } }

        public Direction CurrentTurn
        {
            get { return _currentTurn; }
            // Order matters: the old player is reset before _currentTurn changes, because
            // CurrentPlayer reads that field; moving from seat A to B sets A back to Playing, then
            // B to TurnTime.
            set
            {
                if (CurrentPlayer != null && CurrentPlayer.SeatState == PlayerStates.TurnTime)
                    CurrentPlayer.SeatState = PlayerStates.Playing;

                _currentTurn = value;

                // Only a Playing seat gets the TurnTime; seats in other states keep them.
                if (CurrentPlayer != null && CurrentPlayer.SeatState == PlayerStates.Playing)
                    CurrentPlayer.SeatState = PlayerStates.TurnTime;
            }

        }

        /// <summary>
        /// Null when Players is unset; otherwise the location's numeric value indexes Players,
        /// which must have an entry there.
        /// </summary>
        public Player CurrentPlayer { get { return Players == null ? null : Players[(int)this.GetRelativePieceLocation(CurrentTurn)]; } }

        public GameInformation Information { get;  set; }
    }
}
