/*
 * Task status notifications and batch-run completion both use ModuleTaskStatusChanged arguments.
 * Their StatusType field tells Start, EndSuccess or End apart.
 */
using System;

namespace SystemFrameworks.Events
{
    public delegate void ModuleTaskStatusChangedEventHandler(object sender, ModuleTaskStatusChanged e);
    public delegate void BatchRunCompletedEventHandler(object sender, ModuleTaskStatusChanged e);

    public enum ModuleTaskStatusType
    {
        Start = 0, EndSuccess = 1, End = 2
    }

    public partial class ModuleTaskStatusChanged : EventArgs
    {
        public ModuleTaskStatusType StatusType;
    }
    
}
