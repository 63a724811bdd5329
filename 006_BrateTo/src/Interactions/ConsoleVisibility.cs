/*
 * Four display sizes for a console: collapsed, single, half or full.
 */
using System;

namespace BrateTo.Interactions
{
    public enum ConsoleVisibility
    {
        Collapsed,
        Single,
        Half,
        Full
    }
}
