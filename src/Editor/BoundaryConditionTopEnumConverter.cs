/*
 * Shows the two BoundaryConditionTopEnum members as translated text and maps that text back. The
 * constructor throws for any other enum type, then registers each member under the text produced
 * by the translating ConvertTo of EvbeRenEnumConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class BoundaryConditionTopEnumConverter : EvbeRenEnumConverter 
	{	
		public BoundaryConditionTopEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(BoundaryConditionTopEnum))
				throw new ApplicationException("BoundaryConditionTopEnumConverter can only convert SystemFrameworks.Enums.BoundaryConditionTopEnum enumerations");
				 
			Resource res = Resource.Get();
				
			// If no translation is found, ConvertTo throws, so construction fails rather than
			// registering a null key.
			AddConversion(BoundaryConditionTopEnum.FixedPressure  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, BoundaryConditionTopEnum.FixedPressure, typeof(string)));
			AddConversion(BoundaryConditionTopEnum.NoFrictionWall  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, BoundaryConditionTopEnum.NoFrictionWall, typeof(string)));
		}
	}
}
