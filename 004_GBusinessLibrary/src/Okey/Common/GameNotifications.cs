/*
 * Notification names for Okey game events. GameProxy sends them through MultiProxy, which appends
 * the resource id, so observers subscribe to the name plus that id.
 */
using GCSi.protocols;

namespace GBusinessLibrary.Okey.Common
{
    public class GameNotifications
    {
        // notifications
        public const string APP_GAME_INFO = "App_Game_Info";
        public const string APP_GAME_START = "App_Game_Start";
        /// <summary>
        /// GameProxy raises ORTACEK for a draw from the Center location and YANCEK for a draw from
        /// any other location, both with no body.
        /// </summary>
        public const string APP_PLAYER_ORTACEK = "App_Player_OrtaCek";
        public const string APP_PLAYER_YANCEK = "App_Player_YanCek";
        public const string APP_PLAYER_SENCEK = "App_Player_SenCek";
        public const string APP_PLAYER_TAS_AT = "App_Player_TasAt";
        public const string APP_PLAYER_BIT = "App_Player_Bit";
        public const string APP_PLAYER_CHANGESTATE = "App_Player_ChangeState";
        public const string APP_PLAYER_REFLECT = "App_Player_Reflect";

        public const string APP_ISTAKA_AT = "App_Istaka_At";
    }
}
