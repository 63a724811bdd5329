using BrateTo.OkeyControl.Enumerations;
using GBusinessLibrary.Common;

namespace GBusinessLibrary.Lobby.Model
{
    /// <summary>
    /// One seat of a table: who sits there (ClientID, "NO_ID" when free), its direction, its state
    /// and its points in the current game. GameData moves the turn by setting SeatState without
    /// announcing it, so that setter raises the change notice itself.
    /// </summary>
    public class Player : SimpleNotifier
    {
        private PlayerStates _seatState;

        public string ClientID { get; set; }

        public Direction SeatDirection { get; set; }

        public PlayerStates SeatState
        {
            get { return _seatState; }
            set { _seatState = value; NotifyPropertyChanged("SeatState"); }
        }

        public int RoundPoints { get; set; }
    }
}
