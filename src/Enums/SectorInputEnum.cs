/*
 * Direction sectors: spread uniformly, or each sector specified explicitly.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum SectorInputEnum
    {
        SectorsUniform,
        SectorsSpecified
    }
}
