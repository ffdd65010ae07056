/*
 * Noise calculation: disregard it, or base it on broadband data.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum NoiseCalculationEnum
    {
        Disregard,
        BasedOnBroadband
    }
}
