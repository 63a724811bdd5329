using System.Collections.ObjectModel;
using GBusinessLibrary.Common;

namespace GBusinessLibrary.Okey.Model
{
    /// <summary>
    /// The table's console: the command being typed and the lines received. GameProxy clears
    /// ConsoleCommand after sending it without announcing it, so the setter raises the change
    /// notice itself.
    /// </summary>
    public class GameInformation : SimpleNotifier
    {
        private string _consoleCommand;

        public string ConsoleCommand
        {
            get { return _consoleCommand; }
            set { _consoleCommand = value; NotifyPropertyChanged("ConsoleCommand"); }
        }

        public ObservableCollection<string> ConsoleHistory { get; set; }
    }
}
