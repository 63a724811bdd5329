/*
 * Main-screen model that pairs the connection state with the side options.
 */
using GBusinessLibrary.Common;
using BrateTo.Main.Common;

namespace GBusinessLibrary.Main.Model
{
    public class MainData : SimpleNotifier
    {
        public ConnectionStates ConnectionState { get; set; }
        public SideOptions SideOptions { get; set; }
    }
}
