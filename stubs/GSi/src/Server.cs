// Stand-in for the game server: the lobby (logins, tables, chat) and the routing between the
// clients' connections and the tables' MiriNia handlers, one line printed per routed message.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using GSi.network;
using GCSi.protocols;
using GCSi.protocols.applications;
using MiriNia;
using MiriNia.Okey;

namespace GSi
{
    /// <summary>
    /// One accepted connection; Info stays null until it logs in.
    /// </summary>
    class Client
    {
        public int Number;
        public Socket Socket;
        public BufferedXmlConnection Connection;
        public ClientIdentifier Info;
    }

    /// <summary>
    /// One table: its id, its rules and the clients that were already sent Application_Create.
    /// </summary>
    class Table
    {
        public String ID;
        public OkeyApplicationHandler Handler;
        public List<String> Created = new List<String>();
    }

    class Server
    {
        // Every message is handled under this lock, so a table sees one move at a time.
        private object sync = new object();
        private List<Client> clients = new List<Client>();
        private Dictionary<String, Table> tables = new Dictionary<String, Table>();
        private int connections;
        private int applications;

        public void Listen(String host, int port)
        {
            ServerStreamConnection server = new ServerStreamConnection();
            server.SocketBind(host, port);
            Console.WriteLine("GSi stand-in listening on " + host + ":" + port);
            while (true)
            {
                Client c = new Client();
                c.Socket = server.Accept();
                c.Connection = new BufferedXmlConnection(c.Socket);
                lock (sync)
                {
                    c.Number = ++connections;
                    clients.Add(c);
                    Console.WriteLine(Who(c) + " connected");
                }
                c.Connection.OnObjectReceived += delegate(Object o) { Received(c, o); };
                c.Connection.OnConnectionException += delegate(Exception e) { Closed(c, e); };
                c.Connection.BeginReceive();
            }
        }

        private void Received(Client c, Object o)
        {
            lock (sync)
            {
                ObjectIdentifier oi = o as ObjectIdentifier;
                try
                {
                    Console.WriteLine(Who(c) + ": " + Describe(c, oi));
                    String refused = Handle(c, oi);
                    if (refused != null)
                        Console.WriteLine("  refused: " + refused);
                }
                catch (Exception e)
                {
                    Console.WriteLine("  failed: " + e.Message);
                }
            }
        }

        /// <summary>
        /// Returns why a message was not taken, or null.
        /// </summary>
        private String Handle(Client c, ObjectIdentifier oi)
        {
            if (oi.Request == "Connection_Login")
            {
                Login(c, (LoginIdentifier)oi.Data);
                return null;
            }
            if (c.Info == null)
                return "not logged in";
            String id = c.Info.rID;
            Table t = null;
            if (oi.dID != null)
                tables.TryGetValue(oi.dID, out t);
            switch (oi.Request)
            {
                case "Application_Start":
                    ApplicationIdentifier ai = (ApplicationIdentifier)oi.Data;
                    ai.rID = "a" + (++applications);
                    Open(ai, id);
                    return null;
                case "Okey_Game_Join":
                    int side = (int)oi.Data;
                    if (t == null)
                    {
                        // A join to an unknown table opens it with the caller as its owner; this is
                        // how bots, which have no command to create a table, get one.
                        OkeyOptionsIdentifier options = new OkeyOptionsIdentifier()
                        {
                            OwnerSide = side, RoundTurn = side, TurnSide = side, GamePoints = 10, Name = oi.dID
                        };
                        Open(new ApplicationIdentifier() { rID = oi.dID, Type = "Okey_AppType", sub = options }, id);
                    }
                    else
                        t.Handler.sit(id, side);
                    return null;
                case "Chat_Public":
                    ObjectIdentifier chat = new ObjectIdentifier("Chat_Public", "Destination_App", "ID_CHAT", oi.Data);
                    chat.Source = id;
                    foreach (Client o in LoggedIn())
                        Send(o, chat);
                    return null;
            }
            if (t == null)
                return "no table " + oi.dID;
            if (!t.Handler.contains(id))
                return "not seated at " + t.ID;
            switch (oi.Request)
            {
                case "Okey_Change_State":
                    t.Handler.changestate((int)oi.Data, t.Handler.getside(id));
                    return null;
                case "Okey_Reflect_Observers":
                    ObjectIdentifier reflect = new ObjectIdentifier(oi.Request, "Destination_App", t.ID, oi.Data);
                    reflect.Source = id;
                    ToTable(t, reflect);
                    return null;
                case "Okey_Tas_Cek":
                case "Okey_Tas_At":
                case "Okey_Bit":
                    if (!t.Handler.isturn(id))
                        return "not " + c.Info.Name + "'s turn";
                    if (oi.Request == "Okey_Tas_Cek")
                        t.Handler.tascek((int)oi.Data);
                    else if (oi.Request == "Okey_Tas_At")
                        t.Handler.tasat((OkeyTasIdentifier)oi.Data);
                    else
                        t.Handler.bit((OkeyFinishIdentifier)oi.Data);
                    return null;
            }
            return "unknown request";
        }

        private void Login(Client c, LoginIdentifier login)
        {
            c.Info = new ClientIdentifier() { rID = "c" + c.Number, Name = login.UserName };
            Send(c, new ObjectIdentifier("Login_Success", "Destination_Login", "NO_ID", c.Info));
            Console.WriteLine("  Login_Success " + c.Info.rID + " " + c.Info.Name);
            GenericContainer people = new GenericContainer();
            foreach (Client o in LoggedIn())
            {
                people.Data.Add(o.Info);
                if (o != c)
                    Send(o, new ObjectIdentifier("Client_Arrived", "Destination_Client", "NO_ID", c.Info));
            }
            GenericContainer apps = new GenericContainer();
            foreach (Table t in tables.Values)
                apps.Data.Add(AppInfo(t));
            Send(c, new ObjectIdentifier("QueryInfo_Client", "Destination_Client", "NO_ID", people));
            Send(c, new ObjectIdentifier("QueryInfo_Application", "Destination_Client", "NO_ID", apps));
        }

        /// <summary>
        /// The handler seats the creator while it is built, before anyone listens, so the creator's
        /// Application_Create is asked for again with RequestInfo.
        /// </summary>
        private void Open(ApplicationIdentifier ai, String owner)
        {
            Table t = new Table();
            t.ID = ai.rID;
            t.Handler = new OkeyApplicationHandler(ai, owner);
            tables.Add(t.ID, t);
            t.Handler.PropertyChanged += delegate(Object sender, PropertyChangedEventArgs args) { Notified(t, args); };
            t.Handler.RequestInfo();
            foreach (Client o in LoggedIn())
                Send(o, new ObjectIdentifier("Application_Start", "Destination_Client", "NO_ID", AppInfo(t)));
        }

        /// <summary>
        /// Turns the table's notifications into messages; side -1 means every seat.
        /// </summary>
        private void Notified(Table t, PropertyChangedEventArgs args)
        {
            switch (args.Property)
            {
                case "Game":
                    Client c = Find(t.Handler.getid(args.Side));
                    if (c == null)
                        break;
                    if (!t.Created.Contains(c.Info.rID))
                    {
                        t.Created.Add(c.Info.rID);
                        Send(c, new ObjectIdentifier("Application_Create", "Destination_App", "NO_ID", AppInfo(t)));
                    }
                    else
                        Send(c, new ObjectIdentifier("Okey_Game_Info", "Destination_App", t.ID, args.Value));
                    break;
                case "Player":
                    // The lobby shows the seats too, so every client hears of it.
                    foreach (Client o in LoggedIn())
                        Send(o, new ObjectIdentifier("Okey_Change_State", "Destination_App", t.ID, args.Value));
                    break;
                case "Start":
                    // A round resumed after a leave already has discards (slots 0-3).
                    if (args.Side == 0)
                        Console.WriteLine(t.ID + (Array.FindIndex(((OkeyStartIdentifier)args.Value).Pieces, 0, 4, delegate(OkeyTasIdentifier p) { return p.Color != 0; }) != -1
                            ? ": round resumed, side " + t.Handler.Info.Options.TurnSide + " to play"
                            : ": new round dealt, side " + t.Handler.Info.Options.TurnSide + " opens"));
                    ToSide(t, args.Side, "Okey_Game_Start", args.Value);
                    break;
                case "TasCekInfo":
                    ToSide(t, args.Side, "Okey_TasCekInfo", args.Value);
                    break;
                case "TasCek":
                    ToTable(t, new ObjectIdentifier("Okey_Tas_Cek", "Destination_App", t.ID, args.Value));
                    break;
                case "TasAt":
                    ToTable(t, new ObjectIdentifier("Okey_Tas_At", "Destination_App", t.ID, args.Value));
                    break;
                case "Bit":
                    ToTable(t, new ObjectIdentifier("Okey_Bit", "Destination_App", t.ID, args.Value));
                    break;
            }
        }

        /// <summary>
        /// A connection that failed or was closed by its peer leaves its tables.
        /// </summary>
        private void Closed(Client c, Exception e)
        {
            lock (sync)
            {
                if (!clients.Remove(c))
                    return;
                Console.WriteLine(Who(c) + " closed (" + e.Message + ")");
                c.Connection.EndReceive();
                c.Socket.Close();
                if (c.Info == null)
                    return;
                foreach (Table t in tables.Values)
                    if (t.Handler.contains(c.Info.rID))
                        t.Handler.leave(c.Info.rID);
                foreach (Client o in LoggedIn())
                    Send(o, new ObjectIdentifier("Client_Left", "Destination_Client", "NO_ID", c.Info.rID));
            }
        }

        private void ToSide(Table t, int side, String request, Object data)
        {
            Client c = Find(t.Handler.getid(side));
            if (c != null)
                Send(c, new ObjectIdentifier(request, "Destination_App", t.ID, data));
        }

        private void ToTable(Table t, ObjectIdentifier oi)
        {
            foreach (OkeyPlayerIdentifier p in t.Handler.Players)
            {
                Client c = Find(p.ID);
                if (c != null)
                    Send(c, oi);
            }
        }

        private void Send(Client c, ObjectIdentifier oi)
        {
            c.Connection.SendObjectAsync(oi);
        }

        private Client Find(String rID)
        {
            foreach (Client c in clients)
                if (c.Info != null && c.Info.rID == rID)
                    return c;
            return null;
        }

        private List<Client> LoggedIn()
        {
            List<Client> l = new List<Client>();
            foreach (Client c in clients)
                if (c.Info != null)
                    l.Add(c);
            return l;
        }

        private ApplicationIdentifier AppInfo(Table t)
        {
            return new ApplicationIdentifier() { rID = t.ID, Type = "Okey_AppType", sub = t.Handler.Info };
        }

        private static String Who(Client c)
        {
            if (c.Info == null)
                return "#" + c.Number;
            return c.Info.Name + " (" + c.Info.rID + ")";
        }

        /// <summary>
        /// What, which table (with the caller's side) and the payload; a tile is shown as
        /// color/number.
        /// </summary>
        private String Describe(Client c, ObjectIdentifier oi)
        {
            String s = oi.Request + " " + oi.dID;
            Table t;
            if (c.Info != null && oi.dID != null && tables.TryGetValue(oi.dID, out t) && t.Handler.contains(c.Info.rID))
                s += " side " + t.Handler.getside(c.Info.rID);
            Object d = oi.Data;
            if (d is OkeyTasIdentifier)
                return s + " tile " + Tile((OkeyTasIdentifier)d);
            if (d is OkeyFinishIdentifier)
                return s + " finish, last tile " + Tile(((OkeyFinishIdentifier)d).Atilan);
            if (d is LoginIdentifier)
                return s + " " + ((LoginIdentifier)d).UserName;
            if (d is ApplicationIdentifier)
                return s + " " + ((ApplicationIdentifier)d).Type;
            return s + " " + d;
        }

        private static String Tile(OkeyTasIdentifier t)
        {
            return t.Color + "/" + t.Number;
        }
    }
}
