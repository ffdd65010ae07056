/*
 * Offers two standard values for a wake turbulence intensity text property: the DefaultValue text
 * and 8.
 */
using System;
using System.ComponentModel;

namespace SystemFrameworks.Editor 
{
	public class WakeTIConverter : EvbeRenStringConverter 
	{	
        public const String DefaultValue = "Read from wind database";
		/// <summary>
		/// 8.0f.ToString() yields "8", with no decimal part.
		/// </summary>
		private static StandardValuesCollection defaultValues = new StandardValuesCollection(new String[]{DefaultValue, 8.0f.ToString()});

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context){

			return defaultValues;
		}
	}
}
