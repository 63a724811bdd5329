using System.Windows;
using System.Windows.Controls;
using BrateTo.Chat;
using BrateTo.Lobby;

namespace BrateTo.Main
{
    /// <summary>
    /// The lobby page: the lobby and the chat side by side. The client reads both parts after
    /// ApplyTemplate and gives each its own DataContext.
    /// </summary>
    [TemplatePart(Name = ElementLobbyControlName, Type = typeof(LobbyControl))]
    [TemplatePart(Name = ElementChatControlName, Type = typeof(ChatControl))]
    public class MainControl : Control
    {
        internal const string ElementLobbyControlName = "ElementLobbyControl";
        internal const string ElementChatControlName = "ElementChatControl";

        public MainControl()
        {
            DefaultStyleKey = typeof(MainControl);
        }

        public LobbyControl ElementLobbyControl { get; set; }

        public ChatControl ElementChatControl { get; set; }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            ElementLobbyControl = GetTemplateChild(ElementLobbyControlName) as LobbyControl;
            ElementChatControl = GetTemplateChild(ElementChatControlName) as ChatControl;
        }
    }
}
