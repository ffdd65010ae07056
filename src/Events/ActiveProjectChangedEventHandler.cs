using System;

namespace SystemFrameworks.Events
{
    public delegate void ActiveProjectChangedEventHandler(
        object sender, ActiveProjectChanged e);
    /// <summary>
    /// The name of the project that became active is in ProjectName (ActiveProjectChanged.cs).
    /// </summary>
    public partial class ActiveProjectChanged : EventArgs
    {     
    }
}
