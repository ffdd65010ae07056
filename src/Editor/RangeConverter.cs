using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// Expandable converter for a value made of two numbers, shown and typed as "a; b". Values
	/// made from text get no change delegate or validator; the property setter that takes them
	/// attaches its own.
	/// </summary>
	public abstract class TwoNumberConverter : ExpandableObjectConverter
	{
		protected abstract Type ValueType { get; }

		protected abstract object Create(double first, double second);

		protected abstract double[] GetNumbers(object value);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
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

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && ValueType.IsInstanceOfType(value))
			{
				double[] numbers = GetNumbers(value);
				culture = culture ?? CultureInfo.CurrentCulture;
				return numbers[0].ToString(culture) + "; " + numbers[1].ToString(culture);
			}
			return base.ConvertTo(context, culture, value, destinationType);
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

		protected override Type ValueType
		{
			get { return type; }
		}

		protected override object Create(double first, double second)
		{
			if (type == typeof(IntRange))
				return new IntRange((int)first, (int)second);
			return new FloatRange(first, second, null);
		}

		protected override double[] GetNumbers(object value)
		{
			IntRange intRange = value as IntRange;
			if (intRange != null)
				return new double[] { intRange.From, intRange.To };
			return new double[] { ((FloatRange)value).From, ((FloatRange)value).To };
		}
	}

	public class MinMaxConverter : TwoNumberConverter
	{
		protected override Type ValueType
		{
			get { return typeof(MinMax); }
		}

		protected override object Create(double first, double second)
		{
			return new MinMax(first, second);
		}

		protected override double[] GetNumbers(object value)
		{
			return new double[] { ((MinMax)value).Min, ((MinMax)value).Max };
		}
	}

	public class IeffWindRangeConverter : TwoNumberConverter
	{
		protected override Type ValueType
		{
			get { return typeof(IeffWindRange); }
		}

		protected override object Create(double first, double second)
		{
			return new IeffWindRange((float)first, (float)second, null);
		}

		protected override double[] GetNumbers(object value)
		{
			return new double[] { ((IeffWindRange)value).From, ((IeffWindRange)value).To };
		}
	}

	public class WakeRangeConverter : TwoNumberConverter
	{
		protected override Type ValueType
		{
			get { return typeof(WakeRotorDiameterRange); }
		}

		protected override object Create(double first, double second)
		{
			return new WakeRotorDiameterRange(first, second, null);
		}

		protected override double[] GetNumbers(object value)
		{
			return new double[] { ((WakeRotorDiameterRange)value).From, ((WakeRotorDiameterRange)value).To };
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
