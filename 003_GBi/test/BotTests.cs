using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace GBiTest
{
    /// <summary>
    /// The bot played as a person would: typed lines into its console, with the game server
    /// stand-in on a free port; what happens is read from both programs' output.
    /// </summary>
    [TestClass]
    public class BotTests
    {
        RunningProgram server;
        List<RunningProgram> bots = new List<RunningProgram>();
        int port;
        String id;

        [TestInitialize]
        public void StartServer()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new RunningProgram("GSi.dll", port.ToString());
            server.WaitFor("listening", 1);
        }

        [TestCleanup]
        public void StopAll()
        {
            foreach (RunningProgram b in bots)
                b.Dispose();
            server.Dispose();
        }

        /// <summary>
        /// A bot connected to the stand-in and logged in (its id kept in id); the stand-in
        /// answered Login_Success. Until the bot has set up the connection, a login is a bad
        /// command and is typed again. The bot also connects to port 4520 by itself at start and
        /// uses the connect that completes last; if a stand-in a person runs there takes the
        /// logins, the connect is made again.
        /// </summary>
        RunningProgram Bot(String name)
        {
            RunningProgram b = new RunningProgram("GBi.dll", "");
            bots.Add(b);
            for (int connects = 0; connects < 3; connects++)
            {
                int n = server.Count(" connected") + 1;
                b.Say("connect 127.0.0.1 " + port);
                server.WaitFor(" connected", n);
                id = "c" + n;
                if (Until(b, "login " + name, server, "Login_Success " + id + " " + name, 5))
                    return b;
            }
            Assert.Fail(name + " not logged in:\n" + b.Output() + "\n" + server.Output());
            return null;
        }

        /// <summary>
        /// Types the line, once a second, until the part is seen.
        /// </summary>
        static bool Until(RunningProgram typist, String line, RunningProgram reader, String part, int tries)
        {
            for (int i = 0; i < tries; i++)
            {
                typist.Say(line);
                if (reader.WaitFor(part, 1, 1))
                    return true;
            }
            return false;
        }

        RunningProgram[] Table(String table)
        {
            String[] sides = { "NORTH", "WEST", "SOUTH", "EAST" };
            RunningProgram[] t = new RunningProgram[4];
            for (int i = 0; i < 4; i++)
            {
                t[i] = Bot(table + "p" + i);
                t[i].Say("join " + table + " " + sides[i]);
                server.WaitFor("Okey_Game_Join " + table, i + 1);
            }
            return t;
        }

        [TestMethod]
        public void HelpListsCommandsBadLineIsReportedEndOfInputKeepsBot()
        {
            RunningProgram b = new RunningProgram("GBi.dll", "");
            bots.Add(b);
            b.Say("help");
            b.Say("connect x");
            b.WaitFor("join did [NORTH|EAST|WEST|SOUTH]", 1);
            b.WaitFor("changestate did state", 1);
            b.WaitFor("Bad command", 1);
            b.EndInput();
            Thread.Sleep(500);
            Assert.IsFalse(b.Exited, b.Output());
        }

        [TestMethod]
        public void LoginIsAnswered()
        {
            Bot("ann");
        }

        [TestMethod]
        public void JoinSeatsAllFourAndListShowsTheTable()
        {
            foreach (RunningProgram b in Table("t1"))
                Assert.IsTrue(Until(b, "list", b, "t1 Okey_AppType", 10), b.Output());
        }

        [TestMethod]
        public void ReadyOnAllFourStartsTheGameAndTheTurnGoesRound()
        {
            foreach (RunningProgram b in Table("t2"))
                b.Say("changestate t2 2");
            server.WaitFor("t2: new round dealt, side 0 opens", 1);
            server.WaitFor("Okey_Tas_At t2", 5);
            // The opener discards first; each next seat draws from the centre, then discards.
            List<String> discards = server.Lines("Okey_Tas_At t2");
            List<String> draws = server.Lines("Okey_Tas_Cek t2");
            for (int i = 0; i < 5; i++)
                StringAssert.Contains(discards[i], "Okey_Tas_At t2 side " + i % 4 + " tile ");
            for (int i = 1; i < 5; i++)
                StringAssert.Contains(draws[i - 1], "Okey_Tas_Cek t2 side " + i % 4 + " 5");
            Assert.AreEqual(0, server.Count("refused"), server.Output());
        }

        [TestMethod]
        public void ATableFilledAgainAfterASeatIsLeftResumesAndPlaysOn()
        {
            RunningProgram[] t = Table("t4");
            foreach (RunningProgram b in t)
                b.Say("changestate t4 2");
            server.WaitFor("Okey_Tas_At t4 side 0", 1);
            // South leaves on West's turn; the game is suspended and a new bot takes the seat.
            t[2].Dispose();
            server.WaitFor(" closed (", 1);
            t[2] = Bot("t4p4");
            t[2].Say("join t4 SOUTH");
            server.WaitFor("Okey_Game_Join t4", 5);
            int before = server.Count("Okey_Tas_At t4");
            foreach (RunningProgram b in t)
                b.Say("changestate t4 2");
            // The round goes on from West, and every bot, the new one too, keeps that turn.
            server.WaitFor("t4: round resumed, side 1 to play", 1);
            server.WaitFor("Okey_Tas_At t4", before + 5);
            List<String> discards = server.Lines("Okey_Tas_At t4");
            for (int i = 0; i < 5; i++)
                StringAssert.Contains(discards[before + i], "Okey_Tas_At t4 side " + (i + 1) % 4 + " tile ");
            Assert.AreEqual(1, server.Count("new round dealt"), server.Output());
        }

        [TestMethod]
        public void SendReachesTheServer()
        {
            Bot("ann").Say("send Hello t9 Destination_App string hi");
            server.WaitFor("ann (" + id + "): Hello t9 hi", 1);
        }

        [TestMethod]
        public void ClosedConnectionIsNoticed()
        {
            // Once the bot has read all it was sent, its end closes the connection cleanly, and the
            // stand-in's receive brings 0 bytes.
            RunningProgram b = Bot("ann");
            b.Say("join t3 NORTH");
            Assert.IsTrue(Until(b, "list", b, "t3 Okey_AppType", 10), b.Output());
            Thread.Sleep(300);
            b.Dispose();
            server.WaitFor("ann (" + id + ") closed (", 1);
        }
    }

    /// <summary>
    /// One of the built programs, started with dotnet; its output lines are gathered.
    /// </summary>
    class RunningProgram : IDisposable
    {
        Process p;
        List<String> lines = new List<String>();

        public RunningProgram(String dll, String args)
        {
            String host = Environment.GetEnvironmentVariable("DOTNET_HOST_PATH");
            ProcessStartInfo si = new ProcessStartInfo(String.IsNullOrEmpty(host) ? "dotnet" : host,
                "\"" + Path.Combine(AppContext.BaseDirectory, dll) + "\" " + args);
            si.UseShellExecute = false;
            si.RedirectStandardInput = si.RedirectStandardOutput = si.RedirectStandardError = true;
            p = Process.Start(si);
            p.OutputDataReceived += Add;
            p.ErrorDataReceived += Add;
            p.BeginOutputReadLine();
            p.BeginErrorReadLine();
        }

        void Add(object sender, DataReceivedEventArgs e)
        {
            if (e.Data == null)
                return;
            lock (lines)
            {
                lines.Add(e.Data);
                Monitor.PulseAll(lines);
            }
        }

        public void Say(String line)
        {
            p.StandardInput.WriteLine(line);
            p.StandardInput.Flush();
        }

        public void EndInput()
        {
            p.StandardInput.Close();
        }

        public List<String> Lines(String part)
        {
            lock (lines)
                return lines.FindAll(delegate(String l) { return l.Contains(part); });
        }

        public int Count(String part)
        {
            return Lines(part).Count;
        }

        public void WaitFor(String part, int n)
        {
            WaitFor(part, n, 20);
        }

        /// <summary>
        /// Fails after 20 seconds; returns false after a shorter wait.
        /// </summary>
        public bool WaitFor(String part, int n, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            lock (lines)
                while (Count(part) < n)
                    if (DateTime.Now > end || !Monitor.Wait(lines, 100) && Exited)
                    {
                        if (seconds < 20)
                            return false;
                        Assert.Fail("no " + n + " x '" + part + "' in:\n" + Output());
                    }
            return true;
        }

        public String Output()
        {
            lock (lines)
                return String.Join("\n", lines.ToArray());
        }

        public bool Exited
        {
            get { return p.HasExited; }
        }

        public void Dispose()
        {
            if (p == null)
                return;
            if (!p.HasExited)
                p.Kill();
            p.WaitForExit();
            p.Dispose();
            p = null;
        }
    }
}
