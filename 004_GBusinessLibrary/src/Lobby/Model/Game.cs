using System.Collections.ObjectModel;
using GBusinessLibrary.Common;

namespace GBusinessLibrary.Lobby.Model
{
    /// <summary>
    /// A table as the lobby lists it. Players holds four seats indexed by the numeric value of the
    /// seat's Direction; setters raise no change notice.
    /// </summary>
    public class Game : SimpleNotifier
    {
        public string RID { get; set; }

        public string Name { get; set; }

        public int Points { get; set; }

        public bool Esli { get; set; }

        public bool Renkli { get; set; }

        public ObservableCollection<Player> Players { get; set; }
    }
}
