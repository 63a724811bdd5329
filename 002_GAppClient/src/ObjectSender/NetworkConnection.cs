/*
 * Keeps one TCP connection for the client and carries ObjectIdentifier messages over it. A connect
 * starts asynchronously to Host and Port, and its completion wraps the socket in a
 * ClientXmlConnection, starts receiving, and hands each received object to IntercomProxy.
 * SendObject uses the open connection. When there is none, it reconnects to the login host and
 * port and passes the object as the connect's user token, so it goes out once connected. Progress
 * and losses are reported as facade notifications.
 */
using System;
using System.Net;
using System.Net.Sockets;
using GBusinessLibrary.Common;
using GBusinessLibrary.Connection.Model;
using GSi.network;
using GCSi.protocols;
using PureMVC.Patterns;

namespace GAppClient.ObjectSender
{
    public class NetworkConnection : IObjectSender, IDisposable
    {
        private readonly object m_lock = new object();
        /// <summary>
        /// Null until a connect succeeds and again after a socket error or failed send; SendObject
        /// treats null as the signal to reconnect.
        /// </summary>
        private ClientXmlConnection _networkconnection;

        /// <summary>
        /// Must be a literal IP address, since it is read with IPAddress.Parse and no name lookup
        /// is done.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        /// Held as text and turned into a number with Convert.ToInt32 only when a connect starts.
        /// </summary>
        public string Port { get; set; }

        public NetworkConnection()
        {
        }

        public NetworkConnection(string host, string port)
        {
            Host = host;
            Port = port;
        }

        public void ConnectAsync(string host, string port)
        {
            Host = host;
            Port = port;

            // A null token means nothing is sent once this connect completes.
            ConnectAsync(null);
        }

        public void ConnectAsync(object obj)
        {
            Facade.Instance.SendNotification("Connection_Connecting");

            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            SocketAsyncEventArgs saea = new SocketAsyncEventArgs();
            // The completion gets the socket of its own connect, as several may be pending.
            saea.Completed += delegate(object sender, SocketAsyncEventArgs e) { e_Completed(s, e); };
            saea.RemoteEndPoint = new IPEndPoint(IPAddress.Parse(Host), Convert.ToInt32(Port));
            // Carries the object to send after connecting; SendObject puts its pending
            // ObjectIdentifier here.
            saea.UserToken = obj;
            // ConnectAsync returns false when it completed at once and then raises no Completed.
            if (!s.ConnectAsync(saea))
                e_Completed(s, saea);
        }

        void e_Completed(Socket socket, SocketAsyncEventArgs e)
        {
            // Connects made at once may complete at once: the first one to take the lock makes
            // the connection.
            lock (m_lock)
            {
                if (e.SocketError == SocketError.Success)
                {
                    if (_networkconnection != null)
                    {
                        // A connect made while this one was pending connected first: its
                        // connection is kept and this socket closed.
                        socket.Close();
                    }
                    else
                    {
                        Facade.Instance.SendNotification("Connection_Successfull");
                        _networkconnection = new ClientXmlConnection(socket);
                        // Handlers are attached before BeginReceive so no incoming object or error
                        // is raised without them.
                        _networkconnection.OnObjectReceived += _networkconnection_OnObjectReceived;
                        _networkconnection.OnSocketError += _networkconnection_OnSocketError;
                        _networkconnection.BeginReceive();
                    }

                    // Sent on whichever connection is kept, so an object queued by a connect that
                    // lost the race still goes out.
                    if(e.UserToken != null && e.UserToken is ObjectIdentifier)
                        _networkconnection.SendObjectAsync(e.UserToken);
                }
                else
                {
                    socket.Close();
                    Facade.Instance.SendNotification("Connection_Failure", e.SocketError);
                    // Any queued object is dropped along with the event args; nothing retries the
                    // send.
                    e.Dispose();
                }
            }
        }

        void _networkconnection_OnSocketError(SocketError e)
        {
            // Clearing this makes the next SendObject reconnect.
            _networkconnection = null;
            Facade.Instance.SendNotification("App_Connection_Lost");
            Facade.Instance.SendNotification("Connection_Failure", e);
        }

        private void _networkconnection_OnObjectReceived(object o)
        {
            // Every received object is cast to ObjectIdentifier, so any other type throws here.
            IntercomProxy.Instance.HandleObject((ObjectIdentifier)o);
        }

        public void SendObject(ObjectIdentifier obj)
        {
            if (_networkconnection == null)
            {
                // Login requests are the one case that raises no lost-connection notice when no
                // connection exists.
                if (obj.Destination != "Destination_Login")
                {
                    Facade.Instance.SendNotification("App_Connection_Lost");
                }

                var proxy = Facade.Instance.RetrieveProxy(ConnectionProxy.NAME) as ConnectionProxy;
                // A reconnect always uses the login host and port from the connection proxy's
                // advanced options, overwriting the earlier Host and Port.
                Host = proxy.ConnectionData.AdvancedOptions.LoginHost;
                Port = proxy.ConnectionData.AdvancedOptions.LoginPort;

                ConnectAsync(obj);
            }
            else
            {
                try
                {
                    _networkconnection.SendObjectAsync(obj);
                }
                catch (SocketException e)
                {
                    _networkconnection.Dispose();
                    _networkconnection = null;
                    // Only a SocketException is caught; dropping the connection makes the next
                    // send reconnect.
                    Facade.Instance.SendNotification("App_Connection_Lost", e.Data);
                }
            }
        }

        public void Dispose()
        {
            // Nothing to close when no connection was made or it was already lost.
            if (_networkconnection == null)
                return;

            _networkconnection.EndReceive();
            _networkconnection.Dispose();
        }
    }
}
