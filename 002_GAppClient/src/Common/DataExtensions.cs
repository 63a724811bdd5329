/*
 * Extension methods that give freshly constructed model objects their starting values and return
 * the same instance. A caller can therefore construct and initialize in one expression, as new
 * MainData().Initialize().
 */
using System.Runtime.CompilerServices;
using System.Windows;
using GBusinessLibrary.Chat.Model;
using GBusinessLibrary.Connection.Model;
using GBusinessLibrary.Lobby.Model;
using GBusinessLibrary.Main.Model;
using BrateTo.Main.Common;
using BrateTo.OkeyControl.Enumerations;
using GBusinessLibrary.Main.Common;

namespace GAppClient.Common
{
    public static class DataExtensions
    {
        #region Public Methods
        public static MainData Initialize(this MainData data)
        {
            data.ConnectionState = ConnectionStates.NotConnected;

            // default(Direction) picks the enum's zero value, so no direction is chosen
            // explicitly, and the game starts at 10 points.
            data.SideOptions = new SideOptions()
            {
                GameOptions = new GameOptions() { GameName = "OkeyGame", SelectedDirection = default(Direction), SelectedPoints = 10 }
            };
            return data;
        }

        public static ConnectionData Initialize(this ConnectionData data,string host,string port)
        {
            data.ConnectionStatus = Constants.Default_ConnectionMessage;

            data.UserName = "User Name";

            // The options object is created here because the host and port assignments below would
            // fail if it were null; any options already present are replaced.
            data.AdvancedOptions = new ConnectionData.ConnectionOptions();

            data.AdvancedOptions.LoginHost = host;
            data.AdvancedOptions.LoginPort = port;
            data.IsActive = true;

            return data;
        }

        public static LobbyData Initialize(this LobbyData data)
        {
            // Observable collections raise change events on add and remove, so bound lists update
            // without being reassigned.
            data.Games = new System.Collections.ObjectModel.ObservableCollection<Game>();

            data.People = new System.Collections.ObjectModel.ObservableCollection<Client>();

            return data;
        }

        public static ChatData Initialize(this ChatData data)
        {
            // The header and lobby talk strings are placeholder text shown until real values
            // arrive.
            data.ChatHeader = "Default Wellcome";

            data.ChatHistory = new System.Collections.ObjectModel.ObservableCollection<ChatMessage>();

            data.LobbyTalk = "Enter your message";

            return data;
        }
        #endregion Public Methods
    }
}
