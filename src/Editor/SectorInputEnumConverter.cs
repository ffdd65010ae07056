/*
 * Registers translated text for the two SectorInputEnum members, uniform and specified, so an
 * editor can show them and parse them back. Unlike most sibling converters, no Resource is fetched
 * here; translation happens inside the inherited ConvertTo.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class SectorInputEnumConverter : EvbeRenEnumConverter 
	{	
		public SectorInputEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(SectorInputEnum))
				throw new ApplicationException("SectorInputEnum can only convert SystemFrameworks.Enums.SectorInputEnum enumerations");
				 
			// Each key is the translated text, or the member name if the translation is empty.
			AddConversion(SectorInputEnum.SectorsUniform           ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SectorInputEnum.SectorsUniform, typeof(string)));
			AddConversion(SectorInputEnum.SectorsSpecified         ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SectorInputEnum.SectorsSpecified, typeof(string)));
		}
	}
}
