using System;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Class used to convert project types to strings and back.
    /// </summary>
    public class ProjectType2StringConverter
    {
        protected ProjectType2StringConverter()
        {
        }

        /// <summary>
        /// Inner structure for the different project type names
        /// </summary>
        private struct ProjectTypeName
        {
            // Project Management Module names
            public static string WINDENERGY = "wind_energy_micro";
        }

        /// <summary>
        /// Returns the ProjectType corresponding to the string given.
        /// </summary>
        /// <param name="name">The string to transform into a ProjectType instance.</param>
        /// <returns>The ProjectType value corresponding to the string.</returns>
        public static ProjectType String2Type(string name)
        {
            // delete indentation and transform everything to lower case
            name = name.ToLower().Trim();
            
            if (name.Equals(ProjectTypeName.WINDENERGY)) return ProjectType.WindEnergy;

			throw new ArgumentException("Invalid project type " + name, "name");
		}

		/// <summary>
		/// Returns the string corresponding to the given project type.
		/// </summary>
		/// <param name="type">The type to find the corresponding name of.</param>
		/// <returns>Name of the project type.</returns>
		public static string Type2String(ProjectType type)
		{
            switch (type)
			{
                case ProjectType.WindEnergy: return ProjectTypeName.WINDENERGY;
			}
            // Types without a name in the switch throw.
            throw new ArgumentException(
                "No string value has been defined for the project type "
                + type, "type");
        }
    }
}
