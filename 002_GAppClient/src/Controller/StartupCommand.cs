/*
 * Wires the client together when the startup notification fires. One network sender is shared by
 * the intercom and all four proxies, each proxy receives freshly initialized data, and three
 * proxies are registered as intercom handlers by destination name. Mediators are then attached to
 * controls inside the main page, and each control's DataContext is set to its proxy's data.
 * Proxies must be registered before they are retrieved for handlers and data contexts.
 */
using GAppClient.Common;
using GBusinessLibrary.Chat.Model;
using GBusinessLibrary.Common;
using GBusinessLibrary.Lobby.Model;
using GBusinessLibrary.Chat.View;
using GBusinessLibrary.Connection.Model;
using GBusinessLibrary.Connection.View;
using GBusinessLibrary.Lobby.View;
using GBusinessLibrary.Main.Model;
using GBusinessLibrary.Main.View;
using BrateTo.Main.Common;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Windows.Controls;

namespace GAppClient.Controller
{
    public class StartupCommand : SimpleCommand
    {
        #region Public Methods
        public override void Execute(INotification notification)
        {
            // This single sender instance goes both to the intercom under "network" and to every
            // proxy.
            IObjectSender sender = new ObjectSender.NetworkConnection();
            IntercomProxy.Instance.RegisterSender( "network", sender );

            Facade.RegisterProxy( new MainProxy( new MainData( ).Initialize( ), sender ) );
            Facade.RegisterProxy( new ConnectionProxy( new ConnectionData( ).Initialize( "127.0.0.1", "4520" ), sender ) );
            Facade.RegisterProxy( new LobbyProxy( new LobbyData( ).Initialize( ), sender ) );
            Facade.RegisterProxy( new ChatProxy( new ChatData( ).Initialize( ), sender ) );

            // The as-casts yield null if a proxy does not implement IObjectHandler. ChatProxy gets
            // no destination here.
            IntercomProxy.Instance.RegisterHandler( "Destination_App", Facade.RetrieveProxy( MainProxy.NAME ) as IObjectHandler );
            IntercomProxy.Instance.RegisterHandler( "Destination_Client", Facade.RetrieveProxy( LobbyProxy.NAME ) as IObjectHandler );
            IntercomProxy.Instance.RegisterHandler( "Destination_Login", Facade.RetrieveProxy( ConnectionProxy.NAME ) as IObjectHandler );

            // If the body is not a MainPage, mainPage is null and the next line throws.
            MainPage mainPage = notification.Body as MainPage;
            Facade.RegisterMediator( new MainMediator( mainPage.ElementMainPage ) );
            // ApplyTemplate builds the page's template before its nested login control is read.
            mainPage.ElementMainPage.ApplyTemplate( );
            Facade.RegisterMediator( new ConnectionMediator( mainPage.ElementMainPage.ElementLoginControl ) );

            // The main control's template is applied for the same reason, so the lobby and chat
            // controls can be passed to their mediators.
            mainPage.ElementMainPage.ElementMainControl.ApplyTemplate( );
            Facade.RegisterMediator(new LobbyMediator(mainPage.ElementMainPage.ElementMainControl.ElementLobbyControl));
            Facade.RegisterMediator(new ChatMediator(mainPage.ElementMainPage.ElementMainControl.ElementChatControl));

            mainPage.ElementMainPage.DataContext = ( Facade.RetrieveProxy( MainProxy.NAME ) as MainProxy ).MainData;
            mainPage.ElementMainPage.ElementMainControl.ElementLobbyControl.DataContext = ( Facade.RetrieveProxy( LobbyProxy.NAME ) as LobbyProxy ).LobbyData;
            mainPage.ElementMainPage.ElementMainControl.ElementChatControl.DataContext = (Facade.RetrieveProxy(ChatProxy.NAME) as ChatProxy).ChatData;
            mainPage.ElementMainPage.ElementLoginControl.DataContext = ( Facade.RetrieveProxy( ConnectionProxy.NAME ) as ConnectionProxy ).ConnectionData;
        }
        #endregion Public Methods
    }
}
