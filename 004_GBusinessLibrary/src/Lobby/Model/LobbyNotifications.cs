namespace GBusinessLibrary.Lobby.Model
{
    /// <summary>
    /// Notification names LobbyProxy sends; LobbyMediator lists the same strings.
    /// </summary>
    public class LobbyNotifications
    {
        public const string Client_Add = "Client_Add";
        public const string Client_Remove = "Client_Remove";
        public const string Game_Add = "Game_Add";
        public const string Game_QueryList = "Game_QueryList";
        public const string Game_State_Change = "Game_State_Change";
    }
}
