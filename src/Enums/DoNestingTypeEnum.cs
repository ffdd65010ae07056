/*
 * Nesting options: disregard, or activate from EvbeRen or mesoscale sources.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum DoNestingTypeEnum
    {
        NestingDisregard,
        NestingActivateEvbeRen,
        NestingActivateMesoscale
    }
}
