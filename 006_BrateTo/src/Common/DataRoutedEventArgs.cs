using System.Windows;

namespace BrateTo.Common
{
    /// <summary>
    /// Routed event arguments that carry one value, such as the seat Direction of a join request.
    /// </summary>
    public class DataRoutedEventArgs : RoutedEventArgs
    {
        public object Data { get; set; }

        public DataRoutedEventArgs(object data)
        {
            Data = data;
        }
    }
}
