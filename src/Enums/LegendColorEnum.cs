/*
 * Legend colour schemes; Standard is 0 and so the default scheme.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum LegendColorEnum
    {
        Standard,
        Normal,
        NormalRevert,
        Height,
    }
}
