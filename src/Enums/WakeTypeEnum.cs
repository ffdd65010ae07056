/*
 * Wake handling: disregard, or one of three wake models, 0–3.
 */
using System;

namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum WakeTypeEnum
    {
        WakeDisregard,
        WakeModel1,
        WakeModel2,
        WakeModel3
    }
}
