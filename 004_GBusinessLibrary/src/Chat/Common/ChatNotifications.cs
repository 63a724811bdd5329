/*
 * Holds the two notification names that ChatProxy raises and ChatMediator listens for.
 */
namespace GBusinessLibrary.Chat.Common
{
    public class ChatNotifications
    {
        public const string APP_CHAT_PUBLIC = "App_Chat_Public";
        public const string APP_CHAT_PRIVATE = "App_Chat_Private";
    }
}
