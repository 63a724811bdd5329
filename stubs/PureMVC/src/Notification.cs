// Stand-in for PureMVC's Notification, written from its callers in 002_GAppClient and 004_GBusinessLibrary.
using System;
using PureMVC.Interfaces;

namespace PureMVC.Patterns
{
    public class Notification : INotification
    {
        private String _name;
        private Object _body;
        private String _type;

        public Notification(String name, Object body) : this(name, body, null) { }

        public Notification(String name, Object body, String type)
        {
            _name = name;
            _body = body;
            _type = type;
        }

        public String Name { get { return _name; } }
        /// <summary>
        /// Body and Type are read-only in this stub, unlike PureMVC's Notification, where both have
        /// setters and can be changed after the notification is constructed.
        /// </summary>
        public Object Body { get { return _body; } }
        public String Type { get { return _type; } }
    }
}
