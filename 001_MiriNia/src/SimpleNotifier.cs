/*
 * Provides one event that callers raise with a name, a payload and a side. Add and remove are
 * Synchronized on the instance. NotifyPropertyChanged reads the delegate once into a local, so a
 * concurrent unsubscribe cannot null it between the check and the call.
 */
using System.Runtime.CompilerServices;
namespace MiriNia
{
    public class SimpleNotifier
    {
        public delegate void PropertyChangedEventHandler(object sender, PropertyChangedEventArgs args);

        private PropertyChangedEventHandler propertyChanged;

        public event PropertyChangedEventHandler PropertyChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { propertyChanged += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { propertyChanged -= value; }
        }

        public void NotifyPropertyChanged(string property, object args, int side)
        {
            PropertyChangedEventHandler handler = propertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(property, args, side));
        }


    }
}
