/*
 * A test bench that drives the business layer the way the network does. The static constructor
 * registers the command, the proxies and the intercom's destination handlers once per run. Each
 * instance then registers itself as the mediator named "Bench" and as a sender under a fresh name.
 * Receive pushes a server message through IntercomProxy, which routes it by destination to
 * MainProxy, LobbyProxy or ConnectionProxy. Notifications and outgoing objects are recorded for
 * the test to inspect.
 */
namespace GBusinessTest
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using GBusinessLibrary.Chat.Model;
    using GBusinessLibrary.Common;
    using GBusinessLibrary.Connection.Model;
    using GBusinessLibrary.Lobby.Model;
    using GBusinessLibrary.Main.Common;
    using GBusinessLibrary.Main.Model;
    using GBusinessLibrary.Okey.Model;
    using GCSi.protocols;
    using GCSi.protocols.applications;
    using GCSi.protocols.enums;
    using PureMVC.Interfaces;
    using PureMVC.Patterns;

    /// <summary>
    /// The business layer wired as StartupCommand wires it (the proxies, the intercom's handlers,
    /// NewGameCommand), once per run. Each Bench is the current network sender and a mediator that
    /// records the notifications it lists.
    /// </summary>
    internal class Bench : Mediator, IObjectSender
    {
        /// <summary>
        /// Notifications are kept in arrival order, and Note picks the last one with a given name.
        /// </summary>
        public readonly List<INotification> Notes = new List<INotification>();
        /// <summary>
        /// These are the objects the proxies send while this Bench is the sender.
        /// </summary>
        public readonly List<ObjectIdentifier> Sent = new List<ObjectIdentifier>();
        private readonly IList<string> _interests;
        /// <summary>
        /// This counter gives each Bench a distinct sender name: the first is "bench1", the next
        /// "bench2".
        /// </summary>
        private static int _count;

        /// <summary>
        /// This runs once, before the first Bench is used, so every Bench shares the same proxies
        /// and their state.
        /// </summary>
        static Bench()
        {
            PureMVC.Patterns.Facade f = PureMVC.Patterns.Facade.Instance;
            f.RegisterCommand("App_Create_NewGame", typeof(NewGameCommand));
            IObjectSender sender = IntercomProxy.Instance;
            f.RegisterProxy(new MainProxy(new MainData(), sender));
            f.RegisterProxy(new ConnectionProxy(new ConnectionData(), sender));
            f.RegisterProxy(new LobbyProxy(new LobbyData { People = new ObservableCollection<Client>(), Games = new ObservableCollection<Game>() }, sender));
            f.RegisterProxy(new ChatProxy(new ChatData(), sender));
            // Messages are routed by their destination string: app messages to MainProxy, client
            // messages to LobbyProxy and login messages to ConnectionProxy.
            IntercomProxy.Instance.RegisterHandler("Destination_App", f.RetrieveProxy(MainProxy.NAME) as IObjectHandler);
            IntercomProxy.Instance.RegisterHandler("Destination_Client", f.RetrieveProxy(LobbyProxy.NAME) as IObjectHandler);
            IntercomProxy.Instance.RegisterHandler("Destination_Login", f.RetrieveProxy(ConnectionProxy.NAME) as IObjectHandler);
        }

        public Bench(params string[] interests) : base("Bench")
        {
            _interests = interests;
            Facade.RegisterMediator(this);
            IntercomProxy.Instance.RegisterSender("bench" + (++_count), this);
        }

        public static T Proxy<T>(string name) where T : class
        {
            return PureMVC.Patterns.Facade.Instance.RetrieveProxy(name) as T;
        }

        /// <summary>
        /// A message from the server, as the network connection hands it on.
        /// </summary>
        public static void Receive(string request, string destination, string did, object data)
        {
            IntercomProxy.Instance.HandleObject(new ObjectIdentifier(request, destination, did, data));
        }

        /// <summary>
        /// Logs in as cid, then has the server open table rid with cid at mySide; the other seats
        /// are taken too, all in state Started. Returns the table's GameProxy.
        /// </summary>
        public static GameProxy OpenTable(string rid, string cid, int mySide, int turnSide)
        {
            // The login comes first, so the table built below can find the client's seat by cid.
            Receive("Login_Success", "Destination_Login", "NO_ID", new ClientIdentifier { rID = cid, Name = "me" });
            var game = new OkeyGameIdentifier
            {
                Options = new OkeyOptionsIdentifier { Name = "Masa " + rid, GamePoints = 20, RoundTurn = turnSide, TurnSide = turnSide },
                Players = new OkeyPlayerIdentifier[4]
            };
            // The other seats get ids "o" plus their side; with mySide 2 the seats are o0, o1,
            // cid, o3.
            for (int i = 0; i < 4; i++)
                game.Players[i] = new OkeyPlayerIdentifier { Side = i, ID = i == mySide ? cid : "o" + i, State = (int)LState.Started, CPoints = 20 };
            Receive("Application_Create", "Destination_App", "NO_ID", new ApplicationIdentifier { rID = rid, Type = "Okey_AppType", sub = game });
            // The table's proxy is named GameProxy.NAME followed by rid; the as cast gives null if
            // no such proxy is registered.
            return Proxy<GameProxy>(GameProxy.NAME + rid);
        }

        public INotification Note(string name)
        {
            // This gives null if no notification of that name has arrived.
            return Notes.LastOrDefault(n => n.Name == name);
        }

        public override IList<string> ListNotificationInterests()
        {
            return _interests;
        }

        public override void HandleNotification(INotification notification)
        {
            Notes.Add(notification);
        }

        public void SendObject(ObjectIdentifier obj)
        {
            Sent.Add(obj);
        }
    }
}
