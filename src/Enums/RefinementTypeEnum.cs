/*
 * Mesh refinement modes, from none through file-based to actuator disc.
 */
using System;


namespace SystemFrameworks.Enums
{
    [Serializable]
    public enum RefinementTypeEnum
    {
        NoRefinement,
        SimpleRefinement,
        RefinementFile,
        ActuatorDisc,
    }
}
