using System.ComponentModel;
using EvbeRen.GM.API;
using SystemFrameworks.Editor;

namespace SystemFrameworks.Enums
{
    /// <summary>
    /// This class maintains the definition of all available coordinate systems
    /// </summary>
    public class CoordinateSystemDefinition
    {
        #region PUBLIC ENUM DEFINITION

        /// <summary>
        /// Coordinate system
        /// </summary>
        [TypeConverterAttribute (typeof (CoordinateSystemEnumConverter))]
        public enum CoordinateSystem
        {
            /// <summary>
            /// These values are this program's own. Use GetCoordinateSystem to convert to and from
            /// Commands.CoordinateSystem numbers.
            /// </summary>
            Local = 0,
            Global = 1,
        }

        #endregion

        // Keep constructor protected due to the static class
        protected CoordinateSystemDefinition(){}

        #region PRIVATE TEXT DEFINITION
        /// <summary>
        /// Display text for each coordinate system.
        /// </summary>
        private struct CoordinateSystemText
        {
            public const string Local = "Local";
            public const string Global = "Global";
        }
        #endregion

        #region STATIC COORDINATE SYSTEM

        /// <summary>
        /// Get coordinate system
        /// </summary>
        /// <param name="system"> Get coordinate system from int defined in Commands.h </param>
        /// <returns> Coordinate system as enum </returns>
        public static CoordinateSystem GetCoordinateSystem(int system)
        {
            // Every int except Commands Local maps to Global, including values outside the defined
            // range, because an enum cast never throws.
            switch ((Commands.CoordinateSystem)system)
            {
                case Commands.CoordinateSystem.Local:
                    return CoordinateSystem.Local;
                // We assume the coordinate system to be the standard global system as default
                default:
                    return CoordinateSystem.Global;
            }
        }

        /// <summary>
        /// Get coordinate system int
        /// </summary>
        /// <param name="system"> Coordinate system as enum </param>
        /// <returns> The int that represent the coordinate system, defined in Commands.h </returns>
        public static int GetCoordinateSystem(CoordinateSystem system)
        {
            switch (system)
            {
                case CoordinateSystem.Local:
                    return (int)(Commands.CoordinateSystem.Local);
                // We assume the coordinate system to be the standard global system as default
                default:
                    // Global maps to Commands Reference. A round trip therefore gives Local ->
                    // Local, and every other value -> Reference -> Global.
                    return (int)(Commands.CoordinateSystem.Reference);
            }
        }

        /// <summary>
        /// Get coordinate system 
        /// </summary>
        /// <param name="system"> The coordinate system defined in Commands.h </param>
        /// <returns> The coordinate system as string </returns>
        public static string GetCoordinateSystemText(int system)
        {
            // Uses the same fallback as GetCoordinateSystem(int), so the text always agrees with
            // the enum returned for the same int.
            switch ((Commands.CoordinateSystem)system)
            {
                case Commands.CoordinateSystem.Local:
                    return CoordinateSystemText.Local;
                // We assume the coordinate system to be the standard global system as default
                default:
                    return CoordinateSystemText.Global;
            }
        }
        #endregion
    }
}
