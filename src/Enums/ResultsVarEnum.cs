/*
 * Result variables, edited via ResultsVarEnumConverter and numbered 0–14 in declaration order. The
 * numbers differ from MonitoringFieldValueEnum: SpeedScalarXY is 3 here but 11 there, so an
 * integer cast does not map one to the other.
 */
using System;
using System.ComponentModel;
using SystemFrameworks.Editor;

namespace SystemFrameworks.Enums
{
    [Serializable]
    [TypeConverter(typeof(ResultsVarEnumConverter))]
    public enum ResultsVarEnum
    {
        SpeedScalarX,
        SpeedScalarY,
        SpeedScalarZ,
        SpeedScalarXY,
        SpeedScalarXYZ,
        VelocityVectorXY,
        VelocityVectorXYZ,
        DirectionScalar,
        DirectionScalarRelative,
        TurbulentKineticEnergy,
        TurbulentIntensity,
        DissipationResults,
        Pressure,
        InflowAngle,
        WindShearExponent
    }
}
