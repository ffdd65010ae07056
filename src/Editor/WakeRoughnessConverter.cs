/*
 * Offers two standard values for a wake roughness text property: the DefaultValue text and 0.03 as
 * a string.
 */
using System;
using System.ComponentModel;

namespace SystemFrameworks.Editor 
{
	public class WakeRoughnessConverter : EvbeRenStringConverter 
	{	
		public const String DefaultValue = "Read from grid.gws";

		/// <summary>
		/// Formatted once at class initialisation with the current culture, giving "0.03" or
		/// "0,03".
		/// </summary>
		private static StandardValuesCollection defaultValues = new StandardValuesCollection(new String[]{DefaultValue, 0.03f.ToString()});

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context){

			return defaultValues;
		}
	}
}
