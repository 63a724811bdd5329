using System.Windows.Media.Animation;

namespace BrateTo.Common
{
    /// <summary>
    /// Handler signature for request events carrying RequestEventArgs.
    /// </summary>
    public delegate void RequestEventHandler(object sender, RequestEventArgs args);
}
