/*
 * Holds the notification name that ApplicationFacade maps to StartupCommand.
 */
namespace GAppClient.Common
{
    public class Notifications
    {
        #region Public Fields
        public const string APP_STARTUP = "App_Startup";
        #endregion Public Fields
    }
}
