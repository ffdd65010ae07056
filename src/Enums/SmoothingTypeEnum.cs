/*
 * Smoothing modes: none, bilinear or Gaussian, numbered 0 to 2.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum SmoothingTypeEnum
    {
        NoSmoothing,
        BiLinearSmoothing,
        GaussianSmoothing
    }
}
