using GBusinessLibrary.Common;

namespace GBusinessLibrary.Connection.Model
{
    /// <summary>
    /// Login state bound by the login control. ConnectionMediator sets ConnectionStatus and
    /// IsActive without announcing them, so those two setters raise the change notice themselves.
    /// </summary>
    public class ConnectionData : SimpleNotifier
    {
        private string _connectionStatus;
        private bool _isActive;

        public string UserName { get; set; }

        public string ConnectionStatus
        {
            get { return _connectionStatus; }
            set { _connectionStatus = value; NotifyPropertyChanged("ConnectionStatus"); }
        }

        /// <summary>
        /// False while a connection attempt is under way, so the control can refuse a second login.
        /// </summary>
        public bool IsActive
        {
            get { return _isActive; }
            set { _isActive = value; NotifyPropertyChanged("IsActive"); }
        }

        public ConnectionOptions AdvancedOptions { get; set; }

        /// <summary>
        /// Where the login connects to; the network connection reads them on every reconnect.
        /// </summary>
        public class ConnectionOptions
        {
            public string LoginHost { get; set; }

            public string LoginPort { get; set; }
        }
    }
}
