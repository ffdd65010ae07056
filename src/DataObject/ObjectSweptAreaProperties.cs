/*
 * A swept-area kind of ObjectPlaneProperties that adds no state of its own: each constructor
 * forwards to the matching base constructor, and those taking a name pass ObjectType.SweptArea.
 */
using System;
using static SystemFrameworks.DataSet.LayoutParameters;
using SystemFrameworks.Enums;

namespace SystemFrameworks.DataObject
{
    public class ObjectSweptAreaProperties : ObjectPlaneProperties
    {
        /// <summary>
        /// Unlike the other three constructors, this one doesn't call Initialize.
        /// </summary>
        public ObjectSweptAreaProperties(ObjectsProperties propCollection,string name)
            : base(propCollection, name, ObjectType.SweptArea)
        {
        }

        public ObjectSweptAreaProperties(ObjectPlaneProperties o, string name, ObjectsProperties propCollection)
            : base(o, name, ObjectType.SweptArea, propCollection)
        {
            Initialize();
        }

        public ObjectSweptAreaProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name) : base(projectProperties, modulePropertiesMonitor, name, ObjectType.SweptArea)
        {
            Initialize();
        }

        /// <summary>
        /// Builds from a stored ObjectPlaneRow; no object type is passed here, only the row, the
        /// save time and the tws flag.
        /// </summary>
        public ObjectSweptAreaProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, ObjectPlaneRow objectPlaneRow, DateTime lastSaved, bool tws) : base(projectProperties, modulePropertiesMonitor, objectPlaneRow, lastSaved, tws)
        {
            Initialize();
        }

        private void Initialize()
        {

        }
    }
}
