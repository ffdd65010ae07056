/*
 * Names the six program modules, DTM to Energy, numbered 0 to 5.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum ModuleNameEnum
    {
        DTM
        , WindField
        , Objects
        , NormalisedResults
        , WindResources
        , Energy
    }
}
