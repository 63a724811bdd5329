/*
 * Serves as the entry point for objects from the server and as the sender of new-game requests.
 * HandleObject routes each object by its dID: "NO_ID" application-create objects become an
 * App_Create_NewGame notification, and "ID_CHAT" objects go to ChatProxy. Any other dID goes to
 * the game proxy registered under GameProxy.NAME plus that id. After routing, every object is also
 * passed to LobbyProxy.
 */
using GBusinessLibrary.Adapter;
using GBusinessLibrary.Chat.Model;
using GBusinessLibrary.Common;
using GBusinessLibrary.Lobby.Model;
using GBusinessLibrary.Okey.Model;
using GCSi.protocols;


namespace GBusinessLibrary.Main.Model
{
    public class MainProxy : IObjectProxy
    {
        public new const string NAME = "MainProxy";

        public MainData MainData
        {
            get { return Data as MainData; }
        }

        public MainProxy(IObjectSender sender) : base(NAME, sender)
        {
        }

        public MainProxy(MainData data, IObjectSender sender)
            : base(NAME, data, sender)
        {
        }

        public void OnNewGameRequest(object sender)
        {
            // The new game is typed as an Okey application, with its sub-options converted from
            // MainData.SideOptions.GameOptions by BusinessViewAdapter.
            var app = new ApplicationIdentifier
            {
                Type = "Okey_AppType",
                sub = BusinessViewAdapter.Convert(MainData.SideOptions.GameOptions)
            };
            ObjectSender.SendNewGame(app);
        }

        public IObjectMultiProxy RetrieveProxy(string name, string rid)
        {
            // Multi proxies are registered under their name with the resource id appended, the
            // same scheme MultiMediator uses.
            return Facade.RetrieveProxy(name + rid) as IObjectMultiProxy;
        }

        public override void HandleObject(ObjectIdentifier obj)
        {
            if (obj.dID == "NO_ID")
            {
                if (obj.Request == "Application_Create")
                {
                    var app = (ApplicationIdentifier)obj.Data;

                    SendNotification("App_Create_NewGame", app);
                }
            }
            else if (obj.dID == "ID_CHAT")
            {
                var proxy = Facade.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
                proxy.HandleObject(obj);
            }
            else
            {
                var proxy = RetrieveProxy(GameProxy.NAME, obj.dID);
                // When no game proxy exists for that id, the object reaches only LobbyProxy.
                if (proxy != null)
                {
                    proxy.HandleObject(obj);
                }
            }
            // Runs for every dID, including chat and game objects.
            var lproxy = Facade.RetrieveProxy(LobbyProxy.NAME) as LobbyProxy;
            lproxy.HandleObject(obj);
        }
    }
}
