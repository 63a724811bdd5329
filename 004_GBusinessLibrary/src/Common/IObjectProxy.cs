/*
 * Base for proxies that take objects from the server through HandleObject and send objects back
 * through the IObjectSender given at construction, with or without a data object.
 */
using GCSi.protocols;
using PureMVC.Patterns;

namespace GBusinessLibrary.Common
{
    public abstract class IObjectProxy : Proxy, IObjectHandler
    {
        protected IObjectSender ObjectSender;

        protected IObjectProxy(string proxyName, IObjectSender sender) : base(proxyName)
        {
            ObjectSender = sender;
        }

        protected IObjectProxy(string proxyName, object data, IObjectSender sender) : base(proxyName, data)
        {
            ObjectSender = sender;
        }

        public abstract void HandleObject(ObjectIdentifier obj);
    }
}
