/*
 * Base for mediators of which several may exist at once, one per resource id. Each instance's
 * name, notification names and proxy names carry ResourceID as a suffix. Interests are listed with
 * the suffix added, incoming notifications are renamed with it removed, and proxies are looked up
 * as name plus id.
 */
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace GBusinessLibrary.Common
{
    public class MultiMediator : Mediator
    {
		private string _resourceID;
        protected string ResourceID
        {
            get { return _resourceID; }
            private set { _resourceID = value; }
        }

        public MultiMediator(string rid)
        {
            ResourceID = rid;
        }

        public MultiMediator(string rid, string mediatorName) : base(mediatorName + rid)
        {
            ResourceID = rid;
        }

        public MultiMediator(string rid, string mediatorName, Object viewComponent) : base(mediatorName + rid, viewComponent)
        {
            ResourceID = rid;
        }

        protected INotification PrepareHandleNotification(INotification notification)
        {
            string name = notification.Name;
            // Strips the suffix by length: with ResourceID "7", "Game_Start7" becomes
            // "Game_Start". A name shorter than the id makes Substring throw.
            name = name.Substring(0, name.Length - ResourceID.Length);
            return new Notification(name, notification.Body, notification.Type);
        }

        protected IList<string> PrepareListNotificationInterests(IList<string> notifications)
        {
            return new List<string>(notifications.Convert(notification => notification + ResourceID));
        }

        protected virtual IObjectMultiProxy RetrieveMultiProxy(string proxyName)
        {
            // Returns null when the registered proxy is not an IObjectMultiProxy.
            return Facade.RetrieveProxy(proxyName + ResourceID) as IObjectMultiProxy;
        }
    }
}
