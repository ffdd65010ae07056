/*
 * Model-launch steps; Wait is 0 and so the default value.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum LaunchModelTask
    {
        Wait, GetXYRangesAndRegion, InitLimitsObject, LoadResolution
    }
}
