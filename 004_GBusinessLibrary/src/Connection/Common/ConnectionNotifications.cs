/*
 * Notification name constants for the connection and login stages, kept as string constants so
 * senders and observers can share the same names.
 */
using System;

namespace GBusinessLibrary.Connection.Common
{
    public class ConnectionNotifications
    {
        public const String CONNECTION_CONNECTING = "Connection_Connecting";
        public const String CONNECTION_SUCCESSFULL = "Connection_Successfull";
        public const String CONNECTION_FAILURE = "Connection_Failure";
        public const String LOGIN_SUCCESSFULL = "Login_Successfull";
        public const String LOGIN_FAILURE = "Login_Failure";
        public const String APP_CONNECTION_ESTABLISHED = "App_Connection_Established";
    }
}
