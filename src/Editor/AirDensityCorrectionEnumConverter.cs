/*
 * Lets AirDensityCorrectionEnum values be shown as translated text and parsed back from it. The
 * constructor rejects any other type, then registers each of the five members under the text the
 * inherited ConvertTo gives for it, so ConvertFrom can turn that text back into the member.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class AirDensityCorrectionEnumConverter : EvbeRenEnumConverter 
	{	
		public AirDensityCorrectionEnumConverter(Type type) : base(type) 
		{
			// The base constructor has already run here, so a mismatched type throws
			// ApplicationException before any text is registered.
			if (type != typeof(AirDensityCorrectionEnum))
				throw new ApplicationException("AirDensityCorrectionEnumConverter can only convert SystemFrameworks.Enums.AirDensityCorrectionEnum enumerations");
				 
			Resource res = Resource.Get();
				
			// base.ConvertTo runs EvbeRenEnumConverter's translating override, so the stored key
			// is the resource text; two members translating alike would make Hashtable.Add throw.
			AddConversion(AirDensityCorrectionEnum.FixedValue         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, AirDensityCorrectionEnum.FixedValue, typeof(string)));
			AddConversion(AirDensityCorrectionEnum.Individual1         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, AirDensityCorrectionEnum.Individual1, typeof(string)));
			AddConversion(AirDensityCorrectionEnum.Individual2         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, AirDensityCorrectionEnum.Individual2, typeof(string)));
			AddConversion(AirDensityCorrectionEnum.Individual3         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, AirDensityCorrectionEnum.Individual3, typeof(string)));
			AddConversion(AirDensityCorrectionEnum.NoCorrection        ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, AirDensityCorrectionEnum.NoCorrection, typeof(string)));
		}
	}
}
