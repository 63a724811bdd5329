/*
 * Translates lobby messages into lobby notifications that carry converted Client, Game and Player
 * objects, and sends join requests for a game. The messages are client arrivals and departures,
 * client and application query replies, application starts and Okey player state changes. The
 * first instance constructed is kept in the static Instance, and RetrieveClient and RetrieveGame
 * search that instance's LobbyData, so one must exist before they are called. Every case except
 * Okey_Change_State returns early when the data is not of the expected type.
 */
using System;
using System.Collections.ObjectModel;
using GBusinessLibrary.Common;
using GBusinessLibrary.Adapter;
using System.Linq;
using GCSi.protocols;
using GCSi.protocols.applications;

namespace GBusinessLibrary.Lobby.Model
{
    public class LobbyProxy : IObjectProxy
    {
        #region Constants
        public new const string NAME = "LobbyProxy";

        #endregion

        #region Static Members

        /// <summary>
        /// Set only by the first constructor call; later instances do not replace it.
        /// </summary>
        internal static LobbyProxy Instance { get; private set; }

        #endregion

        #region Data Accessors

        public LobbyData LobbyData { get { return Data as LobbyData; } }

        #endregion

        #region Constructors
        public LobbyProxy(LobbyData data,IObjectSender sender):
            base(NAME,data,sender)
        {
            if(Instance==null)
                Instance = this;
        }


        #endregion

        #region ObjectProxy Methods

        /// <summary>
        /// The sender is expected to be a Game; its RID and the converted direction form the join
        /// request.
        /// </summary>
        public void RequestJoinGame(object sender, BrateTo.OkeyControl.Enumerations.Direction d)
        {
            var game = sender as Game;
            ObjectSender.JoinAGame(game.RID, d.Convert());
        }
        public override void HandleObject(ObjectIdentifier obj)
        {
            switch (obj.Request)
            {
                case "Client_Arrived":
                   if (!(obj.Data is ClientIdentifier)) return;
                        var client = ((ClientIdentifier)obj.Data).Convert();
                        this.SendNotification(LobbyNotifications.Client_Add, client);
                    break;
                case "Client_Left":
                    if (!(obj.Data is String)) return;
                        this.SendNotification(LobbyNotifications.Client_Remove, obj.Data);
                    break;
                case "QueryInfo_Client":
                    if (!(obj.Data is GenericContainer)) return;
                        var containerClient = (obj.Data as GenericContainer).Data;
                        var cList = new ObservableCollection<Client>();
                        // SkipWhile drops the entries before the first ClientIdentifier, and every
                        // entry after it must be one for Cast to succeed; the converted clients
                        // are gathered into a new ObservableCollection.
                        containerClient.SkipWhile(entry => !(entry is ClientIdentifier))
                                       .Cast<GCSi.protocols.ClientIdentifier>()
                                       .Convert(ci => ci.Convert())
                                       .Aggregate(cList, (list, item) => {list.Add(item); return list;});
                        SendNotification("Client_QueryList", cList);
                    break;
                case "Application_Start":
                    if (!(obj.Data is ApplicationIdentifier)) return;
                        var app = obj.Data as ApplicationIdentifier;
                        // The application's sub must be an OkeyGameIdentifier, and the
                        // application's rID becomes the game's id.
                        var game = ((OkeyGameIdentifier)app.sub).Convert(app.rID);
                        this.SendNotification(LobbyNotifications.Game_Add, game);
                    break;
                case "QueryInfo_Application":
                    if (!(obj.Data is GenericContainer)) return;
                        var containerApp = (obj.Data as GenericContainer).Data;
                        var gList = new ObservableCollection<Game>();        
                        // Only Okey applications are converted; applications of another type are
                        // left out wherever they stand.
                        containerApp.SkipWhile(entry => !(entry is ApplicationIdentifier))
                                    .Cast<ApplicationIdentifier>()
                                    .Where(ai => ai.Type == "Okey_AppType")
                                    .Aggregate(gList, (list, ai) => { list.Add(((OkeyGameIdentifier)ai.sub).Convert(ai.rID)); return list; });
                        SendNotification(LobbyNotifications.Game_QueryList, gList);
                     break;
                case "Okey_Change_State":
                     var player = ((OkeyPlayerIdentifier)obj.Data).Convert();
                     // The notification pairs the game id taken from obj.dID with the converted
                     // player.
                     SendNotification(LobbyNotifications.Game_State_Change, new GBusinessLibrary.Common.Tuple<string, Player>(obj.dID, player));
                     break;
            }
        }
        #endregion

        #region Static Methods

        internal static Client RetrieveClient(string rid)
        {
            System.Collections.Generic.IEnumerable<Client> clist;
            // People is copied to a list while a lock on the collection is held, so the search
            // runs on that snapshot.
            lock (LobbyProxy.Instance.LobbyData.People)
                clist = new System.Collections.Generic.List<Client>(LobbyProxy.Instance.LobbyData.People);
            // Returns null when no client has the given RID.
            return clist.FirstOrDefault(client => client.RID == rid);
        }
        internal static Game RetrieveGame(string id)
        {
            // Returns null when no game has the given RID.
            return LobbyProxy.Instance.LobbyData.Games.FirstOrDefault(game => game.RID == id);
        }

        #endregion

    }
}
