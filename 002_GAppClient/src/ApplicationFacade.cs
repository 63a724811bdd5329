using GAppClient.Controller;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using GBusinessLibrary.Main.Common;

namespace GAppClient
{
    public class ApplicationFacade : Facade
    {
        #region Public Fields
        /// <summary>
        /// Hides the base Instance so callers get the typed facade. The first access creates it.
        /// </summary>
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
            // Base setup runs first so the controller exists before commands are registered.
            base.InitializeController( );
            RegisterCommand( "App_Startup", typeof( StartupCommand ) );

            RegisterCommand( "App_Create_NewGame", typeof( NewGameCommand ) );
        }
        #endregion Protected Methods

        #region Internal Methods
        /// <summary>
        /// app becomes the notification body, and StartupCommand casts it to MainPage.
        /// </summary>
        internal void Startup( object app )
        {
            NotifyObservers( new Notification( "App_Startup", app ) );
        }
        #endregion Internal Methods
    }
}
