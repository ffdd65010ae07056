/*
 * Forest handling: disregard forest, or derive it from roughness data.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum ForestTypeEnum
    {
        ForestDisregard,
        ForestFromRoughness
    }
}
