/*
 * Radial distribution shapes: uniform, parabolic or polynomial, numbered 0 to 2.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum RadialDistributionEnum
    {
        Uniform,
        Parabolic,
        Polinomial
    }
}
