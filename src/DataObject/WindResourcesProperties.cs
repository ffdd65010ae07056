using System;
using System.Linq;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using EvbeRen.Complete.Common;

using SystemFrameworks;
using SystemFrameworks.DataSet;
using SystemFrameworks.Editor;
using SystemFrameworks.Enums;
using System.Linq.Expressions;
using SystemFrameworks.Utils;
using System.Threading;
using System.Xml.Linq;
using System.Globalization;

namespace SystemFrameworks.DataObject
{
    /// <summary>
    /// Module properties for the wind resources calculation module.
    /// </summary>
    [DefaultProperty("Heights")]
    public class WindResourcesProperties : ModuleProperties
    {
        #region Constants
        protected const string RESOURCE = "ResourceCat"; //category: Resource
        protected const string LEGEND = "WindResourcesProperties.LegendCat";
        protected const string EXPORT = "ExportCat";
        protected const string AREAS = "AreasCat";
        protected const string CROSSCHECKING = "CrossCheckingCat";

        private const int MAXHEIGHTS = 5;
        #endregion
        #region Fields
        /// <summary>
        /// Heights are stored as ';'-separated numbers, for example "50;100", with at most
        /// MAXHEIGHTS entries after validation.
        /// </summary>
        private string heights;							//Wind resources calculation heights 
        private bool exportSurfer;						//If true a file for Surfer graphics system is exported
        private bool exportWAsPRSF;                     //If true a file for WAsP is exported
        private string bins;							//Start heights for classes with wind resources
        private string areas;							//Area sizes of classes with wind resources (the square area)
        private MinMax xMinMaxWaspExport;				//User defined X min. and max. to be used when exporting wasp file
        private MinMax yMinMaxWaspExport;				//User defined Y min. and max. to be used when exporting wasp file
        private bool interpolation;						//True if we must use interpolations on input of the sector data
        private bool areasClassification;				//If true the wind resources are stratificated by areas and bins
        private int wakeSubSector;						//Number of sub sectors used for wake calculation
        private bool crossCheckingSpeed;				//If true the speed criterions are tested in the module Cross Checking
        private bool crossCheckingSpeedStDev;			//If true the speed stdev criterions are tested in the module Cross Checking
        FileInfo viewLimits;

        private FloatRange legend = null;
        private WakeTypeEnum wakeType = WakeTypeEnum.WakeDisregard;
        /// <summary>
        /// -1.0 is the sentinel for "read from grid.gws".
        /// </summary>
        private double wakeRoughness = -1.0;
        private MultipleWakesModel multipleWakeModelWindResources = MultipleWakesModel.SumOfSquares;
        private ExportWaspTypeModel exportWaspTypeModel = ExportWaspTypeModel.CompleteGrid;
        private bool exportWaspAll = true;
        /// <summary>
        /// -1.0 is the sentinel for "read from wind database".
        /// </summary>
        private double wakeTI = -1.0;
        private FloatRange crossCheckingSpeedRef = null;
        private FloatRange crossCheckingSpeedTarget = null;
        private FloatRange crossCheckingSpeedStDevRef = null;
        private FloatRange crossCheckingSpeedStDevTarget = null;
        protected AirDensityCorrectionEnum airDensityCorr = AirDensityCorrectionEnum.NoCorrection;
        /// <summary>
        /// Stored from a float literal, so the double holds a value near 1.225 but not exactly
        /// 1.225. The getter rounds to 3 decimals.
        /// </summary>
        private double density = 1.225f;
        private double refHeight = 0.0;
        private double refTemp = 288.15f;
        private double tempGradient = -0.0065f;
        #endregion

        #region Constructors
        /// <summary>
        /// Creates the wind resources module properties from the specified layout parameters dataset.
        /// </summary>
        /// <param name="layoutParameters">Layout parameters dataset</param>
        /// <param name="projectProperties">Project properties</param>
        public WindResourcesProperties(LayoutParameters layoutParameters, ProjectProperties projectProperties)
        {
            this.projectProperties = projectProperties;

            this.heights = "";
            
            //get height values
            LayoutParameters.WindResourcesHeightRow[] heightRows = layoutParameters.WindResources[0].GetWindResourcesHeightRows();
            // The stored height rows are joined with ';'. With no rows, heights stays empty, and
            // CheckValidityHeights later reports that.
            string sep = "";
            for (int i = 0; i < heightRows.GetLength(0); i++)
            {
                this.heights += sep + heightRows[i].WindResourcesHeight_Column.ToString();
                sep = ";";
            }

            // The saved stamp comes from the project's modified time. The changed stamp comes from
            // the module's own LastChanged, which is written back to the dataset when it is
            // missing.
            SetSavedDateTime(projectProperties.Modified);

            //See if project has defined wind resource LastChanged value - if not, set it to the current datetime
            if (layoutParameters.WindResources[0].IsLastChangedNull())
                layoutParameters.WindResources[0].LastChanged = DateTime.Now;
            SetChangedDateTime(layoutParameters.WindResources[0].LastChanged);

            checkViewLimits();

            this.exportSurfer = layoutParameters.WindResources[0].ExportSurfer;
            if (layoutParameters.WindResources[0].IsExportWAsPRSFNull())
                this.exportWAsPRSF = false;
            else
                this.exportWAsPRSF = layoutParameters.WindResources[0].ExportWAsPRSF;

            if (layoutParameters.WindResources[0].IsExportWAsPAllNull())
                exportWaspAll = true;
            else
                exportWaspAll = layoutParameters.WindResources[0].ExportWAsPAll;

            if (layoutParameters.WindResources[0].IsExportWAsPTypeNull())
                exportWaspTypeModel = ExportWaspTypeModel.CompleteGrid;
            else
            {
                exportWaspTypeModel = (ExportWaspTypeModel)layoutParameters.WindResources[0].ExportWAsPType;
            }

            if (!layoutParameters.WindResources[0].IsExportWAsPXMinNull() && !layoutParameters.WindResources[0].IsExportWAsPXMaxNull())
                this.XMinMaxExportWasp = new MinMax(layoutParameters.WindResources[0].ExportWAsPXMin, layoutParameters.WindResources[0].ExportWAsPXMax);
            if (!layoutParameters.WindResources[0].IsExportWAsPYMinNull() && !layoutParameters.WindResources[0].IsExportWAsPYMaxNull())
                this.YMinMaxExportWasp = new MinMax(layoutParameters.WindResources[0].ExportWAsPYMin, layoutParameters.WindResources[0].ExportWAsPYMax);

            // With no stored value the export resolution is 100, in metres according to the
            // property description.
            if (layoutParameters.WindResources[0].IsExportWAsPResolutionNull())
                this.waspExportResolution = 100;
            else
                this.waspExportResolution = layoutParameters.WindResources[0].ExportWAsPResolution;

            LayoutParameters.AreaRow[] areaRows = layoutParameters.WindResources[0].GetAreaRows();
            for (int i = 0; i < areaRows.GetLength(0); i++)
                if (i == 0)
                    this.areas = areaRows[i].Area_Column.ToString();
                else
                    this.areas += ";" + areaRows[i].Area_Column.ToString();

            LayoutParameters.BinRow[] binRows = layoutParameters.WindResources[0].GetBinRows();
            for (int i = 0; i < binRows.GetLength(0); i++)
                if (i == 0)
                    this.bins = binRows[i].Bin_Column.ToString();
                else
                    this.bins += ";" + binRows[i].Bin_Column.ToString();


            //If legend is missing - VALUES ARE ALWAYS TO BE STORED IN USER UNITS
            if (layoutParameters.WindResources[0].IsLegendMinNull())
                layoutParameters.WindResources[0].LegendMin = 0.0d;
            if (layoutParameters.WindResources[0].IsLegendMaxNull())
                layoutParameters.WindResources[0].LegendMax = 0.0d;
            if (layoutParameters.WindResources[0].LegendMax < layoutParameters.WindResources[0].LegendMin)
            {
                layoutParameters.WindResources[0].LegendMin = 0.0;
                layoutParameters.WindResources[0].LegendMax = 0.0;
            }
            this.legend = new FloatRange(layoutParameters.WindResources[0].LegendMin, layoutParameters.WindResources[0].LegendMax, new FloatRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));

            if (!layoutParameters.WindResources[0].IsWindResourcesWakeModelNull())
                this.wakeType = (WakeTypeEnum)layoutParameters.WindResources[0].WindResourcesWakeModel;
            if (layoutParameters.WindResources[0].IsWindResourcesWakeRoughnessNull())
                wakeRoughness = -1.0;
            else
                wakeRoughness = layoutParameters.WindResources[0].WindResourcesWakeRoughness;
            if (layoutParameters.WindResources[0].IsWindResourcesWakeTINull())
                wakeTI = -1.0;
            else
                wakeTI = layoutParameters.WindResources[0].WindResourcesWakeTI;
            // With no stored value, 30 wake sub sectors are used, matching the property default.
            if (layoutParameters.WindResources[0].IsWindResourcesWakeSectorSubCycleNull())
                wakeSubSector = 30;
            else
                wakeSubSector = layoutParameters.WindResources[0].WindResourcesWakeSectorSubCycle;

            // The mode and its values are read from the WindResources row they are saved to. Each
            // value is taken only when its own column is not null, and otherwise keeps its field
            // default.
            if (!layoutParameters.WindResources[0].IsAirDensityCorrectionNull())
            {
                // Setting the mode through the property also applies the density visibility. For
                // FixedValue this can seed the density before the stored value below overwrites
                // it.
                this.AirDensityCorrection = (AirDensityCorrectionEnum)layoutParameters.WindResources[0].AirDensityCorrection;
                switch (this.AirDensityCorrection)
                {

                    case AirDensityCorrectionEnum.FixedValue: if (!layoutParameters.WindResources[0].IsDensityNull()) this.Density = layoutParameters.WindResources[0].Density;
                        break;
                    case AirDensityCorrectionEnum.Individual2: if (!layoutParameters.WindResources[0].IsReferenceTemperatureNull()) this.ReferenceTemperature = layoutParameters.WindResources[0].ReferenceTemperature;
                        break;
                    case AirDensityCorrectionEnum.Individual3: if (!layoutParameters.WindResources[0].IsReferenceHeightNull()) this.ReferenceHeight = layoutParameters.WindResources[0].ReferenceHeight;
                        if (!layoutParameters.WindResources[0].IsReferenceTemperatureNull()) this.ReferenceTemperature = layoutParameters.WindResources[0].ReferenceTemperature;
                        if (!layoutParameters.WindResources[0].IsTemperatureGradientNull()) this.TemperatureGradient = layoutParameters.WindResources[0].TemperatureGradient;
                        break;
                }
            }

            if (layoutParameters.WindResources[0].IsWindResourcesWakeRotorDiameterMinNull())
                layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMin = 1;
            if (layoutParameters.WindResources[0].IsWindResourcesWakeRotorDiameterMaxNull())
                layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMax = 50;
            // The rotor diameter range must satisfy max > min, strictly, unlike the legend, where
            // equal bounds are allowed. Otherwise both are reset to 1 and 50.
            if (layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMax <= layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMin)
            {
                layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMin = 1;
                layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMax = 50;
            }
            // The range object receives the change callback, so edits inside the range notify this
            // module.
            wakeRange = new WakeRotorDiameterRange(layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMin, layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMax, new WakeRotorDiameterRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
            if (layoutParameters.WindResources[0].IsWindResourcesMultipleWakesModelNull())
                this.WindResourcesMultipleWakesModel = MultipleWakesModel.SumOfSquares;
            else
                this.WindResourcesMultipleWakesModel = (MultipleWakesModel)layoutParameters.WindResources[0].WindResourcesMultipleWakesModel;

            // A missing decay factor and the stored value 0 both mean automatic. A stored factor
            // is formatted with '.', which the setter reads whatever the user's culture.
            this.WindResourcesWakeDecayFactor = layoutParameters.WindResources[0].IsWindResourcesWakeDecayFactorNull() || layoutParameters.WindResources[0].WindResourcesWakeDecayFactor == 0 ? "Automatic" : layoutParameters.WindResources[0].WindResourcesWakeDecayFactor.ToString(CultureInfo.InvariantCulture);

            //Set visibility of properties depending on the selection of the wake model
            if (this.wakeType == WakeTypeEnum.WakeDisregard)
            {
                base.SetPropertyVisibility("WindResourcesWakeRoughness", false);
                base.SetPropertyVisibility("WindResourcesWakeTI", false);
                base.SetPropertyVisibility("WindResourcesWakeSectorSubCycle", false);
                base.SetPropertyVisibility("WindResourcesWakeRotorDiameter", false);
                base.SetPropertyVisibility("WindResourcesMultipleWakesModel", false);
                base.SetPropertyVisibility("WindResourcesWakeDecayFactor", false);
            }
            else if (this.wakeType == WakeTypeEnum.WakeModel1)
            {
                base.SetPropertyVisibility("WindResourcesWakeTI", false);
                base.SetPropertyVisibility("WindResourcesWakeSectorSubCycle", true);
                base.SetPropertyVisibility("WindResourcesWakeDecayFactor", true);
            }
            else if (this.wakeType == WakeTypeEnum.WakeModel2)
            {
                base.SetPropertyVisibility("WindResourcesWakeRoughness", false);
                base.SetPropertyVisibility("WindResourcesWakeSectorSubCycle", true);
                base.SetPropertyVisibility("WindResourcesWakeDecayFactor", false);
            }
            else if (this.wakeType == WakeTypeEnum.WakeModel3)
            {
                base.SetPropertyVisibility("WindResourcesWakeRoughness", false);
                base.SetPropertyVisibility("WindResourcesWakeSectorSubCycle", true);
                base.SetPropertyVisibility("WindResourcesWakeDecayFactor", false);
            }

            if (layoutParameters.WindResources[0].IsWindResourcesInterpolationNull())
                interpolation = true;
            else
                interpolation = layoutParameters.WindResources[0].WindResourcesInterpolation;

            if (layoutParameters.WindResources[0].IsWindResourcesClassificationAreasNull())
                areasClassification = false;
            else
                areasClassification = layoutParameters.WindResources[0].WindResourcesClassificationAreas;
            if (!areasClassification)
            {
                base.SetPropertyVisibility("Areas", false);
                base.SetPropertyVisibility("Bins", false);
            }


            //Set properties intial visibility depending on the selection of the WAsP export properties

            if (this.ExportWAsPRSF)
            {
                SetPropertyVisibility("WindResourcesExportWaspAll", true);

                if (!exportWaspAll)
                {
                    SetPropertyVisibility("WindResourcesExportWAsPType", true);

                    if (exportWaspTypeModel == ExportWaspTypeModel.DefinedArea)
                    {
                        SetPropertyVisibility("XMinMaxExportWasp", true);
                        SetPropertyVisibility("YMinMaxExportWasp", true);
                        SetPropertyVisibility("WaspExportResolution", true);
                    }
                }
            }
            else
            {
                SetPropertyVisibility("WindResourcesExportWaspAll", false);
                SetPropertyVisibility("WindResourcesExportWAsPType", false);
                SetPropertyVisibility("XMinMaxExportWasp", false);
                SetPropertyVisibility("YMinMaxExportWasp", false);
                SetPropertyVisibility("WaspExportResolution", false);
            }
            // These three lines override the nested block above. Area and resolution visibility
            // depend only on export being on and the type being DefinedArea, not on the "export
            // all" flag.
            this.SetPropertyVisibility("XMinMaxExportWasp", ((this.ExportWAsPRSF) && (this.exportWaspTypeModel == ExportWaspTypeModel.DefinedArea)));
            this.SetPropertyVisibility("YMinMaxExportWasp", ((this.ExportWAsPRSF) && (this.exportWaspTypeModel == ExportWaspTypeModel.DefinedArea)));
            this.SetPropertyVisibility("WaspExportResolution", ((this.ExportWAsPRSF) && (this.exportWaspTypeModel == ExportWaspTypeModel.DefinedArea)));

            // int.MinValue marks a module that has never been run.
            if (layoutParameters.WindResources[0].IsHashCodeLastRunNull())
                SetHashCodeLastRun(int.MinValue);
            else
                SetHashCodeLastRun(layoutParameters.WindResources[0].HashCodeLastRun);

            SetCrossChecking(layoutParameters);

            // This runs after the settings are loaded, so the wake, cross-checking and density
            // visibility it sets overrides the wake-specific visibility set earlier in the
            // constructor.
            SetPropertyVisibilities();
            // The setters used above (and checkViewLimits) stamp the current time; the loaded
            // project keeps the changed time it was saved with.
            SetChangedDateTime(layoutParameters.WindResources[0].LastChanged);
        }

        /// <summary>
        /// Missing or reversed cross-check ranges are written back to the dataset with defaults:
        /// speed reference 3..25, speed target 0..0, stdev target 14.5..15.5, stdev reference 0..0.
        /// A reversed pair is judged by max &lt; min, so equal bounds are kept.
        /// </summary>
        void SetCrossChecking(LayoutParameters layoutParameters)
        { 
            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedNull())
                this.crossCheckingSpeed = false;
            else
                this.crossCheckingSpeed = layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeed;

            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedStDevNull())
                this.crossCheckingSpeedStDev = false;
            else
                this.crossCheckingSpeedStDev = layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDev;

            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedRefMinNull())
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMin = 3;
            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedRefMaxNull())
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMax = 25;
            if (layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMax < layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMin)
            {
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMin = 3;
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMax = 25;
            }

            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedTargetMinNull())
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMin = 0;
            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedTargetMaxNull())
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMax = 0;
            if (layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMax < layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMin)
            {
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMin = 0;
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMax = 0;
            }


            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedStDevTargetMinNull())
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMin = 14.5;
            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedStDevTargetMaxNull())
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMax = 15.5;
            if (layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMax < layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMin)
            {
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMin = 14.5;
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMax = 15.5;
            }
            
            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedStDevRefMinNull())
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMin = 0;
            if (layoutParameters.WindResources[0].IsWindResourcesCrossCheckingSpeedStDevRefMaxNull())
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMax = 0;
            if (layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMax < layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMin)
            {
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMin = 0;
                layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMax = 0;
            }
            

            // Each range gets the change callback so that edits to From or To refresh the grid.
            crossCheckingSpeedRef = new FloatRange(layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMin, layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMax, new FloatRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
            crossCheckingSpeedTarget = new FloatRange(layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMin, layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMax, new FloatRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
            crossCheckingSpeedStDevRef = new FloatRange(layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMin, layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMax, new FloatRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
            crossCheckingSpeedStDevTarget = new FloatRange(layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMin, layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMax, new FloatRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
        }
        #endregion

        #region Event procedures
        /// <summary>
        /// Range edits only need a grid refresh here. The change stamp is set by the property
        /// setters.
        /// </summary>
        public void LegendChanged(object sender, RangeChanged e)
        {
            NotifyPropertiesChangedProgramatically();
        }

        public void WindResourcesCrossCheckingStDevRangeChanged(object sender, RangeChanged e)
        {
            NotifyPropertiesChangedProgramatically();
        }

        public void WindResourcesCrossCheckingSpeedRangeChanged(object sender, RangeChanged e)
        {
            NotifyPropertiesChangedProgramatically();
        }
        #endregion

        #region Properties

        #region Resource
		/// <summary>
        /// Get/Set the gravitational acceleration * air density (relates to hydrostatics)
		/// </summary>
		[
        StatefulProperty,
        Description("DensityDesc"),
        Category(RESOURCE),
        DefaultValue((float)1.225),
        PropertyOrderAttribute(2)
		]
        public double Density 
        {
            // The field is compared unrounded in the setter but shown rounded to 3 decimals. The
            // 1.225f float default stored as a double is slightly off 1.225, yet it displays as
            // 1.225.
            get { return Math.Round(density, 3); }
            set 
            {
                // Setting the current value is a no-op, so no change stamp is made and
                // isDensitySet stays as it was.
                if (value == density)
                    return;
                
                // Accepted range is (0,2]. Rejected input leaves the old value and only shows a
                // message.
                if (value <= 0 || value > 2) //check range
                {
                    ShowUserMessage("Error", "Air density must be within range (0,2].");
                    return;
                }
                // This marks the density as user-entered, which stops SetDensityVisibility from
                // re-seeding it from the wind field module.
                isDensitySet = true;
                density = value;
                SetChangedDateTime();
            }
        }

		/// <summary>
        /// Get/Set the reference height
		/// </summary>
		[
        StatefulProperty,
        Description("EnergyReferenceHeightDesc"),
        Category(RESOURCE),
        DefaultValue((float)0.0),
        PropertyOrderAttribute(3)
		]
        public double ReferenceHeight 
        {
            get { return refHeight; }
            set 
            {
                if (value == refHeight)
                    return;
                
                // Zero is allowed and negative values are rejected.
                if (value < 0) //check range
                {
                    ShowUserMessage("Error", "Reference height must be zero or positive.");
                    return;
                }
                
                refHeight = value;
                SetChangedDateTime();
            }
        }
		/// <summary>
        /// Get/Set the reference temperature
		/// </summary>
		[
        StatefulProperty,
        Description("ReferenceTemperatureDesc"),
        Category(RESOURCE),
        DefaultValue((float)288.15),
        PropertyOrderAttribute(4)
		]
        public double ReferenceTemperature 
        {
            get { return Math.Round(refTemp, 2); }
            set 
            {
                if (value == refTemp)
                    return;
                
                // Accepted range is [230,350], both ends inclusive. The default 288.15 lies inside
                // it.
                if (value < 230 || value > 350) //check range
                {
                    ShowUserMessage("Error", "Reference temperature density must be in the range [230,350].");
                    return;
                }
                
                refTemp = value;
                SetChangedDateTime();
            }
        }
		/// <summary>
        /// Get/Set the temperature gradient		
		/// </summary>
		[
        StatefulProperty,
        Description("TemperatureGradientDesc"),
        Category(RESOURCE),
        DefaultValue((float)-0.0065),
        PropertyOrderAttribute(5)
		]
        public double TemperatureGradient 
        {
            get { return Math.Round(tempGradient, 4); }
            set 
            {
                if (value == tempGradient)
                    return;
                
                // Accepted range is [-10,10], both ends inclusive. The getter rounds to 4
                // decimals, so -0.0065 displays as stored.
                if (value < -10 || value > 10) //check range
                {
                    ShowUserMessage("Error", "Temperature gradient must be within range [10,-10].");
                    return;
                }
                tempGradient = value;
                SetChangedDateTime();
            }
        }
		/// <summary>
        /// Get/Set the air density correction mode
		/// </summary>
        
		[
    TypeConverterAttribute(typeof(AirDensityCorrectionEnumConverter)),
	StatefulProperty,
	Description("AirDensityCorrectionDesc"),
	Category(RESOURCE),
	DefaultValue(AirDensityCorrectionEnum.NoCorrection),
	PropertyOrderAttribute(1)
	]
        public AirDensityCorrectionEnum AirDensityCorrection
        {
            get { return airDensityCorr; }
            set
            {
                // The visibility update runs only on a real change. The constructor also relies on
                // this setter to apply density visibility.
                if (value == airDensityCorr)
                    return;
                this.airDensityCorr = value;
                SetDensityVisibility(value);
                SetChangedDateTime(); //always set LastChanged to changed
            }
        }
	
		/// <summary>
        /// Get/Set heights used for wind resource calculation (For instance "50;100")
		/// </summary>
		[
        StatefulProperty,
        Description("HeightsDesc"), 
        Category(RESOURCE), 
        DefaultValue("50")
		]
		public string Heights
		{
			get { return heights; }
            set
            {
                // Trimming happens before the equality check, so input differing only in outer
                // spaces counts as unchanged.
                value = value.Trim();
                if (value == heights) //if string is unchanged - skip
                    return;

                // Only one trailing ';' is removed. Example: "50;100;" is parsed as "50;100".
                if (value.EndsWith(";")) //remove trailing ;
                    value = value.Substring(0, value.Length - 1);
                double[] values;
                
                try //check values
                { 
                    // Unparsable input leaves heights unchanged and shows the conversion error.
                    values = WsConvert.ToDoubleArray(value); 
                }
                catch (Exception ex) 
                { 
                    ShowUserMessage("Invalid input", ex.Message);
                    return;
                }

                // The stored string is rebuilt from the parsed numbers by GetSortedSectorsString,
                // not taken from the raw input.
                heights = GetSortedSectorsString(values);
                
                SetChangedDateTime();
            }
		}
		#endregion
		#region Legend
		/// <summary>
        /// Get/Set the default legend for the display of wind resources
		/// </summary>
		[
        StatefulProperty,
        Description("LegendDesc"), 
        Category(LEGEND), 
        DefaultValue(typeof(FloatRange), "0; 0")
		]
		public FloatRange Legend 
		{
            get { return legend; }
            set 
            {
                //Set the PropertyChangeDelegate to a private sub in Properties - since the FloatRange type cannot tell EvbeRen which object it resides in!
                value.SetPropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically);
                // Equal bounds pass, and 0..0 is the default legend.
                if (value.From > value.To) //check data validity
                {
                    ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
                    return;
                }

                legend = value;
                SetChangedDateTime(); //always save for changes
                NotifyPropertiesChangedProgramatically();                
            }
		}
		#endregion

		#region Areas
		/// <summary>
		/// Specifies start heights for the classes with wind resources. One class is created for each bin and each area size.
		/// </summary>
		[
		StatefulProperty, 
        Description("BinsDesc"), 
        Category(AREAS), 
        DefaultValue("7;7,5;8;8,5")
		]
		public string Bins 
        {
			get { return bins; }
			set
            {
				// Exactly four values are required. A parse failure and a wrong count give the
				// same message, and the old value is kept.
				if (!this.bins.Equals(value))                
                {
                    try
                    { 
                        // value is passed by ref, so GetFloatArray may rewrite the text that is
                        // stored below.
                        float[] floats = GetFloatArray(ref value);
                        if (floats.GetLength(0) != 4)
                        {
                            ShowUserMessage("Input error", "You must specify exactly 4 bin values separated by ';'!");
                            return;
                        }
                    }
                    catch
                    {
                        ShowUserMessage("Input error", "You must specify exactly 4 bin values separated by ';'!");                        
                        return;
                    }

					bins = value;
					SetChangedDateTime();
				}
			}
		}

		/// <summary>
		/// Specifies area sizes of the classes with wind resources. One class is created for each bin and each area size.
		/// </summary>
		[
		StatefulProperty,  
        Description("AreasDesc"), 
        Category(AREAS),
        DefaultValue("1;4;9;16")
		]
		public string Areas
		{
			get { return areas; }
			set 
			{
				// Exactly four integers are required. Rejected input keeps the previous string.
				if (!this.areas.Equals(value))
                {
                    try
                    { 
                        int[] ints = WsConvert.ToIntArray(value);
                        if (ints.GetLength(0) != 4)
                        {
                            ShowUserMessage("Input error", "You must specify exactly 4 area integer values separated by ';'(default '1;4;8;16')!");
                            return;
                        }
                    }
                    catch
                    {
                        ShowUserMessage("Input error", "You must specify exactly 4 area integer values separated by ';'(default '1;4;8;16')!");                        
                        return;
                    }

					areas = value;
					SetChangedDateTime();
				}

			}
		}
		#endregion

		#region Export
		/// <summary>
		/// This variable determines whether or not a Surfer file is exported.
		/// </summary>
		[
        StatefulProperty,
        Description("SurferDesc"), 
        Category(EXPORT),
        DefaultValue(false),
        PropertyOrderAttribute(1)
		]
		public  bool Surfer 
		{
			get { return exportSurfer; }
            set 
            {
                if (exportSurfer == value)
                    return;
                exportSurfer = value;
                SetChangedDateTime();
            }
		}

		/// <summary>
		/// This variable determines whether or not a Wasp file is exported.
		/// </summary>
		[
        StatefulProperty,
        Description("ExportWAsPRSFDesc"), 
        Category(EXPORT),
        DefaultValue(false),
        PropertyOrderAttribute(2)
		]
		public bool ExportWAsPRSF
		{
			get { return exportWAsPRSF; }
			set 
            {
                if (exportWAsPRSF == value)
                    return;
                    // Turning export on or off re-evaluates which WAsP sub-settings are shown.
                    exportWAsPRSF = value;
                    SetPropertyVisibleWAsPExport();
                    SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
			}
		}

		/// <summary>
		/// This variable determines whether to export a PRSF file with only the gridpoints or with all the models values
		/// </summary>
		[
        StatefulProperty,
        Description("WindResourcesExportWaspAllDesc"), 
        Category(EXPORT),
        DefaultValue(true),
        PropertyOrderAttribute(3)
		]
		public bool WindResourcesExportWaspAll
		{
			get { return exportWaspAll; }
			set 
            {
                if (value == exportWaspAll)
                    return;

                exportWaspAll = value;

                // The visibility must be updated before the grid refresh below so that the refresh
                // shows the new set.
                SetPropertyVisibleWAsPExport();
				SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
			}
		}

		/// <summary>
		/// This variable determines the way of exporting a PRSF file
		/// </summary>
		[
        TypeConverter(typeof(ExportWaspTypeModelConverter)),
        StatefulProperty,
        Description("WindResourcesExportWaspTypeDesc"), 
        Category(EXPORT),
        DefaultValue(ExportWaspTypeModel.CompleteGrid),
        PropertyOrderAttribute(4)
		]
		public ExportWaspTypeModel WindResourcesExportWAsPType
		{
			get { return exportWaspTypeModel; }
			set 
			{
                if (value == exportWaspTypeModel)
                    return;

				exportWaspTypeModel = value;

                SetPropertyVisibleWAsPExport();
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
			}
		}

		/// <summary>
		/// Specifies the minimum and maximum X-values to be used in export of WAsP file. (default is defined by boundings of all climatology points)
		/// </summary>
		[
        StatefulProperty,
        Description("XMinMaxExportWaspDesc"),
        Category(EXPORT)
		]
		public MinMax XMinMaxExportWasp
		{
			get { return xMinMaxWaspExport; }
			set 
            {
                // Assigning the same instance again is a no-op. Without this, copying Min and Max
                // onto itself would still mark the module as changed.
                if (ReferenceEquals(xMinMaxWaspExport, value))
                    return;

                // Equal Min and Max are accepted. The terrain validator is not called from this
                // setter.
                if (value.Min > value.Max)
                {
                    ShowUserMessage("Invalid input", "X minimum value must be less than the maximum value!");
                    return;
                }

                // The first assignment creates the stored MinMax with a validator. Later
                // assignments copy Min and Max into the existing object, because a new instance
                // would not carry the validator delegate.
                if (this.xMinMaxWaspExport == null)//the first visit
                {
                    this.xMinMaxWaspExport = new MinMax(value.Min, value.Max, new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));
                }
                else //else copy values only (A delegate or an event cannot be copied to a new object!)
                {
                    this.xMinMaxWaspExport.Min = value.Min;
                    this.xMinMaxWaspExport.Max = value.Max;

                    // A stored range can lack a validator when it came from the constructor's
                    // plain MinMax (through checkViewLimits) rather than from this setter. Any
                    // later assignment attaches the validator.
                    if (!xMinMaxWaspExport.HasValidator) //Check added since this never will occour when applying the new propertygrid - however old style datasets override properties value - therefore this check is made in advance!
                        this.xMinMaxWaspExport.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));
                }
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
			}
		}

		/// <summary>
		/// Specifies the minimum and maximum y-value to be used in export of WAsP file. (default is defined by boundings of all climatology points)
		/// </summary>
		[
        StatefulProperty,
        Description("YMinMaxExportWaspDesc"),
        Category(EXPORT)
		]
		public MinMax YMinMaxExportWasp
		{
			get { return yMinMaxWaspExport; }
			set 
            {
                if (ReferenceEquals(yMinMaxWaspExport, value))
                    return;

                if (value.Min > value.Max)
                {
                    ShowUserMessage("Invalid input", "Y minimum value must be less than the maximum value!");
                    return;
                }

                // Same ownership rule as the X range: the validator is created once, and later
                // values are copied into that object.
                if (this.yMinMaxWaspExport == null)//the first visit
                {
                    this.yMinMaxWaspExport = new MinMax(value.Min, value.Max, new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));
                }
                else //else copy values only (A delegate or an event cannot be copied to a new object!)
                {
                    this.yMinMaxWaspExport.Min = value.Min;
                    this.yMinMaxWaspExport.Max = value.Max;

                    if (!yMinMaxWaspExport.HasValidator) //Check added since this never will occour when applying the new propertygrid - however old style datasets override properties value - therefore this check is made in advance!
                        this.yMinMaxWaspExport.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));
                }
                SetChangedDateTime();
                this.NotifyPropertiesChangedProgramatically();
			}
		}
        /// <summary>
        /// Defaults to 100. The constructor overwrites it with the stored value when one exists.
        /// </summary>
        double waspExportResolution = 100.0;
        /// <summary>
        /// Specifies the resolution to be used in export of WAsP file. (default is 100 meters)
        /// </summary>
        [
        StatefulProperty,
        Description("WaspExportResolutionDesc"),
        Category(EXPORT),
        DefaultValue(100),
        PropertyOrderAttribute(8)
        ]
        public double WaspExportResolution
        {
            get 
            {
                // The terrain limits are read again when they were never loaded, or when all four
                // export bounds are zero, which is the "unset" state. Projects whose dataset is
                // never rewritten then still get bounds once the file appears.
                if(!(viewLimits != null && XMinMaxExportWasp != null) ||  
                    (XMinMaxExportWasp.Min == 0.0 && YMinMaxExportWasp.Min == 0.0 && XMinMaxExportWasp.Max == 0.0 && YMinMaxExportWasp.Max == 0.0))
                {
                    checkViewLimits(); //for projects where the dataset is not changed
                }
                // The value is shown rounded to one decimal, while the setter stores and compares
                // the unrounded value.
                return  Math.Round(waspExportResolution, 1); 
            }
            set 
                {
                
                if (value == waspExportResolution)
                    return;
  
                waspExportResolution = value;

                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }
		#endregion
        double viewLimitXMin = 0;
        double viewLimitXMax = 0;
        double viewLimitYMin = 0;
        double viewLimitYMax = 0;

        public bool ValidateXRangeWithinTerrain(double min, double max)
        {
            // Projects upgraded from a version below 700, or without a terrain limits file, cannot
            // use a user-defined export area. Every range is rejected for them.
            if (viewLimits == null || projectProperties.UpgradedFromVersion < 700)
            {
                ShowUserMessage("Warning", "This project has been upgraded from an older EvbeRen version or the information file "
                                           + "viewLimits.xml containing the terrain extension was deleted. "
                                           + "Therefore, this option cannot be executed. Use the type complete grid or refinement area instead.");
                return false;
            }

            if (XMinMaxExportWasp == null || YMinMaxExportWasp == null)
                return false;

            // An X range of 0/0 counts as "not defined" and is accepted without comparing against
            // the terrain.
            if (XMinMaxExportWasp.Max == 0 && XMinMaxExportWasp.Min == 0)
                return true;

            if (min < viewLimitXMin || max > viewLimitXMax)
            {
                ShowUserMessage("Error", "X-range exceed limits: " + viewLimitXMin + " ; " + viewLimitXMax + " ");
                return false;
            }
            return true;
        }


        public bool ValidateYRangeWithinTerrain(double min, double max)
        {
            if (viewLimits == null || projectProperties.UpgradedFromVersion < 700)
            {
                ShowUserMessage("Warning", "This project has been upgraded from an older EvbeRen version or the information file "
                                           + "viewLimits.xml containing the terrain extension was deleted. "
                                           + "Therefore, this option cannot be executed. Use the type complete grid or refinement area instead.");
                return false;
            }

            if (XMinMaxExportWasp == null || YMinMaxExportWasp == null)
                return false;

            // A Y range of 0/0 counts as "not defined" and is accepted without comparing against
            // the terrain.
            if (YMinMaxExportWasp.Max == 0 && YMinMaxExportWasp.Min == 0)
                return true;

            if (min < viewLimitYMin || max > viewLimitYMax)
            {
                ShowUserMessage("Error", "Y-range exceed limits: " + viewLimitYMin + " ; " + viewLimitYMax + " ");
                return false;
            }
            return true;
        }

        private void checkViewLimits()
        {
            //First get terrain extension if possible
            double vXMin = 0;
            double vXMax = 0;
            double vYMin = 0;
            double vYMax = 0;

            // The terrain extent is read from dtm\viewLimits.xml inside the project folder. A
            // missing file leaves viewLimits null, and the validators test for that null.
            viewLimits = new FileInfo(Path.Combine(projectProperties.Folder, "dtm\\viewLimits.xml"));

            if (!viewLimits.Exists)
            {
                viewLimits = null;
                return;
            }
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                // The current thread's culture is switched to en-US so that double.Parse reads '.'
                // as the decimal separator in the XML values. The user's culture is put back once
                // the file is read.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");

                XDocument doc = XDocument.Load(viewLimits.FullName);
                Thread.Sleep(200);

                // FirstOrDefault returns null for a missing element, so .Value then throws. The
                // catch below reports the error and leaves all four limits at 0.
                vXMin = double.Parse(doc.Root.Descendants().FirstOrDefault(x => x.Name == "ViewXMin").Value.Trim());
                vXMax = double.Parse(doc.Root.Descendants().FirstOrDefault(x => x.Name == "ViewXMax").Value.Trim());
                vYMin = double.Parse(doc.Root.Descendants().FirstOrDefault(x => x.Name == "ViewYMin").Value.Trim());
                vYMax = double.Parse(doc.Root.Descendants().FirstOrDefault(x => x.Name == "ViewYMax").Value.Trim());
                viewLimitXMin = vXMin;
                viewLimitXMax = vXMax;
                viewLimitYMin = vYMin;
                viewLimitYMax = vYMax;
            }
            catch (Exception e)
            {
                ShowUserMessage("Error", "Error reading the file ViewLimits.xml, error: " + e.Message);
            }
            Thread.CurrentThread.CurrentCulture = culture;

            // On the first call both ranges are null. They are seeded from the terrain limits, or
            // with 0/0 when the file could not be read. Assigning through the properties, not the
            // fields, attaches the terrain validators, because the setters build a new MinMax with
            // a validator when the field is null.
            if (XMinMaxExportWasp == null || YMinMaxExportWasp == null)
            {
               XMinMaxExportWasp = new MinMax(vXMin, vXMax);
               YMinMaxExportWasp = new MinMax(vYMin, vYMax);
            }
        }
        #region Advanced Settings

        /// <summary>
        /// This variable determines whether to use interpolation for the calculation of wind resources
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesInterpolationDesc"), 
        Category(RESOURCE),
        DefaultValue(true)
        ]
        public bool WindResourcesInterpolation
        {
            get { return interpolation; }
            set
            {
                if (interpolation == value)
                    return;
                interpolation = value;
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// This variable determines whether to use dtm refinement areas for the stratification of wind resources
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesClassificationAreasDesc"), 
        Category(AREAS),
        DefaultValue(false)
        ]
        public bool WindResourcesClassificationAreas
        {
            get { return areasClassification; }
            set
            {
                if (areasClassification == value)
                    return;

                // Any terrain refinement type other than the enum default forces classification
                // off, whatever value is requested. The visibility and change stamp below still
                // follow the forced value.
                if (GetProjectProperties().DTMProperties.RefinementType != default(RefinementTypeEnum))
                
                {
                    ShowUserMessage("Infomation", "Using 'refinement type' in Terrain module will cause value of 'Classification of area' in "
                        + "Wind Resources module to be False!");
                    areasClassification = false;
                }
                else
                   areasClassification = value;

                if (areasClassification)
                {
                    SetPropertyVisibility("Areas", true);
                    SetPropertyVisibility("Bins", true);
                }
                else
                {
                    SetPropertyVisibility("Areas", false);
                    SetPropertyVisibility("Bins", false);
                }

                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }

        #region Wake settings
        /// <summary>
        /// The model to be used for calculation of interaction between the turbines.
        /// </summary>
        [
        TypeConverter(typeof(WakeTypeEnumConverter)),
        StatefulProperty,
        Description("WindResourcesWakeModelDesc"),
        Category(RESOURCE),
        DefaultValue(WakeTypeEnum.WakeDisregard)
        ]
        public WakeTypeEnum WindResourcesWakeModel
        {
            get { return wakeType; }
            set
            {
                if (value == wakeType)
                    return;

                wakeType = value;
                SetPropertyVisibilities(value);

                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }

        /// <summary>
        /// Number of sub sectors used for the wake calculation.
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesWakeSectorSubCycleDesc"),
        Category(RESOURCE),
        DefaultValue(30)
        ]
        public int WindResourcesWakeSectorSubCycle
        {
            get { return wakeSubSector; }
            set
            {
                if (wakeSubSector == value)
                    return;
                wakeSubSector = value;
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// 0 is the sentinel for automatic and is stored as 0 in the dataset.
        /// </summary>
        double wakeDecayFactor = 0.0; //0 is equal to automatic

        /// <summary>
        /// Shall the user want to override the automatic wake decay factor in the first order wake model enter the value here. Typical values are in the range 0.075-0.25.
        /// </summary>
        [
        StatefulProperty, 
        TypeConverter(typeof(WakeDecayConverter)),
        Description("WindResourcesWakeDecayFactorDesc"),
        Category(RESOURCE),
        DefaultValue("Automatic")
        ]
        public string WindResourcesWakeDecayFactor
        {
            get 
            {
                // The getter turns the sentinel into the text shown in the grid, and the setter
                // maps that text back to 0. A factor is shown with '.', the separator the setter
                // reads.
                if (wakeDecayFactor == 0)
                    return "Automatic";
                else
                    return wakeDecayFactor.ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // Selecting "Automatic" when it is already automatic is a no-op.
                if (value.Equals("Automatic"))
                {
                    if (wakeDecayFactor == 0)
                        return;
                    wakeDecayFactor = 0;
                }
                else
                {
                    try
                    {
                        double d;
                        // The decimal separator is '.' because the thread culture is en-US while
                        // the value is parsed. The user's culture is restored right after, so later
                        // input on this thread is read as before.
                        CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                        bool parsed = double.TryParse(value, out d);
                        Thread.CurrentThread.CurrentCulture = culture;
                        if (!parsed)
                        {
                            ShowUserMessage("Warning", "For decimal values use the '.' decimal character!");
                            return;
                        }
                        // Explicit values must lie in (0,1]. Zero is reachable only through
                        // "Automatic".
                        if (d <= 0 || d > 1)
                        {
                            ShowUserMessage("Error", "The value should be in the range from >0 to 1.");
                            return;
                        }
                        wakeDecayFactor = d;
                    }
                    catch (Exception e)
                    {
                        ShowUserMessage("Error", e.Message);
                        return;
                    }
                }
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// NOTE - USED IN FIRST ORDER WAKE MODEL
        /// The ambient roughness used in Jensens original model presentation. If the setting exceeds the roughness value of the actual grid cell it calculates the effect of intentionally added roughness on top of existing roughness.
        /// </summary>
        [
        StatefulProperty,
        TypeConverter(typeof(WakeRoughnessConverter)),
        Description("WindResourcesWakeRoughnessDesc"),
        Category(RESOURCE),
        DefaultValue("Read from grid.gws")
        ]
        public string WindResourcesWakeRoughness
        {
            get 
            {
                // -1.0 is the sentinel for "read from grid.gws" and is stored as -1.0 in the
                // dataset.
                if (wakeRoughness == -1.0)
                    return "Read from grid.gws";
                else
                    return wakeRoughness.ToString();
            }
            set
            {
                if (value.Equals("Read from grid.gws"))
                {
                    if (wakeRoughness == -1.0)
                        return;
                    wakeRoughness = -1.0;
                }
                else
                {
                    float d = 0;
                    // float.Parse uses the current thread culture, so the accepted decimal
                    // separator depends on it.
                    try { d = float.Parse(value); }
                    catch
                    {
                        ShowUserMessage("Invalid input", "Roughness height must be a value greater than 0 and less than 10; Typical values are 0,01 to 0,1.");
                        return;
                    }
                    // The same value is a no-op, so no change stamp is made.
                    if (wakeRoughness == d)
                        return;
                    // Values must lie strictly between 0 and 10, as the message says.
                    if (d <= 0 || d >= 10)
                    {
                        ShowUserMessage("Invalid input", "Roughness height must be a value greater than 0 and less than 10; Typical values are 0,01 to 0,1.");
                        return;
                    }
                    wakeRoughness = d;
                }
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// NOTE - USED IN SECOND ORDER WAKE MODEL
        /// The atmospheric turbulence characteristics	 used in the wake model presentation. If the setting exceeds the atmospheric turbulence characteristics of the actual grid cell it calculates the effect of intentionally added atmospheric turbulence on top of existing atmospheric turbulence.
        /// </summary>
        [
        StatefulProperty,
        TypeConverter(typeof(WakeTIConverter)),
        Description("WindResourcesWakeTIDesc"),
        Category(RESOURCE),
        DefaultValue("Read from wind database")
        ]
        public string WindResourcesWakeTI
        {
            get 
            {
                // -1.0 is the sentinel for "read from wind database".
                if (wakeTI == -1.0)
                    return "Read from wind database";
                else
                    return wakeTI.ToString();
            }
            set
            {
                if (value.Equals("Read from wind database"))
                {
                    if (wakeTI == -1.0)
                        return;
                    wakeTI = -1.0;
                }
                else
                {
                    float d = 0;
                    try { d = float.Parse(value); }
                    catch
                    {
                        ShowUserMessage("Invalid input", "Ambient turblent intensity must be a value greater than 0 and less than 100; Typical values are 5 to 15.");
                        return;
                    }
                    if (wakeTI == d)
                        return;
                    // Accepted range is the open interval (0,100). Both 0 and 100 are rejected.
                    if (d <= 0 || d >= 100)
                    {
                        ShowUserMessage("Invalid input", "Ambient turblent intensity  must be a value greater than 0 and less than 100; Typical values are 5 to 15.");
                        return;
                    }
                    wakeTI = d;
                }
                SetChangedDateTime();
            }
        }
        WakeRotorDiameterRange wakeRange = null;

        /// <summary>
        /// The minimum and maximum rotor diameter to be used in the calculation.
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesWakeRotorDiameterDesc"),
        Category(RESOURCE),
        PropertyOrderAttribute(1),
        DefaultValue(typeof(WakeRotorDiameterRange), "1; 50")
        ]
        public WakeRotorDiameterRange WindResourcesWakeRotorDiameter
        {
            get { return wakeRange; }
            set
            {
                //Set the PropertyChangeDelegate to a private sub in Properties - since the FloatRange type cannot tell EvbeRen which object it resides in!
                value.SetPropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically);
                // Here min must be strictly below max, unlike the other ranges, where equal bounds
                // are allowed.
                if (value.From >= value.To) //check data validity
                {
                    ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
                    return;
                }

                // Accepted bounds are From >= 0 and To in (0,101].
                if (value.To <= 0 || value.To > 101 || value.From < 0) //data range
                {
                    ShowUserMessage("Input error", "maximum value is out of valid range (0,100]!");
                    return;
                }

                wakeRange = value;
                SetChangedDateTime(); //always save for changes
                NotifyPropertiesChangedProgramatically();
            }
        }
        /// <summary>
        /// The model used for combining the effect of multiple wakes.
        /// </summary>
        [
        TypeConverter(typeof(SystemFrameworks.Editor.MultipleWakesModelConverter)),
        StatefulProperty,
        Description("WindResourcesMultipleWakesModelDesc"),
        Category(RESOURCE),
        DefaultValue(MultipleWakesModel.SumOfSquares),
        PropertyOrderAttribute(2)
        ]
        public MultipleWakesModel WindResourcesMultipleWakesModel
        {
            get { return multipleWakeModelWindResources; }
            set
            {
                if (value == multipleWakeModelWindResources) //no change
                    return;
                multipleWakeModelWindResources = value;
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }
        #endregion
        #endregion
        #region Cross checking
        /// <summary>
        /// This variable determines whether or not to visulaize Speed Criterion based on consecutive dates check in WT vs Met  
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesCrossCheckingSpeedDesc"),
        Category(CROSSCHECKING),
        DefaultValue(false)
        ]
        public bool WindResourcesCrossCheckingSpeed
        {
            get { return crossCheckingSpeed; }
            set
            {
                // Toggling a criterion shows or hides its reference and target ranges.
                if (crossCheckingSpeed == value)
                    return;
                crossCheckingSpeed = value;
                SetPropertyVisibilitiesCrossChecking();
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }

        /// <summary>
        /// This variable determines range of speed reference criterion base on consecutive dates check  
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesCrossCheckingSpeedRefDesc"),
        Category(CROSSCHECKING),
        DefaultValue(typeof(FloatRange), "3; 25")
        ]
        public FloatRange WindResourcesCrossCheckingSpeedRef
        {
            get { return crossCheckingSpeedRef; }
            set
            {
                //Set the PropertyChangeDelegate to a private sub in Properties - since the FloatRange type cannot tell EvbeRen which object it resides in!
                value.SetPropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically);
                // Equal bounds are allowed. Rejected ranges keep the previous object.
                if (value.From > value.To) //check data validity
                {
                    ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
                    return;
                }

                crossCheckingSpeedRef = value;
                SetChangedDateTime(); //always save for changes
                NotifyPropertiesChangedProgramatically();
            }
        }

        /// <summary>
        /// This variable determines range of target values for speed criterion based on individual dates  
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesCrossCheckingSpeedTargetDesc"),
        Category(CROSSCHECKING),
        DefaultValue(typeof(FloatRange), "0; 0")
        ]
        public FloatRange WindResourcesCrossCheckingSpeedTarget
        {
            get { return crossCheckingSpeedTarget; }
            set
            {
                //Set the PropertyChangeDelegate to a private sub in Properties - since the FloatRange type cannot tell EvbeRen which object it resides in!
                value.SetPropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically);
                // Equal bounds are allowed, which lets the 0..0 default pass.
                if (value.From > value.To) //check data validity
                {
                    ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
                    return;
                }

                crossCheckingSpeedTarget = value;
                SetChangedDateTime(); //always save for changes
                NotifyPropertiesChangedProgramatically();
            }
        }

        /// <summary>
        /// This variable determines whether or not to visulaize Speed Standard Deviaition Criterion based on consecutive dates check in WT vs Met  
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesCrossCheckingSpeedStDevDesc"),
        Category(CROSSCHECKING),
        DefaultValue(false)
        ]
        public bool WindResourcesCrossCheckingSpeedStDev
        {
            get { return crossCheckingSpeedStDev; }
            set
            {
                if (crossCheckingSpeedStDev == value)
                    return;
                crossCheckingSpeedStDev = value;
                SetPropertyVisibilitiesCrossChecking();
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }

        /// <summary>
        /// This variable determines range of speed stdev reference criterion base on consecutive dates check  
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesCrossCheckingSpeedStDevRefDesc"),
        Category(CROSSCHECKING),
        DefaultValue(typeof(FloatRange), "0; 0")
        ]
        public FloatRange WindResourcesCrossCheckingSpeedStDevRef
        {
            get { return crossCheckingSpeedStDevRef; }
            set
            {
                //Set the PropertyChangeDelegate to a private sub in Properties - since the FloatRange type cannot tell EvbeRen which object it resides in!
                value.SetPropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically);
                // Same rule as the other cross-check ranges: From must not exceed To.
                if (value.From > value.To) //check data validity
                {
                    ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
                    return;
                }

                crossCheckingSpeedStDevRef = value;
                SetChangedDateTime(); //always save for changes
                NotifyPropertiesChangedProgramatically();
            }
        }

        /// <summary>
        /// This variable determines range of target values for speed stdev criterion based on individual dates  
        /// </summary>
        [
        StatefulProperty,
        Description("WindResourcesCrossCheckingSpeedStDevTargetDesc"),
        Category(CROSSCHECKING),
        DefaultValue(typeof(FloatRange), "14.5; 15.5")
        ]
        public FloatRange WindResourcesCrossCheckingSpeedStDevTarget
        {
            get { return crossCheckingSpeedStDevTarget; }
            set
            {
                //Set the PropertyChangeDelegate to a private sub in Properties - since the FloatRange type cannot tell EvbeRen which object it resides in!
                value.SetPropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically);
                // Same rule: equal bounds pass. The default is 14.5..15.5.
                if (value.From > value.To) //check data validity
                {
                    ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
                    return;
                }

                crossCheckingSpeedStDevTarget = value;
                SetChangedDateTime(); //always save for changes
                NotifyPropertiesChangedProgramatically();
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// Each mode shows only the inputs it uses: FixedValue shows the density, Individual2 the
        /// reference temperature, Individual3 the height, gradient and temperature. NoCorrection
        /// and Individual1 show none of them.
        /// </summary>
        private void SetDensityVisibility(AirDensityCorrectionEnum value)
        {
            switch (value)
            {
                case AirDensityCorrectionEnum.NoCorrection:
                    SetPropertyVisibility("Density", false);
                    SetPropertyVisibility("ReferenceHeight", false);
                    SetPropertyVisibility("TemperatureGradient", false);
                    SetPropertyVisibility("ReferenceTemperature", false);
                    break;
                case AirDensityCorrectionEnum.FixedValue:
                    SetPropertyVisibility("Density", true);
                    SetPropertyVisibility("ReferenceHeight", false);
                    SetPropertyVisibility("TemperatureGradient", false);
                    SetPropertyVisibility("ReferenceTemperature", false);
                    // When FixedValue is chosen and the user has never entered a density, the
                    // value is seeded from the wind field module's air density. The setter ignores
                    // values equal to the current one and rejects values outside (0,2], so the
                    // seed can leave density unchanged.
                    if (!isDensitySet)
                    {
                        this.Density = GetDensityFromWindProperties();
                        // The Density setter sets isDensitySet to true, so it is reset here. A
                        // seeded value then still counts as "not entered by the user", and the
                        // next switch to FixedValue seeds it again.
                        this.isDensitySet = false;
                    }
                    break;
                case AirDensityCorrectionEnum.Individual1:
                    SetPropertyVisibility("Density", false);
                    SetPropertyVisibility("ReferenceHeight", false);
                    SetPropertyVisibility("TemperatureGradient", false);
                    SetPropertyVisibility("ReferenceTemperature", false);
                    break;
                case AirDensityCorrectionEnum.Individual2:
                    SetPropertyVisibility("ReferenceTemperature", true);
                    SetPropertyVisibility("Density", false);
                    SetPropertyVisibility("ReferenceHeight", false);
                    SetPropertyVisibility("TemperatureGradient", false);
                    break;
                case AirDensityCorrectionEnum.Individual3:
                    SetPropertyVisibility("Density", false);
                    SetPropertyVisibility("ReferenceHeight", true);
                    SetPropertyVisibility("TemperatureGradient", true);
                    SetPropertyVisibility("ReferenceTemperature", true);
                    break;
            }
            // The refresh always runs, also for modes not listed in the switch.
            NotifyPropertiesChangedProgramatically();
        }
        #region Protected/public methods
        /// <summary>
        /// Check Validity of the module specified parameters and dataset syntax before saving.
        /// Updates the LastChanged date time and the hashCodeLastRun variable, if specified.
        /// </summary>
        /// <param name="isSaving">True if property change is to be saved</param>
        public override void CheckValidity(bool isSaving)
        {

            // Base checks run before the height check, so the height clamping in
            // CheckValidityHeights happens as part of every validity check.
            base.CheckValidity(isSaving);
            CheckValidityHeights(isSaving);
        }

        /// <summary>
        /// Make limits checks of the module specfied parameters.
        /// </summary>
        /// <returns>true if the values of the parameters are correct</returns>
        public override bool IsValid()
        {
            // IsValid passes true, so messages are shown and corrected heights are stored even
            // outside a save.
            return CheckValidityHeights(true);
        }

        /// <summary>
        /// Heights are clamped into [0, reduced database height] first, and the list is cut to
        /// MAXHEIGHTS entries after that. Example with a database height of 200: "50;250;-10"
        /// becomes "50;200;0", and "10;20;30;40;50;60" becomes "10;20;30;40;50". The method returns
        /// false only when no heights remain.
        /// </summary>
        private bool CheckValidityHeights(bool isSaving)
        {
            string prefix = isSaving ? "Module Wind Resources: " : "";
            //Heights not specified
            if (heights.Length == 0)
            {
                if (isSaving)
                    ShowUserMessage("Warning", prefix + "No heights are specified.");
                return false;
            }

            //Check that request heights are not higher than WindDatabaseLimit
            double[] _height = WsConvert.ToDoubleArray(heights);
            int heightDataBase = this.projectProperties.WindFieldProperties.HeightReducedDataBase;
            string height = "";
            string sep = "";
            bool isChanged = false;
            for (int i = 0; i < _height.GetLength(0); i++)
            {
                // Height outside valid range
                if (_height[i] > heightDataBase)
                {
                    ShowUserMessage("Warning", prefix + "Maximum height of the reduced wind database, as defined by the Wind Field module, is " + heightDataBase + ".");
                    //shrink value
                    _height[i] = heightDataBase;
                    isChanged = true;
                }
                if (_height[i] < 0)
                {
                    ShowUserMessage("Warning", prefix + "All heights must be greater than or equal to zero.");
                    //shrink value
                    _height[i] = 0;
                    isChanged = true;
                }
                height += sep + _height[i];
                sep = ";";
            }
            // The clamped list is re-parsed so that the count check below works on the corrected
            // values.
            _height = WsConvert.ToDoubleArray(height);
            // Check max number of heights (modify value if exceed max number)
            if (_height.GetLength(0) > MAXHEIGHTS)
            {
                isChanged = true;
                ShowUserMessage("Warning", prefix + "Only " + MAXHEIGHTS + " heights may be specified.");
                height = "";
                sep = "";
                // Only the first MAXHEIGHTS entries are kept, in their stored order.
                for (int i = 0; i < MAXHEIGHTS; i++)
                {
                    height += sep + _height[i];
                    sep = ";";
                }
            }
            // if values in array are changed, then update heights
            if (isChanged)
                heights = height;
            return heights.Trim().Length > 0;
        }
        /// <summary>
        /// Check if module is allowed to run. 
        /// Checks if wind field data exist for all module input angles and if properties are valid.
        /// </summary>
        /// <returns></returns>
        public override bool AllowToRun()
        {
            //Check that all sectors exist in redphi-files.
            string[] missingSectorNames = this.projectProperties.WindFieldProperties.GetMissingRedPhiFileNames();
            if (missingSectorNames != null && missingSectorNames.GetLength(0) > 0)
            {
                string message = "The Wind Resources module uses input from the climatology files (.wws files) "
                               + "from all visible climatology points in order to calibrate the wind database before "
                               + "the accumulated wind resouces are calculated.\n"
                               + "\n"
                               + "Wind field data is missing for the following sector angles:\n   ";
                string sep = "";
                for (int i = 0; i < missingSectorNames.GetLength(0); i++)
                {
                    // Only the first three characters of each missing file name are shown, taken
                    // as the sector label. Names shorter than three characters would throw here.
                    message += sep + missingSectorNames[i].Substring(0, 3);
                    sep = ", ";
                }
                ShowUserMessage("Missing wind field data", message + ".\n\nYou must rerun the Wind Field module for these sector angles!");
                return false;
            }
            // Every sector present in the wind field output is a precondition. After that the run
            // is allowed only when the heights pass validation.
            return this.IsValid();
        }
        #endregion
        #region Protected instance methods

        /// <summary>
        /// Updates the specified layout parameters dataset from the properties of this module.
        /// </summary>
        /// <param name="layoutParameters">Layout parameters dataset</param>
        protected override void UpdateDataSet(LayoutParameters layoutParameters)
        {
            // Check for illegal value
            if (layoutParameters == null)
            {
                // The dataset is required. Row 0 of WindResources must also exist, because every
                // write below uses it.
                throw new System.ArgumentNullException("layoutParameters", "Project parameters dataset may not be null!");
            }
            // Only the values used by the chosen correction mode are written. Values of other
            // modes keep whatever the dataset already holds.
            layoutParameters.WindResources[0].AirDensityCorrection = (int)AirDensityCorrection;
            switch (AirDensityCorrection)
            {
                case AirDensityCorrectionEnum.FixedValue:
                    layoutParameters.WindResources[0].Density = Density;
                    break;
                case AirDensityCorrectionEnum.Individual2:
                    layoutParameters.WindResources[0].ReferenceTemperature = ReferenceTemperature;
                    break;
                case AirDensityCorrectionEnum.Individual3:
                    layoutParameters.WindResources[0].ReferenceHeight = ReferenceHeight;
                    layoutParameters.WindResources[0].ReferenceTemperature = ReferenceTemperature;
                    layoutParameters.WindResources[0].TemperatureGradient = TemperatureGradient;
                    break;
            }
            layoutParameters.WindResources[0].HashCodeLastRun = GetHashCodeLastRun();
            layoutParameters.WindResources[0].LastChanged = GetChangedDateTime();

            #region Height
            //Convert string back to arrays
            double[] _heights = WsConvert.ToDoubleArray(heights);
            // The height rows are cleared and rebuilt from the string, so the stored order and
            // count always match heights.
            layoutParameters.WindResourcesHeight.Clear();
            if (_heights != null)
            {
                for (int i = 0; i < _heights.GetLength(0); i++)
                {
                    layoutParameters.WindResourcesHeight.AddWindResourcesHeightRow(_heights[i], layoutParameters.WindResources[0]);
                }
            }
            #endregion
            layoutParameters.WindResources[0].ExportSurfer = exportSurfer;
            layoutParameters.WindResources[0].ExportWAsPRSF = exportWAsPRSF;
            #region Bin
            //Convert string back to arrays
            float[] _bin = ModuleProperties.GetFloatArray(ref bins);
            // The bin and area rows are replaced completely each time they are saved.
            layoutParameters.Bin.Clear();
            for (int i = 0; i < _bin.GetLength(0); i++)
            {
                layoutParameters.Bin.AddBinRow(_bin[i], layoutParameters.WindResources[0]);
            }
            #endregion
            #region Area
            //Convert string back to arrays
            int[] _area = WsConvert.ToIntArray(areas);
            layoutParameters.Area.Clear();
            for (int i = 0; i < _area.GetLength(0); i++)
            {
                layoutParameters.Area.AddAreaRow(_area[i], layoutParameters.WindResources[0]);
            }
            #endregion
            layoutParameters.WindResources[0].LegendMin = legend.From;
            layoutParameters.WindResources[0].LegendMax = legend.To;
            layoutParameters.WindResources[0].WindResourcesWakeModel = (int)wakeType;
            // The sentinels 0 (automatic decay) and -1.0 (roughness and TI read from data) are
            // stored as they are. The constructor maps them back.
            layoutParameters.WindResources[0].WindResourcesWakeDecayFactor = wakeDecayFactor;
            layoutParameters.WindResources[0].WindResourcesWakeRoughness = wakeRoughness;
            layoutParameters.WindResources[0].WindResourcesWakeTI = wakeTI;
            layoutParameters.WindResources[0].WindResourcesWakeSectorSubCycle = wakeSubSector;
            layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMin = wakeRange.From;
            layoutParameters.WindResources[0].WindResourcesWakeRotorDiameterMax = wakeRange.To;
            layoutParameters.WindResources[0].WindResourcesInterpolation = interpolation;
            layoutParameters.WindResources[0].WindResourcesClassificationAreas = areasClassification;
            layoutParameters.WindResources[0].WindResourcesMultipleWakesModel = (int)this.WindResourcesMultipleWakesModel;
            //Cross Checking property for speed
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeed = crossCheckingSpeed;
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDev = crossCheckingSpeedStDev;
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMin = this.WindResourcesCrossCheckingSpeedRef.From;
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedRefMax = this.WindResourcesCrossCheckingSpeedRef.To;
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMin = this.WindResourcesCrossCheckingSpeedTarget.From;
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedTargetMax = this.WindResourcesCrossCheckingSpeedTarget.To;
            //Cross Checking property for speed stdev
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMin = this.WindResourcesCrossCheckingSpeedStDevRef.From;
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevRefMax = this.WindResourcesCrossCheckingSpeedStDevRef.To;
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMin = this.WindResourcesCrossCheckingSpeedStDevTarget.From;
            layoutParameters.WindResources[0].WindResourcesCrossCheckingSpeedStDevTargetMax = this.WindResourcesCrossCheckingSpeedStDevTarget.To;
            //exportRadioButton
            layoutParameters.WindResources[0].ExportWAsPAll = this.WindResourcesExportWaspAll;
            layoutParameters.WindResources[0].ExportWAsPType = (int)this.WindResourcesExportWAsPType;
            // A missing X range stores 0 for all four bounds. The validators and the resolution
            // getter treat that as "not defined". Only X is tested for null, and Y is read when X
            // is set.
            if (XMinMaxExportWasp == null)
            {
                layoutParameters.WindResources[0].ExportWAsPXMin = 0;
                layoutParameters.WindResources[0].ExportWAsPXMax = 0;
                layoutParameters.WindResources[0].ExportWAsPYMin = 0;
                layoutParameters.WindResources[0].ExportWAsPYMax = 0;
            }
            else
            {
                layoutParameters.WindResources[0].ExportWAsPXMin = XMinMaxExportWasp.Min;
                layoutParameters.WindResources[0].ExportWAsPXMax = XMinMaxExportWasp.Max;
                layoutParameters.WindResources[0].ExportWAsPYMin = YMinMaxExportWasp.Min;
                layoutParameters.WindResources[0].ExportWAsPYMax = YMinMaxExportWasp.Max;
            }
            // Reading through the property can re-read the terrain limits when the bounds are all
            // zero.
            layoutParameters.WindResources[0].ExportWAsPResolution = WaspExportResolution;
        }
        #endregion

        #region Set visibility
        /// <summary>
        /// Sets the visibility of some properties depending on some other properties
        /// </summary>
        public void SetPropertyVisibilities()
        {
            // The area classification switch is always hidden, whatever its stored value.
            SetPropertyVisibility("WindResourcesClassificationAreas", false);
            this.SetPropertyVisibilities(GetProjectProperties().DTMProperties.RefinementType);
            SetPropertyVisibilitiesCrossChecking();
            //Set the density properties visibility depending on the air density correction
            SetDensityVisibility(this.AirDensityCorrection);
        }

        /// <summary>
        /// Sets the visibility of some properties depending on some other wake properties
        /// </summary>
        public void SetPropertyVisibilities(WakeTypeEnum wake)
        {
            // Decay factor and roughness apply only to WakeModel1, and TI only to WakeModel2 and
            // WakeModel3. Sub sectors, rotor diameter and the multiple wake model apply to all
            // three. WakeDisregard hides all six.
            base.SetPropertyVisibility("WindResourcesWakeDecayFactor", wake == WakeTypeEnum.WakeModel1);
            base.SetPropertyVisibility("WindResourcesWakeRoughness", wake == WakeTypeEnum.WakeModel1);
            base.SetPropertyVisibility("WindResourcesWakeTI", (wake == WakeTypeEnum.WakeModel2) || (wake == WakeTypeEnum.WakeModel3));
            base.SetPropertyVisibility("WindResourcesWakeSectorSubCycle", ((wake == WakeTypeEnum.WakeModel2) || (wake == WakeTypeEnum.WakeModel1) || (wake == WakeTypeEnum.WakeModel3)));
            base.SetPropertyVisibility("WindResourcesWakeRotorDiameter", (wake == WakeTypeEnum.WakeModel2) || (wake == WakeTypeEnum.WakeModel1) || (wake == WakeTypeEnum.WakeModel3));
            base.SetPropertyVisibility("WindResourcesMultipleWakesModel", ((wake == WakeTypeEnum.WakeModel2) || (wake == WakeTypeEnum.WakeModel1) || (wake == WakeTypeEnum.WakeModel3)));
        }
        /// <summary>
        /// Sets the visibility of the wake model property depending on the terrain refinement type
        /// </summary>
        public void SetPropertyVisibilities(RefinementTypeEnum refinementType)
        {
            // With the ActuatorDisc refinement the wake model is hidden and forced to
            // WakeDisregard. This goes through the property setter, so it also marks the module as
            // changed.
            if (refinementType == RefinementTypeEnum.ActuatorDisc)
            {
                SetPropertyVisibility("WindResourcesWakeModel", false);
                WindResourcesWakeModel = WakeTypeEnum.WakeDisregard;
 
            }
            else
            {
                base.SetPropertyVisibility("WindResourcesWakeModel", true);
                // For any other refinement type the wake model stays visible, and its dependent
                // fields follow the current wake model.
                this.SetPropertyVisibilities(this.WindResourcesWakeModel);
            }
        }
        /// <summary>
        /// Sets the visibility of some properties depending on some other cross checking properties
        /// </summary>
        public void SetPropertyVisibilitiesCrossChecking()
        {
            // Each criterion's reference and target ranges are shown only while that criterion is
            // switched on.
            base.SetPropertyVisibility("WindResourcesCrossCheckingSpeedRef", (crossCheckingSpeed == true));
            base.SetPropertyVisibility("WindResourcesCrossCheckingSpeedTarget", (crossCheckingSpeed == true));
            base.SetPropertyVisibility("WindResourcesCrossCheckingSpeedStDevRef", (crossCheckingSpeedStDev == true));
            base.SetPropertyVisibility("WindResourcesCrossCheckingSpeedStDevTarget", (crossCheckingSpeedStDev == true));

        }
        /// <summary>
        /// Sets the visibility of some properties depending on some other export wasp properties
        /// </summary>
        public void SetPropertyVisibleWAsPExport()
        {
            if (!ExportWAsPRSF)
            {
                SetPropertyVisibility("WindResourcesExportWAsPType", false);
                SetPropertyVisibility("WindResourcesExportWaspAll", false);
                SetPropertyVisibility("XMinMaxExportWasp", false);
                SetPropertyVisibility("YMinMaxExportWasp", false);
                SetPropertyVisibility("WaspExportResolution", false);
            }
            else
            {
                SetPropertyVisibility("WindResourcesExportWaspAll", true);
                SetPropertyVisibility("WindResourcesExportWAsPType", true);
                // Area bounds and resolution are shown only for DefinedArea and only while export
                // is on. The "export all" flag does not affect them here.
                if (WindResourcesExportWAsPType == ExportWaspTypeModel.DefinedArea)
                {
                    SetPropertyVisibility("XMinMaxExportWasp", true);
                    SetPropertyVisibility("YMinMaxExportWasp", true);
                    SetPropertyVisibility("WaspExportResolution", true);
                }
                else
                {
                    SetPropertyVisibility("XMinMaxExportWasp", false);
                    SetPropertyVisibility("YMinMaxExportWasp", false);
                    SetPropertyVisibility("WaspExportResolution", false);
                }
            }
        }

        #endregion



        /// <summary>
        /// This is true only after an accepted Density assignment. SetDensityVisibility resets it
        /// after seeding.
        /// </summary>
        public bool isDensitySet = false;
        private float GetDensityFromWindProperties()
        {
            
            return projectProperties.WindFieldProperties.AirDensity;
        }
        /// <summary>
        /// Checks if the current object satisfies the range condition
        /// </summary>
        /// <returns>validation outcome</returns>
        public bool ValidateRange(double min, double max)
        {
            // Equal bounds count as valid. Only min > max fails.
            if (min > max) //check data validity
            {
                return false;
            }
            return true;
        }
    }
}
