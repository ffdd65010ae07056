/*
 * Gives the four RefinementTypeEnum members translated display text and lets ConvertFrom map that
 * text back to the member. The constructor throws ApplicationException for any other type. Each
 * AddConversion keys a member by the text the translating ConvertTo returns, so two members
 * sharing a translation would make construction fail.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class RefinementTypeEnumConverter : EvbeRenEnumConverter 
	{	
		public RefinementTypeEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(RefinementTypeEnum))
				throw new ApplicationException("RefinementTypeEnumConverter can only convert RefinementTypeEnum enumerations");
				 
			Resource res = Resource.Get();
				
			AddConversion(RefinementTypeEnum.NoRefinement,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, RefinementTypeEnum.NoRefinement, typeof(string)));
			AddConversion(RefinementTypeEnum.RefinementFile   ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, RefinementTypeEnum.RefinementFile, typeof(string)));
			AddConversion(RefinementTypeEnum.SimpleRefinement  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, RefinementTypeEnum.SimpleRefinement, typeof(string)));
			AddConversion(RefinementTypeEnum.ActuatorDisc  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, RefinementTypeEnum.ActuatorDisc, typeof(string)));
		}
	}
}
