/*
 * Gives translated display text to the four SolverEnum members and maps that text back through
 * ConvertFrom. The constructor throws for any other type, then registers each member under the
 * text the inherited ConvertTo gives.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Editor 
{
	public class SolverEnumConverter : EvbeRenEnumConverter 
	{	
		public SolverEnumConverter(Type type) : base(type) 
		{
			if (type != typeof(SolverEnum))
				throw new ApplicationException("SolverEnumConverter can only convert SystemFrameworks.Enums.SolverEnum enumerations");
				 
			Resource res = Resource.Get();
				
			// A missing translation makes ConvertTo throw ApplicationException, so construction
			// fails for every member.
			AddConversion(SolverEnum.Segregated,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SolverEnum.Segregated, typeof(string)));
			AddConversion(SolverEnum.GCV   ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SolverEnum.GCV, typeof(string)));
			AddConversion(SolverEnum.Parallel  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SolverEnum.Parallel, typeof(string)));
			AddConversion(SolverEnum.ParallelGCV  ,(string)base.ConvertTo(null, CultureInfo.CurrentCulture, SolverEnum.ParallelGCV, typeof(string)));
		}
	}
}
