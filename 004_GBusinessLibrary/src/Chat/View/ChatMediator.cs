/*
 * Connects the chat view to ChatProxy in both directions. When ChatControl raises
 * ChatTalkRequested, the typed lobby text is sent through the proxy and then cleared. When
 * APP_CHAT_PUBLIC arrives, the message is appended to the proxy's ChatHistory on the control's
 * Dispatcher.
 */
using System.Collections.Generic;
using GBusinessLibrary.Chat.Common;
using GBusinessLibrary.Chat.Model;
using BrateTo.Chat;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GBusinessLibrary.Chat.View
{
    public class ChatMediator : PureMVC.Patterns.Mediator
    {
        public new const string NAME = "ChatMediator";

        public ChatControl ChatControl
        {
            get { return ViewComponent as ChatControl; }
        }

        public ChatMediator(ChatControl viewComponent) : base(NAME, viewComponent)
        {
            ChatControl.ChatTalkRequested += ChatControl_ChatTalkRequested;
        }

        void ChatControl_ChatTalkRequested(object sender)
        {
            // The proxy must be registered with the Facade before any talk request. The send runs
            // before the text is cleared because ChatTalkRequest reads LobbyTalk.
            var proxy = Facade.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
            proxy.ChatTalkRequest();
            proxy.ChatData.LobbyTalk = "";
            // Raised by hand so listeners on LobbyTalk see the emptied text.
            proxy.ChatData.NotifyPropertyChanged("LobbyTalk");
        }

        public override IList<string> ListNotificationInterests()
        {
            return new List<string>{ ChatNotifications.APP_CHAT_PRIVATE, 
                                    ChatNotifications.APP_CHAT_PUBLIC};
        }

        public override void HandleNotification(INotification notification)
        {
            var proxy = Facade.RetrieveProxy(ChatProxy.NAME) as ChatProxy;
            // The proxy is fetched now, but the work is queued on ChatControl's Dispatcher, so
            // ChatHistory is changed on that thread rather than on the thread that raised the
            // notification.
            ChatControl.Dispatcher.BeginInvoke(() =>
                                                   HandleNotificationSafe(notification, proxy));
        }

        public void HandleNotificationSafe(INotification notification, ChatProxy proxy)
        {
            switch (notification.Name)
            {
                case ChatNotifications.APP_CHAT_PUBLIC:
					var message = notification.Body as ChatMessage;
                    // A body that is not a ChatMessage is ignored.
                    if (message != null)
						proxy.ChatData.ChatHistory.Add(message);
                    break;
                case ChatNotifications.APP_CHAT_PRIVATE:
                    break;
            }
        }
    }
}
