using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using SystemFrameworks.DataSet;
using SystemFrameworks.Editor;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;

namespace SystemFrameworks.DataObject {
    /// <summary>
    /// Climatology point has a few special properties compared to a geometrical point, and climatology is defined in its own file
    /// Climatology is also referred to as weather. Geometrical objects are plottet and saved as a wind tur but is
    /// is treated as a point, climatology is plottet as a cross.
    /// All points has name, coordinate system specification and initial X, Y and Z position.
    /// </summary>
    public class ObjectClimatologyProperties : ObjectProperties {
        /// <summary>
        /// Constructor used when a new climatology object is chosen in the object combo.
        /// </summary>
        public ObjectClimatologyProperties(ObjectProperties o, string name, ObjectsProperties propCollection)
            : base(o, name, ObjectType.Climatology, propCollection) {
            wecsClimFileName = "";
            // Called with an empty file name here, so the path lookup is empty and the position is
            // reset to Local at 0,0,0.
            SetValuesFromWwsFile(GetChangedDateTime());
            
            // Sector and bin counts are hidden until a weather file has been chosen through
            // Weather.
            SetPropertyVisibility("NumberofSectors", false);
            SetPropertyVisibility("NumberofBins", false);
        }

        /// <summary>
        /// Constructor used when a new project is created new in Layout editor.
        /// Note that this constructor is only used in layout phase.
        /// </summary>
        public ObjectClimatologyProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name) :
            base(projectProperties, modulePropertiesMonitor, name, ObjectType.Climatology) {
            wecsClimFileName = "";
            SetValuesFromWwsFile(GetChangedDateTime());

            SetPropertyVisibility("NumberofSectors", false);
            SetPropertyVisibility("NumberofBins", false);
        }


        /// <summary>
        /// Class is instatiated from existing project that is loaded.
        /// </summary>
        public ObjectClimatologyProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor,
                                           LayoutParameters.ObjectPointRow objectPointRow, DateTime lastSaved, bool istws) :
            base(projectProperties, modulePropertiesMonitor, objectPointRow, lastSaved, istws) {
            // Must be set before reading the file, because the path and the parser both choose
            // between .tws and .wws from this flag.
            _isTws = istws;
            SetValuesFromWwsFile(GetChangedDateTime());

            // A loaded object already has its file, so the counts are shown straight away.
            SetPropertyVisibility("NumberofSectors", true);
            SetPropertyVisibility("NumberofBins", true);
        }

        #region Characteristics Category

        /// <summary>
        /// The read/Writeable rotation speed of the climatology object.
        /// </summary>
        [StatefulProperty, Description("RotationSpeedDesc"), Category("CharacteristicsCat"), DefaultValue(DEFAULT_CLIMATOLOGY_ROTSPEED)]
        public int RotationSpeed {
            get { return rotationSpeed; }
            set {
                // Negative values and unchanged values are ignored, so no change event fires for
                // them.
                if (value != rotationSpeed && value >= 0) {
                    rotationSpeed = value;
                    SetChangedDateTime();
                    RaiseObjectChangedEvent();
                }
            }
        }

        #endregion

        #region Position Category

        /// <summary>
        /// Read only property. It can only be set in the tws-file.
        /// </summary>
        [StatefulProperty, Description("ObjectClimatologyProperties.CoordinateSystemDesc"), Category("PositionCat"),
         DefaultValue(CoordinateSystemDefinition.CoordinateSystem.Local)]
        public override CoordinateSystemDefinition.CoordinateSystem CoordinateSystem {
            get { return coord; }
        }

        /// <summary>
        /// Read only property. It can only be set in the tws-file.
        /// </summary>
        [StatefulProperty, Description("XPosDesc"), Category("PositionCat"), DefaultValue(0.0f), ReadOnly(true)]
        public override double XPos {
            get { return xPos; }
        }

        /// <summary>
        /// Read only property. It can only be set in the tws-file.
        /// </summary>
        [StatefulProperty, Description("YPosDesc"), Category("PositionCat"), DefaultValue(0.0f), ReadOnly(true)]
        public override double YPos {
            get { return yPos; }
        }

        /// <summary>
        /// Read only property. It can only be set in the tws-file.
        /// The climatology object does not have its own zPos-property, it is using the
        /// zPos-property of the weather-file
        /// </summary>
        [StatefulProperty, Description("ZPosDescClim"), Category("PositionCat"), DefaultValue(0.0f), ReadOnly(true)]
        public double ZPos {
            get { return zPos; }
        }

        #endregion

        #region Weather Category

        /// <summary>
        /// Gets or sets the number of sectors.
        /// </summary>
        /// <value>The number of sectors.</value>
        [StatefulProperty, Category("CharacteristicsCat"), DefaultValue(DEFAULTNUMBEROFSECTORS)]
        public int NumberofSectors {
            get { return numberOfSectors; }
            set {
                // Only a .tws climatology can be resampled. For .wws the counts come from the file
                // and any value set here is dropped.
                if(!isTwsFile) return;
                if (value == numberOfSectors)
                    return;
                else if (value < 1 || value > 37) {
                    ShowUserMessage("Error", (string)Resource.Get()["Objects.InvalidNumberofSectors"]);
                    return;
                }
                else {
                    numberOfSectors = value;
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of bins.
        /// </summary>
        /// <value>The number of bins.</value>
        [StatefulProperty, Category("CharacteristicsCat"), DefaultValue(50f)]
        public double NumberofBins {
            get { return numberOfBins; }
            set {
                if(!isTwsFile) return;
                if (value == numberOfBins)
                    return;
                else if (value < 1 || value > 51) {
                    ShowUserMessage("Error", (string)Resource.Get()["Objects.InvalidNumberofBins"]);
                    return;
                }
                else {
                    numberOfBins = value;
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the climatology for this point is defined in a tws-file or a wws-file. Default it defined in a wws-file.
        /// If it is defined in a tws-file, the properties NumberOfSectors and NumberOfBins are visible to be able to resample the
        /// climatology data that is defined in the tws-file.
        /// </summary>
        [StatefulProperty, Category("CharacteristicsCat"), DefaultValue(false), Browsable(false)]
        public bool IsTwsFile {
            get { return isTwsFile; }
            set {
                isTwsFile = value;
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// Each climatology object has its own climatology file (wws). The climatology file is specified for the climatology
        /// object in this property. If you have one climatology object with a climatology file in the Layout parameters module
        /// you can duplicate this climatology object and choose another climatology file in this property.
        /// The climatology file names must be unique because other modules uses this file name to associativly get data from
        /// other files using this climatology file name. It would be technical possible to specify the climatology file name for the climatology
        /// folder, but it is restricted because other module already uses it.
        /// </summary>
        [StatefulProperty, Description("WeatherDesc"), Category("CharacteristicsCat"),
        Editor(typeof(ClimatologyFileNameEditor), typeof(UITypeEditor))]
        public string Weather {
            get { return wecsClimFileName; }

            set {
                if(value == wecsClimFileName) {
                    return;
                }

                // Any value not ending in ".wws" (in any case) is handled as a tws file, including
                // an empty string.
                if(value.ToLower().EndsWith(".wws"))
                {
                    IsTwsFile = false;

                    //change visibility of properties
                    SetPropertyVisibility("NumberofSectors", true);
                    SetPropertyVisibility("NumberofBins", true);

                    #region wws file

                    //copy climatology file to project folder and use it from there
                    string desPath = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology";
                    string newFileName;
                    try {
                        // Only the bare name is kept, so a file chosen from another folder maps to
                        // climatology\<name>.wws in the project. If that target already exists it
                        // is left as is and used instead of the source.
                        newFileName = ModuleProperties.GetFileNameNoFolderOrSuffix(value);
                        string desFile = desPath + Path.DirectorySeparatorChar + newFileName + ".wws";

                        //if climatology file exists - copy file to project folder
                        if(File.Exists(value) && !File.Exists(desFile)) {
                            File.Copy(value, desFile);
                            ShowUserMessage("File copy", "The wws file has been copied to folder '" + desPath + "'");
                        }
                    }
                    catch(Exception ex) {
                        ShowUserMessage("Error", ex.Message);
                        return;
                    }

                    //only the last part of file name is save
                    wecsClimFileName = newFileName;

                    string fileName = "";
                    // An empty name leaves fileName empty, and the read below then clears the
                    // position.
                    if(newFileName.Trim().Length > 0) {
                        fileName = desPath + Path.DirectorySeparatorChar + newFileName + ".wws";
                    }
                    else {
                        string message = "You must specify a climatology file or you must remove the climatology object.";
                        if(!projectProperties.ObjectsProperties.HasActiveClimatologyPoint() &&
                            projectProperties.ResultsProperties.IsNormalisingReferenceObject()) {
                            message += "\n\nYour Results module is specifying that one of the variables should normalise with respect to reference objects (i.e. a climatology object).\n\nYou must either update the Results module so that no results variables normalise with respect to reference objects, or you must define a visible climatology object again!";
                        }
                        ShowUserMessage("Warning", message);
                    }
                    // Set before the read so the lookup uses the .wws extension and the wws
                    // layout.
                    _isTws = false;
                    Name = wecsClimFileName;

                    #endregion

                    // Reads the position, and for wws the bin and sector counts, from the copied
                    // file.
                    SetValuesFromWwsFile(fileName.Trim(), DateTime.Now);
                }
                else
                {
                    // Setting this first lets the read below keep the user's sector and bin counts
                    // instead of taking them from the file.
                    IsTwsFile = true;
                    
                    //change visibility of properties
                    SetPropertyVisibility("NumberofSectors", true);
                    SetPropertyVisibility("NumberofBins", true);

                    #region tws file

                    //copy climatology file to project folder and use it from there
                    string desPath = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology";

                    string newFileName;
                    try {
                        newFileName = ModuleProperties.GetFileNameNoFolderOrSuffix(value);
                        string desFile = desPath + Path.DirectorySeparatorChar + newFileName + ".tws";

                        //if climatology file exists - copy file to project folder
                        if(File.Exists(value) && !File.Exists(desFile)) {
                            File.Copy(value, desFile);
                            ShowUserMessage("File copy", "The tws file has been copied to folder '" + desPath + "'");
                        }
                        else if (File.Exists(value) && File.Exists(desFile) && !value.ToLower().Equals(desFile.ToLower()))
                        {
                            ShowUserMessage("Warning", "Cannot copy file '" + value + "' to folder '" + desPath + "' because a file with the same name already exists. Using the existing file.");

                        }
                    }
                    catch (Exception ex)
                    {
                        ShowUserMessage("Error", ex.Message);
                        return;
                    }

                    //only the last part of file name is save
                    wecsClimFileName = newFileName;

                    string fileName = "";
                    if (newFileName.Trim().Length > 0)
                    {
                        fileName = desPath + Path.DirectorySeparatorChar + newFileName + ".tws";
                    }
                    else
                    {
                        string message = "You must specify a climatology file or you must remove the climatology object.";
                        if (!projectProperties.ObjectsProperties.HasActiveClimatologyPoint() &&
                            projectProperties.ResultsProperties.IsNormalisingReferenceObject())
                        {
                            message += "\n\nYour Results module is specifying that one of the variables should normalise with respect to reference objects (i.e. a climatology object).\n\nYou must either update the Results module so that no results variables normalise with respect to reference objects, or you must define a visible climatology object again!";
                        }
                        ShowUserMessage("Warning", message);
                    }
                    // Set before the read so the lookup uses the .tws extension and the tws
                    // layout.
                    _isTws = true;
                    Name = wecsClimFileName;

                    #endregion

                    SetValuesFromWwsFile(fileName.Trim(), DateTime.Now);
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        /// <summary>
        /// Check is done to see if it is necessary to read the wws-file again to update any changes done in the file
        /// </summary>
        public void SetValuesFromWwsFileIfChanged() {
            // The path is empty if the file is missing, and a warning has already been shown in
            // that case.
            string fileName = GetFullWwsPath();
            string climFileName = this.climFileName == null ? "" : this.climFileName.Trim();

            // The file is re-read only if it was written after the last recorded change. A missing
            // file clears the values.
            if (fileName.Trim().Length == 0 && climFileName.Length > 0) { //climatology file not found
                SetValuesFromWwsFile(fileName, DateTime.MinValue);
            }
            else if (File.Exists(fileName) && File.GetLastWriteTime(fileName) > GetChangedDateTime()) {
                SetValuesFromWwsFile(fileName, File.GetLastWriteTime(fileName));
            }
        }

        /// <summary>
        /// An empty path resets the file name and position to Local at 0,0,0 and raises change
        /// events without reading anything.
        /// </summary>
        public void SetValuesFromWwsFile(DateTime changed) {
            string fileName = GetFullWwsPath();

            if (fileName.Length > 0)
                SetValuesFromWwsFile(fileName, changed);
            else {
                wecsClimFileName = "";
                coord = CoordinateSystemDefinition.CoordinateSystem.Local;
                xPos = 0;
                yPos = 0;
                zPos = 0;
                NotifyPropertiesChangedProgramatically();
                RaiseObjectChangedEvent();
            }
        }

        /// <summary>
        /// Builds &lt;project&gt;\climatology\&lt;name&gt;.tws or .wws, depending on _isTws.
        /// Returns an empty string, after a warning, when the name is empty or the file does not
        /// exist.
        /// </summary>
        private string GetFullWwsPath() {
            string fileName = "";
            if (wecsClimFileName != null && wecsClimFileName.Trim().Length > 0) {
                if (_isTws)
                    fileName = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology" + Path.DirectorySeparatorChar +
                                Weather + ".tws";
                else
                    fileName = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology" + Path.DirectorySeparatorChar +
                                Weather + ".wws";
                if (!File.Exists(fileName)) //also check if filename exists
                {
                    fileName = "";
                    if (_isTws)
                        ShowUserMessage("Warning", wecsClimFileName + ".tws does not exist under " + projectProperties.Folder +
                                               Path.DirectorySeparatorChar + "climatology");
                    else
                        ShowUserMessage("Warning", wecsClimFileName + ".wws does not exist under " + projectProperties.Folder +
                                               Path.DirectorySeparatorChar + "climatology");
                }
            }

            return fileName;
        }

        /// <summary>
        /// Read wws file
        /// </summary>
        /// <param name="fileName">file name of WeatherCharacteristics-file</param>
        private void SetValuesFromWwsFile(string fileName, DateTime changed) {
            bool propertiesHaveChanged = false;

            // An empty name also clears wecsClimFileName, so the object loses its weather file.
            if (fileName.Trim().Length == 0) {
                ClearPositionValues();
                propertiesHaveChanged = true;
            }
            else {
                try {
                    FileParserWws fp = new FileParserWws(fileName);
                    FileParserWws.WwsData wwsHeader = fp.GetWwsData(_isTws);

                    // Runs before the fields are assigned; if it throws, the catch below clears
                    // the position.
                    ValidateCoordinateSystem(CoordinateSystemDefinition.GetCoordinateSystem(wwsHeader.Coordsys));

                    if (coord != CoordinateSystemDefinition.GetCoordinateSystem(wwsHeader.Coordsys) ||
                        xPos != wwsHeader.XPos ||
                        yPos != wwsHeader.YPos ||
                        zPos != wwsHeader.ZPos)
                        propertiesHaveChanged = true;
                    coord = CoordinateSystemDefinition.GetCoordinateSystem(wwsHeader.Coordsys);
                    xPos = wwsHeader.XPos;
                    yPos = wwsHeader.YPos;
                    zPos = wwsHeader.ZPos;

                    // For tws the counts are user-chosen resampling values, so the file must not
                    // overwrite them.
                    if (!IsTwsFile)
                    {
                      numberOfBins = wwsHeader.BinCount;
                      numberOfSectors = wwsHeader.SectorCount;
                    }
                    
                }
                catch (Exception e)
                {
                    ClearPositionValues();
                    ShowUserMessage("Error", e.Message);
                    propertiesHaveChanged = true;
                }
            }

            // Events fire only when the position really changed. Otherwise only the file timestamp
            // is recorded, and MinValue means nothing is recorded.
            if(propertiesHaveChanged) {
                NotifyPropertiesChangedProgramatically();
                RaiseObjectChangedEvent();
            }
            else if(changed > DateTime.MinValue)
                SetChangedDateTime(changed);
        }

        /// <summary>
        /// Also clears the file name, so a later path lookup returns empty until a new Weather is
        /// set.
        /// </summary>
        private void ClearPositionValues()
        {
            wecsClimFileName = "";
            coord = CoordinateSystemDefinition.CoordinateSystem.Local;
            xPos = 0;
            yPos = 0;
            zPos = 0;
        }

        #endregion

        private bool _isTws;
    }
}
