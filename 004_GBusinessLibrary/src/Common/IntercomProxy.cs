/*
 * A single shared instance routes incoming ObjectIdentifiers to handlers by their Destination and
 * forwards outgoing ones to the sender registered last. Handlers and senders are kept in
 * string-keyed dictionaries, and registering a sender also makes it the current one. SendObject
 * therefore needs at least one RegisterSender call first. Dispose disposes each registered object
 * that implements IDisposable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GCSi.protocols;

namespace GBusinessLibrary.Common
{
    public class IntercomProxy : IObjectHandler, IObjectSender,IDisposable
    {
        private Dictionary<string, IObjectHandler> _objecthandlers;
        private Dictionary<string, IObjectSender> _objectsenders;

        private static IntercomProxy _singleton;

        /// <summary>
        /// Key of the sender most recently passed to RegisterSender; it is null until the first
        /// registration, so CurrentObjectSender throws before then.
        /// </summary>
        private string CurrentObjectSenderKey { get; set; }
        public IObjectSender CurrentObjectSender
        {
            get
            {
                return _objectsenders[CurrentObjectSenderKey];
            }
        }

        public void RegisterHandler(string destinationKey, IObjectHandler handle)
        {
            // Dictionary.Add throws on a duplicate key, so each destination has exactly one
            // handler.
            _objecthandlers.Add(destinationKey, handle);
        }
        public void RegisterSender(string senderkey,IObjectSender sender)
        {
            _objectsenders.Add(senderkey, sender);
            // The newest sender replaces the previous one as the target of SendObject.
            CurrentObjectSenderKey = senderkey;
        }

        private IntercomProxy()
        {
            _objectsenders = new Dictionary<string, IObjectSender>();
            _objecthandlers = new Dictionary<string, IObjectHandler>();
        }


        public static IntercomProxy Instance
        {
            get
            {
                if (_singleton == null)
                    _singleton = new IntercomProxy();
                return _singleton;
            }
        }

        public void SendObject(ObjectIdentifier obj)
        {
            CurrentObjectSender.SendObject(obj);
        }

        /// <summary>
        /// Objects whose Destination has no registered handler are dropped silently.
        /// </summary>
        public void HandleObject(ObjectIdentifier obj)
        {
            //this method basicly acts like a mediator between model and view
            if(_objecthandlers.ContainsKey(obj.Destination))
                _objecthandlers[obj.Destination].HandleObject(obj);
        }

        public void Dispose()
        {
            // Union removes duplicates, so an object registered as both sender and handler is
            // disposed once.
            var disposeList = _objectsenders.Values.OfType<IDisposable>().Union(_objecthandlers.Values.OfType<IDisposable>());
            EnumerableExtensions.Map(disposeList, obj => obj.Dispose());
            
        }
    }
}
