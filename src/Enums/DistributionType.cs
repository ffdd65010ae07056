/*
 * Serializable distribution-type choice; Weibull is currently its only member.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum DistributionType
    {
        Weibull,
    }
}
