/*
 * Pick targets; None is -1, so default(PickModeEnum) equals Turbine.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum PickModeEnum
    {
        None = -1, 
        Turbine = 0, 
        Climatology = 1, 
        TransferredClimatology = 2
    }
}
