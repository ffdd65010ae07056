using System;

namespace SystemFrameworks.Events
{
    public delegate void ActiveProjectChangedEventHandler(
        object sender, ActiveProjectChanged e);
    /// <summary>
    /// The event carries no data, so handlers must read the new active project themselves.
    /// </summary>
    public class ActiveProjectChanged : EventArgs
    {     
    }
}
