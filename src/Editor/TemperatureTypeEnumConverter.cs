/*
 * Lets the four TemperatureTypeEnum members, from disregarding temperature to the three
 * initialisation sources, be shown as translated text and parsed back. The constructor throws
 * ApplicationException for any other type, then keys each member by the text the translating
 * ConvertTo returns, so ConvertFrom can map the displayed text back to the member.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class TemperatureTypeEnumConverter : EvbeRenEnumConverter 
	{	
		public TemperatureTypeEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(TemperatureTypeEnum))
				throw new ApplicationException("TemperatureTypeEnumConverter can only convert SystemFrameworks.Enums.TemperatureTypeEnum enumerations");
				 
			Resource res = Resource.Get();
				
			// Duplicate translations would make Hashtable.Add throw; a missing one makes ConvertTo
			// throw.
			AddConversion(TemperatureTypeEnum.TempDisregard           ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TemperatureTypeEnum.TempDisregard, typeof(string)));
			AddConversion(TemperatureTypeEnum.TempInitFromMoninObukhovLength         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TemperatureTypeEnum.TempInitFromMoninObukhovLength, typeof(string)));
			AddConversion(TemperatureTypeEnum.TempInitFromMesoscale         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TemperatureTypeEnum.TempInitFromMesoscale, typeof(string)));
			AddConversion(TemperatureTypeEnum.TempInitFromWSProject         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TemperatureTypeEnum.TempInitFromWSProject, typeof(string)));
		}
	}
}
