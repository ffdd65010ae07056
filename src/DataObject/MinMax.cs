/*
 * Holds a numeric range whose bounds can be guarded by an optional validator delegate. Setting Min
 * or Max assigns the new value first, then passes the proposed pair to the validator and restores
 * the previous bound if the validator returns false or throws. Without a validator any value is
 * kept, including a Min above Max. Clone copies both bounds and shares the same validator.
 */
using System;
using System.ComponentModel;
using SystemFrameworks.Editor;

namespace SystemFrameworks.DataObject
{
    [TypeConverter(typeof(MinMaxConverter))]
    [Browsable(true)]
    public class MinMax : GlobalizedObject
    {
        public MinMax(double min, double max) : this(min, max, null) { }
        public delegate bool ValidateRangeDelegate(double min, double max);
        private ValidateRangeDelegate validateRangeDelegate = null;
        private double min = 0, max = 0;
        public MinMax(double min, double max, ValidateRangeDelegate validateRangeDelegate)
        {
            this.min = min;
            this.max = max;
            this.validateRangeDelegate = validateRangeDelegate;
        }

        public void SetValidateRangeDelegate(ValidateRangeDelegate validateRangeDelegate)
        {
            this.validateRangeDelegate = validateRangeDelegate;
        }

        public MinMax Clone()
        {
            return new MinMax(min, max, validateRangeDelegate);
        }

        public double Min
        {
            get
            {
                return min;
            }
            set
            {
                double oldmin = min;
                min = value;
                if (validateRangeDelegate != null)
                {
                    try
                    {
                        // The validator sees the new Min with the unchanged Max, e.g. (5, 3) when
                        // Min is raised to 5 while Max is 3.
                        if (!validateRangeDelegate(value, max))
                            min = oldmin;
                    }
                    catch
                    {
                        min = oldmin;
                    }
                }
            }
        }

        public double Max
        {
            get
            {
                return max;
            }
            set
            {
                double oldmax = max;
                max = value;
                if (validateRangeDelegate != null)
                {
                    try
                    {
                        if (!validateRangeDelegate(min, value))
                            max = oldmax;
                    }
                    catch
                    {
                        max = oldmax;
                    }
                }
            }
        }

        /// <summary>
        /// Equality looks only at the two bounds; whether a validator is attached does not matter.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is MinMax)
            {
                return ((MinMax)obj).Min == min && ((MinMax)obj).Max == max;
            }
            else
                return base.Equals(obj);
        }

        /// <summary>
        /// Numbers use the current culture, so 1.5 and 3 may print as "1.5; 3" or "1,5; 3".
        /// </summary>
        public override string ToString()
        {
            return min + "; " + max;
        }

        /// <summary>
        /// The midpoint is Min plus half the width: Min 2 and Max 6 give 2 + 4 / 2 = 4.
        /// </summary>
        public double GetMiddle()
        {
            return Min + (Max - Min) / 2;
        }

        public bool HasValidator
        {
            get { return validateRangeDelegate != null; }
        }
    }
}
