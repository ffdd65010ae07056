using System;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Class used for converting ResultsTypeEnums to int and back.
    /// </summary>
    public class ResultsTypeEnum2IntConverter
    {
        protected ResultsTypeEnum2IntConverter()
        {
        }

        /// <summary>
        /// Converts the integer value to a ResultsTypeEnum instance.
        /// </summary>
        /// <param name="val">The integer value to convert.</param>
        /// <returns>The corresponding enum value.</returns>
        public static ResultsTypeEnum Convert(int val)
        {
            // Codes 0 to 2 only; others throw.
            switch (val)
            {
                case 0:
                    return ResultsTypeEnum.NotNormalised;
                case 1:
                    return ResultsTypeEnum.NormaliseReferenceObjects;
                case 2:
                    return ResultsTypeEnum.NormaliseScalar;
                default:
                    throw new ArgumentOutOfRangeException(
                        "Can not convert the integer " + val + " to a ResultsTypeEnum value");
            }
        }

        /// <summary>
        /// Converts the ResultsTypeEnum instance to the corresponding integer.
        /// </summary>
        /// <param name="val">The value to convert.</param>
        /// <returns>The corresponding integer value.</returns>
        public static int Convert(ResultsTypeEnum val)
        {
            // Must mirror Convert(int) so values round-trip.
            switch (val)
            {
                case ResultsTypeEnum.NotNormalised:
                    return 0;
                case ResultsTypeEnum.NormaliseReferenceObjects:
                    return 1;
                case ResultsTypeEnum.NormaliseScalar:
                    return 2;
                default:
                    throw new ArgumentOutOfRangeException(
                        "No implementation specified for the convertion of the "
                        + "ResultsTypeEnum value " + val + " to an integer");
            }
        }
    }
}
