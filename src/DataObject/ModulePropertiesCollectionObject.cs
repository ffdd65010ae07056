/*
 * Abstract ModuleProperties subclass adding only a protected constructor.
 */
namespace SystemFrameworks.DataObject
{
    public abstract class ModulePropertiesCollectionObject : ModuleProperties
    {
        protected ModulePropertiesCollectionObject() : base()
        {
        }
    }
}
