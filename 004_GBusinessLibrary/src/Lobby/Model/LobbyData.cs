/*
 * Holds the lobby's observable lists of clients and games for binding; the setters raise no change
 * notification, so code that swaps a list calls NotifyPropertyChanged itself, as LobbyMediator
 * does.
 */
using GBusinessLibrary.Common;
using System.Collections.ObjectModel;

namespace GBusinessLibrary.Lobby.Model
{
    public class LobbyData : SimpleNotifier
    {
        private ObservableCollection<Client> people;
        private ObservableCollection<Game> games;

        public ObservableCollection<Client> People
        {
            get { return people; }
            set { people = value; }
        }

        public ObservableCollection<Game> Games
        {
            get { return games; }
            set { games = value; }
        }

    }
}
