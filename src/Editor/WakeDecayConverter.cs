/*
 * Supplies the two standard choices for a wake decay text property, Automatic and 1.
 */
using System;
using System.ComponentModel;

namespace SystemFrameworks.Editor 
{
	public class WakeDecayConverter : EvbeRenStringConverter 
	   {	
		/// <summary>
		/// 1.ToString() yields "1" in every culture.
		/// </summary>
		private static StandardValuesCollection defaultValues = new StandardValuesCollection(new String[]{"Automatic", 1.ToString()});

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context){

			return defaultValues;
		}
	}
}
