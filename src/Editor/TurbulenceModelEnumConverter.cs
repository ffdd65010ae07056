/*
 * Registers translated display text for the five TurbulenceModelEnum members so an editor can list
 * and parse them. The constructor throws for any other enum type. Each AddConversion keys a member
 * by the text the translating ConvertTo returns, falling back to the member name when the
 * translation is empty.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class TurbulenceModelEnumConverter : EvbeRenEnumConverter 
	{	
		public TurbulenceModelEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(TurbulenceModelEnum))
				throw new ApplicationException("TurbulenceModelEnumConverter can only convert SystemFrameworks.Enums.TurbulenceModelEnum enumerations");
				 
			Resource res = Resource.Get();
				
			// If any of these translations is missing, ConvertTo throws and the converter cannot
			// be constructed; two equal translations make Hashtable.Add throw.
			AddConversion(TurbulenceModelEnum.StandardKEpsilon,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TurbulenceModelEnum.StandardKEpsilon, typeof(string)));
			AddConversion(TurbulenceModelEnum.ModifiedTurbulenceModel   ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TurbulenceModelEnum.ModifiedTurbulenceModel, typeof(string)));
			AddConversion(TurbulenceModelEnum.KEpsilonWithYAPcorrection  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TurbulenceModelEnum.KEpsilonWithYAPcorrection, typeof(string)));
			AddConversion(TurbulenceModelEnum.RNGKEpsilon  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TurbulenceModelEnum.RNGKEpsilon, typeof(string)));
			AddConversion(TurbulenceModelEnum.KOmegaModelofWilcox  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, TurbulenceModelEnum.KOmegaModelofWilcox, typeof(string)));
		}
	}
}
