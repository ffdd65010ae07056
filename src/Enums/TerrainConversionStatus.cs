/*
 * Terrain conversion stages numbered 1 to 4; zero is not named.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum TerrainConversionStatus
    {
        PreProcessFile = 1,
        GetXYRanger = 2,
        ResolutionCal = 3,
        OKRunning = 4
    }
}
