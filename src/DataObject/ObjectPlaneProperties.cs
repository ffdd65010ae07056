namespace SystemFrameworks.DataObject
{
	using System;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;
	using SystemFrameworks.DataSet;

	using SystemFrameworks.Enums;
	using SystemFrameworks.Editor;
	using SystemFrameworks.Events;

	/// <summary>
	/// Settings of one display plane. Every setter that changes a value stamps the changed time,
	/// and except for Type and CoordinateSystem also raises _objectPropertiesChanged, so listeners
	/// see each accepted edit exactly once.
	/// </summary>
	public class ObjectPlaneProperties : ModuleProperties
	{
		/// <summary>
		/// Raised with this instance after a value change has been accepted, never when the new
		/// value is rejected or equals the old one.
		/// </summary>
		public event EventHandler<ObjectPlanePropertiesChanged> _objectPropertiesChanged;

		public const float DEFAULTPLANEHEIGHT = 0f;

		protected ObjectType type;

		protected string idText;

		protected Enums.CoordinateSystemDefinition.CoordinateSystem coord;
		protected double xVal, yVal;
		protected double zVal;
		protected int trackBar;
		protected string scalarVar;
		protected string vectorVar;
		protected string turbineNo;
		protected bool isVisible;



		protected ObjectsProperties Parent;

		/// <summary>
		/// Only sets Parent. All fields keep their language defaults, so the strings are null
		/// rather than "None".
		/// </summary>
		public ObjectPlaneProperties(ObjectsProperties propCollection)
		{
			Parent = propCollection;
		}


		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="propCollection"></param>
		/// <param name="name"></param>
		/// <param name="type"></param>
		public ObjectPlaneProperties(ObjectsProperties propCollection, string name, Enums.ObjectType type)
		{
			Parent = propCollection;
			InitializeComponent(name, type);
		}
		/// <summary>
		/// Constructor to create a cloned plane with different type
		/// </summary>
		/// <param name="o"></param>
		public ObjectPlaneProperties(ObjectPlaneProperties o, string name, ObjectType type, ObjectsProperties propCollection)
		{
			Parent = propCollection;
			InitializeComponent(o, name, type);
			SetChangedDateTime(DateTime.Now);
			// Overrides what InitializeComponent copied from o, so a clone keeps the position and
			// track bar but starts with no variables, no turbine and visible.
			scalarVar = "None";
			vectorVar = "None";
			turbineNo = "";
			isVisible = true;

		}

		/// <summary>
		/// A constructor that taks the main project and the module properties monitor as paramaters
		/// </summary>
		/// <param name="projectProperties"></param>
		/// <param name="modulePropertiesMonitor"></param>
		public ObjectPlaneProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name, ObjectType type)
		{
			Parent = modulePropertiesMonitor;
			// This path leaves coord, the position and the variable strings at their defaults, and
			// the hash code is set to int.MinValue.
			InitializeComponent(projectProperties, modulePropertiesMonitor, name, type);
		}

		/// <summary>
		/// A constructor that taks the main project and the module properties monitor as paramaters and creates this instance from a layout parmater row.
		/// </summary>
		/// <param name="projectProperties"></param>
		/// <param name="modulePropertiesMonitor"></param>
		public ObjectPlaneProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, LayoutParameters.ObjectPlaneRow objectPlaneRow, DateTime lastSaved, bool istws)
		{
			Parent = modulePropertiesMonitor;
			InitializeComponent(projectProperties, modulePropertiesMonitor, objectPlaneRow, lastSaved, istws);
		}

		/// <summary>
		/// Initializes a new instance of the ObjectPlaneProperties class with default values.
		/// </summary>
		/// <param name="name"></param>
		/// <param name="objType"></param>
		protected void InitializeComponent(string name, ObjectType objType)
		{
			// Basic
			SetModulePropertiesMonitor(Parent);
			SetSavedDateTime(System.DateTime.Now.AddDays(-1.0));
			SetChangedDateTime(System.DateTime.Now);
			type = objType;
			Name = name;
			coord = Enums.CoordinateSystemDefinition.CoordinateSystem.Global;
			xVal = 0.0;
			yVal = 0.0;
			zVal = 0;
			trackBar = 0;
			scalarVar = "None";
			vectorVar = "None";
			turbineNo = "";
			isVisible = true;
			SetUserNotifier(GetUserNotifier());
			SetHashCodeLastRun(GetHashCodeLastRun());
		}

		/// <summary>
		/// Initializes a new instance of the ObjectPlaneProperties class from a an existing instance.
		/// </summary>
		/// <param name="o"></param>
		/// <param name="name"></param>
		/// <param name="objType"></param>
		protected void InitializeComponent(ObjectPlaneProperties o, string name, ObjectType objType)
		{
			// Basic
			projectProperties = o.projectProperties;
			SetModulePropertiesMonitor(o.GetModulePropertiesMonitor());
			SetSavedDateTime(System.DateTime.Now.AddDays(-1.0));
			SetChangedDateTime(System.DateTime.Now);
			type = objType;
			Name = name;
			coord = o.CoordinateSystem;
			xVal = o.XVal;
			yVal = o.YVal;
			zVal = o.zVal;
			trackBar = o.trackBar;
			scalarVar = o.ScalarVar;
			vectorVar = o.VectorVar;
			turbineNo = o.turbineNo;
			isVisible = o.IsVisible;
			SetUserNotifier(o.GetUserNotifier());
			SetHashCodeLastRun(o.GetHashCodeLastRun());
		}

		/// <summary>
		/// Initializes a new instance of the ObjectPlaneProperties class.
		/// </summary>
		/// <param name="projectProps">The project properties</param>
		/// <param name="modulePropertiesMonitor">The monitor in charge of this class</param>
		/// <param name="name"></param>
		/// <param name="objType"></param>
		protected void InitializeComponent(ProjectProperties projectProps, Interfaces.IModulePropertiesMonitor modulePropertiesMonitor, string name, ObjectType objType)
		{
			// Basic
			projectProperties = projectProps;
			SetModulePropertiesMonitor(modulePropertiesMonitor);
			SetSavedDateTime(System.DateTime.Now.AddDays(-1.0));
			SetChangedDateTime(System.DateTime.Now);
			type = objType;
			Name = name;
			SetHashCodeLastRun(int.MinValue);
		}

		/// <summary>
		/// Initializes a new instance of the ObjectPlaneProperties class from a object plane data set row.
		/// </summary>
		/// <param name="projectProps">The project properties</param>
		/// <param name="modulePropertiesMonitor">The monitor in charge of this class</param>
		/// <param name="objectPlaneRow">The object plane data row from which this instance shall be derived</param>
		/// <param name="lastSaved">The date and time when the objects were saved, it is not part of row, but given here becase it is easyer to use in context.</param>
		protected void InitializeComponent(ProjectProperties projectProps, Interfaces.IModulePropertiesMonitor modulePropertiesMonitor, LayoutParameters.ObjectPlaneRow objectPlaneRow, System.DateTime lastSaved, bool istws)
		{
			// Basic
			projectProperties = projectProps;
			SetModulePropertiesMonitor(modulePropertiesMonitor);
			SetSavedDateTime(lastSaved);
			if (objectPlaneRow.IsLastChangedNull())
				objectPlaneRow.LastChanged = System.DateTime.Now;
			SetChangedDateTime(objectPlaneRow.LastChanged);
			type = ObjectPlaneProperties.GetObjectType(objectPlaneRow.Type);
			Name = objectPlaneRow.IDText;
			xVal = objectPlaneRow.Xval;
			yVal = objectPlaneRow.Yval;
			zVal = objectPlaneRow.Zval;
			trackBar = objectPlaneRow.TrackBar;
			scalarVar = objectPlaneRow.ScalarVar;
			vectorVar = objectPlaneRow.VectorVar;
			turbineNo = objectPlaneRow.TurbineNo;
			isVisible = objectPlaneRow.IsVisible;
			if (objectPlaneRow.IsHashCodeLastRunNull())
				SetHashCodeLastRun(int.MinValue);
			else
				SetHashCodeLastRun(objectPlaneRow.HashCodeLastRun);
		}

		/// <summary>
		/// True only for a non-empty run of digits such as "42". "-1", "4.2" and "" give false, and
		/// a null value throws from Regex.Match.
		/// </summary>
		public static bool IsInteger(string theValue)
		{
			Regex integerVerifyer = new Regex(@"^\d+$");
			Match integerMatch = integerVerifyer.Match(theValue);
			return integerMatch.Success;
		}
		// Public accessors
		[StatefulProperty]
		[ReadOnly(true)]
		[TypeConverter(typeof(ObjectTypeEnumConverter))]
		[Description("TypeDesc")]
		public ObjectType Type
		{
			get
			{
				return this.type;
			}
			set
			{
				// The type field is not assigned here. The monitor is told of the new type, and a
				// failure there is swallowed so that the changed time is still stamped.
				if (value != this.type)
				{
					try
					{
						if (this.GetModulePropertiesMonitor() != null)
							this.GetModulePropertiesMonitor().ObjectTypeChanged(this, value);
					}
					catch (System.Exception)
					{
						//nothing really serious
					}

					SetChangedDateTime();
				}
			}
		}

		[StatefulProperty]
		[Description("NameDesc")]
		public string Name
		{
			get { return this.idText; }
			set
			{
				// The raw value is compared first, and the normalised one again below, so a name
				// that normalises to the current one changes nothing.
				if (value != this.idText)
				{
					// Spaces and dots become underscores, for example " a.b c " gives "a_b_c". A
					// null value throws here.
					value = value.Trim().Replace(" ", "_");
					value = value.Trim().Replace(".", "_");

					// A name made only of digits is refused with a message and the old name stays.
					// "12" is refused, while "1.2" becomes "1_2" and is accepted.
					if (ObjectPlaneProperties.IsInteger(value))
					{
						ShowUserMessage("Error", "Invalid name: Name can not be a number");
					}
					else if (value != this.idText)
					{
						this.idText = value;
						SetChangedDateTime();
						RaiseObjectChangedEvent();
					}
				}
			}
		}

		[TypeConverter(typeof(CoordinateSystemEnumConverter))]
		[StatefulProperty]
		[Description("ObjectProperties.CoordinateSystem")]
		[DefaultValue(Enums.CoordinateSystemDefinition.CoordinateSystem.Local)]
		public virtual Enums.CoordinateSystemDefinition.CoordinateSystem CoordinateSystem
		{
			get
			{
				return this.coord;
			}
			set
			{
				// A new value is compared but never stored, so coord only changes through the
				// constructors.
				if (value != this.coord)
				{
				}
			}
		}

		[StatefulProperty()]
		[Description("XPosDesc")]
		[DefaultValue(0f)]
		public virtual double XVal
		{
			get
			{
				return this.xVal;
			}
			set
			{
				if (value != this.xVal)
				{
					this.xVal = value;
					SetChangedDateTime();
					RaiseObjectChangedEvent();
				}
			}
		}

		[StatefulProperty()]
		[Description("YPosDesc")]
		[DefaultValue(0f)]
		public virtual double YVal
		{
			get
			{
				return this.yVal;
			}
			set
			{
				if (value != this.yVal)
				{
					this.yVal = value;
					SetChangedDateTime();
					RaiseObjectChangedEvent();
				}
			}
		}

		[StatefulProperty()]
		[Description("TrackBarValue")]
		[DefaultValue(0f)]
		public virtual int TrackBar
		{
			get
			{
				return this.trackBar;
			}
			set
			{
				if (value != this.trackBar)
				{
					this.trackBar = value;
					SetChangedDateTime();
					RaiseObjectChangedEvent();
				}
			}
		}

		[StatefulProperty()]
		[Description("ZPosDesc")]
		[DefaultValue(0f)]
		public virtual double ZVal
		{
			get
			{
				return this.zVal;
			}
			set
			{
				if (value != this.zVal)
				{
					this.zVal = value;
					SetChangedDateTime();
					RaiseObjectChangedEvent();
				}
			}
		}

		[StatefulProperty()]
		[Description("ScalarVarDesc")]
		public string ScalarVar
		{
			get
			{
				return scalarVar;
			}
			set
			{
				if (value != this.scalarVar)
				{
					// Same digits-only rule as Name, but without trimming or replacing.
					if (ObjectPlaneProperties.IsInteger(value))
					{
						ShowUserMessage("Error", "Invalid name: Name can not be a number");
					}
					else
					{
						this.scalarVar = value;
						SetChangedDateTime();
						RaiseObjectChangedEvent();
					}
				}
			}
		}

		[StatefulProperty()]
		[Description("VectorVarDesc")]
		public string VectorVar
		{
			get
			{
				return vectorVar;
			}
			set
			{
				if (value != this.vectorVar)
				{
					if (ObjectPlaneProperties.IsInteger(value))
					{
						ShowUserMessage("Error", "Invalid name: Name can not be a number");
					}
					else
					{
						this.vectorVar = value;
						SetChangedDateTime();
						RaiseObjectChangedEvent();
					}
				}
			}
		}
		[StatefulProperty()]
		[Description("ScalarVarDesc")]
		public string TurbineNo
		{
			get
			{
				return turbineNo;
			}
			set
			{
				if (value != this.turbineNo)
				{
					if (ObjectPlaneProperties.IsInteger(value))
					{
						ShowUserMessage("Error", "Invalid name: Name can not be a number");
					}
					else
					{
						this.turbineNo = value;
						SetChangedDateTime();
						RaiseObjectChangedEvent();
					}
				}
			}
		}


		[StatefulProperty()]
		[Description("ScalarVarDesc")]
		public bool IsVisible
		{
			get
			{
				return isVisible;
			}
			set
			{
				if (value != this.isVisible)
				{
					this.isVisible = value;
					SetChangedDateTime();
					RaiseObjectChangedEvent();
				}
			}
		}

		// Object updating overrides
		protected override void UpdateDataSet(LayoutParameters layoutParameters)
		{
			this.UpdatePlaneDataSet(layoutParameters);
		}

		/// <summary>
		/// Updating the layout parameter data set with module data
		/// </summary>
		/// <param name="layoutParameters"></param>
		private void UpdatePlaneDataSet(LayoutParameters layoutParameters)
		{
			// Adds a new row on every call, so one save per data set. The row is tied to the first
			// Objects row, which must already exist.
			layoutParameters.ObjectPlane.AddObjectPlaneRow(
				this.GetChangedDateTime(),
				ObjectPlaneProperties.GetObjectType(this.type),
				this.Name,
				this.xVal,
				this.yVal,
				this.zVal,
				this.trackBar,
				this.scalarVar,
				this.vectorVar,
				this.turbineNo,
				this.isVisible,
				GetHashCodeLastRun(),
				layoutParameters.Objects[0]);
		}





		/// <summary>
		/// Validates the Coordinate system for the object base on its variables
		/// </summary>
		public void ValidateCoordinateSystem()
		{
			ValidateCoordinateSystem(coord);
		}

		public void ValidateCoordinateSystem(Enums.CoordinateSystemDefinition.CoordinateSystem coordSys)
		{
			// Global coordinates are refused when the terrain is local, because the terrain has no
			// known placement in global coordinates.
			if (coordSys == Enums.CoordinateSystemDefinition.CoordinateSystem.Global &&
				projectProperties.DTMProperties.CoordinateSystem == SystemFrameworks.Enums.CoordinateSystemDefinition.CoordinateSystem.Local)
			{
				string whom = "Object " + Name;
				string msg = whom + ": Terrain coordinates are given in local coordinate system; you can not specify global coordinates for the object because we do not know the position of the terrain in the global coordinates.";
				// Climatology objects get an extra hint that their coordinates are read from the
				// wws file.
				if (type == SystemFrameworks.Enums.ObjectType.Climatology)
					msg = msg + " Please alter the coordinates in the wws file to the local coordinate system!";

				throw new ApplicationException(msg);
			}
		}

		/// <summary>
		/// Convert aninteger variable to the Enums.ObjectType variable
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static Enums.ObjectType GetObjectType(int type)
		{
			// Unknown codes fall back to TerrainCutPlane, so a row with a bad type still loads as
			// a terrain cut plane.
			switch (type)
			{
				case 10:
					return Enums.ObjectType.TerrainCutPlane;
				case 11:
					return Enums.ObjectType.CutPlane;
				case 12:
					return Enums.ObjectType.IsoSurface;
				case 13:
					return Enums.ObjectType.SweptArea;
				default:
					return Enums.ObjectType.TerrainCutPlane;
			}
		}

		/// <summary>
		/// Convert a Enums.ObjectType variable to an integer variable
		/// </summary>
		/// <param name="type"></param>
		/// <returns></returns>
		public static int GetObjectType(SystemFrameworks.Enums.ObjectType type)
		{
			// Inverse of GetObjectType(int) for codes 10 to 13. Codes 4, 5, 8 and the fallback 3
			// do not map back and would load as TerrainCutPlane.
			switch (type)
			{
				case Enums.ObjectType.WECS:
					return 4;
				case Enums.ObjectType.Climatology:
					return 5;
				case Enums.ObjectType.TransferredClimatology:
					return 8;
				case Enums.ObjectType.TerrainCutPlane:
					return 10;
				case Enums.ObjectType.CutPlane:
					return 11;
				case Enums.ObjectType.IsoSurface:
					return 12;
				case Enums.ObjectType.SweptArea:
					return 13;
				default:
					return 3;
			}
		}

		/// <summary>
		/// Create a copy of the given file, in the specific folder (destinationFolder).
		/// </summary>
		/// <param name="fileName">Name and path of the source file</param>
		/// <param name="suffix">The new Suffix</param>
		/// <param name="sourceFolder"></param>
		/// <param name="destinationFolder"></param>
		/// <returns>The new file name (without suffix)</returns>
		public static string CopyObjectFile_ReturnName(string fileName, string suffix, string sourceFolder, string destinationFolder)
		{
			// If fileName contains a path, set the sourceFolder accordingly
			if (fileName.IndexOf(System.IO.Path.DirectorySeparatorChar) > 0)
			{
				if (System.IO.File.Exists(fileName))
				{
					System.IO.FileInfo theFileInfo = new System.IO.FileInfo(fileName);
					sourceFolder = theFileInfo.DirectoryName;
					fileName = theFileInfo.Name;
				}
				else
				{
					throw new System.IO.FileNotFoundException("File not found", fileName);
				}
			}
			else
			{ // Suffix on new fileName
				// Without a path the suffix is added. If the destination already holds that file,
				// it is used as the source, so no copy happens.
				if (!fileName.EndsWith("." + suffix))
					fileName = fileName + "." + suffix;

				if (System.IO.File.Exists(destinationFolder + System.IO.Path.DirectorySeparatorChar + fileName))
					sourceFolder = destinationFolder;
			}
			// source and target path
			string source = sourceFolder + "\\" + fileName;
			// In the path branch fileName keeps its own extension. For "c:\x\a.txt" with suffix
			// "dat", the target becomes "a.txt.dat".
			string target = destinationFolder + "\\" + fileName;

			// Suffix on target path
			if (!target.EndsWith("." + suffix))
				target = target + "." + suffix;

			// Copying file
			if (sourceFolder != null && System.IO.File.Exists(source))
			{
				// Folders are compared without case or surrounding spaces, so copying a file onto
				// itself is skipped. Otherwise an existing target is overwritten.
				if (sourceFolder.ToLower().Trim() != destinationFolder.ToLower().Trim())
				{
					System.IO.File.Copy(source, target, true);
				}
			}
			else
			{
				throw new System.IO.FileNotFoundException("File not found", fileName);
			}

			// Removes only the trailing ".suffix". For example "a.dat.dat" gives "a.dat".
			return fileName.EndsWith("." + suffix) ? fileName.Substring(0, fileName.Length - suffix.Length - 1) : fileName;
		}

		protected void RaiseObjectChangedEvent()
		{
			if (_objectPropertiesChanged != null)
			{
				_objectPropertiesChanged(this, new ObjectPlanePropertiesChanged(this));
			}
		}

		/// <summary>
		/// move this object to new location. The coordinates are in current unit and coordinate systems.
		/// also the last changed flag shall be updated.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void MoveObject(float x, float y)
		{
			// Each setter raises its own change event, so a move in both axes raises up to two
			// events before the programmatic notification.
			XVal = x;
			YVal = y;
			SetChangedDateTime();
			NotifyPropertiesChangedProgramatically();
		}

		internal void Refresh()
		{
		}
	}
}
