// Stand-in for PureMVC's Mediator, written from its callers in 002_GAppClient and 004_GBusinessLibrary.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// Stands between a view component and the rest of the application: once registered, it gets
    /// every notification named in ListNotificationInterests.
    /// </summary>
    public class Mediator : Notifier
    {
        public const String NAME = "Mediator";

        private String _mediatorName;

        public Mediator() : this(NAME, null) { }

        public Mediator(String mediatorName) : this(mediatorName, null) { }

        public Mediator(String mediatorName, Object viewComponent)
        {
            _mediatorName = mediatorName;
            ViewComponent = viewComponent;
        }

        public String MediatorName { get { return _mediatorName; } }

        public Object ViewComponent { get; set; }

        public virtual IList<String> ListNotificationInterests()
        {
            return new List<String>();
        }

        public virtual void HandleNotification(INotification notification)
        {
        }
    }
}
