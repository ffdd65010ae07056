/*
 * Field values to monitor, edited through MonitoringFieldValueEnumConverter. Numbers are explicit
 * and not contiguous: SpeedScalarX–Z are 1–3, XY/XYZ 11/12, vectors 21/22, Pressure 17.
 */
using System;
using System.ComponentModel;
using SystemFrameworks.Editor;

namespace SystemFrameworks.Enums
{
    [Serializable]
    [TypeConverter(typeof(MonitoringFieldValueEnumConverter))]
    public enum MonitoringFieldValueEnum
    {
        NoFieldValueChosen, SpeedScalarX, SpeedScalarY, SpeedScalarZ, SpeedScalarXY = 11, SpeedScalarXYZ = 12, VelocityVectorXY = 21, VelocityVectorXYZ = 22, TurbulentKineticEnergy = 4, Dissipation = 5,
        Pressure = 17, TurbulentFrequencySpecificDissipationRate = 9
    }
}
