/*
 * Selects the current, last successful, or last run module properties, numbered 0–2.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum ModulePropertiesIndex
    {
        Current,
        LastSuccessfulRun,
        LastRun
    }
}
