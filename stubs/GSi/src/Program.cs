// Stand-in for the game server, which is not part of this project: a plain console program that
// keeps the lobby, hosts one MiriNia OkeyApplicationHandler per table and prints what it routes.
using System;

namespace GSi
{
    static class Program
    {
        /// <summary>
        /// Listens on 127.0.0.1, port 4520 (the port the clients name) unless the first argument
        /// gives another, and answers Silverlight's socket policy request on port 943 unless the
        /// second gives another.
        /// </summary>
        static void Main(string[] args)
        {
            int port = 4520;
            int policyport = 943;
            if (args.Length > 0)
                port = Convert.ToInt32(args[0]);
            if (args.Length > 1)
                policyport = Convert.ToInt32(args[1]);
            PolicyServer.Start("127.0.0.1", policyport);
            new Server().Listen("127.0.0.1", port);
        }
    }
}
