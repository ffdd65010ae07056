/*
 * Offers two standard values for a roughness height text property: the DefaultValue text and 0.03
 * written as a string.
 */
using System;
using System.ComponentModel;

namespace SystemFrameworks.Editor 
{
	public class RoughnessHeightConverter : EvbeRenStringConverter 
	{	
		public const String DefaultValue = "Read from grid.gws";
		/// <summary>
		/// 0.03f is formatted once, with the culture current at class initialisation, so "0.03" or
		/// "0,03".
		/// </summary>
		private static StandardValuesCollection defaultValues = new StandardValuesCollection(new String[]{DefaultValue, 0.03f.ToString()});

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context){

			return defaultValues;
		}
	}
}
