// Stand-in for the game server: before a Silverlight client in a browser may open a socket, its
// runtime asks port 943 of the same host for a socket policy; this answers that request.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GSi
{
    class PolicyServer
    {
        private const String request = "<policy-file-request/>";
        // Silverlight's sockets may reach only ports 4502-4534, the game's 4520 among them.
        private const String policy = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" +
            "<access-policy><cross-domain-access><policy>" +
            "<allow-from><domain uri=\"*\" /></allow-from>" +
            "<grant-to><socket-resource port=\"4502-4534\" protocol=\"tcp\" /></grant-to>" +
            "</policy></cross-domain-access></access-policy>";

        /// <summary>
        /// Answers on its own thread; a port that can't be had (943 needs root on Linux) is
        /// reported, and the game server goes on without it.
        /// </summary>
        public static void Start(String host, int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(host), port);
            try
            {
                listener.Start();
            }
            catch (SocketException e)
            {
                Console.WriteLine("No socket policy for Silverlight on port " + port + ": " + e.Message);
                return;
            }
            Console.WriteLine("Socket policy for Silverlight on " + host + ":" + port);
            Thread t = new Thread(delegate() { Serve(listener); });
            t.IsBackground = true;
            t.Start();
        }

        private static void Serve(TcpListener listener)
        {
            while (true)
            {
                using (Socket s = listener.AcceptSocket())
                {
                    byte[] asked = new byte[request.Length];
                    int read = 0, n = 1;
                    s.ReceiveTimeout = 5000;
                    try
                    {
                        while (read < asked.Length && (n = s.Receive(asked, read, asked.Length - read, SocketFlags.None)) > 0)
                            read += n;
                        if (Encoding.UTF8.GetString(asked, 0, read) == request)
                            s.Send(Encoding.UTF8.GetBytes(policy));
                    }
                    catch (SocketException)
                    {
                    }
                }
            }
        }
    }
}
