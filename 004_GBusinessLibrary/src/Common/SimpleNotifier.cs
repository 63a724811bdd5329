/*
 * Lets derived models raise PropertyChanged for a named property, so bound views see changes.
 */
using System.ComponentModel;


namespace GBusinessLibrary.Common
{
    public class SimpleNotifier : INotifyPropertyChanged
    {
        public void NotifyPropertyChanged(string property)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null)PropertyChanged(this, new PropertyChangedEventArgs(property));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
