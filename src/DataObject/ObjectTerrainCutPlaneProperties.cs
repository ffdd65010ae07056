namespace SystemFrameworks.DataObject
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using SystemFrameworks.DataSet;
	using SystemFrameworks.Enums;
	using SystemFrameworks.Interfaces;

	/// <summary>
	/// Plane settings fixed to ObjectType.TerrainCutPlane for new and cloned planes. A plane loaded
	/// from a row takes the type stored in the row.
	/// </summary>
	public class ObjectTerrainCutPlaneProperties : ObjectPlaneProperties
	{
		/// <summary>
		/// A constructor that takes the essential input paramaters
		/// </summary>
		/// <param name="propCollection"></param>
		/// <param name="name"></param>
		public ObjectTerrainCutPlaneProperties(ObjectsProperties propCollection, string name) :
			base(propCollection, name, ObjectType.TerrainCutPlane)
		{
		}
		/// <summary>
		/// A constructor that is mainly used when opning a new module with the same
		/// properties as an old module.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="name"></param>
		public ObjectTerrainCutPlaneProperties(ObjectPlaneProperties o, string name, ObjectsProperties propCollection) :
			base(o, name, ObjectType.TerrainCutPlane, propCollection)
		{
			// Runs after the base constructor has finished, so any setup added to Initialize sees
			// the copied values.
			Initialize();
		}

		/// <summary>
		/// A constructor that taks the main project and the module properties monitor as paramaters
		/// </summary>
		/// <param name="projectProperties"></param>
		/// <param name="modulePropertiesMonitor"></param>
		public ObjectTerrainCutPlaneProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name) :
			base(projectProperties, modulePropertiesMonitor, name, ObjectType.TerrainCutPlane)
		{
			Initialize();
		}

		/// <summary>
		/// A constructor that taks the main project and the module properties monitor as paramaters and creates this instance from a layout parmater row.
		/// </summary>
		/// <param name="projectProperties"></param>
		/// <param name="modulePropertiesMonitor"></param>
		public ObjectTerrainCutPlaneProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, LayoutParameters.ObjectPlaneRow objectPlaneRow, DateTime lastSaved, bool tws) :
			base(projectProperties, modulePropertiesMonitor, objectPlaneRow, lastSaved, tws)
		{
			Initialize();
		}


		/// <summary>
		/// Shared hook called at the end of three constructors. The first constructor does not call
		/// it.
		/// </summary>
		private void Initialize()
		{
		}



	}
}
