/*
 * Shows the three SmoothingTypeEnum members as translated text and parses that text back to the
 * member. Construction throws for any other enum type; each member is then keyed by the text the
 * translating ConvertTo returns.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class SmoothingTypeEnumConverter : EvbeRenEnumConverter 
	{	
		public SmoothingTypeEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(SmoothingTypeEnum))
				throw new ApplicationException("SmoothingTypeEnumConverter can only convert SmoothingTypeEnum enumerations");
				 
			Resource res = Resource.Get();
				
			// Example: NoSmoothing is keyed by the resource entry for "NoSmoothing", or by that
			// name itself if the entry is empty.
			AddConversion(SmoothingTypeEnum.NoSmoothing         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SmoothingTypeEnum.NoSmoothing, typeof(string)));
			AddConversion(SmoothingTypeEnum.BiLinearSmoothing   ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SmoothingTypeEnum.BiLinearSmoothing, typeof(string)));
			AddConversion(SmoothingTypeEnum.GaussianSmoothing   ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SmoothingTypeEnum.GaussianSmoothing, typeof(string)));
		}
	}
}
