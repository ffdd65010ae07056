/*
 * Holds a rectangular terrain region for conversion and the cell size derived from it. The
 * constructor fixes the initial extent. The coordinate setters only let the region shrink inside
 * that extent while keeping min not above max, and each accepted change invokes the optional
 * region callback and refreshes the displayed properties. Resolution is the larger side divided by
 * maxCellsX, plus one, cut to a whole number. It is recalculated by SetMaxCellsX, UpdateResolution
 * and UpdateRangesAndResolution, but not by the coordinate setters.
 */
using System;
using System.ComponentModel;

using SystemFrameworks.DataObject;
using SystemFrameworks.Editor;
using SystemFrameworks.Enums;
using SystemFrameworks.DataSet;
using SystemFrameworks.Utils;

namespace SystemFrameworks.DataObject
{
	public class TerrainConversionProperties : ModuleProperties
	{
		// General
		private float xPosMin;
		private float xPosMax;
		private float yPosMin;
		private float yPosMax;
		private float resolutionXY;
		/// <summary>
		/// The Initial fields keep the constructor's extent, are never assigned afterwards, and
		/// bound every coordinate setter.
		/// </summary>
		private float xPosMinInitial;
		private float xPosMaxInitial;
		private float yPosMinInitial;
		private float yPosMaxInitial;
		/// <summary>
		/// Zero makes the resolution formulas yield 0.
		/// </summary>
		private int maxCellsX;

		// Categories
		private const string COOR = "Coordinates";
		private const string RESO = "Resolution";
		
		private UpdateRegionDelegate updateRegionDelegate = null;

		#region Constructor & Dispose method
		
		public TerrainConversionProperties( float xposmin, float xposmax, float yposmin, float yposmax, int maxcellsx, UpdateRegionDelegate urd)
		{
			xPosMinInitial = xPosMin = xposmin;
			xPosMaxInitial = xPosMax = xposmax;
			yPosMinInitial = yPosMin = yposmin;
			yPosMaxInitial = yPosMax = yposmax;

			SetMaxCellsX(maxcellsx);
			if (null != urd) updateRegionDelegate = urd;

			SetSavedDateTime(DateTime.Now.AddDays(-1));
		}
		#endregion


		#region Methods
		// Modifys the maximum number of cells in the X-axis.
		// NOTE: Updates ResolutionXY
		public void SetMaxCellsX(int howMany)
		{
			// A negative or zero count is stored as 0, which makes the resolution 0.
			maxCellsX = howMany > 0 ? howMany : 0;
			UpdateResolution();
		}

		// NOTE: Updates ResolutionXY
		public void UpdateRangesAndResolution(float fMinX, float fMinY, float fMaxX, float fMaxY)
		{
			UpdateRanges(fMinX, fMinY, fMaxX, fMaxY);
			UpdateResolution();
		}

		/// <summary>
		/// Orders each pair and rounds inward to whole units, so fMinX 12.3 and fMaxX 4.8 give
		/// XPosMin 5 and XPosMax 12. Unlike the setters, it neither clamps to the initial extent
		/// nor invokes the region callback.
		/// </summary>
		public void UpdateRanges(float fMinX, float fMinY, float fMaxX, float fMaxY)
		{
			xPosMin = (float)Math.Ceiling( Math.Min(fMinX, fMaxX) );
			xPosMax = (float)Math.Floor( Math.Max(fMinX, fMaxX) );
			yPosMin = (float)Math.Ceiling( Math.Min(fMinY, fMaxY) );
			yPosMax = (float)Math.Floor( Math.Max(fMinY, fMaxY) );
			NotifyPropertiesChangedProgramatically();
		}

		public void UpdateResolution()
		{
			resolutionXY = CalculateResolution();
		}

		/// <summary>
		/// Example: ranges of 1000 and 600 with 300 cells give (int)(1000/300 + 1) = 4. It is also
		/// the lowest value the ResolutionXY setter accepts.
		/// </summary>
		public float CalculateResolution()
		{
			return maxCellsX != 0 ? (int)(Math.Max(XRange, YRange)/maxCellsX + 1) : 0;
		}
		
		// Validates a given float against a range. If the test fails a message will
		// be displayed.
		private bool ValidateValue(float value, float min, float max)
		{
			if ((value < min) || (value > max))
			{
				// Shows a Windows Forms message box directly instead of going through
				// ShowUserMessage.
				System.Windows.Forms.MessageBox.Show("Invalid value! It is outside of the allowed range: [" + min + ", " + max + "]!", "Error");
				return false;
			}
		  
			return true;
		}
		#endregion

		#region Properties
		
		/// <summary>
		///	Min X cordinate.
		/// </summary>
		[StatefulProperty]
		[Description( "XPosMinDesc" )]
		[Category(COOR)]
		public float XPosMin
		{
			get { return xPosMin; }
			set
			{
				// Values below the initial minimum are raised to it first, so the check fails only
				// above XPosMax. With initial 0 and max 100, -5 becomes 0, while 120 is refused
				// and the old value stays.
				if ( value < xPosMinInitial ) value = xPosMinInitial;
				if (ValidateValue(value, xPosMinInitial, XPosMax))
				{	
					xPosMin = value;
					// The delegate is optional: a null urd at construction is skipped here.
					if (null != updateRegionDelegate) updateRegionDelegate.Invoke();
					NotifyPropertiesChangedProgramatically();
				}
			}
		}

		/// <summary>
		///	Max X cordinate.
		/// </summary>
		[StatefulProperty]
		[Description( "XPosMaxDesc" )]
		[Category(COOR)]
		public float XPosMax
		{
			get { return xPosMax; }
			set
			{
				// Mirror of XPosMin: values above the initial maximum are lowered to it, so only a
				// value under XPosMin is refused.
				if ( value > xPosMaxInitial ) value = xPosMaxInitial;
				if (ValidateValue(value, XPosMin, xPosMaxInitial))
				{
					xPosMax = value;
					if (null != updateRegionDelegate) updateRegionDelegate.Invoke();
					NotifyPropertiesChangedProgramatically();
				}
			}
		}

		/// <summary>
		///	Min Y cordinate.
		/// </summary>
		[StatefulProperty]
		[Description( "YPosMinDesc" )]
		[Category(COOR)]
		public float YPosMin
		{
			get { return yPosMin; }
			set
			{
				// Same clamping and check as XPosMin on the Y axis; YPosMax follows XPosMax the
				// same way.
				if ( value < yPosMinInitial ) value = yPosMinInitial;
				if (ValidateValue(value, yPosMinInitial, YPosMax))
				{
					yPosMin = value;
					if (null != updateRegionDelegate) updateRegionDelegate.Invoke();
					NotifyPropertiesChangedProgramatically();
				}
			}
		}

		/// <summary>
		///	Max Y cordinate.
		/// </summary>
		[StatefulProperty]
		[Description( "YPosMaxDesc" )]
		[Category(COOR)]
		public float YPosMax
		{
			get { return yPosMax; }
			set
			{
				if ( value > yPosMaxInitial ) value = yPosMaxInitial;
				if (ValidateValue(value, YPosMin, yPosMaxInitial))
				{
					yPosMax = value;
					if (null != updateRegionDelegate) updateRegionDelegate.Invoke();
					NotifyPropertiesChangedProgramatically();
				}
			}
		}

		/// <summary>
		///	Max dispertion along an axis.
		/// </summary>
		[StatefulProperty]
		[Description( "ResolutionXYDesc" )]
		[Category(RESO)]
		public float ResolutionXY
		{
			get { return resolutionXY; }
			set
			{
				// Entered values are floored, and anything below the calculated minimum is
				// replaced by it. With a minimum of 4, 2.7 becomes 4 and 10.9 becomes 10. A
				// floored value equal to the current one changes nothing.
				value = (float)Math.Floor(value);

				if (value != resolutionXY)
				{	
					if ( value > CalculateResolution() ) resolutionXY = value;
					else resolutionXY = CalculateResolution();
					NotifyPropertiesChangedProgramatically();
				}
			}
		}

		/// <summary>
		///	x - Range.
		/// </summary>
		[Browsable(false)]
		public float XRange
		{
			get { return XPosMax - XPosMin; }
		}

		/// <summary>
		///	y - Range.
		/// </summary>
		[Browsable(false)]
		public float YRange
		{
			get { return YPosMax - YPosMin; }
		}

		/// <summary>
		///	xPosMinInitial.
		/// </summary>
		[Browsable(false)]
		public float XPosMinInitial
		{
			get { return xPosMinInitial; }
		}

		/// <summary>
		///	xPosMaxInitial.
		/// </summary>
		[Browsable(false)]
		public float XPosMaxInitial
		{
			get { return xPosMaxInitial; }
		}

		/// <summary>
		///	yPosMinInitial.
		/// </summary>
		[Browsable(false)]
		public float YPosMinInitial
		{
			get { return yPosMinInitial; }
		}

		/// <summary>
		///	yPosMaxInitial.
		/// </summary>
		[Browsable(false)]
		public float YPosMaxInitial
		{
			get { return yPosMaxInitial; }
		}

		/// <summary>
		///	Biggest resolution for which a job can start.
		/// </summary>
		[Browsable(false)]
		public float ResolutionXYInitial
		{
			// Same formula as CalculateResolution applied to the initial extent, giving the value
			// for the largest allowed region.
			get { return maxCellsX != 0 ? (int)(Math.Max(XMaxRange, YMaxRange)/maxCellsX + 1) : 0; }
		}

		/// <summary>
		///	x - initial Range.
		/// </summary>
		[Browsable(false)]
		public float XMaxRange
		{
			get { return XPosMaxInitial - XPosMinInitial; }
		}

		/// <summary>
		///	y - initial Range.
		/// </summary>
		[Browsable(false)]
		public float YMaxRange
		{
			get { return YPosMaxInitial - YPosMinInitial; }
		}

		/// <summary>
		///	The maximum number of cells along the X-Axis.
		/// </summary>
		[Browsable(false)]
		public int MaxCellsX
		{
			get { return maxCellsX; }
		}
		#endregion

		/// <summary>
		/// Parameterless callback given to the constructor and invoked after each accepted
		/// coordinate setter change.
		/// </summary>
		public delegate void UpdateRegionDelegate();
	}
}
