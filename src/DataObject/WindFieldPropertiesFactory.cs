/*
 * Picks the wind field settings type from the UseMesoInput flag of the first WindField row: the
 * base type when set, the boundary layer subclass otherwise.
 */
using EvbeRen.Complete.Common;
using SystemFrameworks.DataSet;

namespace SystemFrameworks.DataObject
{
	public class WindFieldPropertiesFactory
	{
		/// <summary>
		/// Protected, leaving the static method as the way in from outside.
		/// </summary>
		protected WindFieldPropertiesFactory()
		{}

		public static WindFieldProperties CreateWindFieldProperties( ProjectParameters projectParameters,
                                                                     ProjectProperties projectProperties)
		{
            if (projectParameters.WindField[0].UseMesoInput)
                return new WindFieldProperties(projectParameters, projectProperties);
            else
                return new WindFieldBoundaryLayerProperties(projectParameters, projectProperties);
		}
	}
}
