/*
 * Interface for types that refresh their visual state, with or without transitions.
 */
using System.Windows;

namespace BrateTo.Common
{
    public interface IUpdateVisualState
    {
        void UpdateVisualState(bool useTransitions);
    }
}
