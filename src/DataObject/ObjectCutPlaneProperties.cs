/*
 * A cut-plane kind of ObjectPlaneProperties that adds no state of its own: each constructor
 * forwards to the matching base constructor, and those taking a name pass ObjectType.CutPlane.
 */
using System;
using static SystemFrameworks.DataSet.LayoutParameters;
using SystemFrameworks.Enums;

namespace SystemFrameworks.DataObject
{
    public class ObjectCutPlaneProperties : ObjectPlaneProperties
    {
        /// <summary>
        /// Unlike the other three constructors, this one doesn't call Initialize.
        /// </summary>
        public ObjectCutPlaneProperties(ObjectsProperties propCollection, string name)
            : base(propCollection, name, ObjectType.CutPlane)
        {
        }

        public ObjectCutPlaneProperties(ObjectPlaneProperties o, string name,ObjectsProperties propCollection)
            : base(o, name, ObjectType.CutPlane, propCollection)
        {
            Initialize();
        }

        public ObjectCutPlaneProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name) : base(projectProperties, modulePropertiesMonitor, name, ObjectType.CutPlane)
        {
            Initialize();
        }

        /// <summary>
        /// Builds from a stored ObjectPlaneRow; no object type is passed here, only the row, the
        /// save time and the tws flag.
        /// </summary>
        public ObjectCutPlaneProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, ObjectPlaneRow objectPlaneRow, DateTime lastSaved, bool tws) : base(projectProperties, modulePropertiesMonitor, objectPlaneRow, lastSaved, tws)
        {
            Initialize();
        }


        private void Initialize()
        {

        }
    }
}
