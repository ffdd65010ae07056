/*
 * Callback given both the replaced and the replacing ModuleProperties instance.
 */
namespace SystemFrameworks.Interfaces
{
    public interface IModulePropertiesReplacementMonitor
    {
        void ModulePropertiesWasReplaced(SystemFrameworks.DataObject.ModuleProperties oldMP,
            SystemFrameworks.DataObject.ModuleProperties newMP); 
    }
}
