/*
 * Serializable tag telling whether a number is an integer or float.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum NumberType
    {
        Int,
        Float
    }
}
