namespace GBusinessLibrary.Chat.Model
{
    /// <summary>
    /// One line of the chat history: who said it and what.
    /// </summary>
    public class ChatMessage
    {
        public string Talker { get; set; }

        public string TalkContent { get; set; }
    }
}
