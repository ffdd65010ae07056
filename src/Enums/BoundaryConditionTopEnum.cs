/*
 * Top boundary condition choices, numbered from 1; no member equals zero.
 */
namespace SystemFrameworks.Enums
{
    public enum BoundaryConditionTopEnum
    {

        FixedPressure = 1,
        NoFrictionWall = 2,

    }
}
