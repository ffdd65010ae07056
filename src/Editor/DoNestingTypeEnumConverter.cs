/*
 * Registers translated display text for the three DoNestingTypeEnum members so a property editor
 * can show and parse them. Construction throws ApplicationException for any other type, and a
 * missing translation for any member makes ConvertTo throw before the converter is usable.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class DoNestingTypeEnumConverter : EvbeRenEnumConverter 
	{	
		public DoNestingTypeEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(DoNestingTypeEnum))
				throw new ApplicationException("DoNestingTypeEnumConverter can only convert SystemFrameworks.Enums.DoNestingTypeEnum enumerations");
				 
			Resource res = Resource.Get();
				
			// An empty translation makes ConvertTo return the plain member name, so that name
			// becomes the key.
			AddConversion(DoNestingTypeEnum.NestingDisregard            ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, DoNestingTypeEnum.NestingDisregard, typeof(string)));
			AddConversion(DoNestingTypeEnum.NestingActivateEvbeRen      ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, DoNestingTypeEnum.NestingActivateEvbeRen, typeof(string)));
			AddConversion(DoNestingTypeEnum.NestingActivateMesoscale    ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, DoNestingTypeEnum.NestingActivateMesoscale, typeof(string)));
		}
	}
}
