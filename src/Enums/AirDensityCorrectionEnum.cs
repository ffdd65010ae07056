/*
 * Air density correction modes; ReadEnvironment stores NoCorrection, cast to int, for new
 * installations.
 */
namespace SystemFrameworks.Enums
{
    public enum AirDensityCorrectionEnum
    {
        NoCorrection           = 0,
        FixedValue             = 1,
        Individual1            = 2,
        Individual2            = 3,
        Individual3            = 4
    }
}
