/*
 * Turbulence models numbered 1–5; default(TurbulenceModelEnum), which is 0, matches no member.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum TurbulenceModelEnum
    {
        StandardKEpsilon = 1, 
        ModifiedTurbulenceModel = 2,
        KEpsilonWithYAPcorrection = 3,
        RNGKEpsilon = 4,
        KOmegaModelofWilcox = 5,
    }
}
