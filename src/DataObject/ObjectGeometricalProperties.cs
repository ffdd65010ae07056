using System;
using System.ComponentModel;

namespace SystemFrameworks.DataObject {
    /// <summary>
    /// Geometrical point is plottet and saved as a wind tur but it is treated as a point. Climatology is plottet as a cross.
    /// All points has name, coordinate system specification and initial X, Y and Z position
    /// </summary>
    public class ObjectGeometricalProperties : ObjectProperties {
        /// <summary>
        /// Constructor used when a new geometrical object is chosen in the object combo.
        /// </summary>
        public ObjectGeometricalProperties(ObjectProperties o, string name, ObjectsProperties propCollection)
            : base(o, name, SystemFrameworks.Enums.ObjectType.Geometrical, propCollection) {
        }

        /// <summary>
        /// Constructor used when a new project is created new in Layout editor.
        /// </summary>
        public ObjectGeometricalProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name) :
            base(projectProperties, modulePropertiesMonitor, name, SystemFrameworks.Enums.ObjectType.Geometrical) {
        }


        /// <summary>
        /// Class is instatiated from existing project that is loaded.
        /// </summary>
        public ObjectGeometricalProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor,
                                           SystemFrameworks.DataSet.LayoutParameters.ObjectPointRow objectPointRow, DateTime lastSaved, bool tws) :
            base(projectProperties, modulePropertiesMonitor, objectPointRow, lastSaved, tws) {
        }

        #region Position Category

        /// <summary>
        /// Read/writable zPos value.
        /// </summary>
        [StatefulProperty, Description("ZPosDesc"), Category("PositionCat"), DefaultValue(0.0f)]
        public double ZPos {
            get { return zPos; }
            set {
                // Only a real change updates the change time. Unlike RotationSpeed on climatology
                // objects, no change event is raised here.
                if (value != zPos) {
                    zPos = value;
                    SetChangedDateTime();
                }
            }
        }

        #endregion
    }
}
