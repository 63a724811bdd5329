/*
 * Handles chat objects that arrive from the server, and sends the local lobby text out as a public
 * chat object. An incoming "Chat_Public" object becomes a ChatMessage carrying the sender's client
 * name, and is raised as APP_CHAT_PUBLIC for ChatMediator. ChatMediator calls ChatTalkRequest
 * before it clears the typed text.
 */
using GBusinessLibrary.Chat.Common;
using GBusinessLibrary.Common;
using GBusinessLibrary.Lobby.Model;
using GCSi.protocols;
using PureMVC.Patterns;
using BrateTo.Common;


namespace GBusinessLibrary.Chat.Model
{
    public class ChatProxy : IObjectProxy
    {
        public ChatData ChatData
        {
            get { return Data as ChatData; }
        }

        public ChatProxy(ChatData data, IObjectSender sender) : base(NAME, data, sender)
        {
        }

        public override void HandleObject(ObjectIdentifier obj)
        {
            switch (obj.Request)
            {
                case "Chat_Public":
                    // The sender is looked up in the lobby by obj.Source; a message from a source
                    // with no client there is dropped and raises no notification.
                    Client client = LobbyProxy.RetrieveClient(obj.Source);
                    if (client != null)
                    {
                        var chatMessage = new ChatMessage
                        {
                            TalkContent = obj.Data as string,
                            Talker = client.Name
                        };
                        SendNotification(ChatNotifications.APP_CHAT_PUBLIC, chatMessage);
                    }
                    break;
                case "Chat_Private":
                    break;
            }
        }

        internal void ChatTalkRequest()
        {
			var message = new string(ChatData.LobbyTalk.ToCharArray());
			// The "ID_CHAT" dID is the value MainProxy.HandleObject uses to route chat objects to
			// this proxy.
			var obj = new ObjectIdentifier(
                "Chat_Public", "Destination_App", "ID_CHAT", message);
            ObjectSender.SendObject(obj);
        }
    }
}
