/*
 * Holds and checks the settings of a transferred-climatology point: the weather file it reads, its
 * coordinates and height, and its sector and bin counts. Choosing a file through Weather copies it
 * into the project's climatology folder, stores only its bare name, and reads the position back
 * through SetValuesFromWWSFile. The tws field picks the file suffix and parse mode, while
 * IsTwsFile shows or hides the sector and bin properties and decides which check AllowToRun
 * performs. Setters stamp a change time, and SetValuesFromWWSFileIfChanged compares that stamp
 * with the file's write time so that only newer files are reread.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Resources;
using SystemFrameworks;
using SystemFrameworks.Enums;
using SystemFrameworks.Editor;
using static SystemFrameworks.DataSet.LayoutParameters;
using SystemFrameworks.Utils;


namespace SystemFrameworks.DataObject
{
	public class ObjectMidPointProperties : ObjectProperties   
	{

		/// <summary>
		/// Selects the .tws suffix and the tws parse mode in GetFullWWSPath and
		/// SetValuesFromWWSFile. Weather sets it together with IsTwsFile, but the first two
		/// constructors leave it false.
		/// </summary>
		private bool tws;

		private void InitializeComponent()
		{
		}

		/// <summary>
		/// Starts with no weather file. With an empty name, SetValuesFromWWSFileIfChanged clears
		/// the position only when climFileName still holds a non-blank name, and otherwise does
		/// nothing.
		/// </summary>
		public ObjectMidPointProperties( ObjectProperties o, string name, ObjectsProperties propCollection) : base ( o, name, Enums.ObjectType.TransferredClimatology, propCollection) 
		{
			wecsClimFileName =  "";
			SetValuesFromWWSFileIfChanged();
			SetPropertyVisibility("NumberofSectors",false);
			SetPropertyVisibility("NumberofBins",false);
		}
		
		public ObjectMidPointProperties(ProjectProperties projectProperties, 
										ObjectsProperties modulePropertiesMonitor, 
										string name) : base(projectProperties,modulePropertiesMonitor,name,Enums.ObjectType.TransferredClimatology)
		{
			wecsClimFileName =  "";
			SetValuesFromWWSFileIfChanged();
			SetPropertyVisibility("NumberofSectors",false);
			SetPropertyVisibility("NumberofBins",false);
		}
		
		/// <summary>
		/// Restores a saved point. The tws flag passed in chooses the suffix for the reread that
		/// follows and whether the sector and bin properties are shown.
		/// </summary>
		public ObjectMidPointProperties(ProjectProperties projectProperties, 
			ObjectsProperties modulePropertiesMonitor, 
			ObjectPointRow objectPointRow,
			DateTime lastSaved, bool tws) : base(projectProperties,modulePropertiesMonitor,objectPointRow,lastSaved, tws)
		{

			// Must be set before the reread so that GetFullWWSPath looks for the .tws file rather
			// than the .wws file.
			this.tws = tws;
			SetValuesFromWWSFileIfChanged();
			if (tws)
			{
				SetPropertyVisibility("NumberofSectors",true);
				SetPropertyVisibility("NumberofBins",true);
			}
			else
			{
				SetPropertyVisibility("NumberofSectors",false);
				SetPropertyVisibility("NumberofBins",false);
			}
		}

		#region Description attributes

		/// <summary>
		/// Equal or negative values are ignored without a message. An accepted value stamps the
		/// change time and raises the object-changed event.
		/// </summary>
		[StatefulProperty]
		[Description("RotationSpeedDesc")]                
		[Category("CharacteristicsCat")]
		[DefaultValue(DEFAULT_CLIMATOLOGY_ROTSPEED)]
		public int RotationSpeed 
		{ 
			get
			{
				return this.rotationSpeed;
			}
			set 
			{ 
				if (value != this.rotationSpeed && value >= 0)
				{
					this.rotationSpeed = value;
					SetChangedDateTime();
					RaiseObjectChangedEvent();
				}
			}
		}

		/// <summary>
		/// Passes straight through to the base position. The override only adds the position
		/// category and description shown in the grid.
		/// </summary>
		[StatefulProperty]
		[Description("ObjectTransferredClimatologyProperties.XVal")]
		[Category("PositionCat")]
		[DefaultValue(0f)]
		public override double XPos 
		{ 
			get
			{
				return base.XPos;
			}
			set 
			{ 
				base.XPos = value;
			}
		}

		[StatefulProperty]
		[Description("ObjectTransferredClimatologyProperties.YVal")]
		[Category("PositionCat")]
		[DefaultValue(0f)]
		public override double YPos 
		{ 
			get
			{
				return base.YPos;
			}
			set 
			{ 
				base.YPos = value;
			}
		}

		[StatefulProperty]
		[Description("ObjectTransferredClimatologyProperties.ZVal")]
		[Category("PositionCat")]
		[DefaultValue(0f)]
		public double ZPos 
		{ 
			get
			{
				return this.zPos;
			}
			set 
			{ 
				// Setting the same height does nothing, and a refused height keeps the old value.
				if (value != this.zPos)
				{
                    // Zero and negative heights are refused here. The real range check against
                    // the terrain and the reduced wind database happens in AllowWwsToRun.
                    if (value <= 0)
                    {
                        ShowUserMessage("Error", "Height above ground must be greater than zero!");
                    }
                    else
                    {
                        this.zPos = value;
                        SetChangedDateTime();
                        RaiseObjectChangedEvent();
                    }
				}
			}
		}
		
		/// <summary>
		/// Accepts 1 to 37 inclusive; 0 or 38 shows the InvalidNumberofSectors message and keeps
		/// the old value. An accepted value only stamps the change time and raises no
		/// object-changed event.
		/// </summary>
		[StatefulProperty]
		[Category("CharacteristicsCat")]
		[DefaultValue(DEFAULTNUMBEROFSECTORS)]
		public int NumberofSectors 
		{ 
			get
			{
				return this.numberOfSectors;
			}
			set 
			{ 
				if (value != this.numberOfSectors)
				{
					if ((value < 1) || (value > 37))
					{
						ShowUserMessage("Error",(string)Resource.Get()["Objects.InvalidNumberofSectors"]);		
					}
					else
					{
						this.numberOfSectors = value;
						SetChangedDateTime();
					}
				}
			}
		}
		
		/// <summary>
		/// Follows the same pattern with the range 1 to 51 inclusive: 51 is kept and 51.5 is
		/// refused. Because the value is a double, fractional counts such as 2.5 pass the check.
		/// </summary>
		[StatefulProperty]
		[Category("CharacteristicsCat")]
		[DefaultValue(50f)]
		public double NumberofBins 
		{ 
			get
			{
				return this.numberOfBins;
			}
			set 
			{ 
				if (value != this.numberOfBins)
				{
					if ((value < 1) || (value > 51))
					{
						ShowUserMessage("Error",(string)Resource.Get()["Objects.InvalidNumberofBins"]);		
					}
					else
					{
						this.numberOfBins = value;
						SetChangedDateTime();
					}
				}
			}
		}

        /// <summary>
        /// Hidden from the grid. A change shows the sector and bin properties when true and hides
        /// them when false, then stamps the change time. It leaves the tws field alone.
        /// </summary>
        [StatefulProperty]
        [Category("CharacteristicsCat")]
        [DefaultValue(false)]
        [Browsable(false)]
        public bool IsTwsFile
        {
            get
            {
                return this.isTwsFile;
            }
            set
            {
                if (value != this.isTwsFile)
                {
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
                    this.isTwsFile = value;
                    SetChangedDateTime();
                }            
            }
        }

        /// <summary>
        /// Stores the bare file name without folder or suffix. The getter returns that name, and
        /// GetFullWWSPath rebuilds the full path from it.
        /// </summary>
        [StatefulProperty]
        [Description("ObjectTransferredClimatologyProperties.Weather")]
        [Category("CharacteristicsCat")]
        [Editor(typeof(ClimatologyFileNameEditor), typeof(UITypeEditor))]
		public string Weather 
		{ 
			get
			{
				return this.wecsClimFileName;
			}
			set 
			{ 
				if (value != this.wecsClimFileName)
				{
                    // Any name not ending in ".wws" is handled as a tws file. The suffix test
                    // ignores case, so "X.WWS" is a wws file too.
                    if (value.ToLower().EndsWith(".wws"))
                    {
                        // IsTwsFile already hides both properties when it flips. The two calls
                        // below also cover the case where it was already false.
                        IsTwsFile = false;
                        SetPropertyVisibility("NumberofSectors", false);
                        SetPropertyVisibility("NumberofBins", false);
                        string climDirectory = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology";
                        string fileNameNoSuffix = "";
                        string newFileName = "";
                        try
                        {
                            fileNameNoSuffix = GetFileNameNoFolderOrSuffix(value);
                            newFileName = climDirectory + Path.DirectorySeparatorChar + fileNameNoSuffix + ".wws";
                            // Copies only when the given path exists and the climatology folder
                            // has no file of that name. A path that does not exist, such as a bare
                            // name, is not copied, and only its reduced name is kept.
                            if (File.Exists(value) && !File.Exists(newFileName))
                            {
                                File.Copy(value, newFileName);
                                ShowUserMessage("File copy", "The wws file has been copied to folder '" + climDirectory + "'");
                            }
                            else if (File.Exists(value) && File.Exists(newFileName) && !value.ToLower().Equals(newFileName.ToLower()))
                            {
                                ShowUserMessage("Warning", "Cannot copy file '" + value + "' to folder '" + climDirectory + "' because a file with the same name already exists. Using the existing file.");
                            }

                        }
                        catch (Exception e)
                        {
                            // A failure while reducing the name or copying reports the message and
                            // returns before the stored name or position changes.
                            ShowUserMessage("Error", e.Message);
                            return;
                        }

                        this.wecsClimFileName = fileNameNoSuffix;

                        string absolutWeatherFileName = "";
                        // A blank name leaves the path empty, and SetValuesFromWWSFile then clears
                        // the position and treats it as changed.
                        if (fileNameNoSuffix.Trim().Length > 0)
                        {
                            absolutWeatherFileName = climDirectory + Path.DirectorySeparatorChar + fileNameNoSuffix + ".wws";
                        }
                        else
						{
                            string message = "You must specify a climatology file or you must remove the climatology object.";

                            // The extra text is added only when no active climatology point
                            // remains and the results settings still normalise against a reference
                            // object.
                            if (!projectProperties.ObjectsProperties.HasActiveClimatologyPoint() && projectProperties.ResultsProperties.IsNormalisingReferenceObject())
                                message += "\n\nYour Results module is specifying that one of the variables should normalise with respect to reference objects (i.e. a climatology object).\n\nYou must either update the Results module so that no results variables normalise with respect to reference objects, or you must define a visible climatology object again!";

                            ShowUserMessage("Warning", message);
                        }
                        // Must come before the read so that the parser works in wws mode.
                        tws = false;
                        SetValuesFromWWSFile(absolutWeatherFileName.Trim(), DateTime.Now);
                    }
                    else
                    {
                        IsTwsFile = true;
                        SetPropertyVisibility("NumberofSectors", true);
                        SetPropertyVisibility("NumberofBins", true);
                        
                        string climDirectory = projectProperties.Folder + Path.DirectorySeparatorChar + "climatology";
                        string fileNameNoSuffix="";
                        string newFileName="";
                        try
                        {
                            fileNameNoSuffix = GetFileNameNoFolderOrSuffix(value); 
                            newFileName = climDirectory + Path.DirectorySeparatorChar + fileNameNoSuffix + ".tws";
                            if (File.Exists(value) && !File.Exists(newFileName))
                            {
                                File.Copy(value, newFileName);
                                ShowUserMessage("File copy", "The tws file has been copied to folder '" + climDirectory + "'");
                            }
                            else if (File.Exists(value) && File.Exists(newFileName) && !value.ToLower().Equals(newFileName.ToLower()))
                            {
                                ShowUserMessage("Warning", "Cannot copy file '" + value + "' to folder '" + climDirectory + "' because a file with the same name already exists. Using the existing file.");
                            }
                        }
                        catch (Exception e)
                        {
                            ShowUserMessage("Error", e.Message);
                            return;
                        }
                        this.wecsClimFileName = fileNameNoSuffix;

                        string absolutWeatherFileName = "";
                        if (fileNameNoSuffix.Trim().Length > 0)
                        {
                            absolutWeatherFileName = climDirectory + Path.DirectorySeparatorChar + fileNameNoSuffix + ".tws";
                        }
                        else
						{
                            string message = "You must specify a climatology file or you must remove the climatology object.";

                            if (!projectProperties.ObjectsProperties.HasActiveClimatologyPoint() && projectProperties.ResultsProperties.IsNormalisingReferenceObject())
                                message += "\n\nYour Results module is specifying that one of the variables should normalise with respect to reference objects (i.e. a climatology object).\n\nYou must either update the Results module so that no results variables normalise with respect to reference objects, or you must define a visible climatology object again!";

                            ShowUserMessage("Warning", message);
						}
                        // Is set before reading so that GetWwsData parses in tws mode. Unlike the
                        // wws branch, this branch also stamps the change time and notifies the
                        // grid even when the position did not change.
                        tws = true;
                        SetValuesFromWWSFile(absolutWeatherFileName.Trim(), DateTime.Now);
                        SetChangedDateTime();
                        NotifyPropertiesChangedProgramatically();
                    }
				}
			}
		}
		
		/// <summary>
		/// Rereads the weather file only when needed. If there is no usable path (blank name or no
		/// file on disk) and climFileName is non-blank, the position is cleared with no date.
		/// Otherwise the file is read only when its last write time is later than the stored change
		/// time. That write time is passed on, so an unchanged position records it as the new
		/// change time and later calls skip the same file.
		/// </summary>
		public void SetValuesFromWWSFileIfChanged() 
		{
            string absolutWeatherFileName = GetFullWWSPath();	
								
            if (absolutWeatherFileName.Trim().Length == 0 && climFileName != null && climFileName.Trim().Length > 0)
            {
                SetValuesFromWWSFile(absolutWeatherFileName, DateTime.MinValue);
            }
            else if (File.Exists(absolutWeatherFileName) && File.GetLastWriteTime(absolutWeatherFileName) > base.GetChangedDateTime())
            {
                SetValuesFromWWSFile(absolutWeatherFileName, File.GetLastWriteTime(absolutWeatherFileName));
            }
		}
		
		/// <summary>
		/// Rereads the current weather file and records changed as the change time if the position
		/// is unchanged. With no usable path, it resets the name and puts the point at 0, 0, 0 in
		/// the Local system; ClearPositionValues uses Global instead.
		/// </summary>
		public void SetValuesFromWWSFile(DateTime changed) 
		{

            string absolutWeatherFileName = GetFullWWSPath();
			if (absolutWeatherFileName.Length > 0)
				SetValuesFromWWSFile(absolutWeatherFileName,changed);
			else
			{
				this.wecsClimFileName = "";
				this.coord = CoordinateSystemDefinition.CoordinateSystem.Local;
				xPos = 0.0;
				yPos = 0.0;
				zPos = 0.0;
                NotifyPropertiesChangedProgramatically();
                RaiseObjectChangedEvent();
			} 
		}

        /// <summary>
        /// Builds the project folder, then climatology, then the name, with .tws when the tws field
        /// is set and .wws otherwise. Returns an empty string when the name is blank.
        /// </summary>
        private string GetFullWWSPath()
        {
            string absolutWeatherFileName = "";
            if (wecsClimFileName != null && wecsClimFileName.Trim().Length > 0)
            {
                if (tws)
                {
                    absolutWeatherFileName = projectProperties.Folder + System.IO.Path.DirectorySeparatorChar + "climatology" +
                        System.IO.Path.DirectorySeparatorChar + Weather + ".tws";
                }
                else
                {
                    absolutWeatherFileName = projectProperties.Folder + System.IO.Path.DirectorySeparatorChar + "climatology" +
                        System.IO.Path.DirectorySeparatorChar + Weather + ".wws";                    
                }    
                //Non-existing files returns empty path
                if (!System.IO.File.Exists(absolutWeatherFileName))
                    absolutWeatherFileName = "";
            }
            return absolutWeatherFileName;
        }

        /// <summary>
        /// Loads the coordinate system and position from the file and decides whether anything
        /// moved. An empty name, or any exception while parsing, clears the name and position and
        /// counts as a change. A change notifies the grid and raises the object-changed event. No
        /// change only records changed as the change time, and only if it is later than
        /// DateTime.MinValue.
        /// </summary>
        private void SetValuesFromWWSFile(string fileName, DateTime changed)
		{
			bool changedXYZ = false;
			if (fileName.Trim().Length == 0)
			{
				ClearPositionValues();
				changedXYZ = true;
			}
			else
			{
				try
				{
					FileParserWws parser = new FileParserWws(fileName);
					FileParserWws.WwsData wwsData = parser.GetWwsData(tws);

				    // Runs before the comparison, so if it throws, the catch clears the position.
				    ValidateCoordinateSystem( CoordinateSystemDefinition.GetCoordinateSystem(wwsData.Coordsys));
				    // Values are compared exactly, so a file that matches the stored system and
				    // coordinates raises no event.
				    if (this.coord == CoordinateSystemDefinition.GetCoordinateSystem(wwsData.Coordsys) &&
						this.xPos == wwsData.XPos &&
						this.yPos == wwsData.YPos &&
						this.zPos == wwsData.ZPos)
					{
						changedXYZ = false;
					}
					else
					{
						changedXYZ = true;
					}
					this.coord = CoordinateSystemDefinition.GetCoordinateSystem(wwsData.Coordsys);
					this.xPos = wwsData.XPos;
					this.yPos = wwsData.YPos;
					this.zPos = wwsData.ZPos;
				}
				catch (Exception e)
				{
					ClearPositionValues();
					ShowUserMessage("Error", e.Message);
					changedXYZ = true;
				}
			}
			if (changedXYZ)
			{
                NotifyPropertiesChangedProgramatically();
                RaiseObjectChangedEvent();
			}
			else
			{
				if (changed > DateTime.MinValue)
					SetChangedDateTime(changed);
			}
		}

		/// <summary>
		/// Resets to the Global coordinate system at the origin and forgets the file name.
		/// </summary>
		private void ClearPositionValues()
		{
			this.wecsClimFileName = "";
			this.coord = CoordinateSystemDefinition.CoordinateSystem.Global;
			this.xPos = 0.0;
			this.yPos = 0.0;
			this.zPos = 0.0;
		}

        //Checks whether the module is able to run based on the values of the properties.
        //Called by the user interface
        public override bool AllowToRun()
        {
            
            // Chooses the check by IsTwsFile, not by the tws field.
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
        /// Fails when the wind field reports any missing reduced files, listing the first three
        /// characters of each name as sector angles. Otherwise the result comes from IsValid.
        /// </summary>
        private bool AllowTwsToRun()
        {
            string[] missingRedPhiFileNames = this.projectProperties.WindFieldProperties.GetMissingRedPhiFileNames();
            if (missingRedPhiFileNames != null && missingRedPhiFileNames.GetLength(0) > 0)
            {
                string message = "The Wind Resources module uses input from the climatology files (.tws files) from all visible climatology points in order to calibrate the wind database before the accumulated wind resouces are calculated.\n\nWind field data is missing for the following sector angles:\n   ";
                string comma = "";
                for (int i = 0; i < missingRedPhiFileNames.GetLength(0); i++)
                {
                    message += comma + missingRedPhiFileNames[i].Substring(0, 3);
                    comma = ", ";
                }
                ShowUserMessage("Missing wind field data", message + ".\n\nYou must rerun the Wind Field module for these sector angles!");

                return false;
            }
            return IsValid();
        }

        /// <summary>
        /// Collects every failed condition into one message shown in a message box, and returns
        /// true only when none failed. An unreadable dtm.log shows its own error and fails at once.
        /// </summary>
        private bool AllowWwsToRun()
        {
            string errorMessage = "";
            float minHeight=0;
            try
            {
                string dtmLogFile = this.projectProperties.Folder + Path.DirectorySeparatorChar + "dtm" + Path.DirectorySeparatorChar + "dtm.log";
                FileParserDtmLog parserDtmLog = new FileParserDtmLog(dtmLogFile);
                FileParserDtmLog.DtmLogData dldata = parserDtmLog.GetDtmLogData();
                minHeight = dldata.MinHeight; 
            }
            catch (Exception e)
            {
                ShowUserMessage("Error", e.Message);
                return false;
            }

            int heightReducedDataBase = projectProperties.WindFieldProperties.HeightReducedDataBase;

                    
            // Both bounds are exclusive. With a minimum height of 10 and a reduced database height
            // of 500, 10 and 500 fail while 11 and 499 pass.
            if (zPos <= minHeight || zPos >= heightReducedDataBase)
            {
                errorMessage += "The height above ground for the transferred climatology '" + Name + " must be between " + minHeight + " and " + heightReducedDataBase + ".\n\n" +
                    minHeight + " is the height in meters from the ground to the first node in the numerical model. " +
                    heightReducedDataBase + " is the height of the reduced wind database, as defined in the Wind Fields module. You can not transfer the climatology to a height " +
                    "above the reduced wind database, because wind data is required in order to calculate the changes in the wind rose for the climatology as it is transferred from one point to another." +
                    "\n\nPlease make the following changes in the Wind Fields module in order to increase the height of the reduced wind database:\n   " +
                    "1) Set the new value for the height of the reduced wind database.\n" +
                    "   2) Set 'Use previous run as input' to 'true' (only available if you are not doing nesting from mesoscale).\n" +
                    "   3) Set 'Number of iterations' to 1 if you are not doing nesting from mesoscale, or to a higher number (default 200) if you are doing nesting.\n" +
                    "   4) Specify to run your simulations for ALL sector angles that are specified in the climatology files (*.wws) in your project.\n" +
                    "   5) Click start!" +
                    "\n\n";
            }
            // Unlike the tws check, this asks only for the files needed by this point's own .wws
            // file.
            string[] missingRedPhiFileNames = projectProperties.WindFieldProperties.GetMissingRedPhiFileNames(this.projectProperties.Folder + Path.DirectorySeparatorChar + "climatology" + Path.DirectorySeparatorChar + Weather + ".wws");
            if (missingRedPhiFileNames != null && missingRedPhiFileNames.GetLength(0) > 0)
            {
                errorMessage += "In order to transfer the wind rose for the '" + Weather + "'.wws climatology file, we need a complete reduced wind database for all sector angles in the wws file. \n\nWind field data is missing for the following sector angles:\n   ";
                string comma = "";
                for (int i = 0; i < missingRedPhiFileNames.GetLength(0); i++)
                {
                    errorMessage += comma + missingRedPhiFileNames[i].Substring(0, 3);
                    comma = ", ";
                }
            }
            if (errorMessage.Length > 0)
            {
                System.Windows.Forms.MessageBox.Show("You may not run this module because of the following condition: " + errorMessage, "Error");
                return false;
            }
            return true;
        }
		#endregion
	}
}
