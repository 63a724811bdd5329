/*
 * Singleton PureMVC facade that maps the startup notification and the new-game notification name
 * to their command types. Startup lets the hosting page start the app, passing itself as the
 * notification body.
 */
using GAppClient.Common;
using GAppClient.Controller;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GBusinessLibrary.Main.Common;

namespace GAppClient
{
    public class ApplicationFacade : Facade
    {
        #region Public Fields
        public static new ApplicationFacade Instance
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new ApplicationFacade( );
                }

                return m_instance as ApplicationFacade;
            }
        }
        #endregion Public Fields

        #region Protected Methods
        protected override void InitializeController( )
        {
            // The base call sets up the controller, and it must run before RegisterCommand can
            // store any mapping.
            base.InitializeController( );
            RegisterCommand( Notifications.APP_STARTUP, typeof( StartupCommand ) );

            RegisterCommand( "App_Create_NewGame", typeof( NewGameCommand ) );
        }
        #endregion Protected Methods

        #region Internal Methods
        /// <summary>
        /// mainPage becomes the notification body, and StartupCommand casts it to MainPage.
        /// </summary>
        internal void Startup( object mainPage )
        {
            // This notification runs StartupCommand, which builds the proxies and mediators.
            NotifyObservers( new Notification( Notifications.APP_STARTUP, mainPage ) );
        }
        #endregion Internal Methods
    }
}
