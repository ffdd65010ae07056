/*
 * Module property states, without the Serializable attribute: no active climatology or WECS.
 */
namespace SystemFrameworks.Enums
{
    public enum ModulePropertiesState
    {
        NoActiveClimatology = 0,
        NoActiveWECS = 1,
    }
}
