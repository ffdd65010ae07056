/*
 * Maps monitoring field values to integers and back through two switch tables that hold the same
 * twelve pairs: 0 to 5, 9, 11, 12, 17, 21 and 22. Any other input makes them throw
 * ArgumentOutOfRangeException. GetNextDefaultValue builds on Convert(int): it walks candidate
 * integers upward, lets the table reject the gaps, and uses ContainsValue to return the first
 * value the caller is not yet using. No state is kept, so the methods can be called in any order.
 */
using System;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Class used to convert MonitoringFieldValue to int and reverse.
    /// </summary>
    public class MonitoringFieldValue2IntConverter
    {
        /// <summary>
        /// Protected and empty; all members are static and are used without an instance.
        /// </summary>
        protected MonitoringFieldValue2IntConverter()
        {
        }

        /// <summary>
        /// Check for the next None variable to select as default.
        /// </summary>
        /// <param name="vals">The values already in use.</param>
        /// <returns>Default variable for the given variable.</returns>
        public static MonitoringFieldValueEnum GetNextDefaultValue(MonitoringFieldValueEnum[] vals)
        {
            // Tries 0 upward and returns the first mapped value absent from vals; with vals
            // holding NoFieldValueChosen and SpeedScalarX, 0 and 1 are found and 2 gives
            // SpeedScalarY.
            int i = 0;
            while (i < 23)
            {
                // Integers with no mapping, such as 6 to 8 or 10, make Convert throw; the empty
                // catch skips them so the search goes on.
                try
                {
                    if(!ContainsValue(vals, Convert(i)))
                        return Convert(i);
                }
                catch
                {
                }
                i++;
            }

            // Reached only when all twelve mapped values are in vals; an empty array instead
            // yields NoFieldValueChosen at 0.
            throw new IndexOutOfRangeException("All possible variables have been specified");
        }

        /// <summary>
        /// Linear equality scan; order and duplicates in vals change nothing.
        /// </summary>
        private static bool ContainsValue(MonitoringFieldValueEnum[] vals, MonitoringFieldValueEnum val)
        {
            foreach (MonitoringFieldValueEnum fieldValue in vals)
                if (fieldValue == val)
                    return true;
            return false;
        }

        /// <summary>
        /// Converts a given integer to a field value.
        /// </summary>
        /// <param name="val">The value to convert.</param>
        /// <returns>The converted value.</returns>
        public static MonitoringFieldValueEnum Convert(int val)
        {
            // Keep in step with the reverse table below. A pair added to only one side breaks the
            // round trip, and an integer added here above 22 is never offered by
            // GetNextDefaultValue, whose loop stops at 22.
            switch (val)
            {
                case 0:
                    return MonitoringFieldValueEnum.NoFieldValueChosen;
                case 1:
                    return MonitoringFieldValueEnum.SpeedScalarX;
                case 2:
                    return MonitoringFieldValueEnum.SpeedScalarY;
                case 3:
                    return MonitoringFieldValueEnum.SpeedScalarZ;
                case 4:
                    return MonitoringFieldValueEnum.TurbulentKineticEnergy;
                case 5:
                    return MonitoringFieldValueEnum.Dissipation;
                case 9:
                    return MonitoringFieldValueEnum.TurbulentFrequencySpecificDissipationRate;
                case 11:
                    return MonitoringFieldValueEnum.SpeedScalarXY;
                case 12:
                    return MonitoringFieldValueEnum.SpeedScalarXYZ;
                case 17:
                    return MonitoringFieldValueEnum.Pressure;
                case 21:
                    return MonitoringFieldValueEnum.VelocityVectorXY;
                case 22:
                    return MonitoringFieldValueEnum.VelocityVectorXYZ;
                default:
                    throw new ArgumentOutOfRangeException(
                        "Can not convert the integer " + val + " to a MonitoringFieldValueEnum value");
            }
        }

        /// <summary>
        /// Converts a given field value to a integer.
        /// </summary>
        /// <param name="val">The value to convert.</param>
        /// <returns>The converted value.</returns>
        public static int Convert(MonitoringFieldValueEnum val)
        {
            // Any value not listed, such as an integer cast to the enum type, falls to the default
            // and throws.
            switch (val)
            {
                case MonitoringFieldValueEnum.NoFieldValueChosen:
                    return 0;
                case MonitoringFieldValueEnum.SpeedScalarX:
                    return 1;
                case MonitoringFieldValueEnum.SpeedScalarY:
                    return 2;
                case MonitoringFieldValueEnum.SpeedScalarZ:
                    return 3;
                case MonitoringFieldValueEnum.TurbulentKineticEnergy:
                    return 4;
                case MonitoringFieldValueEnum.Dissipation:
                    return 5;
                case MonitoringFieldValueEnum.TurbulentFrequencySpecificDissipationRate:
                    return 9;
                case MonitoringFieldValueEnum.SpeedScalarXY:
                    return 11;
                case MonitoringFieldValueEnum.SpeedScalarXYZ:
                    return 12;
                case MonitoringFieldValueEnum.Pressure:
                    return 17;
                case MonitoringFieldValueEnum.VelocityVectorXY:
                    return 21;
                case MonitoringFieldValueEnum.VelocityVectorXYZ:
                    return 22;
                default:
                    throw new ArgumentOutOfRangeException(
                        "No implementation specified for the convertion of the "
                        + "MonitoringFieldValueEnum value " + val + " to an integer");
            }
        }
    }
}
