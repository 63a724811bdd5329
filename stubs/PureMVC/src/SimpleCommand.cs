// Stand-in for PureMVC's SimpleCommand, written from its callers in 002_GAppClient and 004_GBusinessLibrary.
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// A command registered with Facade.RegisterCommand; a new instance runs Execute for each
    /// notification of its name.
    /// </summary>
    public class SimpleCommand : Notifier
    {
        public virtual void Execute(INotification notification)
        {
        }
    }
}
