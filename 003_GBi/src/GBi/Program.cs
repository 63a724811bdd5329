using System;
using System.Net.Sockets;
using System.Net;
using GSi.network;
using GCSi.protocols;

namespace GBi
{
    static class Program
    {
        public static GBot bot;
        static ClientXmlConnection connection;

        static void Main(string[] args)
        {
            // Connects at startup to a fixed local endpoint; the connect command can open another
            // connection later.
            connect("127.0.0.1", 4520);
            Cmd.ObjectSend += new Cmd.ObjectSendHandler(Cmd_ObjectSend);
            Cmd.Listen();
        }

        static void Cmd_ObjectSend(ObjectIdentifier o)
        {
            // Uses whichever connection completed most recently; it stays null until a connect
            // succeeds.
            connection.SendObjectAsync(o);
        }

        public static void connect(String host, int port)
        {
            Socket soc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            SocketAsyncEventArgs args = new SocketAsyncEventArgs();
            args.Completed += new EventHandler<SocketAsyncEventArgs>(e_Completed);
            args.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(host), port);
            args.UserToken = soc;

            // ConnectAsync returns false when it completed at once and then raises no Completed.
            if (!soc.ConnectAsync(args))
                e_Completed(soc, args);
        }

        /// <summary>
        /// Runs on a socket completion thread, or on the caller's when the connect completed at
        /// once. A failed connect only prints the error and leaves any earlier connection in place.
        /// </summary>
        static void e_Completed(object sender, SocketAsyncEventArgs e)
        {
            if (e.SocketError == SocketError.Success)
            {
                // Replacing the connection here routes all later sends to the new socket. It is set
                // up before it is published, as two connects may complete at once.
                ClientXmlConnection c = new ClientXmlConnection(e.UserToken as Socket);
                c.OnObjectReceived += new ClientXmlConnection.ObjectReceived(connection_OnObjectReceived);
                c.BeginReceive();
                connection = c;
            }
            else
            {
                Console.WriteLine("Connect error" + e.SocketError);
                (e.UserToken as Socket).Close();
                e.Dispose();
            }
        }

        static void connection_OnObjectReceived(object o)
        {
            ObjectIdentifier oi = (ObjectIdentifier)o;
            switch (oi.Request)
            {
                case "Login_Success":
                    // Each Login_Success builds a new bot, which drops every table tracked by the
                    // previous one.
                    bot = new GBot((ClientIdentifier)oi.Data);
                    bot.OnObjectSend += new GBot.ObjectSendHandler(bot_OnObjectSend);
                    break;
                default:
                    // Any other message that arrives before login finds bot still null and throws
                    // on this receive thread.
                    bot.HandleObject(oi);
                    break;
            }
        }

        static void bot_OnObjectSend(object sender, ObjectIdentifier o)
        {
            connection.SendObjectAsync(o);
        }
    }
}
