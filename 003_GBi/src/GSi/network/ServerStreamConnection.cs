using System;
using System.Net.Sockets;
using System.Net;

namespace GSi.network
{
#if !SILVERLIGHT
    // Silverlight sockets can't listen; its client compiles only ClientStreamConnection.
    class ServerStreamConnection
    {
        public delegate void SocketAccepted(Socket s);

        Socket _serverSocket;

        SocketAsyncEventArgs acceptEventArgs;

        public ServerStreamConnection()
        {
            _serverSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        }

        public void SocketBind(String host, int port)
        {
            // Disconnect(true) leaves the socket reusable, so it can be bound again after an
            // earlier connection.
            if (_serverSocket.Connected)
            {
                _serverSocket.Disconnect(true);
            }
            _serverSocket.Bind(new IPEndPoint(IPAddress.Parse(host), port));
            _serverSocket.Listen(1);
        }

        public void AcceptAsync()
        {
            acceptEventArgs = new SocketAsyncEventArgs();
            // No buffer is given, so the client's first data stays on the accepted socket for
            // its own receive.
            acceptEventArgs.Completed += new EventHandler<SocketAsyncEventArgs>(e_Completed);
            // AcceptAsync returns false when it completed at once and then raises no Completed.
            if (!_serverSocket.AcceptAsync(acceptEventArgs))
                e_Completed(_serverSocket, acceptEventArgs);
        }
        public Socket Accept()
        {
            return _serverSocket.Accept();
        }

        void e_Completed(object sender, SocketAsyncEventArgs e)
        {
            // Failed accepts are dropped without notice, and no new accept is started, so
            // listening stops after the first completion.
            if (acceptEventArgs.SocketError == SocketError.Success)
            {
                if (OnSocketAccept != null)
                {
                    OnSocketAccept(e.AcceptSocket);
                }
            }
        }

        public event SocketAccepted OnSocketAccept;
    }
#endif

    class ClientStreamConnection
    {
        public delegate void CompletedEventHandler(SocketAsyncEventArgs e);

        /// <summary>
        /// Keeps separate args for send and receive, so one send and one receive can be pending at
        /// the same time; two sends at once would clash on the same args.
        /// </summary>
        SocketAsyncEventArgs sent;
        SocketAsyncEventArgs received;
        Socket _csocket;
        public ClientStreamConnection(Socket s)
        {
            _csocket = s;
            sent = new SocketAsyncEventArgs();
            received = new SocketAsyncEventArgs();
            sent.Completed += new EventHandler<SocketAsyncEventArgs>(sent_Completed);
            received.Completed += new EventHandler<SocketAsyncEventArgs>(received_Completed);
        }

        /// <summary>
        /// Send and receive completions go to the same Completed event; a handler tells them apart
        /// by e.LastOperation.
        /// </summary>
        void sent_Completed(object sender, SocketAsyncEventArgs e)
        {
            if (Completed != null)
            {
                Completed(e);
            }
        }

        void received_Completed(object sender, SocketAsyncEventArgs e)
        {
            if (Completed != null)
            {
                Completed(e);
            }
        }

        public void SendBytesAsync(Byte[] bs, int offset, int count)
        {
            sent.SetBuffer(bs, offset, count);
            // SendAsync returns false when it completed at once and then raises no Completed, so
            // the completion is handed on here; the same holds for ReceiveAsync.
            if (!_csocket.SendAsync(sent))
                sent_Completed(_csocket, sent);
        }

        public void ReceiveBytesAsync(Byte[] outbuffer, int offset, int count)
        {
            received.SetBuffer(outbuffer, offset, count);
            if (!_csocket.ReceiveAsync(received))
                received_Completed(_csocket, received);
        }

        public event CompletedEventHandler Completed;
    }
}
