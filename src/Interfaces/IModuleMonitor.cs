/*
 * Callback interface that receives a ModuleProperties instance when its properties change.
 */
namespace SystemFrameworks.Interfaces
{
    public interface IModuleMonitor
    {
        void ModulePropertiesChanged(SystemFrameworks.DataObject.ModuleProperties mp);  
    }
}
