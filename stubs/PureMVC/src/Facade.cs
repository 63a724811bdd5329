// Stand-in for PureMVC's Facade, written from its callers in 002_GAppClient and 004_GBusinessLibrary.
using System;
using System.Collections.Generic;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    /// <summary>
    /// The single registry of an application: proxies by name, mediators by name, and commands by
    /// notification name. A notification runs its command (a new instance each time), then reaches
    /// every mediator that lists it.
    /// </summary>
    public class Facade
    {
        protected static Facade m_instance;

        private readonly object _sync = new object();
        private readonly Dictionary<String, Proxy> _proxies = new Dictionary<String, Proxy>();
        private readonly Dictionary<String, Mediator> _mediators = new Dictionary<String, Mediator>();
        private readonly Dictionary<String, List<Mediator>> _observers = new Dictionary<String, List<Mediator>>();
        private Dictionary<String, Type> _commands;

        protected Facade()
        {
            InitializeController();
        }

        /// <summary>
        /// A subclass that creates m_instance first (as ApplicationFacade.Instance does) is what
        /// this returns; otherwise a plain facade is made on first use.
        /// </summary>
        public static Facade Instance
        {
            get
            {
                if (m_instance == null)
                    m_instance = new Facade();
                return m_instance;
            }
        }

        /// <summary>
        /// Makes the command map; overrides call this first, then register their commands.
        /// </summary>
        protected virtual void InitializeController()
        {
            _commands = new Dictionary<String, Type>();
        }

        public void RegisterCommand(String notificationName, Type commandType)
        {
            lock (_sync)
                _commands[notificationName] = commandType;
        }

        public void RegisterProxy(Proxy proxy)
        {
            lock (_sync)
                _proxies[proxy.ProxyName] = proxy;
        }

        /// <summary>
        /// Null when no proxy is registered under the name.
        /// </summary>
        public Proxy RetrieveProxy(String proxyName)
        {
            Proxy proxy;
            lock (_sync)
                _proxies.TryGetValue(proxyName, out proxy);
            return proxy;
        }

        /// <summary>
        /// A mediator registered under a name already in use takes the place of the old one.
        /// </summary>
        public void RegisterMediator(Mediator mediator)
        {
            IList<String> interests = mediator.ListNotificationInterests();
            lock (_sync)
            {
                Mediator old;
                if (_mediators.TryGetValue(mediator.MediatorName, out old))
                    foreach (List<Mediator> list in _observers.Values)
                        list.Remove(old);
                _mediators[mediator.MediatorName] = mediator;
                foreach (String name in interests)
                {
                    List<Mediator> list;
                    if (!_observers.TryGetValue(name, out list))
                        _observers[name] = list = new List<Mediator>();
                    list.Add(mediator);
                }
            }
        }

        public void SendNotification(String notificationName)
        {
            NotifyObservers(new Notification(notificationName, null));
        }

        public void SendNotification(String notificationName, Object body)
        {
            NotifyObservers(new Notification(notificationName, body));
        }

        public void NotifyObservers(INotification notification)
        {
            Type commandType;
            Mediator[] mediators = null;
            lock (_sync)
            {
                _commands.TryGetValue(notification.Name, out commandType);
                List<Mediator> list;
                if (_observers.TryGetValue(notification.Name, out list))
                    mediators = list.ToArray();
            }
            if (commandType != null)
                ((SimpleCommand)Activator.CreateInstance(commandType)).Execute(notification);
            if (mediators != null)
                foreach (Mediator mediator in mediators)
                    mediator.HandleNotification(notification);
        }
    }
}
