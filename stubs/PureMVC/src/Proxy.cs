// Stand-in for PureMVC's Proxy, written from its callers in 002_GAppClient and 004_GBusinessLibrary.
using System;

namespace PureMVC.Patterns
{
    /// <summary>
    /// Holds a piece of model data; the facade keeps it under ProxyName.
    /// </summary>
    public class Proxy : Notifier
    {
        public const String NAME = "Proxy";

        private String _proxyName;

        public Proxy(String proxyName) : this(proxyName, null) { }

        public Proxy(String proxyName, Object data)
        {
            _proxyName = proxyName;
            Data = data;
        }

        public String ProxyName { get { return _proxyName; } }

        public Object Data { get; set; }
    }
}
