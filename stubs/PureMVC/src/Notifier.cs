// Stand-in for PureMVC's notifier base of Proxy, Mediator and SimpleCommand, written from its
// callers in 002_GAppClient and 004_GBusinessLibrary.
using System;

namespace PureMVC.Patterns
{
    /// <summary>
    /// Gives proxies, mediators and commands the facade and a way to send notifications through it.
    /// </summary>
    public abstract class Notifier
    {
        protected Facade Facade
        {
            get { return Facade.Instance; }
        }

        public void SendNotification(String notificationName)
        {
            Facade.SendNotification(notificationName);
        }

        public void SendNotification(String notificationName, Object body)
        {
            Facade.SendNotification(notificationName, body);
        }
    }
}
