/*
 * Project kinds; WindEnergy is currently the only member, with value 0.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum ProjectType
    {
        WindEnergy
    }
}
