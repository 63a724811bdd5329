/*
 * Extends the PureMVC Proxy so that both its registered name and its outgoing notification names
 * end with a resource id. Several instances, one per rid, can then coexist, and observers can
 * listen to one instance. IObjectMultiProxy adds an IObjectSender for outgoing objects and an
 * abstract HandleObject for incoming ones.
 */
using System;
using PureMVC.Patterns;
using PureMVC.Interfaces;
using GCSi.protocols;
using GBusinessLibrary.Adapter;

namespace GBusinessLibrary.Common
{
    public class MultiProxy : Proxy
    {
        private string resourceID;
        protected string ResourceID
        {
            get { return resourceID; }
            private set { resourceID = value; }
        }

        /// <summary>
        /// For example, proxyName "GameProxy" with rid "r1" registers as "GameProxyr1".
        /// </summary>
        public MultiProxy(string rid, string proxyName) : base(proxyName + rid)
        {
            ResourceID = rid;
        }

        public MultiProxy(string rid, string proxyName, Object data)
            : base(proxyName + rid, data)
        {
            ResourceID = rid;
        }

        /// <summary>
        /// This hides rather than overrides the base method, so calls made through a Proxy-typed
        /// reference skip the suffix.
        /// </summary>
        protected new void SendNotification(string notification, Object body)
        {
            base.SendNotification(notification + ResourceID, body);
        }

        protected new void SendNotification(string notification)
        {
            base.SendNotification(notification + ResourceID);
        }
    }

    public abstract class IObjectMultiProxy : MultiProxy, IObjectHandler
    {
        protected IObjectSender ObjectSender;

        public abstract void HandleObject(ObjectIdentifier obj);

        /// <summary>
        /// This constructor leaves ObjectSender null, so SendObject needs the four-argument
        /// constructor.
        /// </summary>
        public IObjectMultiProxy(string rid, string proxyName, object data)
            : base(rid, proxyName, data) { }

        public IObjectMultiProxy(string rid, string proxyName, object data, IObjectSender sender)
            : this(rid, proxyName, data)
        {
            ObjectSender = sender;
        }

        protected void SendObject(ObjectIdentifier obj)
        {
            // This overwrites any dID the caller set, so every object sent here is addressed to
            // this proxy's resource.
            obj.dID = ResourceID;
            ObjectSender.SendObject(obj);
        }
    }
}
