/*
 * Binds the main page to MainProxy: the constructor forwards the side control's create-game button
 * to the proxy, and notifications update the connection state or open a game tab.
 * HandleNotification queues each notification onto the page's dispatcher, so
 * HandleNotificationSafe changes data and controls on the UI thread. For App_Observe_New, which
 * NewGameCommand sends, it builds a GameControl bound to the GameData, registers a GameMediator
 * for it, and adds the control to the tab control as a new tab.
 */
namespace GBusinessLibrary.Main.View
{
    using PureMVC.Patterns;
    using System.Collections.Generic;
    using PureMVC.Interfaces;
    using GBusinessLibrary.Main.Model;
    using GCSi.protocols.applications;

    using BrateTo.Main;
    using BrateTo.Main.Common;
    using BrateTo.Main.UserControls;
    using System.Windows.Controls;
    using GBusinessLibrary.Okey.Model;
    using BrateTo.OkeyControl.Table;
    using System.Windows;

    using GBusinessLibrary.Okey.View;
    using GBusinessLibrary.Common;

    public class MainMediator : Mediator
    {
        #region Constructor

        public new const string NAME = "MainMediator";

        public MainMediator(MainPage viewComponent)
            : base(NAME, viewComponent)
        {
            MainProxy proxy = Facade.RetrieveProxy(MainProxy.NAME) as MainProxy;

            // The as cast gives null when the view component is not a MainPage, and then no button
            // handler is wired.
            if (MainPage != null)
            {
                // Applying the template first makes template parts such as ElementSideControl
                // exist before the handler is attached.
                MainPage.ApplyTemplate();
                SideControl sidecontrol = MainPage.ElementSideControl;
                sidecontrol.OnRequestCreateButton += (object sender, RoutedEventArgs args) =>
                {
                    proxy.OnNewGameRequest(sender);
                };
            }
        }

        public MainPage MainPage
        {
            get { return ViewComponent as MainPage; }
        }

        #endregion

        #region Notifications Methods

        public override IList<string> ListNotificationInterests()
        {
            return new List<string> 
            {
                "App_Connection_Established",
                "App_Connection_Lost",
                "App_Observe_New",
            };
        }

        public override void HandleNotification(INotification notification)
        {
            MainProxy proxy = Facade.RetrieveProxy(MainProxy.NAME) as MainProxy;
            this.MainPage.Dispatcher.BeginInvoke(() =>
            {
                HandleNotificationSafe(notification, proxy);
            });
        }

        public void HandleNotificationSafe(INotification notification, MainProxy proxy)
        {
            switch (notification.Name)
            {
                case "App_Connection_Established":

                    // The raise is explicit because the bound view only refreshes ConnectionState
                    // through it.
                    proxy.MainData.ConnectionState = ConnectionStates.Connected;
                    proxy.MainData.NotifyPropertyChanged("ConnectionState");

                    break;

                case "App_Connection_Lost":

                    proxy.MainData.ConnectionState = ConnectionStates.NotConnected;
                    proxy.MainData.NotifyPropertyChanged("ConnectionState");

                    break;

                case "App_Observe_New":

                    GameData gamedata = notification.Body as GameData;
                    GameControl gamecontrol = new GameControl();
                    gamecontrol.DataContext = gamedata;

                    // The mediator is keyed by the game's RID, so each game tab gets its own
                    // mediator in the facade.
                    GameMediator gamemediator = new GameMediator(gamedata.RID, gamecontrol);
                    this.Facade.RegisterMediator(gamemediator);

                    TabItem tabitem = new TabItem();
                    tabitem.Content = gamecontrol;
                    // The tab header shows the game's name, and the tab's content is the bound
                    // GameControl.
                    tabitem.Header = gamedata.Name;
                    MainPage.MainTabControl.Items.Add(tabitem);

                    break;

                default:
                    break;
            }
        }
        #endregion
    }
}
