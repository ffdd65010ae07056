using System;
using System.Linq;
using System.ComponentModel;
using EvbeRen.GM.API;
using SystemFrameworks.DataObject;
using SystemFrameworks.Editor;
using System.Runtime.Serialization;

namespace SystemFrameworks.Enums
{
    #region COMMON CLASSES & ENUMS
    /// <summary>
    /// Event args class for track bar
    /// </summary>
    public class TrackBarEventArgs : System.EventArgs
    {
        /// <summary>
        /// The type of surface
        /// </summary>
        private SurfaceEnum _surfaceType;
        /// <summary>
        /// The new value
        /// </summary>
        private int _value;

        public TrackBarEventArgs(SurfaceEnum surfaceType, Int32 value)
        {
            _surfaceType = surfaceType;
            _value = value;
        }

        /// <summary>
        /// Get the surface type
        /// </summary>
        public SurfaceEnum SurfaceType
        {
            get { return this._surfaceType; }
        }

        /// <summary>
        /// Get the new value
        /// </summary>
        public Int32 Value
        {
            get { return this._value; }
        }
    }

    /// <summary>
    /// The different pick modes for the 3D window
    /// </summary>
    public class PickModeEventArgs : System.EventArgs
    {
        /// <summary>
        /// The current pick mode
        /// </summary>
        private PickModeEnum _pickMode = PickModeEnum.Turbine;

        public PickModeEventArgs(PickModeEnum pickMode)
        {
            _pickMode = pickMode;
        }

        /// <summary>
        /// Get the pick mode
        /// </summary>
        public PickModeEnum PickMode
        {
            get { return this._pickMode; }
        }
    }

    public class PickEventArgs : System.EventArgs
    {
        /// <summary>
        /// The x coordinate on the screen
        /// </summary>
        private float _x;
        /// <summary>
        /// The y coordinate on the screen
        /// </summary>
        private float _y;
        /// <summary>
        /// The type of surface pick mode - defines which surfaces are pickable.
        /// </summary>
        private PickModeEnum _pickMode = PickModeEnum.Turbine;

        /// <summary>
        /// A constructor
        /// </summary>
        /// <param name="pickMode">The surface types to pick</param>
        /// <param name="x">The x coordinate for right position of window</param>
        /// <param name="y">The y coordinate for right position of window</param>
        public PickEventArgs(PickModeEnum pickMode, float x, float y)
        {
            _pickMode = pickMode;
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Get the surface type
        /// </summary>
        public PickModeEnum PickMode
        {
            get { return this._pickMode; }
        }

        /// <summary>
        /// Get the x value
        /// </summary>
        public float X
        {
            get { return this._x; }
        }

        /// <summary>
        /// Get the y value
        /// </summary>
        public float Y
        {
            get { return this._y; }
        }
    }

    /// <summary>
    /// A class holding the path and the filename of a sector wws file
    /// </summary>
    public class SectorChangedEventArgs : System.EventArgs
    {
        public SectorChangedEventArgs(string aSectorFilename) 
        {
            SectorFilename = aSectorFilename;
        }

        public string SectorFilename { get; private set; }
    }

    /// <summary>
    /// A class holding the description of a terrain or project
    /// </summary>
    public class DescriptionEventArgs : System.EventArgs
    {
        public DescriptionEventArgs(string aDescription)
        {
            Description = aDescription;
        }

        public string Description { get; private set; }
    }

    /// <summary>
    /// A class holding the scalar Id for result for selecting a scalar in combobox
    /// </summary>
    public class CurrentScalarEventArgs : System.EventArgs
    {
        public CurrentScalarEventArgs(ResultComboBoxItem aScalar)
        {
            Scalar = aScalar;
        }

        public ResultComboBoxItem Scalar { get; private set; }
    }

    /// <summary>
    /// This is a mutable struct, so each event args holds its own copy. Setting a property on that
    /// copy does not change the caller's item.
    /// </summary>
    public struct ResultComboBoxItem
    {
        public int ResultId { get; set; }
        public string SResultName { get; set; }

        /// <summary>
        /// A ComboBox shows an item through ToString, so SResultName is the text displayed.
        /// </summary>
        public override string ToString()
        {
            return SResultName;
        }
    }

    /// <summary>
    /// A class for setting the legend colors
    /// </summary>
    public class SetLegendColorEventArgs : System.EventArgs
    {
        public SetLegendColorEventArgs(ResultComboBoxItem aScalar, LegendColorEnum color)
        {
            ScalarInfo = aScalar;
            Color = color;
        }

        public LegendColorEnum Color { get; private set; }
        public ResultComboBoxItem ScalarInfo { get; private set; }
    }

    /// <summary>
    /// A class for setting the distance range for legend
    /// </summary>
    public class SetLegendRangeEventArgs : System.EventArgs
    {
        public SetLegendRangeEventArgs(ResultComboBoxItem aScalar, float aMin, float aMax)
        {
            Min = aMin;
            Max = aMax;
            ScalarInfo = aScalar;
        }

        public float Min { get; private set; }
        public float Max { get; private set; }
        public ResultComboBoxItem ScalarInfo { get; private set; }
    }


    /// <summary>
    /// Module names, as they appear in the EvbeRen GUI
    /// </summary>
    public class ModuleName
    {
        #region STATIC VARIABLES

        // To get the names from the resources
        static private Resource resource = Resource.Get();

        // ENUM values of module names
        static private string[] names = new string[] 
            { 
                ModuleNames.DTM, 
                ModuleNames.WindField, 
                ModuleNames.Objects,
                ModuleNames.Results, 
                ModuleNames.WindResources, 
                ModuleNames.Energy 
            };
        #endregion

        // Can not create object because of static
        protected ModuleName() { }

        #region STATIC METHODS
       
        /// <summary>
        /// Get the name of the module from the enumerator
        /// </summary>
        /// <param name="moduleName"></param>
        /// <returns></returns>
        static public string GetName(ModuleNameEnum moduleName)
        {
            // The names array is indexed by the enum's numeric value, so its order must follow
            // ModuleNameEnum: 0 DTM, 1 WindField, 2 Objects, 3 Results, 4 WindResources, 5 Energy.
            // A value outside 0..5 throws IndexOutOfRangeException.
            return (string)resource[names[(int) moduleName]]; 
        }

        /// <summary>
        /// Get the moduleEnum from module name
        /// </summary>
        /// <param name="moduleName">Module name to get the enumvalue from</param>
        /// <returns>The moduleEnum</returns>
        static public ModuleNameEnum GetModuleNameEnum(string moduleName)
        {
            // The display text is first mapped back to the fixed name in ModuleNames. The
            // comparisons below match only those fixed names and are case-sensitive.
            moduleName = (string)resource.reverse[moduleName]; 

            if (moduleName.Equals(ModuleNames.DTM))
                return ModuleNameEnum.DTM;
            if (moduleName.Equals(ModuleNames.Objects))
                return ModuleNameEnum.Objects;
            if (moduleName.Equals(ModuleNames.WindField))
                return ModuleNameEnum.WindField;
            // The text "Results" maps to NormalisedResults. This is the only name that differs
            // from its enum member.
            if (moduleName.Equals(ModuleNames.Results))
                return ModuleNameEnum.NormalisedResults;
            if (moduleName.Equals(ModuleNames.WindResources))
                return ModuleNameEnum.WindResources;
            if (moduleName.Equals(ModuleNames.Energy))
                return ModuleNameEnum.Energy;
         
            // An unknown name throws instead of falling back to a default module.
            throw new ApplicationException("System error: Module name '" + moduleName + "' not implemented in ModuleName.GetModuleNameEnum");
        }

        /// <summary>
        /// Test if module name equals module name enumerator value
        /// </summary>
        /// <param name="name"> Module name as text </param>
        /// <param name="enumvalue"> Module name as enumerator </param>
        /// <returns> </returns>
        static public bool Equals(string name, ModuleNameEnum enumvalue)
        {
            // This hides object.Equals(object, object) for a string and enum pair. An unknown name
            // throws here rather than returning false.
            return ModuleName.GetModuleNameEnum(name) == enumvalue;
        }

        /// <summary>
        /// Re-read the resources because the names
        /// might have been changed
        /// </summary>
        /// <returns> </returns>
        static public void Update()
        {
            // After a reload, GetName returns the new texts. Strings fetched earlier keep the old
            // ones.
            ModuleName.resource.ReadResources();
        }
        #endregion

        #region PRIVATE STRUCT OF NAMES
        /// <summary>
        /// All the module names as text
        /// </summary>
        struct ModuleNames
        {
            /// <summary>
            /// These fixed names are the resource keys in both directions, so renaming one changes
            /// the lookup key.
            /// </summary>
            public const string DTM = "Terrain";
            public const string Objects = "Objects";
            public const string WindField = "Wind Fields";
            public const string Results = "Results";
            public const string WindResources = "Wind Resources";
            public const string Energy = "Energy";
        }
        #endregion
    }

    /// <summary>
    /// This class is only for a work around because there is a problem with the ordering of the tabs
    /// </summary>
    class PropertyTabEnums
    {
        public PropertyTabEnums()
        {
        }
    }

    /// <summary>
    /// A class to hold caller originat for re-calculating Gl index and the new Gl index
    /// </summary>
    public class RecalculateSurfaceGlIndexEventArgs : System.EventArgs
    {
        public RecalculateSurfaceGlIndexEventArgs(Type aSurfaceType, int aGlIndex)
        {
            SurfaceType = aSurfaceType;
            GlIndex = aGlIndex;
        }

        public System.Type SurfaceType { get; private set; }
        
        public int GlIndex { get; private set; }
    }

    public static class EnumExtensions
    {
        /// <summary>
        /// Each member must carry exactly one EnumMemberAttribute, or Single throws. A value with
        /// no named member makes GetName return null, and GetField then throws. Example: a member A
        /// with [EnumMember(Value = "a-1")] gives "a-1".
        /// </summary>
        public static string ToEnumString<T>(this T type)
        {
            var enumType = typeof(T);
            var name = System.Enum.GetName(enumType, type);
            var enumMemberAttribute = ((EnumMemberAttribute[])enumType.GetField(name).GetCustomAttributes(typeof(EnumMemberAttribute), true)).Single();
            return enumMemberAttribute.Value;
        }

        /// <summary>
        /// Matching is exact and case-sensitive against the EnumMember values. With no match, or
        /// after any exception, this returns default(T), the zero value, which cannot be told apart
        /// from a real match on that member.
        /// </summary>
        public static T ToEnum<T>(this string str)
        {
            try
            {
                var enumType = typeof(T);
                // Members are visited in value order, and a member without exactly one
                // EnumMemberAttribute ends the search through the catch.
                foreach (var name in System.Enum.GetNames(enumType))
                {
                    var enumMemberAttribute = ((EnumMemberAttribute[])enumType.GetField(name).GetCustomAttributes(typeof(EnumMemberAttribute), true)).Single();
                    if (enumMemberAttribute.Value == str) return (T)System.Enum.Parse(enumType, name);
                }
            }
            catch (Exception)
            {
            }
            return default(T);

        }
    }
    #endregion // COMMON CLASSES & ENUMS
}
