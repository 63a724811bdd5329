// Stand-in for PureMVC's INotification, written from its callers in 002_GAppClient and 004_GBusinessLibrary.
using System;

namespace PureMVC.Interfaces
{
    /// <summary>
    /// A named message with an optional body and type, sent through the facade to commands and
    /// mediators.
    /// </summary>
    public interface INotification
    {
        String Name { get; }
        Object Body { get; }
        String Type { get; }
    }
}
