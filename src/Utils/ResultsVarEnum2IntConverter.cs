/*
 * Maps ResultsVarEnum values to integers and back through two switch tables that hold the same
 * fifteen pairs: 1 to 5, 10 to 14, 17 to 19, 21 and 22. Any other input throws
 * ArgumentOutOfRangeException, and unlike the monitoring field converter, 0 has no pair.
 * GetNextDefaultValue walks the integers 0 to 23, lets Convert(int) reject the gaps, and uses
 * ContainsValue to return the first value the caller does not already hold. Nothing is stored
 * between calls.
 */
using System;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Class used for converting ResultsVarEnums to int and back.
    /// </summary>
    public class ResultsVarEnum2IntConverter
    {
        /// <summary>
        /// Protected and empty; every member is static and is used without an instance.
        /// </summary>
        protected ResultsVarEnum2IntConverter()
        {
        }

        /// <summary>
        /// Check for the next None variable to select as default.
        /// </summary>
        /// <param name="vals">The values already in use.</param>
        /// <returns>Default variable for the given variable.</returns>
        public static ResultsVarEnum GetNextDefaultValue(ResultsVarEnum[] vals)
        {
            // Starts at 0, which has no mapping here, so the first pass always throws and is
            // skipped; with an empty vals the result is SpeedScalarX from 1.
            int i = 0;
            // The bound 24 lets the loop try 23, which also throws; 22 is the highest integer that
            // maps.
            while (i < 24)
            {
                // Unmapped integers 0, 6 to 9, 15, 16, 20 and 23 make Convert throw, and the empty
                // catch moves on. For example, vals holding the values for 1 to 5 skips 6 to 9 and
                // returns TurbulentIntensity.
                try
                {
                    if (!ContainsValue(vals, Convert(i)))
                                return Convert(i);
                }
                catch
                {
                }
                i++;
            }
            // Reached once all fifteen mapped values are present in vals.
            throw new IndexOutOfRangeException("All possible variables have been specified");
        }

        /// <summary>
        /// Linear equality scan; order and duplicates in vals do not matter.
        /// </summary>
        private static bool ContainsValue(ResultsVarEnum[] vals, ResultsVarEnum val)
        {
            foreach (ResultsVarEnum fieldValue in vals)
                if (fieldValue == val)
                    return true;
            return false;
        }

        /// <summary>
        /// Converts the integer value to a ResultsVarEnum instance.
        /// </summary>
        /// <param name="val">The integer value to convert.</param>
        /// <returns>The corresponding ResultsVarEnum index.</returns>
        public static ResultsVarEnum Convert(int val)
        {
            // Keep in step with the reverse table below. A pair added on one side only breaks the
            // round trip, and one above 23 is never offered by GetNextDefaultValue.
            switch (val)
            {
                case 1:
                    return ResultsVarEnum.SpeedScalarX;
                case 2:
                    return ResultsVarEnum.SpeedScalarY;
                case 3:
                    return ResultsVarEnum.SpeedScalarZ;
                case 4:
                    return ResultsVarEnum.TurbulentKineticEnergy;
                case 5:
                    return ResultsVarEnum.DissipationResults;

                // Integers 6 to 9 have no case and fall to the default.
                case 10:
                    return ResultsVarEnum.TurbulentIntensity;
                case 11:
                    return ResultsVarEnum.SpeedScalarXY;
                case 12:
                    return ResultsVarEnum.SpeedScalarXYZ;
                case 13:
                    return ResultsVarEnum.DirectionScalar;
                case 14:
                    return ResultsVarEnum.DirectionScalarRelative;
                case 17:
                    return ResultsVarEnum.Pressure;
                case 18:
                    return ResultsVarEnum.InflowAngle;
                case 19:
                    return ResultsVarEnum.WindShearExponent;
                case 21:
                    return ResultsVarEnum.VelocityVectorXY;
                case 22:
                    return ResultsVarEnum.VelocityVectorXYZ;
                default:
                    throw new ArgumentOutOfRangeException(
                        "Can not convert the integer " + val + " to a ResultsVarEnum value");
            }
        }

        /// <summary>
        /// Converts the given ResultsVarEnum value to the corresponding integer.
        /// </summary>
        /// <param name="val">The ResultsVarEnum to convert.</param>
        /// <returns>The corresponding integer value.</returns>
        public static int Convert(ResultsVarEnum val)
        {
            // Mirror of Convert(int); an unlisted value, such as an integer cast to
            // ResultsVarEnum, throws.
            switch (val)
            {
                case ResultsVarEnum.SpeedScalarX:
                    return 1;
                case ResultsVarEnum.SpeedScalarY:
                    return 2;
                case ResultsVarEnum.SpeedScalarZ:
                    return 3;
                case ResultsVarEnum.TurbulentKineticEnergy:
                    return 4;
                case ResultsVarEnum.DissipationResults:
                    return 5;

                case ResultsVarEnum.TurbulentIntensity:
                    return 10;
                case ResultsVarEnum.SpeedScalarXY:
                    return 11;
                case ResultsVarEnum.SpeedScalarXYZ:
                    return 12;
                case ResultsVarEnum.DirectionScalar:
                    return 13;
                case ResultsVarEnum.DirectionScalarRelative:
                    return 14;
                case ResultsVarEnum.Pressure:
                    return 17;
                case ResultsVarEnum.InflowAngle:
                    return 18;
                case ResultsVarEnum.WindShearExponent:
                    return 19;
                case ResultsVarEnum.VelocityVectorXY:
                    return 21;
                case ResultsVarEnum.VelocityVectorXYZ:
                    return 22;
                default:
                    throw new ArgumentOutOfRangeException(
                        "No implementation specified for the convertion of the "
                        + "ResultsVarEnum value " + val + " to an integer");
            }
        }
    }
}
