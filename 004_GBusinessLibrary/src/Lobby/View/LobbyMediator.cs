/*
 * Connects the lobby view to the LobbyProxy data under PureMVC: the constructor forwards the
 * control's join-game requests to the proxy, and the notifications named in
 * ListNotificationInterests update the proxy's LobbyData. HandleNotification queues each
 * notification onto the control's dispatcher, and HandleNotificationSafe then applies it, so bound
 * collections change on the UI thread. Client notifications add to, remove from or replace People;
 * game notifications add to or replace Games, or replace one player seat in a game.
 */
namespace GBusinessLibrary.Lobby.View
{
    using PureMVC.Patterns;
    using GBusinessLibrary.Lobby.Model;
    using BrateTo.Lobby;
    using System.Windows;
    using GBusinessLibrary.Common;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using PureMVC.Interfaces;
    using System.Linq;

    public class LobbyMediator : Mediator
    {
        #region Constructor

        public new const string NAME = "LobbyMediator";

        public LobbyMediator(LobbyControl viewComponent)
            : base(NAME, viewComponent)
        {
            // The proxy is fetched once here and captured by the handler below, so LobbyProxy has
            // to be registered with the facade before this mediator is built.
            LobbyProxy proxy = Facade.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;

            this.LobbyControl.RequestJoinGame += (object sender, RoutedEventArgs args) =>
            {
                // The routed event's Data carries the requested seat direction, and the sending
                // element's DataContext is the Game being joined.
                BrateTo.OkeyControl.Enumerations.Direction direction = (BrateTo.OkeyControl.Enumerations.Direction)((args as BrateTo.Common.DataRoutedEventArgs).Data);
                Game game = (Game)((sender as FrameworkElement).DataContext);

                proxy.RequestJoinGame(game, direction);
            };
        }

        public LobbyControl LobbyControl
        {
            get { return ViewComponent as LobbyControl; }
        }

        #endregion

        #region Notifications Methods

        public override IList<string> ListNotificationInterests()
        {
            return new List<string> { 
                "Client_Add",
                "Client_Remove",
                "Client_QueryList",
                "Game_Add",
                "Game_Remove",
                "Game_QueryList",
                "Game_State_Change"
            };
        }

        public override void HandleNotification(INotification notification)
        {
            LobbyProxy proxy = Facade.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
            // BeginInvoke queues the work asynchronously, so notifications raised on other threads
            // are applied later on the UI thread, in the order they were queued.
            this.LobbyControl.Dispatcher.BeginInvoke(() =>
            {
                HandleNotificationSafe(notification, proxy);
            });
        }

        public void HandleNotificationSafe(INotification notification, LobbyProxy proxy)
        {
            switch (notification.Name)
            {
                case "Client_Add":
                    
                    Client client = notification.Body as Client;
                    lock (proxy.LobbyData.People)
                    {
                        // Matching on RID keeps one entry per client even if Client_Add arrives
                        // more than once for the same client.
                        if (!proxy.LobbyData.People.Any(item => item.RID == client.RID))
                        {
                            proxy.LobbyData.People.Add(client);
                        }
                    }
                    break;

                case "Client_Remove":

                    string key = (string)notification.Body;
                    // An empty key is ignored without taking the lock.
                    if (key == "") break;

                    lock (proxy.LobbyData.People)
                    {
                        // RemoveFirst removes only the first person whose RID matches.
                        proxy.LobbyData.People.RemoveFirst(person => person.RID == key);
                    }
                    break;

                case "Client_QueryList":

                    var clients = notification.Body as ObservableCollection<Client>;

                    if (proxy.LobbyData.People != null)
                    {
                        lock (proxy.LobbyData.People)
                        {
                            // The old list is emptied before it is replaced, so anything still
                            // observing the old collection sees it cleared.
                            proxy.LobbyData.People.Clear();
                            proxy.LobbyData.People = null;
                        }
                    }

                    proxy.LobbyData.People = clients;
                    // The People setter raises no change event, so bindings only switch to the new
                    // collection through this explicit notification.
                    proxy.LobbyData.NotifyPropertyChanged("People");

                    break;

                case "Game_Add":

                    var game = (Game)notification.Body;
                    // Games must already hold a list, because a null one throws here;
                    // Game_QueryList is what sets it.
                    proxy.LobbyData.Games.Add(game);

                    break;

                case "Game_Remove":

                    break;

                case "Game_QueryList":

                    var games = notification.Body as ObservableCollection<Game>;

                    if (proxy.LobbyData.Games != null)
                    {
                        proxy.LobbyData.Games.Clear();
                    }

                    // The incoming collection replaces the list rather than being copied into it,
                    // and the notification rebinds views to it.
                    proxy.LobbyData.Games = games;
                    proxy.LobbyData.NotifyPropertyChanged("Games");

                    break;

                case "Game_State_Change":

                    Tuple<string, Player> tuple = notification.Body as Tuple<string, Player>;
                    Player player = tuple.Item2;
                    // Item1 identifies the game, which is found through the static
                    // LobbyProxy.RetrieveGame, and Item2 is the player now in it.
                    Game lgame = LobbyProxy.RetrieveGame(tuple.Item1);

                    // The player's SeatDirection, cast to int, is the index of the seat to
                    // overwrite, and the notification makes views reread Players.
                    lgame.Players[(int)player.SeatDirection] = player;
                    lgame.NotifyPropertyChanged("Players");

                    break;
                default:
                    break;
            }
        }
        #endregion
    }
}
