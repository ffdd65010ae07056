/*
 * Holds the wind field module's editable settings as an object for a property grid. They are
 * loaded from the first WindField row of a ProjectParameters dataset and written back to it in
 * UpdateDataSet. Setters check ranges and report bad input through ShowUserMessage instead of
 * throwing, then stamp the change time and refresh which related properties are shown or
 * read-only. Several checks look on disk for result files for each sector angle or case, in the
 * project's windfield folder, a nested project's folder or a mesoscale data folder, and all of
 * them share one flag that decides whether a missing folder is asked about. Before a run,
 * AllowToRun checks the core count against the license key and the parallel solver rules. Before a
 * save, CheckValidity and UpdateDataSet reject settings that do not fit the chosen nesting mode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.IO;
using SystemFrameworks.DataSet;
using SystemFrameworks.Editor;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;
using System.Globalization;
using System.Drawing.Design;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Text;
using EvbeRen.License;
using EvbeRen.Complete.Common;

namespace SystemFrameworks.DataObject
{
    /// <summary>
    /// Encapsulates an instance of a <see cref="WindField"/> module's properties
    /// </summary>
    [DefaultProperty("Sector")]
    [DefaultMember("Sector")]
    public class WindFieldProperties : ModuleProperties
    {
        /// <summary>
        /// A flag governing whether the properties in this property wrapper are visible in the PropertyGrid control or not
        /// </summary>
        private const bool VISIBLEPROPS = false;

        /// <summary>
        /// A default value indicating that there are no sector runs for this module
        /// </summary>
        public const string WINDFIELDSNOSECTORSRUN = "WindFields.NoSectorsRun";

        /// <summary>
        /// Inner constant defining the "Boundary condition" category of the property wrapper
        /// </summary>
        protected const string BOUNDARY = "BoundaryCat";
        /// <summary>
        /// Inner constant defining the "Physical models" category of the property wrapper
        /// </summary>
        protected const string PHYSICALMODELS = "PhysicalModelsCat";
        /// <summary>
        /// Inner constant defining the "Calculation" category of the property wrapper
        /// </summary>
        protected const string CALCULATION = "CalulationCat";
        /// <summary>
        /// Inner constant defining the "Convergence monitoring" category of the property wrapper
        /// </summary>
        protected const string CONVERGENCEMONITORING = "ConvergenceMonitoring";
        /// <summary>
        /// Inner constant defining the "Output" category of the property wrapper
        /// </summary>
        protected const string OUTPUT = "OutputCat";
        /// <summary>
        /// Inner constant defining the "Actuator Disc" category of the property wrapper
        /// </summary>
        protected const string ACTUATORDISC = "ActuatorDiscCat";

		/// <summary>
		/// Object for checking what EvbeRen editions this module can be run with and what the core limitations are.
		/// </summary>
		private Key _key = new Key();

        /// <summary>
        /// Inner value corresponding to the <see cref="UseMesoInput"/> property
        /// </summary>
        protected bool useMesoInput;
        /// <summary>
        /// Int value behind DoNestingTypeEnum. The constructor forces it to 0 when mesoscale input
        /// is off or the name or folder it needs is empty. The DoNesting setter hands over a
        /// replacement object for any value other than the two activation modes.
        /// </summary>
        protected int doNesting;
        /// <summary>
        /// Path of the nested project's file. GetAnglesForMissingMesoPhiFileNames uses everything
        /// before the last directory separator as that project's folder, and an empty name makes
        /// that check return null.
        /// </summary>
        protected string mesoProjectName = "";
        /// <summary>
        /// Folder of mesoscale case files. The constructor default and the setter both end it with
        /// a directory separator, because case file names are appended to it directly.
        /// </summary>
        protected string mesoscaleDataFolder;
        protected float heightBoundaryLayer = 500.0f;
        protected float velocityBoundaryLayer = 10.0f;
        protected int boundaryConditionTop = 0;
        protected bool useInputPreviousRun = false;
        /// <summary>
        /// Number of sector angles. It is set from the loaded row count, from the parsed Sector
        /// string, or directly by SectorCount, which then rebuilds the sector string.
        /// </summary>
        protected int _sectorsCount = 12;
        /// <summary>
        /// Semicolon-separated sector angles, for example "0;30;60". WsConvert.ToIntArray parses
        /// this string wherever files are checked, parallel limits are compared or dataset rows are
        /// written.
        /// </summary>
        protected string sectors = "";
        /// <summary>
        /// Semicolon-separated case numbers in the same form as sectors. Only the mesoscale file
        /// check and UpdateDataSet parse it.
        /// </summary>
        protected string cases = "";
        protected int sweep = 100;
        protected bool conWizard = false;
        protected int heightReduced = 300;
        /// <summary>
        /// Coordinate system in which monitoringSpotValueXpos and monitoringSpotValueYpos are
        /// expressed. Range checks and the middle-of-range defaults are always computed in this
        /// system.
        /// </summary>
        protected CoordinateSystemDefinition.CoordinateSystem monitoringSpotValueCoord = SystemFrameworks.Enums.CoordinateSystemDefinition.CoordinateSystem.Local;
        /// <summary>
        /// X and Y follow the system held in monitoringSpotValueCoord, and the
        /// MonitoringSpotValueCoord setter converts both when that system changes. Z has no such
        /// link and defaults to 80.
        /// </summary>
        protected double monitoringSpotValueXpos = 0;
        protected double monitoringSpotValueYpos = 0;
        protected double monitoringSpotValueZpos = 80;
        /// <summary>
        /// Int form of MonitoringFieldValueEnum, converted both ways by
        /// MonitoringFieldValue2IntConverter. It is written to the dataset as it stands.
        /// </summary>
        protected int monitoringFieldValue = 0;
        /// <summary>
        /// Int form of SolverEnum. The parallel solver values affect core usage, the
        /// cores-per-sector rules and whether a monitoring field value may be set.
        /// </summary>
        private int solver = 0;
        protected bool isCoriolis = false;
        protected int latitude = 45;
        /// <summary>
        /// Int form of TemperatureTypeEnum. A stored 2 is replaced by 0 on load.
        /// </summary>
        protected int temperature = 0;
        protected float referenceTemperature = 288.0f;
        protected float temperatureGradient = 0.0f;
        protected int moninObukhovLength = 100;
        protected float airDensity = 1.225f;
        protected int turbulenceModel = 1;
        protected float referenceHeight = 0.0f;
        protected float windspeedInReferenceHeight = 0.0f;
        protected SectorInputEnum _sectorInputType;
        /// <summary>
        /// Shared by the phi-file and mesoscale-file folder checks. Once the user answers Yes about
        /// a missing folder, later missing folders in either check return null without asking again
        /// for the life of this instance.
        /// </summary>
        private bool askAboutMissingFolder = true;
        protected const bool _sectorsReadOnly = false;
        /// <summary>
        /// Number of sectors run side by side. The Sector setter lowers it to the new sector count,
        /// and UpdateDataSet writes it to the ParallelCores column.
        /// </summary>
        private int _parallelSectors = 1;
        /// <summary>
        /// Cores given to each sector. It is only multiplied into CoreUsage for the two parallel
        /// solvers, and is written to the ParallelSimulationsPerCore column.
        /// </summary>
        private short _numberOfCoresPerSector = 2;
        private float _convergenceValue = 0.005f;
        /// <summary>
        /// Monitoring field value saved while a parallel solver is active. Null means nothing is
        /// saved, so the value is restored at most once.
        /// </summary>
        protected int? _monitoringFieldLastValue;
        private RadialDistributionEnum _radialDistribution;
        /// <summary>
        /// Source term for the actuator disc model. The setter refuses negative values, and the
        /// property is shown only for actuator disc refinement.
        /// </summary>
        private float _keSource = 0.0f;
        private bool _runInBatchMode = false;

        /// <summary>
        /// Constructor for <see cref="WindField"/> instances
        /// </summary>
        /// <param name="projectParameters">The <see cref="ProjectParameters"/> data-set to initialize the property-object with</param>
        /// <param name="projectProperties">The <see cref="ProjectProperties"/> instance to use as a reference</param>
        public WindFieldProperties(ProjectParameters projectParameters, ProjectProperties projectProperties)
        {
            // Assigned first, because the coordinate checks, the middle-of-range defaults and the
            // final visibility refresh below all read projectProperties.DTMProperties.
            this.projectProperties = projectProperties;
            SetSavedDateTime(projectProperties.Modified);
            // A row without LastChanged gets the current time written into the dataset itself, so
            // loading can change the ProjectParameters passed in.
            if (projectParameters.WindField[0].IsLastChangedNull())
                projectParameters.WindField[0].LastChanged = DateTime.Now;
            SetChangedDateTime(projectParameters.WindField[0].LastChanged);                        
            mesoProjectName = projectParameters.WindField[0].MesoProjectName;
            // A row without a folder falls back to the environment's mesoscale folder plus a
            // directory separator, matching the trailing-separator form the setter keeps.
            this.mesoscaleDataFolder = projectParameters.WindField[0].IsMesoscaleDataFolderNull() ? EvbeRenEnvironment.Value.MesoscaleFolder + System.IO.Path.DirectorySeparatorChar : projectParameters.WindField[0].MesoscaleDataFolder;
            // The SectorInputType setter is used here rather than the field, so its visibility
            // refresh and notification run. It returns early when the value equals the field's
            // default.
            if (!projectParameters.WindField[0].IsSectorInputTypeNull())
                SectorInputType = (SectorInputEnum)projectParameters.WindField[0].SectorInputType;
            else
                SectorInputType = SectorInputEnum.SectorsUniform;
            ProjectParameters.SectorRow[] sectorRows = projectParameters.WindField[0].GetSectorRows();
            // The count covers every sector row, including any that the loop below leaves out of
            // the string.
            _sectorsCount = sectorRows.GetLength(0);
            string sep = "";
            sectors = "";
            // Builds the semicolon list in row order, keeping only angles in [0, 360). Example:
            // rows 0, 30 and 400 give "0;30".
            for (int i = 0; i < _sectorsCount; i++)
            {
                if ((sectorRows[i].Sector_Column >= 0) && (sectorRows[i].Sector_Column < 360))
                {
                    sectors = sectors + sep + sectorRows[i].Sector_Column;
                    sep = ";";
                }
            }

            // Case rows are filtered by the same [0, 360) test as sectors before they are joined
            // with ';'.
            ProjectParameters.CasesRow[] caseRows = projectParameters.WindField[0].GetCasesRows();
            sep = "";
            cases = "";
            for (int i = 0; i < caseRows.GetLength(0); i++)
            {
                if ((caseRows[i].Cases_Column >= 0) && (caseRows[i].Cases_Column < 360))
                {
                    cases = cases + sep + caseRows[i].Cases_Column;
                    sep = ";";
                }
            }               
            
            useMesoInput = projectParameters.WindField[0].UseMesoInput;            
            // A missing DoNesting marks the last-run hash with HASHCODELASTRUN_UPGRADEVALUE and
            // starts with nesting value 0.
            if (projectParameters.WindField[0].IsDoNestingNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                doNesting = 0;
            }
            else
            {
                doNesting = projectParameters.WindField[0].DoNesting;
            }
            // Mesoscale input switched off always means nesting value 0, whatever the row holds.
            if (!useMesoInput)
                doNesting = 0;
            // Nesting without its project name or data folder is switched off, once doNesting
            // has been read from the row above.
            if ((doNesting == 1) && (mesoProjectName.Length == 0 || mesoProjectName==null) || (doNesting == 2) && (mesoscaleDataFolder.Length == 0 || mesoscaleDataFolder==null))
            {
                useMesoInput = false;
                doNesting = 0;
            }
            heightBoundaryLayer = projectParameters.WindField[0].HeightBoundaryLayer;
            velocityBoundaryLayer = projectParameters.WindField[0].VelocityBoundaryLayer;
            useInputPreviousRun = projectParameters.WindField[0].UseInputPreviousRun;

            // A missing top boundary condition loads as 1, not as the field initialiser 0.
            if (projectParameters.WindField[0].IsBoundaryConditionTopNull())
            {
                boundaryConditionTop = 1;
            }
            else
            {
                boundaryConditionTop = projectParameters.WindField[0].BoundaryConditionTop;
            }

            sweep = projectParameters.WindField[0].Sweep;
            heightReduced = projectParameters.WindField[0].HeightReducedWindData;

            // The same pattern repeats for the newer columns: a null value takes a default and
            // calls SetHashCodeLastRun with HASHCODELASTRUN_UPGRADEVALUE. The final hash call
            // after these blocks sets the value again from the row.
            if (projectParameters.WindField[0].IsIsCoriolisNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                isCoriolis = false;
            }
            else
            {
                isCoriolis = projectParameters.WindField[0].IsCoriolis;
            }

            if (projectParameters.WindField[0].IsLatitudeNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                latitude = 45;
            }
            else
            {
                latitude = projectParameters.WindField[0].Latitude;
            }

            if (projectParameters.WindField[0].IsTemperatureNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                temperature = 0;
            }
            else
            {
                // A stored temperature of 2 is treated like a missing one: it becomes 0 and marks
                // the upgrade value.
                if (projectParameters.WindField[0].Temperature == 2)
                {
                    SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                    temperature = 0;
                }
                else
                {
                    temperature = projectParameters.WindField[0].Temperature;
                }
            }

            if (projectParameters.WindField[0].IsReferenceTemperatureNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                referenceTemperature = 288.0f;
            }
            else
            {
                referenceTemperature = projectParameters.WindField[0].ReferenceTemperature;
            }

            if (projectParameters.WindField[0].IsTemperatureGradientNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                temperatureGradient = 0.0f;
            }
            else
            {
                temperatureGradient = projectParameters.WindField[0].TemperatureGradient;
            }

            // A missing Monin-Obukhov length and, below, a missing turbulence model take defaults
            // without touching the last-run hash.
            if (projectParameters.WindField[0].IsMoninObukhovLengthNull())
                moninObukhovLength = 100;
            else
                moninObukhovLength = projectParameters.WindField[0].MoninObukhovLength;

            if (projectParameters.WindField[0].IsConvergenceWizardNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                conWizard = false;
            }
            else
                conWizard = projectParameters.WindField[0].ConvergenceWizard;

            // A missing convergence value keeps the field initialiser 0.005 and only marks the
            // upgrade value.
            if (projectParameters.WindField[0].IsConvergenceValueNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
            }
            else
                _convergenceValue = projectParameters.WindField[0].ConvergenceValue;


            if (projectParameters.WindField[0].IsAirDensityNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                airDensity = 1.225f;
            }
            else
            {
                airDensity = projectParameters.WindField[0].AirDensity;
            }

            if (projectParameters.WindField[0].IsReferenceHeightNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                referenceHeight = 0.0f;
            }
            else
            {
                referenceHeight = projectParameters.WindField[0].ReferenceHeight;
            }

            if (projectParameters.WindField[0].IsWindspeedInReferenceHeightNull())
            {
                SetHashCodeLastRun(HASHCODELASTRUN_UPGRADEVALUE);
                windspeedInReferenceHeight = 0.0f;
            }
            else
            {
                windspeedInReferenceHeight = projectParameters.WindField[0].WindspeedInReferenceHeight;
            }

            if (projectParameters.WindField[0].IsTurbModNull())
                turbulenceModel = 1;
            else
                turbulenceModel = projectParameters.WindField[0].TurbMod;

            // Without a saved coordinate system, the monitoring spot uses the terrain module's
            // coordinate system.
            if (projectParameters.WindField[0].IsMonitoringSpotValueCoordSysNull())
                monitoringSpotValueCoord = this.projectProperties.DTMProperties.CoordinateSystem;
            else
                monitoringSpotValueCoord = SystemFrameworks.Enums.CoordinateSystemDefinition.GetCoordinateSystem(projectParameters.WindField[0].MonitoringSpotValueCoordSys);
 
            // Stored positions are strings parsed with the invariant culture, so a decimal point
            // reads the same under every locale. A saved X outside the terrain X range, checked in
            // the spot's own coordinate system, is replaced by the rounded middle of that range.
            // For example, a global range of 1000..3001 gives 2000 (2000.5 rounds to even).
            if (!projectParameters.WindField[0].IsMonitoringSpotValueXposNull())
            {
                float defXpos = float.Parse(projectParameters.WindField[0].MonitoringSpotValueXpos, NumberFormatInfo.InvariantInfo);
                try
                {
                    // Only an ApplicationException thrown by the check matters here, and its
                    // return value is not used. Parse failures from float.Parse are not caught by
                    // this block.
                    CoordSysUtility.IsXPosValid(defXpos, monitoringSpotValueCoord, this.projectProperties.DTMProperties);
                    monitoringSpotValueXpos = defXpos;
                }
                catch (ApplicationException)
                {
                    monitoringSpotValueXpos = CoordSysUtility.CalculateMiddleXRange(monitoringSpotValueCoord, this.projectProperties.DTMProperties);
                }
            }
            else
                monitoringSpotValueXpos = (float)System.Math.Round(this.projectProperties.DTMProperties.XMinMax.GetMiddle());
            if (!projectParameters.WindField[0].IsMonitoringSpotValueYposNull())
            {
                float defYpos = float.Parse(projectParameters.WindField[0].MonitoringSpotValueYpos, NumberFormatInfo.InvariantInfo);
                try
                {
                    // Y is validated and defaulted exactly as X above, using the Y helpers and the
                    // terrain's YMinMax range.
                    CoordSysUtility.IsYPosValid(defYpos, monitoringSpotValueCoord, this.projectProperties.DTMProperties);
                    monitoringSpotValueYpos = defYpos;
                }
                catch (ApplicationException)
                {
                    monitoringSpotValueYpos = CoordSysUtility.CalculateMiddleYRange(monitoringSpotValueCoord, this.projectProperties.DTMProperties);
                }
            }
            else
                monitoringSpotValueYpos = (float)System.Math.Round(this.projectProperties.DTMProperties.YMinMax.GetMiddle());
            // Z is parsed with the invariant culture but not range-checked. A missing value gives
            // 80.
            if (!projectParameters.WindField[0].IsMonitoringSpotValueZposNull())
            {
                monitoringSpotValueZpos = float.Parse(projectParameters.WindField[0].MonitoringSpotValueZpos, NumberFormatInfo.InvariantInfo);
            }
            else
                monitoringSpotValueZpos = 80;
            // A missing field value keeps 0.
            if (!projectParameters.WindField[0].IsMonitoringFieldValueNull())
            {
                monitoringFieldValue = projectParameters.WindField[0].MonitoringFieldValue;
            }

            if (projectParameters.WindField[0].IsSolverNull())
                solver = 0;
            else
                solver = projectParameters.WindField[0].Solver;

            // Missing parallel, radial distribution and source columns keep the field
            // initialisers: 1 sector in parallel, 2 cores per sector, the enum default and 0.
            if (!projectParameters.WindField[0].IsParallelCoresNull())
                _parallelSectors = projectParameters.WindField[0].ParallelCores;
            if (!projectParameters.WindField[0].IsParallelSimulationsPerCoreNull())
                _numberOfCoresPerSector = projectParameters.WindField[0].ParallelSimulationsPerCore;
            if (!projectParameters.WindField[0].IsRadialDistributionNull())
                _radialDistribution = (RadialDistributionEnum)projectParameters.WindField[0].RadialDistribution;
            if (!projectParameters.WindField[0].IsKESourceNull())
                _keSource = projectParameters.WindField[0].KESource;

            // If any of the solver and monitoring columns was null, the upgrade value is written
            // into the row's HashCodeLastRun and FoundNullParametersOnInit is set. The read just
            // below then picks up that written value.
            ProjectParameters.WindFieldRow row = projectParameters.WindField[0];
            if (row.IsSolverNull() || row.IsMonitoringFieldValueNull() || row.IsMonitoringSpotValueCoordSysNull() || row.IsMonitoringSpotValueXposNull() || row.IsMonitoringSpotValueYposNull() || row.IsMonitoringSpotValueZposNull())
            {
                projectParameters.WindField[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
                FoundNullParametersOnInit = true;
            }
            // This call decides the loaded hash. It uses the row's HashCodeLastRun, or
            // int.MinValue when that is null, and replaces whatever the earlier SetHashCodeLastRun
            // calls in this constructor set.
            if (projectParameters.WindField[0].IsHashCodeLastRunNull())
                SetHashCodeLastRun(int.MinValue);
            else
                SetHashCodeLastRun(projectParameters.WindField[0].HashCodeLastRun);

            // A missing batch-mode column keeps false.
            if (!projectParameters.WindField[0].IsRunInBatchModeNull())
                _runInBatchMode = projectParameters.WindField[0].RunInBatchMode;
            
            // A fresh WindFieldSectors object is created. ParallelSectorSetup must call Setup on
            // it before GetNextSector can return sector numbers.
            Sectors = new WindFieldSectors();

            // Runs last because it reads DoNesting, Temperature, Solver, isCoriolis and
            // SectorInputType. For a parallel solver it can also clear the monitoring field value
            // through the MonitoringFieldValue setter.
            SetPropertyVisibilities();
        }

        /// <summary>
        /// Constructor for <see cref="WindField"/> instances
        /// </summary>
        /// <param name="windFieldProperties">A other wind field property to copy into this instance.</param>
        /// <param name="useMesoInput"> flag to indicate nesting </param>                        
        public WindFieldProperties(WindFieldProperties windFieldProperties, bool useMesoInput)
        {
            // The project properties object is taken from the source instance, so both instances
            // refer to the same one.
            this.projectProperties                  = windFieldProperties.GetProjectProperties();
            SetSavedDateTime(projectProperties.Modified);
            // Unlike the loading constructor, the change time is set to now, so the new instance
            // counts as changed.
            SetChangedDateTime(DateTime.Now);
            // Mesoscale input comes from the parameter, not from the source instance. Every other
            // value is copied through the source's properties.
            this.useMesoInput                       = useMesoInput;
            // Enum properties are cast back to their int fields. The values are assigned without
            // passing through this instance's setters, so no range checks or messages run.
            this.doNesting                          = (int)windFieldProperties.DoNesting;
            this.heightBoundaryLayer                = windFieldProperties.HeightBoundaryLayer;
            this.sweep                              = windFieldProperties.Sweep;            
            this.heightReduced                      = windFieldProperties.HeightReducedDataBase;
            this.useInputPreviousRun                = windFieldProperties.UseInputPreviousRun;
            this.mesoscaleDataFolder                = windFieldProperties.MesoscaleDataFolder;
            this.sectors                            = windFieldProperties.Sector;
            this.cases                              = windFieldProperties.Cases;
            this.velocityBoundaryLayer              = windFieldProperties.Velocity;            
            this.boundaryConditionTop               = (int)windFieldProperties.BoundaryConditionTop;            
            this.mesoProjectName                    = windFieldProperties.MesoScaleProjectName;
            this.turbulenceModel                    = (int)windFieldProperties.TurbulenceModel;            
            this.monitoringSpotValueCoord = windFieldProperties.MonitoringSpotValueCoord;
            // These strings come from the source's getters, which format with the current culture,
            // so float.Parse with the current culture reads them back.
            this.monitoringSpotValueXpos = float.Parse(windFieldProperties.MonitoringSpotValueXpos);
            this.monitoringSpotValueYpos = float.Parse(windFieldProperties.MonitoringSpotValueYpos);
            this.monitoringSpotValueZpos = float.Parse(windFieldProperties.MonitoringSpotValueZpos);
            this.monitoringFieldValue               = (int)windFieldProperties.MonitoringFieldValue;
            this.solver                             = (int)windFieldProperties.Solver;
            this.isCoriolis                         = windFieldProperties.IsCoriolis;
            this.latitude                           = windFieldProperties.Latitude;
            this.temperature                        = (int)windFieldProperties.Temperature;
            this.referenceTemperature               = windFieldProperties.ReferenceTemperature;
            this.temperatureGradient                = windFieldProperties.TemperatureGradient;
            this.moninObukhovLength                 = windFieldProperties.MoninObukhovLength;
            this.conWizard                          = windFieldProperties.ConvergenceWizard;
            // The parallel settings are assigned directly, bypassing the license checks in
            // ValidateParallelSectors and ValidateNumberOfCoresPerSector.
            this._parallelSectors                   = windFieldProperties.ParallelSectors;
            this._numberOfCoresPerSector               = windFieldProperties.NumberOfCoresPerSector;                     
            this.airDensity                         = windFieldProperties.AirDensity;
            this.referenceHeight                    = windFieldProperties.ReferenceHeight;
            this.windspeedInReferenceHeight         = windFieldProperties.WindspeedInReferenceHeight;
            this._radialDistribution                = windFieldProperties.RadialDistribution;
            this._keSource                          = windFieldProperties.KeSource;
            this._sectorInputType                   = windFieldProperties.SectorInputType;
            this._sectorsCount                      = windFieldProperties.SectorCount;
            this._convergenceValue                  = windFieldProperties.ConvergenceValue;
            this._runInBatchMode                    = windFieldProperties.RunInBatchMode;
            // The last-run hash, the monitors, the user notifier and the replacement monitor are
            // taken over from the source. Fields not listed here, such as
            // _monitoringFieldLastValue and askAboutMissingFolder, keep their initialisers.
            SetHashCodeLastRun(windFieldProperties.GetHashCodeLastRun());
            SetModuleMonitor(windFieldProperties.GetModuleMonitor());
            SetModulePropertiesMonitor(windFieldProperties.GetModulePropertiesMonitor());
            SetUserNotifier(windFieldProperties.GetUserNotifier());            
            ModulePropertiesReplacementMonitor = windFieldProperties.ModulePropertiesReplacementMonitor;

			// Sector run state is not copied. A new WindFieldSectors needs ParallelSectorSetup
			// before use.
			Sectors = new WindFieldSectors();
            
            // As in the loading constructor, this refresh runs after every field is set, and for a
            // parallel solver it clears the monitoring field value.
            SetPropertyVisibilities();
        }

        #region Properties most closely holding state and data
        /// <summary>
        ///     An instance of <see cref="WindFieldSectors"/> class to hold the state of the sectors for 
        ///     this module's properties. Used for DOE and parallel sector runs
        /// </summary>
        [Browsable(false)]
        public WindFieldSectors Sectors
        {
		    // Auto-property assigned by both constructors. Hidden from the grid.
		    get; 
		    set;
	    }

        /// <summary>
        ///     Determines how many cores this module will request from cores/batchmode controller before running
        /// </summary>
        [Browsable(false)]
        public int CoreUsage
        {
            // The parallel solvers need each sector's core count, and other solvers count one core
            // per sector. Example: ParallelSectors 3 with 2 cores per sector gives 6 for Parallel
            // or ParallelGCV and 3 otherwise.
            get
            {
                if (Solver == SolverEnum.Parallel || Solver == SolverEnum.ParallelGCV)
                    return ParallelSectors * _numberOfCoresPerSector;
                else
                    return ParallelSectors;
            }
        }
        #endregion

        #region Core usage validation

        /// <summary>
        /// Checks if all validation is is true
        /// </summary>
        /// <returns></returns>
        public bool ValidateCoreUsage()
        {
            // The checks run in order and stop at the first failure, so the user sees at most one
            // message: license cores first, then at least two cores per sector for a parallel
            // solver, then no monitoring field value with a parallel solver.
            if (!KeyLicenseAvailable(CoreUsage))
                return false;
            if (!ValidParallelSetup())
                return false;
            if (!ValidMonitoring())
                return false;

            return true;
        }

        /// <summary>
        /// Validate if the new value provided exceeds avalible cores for the key license
        /// </summary>
        /// <param name="newValue"> the new number of parallel sectors</param>
        /// <returns>boolean about validity</returns>
        public bool ValidateParallelSectors(int newValue)
        {
            // Returns false for an unchanged value. The ParallelSectors setter then does nothing,
            // which is harmless since the value is already set.
            if (_parallelSectors == newValue)
                return false;
            // Values above 360 are refused without a message.
            if (newValue > 360)
                return false;
            // The total is computed for the new value with the current solver. Example: 4 parallel
            // sectors with a Parallel solver and 2 cores per sector checks 8 cores against the
            // key's limit.
            if (!KeyLicenseAvailable(GetCoreUsage(newValue)))
                return false;
            return true;
        }

        /// <summary>
        /// Validate if the new value provided exceeds avalible cores for the key license
        /// </summary>
        /// <param name="newValue"> the new number of cores</param>
        /// <returns>boolean about validity</returns>
        public bool ValidateNumberOfCoresPerSector(int newValue)
        {
            // An unchanged value is refused silently, so the setter does nothing.
            if (_numberOfCoresPerSector == newValue)
                return false;
            // Zero or negative core counts show the too-low message, which always returns false.
            if (newValue <= 0)
                return ShowParallelCoresToLow();
            // The product with the parallel sector count is checked whatever the solver. This
            // differs from ValidateParallelSectors, which counts one core per sector for
            // non-parallel solvers.
            if (!KeyLicenseAvailable(newValue * _parallelSectors))
                return false;
            return true;
        }

        /// <summary>
        /// Check the license key to see if there are enough core avalible
        /// </summary>
        /// <param name="totalCores">the number of cores needed for running this module</param>
        /// <returns> a boolean if there are enough cores avalible</returns>
        private bool KeyLicenseAvailable(int totalCores)
        {
            // The limit comes from the license Key object created with this instance.
            var maxCoreUsage = _key.GetMaxCoreUsage();
            if (totalCores > maxCoreUsage)
            {
                // The message helper always returns false, so its result is returned as the
                // check's answer.
                return ShowMessageParallelCoresExcededByKey(maxCoreUsage);
            }
            return true;
        }
        private bool ShowMessageParallelCoresExcededByKey(int maxCoreUsage)
        {
            
            // The resource text holds a [McuMaxLimit] placeholder, which is replaced by the key's
            // core limit before the text is shown.
            var message = (string)Resource.Get()["ParallelCoresExceded"];
            message = message.Replace("[McuMaxLimit]", maxCoreUsage.ToString());

            // Unlike the other messages, this call passes a third translated resource to
            // ShowUserMessage together with the heading and text.
            ShowUserMessage(Resource.Translate("WSMessageBox.Heading.Error"), message, Resource.Translate("ParallelCoresExcededUrl"));
            return false;
            
        }

        private bool ShowParallelCoresToLow()
        {
            var message = (string)Resource.Get()["ParallelCoresToLow"];
            // Fills the same [McuMaxLimit] placeholder with the key's limit, although this message
            // is for a core count that is too low.
            message = message.Replace("[McuMaxLimit]", _key.GetMaxCoreUsage().ToString());

            ShowUserMessage(Resource.Translate("WSMessageBox.Heading.Error"), message);
            return false;
        }

        private bool SectorSetupValid(int cores)
        {
            if(cores > WsConvert.ToIntArray(sectors).Length )
            {
                ShowUserMessage("Error", (string)Resource.Get()["ParallelCoresGreaterThanSectors"]);
                return false;
            }
            return true;
        }

        /// <summary>
        /// This function make sure that if the soler parallel is used that it is more than 1 core per sector
        /// </summary>
        /// <returns>boolean about validity</returns>
        private bool ValidParallelSetup()
        {
            // The parallel solvers need at least two cores per sector. Fewer shows the too-low
            // message and fails.
            if ((Solver == SolverEnum.Parallel || Solver == SolverEnum.ParallelGCV) && _numberOfCoresPerSector < 2)
                return ShowParallelCoresToLow();
            return true;
        }

        /// <summary>
        /// This function make sure that if the soler parallel is used that monitoring is not used
        /// </summary>
        /// <returns>boolean about validity</returns>
        private bool ValidMonitoring()
        {
            // The same rule is enforced when the value is edited in the MonitoringFieldValue
            // setter. This check catches settings that reached this state another way.
            if ((Solver == SolverEnum.Parallel || Solver == SolverEnum.ParallelGCV) && MonitoringFieldValue != MonitoringFieldValueEnum.NoFieldValueChosen)
            {
                string message = (string)Resource.Get()["MonitoringFieldValueCantBeSet"];
                ShowUserMessage("Error", message);
                return false;
            }
            return true;
        }

        private int GetCoreUsage(int parallelSectors)
        {
            // Uses the NumberOfCoresPerSector property, which returns the same field. Example: 3
            // sectors with ParallelGCV and 4 cores gives 12, and with another solver gives 3.
            var cores = Solver == SolverEnum.Parallel || Solver == SolverEnum.ParallelGCV
                ? NumberOfCoresPerSector : 1;
            var totalCores = parallelSectors * cores;
            return totalCores;
        }
        #endregion Core usage validation

        #region Core handling property settings
        /// <value>
        /// Read only access to a string containing the sectors that exist as wws files
        /// </value>
        [Description("SectorsRunDesc"),
        Category(BOUNDARY),
        DefaultValue("None")]
        private string SectorsRun
        {
            get
            {                   
                string folder;
                char c = System.IO.Path.DirectorySeparatorChar;
                // Result files live in the project folder's windfield subfolder.
                // Directory.GetFiles throws DirectoryNotFoundException if that folder does not
                // exist.
                folder = projectProperties.Folder + c + "windfield";
                // Only reduced result files, named by a three-digit angle followed by _red.phi,
                // are listed.
                string[] fileNames = System.IO.Directory.GetFiles(folder, "*_red.phi");

                StringBuilder sb = new StringBuilder(100);
                foreach (string file in fileNames)
                {
                    // Takes the three characters after the last separator as the angle. Example:
                    // 030_red.phi gives "030", which Int16.Parse turns into 30.
                    string whatWnr = file.Substring(file.LastIndexOf(System.IO.Path.DirectorySeparatorChar) + 1, 3);
                    sb.Append(System.Int16.Parse(whatWnr));
                    sb.Append("; ");
                }
                // Each angle is followed by "; ", so the final two characters are cut. Example:
                // files 000 and 030 give "0; 30". With no files the result is the empty string.
                if (sb.Length > 2)
                {
                    sb.Length = sb.Length - 2;
                    return sb.ToString();
                }
                else
                    return "";
            }
        }

        /// <summary>
        /// Returns the sectors that exist as wws files.
        /// </summary>
        /// <returns>a string contining the sectors that exist</returns>
        public string GetSectorsRun()
        {
            // Public access to the private SectorsRun property, which reads the windfield folder
            // each time it is called.
            return SectorsRun;
        }
        #endregion

        #region User editable property: SectorInputType
        [TypeConverter(typeof(SectorInputEnumConverter))]
	    [StatefulProperty()]
	    [Description("SectorInputTypeDesc"),
	    Category(BOUNDARY),
	    DefaultValue(SectorInputEnum.SectorsUniform)]
	    public SectorInputEnum SectorInputType
	    {
		    get {
                return _sectorInputType;
            }
		    set {
                // Setting the current value does nothing, so no visibility refresh or change stamp
                // happens.
                if (value == _sectorInputType)
                    return;
                _sectorInputType = value;
                // Only SectorCount and the Sector read-only state depend on this value, so only
                // that refresh runs here.
                SetPropertyVisibilities(_sectorInputType);
                SetChangedDateTime();
                // Notifies listeners after the visibility change, so a grid can redraw with
                // SectorCount shown or hidden.
                NotifyPropertiesChangedProgramatically();
            }
	    }
        #endregion
        #region User editable property: SectorCount
        [StatefulProperty()]
	    [Description("SectorCountDesc"),
	    Category(BOUNDARY),
	    DefaultValue(12)]
        public int SectorCount
	    {
		    get { return _sectorsCount; }
            set {
                // Counts outside 1..360 and unchanged counts are ignored without a message.
                if (value < 1 || value > 360 || value == _sectorsCount)
                    return;
                _sectorsCount = value;
                // The angle string is rebuilt by BuildSectorString from the new count, replacing
                // any angles entered by hand.
                sectors = BuildSectorString(_sectorsCount);
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
	    }
        #endregion
        #region User editable property: Sector
        /// <value>
        /// Sets and gets a string of the sectors angles for next run
        /// </value>
        [StatefulProperty()]
	    [ReadOnly(true)]
	    [Description("SectorDesc"),
	    Category(BOUNDARY),
	    DefaultValue("0;30;60;90;120;150;180;210;240;270;300;330")]
	    public string Sector
	    {
		    get { return sectors; }
            set
            {
                // Trims before comparing, so surrounding spaces alone do not count as a change. A
                // trailing ';' is removed only after the comparison.
                value = value.Trim();
                //good: if sector doesn't change
                if (value != sectors)
                {
                    // cut away any ; on the end
                    if (value.EndsWith(";"))
                        value = value.Substring(0, value.Length - 1);

                    // Parse input string
                    int[] newNumbers;
                    try
                    {
                        // Any parse error from WsConvert.ToIntArray is shown as invalid input, and
                        // the old angles stay.
                        newNumbers = WsConvert.ToIntArray(value);
                    }
                    catch (Exception e)
                    {
                        ShowUserMessage("Invalid input", e.Message);
                        return;
                    }
                    // The parallel sector count is lowered to the number of new angles. Example: 4
                    // parallel sectors with new angles "0;90" leaves 2.
                    if (_parallelSectors > WsConvert.ToIntArray(value).Length)
                    {
                        _parallelSectors = WsConvert.ToIntArray(value).Length;
                    }
                    // The cap passed for sectors is 359, while the Cases setter passes
                    // int.MaxValue.
                    sectors = GetSortedSectorsString(newNumbers, 359);
                    // The count is the number of parsed values before sorting, taken from
                    // newNumbers.
                    _sectorsCount = newNumbers.Length;

                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                    // With mesoscale input the nested project's phi files are checked. Otherwise
                    // they are checked only when previous-run input is on. Either way a gap only
                    // triggers a warning, because isSaving is false.
                    if (useMesoInput)
                        AreAllPhiFilesPresent(false, true);
                    else if (UseInputPreviousRun)
                        AreAllPhiFilesPresent(false, false);
                }                                  
            }
	    }
        #endregion
        #region User editable property: Cases
        /// <value>
        /// Sets and gets a string of the case numbers for next run
        /// </value>
        [StatefulProperty()]
	    [Description("CasesDesc"),
	    Category(BOUNDARY)]
	    public string Cases
	    {
		    get { return cases; }
            set
            {
                // Follows the same trim, compare and trailing ';' steps as the Sector setter, but
                // does not change the parallel sector count.
                value = value.Trim();
                //good: if cases doesn't change
                if (value != cases)
                {
                    // cut away any ; on the end
                    if (value.EndsWith(";"))
                        value = value.Substring(0, value.Length - 1);

                    // Parse input string
                    int[] newNumbers;
                    try
                    {
                        newNumbers = WsConvert.ToIntArray(value);
                    }
                    catch (Exception e)
                    {
                        ShowUserMessage("Invalid input", e.Message);
                        return;
                    }
                    // Cases have no 359 cap, since int.MaxValue is passed.
                    cases = GetSortedSectorsString(newNumbers, int.MaxValue);

                    SetChangedDateTime();
                    // Warns about missing mesoscale case files only when nesting is set to
                    // NestingActivateMesoscale. Nothing is stamped beyond the change time, and no
                    // property-change notification is sent.
                    AreAllMesoFilesPresent(false, true);
                }
            }
	    }
        #endregion        
        #region User editable property: UseMesoInput
        /// <value>
        /// Indicate whether the module uses mesoscale input or not.
        /// </value>
        [StatefulProperty()]
	    [Description("UseMesoInputDesc"),
	    Category(BOUNDARY),
	    DefaultValue(false),
        Browsable(false)] 
	    public bool UseMesoInput
	    {
		    get { return useMesoInput; }
            set
            {
                // Only stores the flag. It sends no change stamp or notification, and does not
                // touch DoNesting.
                if (useMesoInput != value)
                {
                    useMesoInput = value;
                }
            }
	    }
        #endregion
        #region User editable property: DoNesting
        [TypeConverter(typeof(DoNestingTypeEnumConverter))]
	    [StatefulProperty()]
	    [Description("DoNestingDesc"),
	    Category(BOUNDARY),
	    DefaultValue(DoNestingTypeEnum.NestingDisregard)]
	    public DoNestingTypeEnum DoNesting
	    {
		    get { return (DoNestingTypeEnum)doNesting; }
            set
            {
                // The field is updated before the steps below, so every check and replacement that
                // follows sees the new value.
                if (doNesting != (int)value)
                {
                    doNesting = (int)value;
                    // Returning to NestingDisregard with previous-run input on checks this
                    // project's phi files and warns about gaps.
                    if (doNesting == (int)DoNestingTypeEnum.NestingDisregard)
                        if (UseInputPreviousRun)
                            AreAllPhiFilesPresent(false, false);
                    // Both activation modes switch mesoscale input on and refresh the
                    // nesting-dependent visibilities in this object.
                    if (doNesting == (int)DoNestingTypeEnum.NestingActivateMesoscale)
                    {
                        useMesoInput = true;
                        SetPropertyVisibilities(DoNesting);
                    }
                    else if (doNesting == (int)DoNestingTypeEnum.NestingActivateEvbeRen)
                    {
                        useMesoInput = true;
                        SetPropertyVisibilities(DoNesting);
                    }
                    else
                    {
                        // Any other value builds a WindFieldBoundaryLayerProperties from this
                        // object and reports it to the replacement monitor, which receives both
                        // the old and the new object.
                        WindFieldProperties windFieldPropertiesReplacement = new WindFieldBoundaryLayerProperties(this);
                        ModulePropertiesReplacementMonitor.ModulePropertiesWasReplaced(this, windFieldPropertiesReplacement);
                    }
                    // Listeners are notified after any replacement has been reported.
                    NotifyPropertiesChangedProgramatically();
                }
            }
	    }
        #endregion
        #region User editable property: MesoScaleProjectFileName
        /// <value>
        /// Sets and gets a string of the mesoscale project name
        /// </value>
        [StatefulProperty()]
	    [Description("MesoScaleProjectName"),
	    Category(BOUNDARY),
        Editor(typeof(SystemFrameworks.Editor.ProjectFileNameEditor), typeof(UITypeEditor))]                 
	    public string MesoScaleProjectName
	    {
		    get { return mesoProjectName; }
            set
            {
                //good: if same input
                if (value != mesoProjectName)
                {
                    // A blank name is stored as empty with a warning. CheckIfIllegalSettings later
                    // refuses to save when EvbeRen nesting is active with an empty name.
                    if (value.Trim().Length==0)
                    {
                        // A name of only spaces is stored as empty.
                        mesoProjectName = "";
                        ShowUserMessage("Warning", "You must specify a valid EvbeRen project name or select the LogProfiles setting for the Boundary condition variable");
                    }
                    else
                    {
                        mesoProjectName = value;
                        // A new name triggers a check of the nested project's phi files for the
                        // current sectors, and warns about any that are missing.
                        AreAllPhiFilesPresent(false, true);
                    }
                    SetChangedDateTime();
                }
            }
	    }      
        #endregion
        #region User editable property: HeightBoundaryLayer
        /// <value>
        /// Sets and gets the height boundary layer
        /// </value>
        [StatefulProperty()]
	    [Description("HeightBoundaryLayerDesc"),
	    Category(BOUNDARY),
	    DefaultValue(500.0f)]
	    public virtual float HeightBoundaryLayer
	    {
		    get { return heightBoundaryLayer; }
            set
            {
                if (heightBoundaryLayer != value)
                {                    
                    // The upper bound is the model height from the terrain module. Example: with a
                    // maximum of 3000, 3500 is refused and 3000 is accepted.
                    int maximumHeight = projectProperties.DTMProperties.GetMaximumHeight();
                    if (value < 0 || value > maximumHeight)
                    {
                        ShowUserMessage("Error", "The height of the boundary layer must be greater than or equal to 0 and must not exceed " + maximumHeight + ", which is the height of the model as defined in the terrain module");
                    }
                    else
                    {
                        heightBoundaryLayer = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion
        #region User editable property: Velocity
        /// <value>
        /// Sets and gets the velocity on top of the boundary layer
        /// </value>
        [StatefulProperty()]
	    [Description("VelocityDesc"),
	    Category(BOUNDARY),
	    DefaultValue(10.0f)]
        public virtual float Velocity
	    {
		    get { return velocityBoundaryLayer; }
            set
            {
                if (velocityBoundaryLayer != value)
                {
                    // Only negative values are refused. Zero is allowed.
                    if (value < 0)
                    {
                        ShowUserMessage("Error", "The velocity at the top of the boundary layer must be greater than or equal to 0");
                    }
                    else
                    {
                        velocityBoundaryLayer = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion
        #region User editable property: BoundaryConditionTop
        [TypeConverter(typeof(BoundaryConditionTopEnumConverter))]
	    [StatefulProperty()]
	    [Description("BoundaryConditionTopDesc"),
	    Category(BOUNDARY),
	    DefaultValue(BoundaryConditionTopEnum.FixedPressure)]
	    public BoundaryConditionTopEnum BoundaryConditionTop
	    {
		    get { return (BoundaryConditionTopEnum)boundaryConditionTop; }
            set
            {
                // Stores the enum's int value without a range check.
                if (boundaryConditionTop != (int)value)
                {
                    boundaryConditionTop = (int)value;
                    SetChangedDateTime();
                }
            }
	    }
        #endregion
        #region User editable property: UseInputFromPreviousRun
        /// <value>
        /// Sets and gets whether the results from the previous run are used as initial conditions
        /// </value>
        [Description("UseInputPreviousRunDesc"),
	    Category(BOUNDARY),
	    DefaultValue(false)]
        public virtual bool UseInputPreviousRun
	    {
		    get { return useInputPreviousRun; }
            set
            {
                if (useInputPreviousRun != value)
                {
                    // The flag is set before the file check because AreAllPhiFilesPresent only
                    // looks for this project's phi files while useInputPreviousRun is true.
                    useInputPreviousRun = value;
                    if (value)
                    {
                        // Mesoscale nesting checks the mesoscale case files. Any other mode checks
                        // this project's phi files for the current sectors. A gap shows a warning.
                        if ((DoNesting != DoNestingTypeEnum.NestingActivateMesoscale && !AreAllPhiFilesPresent(false, false))
                            || (DoNesting == DoNestingTypeEnum.NestingActivateMesoscale && !AreAllMesoFilesPresent(false, true)))
                        {
                            // When files are missing the flag goes back to false, and no change
                            // time is stamped.
                            useInputPreviousRun = !useInputPreviousRun;
                        }
                        else
                            SetChangedDateTime();
                    }
                    else
                        SetChangedDateTime();                                        
                }
            }
	    }
        #endregion
        #region User editable property: MesoscaleDataFolder
        /// <value>
        /// Sets and gets the path of the mesoscale data folder
        /// </value>
        [StatefulProperty()]
	    [Description("MesoscaleDataFolderDesc"),
	    Category(BOUNDARY),
        Editor(typeof(SystemFrameworks.Editor.MesoscaleDataFolderNameEditor), typeof(UITypeEditor))]                 
	    public string MesoscaleDataFolder
	    {
		    get { return mesoscaleDataFolder; }
            set
            {
                //good: if folder is the same
                if (value != mesoscaleDataFolder)
                {                    
                    string folder = value;
                    try
                    {
                        // A folder that does not exist is refused. An exception from the
                        // file-system calls is also shown and the old folder stays.
                        if (!System.IO.Directory.Exists(folder))
                        {
                            ShowUserMessage("Error", "Directory doesn't exist. \nIf you want to create a new one, use the (...) button.");
                            return;
                        }
                        // Ensures the trailing separator. Example: a folder path ending in "meso"
                        // is stored with a separator after "meso", so case file names join
                        // directly.
                        if (folder[folder.Length - 1] != System.IO.Path.DirectorySeparatorChar)
                            folder = folder + System.IO.Path.DirectorySeparatorChar;
                        
                    }
                    catch (Exception e)
                    {
                        ShowUserMessage("Error", e.Message);
                        return;
                    }
                    mesoscaleDataFolder = folder;
                    SetChangedDateTime();
                }
            }
	    }
        #endregion
        #region Calculation
        #region User editable property: Solver
        [TypeConverter(typeof(SolverEnumConverter))]
	    [StatefulProperty()]
	    [Description("SolverDesc"),
	    Category(CALCULATION),
	    DefaultValue(SolverEnum.GCV)]
	    public SolverEnum Solver
	    {
		    get { return (SolverEnum)solver; }
            set
            {
                if (solver != (int)value)
                {
                    // The field changes before the visibility refresh, so when a saved monitoring
                    // value is restored through the MonitoringFieldValue setter, the solver check
                    // there already sees the new solver.
                    solver = (int)value;
                    SetChangedDateTime();
                    // Switching to a parallel solver saves and clears the monitoring field value.
                    // Switching away restores it.
                    SetPropertyVisibilities(value);
                    NotifyPropertiesChangedProgramatically();
                }
            }
	    }
        #endregion
        #region User editable property: Sweep
        /// <value>
        /// Sets and gets the sweep - max number of iterations
        /// </value>
        [StatefulProperty()]
	    [Description("SweepDesc"),
	    Category(CALCULATION),
	    DefaultValue(100)]
	    public int Sweep
	    {
		    get { return sweep; }
            set
            {
                if (sweep != value)
                {
                    // Zero and negative iteration counts are refused. The smallest accepted value
                    // is 1.
                    if (value <= 0)
                    {
                        ShowUserMessage("Error", "Sweep must be greater than or equal to 1");
                    }
                    else
                    {
                        sweep = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion
        #region User editable property: ConvergenceWizard
        /// <value>
        /// Sets and gets whether to activate a test of convergence while we iterate
        /// </value>
        [StatefulProperty()]
	    [Description("ConvergenceWizardDesc"),
	    Category(CALCULATION),
	    DefaultValue(false)]
	    public bool ConvergenceWizard
	    {
		    get { return conWizard; }
            set {
                if (conWizard != value)
                {
                    conWizard = value;
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
	    }
        #endregion
        #region User editable property: ConvergenceValue
        /// <value>
        /// Sets and gets the convergence criteria for the convergence wizard
        /// </value>
        [StatefulProperty()]
        [Description("ConvergenceValueDesc"),
        Category(CALCULATION),
        DefaultValue(0.005f)]
        public float ConvergenceValue
        {
            get { return _convergenceValue; }
            set {
                // The range is checked before equality, so an out-of-range value always shows the
                // error even if it is repeated. Both 0 and 1 are accepted.
                if (value < 0.0f || value > 1.0f )
                {
                    ShowUserMessage("Error", "The value in Convergence criteria must be in the interval [0;1]");
                }
                else if (_convergenceValue != value)
                {
                    _convergenceValue = value;
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }
        #endregion

        #region User editable property: ParallelSectors
        [StatefulProperty]
        [Description("ParallelSectorsDesc")]
        [Category(CALCULATION)]
        [DefaultValue(1)]
        public int ParallelSectors
        {
            get
            {
                return _parallelSectors;
            }
            set
            {
                // The setter stores the value only when ValidateParallelSectors accepts it, and
                // any message comes from that check.
                if (!ValidateParallelSectors(value))
                    return;
                _parallelSectors = value;
                SetChangedDateTime();
            }
        }
        #endregion
        #region User editable property: NumberOfCoresPerSector
        [StatefulProperty]
        [Description("NumberOfCoresPerSectorDesc")]
        [Category(CALCULATION)]
        [DefaultValue(2)]
        public short NumberOfCoresPerSector
        {
            get
            {
                return _numberOfCoresPerSector;
            }
            set
            {
                // The short value widens to int for the check, which multiplies it by the parallel
                // sector count.
                if (!ValidateNumberOfCoresPerSector(value))
                    return;
                _numberOfCoresPerSector = value;
                SetChangedDateTime();
            }
        }
        #endregion
        #endregion
        #region Convergence monitoring
        #region User editable property: MonitoringSpotValueCoord
        [TypeConverter(typeof(CoordinateSystemEnumConverter))]
        [StatefulProperty()]
        [Description("MonitoringSpotValueCoordDesc"),
        Category(CONVERGENCEMONITORING),
        DefaultValue(SystemFrameworks.Enums.CoordinateSystemDefinition.CoordinateSystem.Local)]
        public virtual CoordinateSystemDefinition.CoordinateSystem MonitoringSpotValueCoord
        {
            get { return monitoringSpotValueCoord; }
            set {
                if (value != monitoringSpotValueCoord)
                {
                    // The positions and the coordinate system are passed by reference, so the
                    // translation call can rewrite all three together for the new system.
                    CoordSysUtility.TranslateCoordinates(ref monitoringSpotValueXpos, ref monitoringSpotValueYpos, ref monitoringSpotValueCoord, value, (ObjectType.WECS), this.projectProperties.DTMProperties);
                }
                // The change time is stamped and listeners are notified even when the same system
                // is chosen again.
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }
        #endregion
        #region User editable property: MonitoringSpotValueXpos
        [StatefulProperty()]
        [Description("MonitoringSpotValueXposDesc"),
        Category(CONVERGENCEMONITORING),
        DefaultValue(0.0f)]
        public virtual string MonitoringSpotValueXpos
        {
            // Displayed with the current culture, unlike the dataset path, which uses the
            // invariant culture.
            get { return monitoringSpotValueXpos.ToString(); }
            set {
                if (value != monitoringSpotValueXpos.ToString())
                {
                    try
                    {
                        // An empty entry becomes the middle of the X range in the current
                        // coordinate system, formatted with the current culture and then validated
                        // like any other entry.
                        if (value == "")
                            value = CoordSysUtility.CalculateMiddleXRange(monitoringSpotValueCoord, projectProperties.DTMProperties).ToString();
                        // Any exception, whether from float.Parse with the current culture or from
                        // the range check, is shown as an error and the old X stays.
                        CoordSysUtility.IsXPosValid(float.Parse(value), monitoringSpotValueCoord, projectProperties.DTMProperties);
                    }
                    catch (Exception e)
                    {
                        ShowUserMessage("Error", e.Message);
                        return;
                    }
                    // Parsed a second time for storage. It succeeds because the same text parsed
                    // above.
                    monitoringSpotValueXpos = float.Parse(value);
                    SetChangedDateTime();
                }
            }
        }
        #endregion
        #region User editable property: MonitoringSpotValueYpos
        [StatefulProperty()]
        [Description("MonitoringSpotValueYposDesc"),
        Category(CONVERGENCEMONITORING),
        DefaultValue(0.0f)]
        public virtual string MonitoringSpotValueYpos
        {
            // Y uses the same display, empty-default and validation steps as X, with the Y range
            // helpers.
            get { return monitoringSpotValueYpos.ToString(); }
            set {
                if (value != monitoringSpotValueYpos.ToString())
                {
                    try
                    {
                        if (value == "")
                            value = CoordSysUtility.CalculateMiddleYRange(monitoringSpotValueCoord, projectProperties.DTMProperties).ToString();
                        CoordSysUtility.IsYPosValid(float.Parse(value), monitoringSpotValueCoord, projectProperties.DTMProperties);
                    }
                    catch (Exception e)
                    {
                        ShowUserMessage("Error", e.Message);
                        return;
                    }
                    monitoringSpotValueYpos = float.Parse(value);
                    SetChangedDateTime();
                }
            }
        }
        #endregion
        #region User editable property: MonitoringSpotValueZpos
        [StatefulProperty()]
        [Description("MonitoringSpotValueZposDesc"),
        Category(CONVERGENCEMONITORING),
        DefaultValue(0.0f)]
        public virtual string MonitoringSpotValueZpos
        {
            get
            {
                return monitoringSpotValueZpos.ToString();
            }
            set
            {
                if (value != monitoringSpotValueZpos.ToString())
                {
                    try
                    {
                        // An empty entry falls back to 80. A non-numeric entry is shown to the
                        // user and the old value stays.
                        if (value == "")
                            value = "80";
                        // No range check is applied to Z. A negative height is accepted.
                        monitoringSpotValueZpos = float.Parse(value);
                    }
                    catch (Exception e)
                    {
                        ShowUserMessage("Error", e.Message);
                        return;
                    }
                    SetChangedDateTime();
                }
            }
        }
        #endregion
        #region User editable property: MonitoringFieldValue
        [ReadOnly(false)]
        [StatefulProperty()]
        [Description("MonitoringFieldValueDesc"),
        Category(CONVERGENCEMONITORING),
        DefaultValue(MonitoringFieldValueEnum.SpeedScalarXYZ)]
        public MonitoringFieldValueEnum MonitoringFieldValue
        {
            // The stored int is converted to the enum on every read.
            get { return MonitoringFieldValue2IntConverter.Convert(monitoringFieldValue); }
            set
            {
                int setNewValue;
                try
                {
                    // A conversion failure is shown as an error and nothing changes.
                    setNewValue = MonitoringFieldValue2IntConverter.Convert(value);
                }
                catch (Exception e)
                {
                    ShowUserMessage("Error", e.Message);
                    return;
                }
                if (setNewValue != monitoringFieldValue)
                {
                    // NoFieldValueChosen is accepted even with a parallel solver. This lets
                    // SetPropertyVisibilities clear the value through this setter.
                    if (value != MonitoringFieldValueEnum.NoFieldValueChosen
                        && (Solver == SolverEnum.Parallel || Solver == SolverEnum.ParallelGCV))
                    {
                        string message = (string)Resource.Get()["MonitoringFieldValueCantBeSet"];
                        ShowUserMessage("Error", message);
                    }
                    else
                    {
                        monitoringFieldValue = setNewValue;
                        SetChangedDateTime();
                    }
                }
            }
        }
        #endregion
        #endregion
        #region Output
        #region User editable property: HeightReducedDataBase
        /// <value>
        /// Sets and gets the height of the data base that is used for reduced data
        /// </value>
        [StatefulProperty()]
	    [Description("HeightReducedDataBaseDesc"),
	    Category(OUTPUT),
	    DefaultValue(300)]
	    public int HeightReducedDataBase
	    {
		    get { return heightReduced; }
            set
            {
                if (heightReduced != value)
                {
                    // Negative values and values above the terrain model's maximum height get
                    // separate messages, and in both cases the old value stays.
                    if (value < 0)
                    {
                        ShowUserMessage("Error", "Value must be greater than or equal to zero");
                    }
                    else
                    {                        
                        int maximumHeight = projectProperties.DTMProperties.GetMaximumHeight();
                        if (value > maximumHeight)
                        {
                            ShowUserMessage("Error", "The height can not exceed the maximum height, set to " + maximumHeight + " in the terrain module");
                        }
                        else
                        {
                            heightReduced = value;
                            SetChangedDateTime();
                        }
                    }
                }
            }
	    }
        #endregion
        #region User editable property: RunInBatchMode
        [StatefulProperty()]
	    [Description("RunInBatchModeDesc"),
        Category(OUTPUT),
        DefaultValue(false)]
        public bool RunInBatchMode
	    {
		    get { return _runInBatchMode; }
            set {
                if (_runInBatchMode != value)
                {
                    _runInBatchMode = value;
                    SetChangedDateTime();
                }
            }
	    }
        #endregion
        #endregion
        #region Physical models
        #region User editable property: IsCoriolis
        [Browsable(false)]
        [StatefulProperty()]
	    [Description("IsCoriolisDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(false)]
	    public bool IsCoriolis
	    {
		    get { return isCoriolis; }
            set {
                if (isCoriolis != value)
                {
                    isCoriolis = value;
                    // Turning Coriolis on shows Latitude and hides the entry named "Height", and
                    // turning it off does the reverse.
                    SetPropertyVisibility("Latitude", isCoriolis);
                    SetPropertyVisibility("Height", !isCoriolis);
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
	    }
        #endregion
        #region User editable property: Latitude
        [StatefulProperty()]
	    [Description("LatitudeDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(45)]
	    public int Latitude
	    {
		    get { return latitude; }
            set
            {
                if (latitude != value)
                {
                    // Latitudes outside [-90, 90] are refused, and both ends are allowed.
                    if (value < -90 || value > 90)
                    {
                        ShowUserMessage("Error", "Latitude must be within range [-90,90]");
                    }
                    else
                    {
                        latitude = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion
        #region User editable property: TurbulenceModel
        [TypeConverter(typeof(TurbulenceModelEnumConverter))]
	    [StatefulProperty()]
	    [Description("TurbulenceModelDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(TurbulenceModelEnum.StandardKEpsilon)]
	    public TurbulenceModelEnum TurbulenceModel
	    {
		    get { return (TurbulenceModelEnum)turbulenceModel; }
            set
            {
                if (turbulenceModel != (int)value)
                {
                    turbulenceModel = (int)value;
                    SetChangedDateTime();
                }
            }
	    }
        #endregion
        #region User editable property: Temperature
        [TypeConverter(typeof(TemperatureTypeEnumConverter))]
	    [StatefulProperty()]
	    [Description("TemperatureDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(TemperatureTypeEnum.TempDisregard)]
	    public TemperatureTypeEnum Temperature
	    {
		    get { return (TemperatureTypeEnum)temperature; }
            set
            {
                if (temperature != (int)value)
                {
                    temperature = (int)value;                    
                    SetPropertyVisibilities(value);
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
	    }
        #endregion
        #region User editable property: ReferenceTemperature
        [StatefulProperty()]
	    [Description("ReferenceTemperatureDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(288.0f)]
	    public float ReferenceTemperature
	    {
		    get { return referenceTemperature; }
            set
            {
                if (referenceTemperature != value)
                {
                    // Accepted range is [230, 350], inclusive.
                    if (value < 230 || value > 350)
                    {
                        ShowUserMessage("Error", "Reference Temperature must be within range [230,350]");
                    }
                    else
                    {
                        referenceTemperature = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion
        #region User editable property: TemperatureGradient
        [StatefulProperty()]
	    [Description("TemperatureGradientDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(0.0f)]
	    public float TemperatureGradient
	    {
		    get { return temperatureGradient; }
            set
            {
                if (temperatureGradient != value)
                {
                    // Accepted range is [-10, 10], inclusive, although the property stays hidden
                    // in the grid.
                    if (value < -10 || value > 10)
                    {
                        ShowUserMessage("Error", "Temperature Gradient must be within range [-10,10]");
                    }
                    else
                    {
                        temperatureGradient = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion
        #region User editable property: MoninObukhovLength
        [StatefulProperty()]
	    [Description("MoninObukhovLengthDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(100)]
	    public int MoninObukhovLength
	    {
		    get { return moninObukhovLength; }
            set
            {
                if (moninObukhovLength != value)
                {
                    // The range [-10000, 10000] is checked first. Zero is then refused with its
                    // own message, so -1 and 1 are accepted but 0 is not.
                    if (value < -10000 || value > 10000)
                    {
                        ShowUserMessage("Error", "Monin-Obukhov length must be within range [-10000,10000].");
                    }
                    else if (value == 0)
                    {
                        ShowUserMessage("Error", "Monin-Obukhov length cannot be zero.");
                    }
                    else
                    {
                        moninObukhovLength = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion  
        #region User editable property: AirDensity
        [StatefulProperty()]
	    [Description("AirDensityDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(1.225f)]
	    public float AirDensity
	    {
		    get { return airDensity; }
            set
            {
                if (value != airDensity)
                {
                    // Accepted range is (0, 2]: 0 is refused and 2 is allowed.
                    if (value <= 0 || value > 2)
                    {
                        ShowUserMessage("Error", "Air Density must be within range (0,2].");
                    }
                    else
                    {
                        airDensity = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion
        #region User editable property: ReferenceHeight
        [StatefulProperty()]
	    [Description("ReferenceHeightDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(0.0f)]
	    public float ReferenceHeight
	    {
		    get { return referenceHeight; }
            set
            {
                if (value != referenceHeight)
                {
                    // Zero is allowed, and only negative heights are refused.
                    if (value < 0)
                    {
                        ShowUserMessage("Error", "Reference Height must be a non negative value.");
                    }
                    else
                    {
                        referenceHeight = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion
        #region User editable property: WindspeedInReferenceHeight
        [StatefulProperty()]
	    [Description("WindspeedInReferenceHeightDesc"),
	    Category(PHYSICALMODELS),
	    DefaultValue(0.0f)]
	    public float WindspeedInReferenceHeight
	    {
		    get { return windspeedInReferenceHeight; }
            set
            {
                if (value != windspeedInReferenceHeight)
                {
                    // Zero is allowed, and only negative speeds are refused.
                    if (value < 0)
                    {
                        ShowUserMessage("Error", "Windspeed In Reference Height must be a non negative value.");
                    }
                    else
                    {
                        windspeedInReferenceHeight = value;
                        SetChangedDateTime();
                    }
                }
            }
	    }
        #endregion        
        #endregion                
        #region Actuator Disc
        #region User editable property: RadialDistribution
        [StatefulProperty]
        [TypeConverter(typeof(RadialDistributionEnumConverter))]
        [Category(ACTUATORDISC)]
        [DefaultValue(RadialDistributionEnum.Parabolic)]
        [Description("RadialDistributionDesc")]
        public RadialDistributionEnum RadialDistribution
        {
            get
            {
                return _radialDistribution;
            }
            set
            {
                if (value == _radialDistribution)
                    return;
                _radialDistribution = value;
                SetChangedDateTime();
            }
        }
        #endregion

        #region User editable property: KeSource
        [StatefulProperty]
        [Description("KeSourceDesc")]
        [Category(ACTUATORDISC)]
        [DefaultValue(0.0f)]
        public float KeSource
        {
            get
            {
                return _keSource;
            }
            set
            {
                if (value == _keSource)
                    return;
                // Zero is allowed. The error text comes from the resource key KeSourceInvalid.
                if (value < 0.0f)
                {
                    ShowUserMessage("Error", (string)Resource.Get()["KeSourceInvalid"]);
                    return;
                }
                _keSource = value;
                SetChangedDateTime();
            }
        }
        #endregion
        #endregion
        #region Protected members
        /// <summary>
        /// Flags if the phi-files are present for the sectors specified in the GUI
        /// and the useInputPreviousRun property is set to false!
        /// </summary>
        /// <returns>true if the non-checking condition above is fullfilled and SectorsToRun &lt;= SectorsRun</returns>
        protected bool AreAllPhiFilesPresent(bool isSaving, bool isCheckingMeso)
        {
            // Get the array of missing phi-files
            int[] missingFileNames = null;
            // With isCheckingMeso the nested project's folder is checked. Otherwise this project's
            // folder is checked only while previous-run input is on. If neither applies, the list
            // stays null and the result is true.
            if (isCheckingMeso)
                missingFileNames = GetAnglesForMissingMesoPhiFileNames();
            else if(useInputPreviousRun)
                missingFileNames = GetAnglesForMissingPhiFileNames();

            // Determine validity
            bool isValid = (missingFileNames == null || missingFileNames.Length == 0);
            if (!isValid)
            {
                // Reports the gaps. When saving this throws an ApplicationException, so the method
                // does not return false in that case.
                NotifyUserOfMissingPhiFiles(isSaving, isCheckingMeso, missingFileNames);
            }
            return isValid;
        }

        /// <summary>
        /// Used for Determining the array of missing phi-files in the project folder.
        /// Checks for phi-files in the sectors property
        /// </summary>
        /// <returns>sorted array of missing phi-files</returns>
        public int[] GetAnglesForMissingPhiFileNames()
        {
            char v = System.IO.Path.DirectorySeparatorChar;
            // The folder string ends with a separator, because the overload appends file names
            // directly.
            string folder = projectProperties.Folder + v + "windfield" + System.IO.Path.DirectorySeparatorChar;
            return GetAnglesForMissingPhiFileNames(folder);
        }

        /// <summary>
        /// Used for Determining the array of missing meso phi-files in the mesoscale project folder.
        /// Checks for phi-files in the sectors property
        /// </summary>
        /// <returns>sorted array of missing phi-files</returns>
        public int[] GetAnglesForMissingMesoPhiFileNames()
        {
            if (mesoProjectName == null || mesoProjectName.Length==0)
                return null;
            // The text before the last separator is the nested project's folder. Example:
            // "dir/sub/proj.file" gives "dir/sub", and the files are then looked for in
            // "dir/sub/windfield/".
            string mesoFolder = mesoProjectName.Substring(0, mesoProjectName.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
            char v = System.IO.Path.DirectorySeparatorChar;
            string folder = mesoFolder + v + "windfield" + System.IO.Path.DirectorySeparatorChar;
            return GetAnglesForMissingPhiFileNames(folder);
        }

        public int[] GetAnglesForMissingPhiFileNames(string folder)
        {
            ArrayList missingFileNames = new ArrayList();

            // The folder may not exists, jump out if this is the case
            if (!System.IO.Directory.Exists(folder))
            {
                // On the first missing folder the user chooses. Yes suppresses later questions and
                // returns null. No throws, and the question comes back next time.
                if (askAboutMissingFolder)
                {
                    System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show("The nesting project folder: " + folder +
                        " in WindField module does not exist or name of this folder has been changed." +
                        "\n\nDo you want to ignore it and continue?", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo);
                    if (answer == System.Windows.Forms.DialogResult.Yes)
                    {
                        askAboutMissingFolder = false;
                        return null;
                    }
                    throw new System.ApplicationException("Trying to verify the existence of phi files in the folder '" +
                        folder + "', but the folder does not exist! You should reset the 'Project file name' in WindField module.");
                }
                // After the user has chosen to ignore missing folders, a missing folder counts as
                // no missing files.
                return null;
            }
            
            // Find Sectors parameters
            int[] sector = WsConvert.ToIntArray(sectors);
            // An empty sector list means nothing to check, so null is returned.
            if (sector == null || sector.Length == 0)
                return null;

            // Add missing files to the array
            for (int i = 0; i < sector.GetLength(0); i++)
            {
                // Names use three-digit angles. Example: angle 30 looks for 030.phi and 030.phida.
                string fileName = folder + sector[i].ToString("000") + ".phi";
                string fileNameBoun = folder + sector[i].ToString("000") + ".phida";
                // An angle counts as missing only when none of the six variants exists: .phi or
                // .phida, each plain or with a .Z or .7z suffix.
                if (!System.IO.File.Exists(fileName) && !System.IO.File.Exists(fileName + ".Z") 
                    && !System.IO.File.Exists(fileName + ".7z") && !System.IO.File.Exists(fileNameBoun) 
                    && !System.IO.File.Exists(fileNameBoun + ".Z") && !System.IO.File.Exists(fileNameBoun + ".7z"))
                    missingFileNames.Add(sector[i]);
            }

            // Build a string containing the missing file names, if any
            if (missingFileNames.Count > 0)
            {
                // The ArrayList holds boxed ints, so Sort orders them numerically before they are
                // copied into an int array.
                missingFileNames.Sort();
                int[] missing = new int[missingFileNames.Count];
                missingFileNames.CopyTo(missing);
                return missing;
            }

            return null;
        }
        
        /// <summary>
        /// Warns the user about missing .phi files in the project folder for the specified angles 
        /// </summary>
        /// <param name="isSaving">a boolean indication of saving</param>
        /// <param name="sectors">array of sector which are missing</param>
        /// <param name="isCheckingMeso">a boolean that indecades sectors or cases</param>        
        private void NotifyUserOfMissingPhiFiles(bool isSaving, bool isCheckingMeso, int[] sectors)
        {
            // Build a string containing the angles in a readable sequence
            string angles = "";
            string sep = "";

            // Joins the angles with ';'. Example: [30, 60] becomes "30;60", and the plural
            // "angles" is used.
            for (int i = 0; i < sectors.GetLength(0); i++)
            {
                angles = angles + sep + sectors[i];
                sep = ";";
            }

            // When saving, the text is prefixed with the module name so the source of the error is
            // clear among other modules.
            string addPre = isSaving ? "Module WindField: " : "";
            string addPre2 = isCheckingMeso ? "The mesoscale project " : "The current project ";
            string message;
            // The advice differs: for the nested project it offers removing angles, rerunning that
            // project or using LogProfiles. For previous-run input it only says to remove the
            // angles.
            if(isCheckingMeso)
                message = "\n\nYou must make one of the following changes:"
                + (sectors.GetLength(0) > 1 ? "\n   - Remove these sector angles from the sector angle list" : "\n   - Remove this sector angle from the sector angle list")
                + "\n   - Rerun the mesoscale project for the missing sector angles" 
                + "\n   - Change the boundary condition setting for the current project to use LogProfiles";
            else
                message = "\n\nYou must remove these sector angles from the sector angle list if you want to use the results from previous runs as initial conditions!";
            string errorMessage = addPre + addPre2 + "has not produced wind data for the following sector angle" +
                (sectors.GetLength(0) > 1 ? "s" : "") + ":\n   " + angles + message;

            // During a save the message is thrown as an ApplicationException. Otherwise it is only
            // shown as a warning.
            if (isSaving)
                throw new ApplicationException(errorMessage);
            else
                ShowUserMessage("Warning", errorMessage);
        }

        /// <summary>
        /// Determines the wws-files lacking in this project for all
        /// climatology files in the climatology folder of the current project
        /// </summary>
        /// <returns>a sorted array of the missing wws-files, or null if there are no missing files</returns>
        public string[] GetMissingRedPhiFileNames()
        {
            // Get climatology file names
            string[] climatologyFiles = projectProperties.ObjectsProperties.GetActiveClimatologyFileNames();
            // Builds the project's climatology folder path, adding a separator first if the
            // project folder lacks one.
            string folderLookUp = projectProperties.Folder;
            if (!folderLookUp.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                folderLookUp = folderLookUp + System.IO.Path.DirectorySeparatorChar;
            folderLookUp = folderLookUp + "climatology" + System.IO.Path.DirectorySeparatorChar;

            // The Hashtable removes duplicate file names across climatology files, and the
            // ArrayList keeps the names for sorting.
            Hashtable ht = new Hashtable();
            ArrayList al = new ArrayList();

            // A null list of climatology files skips the loop, and the result is then null.
            for (int i = 0; climatologyFiles != null && i < climatologyFiles.GetLength(0); i++)
            {
                GetMissingRedPhiFileNames(ref ht, ref al, folderLookUp + climatologyFiles[i]);
            }

            // Returns null when nothing is missing, otherwise the names sorted as strings.
            // Three-digit padding keeps that order numeric.
            return GetSortedStrings(al);
        }

        /// <summary>
        /// Determines the wws-files lacking in this project, which are not produced by the restart file
        /// 
        /// </summary>
        /// <param name="wwsFile">the path to the climatology file</param>
        /// <returns>a sorted array of the missing wws-files, or null if there are no missing files</returns>
        public string[] GetMissingRedPhiFileNames(string wwsFile)
        {
            // Same check for a single climatology file, with fresh duplicate tracking.
            Hashtable ht = new Hashtable();
            ArrayList al = new ArrayList();

            GetMissingRedPhiFileNames(ref ht, ref al, wwsFile);
            return GetSortedStrings(al);
        }

        private void GetMissingRedPhiFileNames(ref Hashtable ht, ref ArrayList al, string wwsFile)
        {
            // A missing climatology file is reported and skipped, so any other files passed by the
            // caller are still checked.
            if (!File.Exists(wwsFile))
            {
                ShowUserMessage("Error", "Trying to verify that the Wind Field module has been run for all sector angles defined in the climatology file" +
                    "\n   " + wwsFile + "\n\nbut the file does not exist. Please verify the climatology file settings for all climatology objects in the Objects module!");
                return;
            }
            // The sector count read from the climatology file sets which angles must have reduced
            // results.
            FileParserWws.WwsData wwsData = new FileParserWws(wwsFile).GetWwsData(false);
            // Sector width in degrees. Example: 12 sectors give 30, so the expected names are
            // 000_red.phi, 030_red.phi and so on up to 330_red.phi.
            float secAngle = 360.0f / wwsData.SectorCount;
            for (int j = 0; j < wwsData.SectorCount; j++)
            {
                // Angles are floored, not rounded. Example: 7 sectors give a width of 51.43, so
                // sector 2 maps to 102 and looks for 102_red.phi.
                int k = (int)Math.Floor(j * secAngle);
                string name = k.ToString("000") + "_red.phi";
                if (!File.Exists(projectProperties.Folder + System.IO.Path.DirectorySeparatorChar + "windfield" + 
                    System.IO.Path.DirectorySeparatorChar + name))
                {
                    // A name already recorded from an earlier climatology file is not added again.
                    if (!ht.Contains(name))
                    {
                        ht.Add(name, name);
                        al.Add(name);
                    }
                }
            }
        }
        
        /// <summary>
        /// Flags if the meso-files are present for the cases specified in the GUI
        /// and the useInputPreviousRun property is set to false!
        /// </summary>
        /// <returns>true if the non-checking condition above is fullfilled and SectorsToRun &lt;= SectorsRun</returns>
        protected bool AreAllMesoFilesPresent(bool isSaving, bool isCheckingMeso)
        {
            // Get the array of missing meso-files

            int[] missingFileNames = null;            
            if (isCheckingMeso)
            {
                // Case files are only checked when nesting is set to NestingActivateMesoscale. In
                // every other case the result is true.
                if (doNesting == (int)DoNestingTypeEnum.NestingActivateMesoscale)
                    missingFileNames = GetAnglesForMissingMesoFileNames();
            }

            // Determine validity
            bool isValid = (missingFileNames == null || missingFileNames.Length == 0);
            if (!isValid)
            {
                // This warning never throws, even when isSaving is true.
                NotifyUserOfMissingMesoFiles(isSaving, isCheckingMeso, missingFileNames);
            }
            return isValid;
        }

        /// <summary>
        /// Used for Determining the array of missing meso-files in the project folder.
        /// Checks for meso-files in the case property
        /// </summary>
        /// <returns>sorted array of missing meso-files</returns>
        public int[] GetAnglesForMissingMesoFileNames()
        {
            if (mesoscaleDataFolder == null || mesoscaleDataFolder.Length == 0)
                return null;
            // Passes the stored folder, which ends with a separator, so case names can be appended
            // directly.
            return GetAnglesForMissingMesoFileNames(mesoscaleDataFolder);
        }

        public int[] GetAnglesForMissingMesoFileNames(string folder)
        {
            ArrayList missingFileNames = new ArrayList();

            // The folder may not exists, jump out if this is the case
            if (!System.IO.Directory.Exists(folder))
            {
                // Missing-folder handling works the same way as in the phi-file check and uses the
                // same askAboutMissingFolder flag.
                if (askAboutMissingFolder)
                {
                    System.Windows.Forms.DialogResult answer = System.Windows.Forms.MessageBox.Show("The nesting mesoscale data folder: " + folder +
                        " in WindField module does not exist or name of this folder has been changed." +
                        "\n\nDo you want to ignore it and continue?", "Warning", System.Windows.Forms.MessageBoxButtons.YesNo);
                    if (answer == System.Windows.Forms.DialogResult.Yes)
                    {
                        askAboutMissingFolder = false;
                        return null;
                    }
                    throw new System.ApplicationException("Trying to verify the existence of mesoscale files in the folder '" +
                        folder + "', but the folder does not exist! You should reset the 'Folder for mesoscale data' in WindField module.");
                }
                return null;
            }

            // Find Cases parameters
            int[] cases = WsConvert.ToIntArray(this.cases);
            // An empty case list means nothing to check.
            if (cases == null || cases.Length == 0)
                return null;

            // Add missing files to the array
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                // Example: case 7 is looked for as 007_mesoscale.dws in the mesoscale data folder.
                string filename = folder + cases[i].ToString("000") + "_mesoscale.dws";
                if (!File.Exists(filename))
                    missingFileNames.Add(cases[i]);
            }

            // Build a string containing the missing file names, if any
            if (missingFileNames.Count > 0)
            {
                // Missing case numbers are sorted numerically before they are returned.
                missingFileNames.Sort();
                int[] missing = new int[missingFileNames.Count];
                missingFileNames.CopyTo(missing);
                return missing;
            }

            return null;
        }

        /// <summary>
        /// Warns the user about missing .plt files in the project folder for the specified cases/angles 
        /// </summary>
        /// <param name="isSaving">a boolean indication of saving</param>
        /// <param name="cases">array of cases which are missing</param>
        /// <param name="isCheckingMeso">a boolean that indecades sectors or cases</param>        
        private void NotifyUserOfMissingMesoFiles(bool isSaving, bool isCheckingMeso, int[] cases)
        {
            // Build a string containing the angles or cases in a readable sequence
            string casesToPrint = "";
            string sep = "";

            // Joins the case numbers with ';', and uses the plural wording when more than one is
            // missing.
            for (int i = 0; i < cases.GetLength(0); i++)
            {
                casesToPrint = casesToPrint + sep + cases[i];
                sep = ";";
            }

            string addPre = isSaving ? "Module WindField: " : "";
            // The advice always lists removing cases, importing them or switching to LogProfiles.
            string message = "\n\nIf you don't run in batch mode, you must make one of the following changes:"
                + (cases.GetLength(0) > 1 ? "\n   - Remove these cases from the cases list" : "\n   - Remove this case from the cases list")
                + "\n   - Import the missing cases"
                + "\n   - Change the boundary conditions setting for the current project to use LogProfiles";
            string errorMessage = addPre + "The mesoscale project has not produced wind data for the following case" +
                (cases.GetLength(0) > 1 ? "s" : "") + ":\n   " + casesToPrint + message;
            ShowUserMessage("Warning", errorMessage);
        }

        #endregion Protected members
        #region Parallel sectors
        /// <summary>
        /// Setup the system to know how many parallel sectors to run and also calculate and store wheater 
        /// the sectors will be able to run ok in parallel and/or if some containes duplicates. anyway
        /// this methods uses the sectors property and varying the sectors accourding to the number od parallel sectors
        /// </summary>
        public void ParallelSectorSetup()
        {
            // Passes the current parallel count to WindFieldSectors. This must run before
            // GetNextSector, which reads the sectors set up here.
            Sectors.Setup(ParallelSectors);
        }

        /// <summary>
        /// Method to get the next sector to be run
        /// </summary>
        /// <param name="currentSector">the sector to start from</param>
        /// <returns>the next sector or null</returns>
        public int? GetNextSector(int currentSector)
        {
            // Only the neighbouring number is considered. Whether it is returned depends on the
            // limits below.
            int nextSector = currentSector + 1;
            // A null result from the sector object, for example before setup, always gives null.
            int[] sectorAngles = Sectors.GetSectorsBeingRun();

            if (sectorAngles != null)
            {
                // With several sectors in parallel, the limit is the last sector of the current
                // group, as reported by WindFieldSectors.
                if (ParallelSectors > 1)
                {
                    // Example: if GetLastSector(4) returns 6, then current 4 gives 5 and current 6
                    // gives null.
                    if (nextSector <= Sectors.GetLastSector(currentSector))
                    {
                        return nextSector;
                    }
                }
                else if (nextSector <= sectorAngles.GetLength(0))
                {
                    return nextSector;
                }
            }
            // With one sector at a time, the limit is the number of angles being run. Example:
            // with three angles, current 2 gives 3 and current 3 gives null.
            return null;
        }
        #endregion Parallel sectors

        #region Private members
        /// <summary>
        /// Sorts the strings in the specified array list
        /// </summary>
        /// <param name="al">an array list of strings</param>
        /// <returns>a sorted array of strings</returns>
        private string[] GetSortedStrings(ArrayList al)
        {
            // An empty list gives null, so callers can treat null as nothing missing.
            if (al.Count == 0)
                return null;
            al.Sort();
            // The element type of the first entry decides the array type. All entries here are
            // strings, so the cast to string[] holds.
            return (string[])al.ToArray(al[0].GetType());
        }
        #endregion
        #region Overridden members
        /// <summary>
        /// Summary description for CheckValidity. Will throw applicationexception if something is wrong.
        /// </summary>
        public override void CheckValidity(bool isSaving)
        {
            // The base checks run first. Without isSaving, nothing else is checked here.
            base.CheckValidity(isSaving);            
            if (isSaving)
            {                
                // The existence of phi-files is not checked when nesting from mesoscale data.
                if (doNesting == (int)DoNestingTypeEnum.NestingActivateMesoscale)
                    return;
                // When saving, missing phi files throw through NotifyUserOfMissingPhiFiles. The
                // nested project's files are checked when mesoscale input is on, and otherwise
                // this project's files only when previous-run input is on.
                AreAllPhiFilesPresent(isSaving, useMesoInput);
            }
        }
        #endregion
        #region Request and update of the visibilities on the properties
        private void SetPropertyVisibilities()
        {            
            // The order matters: the sector input refresh runs after the nesting refresh, so its
            // SectorCount visibility, which also depends on nesting, is the last one set.
            SetPropertyVisibilities(projectProperties.DTMProperties.RefinementType);
            SetPropertyVisibilities(DoNesting);                                    
            SetPropertyVisibilities(Temperature);
            SetPropertyVisibilities(Solver);
            SetPropertyVisibility("Latitude", isCoriolis);
            SetPropertyVisibilities(SectorInputType);
        }

        private void SetPropertyVisibilities(DoNestingTypeEnum doNesting)
        {
            // The sector list, its input type and its count are shown when nesting is disregarded
            // or when the other project is nested. They are hidden for mesoscale nesting, which
            // uses cases instead.
            SetPropertyVisibility("Sector", doNesting == DoNestingTypeEnum.NestingDisregard || doNesting == DoNestingTypeEnum.NestingActivateEvbeRen);
            SetPropertyVisibility("SectorInputType", doNesting == DoNestingTypeEnum.NestingDisregard || doNesting == DoNestingTypeEnum.NestingActivateEvbeRen);
            SetPropertyVisibility("SectorCount", doNesting == DoNestingTypeEnum.NestingDisregard || doNesting == DoNestingTypeEnum.NestingActivateEvbeRen); 
            // Each nesting mode shows only its own source: the project name for project nesting,
            // and the data folder and cases for mesoscale nesting.
            SetPropertyVisibility("MesoScaleProjectName", doNesting == DoNestingTypeEnum.NestingActivateEvbeRen);
            SetPropertyVisibility("MesoscaleDataFolder", doNesting == DoNestingTypeEnum.NestingActivateMesoscale);
            SetPropertyVisibility("Cases", doNesting == DoNestingTypeEnum.NestingActivateMesoscale);
            // Boundary layer height and velocity are hidden only for project nesting.
            SetPropertyVisibility("HeightBoundaryLayer", doNesting != DoNestingTypeEnum.NestingActivateEvbeRen);
            SetPropertyVisibility("Velocity", doNesting != DoNestingTypeEnum.NestingActivateEvbeRen);
        }
        
        private void SetPropertyVisibilities(TemperatureTypeEnum temperature)
        {
            // TemperatureGradient is always hidden, whatever the temperature mode.
            SetPropertyVisibility("TemperatureGradient", false);
            // The four stability inputs are shown only when the temperature is initialised from
            // the Monin-Obukhov length.
            SetPropertyVisibility("ReferenceTemperature", temperature == TemperatureTypeEnum.TempInitFromMoninObukhovLength);
            SetPropertyVisibility("MoninObukhovLength", temperature == TemperatureTypeEnum.TempInitFromMoninObukhovLength);
            SetPropertyVisibility("ReferenceHeight", temperature == TemperatureTypeEnum.TempInitFromMoninObukhovLength);
            SetPropertyVisibility("WindspeedInReferenceHeight", temperature == TemperatureTypeEnum.TempInitFromMoninObukhovLength);
        }     

        public void SetPropertyVisibilities(RefinementTypeEnum refinementType)
        {
            // The actuator disc inputs are shown only for actuator disc refinement in the terrain
            // module.
            SetPropertyVisibility("RadialDistribution", refinementType == RefinementTypeEnum.ActuatorDisc);
            SetPropertyVisibility("KeSource", refinementType == RefinementTypeEnum.ActuatorDisc);
        }

        public void SetPropertyVisibilities(SectorInputEnum sectorInput)
        {
            // SectorCount is shown only for uniform sectors outside mesoscale nesting. In that
            // same case the Sector text becomes read-only, because it is rebuilt from the count.
            SetPropertyVisibility("SectorCount", sectorInput == SectorInputEnum.SectorsUniform && !(DoNesting == DoNestingTypeEnum.NestingActivateMesoscale));
            SetPropertyReadOnly("Sector", sectorInput == SectorInputEnum.SectorsUniform && !(DoNesting == DoNestingTypeEnum.NestingActivateMesoscale));
        }

        public void SetPropertyVisibilities(SolverEnum solverEnum)
        {
            // Both parallel solvers are handled alike. Cores per sector is shown and the
            // monitoring field value becomes read-only.
            var isParallel = (solverEnum == SolverEnum.Parallel || solverEnum == SolverEnum.ParallelGCV);
            SetPropertyVisibility("NumberOfCoresPerSector", isParallel);
            SetPropertyReadOnly("MonitoringFieldValue", isParallel);
            // Before switching to a parallel solver, the monitored field value is saved and then
            // cleared. It is saved only once, so a switch between the two parallel solvers keeps
            // it. Switching back restores it once. This runs on every visibility refresh,
            // including from the constructors, so a loaded parallel setup also ends up with no
            // field value.
            if (isParallel)
            {
                if (_monitoringFieldLastValue == null)
                    _monitoringFieldLastValue = monitoringFieldValue;
                // Uses the property setter, so a change stamps the change time. NoFieldValueChosen
                // is always accepted there.
                MonitoringFieldValue = MonitoringFieldValueEnum.NoFieldValueChosen;
            }
            else
            {
                if (_monitoringFieldLastValue != null)
                {
                    // The restore also uses the setter. The solver field has already changed, so
                    // the parallel check there does not block it.
                    MonitoringFieldValue = (MonitoringFieldValueEnum) _monitoringFieldLastValue;
                    _monitoringFieldLastValue = null;
                }
            }
        }
        #endregion        
        /// <summary>
        ///     Check some all dependency properties to see if there are any illegal settings.
        /// </summary>
        /// <exception cref="ApplicationException"> in case of an illegal setting </exception>
        private void CheckIfIllegalSettings()
        {
            // Each nesting mode has its own rules. A violation throws an ApplicationException
            // before UpdateDataSet writes anything.
            switch(DoNesting)
            {
                case DoNestingTypeEnum.NestingDisregard:
                {
                    // Initialising temperature from mesoscale needs nesting.
                    if (Temperature == TemperatureTypeEnum.TempInitFromMesoscale) 
                        throw new System.ApplicationException("\nInvalid WindField settings: \nyou may not specify " +
                              "initialization from mesoscale for the temperature while nesting is disregarded.");
                    break;
                }
                case DoNestingTypeEnum.NestingActivateEvbeRen:
                {
                    // Project nesting needs a project name, and it allows only the disregard or
                    // project-initialised temperature modes.
                    if ((mesoProjectName.Length == 0))
                        throw new System.ApplicationException("\nInvalid WindField settings: \nyou must specify " +
                              "a valid EvbeRen project file if you want to use the mesoscale input on the boundary");
                    // Both the mesoscale and Monin-Obukhov temperature modes are refused while
                    // nesting from another project.
                    if (Temperature == TemperatureTypeEnum.TempInitFromMesoscale ||
                        Temperature == TemperatureTypeEnum.TempInitFromMoninObukhovLength)
                        throw new System.ApplicationException("\nInvalid WindField settings: \nwhile nesting is done from another " +
                              "EvbeRen project you may only specify either \"Disregard temperature\" or \"Initialize from EvbeRen project\" " +
                              "for the temperature property.");
                    // Project nesting needs at least one sector angle.
                    if ((Sector.Length == 0 || Sector == null))
                        throw new System.ApplicationException("\nInvalid WindField settings: \nthere should be at least one sector number added " +
                              "in the \"Sectors for next run\" property.");

                    break;
                }
                case DoNestingTypeEnum.NestingActivateMesoscale:
                {
                    // Mesoscale nesting needs a data folder and at least one case.
                    if ((mesoscaleDataFolder.Length == 0))
                        throw new System.ApplicationException("\nInvalid WindField settings: \nYou must specify " +
                              "a valid mesoscale data folder if you want to use the mesoscale input on the boundary");
                    if ((Cases.Length == 0 || Cases == null))
                        throw new System.ApplicationException("\nInvalid WindField settings: \nthere should be at least one cases number added " +
                              "in the \"Cases for next run\" property.");
                    
                    break;
                }
            }
        }
        /// <summary>
        ///     Write properties from the wrapper to the dataset!
        /// </summary>
        /// <param name="projectParameters"> the dataset that is updated by the wrapper</param>
        protected override void UpdateDataSet(ProjectParameters projectParameters)
        {
            // A null dataset throws ArgumentNullException before any check or write.
            if (projectParameters == null)
            {
                throw new ArgumentNullException("projectParameters", "Project parameters dataset may not be null!");
            }

            // Runs before any write, so an illegal combination leaves the dataset unchanged.
            CheckIfIllegalSettings();

            // All values go to the first WindField row, the same row the loading constructor
            // reads.
            projectParameters.WindField[0].HashCodeLastRun = this.GetHashCodeLastRun();
            projectParameters.WindField[0].UseMesoInput = this.useMesoInput;
            projectParameters.WindField[0].DoNesting = doNesting;
            projectParameters.WindField[0].LastChanged = GetChangedDateTime();

            projectParameters.WindField[0].SectorInputType = (int)_sectorInputType;

            // When the case string parses to null, the existing case rows are kept. Otherwise the
            // whole Cases table is replaced.
            int[] cs = WsConvert.ToIntArray(cases);
            if (cs != null)
            {
                // Must delete all rows first, otherwise they will just be accumulated
                projectParameters.Cases.Clear();
                for (int i = 0; i < cs.GetLength(0); i++)
                    projectParameters.Cases.AddCasesRow(cs[i], projectParameters.WindField[0]);
            }
            // Sector rows follow the same rule: a null parse keeps the old rows, and any other
            // result replaces the whole table.
            int[] ss = WsConvert.ToIntArray(sectors);
            if (ss != null)
            {
                // Must delete all rows first, otherwise they will just be accumulated
                projectParameters.Sector.Clear();
                for (int i = 0; i < ss.GetLength(0); i++)
                    projectParameters.Sector.AddSectorRow(ss[i], projectParameters.WindField[0]);
            }

            // The remaining fields are copied one-to-one into their columns, with enums stored as
            // their int values.
            projectParameters.WindField[0].MesoProjectName = this.mesoProjectName;
            projectParameters.WindField[0].HeightBoundaryLayer = this.heightBoundaryLayer;
            projectParameters.WindField[0].VelocityBoundaryLayer = this.velocityBoundaryLayer;
            projectParameters.WindField[0].BoundaryConditionTop = this.boundaryConditionTop;
            projectParameters.WindField[0].UseInputPreviousRun = this.useInputPreviousRun;
            projectParameters.WindField[0].MesoscaleDataFolder = this.mesoscaleDataFolder;
            projectParameters.WindField[0].Sweep = this.sweep;
            projectParameters.WindField[0].ConvergenceWizard = conWizard;
            projectParameters.WindField[0].ConvergenceValue = _convergenceValue;
            projectParameters.WindField[0].ParallelCores = _parallelSectors;
            projectParameters.WindField[0].ParallelSimulationsPerCore = _numberOfCoresPerSector;
            
            projectParameters.WindField[0].HeightReducedWindData = this.heightReduced;
            projectParameters.WindField[0].TurbMod = this.turbulenceModel;
            // The coordinate system enum is converted to its stored form with the same helper the
            // constructor uses to read it back.
            projectParameters.WindField[0].MonitoringSpotValueCoordSys = SystemFrameworks.Enums.CoordinateSystemDefinition.GetCoordinateSystem(this.monitoringSpotValueCoord);
            // Positions are written with the invariant culture, as the constructor reads them, so
            // a culture with ',' for decimals reads back the same values.
            projectParameters.WindField[0].MonitoringSpotValueXpos = this.monitoringSpotValueXpos.ToString(NumberFormatInfo.InvariantInfo); 
            projectParameters.WindField[0].MonitoringSpotValueYpos = this.monitoringSpotValueYpos.ToString(NumberFormatInfo.InvariantInfo); 
            projectParameters.WindField[0].MonitoringSpotValueZpos = this.monitoringSpotValueZpos.ToString(NumberFormatInfo.InvariantInfo); 
            // The monitoring field value is written in its int form, as loaded.
            projectParameters.WindField[0].MonitoringFieldValue = this.monitoringFieldValue;
            projectParameters.WindField[0].Solver = this.solver;
            projectParameters.WindField[0].IsCoriolis = this.isCoriolis;
            projectParameters.WindField[0].Latitude = this.latitude;
            projectParameters.WindField[0].Temperature = this.temperature;
            projectParameters.WindField[0].ReferenceTemperature = this.referenceTemperature;
            projectParameters.WindField[0].TemperatureGradient = this.temperatureGradient;
            projectParameters.WindField[0].MoninObukhovLength = this.moninObukhovLength;
            projectParameters.WindField[0].AirDensity = this.airDensity;
            projectParameters.WindField[0].ReferenceHeight = this.referenceHeight;
            projectParameters.WindField[0].WindspeedInReferenceHeight = this.windspeedInReferenceHeight;            
            projectParameters.WindField[0].RadialDistribution = (int)_radialDistribution;
            projectParameters.WindField[0].KESource = _keSource;
            projectParameters.WindField[0].RunInBatchMode = _runInBatchMode;

            // The base class writes its own values last.
            base.UpdateDataSet(projectParameters);
        }
        /// <summary>
        ///     Check if this module can run 
        /// </summary>
        /// <returns>returs if the module can run</returns>
        public override bool AllowToRun()
        {
            // Running is allowed only when the license cores, the parallel setup and the
            // monitoring rule all pass. Each failure has already shown its message.
            return ValidateCoreUsage();
        }
    }
}
