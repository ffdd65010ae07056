/*
 * Serializable choice between inner and outer gradual smoothing of results.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum GradualSmoothingTypeEnum
    {
        InnerGradualSmoothing, OuterGradualSmoothing
    }
}
