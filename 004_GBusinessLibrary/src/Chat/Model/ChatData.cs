using System.Collections.ObjectModel;
using GBusinessLibrary.Common;

namespace GBusinessLibrary.Chat.Model
{
    /// <summary>
    /// Chat state bound by the chat view. Setters raise no change notice; ChatMediator announces
    /// LobbyTalk by hand after clearing it.
    /// </summary>
    public class ChatData : SimpleNotifier
    {
        public string ChatHeader { get; set; }

        public ObservableCollection<ChatMessage> ChatHistory { get; set; }

        /// <summary>
        /// The text being typed; ChatProxy sends it as a public message.
        /// </summary>
        public string LobbyTalk { get; set; }
    }
}
