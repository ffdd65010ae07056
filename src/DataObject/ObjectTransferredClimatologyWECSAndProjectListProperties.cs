/*
 * Defines editable objects for a transferred climatology point and a WECS point, plus a wrapper
 * that shows an array of projects as one property. For the climatology object, setting Weather
 * copies the chosen file into the project's climatology folder and keeps only its base name in
 * wecsClimFileName. SetValuesFromWWSFile then parses that copy and loads the coordinate system and
 * position, plus bin and sector counts for wws files. The tws field picks the file suffix and the
 * parser mode, while IsTwsFile controls which rows are visible and which run check AllowToRun
 * uses. The WECS object stores its power curve name in that same wecsClimFileName field. It copies
 * the pws file from the environment's power curve folder into the layout's object folder. Most
 * validated setters either reject input with a user message or store it and then call
 * SetChangedDateTime and, for most properties, RaiseObjectChangedEvent.
 */
using System;
using System.ComponentModel;
using SystemFrameworks.Enums;
using ProjNet.CoordinateSystems;
using SystemFrameworks.DataSet;
using System.IO;
using System.Data;
using SystemFrameworks.Utils;
using SystemFrameworks.Editor;
using System.Linq;
using System.Xml.Schema;

namespace SystemFrameworks.DataObject
{
	/// <summary>
	/// Climatology object whose position comes from a .wws or .tws file held in the project's
	/// climatology folder. Its bin and sector counts also come from that file for .wws and are
	/// edited by hand for .tws.
	/// </summary>
	public class ObjectTransferredClimatologyProperties : ObjectProperties
	{
		/// <summary>
		/// Chooses the suffix GetFullWWSPath appends (.tws when true) and is handed to the parser.
		/// It is set by the row-based constructor and by the Weather setter, apart from IsTwsFile.
		/// </summary>
		private bool tws = false;

		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Starts with an empty file name, so GetFullWWSPath returns an empty string.
		/// SetValuesFromWWSFileIfChanged then clears the position only if climFileName is
		/// non-blank. The sector and bin rows stay hidden until a tws file is chosen.
		/// </summary>
		public ObjectTransferredClimatologyProperties(ObjectProperties o, string name, ObjectsProperties propCollection) : base(o, name, ObjectType.TransferredClimatology, propCollection)
		{
            this.wecsClimFileName = "";
            SetValuesFromWWSFileIfChanged();
            SetPropertyVisibility("NumberofSectors", false);
            SetPropertyVisibility("NumberofBins", false);
        }

        public ObjectTransferredClimatologyProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name) : base(projectProperties, modulePropertiesMonitor, name, ObjectType.TransferredClimatology)
        {
            this.wecsClimFileName = "";
            SetValuesFromWWSFileIfChanged();
            SetPropertyVisibility("NumberofSectors", false);
            SetPropertyVisibility("NumberofBins", false);
        }

        /// <summary>
        /// Restores a stored object. The saved tws flag picks which suffix is reloaded and whether
        /// the sector and bin rows are shown. The file is re-read only if it was written after the
        /// stored change time.
        /// </summary>
        public ObjectTransferredClimatologyProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, DataSet.LayoutParameters.ObjectPointRow objectPointRow, DateTime lastSaved, bool tws)
            : base(projectProperties, modulePropertiesMonitor, objectPointRow, lastSaved, tws)
        {
            this.tws = tws;
            SetValuesFromWWSFileIfChanged();
            SetPropertyVisibility("NumberofSectors", tws);
            SetPropertyVisibility("NumberofBins", tws);
        }

        [StatefulProperty()]
        [Description("RotationSpeedDesc")]
        [Category("CharacteristicsCat")]
        [DefaultValue(DEFAULT_CLIMATOLOGY_ROTSPEED)]
        public int RotationSpeed
        {
            get { return rotationSpeed; }

            set
            {
                // Negative speeds are ignored without a message, and an equal value raises no
                // event. Zero is accepted here, whereas the WECS rotation speed must be above
                // zero.
                if ((value != rotationSpeed) && (value >= 0))
                {
                    rotationSpeed = value;
                    SetChangedDateTime();
                    RaiseObjectChangedEvent();
                }
            }
        }

        [StatefulProperty()]
        [Description("ObjectTransferredClimatologyProperties.XVal")]
        [Category("PositionCat")]
        [DefaultValue(0f)]
        public override double XPos
        {
            // Overridden only to give the climatology position its own description and default;
            // storage and checks stay in the base property.
            get { return base.XPos; }
            set { base.XPos = value; }
        }
        [StatefulProperty()]
        [Description("ObjectTransferredClimatologyProperties.YVal")]
        [Category("PositionCat")]
        [DefaultValue(0f)]
        public override double YPos
        {
            get { return base.YPos; }
            set { base.YPos = value; }
        }
        [StatefulProperty()]
        [Description("ObjectTransferredClimatologyProperties.ZVal")]
        [Category("PositionCat")]
        [DefaultValue(0f)]
        public double ZPos
        {
            get
            {
                return zPos;
            }

            set
            {
                if (value != zPos)
                {
                    // Zero or negative heights show an error and keep the old value; e.g. setting
                    // 0 when zPos is 10 leaves 10.
                    if (value <= 0)
                    {
                        ShowUserMessage("Error", "Height above ground must be greater than zero!");
                    }
                    else
                    {
                        zPos = value;
                        SetChangedDateTime();
                        RaiseObjectChangedEvent();
                    }
                }
            }
        }

        [StatefulProperty()]
        [Category("CharacteristicsCat")]
        [DefaultValue(DEFAULTNUMBEROFSECTORS)]
        public int NumberofSectors
        {
            get { return numberOfSectors; }

            set
            {
                // For a wws file the setter drops every value silently, because
                // SetValuesFromWWSFile takes the count from the file instead.
                if (isTwsFile)
                {
                    if (value != numberOfSectors)
                    {
                        // Accepts 1 to 37 inclusive: 36 is stored, while 0 or 38 shows the
                        // resource message and leaves the count unchanged.
                        if ((value < 1) || (value > 37))
                        {
                            ShowUserMessage("Error", (string)Resource.Get()["Objects.InvalidNumberofSectors"]);
                        }
                        else
                        {
                            numberOfSectors = value;
                            // The change time is recorded, but no object-changed event is raised
                            // for this property.
                            SetChangedDateTime();
                        }
                    }
                }
            }
        }

        [StatefulProperty()]
        [Category("CharacteristicsCat")]
        [DefaultValue(50f)]
        public double NumberofBins
        {
            get { return numberOfBins; }

            set
            {
                if (isTwsFile)
                {
                    if (value != numberOfBins)
                    {
                        // Accepts 1 to 51 inclusive. Because the value is a double, a fraction
                        // such as 1.5 also passes.
                        if ((value < 1) || (value > 51))
                        {
                            ShowUserMessage("Error", (string)Resource.Get()["Objects.InvalidNumberofBins"]);
                        }
                        else
                        {
                            numberOfBins = value;
                            SetChangedDateTime();
                        }
                    }
                }
            }
        }

        [StatefulProperty()]
        [Category("CharacteristicsCat")]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsTwsFile
        {
            get { return isTwsFile; }

            set
            {
                if (value != isTwsFile)
                {
                    // Flipping the flag shows or hides the sector and bin rows to match; setting
                    // the same value changes nothing, including the change time.
                    if (value)
                    {
                        SetPropertyVisibility("NumberofSectors", true);
                        SetPropertyVisibility("NumberofBins", true);
                    }
                    else
                    {
                        SetPropertyVisibility("NumberofSectors", false);
                        SetPropertyVisibility("NumberofBins", false);
                    }
                    isTwsFile = value;
                    SetChangedDateTime();
                }
            }
        }

        [StatefulProperty]
        [Description("ObjectTransferredClimatologyProperties.Weather")]
        [Category("CharacteristicsCat")]
        [Editor(typeof(ClimatologyFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string Weather
        {
            // Holds only the base name, with no folder or suffix; GetFullWWSPath rebuilds the full
            // path from it.
            get { return wecsClimFileName; }

            set
            {
                if (value != wecsClimFileName)
                {
                    // The file kind is decided by suffix alone: a name ending in .wws in any
                    // letter case takes this branch, and every other name is handled as a tws
                    // file.
                    if (value.ToLower().EndsWith(".wws"))
                    {
                        IsTwsFile = false;
                        SetPropertyVisibility("NumberofSectors", false);
                        SetPropertyVisibility("NumberofBins", false);
                        // copy the wws file to the 'climatology' folder if it is not already there
                        string climatologyFolder = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology";
                        string projectClimatologyFileName;
                        try
                        {
                            projectClimatologyFileName = GetFileNameNoFolderOrSuffix(value);
                            // Target is <project folder>/climatology/<base name>.wws; e.g. a base
                            // name of site gives .../climatology/site.wws.
                            string projectClimatologyPath = climatologyFolder + Path.DirectorySeparatorChar + projectClimatologyFileName + ".wws";
                            // Copies only when the source exists and the target does not, so an
                            // existing project copy is never overwritten. The warning appears only
                            // when the chosen file is a different path from that copy, compared
                            // without regard to case.
                            if ((File.Exists(value)) && (!File.Exists(projectClimatologyPath)))
                            {
                                File.Copy(value, projectClimatologyPath);
                                ShowUserMessage("File copy", "The wws file has been copied to folder '" + climatologyFolder + "'");
                            }
                            else
                                if ((File.Exists(value)) && (File.Exists(projectClimatologyPath)) && (!value.ToLower().Equals(projectClimatologyPath.ToLower())))
                            {
                                ShowUserMessage("Warning", "Cannot copy file '" + value + "' to folder '" + climatologyFolder + "' because a file with the same name already exists. Using the existing file.");
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any failure while naming or copying returns before wecsClimFileName
                            // changes, so the previous file and position stay in effect.
                            ShowUserMessage("Error", ex.Message);
                            return;
                        }
                        // If neither the source nor a project copy exists, the name is still
                        // stored. The parse in SetValuesFromWWSFile then fails, which clears the
                        // name and position and shows the parser's error.
                        wecsClimFileName = projectClimatologyFileName;
                        string windStatisticsFilePath = "";
                        // An empty base name leaves the path empty, which SetValuesFromWWSFile
                        // treats as a request to clear the position. The warning adds the
                        // Results-module note only when no active climatology point remains and
                        // results normalise to reference objects.
                        if (projectClimatologyFileName.Trim().Length > 0)
                        {
                            windStatisticsFilePath = climatologyFolder + Path.DirectorySeparatorChar + projectClimatologyFileName + ".wws";
                        }
                        else
                        {
                            string msg = "You must specify a climatology file or you must remove the climatology object.";
                            if ((!projectProperties.ObjectsProperties.HasActiveClimatologyPoint()) && (projectProperties.ResultsProperties.IsNormalisingReferenceObject()))
                            {
                                msg = msg + "\n\nYour Results module is specifying that one of the variables should normalise with respect to reference objects (i.e. a climatology object).\n\nYou must either update the Results module so that no results variables normalise with respect to reference objects, or you must define a visible climatology object again!";
                            }
                            ShowUserMessage("Warning", msg);
                        }
                        // Set before the read because GetWwsData receives this flag to choose how
                        // to parse the file.
                        tws = false;
                        // Passing the current time means that a re-read finding the same position
                        // still moves the change time forward.
                        SetValuesFromWWSFile(windStatisticsFilePath.Trim(), DateTime.Now);
                    }
                    else
                    {
                        // this is a tws file
                        IsTwsFile = true;
                        SetPropertyVisibility("NumberofSectors", true);
                        SetPropertyVisibility("NumberofBins", true);
                        // copy the tws file to the 'climatology' folder if it is not already there
                        string climatologyFolder = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology";
                        string projectClimatologyFileName, projectClimatologyPath;
                        try
                        {
                            projectClimatologyFileName = GetFileNameNoFolderOrSuffix(value);
                            // Same copy rules as the wws branch, but the target ends in .tws.
                            projectClimatologyPath = climatologyFolder + Path.DirectorySeparatorChar + projectClimatologyFileName + ".tws";
                            if ((File.Exists(value)) && (!File.Exists(projectClimatologyPath)))
                            {
                                File.Copy(value, projectClimatologyPath);
                                ShowUserMessage("File copy", "The tws file has been copied to folder '" + climatologyFolder + "'");
                            }
                            else
                                if ((File.Exists(value)) && (File.Exists(projectClimatologyPath)) && (!value.ToLower().Equals(projectClimatologyPath.ToLower())))
                                {
                                    ShowUserMessage("Warning", "Cannot copy file '" + value + "' to folder '" + climatologyFolder + "' because a file with the same name already exists. Using the existing file.");
                                }
                        }
                        catch (Exception ex)
                        {
                            ShowUserMessage("Error", ex.Message);
                            return;
                        }
                        wecsClimFileName = projectClimatologyFileName;
                        string windStatisticsFilePath = "";
                        if (projectClimatologyFileName.Trim().Length > 0)
                        {
                            windStatisticsFilePath = climatologyFolder + Path.DirectorySeparatorChar + projectClimatologyFileName + ".tws";
                        }
                        else
                        {
                            string msg = "You must specify a climatology file or you must remove the climatology object.";
                            if ((!projectProperties.ObjectsProperties.HasActiveClimatologyPoint()) && (projectProperties.ResultsProperties.IsNormalisingReferenceObject()))
                            {
                                msg = msg + "\n\nYour Results module is specifying that one of the variables should normalise with respect to reference objects (i.e. a climatology object).\n\nYou must either update the Results module so that no results variables normalise with respect to reference objects, or you must define a visible climatology object again!";
                            }
                            ShowUserMessage("Warning", msg);
                        }
                        // Must precede the read so the parser and GetFullWWSPath use the tws
                        // format.
                        tws = true;
                        SetValuesFromWWSFile(windStatisticsFilePath.Trim(), DateTime.Now);
                        // Unlike the wws branch, this branch also stamps the change time and
                        // notifies the property display after every read, whether or not values
                        // changed.
                        SetChangedDateTime();

                        base.NotifyPropertiesChangedProgramatically();
                    }
                }
            }
        }

        /// <summary>
        /// Re-reads the project copy only when its last write time is later than the stored change
        /// time. It passes that write time on, so an unchanged read stores it and the same file is
        /// not read again. If no copy is found but climFileName is non-blank, the position is
        /// cleared.
        /// </summary>
        public void SetValuesFromWWSFileIfChanged()
        {
            string fileName = GetFullWWSPath();
            string findFileName = "";
            if (climFileName != null)
            {
                findFileName = climFileName.Trim();
            }
            if ((fileName.Trim().Length == 0) && (findFileName.Length > 0))
                SetValuesFromWWSFile(fileName, DateTime.MinValue);
            else
            {
                if ((File.Exists(fileName)) && (File.GetLastWriteTime(fileName) > GetChangedDateTime()))
                    SetValuesFromWWSFile(fileName, File.GetLastWriteTime(fileName));
            }
        }

        /// <summary>
        /// Reloads from the project copy if it exists. Otherwise it empties the name, sets a Local
        /// coordinate system with a zero position, and notifies, whereas ClearPositionValues resets
        /// to Global.
        /// </summary>
        public void SetValuesFromWWSFile(DateTime changed)
        {
            string fileName = GetFullWWSPath();
            if (fileName.Length > 0)
                SetValuesFromWWSFile(fileName, changed);
            else
            {
                wecsClimFileName = "";
                coord = CoordinateSystemDefinition.CoordinateSystem.Local;
                xPos = 0;
                yPos = 0;
                zPos = 0;
                base.NotifyPropertiesChangedProgramatically();
                RaiseObjectChangedEvent();
            }
        }

        /// <summary>
        /// Builds &lt;project folder&gt;/climatology/&lt;Weather&gt; plus .tws or .wws by the tws
        /// field. It returns an empty string for a blank name or an absent file, so callers test
        /// the length instead of checking existence again.
        /// </summary>
        private string GetFullWWSPath()
        {
            string fileName = "";

            if ((wecsClimFileName != null) && (wecsClimFileName.Trim().Length > 0))
            {
                if (tws)
                    fileName = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology" + Path.DirectorySeparatorChar + Weather + ".tws";
                else
                    fileName = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology" + Path.DirectorySeparatorChar + Weather + ".wws";
                if (!File.Exists(fileName))
                    fileName = "";
            }

            return fileName;
        }

        /// <summary>
        /// An empty path clears the position; otherwise the file is parsed and its coordinate
        /// system and position are copied in. Notifications fire only after a clear or a real
        /// change. Otherwise a time later than DateTime.MinValue becomes the change time, which
        /// stops SetValuesFromWWSFileIfChanged from re-reading the same file.
        /// </summary>
        private void SetValuesFromWWSFile(string fileName, DateTime changed)
        {
            bool propertyChanged = false;
            if (fileName.Trim().Length == 0)
            {
                ClearPositionValues();
                propertyChanged = true;
            }
            else
            {
                try
                {
                    FileParserWws wwsFileParser = new FileParserWws(fileName);
                    FileParserWws.WwsData wwsData = wwsFileParser.GetWwsData(this.tws);
                    // Parsing and this check run before any field is assigned, so an exception
                    // from either reaches the catch with the old values untouched.
                    ValidateCoordinateSystem(CoordinateSystemDefinition.GetCoordinateSystem(wwsData.Coordsys));
                    // Compared before assignment so a change can be detected; e.g. a file giving
                    // the same system and coordinates leaves propertyChanged false.
                    if ((coord != CoordinateSystemDefinition.GetCoordinateSystem(wwsData.Coordsys)) || (xPos != wwsData.XPos) || (yPos != wwsData.YPos) || (zPos != wwsData.ZPos))
                    {
                        propertyChanged = true;
                    }
                    coord = CoordinateSystemDefinition.GetCoordinateSystem(wwsData.Coordsys);
                    xPos = wwsData.XPos;
                    yPos = wwsData.YPos;
                    zPos = wwsData.ZPos;
                    // Counts come from the file only for wws; for tws they keep the values set
                    // through the sector and bin setters.
                    if (!IsTwsFile)
                    {
                        numberOfBins = wwsData.BinCount;
                        numberOfSectors = wwsData.SectorCount;
                    }
                }
                catch (Exception e)
                {
                    // A read failure clears the name and position and counts as a change, so
                    // listeners are told about the reset.
                    ClearPositionValues();
                    ShowUserMessage("Error", e.Message);
                    propertyChanged = true;
                }
            }
            if (propertyChanged)
            {
                base.NotifyPropertiesChangedProgramatically();
                RaiseObjectChangedEvent();
            }
            else
                if (changed > DateTime.MinValue)
                SetChangedDateTime(changed);
        }

        /// <summary>
        /// Also empties the file name, so GetFullWWSPath returns an empty string until a new file
        /// is chosen.
        /// </summary>
        private void ClearPositionValues()
        {
            wecsClimFileName = "";
            coord = CoordinateSystemDefinition.CoordinateSystem.Global;
            xPos = 0;
            yPos = 0;
            zPos = 0;
        }

        public override bool AllowToRun()
        {
            // Dispatches on IsTwsFile, not on the private tws field.
            if (IsTwsFile)
            {
                return AllowTwsToRun();
            }
            else
            {
                return AllowWwsToRun();
            }
        }

        /// <summary>
        /// Blocks the run if the wind field module reports missing files and lists the first three
        /// characters of each name. For example, names 030a and 120b give "030, 120". If nothing is
        /// missing, the result is IsValid().
        /// </summary>
        private bool AllowTwsToRun()
        {
            string[] missingRedPhiFiles = projectProperties.WindFieldProperties.GetMissingRedPhiFileNames();
            if ((missingRedPhiFiles != null) && (missingRedPhiFiles.GetLength(0) > 0))
            {
                string msg = "The Wind Resources module uses input from the climatology files (.tws files) from all visible climatology points in order to calibrate the wind database before the accumulated wind resouces are calculated.\n\nWind field data is missing for the following sector angles:\n   ";
                string sep = "";
                for (int i = 0; i < missingRedPhiFiles.GetLength(0); i++)
                {
                    // Substring(0, 3) needs every reported name to have at least three characters.
                    msg = msg + sep + missingRedPhiFiles[i].Substring(0, 3);
                    sep = ", ";
                }
                ShowUserMessage("Missing wind field data", msg + ".\n\nYou must rerun the Wind Field module for these sector angles!");
                return false;
            }
            return IsValid();
        }

        /// <summary>
        /// Gathers every failing condition into one text and shows it once through MessageBox. A
        /// missing or unreadable dtm.log stops the check at once with its own error.
        /// </summary>
        private bool AllowWwsToRun()
        {
            string errorCondition = "";

            int heightReducedWindBase = projectProperties.WindFieldProperties.HeightReducedDataBase;
            float minHeight = 0;
            try
            {
                // The lower height bound is the MinHeight read from dtm/dtm.log under the project
                // folder.
                minHeight = (new FileParserDtmLog(projectProperties.Folder + Path.DirectorySeparatorChar + "dtm" + Path.DirectorySeparatorChar + "dtm.log").GetDtmLogData().MinHeight);
            }
            catch (Exception ex)
            {
                ShowUserMessage("Error", ex.Message);
                return false;
            }

            // Both bounds are exclusive: with a minimum of 10 and a reduced database height of
            // 200, a ZPos of 10 or 200 fails and 11 passes.
            if ((zPos <= minHeight) || (zPos >= heightReducedWindBase))
            {
                errorCondition = "The height above ground for the transferred climatology '" + Name + " must be between " + minHeight + " and " + heightReducedWindBase + ".\n\n" + minHeight + " is the height in meters from the ground to the first node in the numerical model. " + heightReducedWindBase + " is the height of the reduced wind database, as defined in the Wind Fields module. You can not transfer the climatology to a height above the reduced wind database, because wind data is required in order to calculate the changes in the wind rose for the climatology as it is transferred from one point to another.\n\nPlease make the following changes in the Wind Fields module in order to increase the height of the reduced wind database:\n   1) Set the new value for the height of the reduced wind database.\n   2) Set 'Use previous run as input' to 'true' (only available if you are not doing nesting from mesoscale).\n   3) Set 'Number of iterations' to 1 if you are not doing nesting from mesoscale, or to a higher number (default 200) if you are doing nesting.\n   4) Specify to run your simulations for ALL sector angles that are specified in the climatology files (*.wws) in your project.\n   5) Click start!\n\n";
            }
            // Here the missing-file query is given this object's wws path, while the tws check
            // calls it without an argument.
            string[] missingRedPhiFiles = projectProperties.WindFieldProperties.GetMissingRedPhiFileNames(projectProperties.Folder + Path.DirectorySeparatorChar + "climatology" + Path.DirectorySeparatorChar + Weather + ".wws");
            if ((missingRedPhiFiles != null) && (missingRedPhiFiles.GetLength(0) > 0))
            {
                errorCondition = errorCondition + "In order to transfer the wind rose for the '" + Weather + "'.wws climatology file, we need a complete reduced wind database for all sector angles in the wws file. \n\nWind field data is missing for the following sector angles:\n   ";
                string sep = "";
                for (int i = 0; i < missingRedPhiFiles.GetLength(0); i++)
                {
                    errorCondition = errorCondition + sep + missingRedPhiFiles[i].Substring(0, 3);
                    sep = ", ";
                }
            }
            // An empty text means both checks passed; otherwise the two messages are joined,
            // height first.
            if (errorCondition.Length > 0)
            {
                System.Windows.Forms.MessageBox.Show("You may not run this module because of the following condition: " + errorCondition, "Error");
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// WECS object whose power curve name is stored in wecsClimFileName and whose pws file is
    /// copied into the layout's object folder.
    /// </summary>
    public class ObjectWECSProperties : ObjectProperties
    {
        /// <summary>
        /// Both folders are filled in by Initialize and read by VerifyPWSFile.
        /// </summary>
        string pwsSourceFolder = "";
        string pwsDestinationFolder = "";

        public ObjectWECSProperties(ObjectProperties o, string name, ObjectsProperties propCollection) : base(o, name, ObjectType.WECS, propCollection)
		{
            Initialize();
        }

        public ObjectWECSProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, string name) : base(projectProperties, modulePropertiesMonitor, name, ObjectType.WECS)
        {
            Initialize();
        }

        public ObjectWECSProperties(ProjectProperties projectProperties, ObjectsProperties modulePropertiesMonitor, DataSet.LayoutParameters.ObjectPointRow objectPointRow, DateTime lastSaved, bool tws) : base(projectProperties, modulePropertiesMonitor, objectPointRow, lastSaved, tws)
        {
            Initialize();
        }

        /// <summary>
        /// Runs from every constructor. It must set both folders before VerifyPWSFile uses them. An
        /// empty name falls back to dummy_2000, so VerifyPWSFile then looks for dummy_2000.pws.
        /// </summary>
        private void Initialize()
        {
            pwsSourceFolder = EvbeRenEnvironment.Value.PowerCurveFolder;
            pwsDestinationFolder = projectProperties.LayoutFolder + "\\object";

            if (string.IsNullOrEmpty(wecsClimFileName))
            {
                wecsClimFileName = "dummy_2000";
            }
            VerifyPWSFile();
        }

        /// <summary>
        /// Copies the power curve file only when a name is set and &lt;name&gt;.pws is absent from
        /// the destination. Any exception during the copy reassigns the name to empty through the
        /// PowerCurve setter.
        /// </summary>
        private void VerifyPWSFile()
        {
            string copiedFileName = "";
            if (PowerCurve.Trim() != "" && !File.Exists(pwsDestinationFolder + Path.DirectorySeparatorChar + PowerCurve + ".pws"))
            {
                        try
                        {
                            copiedFileName = CopyObjectFile_ReturnName(PowerCurve.Trim(), "pws", pwsSourceFolder, pwsDestinationFolder);
                            ShowUserMessage("Information", "The file '" + copiedFileName + "' has been copied from '" + pwsSourceFolder + "' to '" + pwsDestinationFolder + "'.");
                        }
                        catch (Exception)
                        {
                            PowerCurve = "";
                        }
            }
        }

        [StatefulProperty]
        [Description("PowerCurveDesc")]
        [Category("CharacteristicsCat")]
        [Editor(typeof(PowerCurveFileNameEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public string PowerCurve
        {
            get
            {
                return wecsClimFileName;
            }

            set
            {
                // Only FileNotFoundException is caught, so other copy errors propagate to the
                // caller.
                if (value != wecsClimFileName)
                {
                    string copiedFileName = "";
                    try
                    {
                        copiedFileName = CopyObjectFile_ReturnName(value, "pws", EvbeRenEnvironment.Value.PowerCurveFolder, projectProperties.LayoutFolder + "\\object");
                        ShowUserMessage("Information", "The file '" + copiedFileName + "' has been copied from '" + EvbeRenEnvironment.Value.PowerCurveFolder + "' to '" + projectProperties.LayoutFolder + "\\object'.");
                    }
                    catch (FileNotFoundException ex)
                    {
                        ShowUserMessage("Error", "File " + ex.FileName + " not found. You must specify a valid file name.");
                        return;
                    }
                    // The stored name is the one CopyObjectFile_ReturnName returns, not the value
                    // typed.
                    if (copiedFileName != null)
                    {
                        wecsClimFileName = copiedFileName;
                        SetChangedDateTime();
                    }
                }
            }
        }

        [StatefulProperty]
        [Description("HubHeightDesc")]
        [Category("CharacteristicsCat")]
        public double HubHeight
        {
            get
            {
                return hubHeight;
            }

            set
            {
                if (value != hubHeight)
                {
                    // Zero or negative heights show the resource message and keep the old value.
                    if (value <= 0)
                    {
                        ShowUserMessage("Error", (string)Resource.Get()["Objects.InvalidHubHeight"]);
                    }
                    else
                    {
                        hubHeight = value;
                        // A valid hub height also becomes zPos, so the position height follows it.
                        zPos = value;
                        SetChangedDateTime();
                        RaiseObjectChangedEvent();
                    }
                }
            }
        }

        [StatefulProperty()]
        [Description("RotorDiameterDesc")]
        [Category("CharacteristicsCat")]
        public double RotorDiameter
        {
            get { return rotorDiameter; }

            set
            {
                if (value != rotorDiameter)
                {
                    // Zero or negative diameters are rejected with a message; an equal value
                    // raises no event.
                    if (value <= 0)
                    {
                        ShowUserMessage("Error", (string)Resource.Get()["Objects.InvalidRotorDiameter"]);
                    }
                    else
                    {
                        rotorDiameter = value;
                        SetChangedDateTime();
                        RaiseObjectChangedEvent();
                    }
                }
            }
        }

		[StatefulProperty()]
        [Description("RotationSpeedDesc")]
		[Category("CharacteristicsCat")]
		[DefaultValue(DEFAULT_WECS_ROTSPEED)]
		public int RotationSpeed
		{
		    get {return rotationSpeed;}

		    set 
		    {
		        // The sign check comes before the equality check, so a zero or negative value
		        // always shows the message, even if it equals the current speed.
		        if (value <= 0)
		            ShowUserMessage("Error", (string)Resource.Get()["Objects.RotSpeedMustBeMoreThan0"]);
                else if (value != rotationSpeed)
		        {
                    rotationSpeed = value;
		            SetChangedDateTime();
		            RaiseObjectChangedEvent();
		        }
		    }
		}

		[StatefulProperty()]
		[Description("FacingWindDirectionDesc")]
		[Category("CharacteristicsCat")]
		[DefaultValue(DEFAULTFACINGDIRECT)]
		public int FacingWindDirection
		{
		    get {return facingWindDirection;}

		    set
		    {
		        // Any integer is accepted, with no range check; only an actual change stamps the
		        // time and raises the event.
		        if (value != facingWindDirection)
		        {
		            facingWindDirection = value;
		            SetChangedDateTime();
		            RaiseObjectChangedEvent();
		        }
		    }
		}

		[StatefulProperty()]
		[Description("ZPosDesc")]
		[Category("PositionCat")]
		[DefaultValue(0f)]
        [Browsable(false)]
		public virtual float ZPos
		{
		    get {return 99f;}

		    set 
		    {
		        if (value != zPos)
		        {
		            zPos = value;
		            SetChangedDateTime();
		            RaiseObjectChangedEvent();
		        }
		    }
		}
	}

    /// <summary>
    /// Exposes an array of projects as one read-only Projects property; the array is kept by
    /// reference, so later changes to its elements show through.
    /// </summary>
    public class ProjectListProperties
    {
        private ProjectProperties[] projectProperties;

        public ProjectListProperties(ProjectProperties[] projectProperties)
        {
            this.projectProperties = projectProperties;
        }

        [Description("The project list")]
        public ProjectProperties[] Projects
        {
            get
            {
                return projectProperties;
            }
        }
    }
}
