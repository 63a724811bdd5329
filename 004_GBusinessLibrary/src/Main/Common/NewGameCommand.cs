/*
 * Handles App_Create_NewGame by turning the ApplicationIdentifier in the notification body into
 * initialized GameData. It then registers a GameProxy for that game, keyed by the identifier's rID
 * and holding the intercom's current sender, and sends App_Observe_New with the game so
 * MainMediator can open a view for it. Other notification names are ignored.
 */
namespace GBusinessLibrary.Main.Common
{
    using PureMVC.Patterns;
    
    using PureMVC.Interfaces;
    using GCSi.protocols.applications;
    using GCSi.protocols;
    using GBusinessLibrary.Adapter;
    using GBusinessLibrary.Okey.Common;
    using GBusinessLibrary.Okey.Model;
    using GBusinessLibrary.Common;
 
    public class NewGameCommand : SimpleCommand
    {
        public override void Execute(INotification notification)
        {
            switch (notification.Name)
            {
                case "App_Create_NewGame":
                    
                    ApplicationIdentifier identifier = (ApplicationIdentifier)notification.Body;
                    // identifier.sub must be an OkeyGameIdentifier; the cast throws
                    // InvalidCastException otherwise.
                    GameData game = ((OkeyGameIdentifier)identifier.sub).ToGameData(identifier.rID);
                    game.Initialize();

                    GameProxy proxy = new GameProxy(identifier.rID, game, IntercomProxy.Instance.CurrentObjectSender);
                    Facade.RegisterProxy(proxy);
                    SendNotification("App_Observe_New", game);
                    
                    break;
                default:
                    break;
            }
        }
    }
}
