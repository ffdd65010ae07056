/*
 * An iso-surface kind of ObjectPlaneProperties that adds no state of its own: each constructor
 * forwards to the matching base constructor, and those taking a name pass ObjectType.IsoSurface.
 */
using System;
using static SystemFrameworks.DataSet.LayoutParameters;
using SystemFrameworks.Enums;

namespace SystemFrameworks.DataObject
{
    public class ObjectIsoSurfaceProperties : ObjectPlaneProperties
    {

        /// <summary>
        /// Unlike the other three constructors, this one doesn't call Initialize.
        /// </summary>
        public ObjectIsoSurfaceProperties(ObjectsProperties propCollection, string name)
            : base(propCollection, name, ObjectType.IsoSurface)
        {
        }

        public ObjectIsoSurfaceProperties(ObjectPlaneProperties o, string name,ObjectsProperties propCollection)
            : base(o, name, ObjectType.IsoSurface,propCollection)
        {
            Initialize();
        }

        public ObjectIsoSurfaceProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name) : base(projectProperties, modulePropertiesMonitor, name, ObjectType.IsoSurface)
        {
            Initialize();
        }

        /// <summary>
        /// Builds from a stored ObjectPlaneRow; no object type is passed here, only the row, the
        /// save time and the tws flag.
        /// </summary>
        public ObjectIsoSurfaceProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, ObjectPlaneRow objectPlaneRow, DateTime lastSaved, bool tws) : base(projectProperties, modulePropertiesMonitor, objectPlaneRow, lastSaved, tws)
        {
            Initialize();
        }

        private void Initialize()
        {

        }
    }
}
