/*
 * Keeps the editable state of one layout point (a geometrical object, turbine, climatology or
 * another listed kind) and moves it between a dataset row, the property grid and an export text
 * file. Each constructor sets Parent first and then fills the fields by copying another point,
 * creating a point from the terrain extents, or reading an ObjectPointRow. Noise settings are not
 * held per point: every noise property reads and writes fields on Parent, so all points sharing
 * one collection see the same values. Visualisation names are kept without folder or ".in" suffix
 * and are resolved by copying the file from the program's Visualisation folder into the project's
 * object folder. UpdateDataSet checks the point, writes it back as a new row and then rewrites
 * ExportOwsInfo.txt.
 */
namespace SystemFrameworks.DataObject
{
  #region Using Statements

  using System;
  using System.ComponentModel;
  using System.Drawing.Design;
  using System.IO;

  using Enums;

  using SystemFrameworks.DataSet;
  using SystemFrameworks.Editor;

  using Utils;
  using Events;
  using Interfaces;

  #endregion

  /// <summary>
  /// Handles the properties for the Layout module.
  /// </summary>
  public class ObjectProperties : ModuleProperties
  {
    /// <summary>
    /// Defaults used by the initializers and by the DefaultValue attributes below; the turbine and
    /// climatology rotation speeds differ and are chosen by type.
    /// </summary>
    public const int DEFAULTHUBHEIGHT = 80;
    public const int DEFAULTROTORDIAMETER = 60;
    public const int DEFAULTFACINGDIRECT = 180;
    public const int DEFAULT_WECS_ROTSPEED = 10;
    public const int DEFAULT_CLIMATOLOGY_ROTSPEED = 25;
    public const int DEFAULTNUMBEROFSECTORS = 12;
    public const double DEFAULTNUMBEROFBINS = 50;
    public const double DEFAULTPLANEHEIGHT = 0;
    public const double DEFAULTBACKGROUNDNOISE = 30.0;
    public const double DEFAULTNOISETEMPERATURE = 15.0;
    public const double DEFAULTRELATIVEHUMIDITY = 70.0;
    public const double DEFAULTATTENUATIONCOEFFICIENT = 0.005f;
    public const double DEFAULTNOISEWINDSPEED = 10.0;
    public const double DEFAULTNOISEWINDDIRECTION = 0.0;
    public const int DEFAULTNOISEWINDSPEEDHEIGHT = 30;
    public const double DEFAULTNOISEHEIGHT = 2.0;
    /// <summary>
    /// Besides being defaults, these two positions act as a marker: the from-scratch initializer
    /// treats a Parent noise position equal to both, together with the default wind speed height,
    /// as a noise set-up that was never initialised.
    /// </summary>
    public const double DEFAULTNOISEXPOS = 327362.0;
    public const double DEFAULTNOISEYPOS = 7186191.0;
    public const CoordinateSystemDefinition.CoordinateSystem DEFAULTNOISECOORD = CoordinateSystemDefinition.CoordinateSystem.Global;

    /// <summary>
    /// Keys passed to the Category attributes that group the properties below.
    /// </summary>
    protected const string OBJECT = "ObjectCat";
    protected const string CHARACTERISTICS = "CharacteristicsCat";
    protected const string POSITION = "PositionCat";
    protected const string CLIMATOLOGY = "ClimatologyCat";
    protected const string NOISE = "NoiseCat";
    protected const string TERRAINCOMPLEXITY = "TerrainComplexityCat";

    /// <summary>
    /// The type field is set only by the initializers; the Type setter below does not assign it.
    /// </summary>
    protected ObjectType type;
    protected string idText;
    protected CoordinateSystemDefinition.CoordinateSystem coord;

    /// <summary>
    /// Public fields, so callers that write them directly skip the range warning, the timestamp and
    /// the change event that XPos and YPos apply.
    /// </summary>
    public double xPos;
    public double yPos;

    /// <summary>
    /// zPos starts at the hub height; the row loader also replaces a stored zero Z with the hub
    /// height.
    /// </summary>
    protected double zPos = DEFAULTHUBHEIGHT;
    protected double hubHeight = DEFAULTHUBHEIGHT;
    protected double rotorDiameter = DEFAULTROTORDIAMETER;
    protected int rotationSpeed = DEFAULT_WECS_ROTSPEED;
    protected int facingWindDirection = DEFAULTFACINGDIRECT;
    protected int numberOfSectors = DEFAULTNUMBEROFSECTORS;
    protected double numberOfBins = DEFAULTNUMBEROFBINS;
    protected double planeHeight = DEFAULTPLANEHEIGHT;
    /// <summary>
    /// Name of the visualisation file without folder or ".in" suffix; on save, spaces are stored as
    /// "¤^", and loading turns them back into spaces.
    /// </summary>
    protected string objectFileName;
    protected string idHtml;
    protected bool isVisible;
    /// <summary>
    /// wecsClimFileName is the value saved to the row; climFileName and wecsFileName keep the
    /// per-kind name that the Type setter copies back into it.
    /// </summary>
    protected string wecsClimFileName;
    protected string wecsFileName;
    protected string climFileName;
    protected bool isTwsFile;
    /// <summary>
    /// Exposed only through a getter, so the property grid cannot change it.
    /// </summary>
    protected bool terrainComplexityCalculation = true;

    /// <summary>
    /// Owner of the shared noise settings; every noise property dereferences it, so it must be set
    /// before any of them or SetNoiseVisibilities runs.
    /// </summary>
    protected ObjectsProperties Parent;

    /// <summary>
    /// Raised by RaiseObjectChangedEvent when this object's properties have been changed.
    /// </summary>
    public event EventHandler<ObjectPropertiesChanged> ObjectPropertiesChanged;

    /// <summary>
    /// This value is saved in old databases, in the column 'Xsearch', in the table 'object_point'. New databases do not have this value
    /// anymore.
    /// </summary>
    private int _objectIdInPlugin;


    /// <summary>
    /// Plain accessor pair for the value loaded from the row column described above.
    /// </summary>
    public void SetObjectIdInPlugin(int val)
    {
      _objectIdInPlugin = val;
    }

    public int GetObjectIdInPlugin()
    {
      return _objectIdInPlugin;
    }


    #region Constructors

    /// <summary>
    /// Constructor for creating a new layout point
    /// </summary>
    /// <param name="propCollection">This object must have a reference to its parent, i.e. the ObjectsProperty object.</param>
    public ObjectProperties(ObjectsProperties propCollection)
    {
      // Only Parent is set here; the other fields keep their initializers, and projectProperties
      // stays unset, so file validation and position checks need it assigned before use.
      Parent = propCollection;
      // Reads EnableNoise, which goes through Parent, so this call must stay after the assignment
      // above.
      SetNoiseVisibilities(EnableNoise);
    }

    /// <summary>
    /// Constructor for creating a layout point that is a copy of another layout point, i.e. the copy constructor
    /// </summary>
    /// <param name="o">Object to copy from</param>
    /// <param name="name">Name of new object</param>
    /// <param name="type">Type of new object; can be the same as the existing.</param>
    /// <param name="propCollection">This object must have a reference to its parent, i.e. the ObjectsProperty object.</param>
    public ObjectProperties(ObjectProperties o, string name, ObjectType type, ObjectsProperties propCollection)
    {
      Parent = propCollection;
      // A copy keeps the source's position, coordinate system and hash code; a changed type gets
      // the new type's default visualisation, while the same type keeps and validates the source's
      // file; the rotation speed is reset to the new type's default.
      InitializeComponent(o, name, type);
      SetChangedDateTime(DateTime.Now);
      SetNoiseVisibilities(EnableNoise);
    }

    /// <summary>
    /// Constructor for creating a new point from scratch.
    /// </summary>
    /// <param name="projectProperties"></param>
    /// <param name="modulePropertiesMonitor"></param>
    /// <param name="name"></param>
    /// <param name="type"></param>
    public ObjectProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name, ObjectType type)
    {
      // Set before InitializeComponent because that overload reads and writes the noise position
      // on Parent when it adds the first climatology or turbine point.
      Parent = modulePropertiesMonitor;
      // Centres the point in the terrain range: with XMinMax 0 to 1001, xPos = 1001 - ceil(500.5)
      // = 500; Z starts at 0, and the hash code starts at int.MinValue.
      InitializeComponent(projectProperties, modulePropertiesMonitor, name, type);

      SetNoiseVisibilities(EnableNoise);
    }

    /// <summary>
    /// Constructor for creating a new point from a DataRow
    /// </summary>
    /// <param name="projectProperties"></param>
    /// <param name="modulePropertiesMonitor"></param>
    /// <param name="objectPointRow"></param>
    /// <param name="lastSaved"></param>
    /// <param name="istws">Indicates whether the WECS/climatology file is a time-series file.</param>
    public ObjectProperties(
      ProjectProperties projectProperties,
      ObjectsProperties modulePropertiesMonitor,
      LayoutParameters.ObjectPointRow objectPointRow,
      DateTime lastSaved,
      bool istws)
    {
      Parent = modulePropertiesMonitor;
      // Reads the row: a null LastChanged is filled with the current time, stored zero Z becomes
      // the hub height, a missing or non-positive rotation speed becomes the turbine default, and
      // null sector, bin, rotor, direction or TWS columns take defaults and set the hash code to
      // the upgrade value.
      InitializeComponent(projectProperties, modulePropertiesMonitor, objectPointRow, lastSaved, istws);
      SetNoiseVisibilities(EnableNoise);
    }

    #endregion Constructors

    #region Methods

    #region InitializeComponent overloads

    /// <summary>
    /// Method for initializing a new object if it is a copy of an existing one
    /// </summary>
    /// <param name="o">The existing object that the new object is going to be a copy of</param>
    /// <param name="name">Name of the new object</param>
    /// <param name="objType">Type of new object; can be the same as the existing.</param>
    protected void InitializeComponent(ObjectProperties o, string name, ObjectType objType)
    {
      bool isDifferentType = (o.Type != objType);

      projectProperties = o.projectProperties;
      SetModulePropertiesMonitor(o.GetModulePropertiesMonitor());
      SetSavedDateTime(DateTime.Now.AddDays(-1));
      SetChangedDateTime(DateTime.Now);

      type = objType;
      Name = name;
      coord = o.CoordinateSystem;
      xPos = o.XPos;
      yPos = o.YPos;
      zPos = o.zPos;

      if (isDifferentType)
      {
        SetDefaultObjectFileName(objType);
      }
      else
      {
        objectFileName = o.Visualisation;
        ValidateObjectFile();
      }

      idHtml = name;
      isVisible = o.Visible;

      wecsClimFileName = o.wecsClimFileName;
      if (objType == ObjectType.Climatology || objType == ObjectType.TransferredClimatology)
      {
        climFileName = wecsClimFileName;
        wecsFileName = "";
      }
      else if (objType == ObjectType.WECS)
      {
        climFileName = "";
        wecsFileName = wecsClimFileName;
      }

      hubHeight = o.hubHeight;
      rotorDiameter = o.rotorDiameter;
      rotationSpeed = (objType == ObjectType.WECS) ? DEFAULT_WECS_ROTSPEED : DEFAULT_CLIMATOLOGY_ROTSPEED;
      facingWindDirection = o.facingWindDirection;
      numberOfSectors = o.numberOfSectors;
      numberOfBins = o.numberOfBins;
      isTwsFile = o.isTwsFile;
      SetUserNotifier(o.GetUserNotifier());
      SetHashCodeLastRun(o.GetHashCodeLastRun());
    }

    /// <summary>
    /// Method for initializing a new object (from scratch)
    /// </summary>
    /// <param name="name">Name of the new object</param>
    /// <param name="objType">Type of new object</param>
    protected void InitializeComponent(
      ProjectProperties projectProps,
      IModulePropertiesMonitor modulePropertiesMonitor,
      string name,
      ObjectType objType)
    {
      projectProperties = projectProps;
      SetModulePropertiesMonitor(modulePropertiesMonitor);
      SetSavedDateTime(DateTime.Now.AddDays(-1));
      SetChangedDateTime(DateTime.Now);

      type = objType;
      Name = name;
      coord = projectProps.DTMProperties.CoordinateSystem;
      xPos = projectProps.DTMProperties.XMinMax.Max - Math.Ceiling((projectProps.DTMProperties.XMinMax.Max - projectProps.DTMProperties.XMinMax.Min) / 2);
      yPos = projectProps.DTMProperties.YMinMax.Max - Math.Ceiling((projectProps.DTMProperties.YMinMax.Max - projectProps.DTMProperties.YMinMax.Min) / 2);
      zPos = 0;
      objectFileName = "";
      SetDefaultObjectFileName(objType);
      idHtml = "";
      isVisible = true; // always visible when created

      wecsClimFileName = "";
      wecsFileName = "";
      climFileName = "";

      hubHeight = DEFAULTHUBHEIGHT;
      rotorDiameter = DEFAULTROTORDIAMETER;
      rotationSpeed = (objType == ObjectType.WECS) ? DEFAULT_WECS_ROTSPEED : DEFAULT_CLIMATOLOGY_ROTSPEED;
      facingWindDirection = DEFAULTFACINGDIRECT;
      numberOfSectors = DEFAULTNUMBEROFSECTORS;
      numberOfBins = DEFAULTNUMBEROFBINS;
      isTwsFile = false; // until we re-select (or create) different clim or wecs file

      if (objType == ObjectType.Climatology)
      {
        // if we are adding the first climatology point, then initialize the noise set-up in Layout                        
        if (NoiseXPos == DEFAULTNOISEXPOS && NoiseYPos == DEFAULTNOISEYPOS && NoiseWindSpeedHeight == DEFAULTNOISEWINDSPEEDHEIGHT)
        {
          NoiseXPos = CoordSysUtility.CalculateMiddleXRange(projectProperties.DTMProperties.CoordinateSystem, projectProperties.DTMProperties);
          NoiseYPos = CoordSysUtility.CalculateMiddleYRange(projectProperties.DTMProperties.CoordinateSystem, projectProperties.DTMProperties);
          NoiseHeight = DEFAULTNOISEHEIGHT;
          NoiseWindSpeedHeight = DEFAULTNOISEWINDSPEEDHEIGHT;
          NoiseCoordinateSystem = coord;
        }
      }
      else if (objType == ObjectType.WECS)
      {
        // if we are adding the first WECS point, then initialize the noise set-up in Layout                        
        if (NoiseXPos == DEFAULTNOISEXPOS && NoiseYPos == DEFAULTNOISEYPOS && NoiseWindSpeedHeight == DEFAULTNOISEWINDSPEEDHEIGHT)
        {
          NoiseXPos = CoordSysUtility.CalculateMiddleXRange(projectProperties.DTMProperties.CoordinateSystem, projectProperties.DTMProperties);
          NoiseYPos = CoordSysUtility.CalculateMiddleYRange(projectProperties.DTMProperties.CoordinateSystem, projectProperties.DTMProperties);
          NoiseHeight = DEFAULTNOISEHEIGHT;
          NoiseCoordinateSystem = coord;
        }
      }

      SetHashCodeLastRun(int.MinValue);
    }

    /// <summary>
    /// Method for initializing a new object from data (e.g. represented by a DataRow)
    /// </summary>
    /// <param name="objectPointRow">DataRow from which the object properties are read from</param>
    /// <param name="lastSaved">When the last save was made</param>
    /// <param name="istws">Indicate whether the WECS/climatology turbine is a time-series file.</param>
    protected void InitializeComponent(ProjectProperties projectProps, IModulePropertiesMonitor modulePropertiesMonitor, LayoutParameters.ObjectPointRow objectPointRow, DateTime lastSaved, bool istws)
    {
      projectProperties = projectProps;
      SetModulePropertiesMonitor(modulePropertiesMonitor);
      SetSavedDateTime(lastSaved);
      if (objectPointRow.IsLastChangedNull())
        objectPointRow.LastChanged = DateTime.Now;

      SetChangedDateTime(objectPointRow.LastChanged);

      type = GetObjectType(objectPointRow.Type);
      Name = objectPointRow.IDText;
      coord = CoordinateSystemDefinition.GetCoordinateSystem(objectPointRow.Coord);
      xPos = objectPointRow.Xpos;
      yPos = objectPointRow.Ypos;
      zPos = objectPointRow.Zpos;
      objectFileName = objectPointRow.ObjectFileName.Replace("¤^", " ");      
      ValidateObjectFile(); // don't move this call further down or further up!
      idHtml = objectPointRow.IDHtml;
      isVisible = objectPointRow.IsVisible;

      wecsClimFileName = objectPointRow.WecsClimFileName;
      if (type == ObjectType.Climatology || type == ObjectType.TransferredClimatology)
      {
        climFileName = wecsClimFileName;
        wecsFileName = "";
      }
      else if (type == ObjectType.WECS)
      {
        climFileName = "";
        wecsFileName = wecsClimFileName;
      }

      hubHeight = objectPointRow.IsHubHeightNull() ? DEFAULTHUBHEIGHT : objectPointRow.HubHeight;
      zPos = (zPos == 0.0) ? hubHeight : objectPointRow.Zpos;
      if (objectPointRow.IsRotorDiameterNull())
      {
        SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
        rotorDiameter = DEFAULTROTORDIAMETER;
      }
      else
        rotorDiameter = objectPointRow.RotorDiameter;

      if (objectPointRow.IsFacingWindDirectionNull())
      {
        SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
        facingWindDirection = DEFAULTFACINGDIRECT;
      }
      else
        facingWindDirection = objectPointRow.FacingWindDirection;

      if (objectPointRow.IsRotationSpeedNull() || objectPointRow.RotationSpeed <= 0)
        rotationSpeed = DEFAULT_WECS_ROTSPEED;
      else
        rotationSpeed = objectPointRow.RotationSpeed;

      if (objectPointRow.IsNumberofSectorsNull())
      {
        SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
        numberOfSectors = DEFAULTNUMBEROFSECTORS;
      }
      else
        numberOfSectors = objectPointRow.NumberofSectors;

      if (objectPointRow.IsNumberofBinsNull())
      {
        SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
        numberOfBins = DEFAULTNUMBEROFBINS;
      }
      else
        numberOfBins = objectPointRow.NumberofBins;

      if (objectPointRow.IsIsTwsFileNull())
      {
        SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
        isTwsFile = false;
      }
      else
       isTwsFile = objectPointRow.IsTwsFile;

      if (objectPointRow.IsHashCodeLastRunNull())
        SetHashCodeLastRun(int.MinValue);
      else
        SetHashCodeLastRun(objectPointRow.HashCodeLastRun);
    }

    #endregion InitializeComponent overloads


    /// <summary>
    /// Validates the obejctFileName variable, i.e. check that there is a file with this file name in the 
    /// EvbeRen pgm folder; if not use the default file name.
    /// </summary>
    private void ValidateObjectFile()
    {

      // Source folder for default visualisation files shipped with the program; the next line is
      // the project folder the file must end up in.
      string visFolderForProgram = EvbeRenEnvironment.Value.ObjectsFolder + @"\" + "Visualisation";
      string visFolderForProject = projectProperties.LayoutFolder + @"\" + "object";
      string fileName = objectFileName;

      // Copying happens only when a name is set and the project's object folder lacks "<name>.in".
      // An empty or blank name is left as it is. A failed copy falls back to the type's default
      // name, and SetDefaultObjectFileName calls back into this method to validate that default in
      // turn, unless the name was already the default.
      if (fileName.Trim() != "" && !File.Exists(visFolderForProject + @"\" + fileName + ".in"))
      {
        // The catch blocks report the name as it was before this try, because the assignment below
        // never completes when the copy throws.
        try
        {
          // The copy call adds the ".in" suffix when it is missing and skips copying when the file
          // already sits in the project folder.
          fileName = CopyObjectFile_ReturnName(fileName, "in", visFolderForProgram, visFolderForProject);
        }
        catch (System.IO.FileNotFoundException)
        {
          // Reaching here means the name was found neither in the project folder nor in the
          // program folder, or a full path named a file that is missing.
          ShowUserMessage("Info", "Did not find the visualization file " + fileName + " specified for the object " + Name + "; using the default value in stead");
          SetDefaultObjectFileName(Type);
        }
        catch (Exception)
        {
          // Any other failure, such as an I/O or access error during File.Copy, is reported as an
          // error and also falls back to the default.
          ShowUserMessage("Error", "Error occurred when copying the visualization file " + fileName + " for the object " + Name + "; using the default value in stead");
          SetDefaultObjectFileName(Type);
        }
      }
      // else: the normal situation where we don't have to copy any file!
    }

    #endregion Methods

    #region Properties

    #region Type

    /// <summary>
    /// ReadOnly(true) keeps the property grid from editing it, so only code can change the type
    /// through this setter.
    /// </summary>
    [StatefulProperty]
    [ReadOnly(true)]
    [TypeConverter(typeof(ObjectTypeEnumConverter))]
    [Description("TypeDesc")]
    [Category(OBJECT)]
    public ObjectType Type
    {
      get
      {
        return type;
      }
      set
      {
        if (value != type)
        {
          // Switching type replaces any custom visualisation with the new type's default, which
          // may copy that default into the project folder.
          SetDefaultObjectFileName(value);

          // Climatology kinds take the stored climatology name and turbines the stored turbine
          // name; every other type clears the saved file name.
          switch (value)
          {
            case ObjectType.Climatology:
              wecsClimFileName = climFileName;
              break;
            case ObjectType.WECS:
              wecsClimFileName = wecsFileName;
              break;
            case ObjectType.TransferredClimatology:
              wecsClimFileName = climFileName;
              break;
            default:
              wecsClimFileName = "";
              break;
          }

          // A monitor exception is swallowed so the check and the timestamp below still run.
          try
          {
            // If we don't have an IModulePropertiesMonitor then we don't react on
            // the change of the type.
            if (GetModulePropertiesMonitor() != null)
              GetModulePropertiesMonitor().ObjectTypeChanged(this, value);
          }
          catch (Exception)
          {
          }

          // Reads the type field as it stands at this point, not the value passed in.
          if (type == ObjectType.Climatology || type == ObjectType.TransferredClimatology)
          {
            ValidateClimatologiesAndResultsModule();
          }

          // Runs only when the value differed, so setting the same type leaves the timestamp
          // untouched.
          SetChangedDateTime();
        }
      }
    }

    #endregion Type


    #region Name

    [StatefulProperty]
    [Description("NameDesc")]
    [Category(OBJECT)]
    public string Name
    {
      get
      {
        return idText;
      }
      set
      {
        if (value != idText)
        {
          // Spaces and dots become underscores after trimming. A name that parses as a number is
          // rejected with a message and the old name is kept. A null value fails on Trim before
          // the try block. A name that normalises to the current one changes nothing.
          value = value.Trim().Replace(" ", "_");
          // Example: "  Tower 1.2 " becomes "Tower_1_2"; "12.5" becomes "12_5", which does not
          // parse as a number and is therefore accepted, while "42" is rejected.
          value = value.Trim().Replace(".", "_");
          // Normalising can yield the current name, e.g. "Mast 1" when the name is already
          // "Mast_1"; returning here avoids a timestamp and event for no change.
          if (value == idText)
            return;
          try
          {
            double parsed;
            // Parsing follows the current culture, so what counts as a number depends on the
            // user's settings.
            bool isNumber = double.TryParse(value, out parsed);

            if (isNumber)
            {
              ShowUserMessage("Error", "Invalid name: Name can not be a number");
              return;
            }
          }
          catch
          {   
          }

          // The name is stored before the event fires so listeners read the new value.
          idText = value;
          SetChangedDateTime();
          RaiseObjectChangedEvent();
        }
      }
    }

    #endregion


    #region Visible

    /// <summary>
    /// Hiding the last visible climatology can break a results setting, so hiding triggers the
    /// check below.
    /// </summary>
    [StatefulProperty]
    [Description("VisibleDesc")]
    [Category(OBJECT)]
    [DefaultValue(true)]
    public bool Visible
    {
      get
      {
        return isVisible;
      }
      set
      {
        if (value != isVisible)
        {
          isVisible = value;
          SetChangedDateTime();
          RaiseObjectChangedEvent();
        }

        // Runs whenever the value is false, including repeated sets of false that changed nothing.
        if (isVisible == false)
        {
          ValidateClimatologiesAndResultsModule();
        }
      }
    }

    #endregion


    #region Visualisation

    /// <summary>
    /// The name comes from a file editor; the setter reduces it to a bare name and copies the file
    /// before storing it.
    /// </summary>
    [StatefulProperty]
    [Description("VisualisationDesc")]
    [Category(OBJECT)]
    [Editor(typeof(VisualizationFileNameEditor), typeof(UITypeEditor))]
    public string Visualisation
    {
      get
      {
        return objectFileName;
      }
      set
      {
        if (value != objectFileName)
        {
          // A null value is ignored and the current name is kept.
          if (value != null)
          {
            // The copy call sees only this reduced name; it looks first in the project's object
            // folder and then in the program's Visualisation folder.
            string valueTmp = ModuleProperties.GetFileNameNoFolderOrSuffix(value);
            try
            {
              valueTmp = CopyObjectFile_ReturnName(valueTmp, "in", EvbeRenEnvironment.Value.ObjectsFolder + @"\" + "Visualisation", projectProperties.LayoutFolder + @"\" + "object");
            }
            catch (FileNotFoundException)
            {
              // On any copy failure the setter returns early, so the previous name stays in
              // effect.
              ShowUserMessage("Error", "The file was not found.");
              return;
            }
            catch (Exception e)
            {
              ShowUserMessage("Error", "Error occurred when trying to copy the file; " + e.Message);
              return;
            }

            objectFileName = valueTmp;
            // No change event is raised here, unlike the position and name setters.
            SetChangedDateTime(); // it is the visualization, not necessarily the object definition(data) that has changed
          }
        }
      }
    }

    #endregion Visualisation

    #region X and Y positions

    /// <summary>
    /// Changing the system converts the stored X and Y rather than reinterpreting them; see
    /// TranslateCoordinates.
    /// </summary>
    [TypeConverter(typeof(CoordinateSystemEnumConverter))]
    [StatefulProperty]
    [Description("ObjectProperties.CoordinateSystem")]
    [Category(POSITION)]
    [DefaultValue(CoordinateSystemDefinition.CoordinateSystem.Local)]
    public virtual CoordinateSystemDefinition.CoordinateSystem CoordinateSystem
    {
      get
      {
        return coord;
      }
      set
      {
        // TranslateCoordinates assigns coord itself, and leaves it unchanged when validation
        // fails.
        if (value != coord)
        {
          TranslateCoordinates(value);
        }
      }
    }

    /// <summary>
    /// Out-of-range values only produce a warning and are still stored.
    /// </summary>
    [StatefulProperty]
    [Description("XPosDesc")]
    [Category(POSITION)]
    [DefaultValue(0.0f)]
    public virtual double XPos
    {
      get
      {
        return xPos;
      }
      set
      {
        if (value != xPos)
        {
          // Example: terrain XMinMax 1000 to 2000 in global coordinates and a local value of 1500
          // checks against 0 to 1000 and warns, but 1500 is still kept.
          IsXPosValid(value, coord);

          xPos = value;
          SetChangedDateTime();
          RaiseObjectChangedEvent();
        }
      }
    }

    [StatefulProperty]
    [Description("YPosDesc")]
    [Category(POSITION)]
    [DefaultValue(0.0f)]
    public virtual double YPos
    {
      get
      {
        return yPos;
      }
      set
      {
        if (value != yPos)
        {
          IsYPosValid(value, coord);

          yPos = value;
          SetChangedDateTime();
          RaiseObjectChangedEvent();
        }
      }
    }

    #endregion X and Y positions

    #region Noise


    /// <summary>
    /// Shared through Parent, so changing it here changes the mode for every point; other points
    /// update their visibilities only when Refresh runs.
    /// </summary>
    [TypeConverter(typeof(NoiseCalculationEnumConverter))]
    [StatefulProperty]
    [Description("EnableNoiseDesc")]
    [Category(NOISE)]
    [DefaultValue(NoiseCalculationEnum.Disregard)]
    public virtual NoiseCalculationEnum EnableNoise
    {
      get
      {
        return Parent.enableNoise;
      }
      set
      {
        if (value != Parent.enableNoise)
        {
          Parent.enableNoise = value;
          SetChangedDateTime();
          // Visibilities depend on the mode, so they are recalculated before the grid is told to
          // refresh.
          SetNoiseVisibilities(value);
          // Uses the programmatic notification rather than RaiseObjectChangedEvent, since the set
          // of visible properties changed.
          NotifyPropertiesChangedProgramatically();
        }
      }
    }

    /// <summary>
    /// No range check is applied; SetNoiseVisibilities hides this property for every mode.
    /// </summary>
    [StatefulProperty]
    [Description("NoiseTemperatureDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTNOISETEMPERATURE)]
    public virtual double NoiseTemperature
    {
      get
      {
        return Parent.temperature;
      }
      set
      {
        if (value != Parent.temperature)
        {
          Parent.temperature = value;
          SetChangedDateTime();
          RaiseObjectChangedEvent();
        }
      }
    }

    /// <summary>
    /// Values outside 0 to 100 leave the shared value unchanged and only show a warning; the same
    /// pattern holds for the noise setters that follow.
    /// </summary>
    [StatefulProperty]
    [Description("RelativeHumidityDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTRELATIVEHUMIDITY)]
    public virtual double RelativeHumidity
    {
      get
      {
        return Parent.relativeHumidity;
      }
      set
      {
        if (value != Parent.relativeHumidity)
        {
          if (value >= 0.0 && value <= 100.0)
          {
            Parent.relativeHumidity = value;
            SetChangedDateTime();
            RaiseObjectChangedEvent();
          }
          else
          {
            ShowUserMessage("Warning", "Relative humidity must be between 0 and 100 - inclusive.");
          }
        }
      }
    }

    /// <summary>
    /// Zero is allowed; only negative values are refused.
    /// </summary>
    [StatefulProperty]
    [Description("AttenuationCoefficientDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTATTENUATIONCOEFFICIENT)]
    public virtual double AttenuationCoefficient
    {
      get
      {
        return Parent.attenuationCoefficient;
      }
      set
      {
        if (value != Parent.attenuationCoefficient)
        {
          if (value >= 0.0)
          {
            Parent.attenuationCoefficient = value;
            SetChangedDateTime();
            RaiseObjectChangedEvent();
          }
          else
          {
            ShowUserMessage("Warning", "Attenuation coefficient cannot be negative.");
          }
        }
      }
    }


    [StatefulProperty]
    [Description("NoiseWindSpeedDesc")]
    [Category(NOISE)]
    [DefaultValue(10f)]
    public virtual double NoiseWindSpeed
    {
      get
      {
        return Parent.noiseWindSpeed;
      }
      set
      {
        if (value != Parent.noiseWindSpeed)
        {
          if (value >= 0.0)
          {
            Parent.noiseWindSpeed = value;
            SetChangedDateTime();
            RaiseObjectChangedEvent();
          }
          else
          {
            ShowUserMessage("Warning", "Wind speed must be above or equal to 0.0.");
          }
        }
      }
    }

    /// <summary>
    /// The range is half-open: 0 is accepted, 360 is refused, so callers must wrap 360 to 0
    /// themselves.
    /// </summary>
    [StatefulProperty]
    [Description("NoiseWindDirectionDesc")]
    [Category(NOISE)]
    [DefaultValue(0f)]
    public virtual double NoiseWindDirection
    {
      get
      {
        return Parent.noiseWindDirection;
      }
      set
      {
        if (value != Parent.noiseWindDirection)
        {
          if (value >= 0.0 && value < 360.0)
          {
            Parent.noiseWindDirection = value;
            SetChangedDateTime();
            RaiseObjectChangedEvent();
          }
          else
          {
            ShowUserMessage("Warning", "Wind direction must be in the range [0;360>");
          }
        }
      }
    }

    /// <summary>
    /// The noise position has its own coordinate system on Parent, separate from this point's
    /// coord.
    /// </summary>
    [TypeConverter(typeof(CoordinateSystemEnumConverter))]
    [StatefulProperty]
    [Description("NoiseCoordinateSystemDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTNOISECOORD)]
    public virtual CoordinateSystemDefinition.CoordinateSystem NoiseCoordinateSystem
    {
      get
      {
        return Parent.noiseCoord;
      }
      set
      {
        if (value != Parent.noiseCoord)
        {
          TranslateNoiseCoordinates(value);
        }
      }
    }

    [StatefulProperty]
    [Description("NoiseXPosDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTNOISEXPOS)]
    public virtual double NoiseXPos
    {
      get
      {
        return Parent.noiseXPos;
      }
      set
      {
        if (value != Parent.noiseXPos)
        {
          // Checked against the noise coordinate system, not the point's own.
          IsXPosValid(value, Parent.noiseCoord);

          Parent.noiseXPos = value;
          SetChangedDateTime();
          RaiseObjectChangedEvent();
        }
      }
    }

    [StatefulProperty]
    [Description("NoiseYPosDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTNOISEYPOS)]
    public virtual double NoiseYPos
    {
      get
      {
        return Parent.noiseYPos;
      }
      set
      {
        if (value != Parent.noiseYPos)
        {
          IsYPosValid(value, Parent.noiseCoord);

          Parent.noiseYPos = value;
          SetChangedDateTime();
          RaiseObjectChangedEvent();
        }
      }
    }

    /// <summary>
    /// Its equality with the default is one part of the marker test used when the first climatology
    /// or turbine point is created.
    /// </summary>
    [StatefulProperty]
    [Description("NoiseWindSpeedHeightDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTNOISEWINDSPEEDHEIGHT)]
    public virtual int NoiseWindSpeedHeight
    {
      get
      {
        return Parent.noiseWindSpeedHeight;
      }
      set
      {
        if (value != Parent.noiseWindSpeedHeight)
        {
          if (value >= 0)
          {
            Parent.noiseWindSpeedHeight = value;
            SetChangedDateTime();
            RaiseObjectChangedEvent();
          }
          else
          {
            ShowUserMessage("Warning", "Wind speed height must be above or equal to 0.");
          }
        }
      }
    }

    /// <summary>
    /// Example: 0.5 is refused, 1.0 and above are accepted, and float.MinValue passes so an empty
    /// value can be stored.
    /// </summary>
    [StatefulProperty]
    [Description("NoiseHeightDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTNOISEHEIGHT)]
    public double NoiseHeight
    {
      get
      {
        return Parent.noiseHeight;
      }
      set
      {
        if (value != Parent.noiseHeight)
        {
          // float.MinValue is accepted as an empty value
          if (value >= 1.0 || value == float.MinValue)
          {
            Parent.noiseHeight = value;
            SetChangedDateTime();
            RaiseObjectChangedEvent();
          }
          else
          {
            ShowUserMessage("Warning", "Wind speed height must be above or equal to 1.");
          }
        }
      }
    }


    /// <summary>
    /// Zero is accepted; only negative values are refused.
    /// </summary>
    [StatefulProperty]
    [Description("BackgroundNoiseDesc")]
    [Category(NOISE)]
    [DefaultValue(DEFAULTBACKGROUNDNOISE)]
    public virtual double BackgroundNoise
    {
      get
      {
        return Parent.backgroundNoise;
      }
      set
      {
        if (value != Parent.backgroundNoise)
        {
          if (value >= 0.0)
          {
            Parent.backgroundNoise = value;
            SetChangedDateTime();
            RaiseObjectChangedEvent();
          }
          else
          {
            ShowUserMessage("Warning", "Background noise must be zero or a positive number.");
          }
        }
      }
    }

    #endregion Noise

    #region TerrainComplexity

    /// <summary>
    /// Read-only here; the value comes from the field initializer unless a subclass changes the
    /// field.
    /// </summary>
    [StatefulProperty]
    [Description("TerrainComplexityCalculationDesc")]
    [Category(TERRAINCOMPLEXITY)]
    [DefaultValue(true)]
    public virtual bool TerrainComplexityCalculation
    {
      get
      {
        return terrainComplexityCalculation;
      }
    }

    #endregion TerrainComplexity

    /// <summary>
    /// Maps each listed type to a default visualisation name without folder or suffix; both
    /// climatology kinds share one default.
    /// </summary>
    protected void SetDefaultObjectFileName(ObjectType objType)
    {
      string previousObjectFileName = objectFileName;
      switch (objType)
      {
        case ObjectType.Climatology:
          objectFileName = "climatology_80";
          break;
        case ObjectType.Geometrical:
          objectFileName = "box_scale";
          break;
        case ObjectType.WECS:
          objectFileName = "turbine_80";
          break;
        case ObjectType.TransferredClimatology:
          objectFileName = "climatology_80";
          break;
        default:
          // don't throw exception here; sometimes the type is being changed by Geometrical to Geometrical for a new object
          break;
      }

      // This validates the default just chosen, so it may copy it into the project folder. A name
      // left unchanged (no default for the type, or the default itself just failed validation) is
      // not validated again, so a missing default does not loop back here. ValidateObjectFile
      // reads projectProperties, so it must be set before any call here.
      if (objectFileName != previousObjectFileName)
        ValidateObjectFile();
    }

    /// <summary>
    /// Entry point called by the base class to write this point into the layout dataset.
    /// </summary>
    protected override void UpdateDataSet(LayoutParameters layoutParameters)
    {
      UpdateObjectDataSet(layoutParameters);
    }

    /// <summary>
    /// All checks run before AddObjectPointRow, so a failing point throws without leaving a partial
    /// row behind.
    /// </summary>
    private void UpdateObjectDataSet(LayoutParameters layoutParameters)
    {
      if (layoutParameters == null)
      {
        throw new ArgumentNullException("layoutParameters", "Project parameters dataset may not be null!");
      }

      // A missing file name is an error only for climatology, transferred climatology and turbine
      // points; other types may save without one.
      if (wecsClimFileName == null || wecsClimFileName.Trim().Length == 0)
      {
        if (type == ObjectType.Climatology)
          throw new ApplicationException("Objects contains a climatology '" + Name + "' with no climatology file specified!");
        else if (type == ObjectType.TransferredClimatology)
          throw new ApplicationException("Objects contains a transferred climatology '" + Name + "' with no climatology file specified!");
        else if (type == ObjectType.WECS)
          throw new ApplicationException("Objects contains a turbine '" + Name + "' with no power curve file specified!");
      }

      // The saved HTML id is always the current name, whatever was loaded.
      idHtml = idText;

      // An empty visualisation name is saved as "none" and also kept in the field.
      if (objectFileName.Trim().Length == 0)
      {
        objectFileName = "none";
      }

      // At least here we validate that we dont export a WECS without the two values for cluster computing
      if (type == ObjectType.WECS)
      {
        // Hub height and rotor diameter must be positive only for turbines; other types may save
        // zero or negative values.
        if (hubHeight <= 0)
          throw new ApplicationException(((string)Resource.Get()["Objects.InvalidHubHeightOnSave"]).Replace("@turbineid@", Name));
        if (rotorDiameter <= 0)
          throw new ApplicationException(((string)Resource.Get()["Objects.InvalidRotorDiameterOnSave"]).Replace("@turbineid@", Name));
      }

      // Rotation speed must be positive for every type, with a resource message that has its own
      // placeholder.
      if (rotationSpeed <= 0)
        throw new ApplicationException(((string)Resource.Get()["Objects.InvalidRotSpeedOnSave"]).Replace("@objectID@", Name));

      // The row links to the first Objects row, so at least one must exist; the visible flag fills
      // two columns, and spaces in the file name are encoded, e.g. "my box" becomes "my¤^box".
      layoutParameters.ObjectPoint.AddObjectPointRow(
        GetChangedDateTime(),
        GetObjectType(type),
        Name,
        CoordinateSystemDefinition.GetCoordinateSystem(coord),
        xPos,
        yPos,
        zPos,
        objectFileName.Replace(" ", "¤^"),
        idHtml,
        isVisible,
        isVisible,
        wecsClimFileName,
        "",
        hubHeight,
        rotorDiameter,
        rotationSpeed,
        facingWindDirection,
        numberOfSectors,
        numberOfBins,
        planeHeight, // This is just set in code and never changed.
        isTwsFile,
        GetHashCodeLastRun(),
        layoutParameters.Objects[0]);

      // Adding info to the file 'ExportOwsInfo.txt' that contains all the info used for the export and some more
      GetExportOwsInfo(layoutParameters);
    }

    /// <summary>
    /// Warns only when this point is a climatology kind, no active climatology point remains, and
    /// the results module normalises to a reference object; nothing is changed.
    /// </summary>
    public void ValidateClimatologiesAndResultsModule()
    {
      if ((type == ObjectType.Climatology || type == ObjectType.TransferredClimatology) && !projectProperties.ObjectsProperties.HasActiveClimatologyPoint() && projectProperties.ResultsProperties.IsNormalisingReferenceObject())
      {
        ShowUserMessage("Warning", "You no longer have a visible climatology object, but your Results module is specifying that one of the variables should normalise with respect to a reference point (i.e. a climatology object).\n\nYou must either update the Results module so that no results variables normalise with respect to a reference point, or you must define a visible climatology object again!");
      }
    }

    public void ValidateCoordinateSystem()
    {
      ValidateCoordinateSystem(coord);
    }

    /// <summary>
    /// Validate that the coordinate system is the same as defined by WS_dtm => validated.
    /// </summary>
    /// <param name="coordSys">The system to be validated</param>
    public void ValidateCoordinateSystem(CoordinateSystemDefinition.CoordinateSystem coordSys)
    {
      // Only global object coordinates on local terrain are refused; every other pairing passes.
      if (coordSys == CoordinateSystemDefinition.CoordinateSystem.Global && projectProperties.DTMProperties.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Local)
      {
        string errmsg = "Object " + Name + ": Terrain coordinates are given in local coordinate system; you can not specify global coordinates for the object because we do not know the position of the terrain in the global coordinates.";
        if (type == ObjectType.Climatology)
          errmsg += " Please alter the coordinates in the wws file to the local coordinate system!";
        throw new ApplicationException(errmsg);
      }
    }

    /// <summary>
    /// Converts X and Y between global and local by the terrain's minimum; a validation failure
    /// shows the error and leaves position and system unchanged.
    /// </summary>
    public void TranslateCoordinates(CoordinateSystemDefinition.CoordinateSystem coordSys)
    {
      try
      {
        ValidateCoordinateSystem(coordSys);
      }
      catch (Exception e)
      {
        ShowUserMessage("Error", e.Message);
        return;
      }

      FileParserDtmLog.DtmLogData logData;
      if (coordSys == CoordinateSystemDefinition.CoordinateSystem.Local)
      {
        if (coord == CoordinateSystemDefinition.CoordinateSystem.Global)
        {
          try
          {
            // The terrain minimum is read first from dtm.log in the active project's dtm folder;
            // any failure there falls back to the DTM properties.
            FileParserDtmLog parser = new FileParserDtmLog(
              ProjectAdministratorProxy.CurrentProjectAdministrator.GetActiveProject().GetProjectProperties().Folder
                + System.IO.Path.DirectorySeparatorChar + "dtm" + System.IO.Path.DirectorySeparatorChar + "dtm.log");
            logData = parser.GetDtmLogData();

            // Example: global x 327500 with RangeX.Min 327000 becomes local 500.
            xPos -= logData.RangeX.Min;
            yPos -= logData.RangeY.Min;
          }
          catch
          {
            xPos -= projectProperties.DTMProperties.XMinMax.Min;
            yPos -= projectProperties.DTMProperties.YMinMax.Min;
          }
        }
      }
      else if (coordSys == CoordinateSystemDefinition.CoordinateSystem.Global)
      {
        if (coord == CoordinateSystemDefinition.CoordinateSystem.Local)
        {
          try
          {
            FileParserDtmLog parser = new FileParserDtmLog(
              ProjectAdministratorProxy.CurrentProjectAdministrator.GetActiveProject().GetProjectProperties().Folder
                + System.IO.Path.DirectorySeparatorChar + "dtm" + System.IO.Path.DirectorySeparatorChar + "dtm.log");
            logData = parser.GetDtmLogData();

            xPos += logData.RangeX.Min;
            yPos += logData.RangeY.Min;
          }
          catch
          {
            xPos += projectProperties.DTMProperties.XMinMax.Min;
            yPos += projectProperties.DTMProperties.YMinMax.Min;
          }
        }
      }
      else
        throw new ApplicationException("System error: Coordinate system " + coordSys + " is not implemented in ObjectProperties.TranslateCoordinates()");

      // Reached also when the target equals the current system, in which case only the timestamp
      // and notification change.
      coord = coordSys;
      SetChangedDateTime();
      NotifyPropertiesChangedProgramatically();
    }

    /// <summary>
    /// Same conversion for the shared noise position, but it uses only the DTM properties and never
    /// the dtm.log file.
    /// </summary>
    public void TranslateNoiseCoordinates(CoordinateSystemDefinition.CoordinateSystem coordinates)
    {
      try
      {
        ValidateCoordinateSystem(coordinates);
      }
      catch (Exception e)
      {
        ShowUserMessage("Error", e.Message);
        return;
      }

      if (coordinates == CoordinateSystemDefinition.CoordinateSystem.Local)
      {
        if (Parent.noiseCoord == CoordinateSystemDefinition.CoordinateSystem.Global)
        {
          Parent.noiseXPos -= projectProperties.DTMProperties.XMinMax.Min;
          Parent.noiseYPos -= projectProperties.DTMProperties.YMinMax.Min;
        }
      }
      else if (coordinates == CoordinateSystemDefinition.CoordinateSystem.Global)
      {
        if (Parent.noiseCoord == CoordinateSystemDefinition.CoordinateSystem.Local)
        {
          Parent.noiseXPos += projectProperties.DTMProperties.XMinMax.Min;
          Parent.noiseYPos += projectProperties.DTMProperties.YMinMax.Min;
        }
      }
      else
        throw new ApplicationException("System error: Coordinate system " + coordinates + " is not implemented in ObjectProperties.TranslateCoordinates()");

      Parent.noiseCoord = coordinates;
      SetChangedDateTime();
      NotifyPropertiesChangedProgramatically();
    }

    /// <summary>
    /// Warns only and never throws. For local values on global terrain the range is shifted to 0 to
    /// (max - min); otherwise the raw range is used.
    /// </summary>
    public void IsXPosValid(double x, CoordinateSystemDefinition.CoordinateSystem coordSys)
    {
      string errmsg = "";

      if (coordSys == CoordinateSystemDefinition.CoordinateSystem.Global && projectProperties.DTMProperties.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Local)
      {
        errmsg = "Terrain coordinates are given in local coordinate system, so you can not work with object coordinates in the global coordinate system because we do not know the location of the terrain in the global coordinates.";
      }
      else
      {
        double xmin = projectProperties.DTMProperties.XMinMax.Min;
        double xmax = projectProperties.DTMProperties.XMinMax.Max;

        if (coordSys == CoordinateSystemDefinition.CoordinateSystem.Local && projectProperties.DTMProperties.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Global)
        {
          xmax -= xmin;
          xmin = 0;
        }
        if (x < xmin || x > xmax)
          errmsg = "Please note that this positions the object outside of the terrain (" + xmin + " to " + xmax + ")";
      }

      // The caller stores the value whether or not a warning was shown.
      if (errmsg.Length > 0)
        ShowUserMessage("Warning", errmsg);
    }

    /// <summary>
    /// Same rules as IsXPosValid, applied to the Y range.
    /// </summary>
    private void IsYPosValid(double y, CoordinateSystemDefinition.CoordinateSystem coordSys)
    {
      string errmsg = "";

      if (coordSys == CoordinateSystemDefinition.CoordinateSystem.Global && projectProperties.DTMProperties.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Local)
      {
        errmsg = "Terrain coordinates are given in local coordinate system, so you can not work with object coordinates in the global coordinate system because we do not know the location of the terrain in the global coordinates.";
      }
      else
      {
        double ymin = projectProperties.DTMProperties.YMinMax.Min;
        double ymax = projectProperties.DTMProperties.YMinMax.Max;

        if (coordSys == CoordinateSystemDefinition.CoordinateSystem.Local && projectProperties.DTMProperties.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Global)
        {
          ymax -= ymin;
          ymin = 0;
        }
        if (y < ymin || y > ymax)
          errmsg = "Please note that this positions the object outside of the terrain (" + ymin + " to " + ymax + ")";
      }

      if (errmsg.Length > 0)
        ShowUserMessage("Warning", errmsg);
    }

    /// <summary>
    /// Maps stored row codes to types: 3, 4, 5, 8 and 9 as listed; any other code, including 10 to
    /// 13 written by the overload below, reads back as Geometrical.
    /// </summary>
    public static ObjectType GetObjectType(int type)
    {
      switch (type)
      {
        case 3:
          return ObjectType.Geometrical;
        case 4:
          return ObjectType.WECS;
        case 5:
          return ObjectType.Climatology;
        case 8:
          return ObjectType.TransferredClimatology;
        case 9:
          return ObjectType.DynamicLineMidPoint;

        default:
          return ObjectType.Geometrical;
      }
    }

    /// <summary>
    /// Inverse mapping used when saving; any unlisted type is written as 3.
    /// </summary>
    public static int GetObjectType(ObjectType type)
    {
      switch (type)
      {
        case ObjectType.Geometrical:
          return 3;
        case ObjectType.WECS:
          return 4;
        case ObjectType.Climatology:
          return 5;
        case ObjectType.TransferredClimatology:
          return 8;
        case ObjectType.DynamicLineMidPoint:
          return 9;
        case ObjectType.TerrainCutPlane:
          return 10;
        case ObjectType.CutPlane:
          return 11;
        case ObjectType.IsoSurface:
          return 12;
        case ObjectType.SweptArea:
          return 13;

        default:
          return 3;
      }
    }

    /// <summary>
    /// Returns the bare file name after making sure it exists in destinationFolder, copying it
    /// there when needed; throws FileNotFoundException when no source file exists.
    /// </summary>
    public static string CopyObjectFile_ReturnName(string fileName, string suffix, string sourceFolder, string destinationFolder)
    {
      // Handling the case when the user specifies the full path name in the history
      if (fileName.IndexOf(Path.DirectorySeparatorChar) > 0)
      {
        // A separator at index 0 does not count, so a name starting with a separator takes the
        // bare-name branch.
        if (File.Exists(fileName))
        {
          FileInfo fi = new FileInfo(fileName);
          sourceFolder = fi.DirectoryName;
          // The file keeps its own extension here, so the ".in" suffix is not forced for full
          // paths.
          fileName = fi.Name;
        }
        else
        {
          throw new FileNotFoundException("File not found", fileName);
        }
      }
      else
      {
        // Make sure that it is specified with the correct suffix
        if (!fileName.EndsWith("." + suffix))
          fileName = fileName + "." + suffix;
        // See if the file is allready copied into the project folder
        if (File.Exists(destinationFolder + @"\" + fileName))
          sourceFolder = destinationFolder;
      }

      string sourceFileNameAndPath = sourceFolder + @"\" + fileName;
      string destinationFileNameAndPath = destinationFolder + @"\" + fileName;

      // Example: a full path to "tower.txt" is copied as "tower.txt.in" in the destination, while
      // the returned name stays "tower.txt".
      if (!destinationFileNameAndPath.EndsWith("." + suffix))
        destinationFileNameAndPath = destinationFileNameAndPath + "." + suffix;

      if (sourceFolder != null && File.Exists(sourceFileNameAndPath))
      {
        // Folders are compared case-insensitively after trimming so a file is never copied onto
        // itself.
        if (sourceFolder.ToLower().Trim() != destinationFolder.ToLower().Trim())
        {
          // Overwrites any existing destination file.
          File.Copy(sourceFileNameAndPath, destinationFileNameAndPath, true);
        }
      }
      else
      {
        throw new FileNotFoundException("File not found", fileName);
      }

      // Only the trailing suffix is removed. For example, "a.inner.in" becomes "a.inner".
      return fileName.EndsWith("." + suffix) ? fileName.Substring(0, fileName.Length - suffix.Length - 1) : fileName;
    }

    /// <summary>
    /// Writes one fixed-width line per saved row under a header line; X and Y are offset back to
    /// global values for rows whose coord code is 1.
    /// </summary>
    public void GetExportOwsInfo(LayoutParameters layoutParameters)
    {
      // This is done because some regions in Europe uses a "," as a decimal mark. Which can result in unreadable files.
      // The user's culture is put back when the file is written.
      System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
      System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
      try
      {
        // Opening by path creates or overwrites the file, so each call replaces the previous
        // contents.
        StreamWriter sw = new StreamWriter(projectProperties.LayoutFolder + @"\object\ExportOwsInfo.txt");
        sw.WriteLine("EvbeRen version    :  510");
        sw.WriteLine("object_point       :  type         name                           coord        x-pos        y-pos        z-pos        rotor        visualisation                  visible      .pws/.wws                      istws        numberofsectors numberofbins rot.speed    facingwinddir");
        for (int i = 0; i < layoutParameters.ObjectPoint.Count; i++)
        {

          // Indents each row to line up under the label width of the header.
          sw.Write("                      ");

          int type = layoutParameters.ObjectPoint[i].Type;
          sw.Write("{0,-12} ", type);
          sw.Write("{0,-30} ", layoutParameters.ObjectPoint[i].IDText);
          // The coord column is written as the literal "3" for every row, whatever the row's
          // coordinate code.
          sw.Write("{0,-12} ", "3");
          double x;
          // Xpos
          if (layoutParameters.ObjectPoint[i].Coord == 1) // global
            x = layoutParameters.ObjectPoint[i].Xpos + projectProperties.DTMProperties.XMinMax.Min;
          else
            x = layoutParameters.ObjectPoint[i].Xpos;
          // The format gives at least one decimal and up to ten: 500 prints as "500.0", 327100.25
          // as "327100.25".
          sw.Write("{0,-12:#########0.0#########} ", x);
          // Ypos
          double y;
          if (layoutParameters.ObjectPoint[i].Coord == 1)
            y = layoutParameters.ObjectPoint[i].Ypos + projectProperties.DTMProperties.YMinMax.Min;
          else
            y = layoutParameters.ObjectPoint[i].Ypos;
          sw.Write("{0,-12:#########0.0#########} ", y);

          // Z-Pos with HubHeight - We ignore the Zpos, because it has no meaning, until it becomes functional!
          double z = layoutParameters.ObjectPoint[i].Type == 4 ? layoutParameters.ObjectPoint[i].HubHeight : layoutParameters.ObjectPoint[i].Zpos;
          sw.Write("{0,-12} ", z);
          sw.Write("{0,-12} ", layoutParameters.ObjectPoint[i].RotorDiameter);
          sw.Write("{0,-30} ", layoutParameters.ObjectPoint[i].ObjectFileName);
          sw.Write("{0,-12} ", (layoutParameters.ObjectPoint[i].IsVisible) ? 1 : 0);
          sw.Write("{0,-30} ", layoutParameters.ObjectPoint[i].WecsClimFileName);
          sw.Write("{0,-12} ", (layoutParameters.ObjectPoint[i].IsTwsFile) ? 1 : 0);

          // Catching the value we'd like to print if type is Climatology (5) | TransferredClimatology (8) 
          sw.Write("{0,-15} ", (type == 5 || type == 8) ? layoutParameters.ObjectPoint[i].NumberofSectors : 0);
          // Catching the value we'd like to print if type is Climatology (5) | TransferredClimatology (8) 
          sw.Write("{0,-12} ", (type == 5 || type == 8) ? layoutParameters.ObjectPoint[i].NumberofBins : 0);

          sw.Write("{0,-12} ", layoutParameters.ObjectPoint[i].RotationSpeed);
          sw.Write("{0,-13} ", layoutParameters.ObjectPoint[i].FacingWindDirection);
          sw.WriteLine("");
        }
        sw.Close();
      }
      finally
      {
        // Restores the user's culture even when writing throws.
        System.Threading.Thread.CurrentThread.CurrentCulture = culture;
      }
    }


    /// <summary>
    /// Disregard hides all noise properties; BasedOnBroadband is the only mode that shows the
    /// attenuation coefficient; temperature and humidity are hidden in every mode.
    /// </summary>
    public void SetNoiseVisibilities(NoiseCalculationEnum enable)
    {
      SetPropertyVisibility("BackgroundNoise", enable == NoiseCalculationEnum.Disregard ? false : true);
      SetPropertyVisibility("NoiseTemperature", false);
      SetPropertyVisibility("RelativeHumidity", false);
      SetPropertyVisibility("AttenuationCoefficient", enable == NoiseCalculationEnum.BasedOnBroadband ? true : false);
      SetPropertyVisibility("NoiseHeight", enable == NoiseCalculationEnum.Disregard ? false : true);
      SetPropertyVisibility("NoiseWindSpeedHeight", enable == NoiseCalculationEnum.Disregard ? false : true);
      SetPropertyVisibility("NoiseWindSpeed", enable == NoiseCalculationEnum.Disregard ? false : true);
      SetPropertyVisibility("NoiseWindDirection", enable == NoiseCalculationEnum.Disregard ? false : true);
      SetPropertyVisibility("NoiseXPos", enable == NoiseCalculationEnum.Disregard ? false : true);
      SetPropertyVisibility("NoiseYPos", enable == NoiseCalculationEnum.Disregard ? false : true);
      SetPropertyVisibility("NoiseCoordinateSystem", enable == NoiseCalculationEnum.Disregard ? false : true);
    }

    /// <summary>
    /// Fires the ObjectPropertiesChanged event if any listeners are interested in the event.
    /// </summary>
    public void RaiseObjectChangedEvent()
    {
      if (ObjectPropertiesChanged != null)
      {
        // The event argument carries this object so handlers know which point changed.
        ObjectPropertiesChanged(this, new ObjectPropertiesChanged(this));
      }
    }

    /// <summary>
    /// Moves without range warnings and without RaiseObjectChangedEvent. Coordinates arrive as
    /// float, so a large value such as 1234567.3 is held as 1234567.25 before widening.
    /// </summary>
    public void MoveObject(float x, float y)
    {
      xPos = x;
      yPos = y;
      SetChangedDateTime();
      NotifyPropertiesChangedProgramatically();
    }

    public void MoveObject(float x, float y, float z)
    {
      xPos = x;
      yPos = y;
      // The three-argument overload also replaces Z, which otherwise keeps its loaded or default
      // value.
      zPos = z;
      SetChangedDateTime();
      NotifyPropertiesChangedProgramatically();
    }

    /// <summary>
    /// Brings this point's visible noise properties in line with the mode shared on Parent, e.g.
    /// after another point changed EnableNoise.
    /// </summary>
    internal void Refresh()
    {
      SetNoiseVisibilities(Parent.enableNoise);
    }

    #endregion Properties
  }
}
