using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// Expandable converter for a value made of two numbers, typed as "a; b" and shown by the
	/// value's ToString in the same form. Values made from text get no change delegate or
	/// validator; the property setter that takes them attaches its own.
	/// </summary>
	public abstract class TwoNumberConverter : ExpandableObjectConverter
	{
		protected abstract object Create(double first, double second);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				string[] items = ((string)value).Split(';');
				if (items.Length != 2)
					throw new FormatException("Two values separated by ';' are expected, such as \"0; 100\".");
				culture = culture ?? CultureInfo.CurrentCulture;
				return Create(double.Parse(items[0].Trim(), culture), double.Parse(items[1].Trim(), culture));
			}
			return base.ConvertFrom(context, culture, value);
		}
	}

	/// <summary>
	/// Converter of FloatRange and IntRange; the type descriptor hands in which of the two.
	/// </summary>
	public class RangeConverter : TwoNumberConverter
	{
		private readonly Type type;

		public RangeConverter(Type type)
		{
			this.type = type;
		}

		protected override object Create(double first, double second)
		{
			if (type == typeof(IntRange))
				return new IntRange((int)first, (int)second);
			return new FloatRange(first, second, null);
		}
	}

	public class MinMaxConverter : TwoNumberConverter
	{
		protected override object Create(double first, double second)
		{
			return new MinMax(first, second);
		}
	}

	public class IeffWindRangeConverter : TwoNumberConverter
	{
		protected override object Create(double first, double second)
		{
			return new IeffWindRange((float)first, (float)second, null);
		}
	}

	public class WakeRangeConverter : TwoNumberConverter
	{
		protected override object Create(double first, double second)
		{
			return new WakeRotorDiameterRange(first, second, null);
		}
	}

	/// <summary>
	/// Shows a projection as its text and lets the grid expand it into projection system, zone,
	/// datum and EPSG code.
	/// </summary>
	public class ProjectionConverter : ExpandableObjectConverter
	{
	}
}
