/*
 * Holds a float range with a lower and upper bound, shown in the property grid through
 * IeffWindRangeConverter, and runs the callback it was given each time a setter accepts a new
 * bound. A rejected value leaves the range unchanged and skips the callback.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using SystemFrameworks.Editor;


namespace SystemFrameworks.DataObject
{
    [TypeConverter(typeof(IeffWindRangeConverter)), Browsable(true)]
    public class IeffWindRange : GlobalizedObject
    {
        /// <summary>
        /// Runs after each accepted change; Clone hands the same callback to the copy.
        /// </summary>
        IeffWindRange.PropertyChangeDelegate propertyChangeDelegate = null;
        float from = 0;
        float to = 0;

        public delegate void PropertyChangeDelegate();

        public IeffWindRange(float from, float to, PropertyChangeDelegate propertyChangeDelegate)
        {
            this.from = from;
            this.to = to;
            this.propertyChangeDelegate = propertyChangeDelegate;
        }
        public void SetPropertyChangeDelegate(PropertyChangeDelegate propertyChangeDelegate)
        {
            this.propertyChangeDelegate = propertyChangeDelegate;
        }

        public IeffWindRange Clone()
        {
            return new IeffWindRange(from, to, propertyChangeDelegate);
        }

        public float From
        {
            get { return from; }
            set
            {
                // Accepts 0 <= value <= to: with a range of 10; 50, From = 60 or -1 is dropped
                // silently and From = 50 is kept.
                if (value <= to && value >= 0)
                {
                    from = value;
                    propertyChangeDelegate.Invoke();
                }
            }
        }
        public float To
        {
            get { return to; }
            set
            {
                // Needs a value above from and above 0 and below 101: with from at 10, To = 10 or
                // 101 is dropped and To = 100 is kept.
                if (value > from && value < 101 && value > 0)
                {
                    to = value;
                    propertyChangeDelegate.Invoke();
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj is IeffWindRange)
            {
                return ((IeffWindRange)obj).from == from && ((IeffWindRange)obj).to == to;
            }
            return base.Equals(obj);
        }

        public override string ToString()
        {
            // Formats as "10; 50" for from 10 and to 50.
            return from + "; " + to;
        }
    }
}
