namespace GBusinessLibrary.Lobby.Model
{
    /// <summary>
    /// A connected user as the lobby lists it: the server's resource id and the name shown.
    /// </summary>
    public class Client
    {
        public string RID { get; set; }

        public string Name { get; set; }
    }
}
