/*
 * A from/to pair shown in the property grid through WakeRangeConverter. From must stay between 0
 * and To, and To must exceed From and lie above 0 and below 101. Values breaking this are silently
 * ignored, and each accepted one calls the change delegate.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;

using SystemFrameworks.Editor;
using SystemFrameworks.Utils;

namespace SystemFrameworks.DataObject
{
	/// <summary>
	/// A class for managing two values representing a 
	/// range with a maximum and minimum value.
	/// </summary>
	[TypeConverter(typeof(WakeRangeConverter))]
	[Browsable(true)]
	public class WakeRotorDiameterRange : GlobalizedObject
	{
		#region Consctructor
		/// <summary>
		/// The constructor stores its arguments without the setters' checks.
		/// </summary>
		public WakeRotorDiameterRange(double from, double to, PropertyChangeDelegate propertyChangeDelegate)
		{
			this.from = from;
			this.to = to;
			this.propertyChangeDelegate = propertyChangeDelegate;
		}

		#endregion

		#region Properties

        public void SetPropertyChangeDelegate(PropertyChangeDelegate propertyChangeDelegate)
        {
            this.propertyChangeDelegate = propertyChangeDelegate;
        }
		/// <summary>
		/// The copy shares the same change delegate.
		/// </summary>
		public WakeRotorDiameterRange Clone()
		{
			return new WakeRotorDiameterRange(from, to, propertyChangeDelegate);
		}


		private PropertyChangeDelegate propertyChangeDelegate = null;
		public delegate void PropertyChangeDelegate();


		private double from = 0;
		private double to = 0;
		public double From
		{
			get { return from; }
			set
			{ 
                if (value <= to && value >= 0)
                {
                    from = value;
                    propertyChangeDelegate();
                }
			}
		}

		public double To
		{
			get
			{ 
				return to;
			}
			set
			{ 
				// Example with From at 10: 10 and 101 are refused and 100.5 is accepted.
				if (value > from && value < 101 && value > 0)
				{
					to = value;
                    propertyChangeDelegate();
				}
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// Two ranges are equal when both bounds match; any other object falls back to base
		/// equality.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is WakeRotorDiameterRange) 
				return ((WakeRotorDiameterRange)obj).From == from &&
					((WakeRotorDiameterRange)obj).To == to;

			else return base.Equals(obj);
		}

		/// <summary>
		/// Gives text such as '10; 50'.
		/// </summary>
		public override string ToString()
		{
			return from + "; " + to;
		}
		#endregion
	}
}
