/*
 * Wind range for Ieff: user-defined values or the standard range.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum IeffWindRangeStandardsEnum
    {
        IeffWindRangeUserDefined,
        IeffWindRangeStandard
    }
}
