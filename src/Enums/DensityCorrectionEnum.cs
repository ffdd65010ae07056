/*
 * Serializable choice between pitch-regulated and stall-regulated WECS density correction.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum DensityCorrectionEnum
    {
        PitchRegulatedWECS,
        StallRegulatedWECS
    }
}
