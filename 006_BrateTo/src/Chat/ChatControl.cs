using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrateTo.Chat
{
    public delegate void ChatTalkRequestedEventHandler(object sender);

    /// <summary>
    /// The lobby chat: the history and an input box whose text is bound to the data. Enter in the
    /// box or the send button pushes the text to the data and raises ChatTalkRequested.
    /// </summary>
    [TemplatePart(Name = ElementChatInputName, Type = typeof(TextBox))]
    [TemplatePart(Name = ElementSendButtonName, Type = typeof(Button))]
    public class ChatControl : Control
    {
        internal const string ElementChatInputName = "ElementChatInput";
        internal const string ElementSendButtonName = "ElementSendButton";

        public event ChatTalkRequestedEventHandler ChatTalkRequested;

        public ChatControl()
        {
            DefaultStyleKey = typeof(ChatControl);
        }

        internal TextBox ElementChatInput { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ElementChatInput = GetTemplateChild(ElementChatInputName) as TextBox;
            if (ElementChatInput != null)
                ElementChatInput.KeyDown += new KeyEventHandler(ElementChatInput_KeyDown);

            Button send = GetTemplateChild(ElementSendButtonName) as Button;
            if (send != null)
                send.Click += new RoutedEventHandler(ElementSendButton_Click);
        }

        private void ElementChatInput_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                RequestTalk();
        }

        private void ElementSendButton_Click(object sender, RoutedEventArgs e)
        {
            RequestTalk();
        }

        private void RequestTalk()
        {
            // A TextBox binding writes back only when focus is lost, so the text is pushed here.
            if (ElementChatInput != null && ElementChatInput.GetBindingExpression(TextBox.TextProperty) != null)
                ElementChatInput.GetBindingExpression(TextBox.TextProperty).UpdateSource();

            if (ChatTalkRequested != null)
                ChatTalkRequested(this);
        }
    }
}
