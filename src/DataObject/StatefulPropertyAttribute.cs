using System;

namespace SystemFrameworks.DataObject
{
    /// <summary>
    /// Marks a property whose value is part of a module's state: ModuleProperties compares these
    /// to tell whether the module has changed since it was saved or last run.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class StatefulPropertyAttribute : Attribute
    {
    }
}
