/*
 * Extends EnumConverter so enum members are shown as text looked up in the shared Resource table
 * and can be parsed back. Subclasses fill a text-to-member table through AddConversion in their
 * constructors. ConvertTo takes EnumConverter's member name and translates it. ConvertFrom checks
 * the table before falling back to EnumConverter's own parsing.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;

namespace SystemFrameworks.Editor 
{
	public class EvbeRenEnumConverter : EnumConverter 
	{
		/// <summary>
		/// Maps display text to enum value; adding text that is already present throws
		/// ArgumentException.
		/// </summary>
		Hashtable ht;
		public EvbeRenEnumConverter(Type type) : 
			base(type) 
		{
			ht = new Hashtable();
		}

		protected void AddConversion(object value, string stringValue) 
		{
			ht.Add(stringValue, value);
		}

		protected void RemoveConversion(string stringValue) 
		{
			ht.Remove(stringValue);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string))
			{
				Resource res = Resource.Get();
				
				// Example: for NoSmoothing the base gives "NoSmoothing", which is then used as the
				// resource key; a null lookup throws, and an empty one falls through to return
				// "NoSmoothing".
				string s = (string)res[base.ConvertTo(context,culture,value,destinationType)];
				if (s == null)
					throw new ApplicationException("Missing translation for text "+value);
				if (s.Length > 0)
					return s;
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		private bool IsEqual(ITypeDescriptorContext context, CultureInfo culture, object value, object compareValue)
		{
			if (value is string)
			{
				// Compares against the translated text of compareValue, not its member name.
				string s = (string)ConvertTo(context, culture, compareValue, typeof(string));
				return (string)value == s;
			} 
			else throw new ApplicationException("Only implemented IsEqual for strings...");
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// Registered translated text wins; other strings, such as plain member names, and
			// non-string values go to EnumConverter.ConvertFrom.
			if (value is string && (ht != null) && (ht.Contains(value))) 
			{
				return ht[value];
			}
			else	
				try 
				{
					// Exceptions from the base parse are rethrown with their original stack.
					return base.ConvertFrom(context, culture, value);
				}
				catch(Exception e)
				{
					string s = e.Message;
					throw;
				}
		}
	}
}
