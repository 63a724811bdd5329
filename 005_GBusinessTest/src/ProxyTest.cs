/*
 * Exercises the business-layer proxies in both directions. Each test builds a Bench, then feeds
 * server messages in through Bench.Receive or the intercom's HandleObject, or calls a proxy's
 * request method. It then reads bench.Sent for the ObjectIdentifier envelopes going out and
 * bench.Notes for the notifications raised. The asserts pin down the translations: server side
 * numbers to Direction and screen placement, tile identifiers to coloured pieces, and rack groups
 * to FinishType codes. The game tests open their table with Bench.OpenTable before any game
 * message arrives.
 */
namespace GBusinessTest
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using BrateTo.Common;
    using BrateTo.OkeyControl.Enumerations;
    using GBusinessLibrary.Chat.Common;
    using GBusinessLibrary.Chat.Model;
    using GBusinessLibrary.Common;
    using GBusinessLibrary.Connection.Model;
    using GBusinessLibrary.Lobby.Model;
    using GBusinessLibrary.Okey.Common;
    using GBusinessLibrary.Okey.Model;
    using GCSi.protocols;
    using GCSi.protocols.applications;
    using GCSi.protocols.enums;
    using Microsoft.VisualStudio.TestTools.UnitTesting;

    /// <summary>
    /// The server's messages as the proxies take them from the intercom, and the requests they
    /// send back, through the PureMVC stand-in.
    /// </summary>
    [TestClass]
    public class ProxyTest
    {
        /// <summary>
        /// Login is two steps: the request goes out first, and the reply's ClientIdentifier
        /// supplies the client id.
        /// </summary>
        [TestMethod]
        public void ConnectionProxy_LogsInAndAnnouncesTheConnection()
        {
            var bench = new Bench("Login_Successfull", "App_Connection_Established");
            var proxy = Bench.Proxy<ConnectionProxy>(ConnectionProxy.NAME);
            proxy.ConnectionData.UserName = "Ayse";

            // The handler ignores its sender here, so null stands in for the login control.
            proxy.LoginControl_OnRequestLogin(null, new RequestEventArgs());
            Bench.Receive("Login_Success", "Destination_Login", "NO_ID", new ClientIdentifier { rID = "c7", Name = "Ayse" });

            ObjectIdentifier login = bench.Sent.Single();
            Assert.AreEqual("Connection_Login", login.Request);
            Assert.AreEqual("Destination_Login", login.Destination);
            Assert.AreEqual("Ayse", ((LoginIdentifier)login.Data).UserName);
            // CID is static on ConnectionProxy, so it is read from the type after the
            // Login_Success payload's rID of "c7" is taken.
            Assert.AreEqual("c7", ConnectionProxy.CID);
            CollectionAssert.AreEqual(new[] { "Login_Successfull", "App_Connection_Established" }, bench.Notes.Select(n => n.Name).ToArray());
        }

        [TestMethod]
        public void LobbyProxy_TurnsLobbyMessagesIntoNotifications()
        {
            // Five messages go in but four notes are expected, because the payload that is not a
            // ClientIdentifier raises nothing.
            var bench = new Bench("Client_Add", "Client_Remove", "Game_QueryList", "Game_State_Change");
            var game = new OkeyGameIdentifier
            {
                Options = new OkeyOptionsIdentifier { Name = "Masa", GamePoints = 20 },
                Players = Enumerable.Range(0, 4).Select(i => new OkeyPlayerIdentifier { Side = i, ID = i == 1 ? "c1" : "NO_ID", State = i == 1 ? (int)LState.Sat : (int)LState.None }).ToArray()
            };

            // A payload of the right type becomes a Client, and the next line's string payload
            // becomes none.
            Bench.Receive("Client_Arrived", "Destination_Client", null, new ClientIdentifier { rID = "c1", Name = "Ali" });
            Bench.Receive("Client_Arrived", "Destination_Client", null, "not a client");
            // A leaving client is named by its id alone, and that id string is the note's body.
            Bench.Receive("Client_Left", "Destination_Client", null, "c1");
            Bench.Receive("QueryInfo_Application", "Destination_Client", null, new GenericContainer
            {
                Data = new List<object> { new ApplicationIdentifier { rID = "t1", Type = "Okey_AppType", sub = game }, new ApplicationIdentifier { rID = "a2", Type = "Other_AppType", sub = "x" } }
            });
            // Side 3 arrives as Direction.East and LState.Ready as PlayerStates.Ready, keyed by
            // the table's id "t1".
            Bench.Receive("Okey_Change_State", "Destination_App", "t1", new OkeyPlayerIdentifier { Side = 3, ID = "c3", State = (int)LState.Ready, CPoints = 20 });

            Assert.AreEqual(4, bench.Notes.Count);
            var client = (Client)bench.Note("Client_Add").Body;
            Assert.AreEqual("c1", client.RID);
            Assert.AreEqual("Ali", client.Name);
            Assert.AreEqual("c1", bench.Note("Client_Remove").Body);

            Game listed = ((ObservableCollection<Game>)bench.Note("Game_QueryList").Body).Single();
            Assert.AreEqual("t1", listed.RID);
            Assert.AreEqual("Masa", listed.Name);
            // Side 1 of the server's seat array is read back at Direction.West, and a Sat seat
            // shows as Busy.
            Assert.AreEqual("c1", listed.Players[(int)Direction.West].ClientID);
            Assert.AreEqual(PlayerStates.Busy, listed.Players[(int)Direction.West].SeatState);

            var change = (Tuple<string, Player>)bench.Note("Game_State_Change").Body;
            Assert.AreEqual("t1", change.Item1);
            Assert.AreEqual(Direction.East, change.Item2.SeatDirection);
            Assert.AreEqual(PlayerStates.Ready, change.Item2.SeatState);
        }

        [TestMethod]
        public void LobbyProxy_JoinsAtTheServersSide()
        {
            var bench = new Bench();

            // The seat is given as a Direction and the table by its RID, which becomes the
            // envelope's dID.
            Bench.Proxy<LobbyProxy>(LobbyProxy.NAME).RequestJoinGame(new Game { RID = "t2" }, Direction.East);

            ObjectIdentifier join = bench.Sent.Single();
            Assert.AreEqual("Okey_Game_Join", join.Request);
            Assert.AreEqual("t2", join.dID);
            // East goes to the server as side 3, the same number that came in as East above.
            Assert.AreEqual(3, join.Data);
        }

        [TestMethod]
        public void ChatProxy_ShowsPublicMessagesOfKnownClients()
        {
            var bench = new Bench(ChatNotifications.APP_CHAT_PUBLIC);
            // The chat looks the talker up among the lobby's people, so "c4" must be there before
            // the message arrives.
            Bench.Proxy<LobbyProxy>(LobbyProxy.NAME).LobbyData.People.Add(new Client { RID = "c4", Name = "Veli" });
            var chat = Bench.Proxy<ChatProxy>(ChatProxy.NAME);

            // Source carries the sender's id; the next message, from the unknown "c99", raises no
            // note, which Single() below checks.
            IntercomProxy.Instance.HandleObject(new ObjectIdentifier("Chat_Public", "Destination_App", "ID_CHAT", "selam") { Source = "c4" });
            IntercomProxy.Instance.HandleObject(new ObjectIdentifier("Chat_Public", "Destination_App", "ID_CHAT", "kim") { Source = "c99" });
            chat.ChatData.LobbyTalk = "naber";
            // The text is read from ChatData.LobbyTalk and sent to "ID_CHAT" as a plain string.
            chat.ChatTalkRequest();

            var shown = (ChatMessage)bench.Notes.Single().Body;
            Assert.AreEqual("Veli", shown.Talker);
            Assert.AreEqual("selam", shown.TalkContent);
            ObjectIdentifier sent = bench.Sent.Single();
            Assert.AreEqual("Chat_Public", sent.Request);
            Assert.AreEqual("ID_CHAT", sent.dID);
            Assert.AreEqual("naber", sent.Data);
        }
    
        [TestMethod]
        public void MainProxy_OpensANewTableAndRoutesItsMessages()
        {
            var bench = new Bench("App_Observe_New", GameNotifications.APP_PLAYER_TAS_AT + "t3", "Game_State_Change");

            // c3 sits West; the turn is North's, the seat before West.
            GameProxy proxy = Bench.OpenTable("t3", "c3", 1, 0);
            // Tile (8, 7) arrives as Blue 7 under the notification name ending in the table id.
            Bench.Receive("Okey_Tas_At", "Destination_App", "t3", new OkeyTasIdentifier(8, 7));

            Assert.IsNotNull(proxy);
            var game = (GameData)bench.Note("App_Observe_New").Body;
            // The note carries the proxy's own GameData, not a copy, so a change to either shows
            // in both.
            Assert.AreSame(proxy.GameData, game);
            Assert.AreEqual("t3", game.RID);
            Assert.AreEqual(Direction.West, game.MyDirection);
            Assert.AreEqual("c3", game.Players[(int)PieceLocation.Bottom].ClientID);
            // Seats other than the user's hold "o" plus their side, so "o0" on the left is North,
            // side 0.
            Assert.AreEqual("o0", game.Players[(int)PieceLocation.Left].ClientID);
            Assert.AreEqual(PlayerStates.TurnTime, game.Players[(int)PieceLocation.Left].SeatState);
            // Moving the turn from North to the next seat makes it West's, the user's, which the
            // three asserts trace through the seat states.
            game.CurrentTurn = game.CurrentTurn.NextDirection();
            Assert.IsTrue(proxy.Controller.IsMyTurn());
            Assert.AreEqual(PlayerStates.Playing, game.Players[(int)PieceLocation.Left].SeatState);
            Assert.AreEqual(PlayerStates.TurnTime, game.Players[(int)PieceLocation.Bottom].SeatState);

            // Per-table notifications are the constant with the RID appended, so each table's
            // mediator gets only its own.
            var thrown = (Piece)bench.Note(GameNotifications.APP_PLAYER_TAS_AT + "t3").Body;
            Assert.AreEqual(TasColor.Blue, thrown.Color);
            Assert.AreEqual("7", thrown.Number);
            // Every message also reaches the lobby, which takes no game move.
            Assert.AreEqual(2, bench.Notes.Count);
        }

        [TestMethod]
        public void GameProxy_DealsTheRackAndTheTable()
        {
            string start = GameNotifications.APP_GAME_START + "t4";
            var bench = new Bench(start);
            // c4 sits South, side 2, and the turn is also side 2.
            GameProxy proxy = Bench.OpenTable("t4", "c4", 2, 2);
            var deal = new OkeyStartIdentifier
            {
                Istaka = new[] { new OkeyTasIdentifier(2, 5), new OkeyTasIdentifier(0, 0), new OkeyTasIdentifier(3, 7), new OkeyTasIdentifier(8, 1), new OkeyTasIdentifier(1, 13), new OkeyTasIdentifier(5, 0) },
                Pieces = new[] { new OkeyTasIdentifier(), new OkeyTasIdentifier(2, 9), new OkeyTasIdentifier(), new OkeyTasIdentifier(1, 2), new OkeyTasIdentifier(), new OkeyTasIdentifier(8, 4) }
            };

            // The rack's (0, 0) entry is dropped, so six tiles in give five pieces out; the others
            // map 2 to R, 3 to G, 8 to B, 1 to Y and 5 to F.
            Bench.Receive("Okey_Game_Start", "Destination_App", "t4", deal);

            var play = (GamePlay)bench.Note(start).Body;
            CollectionAssert.AreEqual(new[] { "R5", "G7", "B1", "Y13", "F0" }, play.Istaka.Select(Name).ToArray());
            // Pieces is indexed by server side 0 to 5; only entries 1, 3 and 5 hold a tile here.
            Assert.AreEqual(6, play.Pieces.Length);
            // South plays after West, so West's discard is the side pile on the left; East is next.
            Assert.AreEqual("R9", Name(play.Pieces[(int)PieceLocation.Left].Single()));
            Assert.AreEqual("Y2", Name(play.Pieces[(int)PieceLocation.Right].Single()));
            // Entry 5 of the deal lands on the Fake pile.
            Assert.AreEqual("B4", Name(play.Pieces[(int)PieceLocation.Fake].Single()));
            // The empty identifiers at entries 0, 2 and 4 put nothing on the other three piles.
            Assert.AreEqual(0, play.Pieces[(int)PieceLocation.Top].Count + play.Pieces[(int)PieceLocation.Bottom].Count + play.Pieces[(int)PieceLocation.Center].Count);
        }

        [TestMethod]
        public void GameProxy_SendsMovesInTheServersNumbers()
        {
            var bench = new Bench();
            GameProxy proxy = Bench.OpenTable("t5", "c5", 2, 2);
            // As GameMediator does on the deal: the indicator Red 4 makes the fake a Red 5.
            proxy.GameData.PlayInfo = new GamePlay { Istaka = new ObservableCollection<Piece>(), Pieces = new ObservableCollection<Piece>[6] };
            // Pieces has six null slots, and only the Fake slot is filled, since the moves below
            // need only the indicator.
            proxy.GameData.PlayInfo.Pieces[(int)PieceLocation.Fake] = new ObservableCollection<Piece> { OkeyRulesTest.P("R4") };
            proxy.Controller.GStart();

            proxy.PBit(new WinRequestEventArgs(new RequestEventArgs { Data = OkeyRulesTest.P("G2") })
            {
                // With the fake as Red 5, "R3 R4 F" is a run upwards, "Y9 B9 G9" the same number
                // and "B3 B2 B1" a run downwards.
                Groups = new List<BrateTo.OkeyControl.Table.PieceGroup> { OkeyRulesTest.Group("R3 R4 F"), OkeyRulesTest.Group("Y9 B9 G9"), OkeyRulesTest.Group("B3 B2 B1") }
            });
            proxy.PTasAt(OkeyRulesTest.P("G2"));
            proxy.Controller.PlayerState.Throw();
            proxy.PTasCek(PieceLocation.Left);
            proxy.PTasCek(PieceLocation.Center);
            proxy.RequestGameReady();

            // Each move becomes one envelope, in call order, all addressed to the table "t5".
            CollectionAssert.AreEqual(new[] { "Okey_Bit", "Okey_Tas_At", "Okey_Tas_Cek", "Okey_Tas_Cek", "Okey_Change_State" }, bench.Sent.Select(o => o.Request).ToArray());
            Assert.IsTrue(bench.Sent.All(o => o.Destination == "Destination_App" && o.dID == "t5"));
            var finish = (OkeyFinishIdentifier)bench.Sent[0].Data;
            // The groups keep their rack order, giving codes 2, 1 and 3 from the
            // FinishGroupIdentifier codes.
            CollectionAssert.AreEqual(new[] { 2, 1, 3 }, finish.Groups.Select(g => g.FinishType).ToArray());
            FinishGroupIdentifier run = finish.Groups.Single(g => g.FinishType == 2);
            // The fake goes out as the tile it is, which the server looks for in the rack.
            CollectionAssert.AreEqual(new[] { new OkeyTasIdentifier(2, 3), new OkeyTasIdentifier(2, 4), new OkeyTasIdentifier(5, 0) }, run.Group);
            Assert.AreEqual(new OkeyTasIdentifier(3, 2), finish.Atilan);
            // Green 2 goes out as (3, 2), both as the finish's Atilan and as the plain discard.
            Assert.AreEqual(new OkeyTasIdentifier(3, 2), bench.Sent[1].Data);
            // Drawing from the left pile is sent as 0 and from the center as 1, the numbers the
            // next test receives.
            Assert.AreEqual(0, bench.Sent[2].Data);
            Assert.AreEqual(1, bench.Sent[3].Data);
            // Ready goes out as the LState number in an Okey_Change_State message.
            Assert.AreEqual((int)LState.Ready, bench.Sent[4].Data);
        }

        [TestMethod]
        public void GameProxy_TellsTheTableWhatHappened()
        {
            string rid = "t6";
            // All five notifications carry the table id, so the assert below strips it before
            // comparing.
            var bench = new Bench(GameNotifications.APP_PLAYER_YANCEK + rid, GameNotifications.APP_PLAYER_ORTACEK + rid,
                GameNotifications.APP_PLAYER_CHANGESTATE + rid, GameNotifications.APP_PLAYER_REFLECT + rid, GameNotifications.APP_PLAYER_BIT + rid);
            GameProxy proxy = Bench.OpenTable(rid, "c6", 0, 0);

            // Draw 0 is read as from the side pile and draw 1 as from the center, matching YANCEK
            // and ORTACEK.
            Bench.Receive("Okey_Tas_Cek", "Destination_App", rid, 0);
            Bench.Receive("Okey_Tas_Cek", "Destination_App", rid, 1);
            // Side 3 is East again; Sat shows as Busy, and CPoints becomes RoundPoints.
            Bench.Receive("Okey_Change_State", "Destination_App", rid, new OkeyPlayerIdentifier { Side = 3, ID = "o3", State = (int)LState.Sat, CPoints = 14 });
            Bench.Receive("Okey_Reflect_Observers", "Destination_App", rid, "hello");
            // Only the finishing tile is read from the finish, as (2, 6), Red 6.
            Bench.Receive("Okey_Bit", "Destination_App", rid, new OkeyFinishIdentifier { Atilan = new OkeyTasIdentifier(2, 6) });
            proxy.GameData.Information.ConsoleCommand = "say hi";
            // The console text is sent as an Okey_Reflect_Observers request, and the command line
            // is emptied afterwards.
            proxy.ConsoleCommandRequest();

            CollectionAssert.AreEqual(new[] { GameNotifications.APP_PLAYER_YANCEK, GameNotifications.APP_PLAYER_ORTACEK, GameNotifications.APP_PLAYER_CHANGESTATE, GameNotifications.APP_PLAYER_REFLECT, GameNotifications.APP_PLAYER_BIT },
                bench.Notes.Select(n => n.Name.Substring(0, n.Name.Length - rid.Length)).ToArray());
            var player = (Player)bench.Notes[2].Body;
            Assert.AreEqual(Direction.East, player.SeatDirection);
            Assert.AreEqual(PlayerStates.Busy, player.SeatState);
            Assert.AreEqual(14, player.RoundPoints);
            Assert.AreEqual("hello", bench.Notes[3].Body);
            Assert.AreEqual("R6", Name((Piece)bench.Notes[4].Body), "the finishing tile, for the points");
            ObjectIdentifier reflect = bench.Sent.Single();
            Assert.AreEqual("Okey_Reflect_Observers", reflect.Request);
            Assert.AreEqual("say hi", reflect.Data);
            Assert.AreEqual("", proxy.GameData.Information.ConsoleCommand);
        }

        /// <summary>
        /// A piece's short name for the asserts.
        /// </summary>
        private static string Name(Piece p)
        {
            // The first letter of the colour name plus the number, so Red 5 is "R5" and the fake 0
            // is "F0".
            return p.Color.ToString()[0] + p.Number;
        }
    }
}
