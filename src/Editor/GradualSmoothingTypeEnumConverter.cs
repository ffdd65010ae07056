/*
 * Shows the two GradualSmoothingTypeEnum members, inner and outer, as translated text and parses
 * that text back. The constructor refuses any other type and registers each member under its
 * translation.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class GradualSmoothingTypeEnumConverter : EvbeRenEnumConverter 
	{	
		public GradualSmoothingTypeEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(GradualSmoothingTypeEnum))
				throw new ApplicationException("GradualSmoothingTypeEnumConverter can only convert GradualSmoothingTypeEnum enumerations");
				 
			Resource res = Resource.Get();
				
			// A member whose translation is missing makes ConvertTo throw, so the constructor
			// fails.
			AddConversion(GradualSmoothingTypeEnum.InnerGradualSmoothing         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, GradualSmoothingTypeEnum.InnerGradualSmoothing, typeof(string)));
			AddConversion(GradualSmoothingTypeEnum.OuterGradualSmoothing   ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, GradualSmoothingTypeEnum.OuterGradualSmoothing, typeof(string)));
		}
	}
}
