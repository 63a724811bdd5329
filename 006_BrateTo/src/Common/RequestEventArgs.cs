using System;
using System.Windows.Media.Animation;

namespace BrateTo.Common
{
    /// <summary>
    /// Handler signature for request events carrying RequestEventArgs.
    /// </summary>
    public delegate void RequestEventHandler(object sender, RequestEventArgs args);

    /// <summary>
    /// A request raised by a control; Data is what the request concerns, such as a dropped piece.
    /// </summary>
    public class RequestEventArgs : EventArgs
    {
        public object Data { get; set; }
    }
}
