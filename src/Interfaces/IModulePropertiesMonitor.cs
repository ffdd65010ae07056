/*
 * Receives notice of programmatic property changes and of object-type changes. ObjectTypeChanged
 * has overloads for ObjectProperties and ObjectPlaneProperties, each with the new ObjectType.
 */
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Interfaces
{
    public interface IModulePropertiesMonitor
    {
        void PropertiesChangedProgramatically();

        void ObjectTypeChanged(SystemFrameworks.DataObject.ObjectProperties objectProperties, SystemFrameworks.Enums.ObjectType newObjectType); 
        void ObjectTypeChanged(SystemFrameworks.DataObject.ObjectPlaneProperties objectProperties, SystemFrameworks.Enums.ObjectType newObjectType); 
    }
}
