/*
 * Temperature initialisation; value 2 is skipped, so TempInitFromWSProject is 4.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum TemperatureTypeEnum
    {
        TempDisregard,
        TempInitFromMoninObukhovLength,
        TempInitFromMesoscale = 3,
        TempInitFromWSProject
    }
}
