/*
 * Holds a project's terrain-model, meshing, smoothing and forest settings for display in a
 * property grid. The constructor loads them from the first DTM and CFD rows of the project
 * parameters dataset and from a GWS file parser, and UpdateDataSet writes them back. While
 * loading, a GWS file written after the stored change time clears the saved X/Y ranges, and
 * VerifyXYRange then fits the ranges to the bounds from the GWS file. Property setters check
 * input, report a refused value through ShowUserMessage and leave the field as it was, and
 * otherwise record the change with SetChangedDateTime. Changes to the terrain ranges also move the
 * wind-field monitoring spot, and the static Forest members DtmCellsZ, DtmHeight and
 * IsAutomaticGridding are kept in step with this object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using SystemFrameworks.Editor;
using SystemFrameworks.Utils;
using SystemFrameworks.Enums;
using global::SystemFrameworks.DataSet;
using System.Windows.Forms;
using System.Drawing.Design;
using System.IO;

namespace SystemFrameworks.DataObject
{
    /// <summary>
    /// Every public property carries one of the category constants below, and the type-based
    /// SetPropertyVisibilities overloads decide which of them the grid shows.
    /// </summary>
    public class DTMProperties : ModuleProperties
    {
        /// <summary>
        /// Copied from the DTM row when loading and written back unchanged in UpdateDataSet; no
        /// property exposes it.
        /// </summary>
        private int type = 0;

        #region datastructures related to coordinatesystem

        /// <summary>
        /// Built in the constructor from the projection fields of the GWS parser.
        /// SaveGridGWSWhenChanged compares it field by field with the parser to decide whether the
        /// GWS file must be rewritten.
        /// </summary>
        private Projection _projection = null;

        /// <summary>
        /// Terrain X range. A change replaces the object instead of editing it, and each new object
        /// is given ValidateXRangeWithinTerrain as its validate delegate. A stored range of 0..0 on
        /// both axes makes VerifyXYRange take the full extent of the GWS file.
        /// </summary>
        private MinMax xMinMax = null;
        private MinMax yMinMax = null;
        /// <summary>
        /// Vertical domain height. The value -999 means "Automatic" (see Height and
        /// GetMaximumHeight).
        /// </summary>
        private int height = 0;
        private int cellsZ = 0;
        /// <summary>
        /// Kept within [0,1]. Out-of-range stored values are clamped on load, and the Distribution
        /// setter refuses them.
        /// </summary>
        private float distributionFactor = 0;
        private int nodesMax = 0;

        /// <summary>
        /// Source of the coordinate system, the projection fields and the allowed X/Y bounds. Its
        /// ValidateX/ValidateY results replace entered range ends, and a result that differs from
        /// the input triggers the range warning.
        /// </summary>
        private FileParserGws fileParserGWS = null;

        /// <summary>
        /// Holds only the file name without a folder, because the GridRefinementFile setter copies
        /// the file into the project's "dtm" folder. An empty string means no file.
        /// </summary>
        private string gridRefinementFile = null;

        #endregion datastructures related to coordinatesystem

        #region CategoryNames

        /// <summary>
        /// Category keys used in the Category attributes of the properties below.
        /// </summary>
        private const string TERRAIN = "TerrainCat";
        private const string ROUGHNESS = "RoughnessCat";
        private const string NUMERICAL = "NumericalCat";
        private const string FORREST = "ForestCat";
        private const string SMOOTHING = "SmoothingCat";

        #endregion CategoryNames

        #region DTM Roughness

        /// <summary>
        /// Terrain roughness. Zero means the value is taken from grid.gws, and the Roughness
        /// property then shows that text instead of a number.
        /// </summary>
        private float roughness = 0;
        #endregion DTM Roughness

        #region backup fields

        /// <summary>
        /// Time that GridGWSChanged last finished. MinValue lets the first call through. While a
        /// reload runs the field holds MaxValue, so a second call inside that window fails the
        /// one-second test and returns.
        /// </summary>
        private DateTime dtGridGWSChanged = DateTime.MinValue;

        #endregion backup fields
        #region numerical

        /// <summary>
        /// Selects which refinement-related properties are visible and is checked against
        /// forestType, because actuator disc and forest cannot be combined.
        /// </summary>
        private RefinementTypeEnum _refinementType = RefinementTypeEnum.NoRefinement;

        /// <summary>
        /// Rectangle used by simple refinement. When the CFD row does not hold all four bounds, it
        /// defaults to the middle third of the terrain range.
        /// </summary>
        private MinMax refinementAreaXMinMax = null;
        private MinMax refinementAreaYMinMax = null;

        /// <summary>
        /// Only applies under simple refinement. It chooses whether NodesMax or
        /// HorizontalResolutionValue is shown.
        /// </summary>
        private HorizontalGridingTypeEnum _horizontalGridingType = HorizontalGridingTypeEnum.MaxNumberOfCells;

        /// <summary>
        /// Object file name used by actuator disc and by automatic gridding. When it is empty with
        /// either one active, AllowToRun refuses to run.
        /// </summary>
        private string _owsFile = null;

        /// <summary>
        /// When true, the refinement type is forced to none, the manual range and vertical grid
        /// properties are hidden, and the forests' own cell counts are hidden.
        /// </summary>
        private bool _automaticGridding = false;

        #endregion

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Leaves every field at its initializer. Nothing is loaded from a dataset, and no GWS
        /// parser is set.
        /// </summary>
        public DTMProperties() : base() { }

        /// <summary>
        /// Loads the first DTM and CFD rows. The order matters: the GWS values are loaded before
        /// their write time and projection are read, the terrain ranges exist before the default
        /// refinement area is derived from them, and visibilities are set last once every field
        /// holds its loaded value.
        /// </summary>
        public DTMProperties(ProjectParameters dsProjectParameters,
            ProjectProperties projectProperties, FileParserGws fileParserGWS)
        {
            this.projectProperties = projectProperties;
            this.fileParserGWS = fileParserGWS;
            // LoadValues runs first, so LastWriteTime, the projection fields and the bounds used
            // below reflect the file on disk.
            fileParserGWS.LoadValues();
            // Marks the state as saved at the project's modification time. The changed time is set
            // separately a few lines below.
            this.SetSavedDateTime(projectProperties.Modified);

            type = dsProjectParameters.DTM[0].Type;

            // A missing LastChanged becomes the current time, so the comparison below has a value.
            // A GWS file written before this moment will then not count as newer.
            if (dsProjectParameters.DTM[0].IsLastChangedNull()) dsProjectParameters.DTM[0].LastChanged = DateTime.Now;

            // A GWS file newer than the stored change time makes the saved X/Y ranges stale. All
            // four ends are set to 0, so VerifyXYRange later replaces both ranges with the full
            // GWS extent, and the user is told. LastChanged takes the file's write time.
            if (this.fileParserGWS.LastWriteTime > dsProjectParameters.DTM[0].LastChanged)
            {
                dsProjectParameters.DTM[0].LastChanged = this.fileParserGWS.LastWriteTime;
                dsProjectParameters.DTM[0].XMax = 0;
                dsProjectParameters.DTM[0].XMin = 0;
                dsProjectParameters.DTM[0].YMax = 0;
                dsProjectParameters.DTM[0].YMin = 0;
                string message = Resource.Translate("EvbeRenForm.OpenProject.GridGWSChanged");
                // Without a user notifier the message falls back to a modal MessageBox.
                if (GetUserNotifier() == null) MessageBox.Show(message, "Open project");
                else ShowUserMessage("Open project", message);

            }

            // Records the possibly advanced LastChanged as this object's change time.
            // UpdateDataSet writes it back.
            SetChangedDateTime(dsProjectParameters.DTM[0].LastChanged);

            // Forest keeps the terrain cell count and height in static fields, so every Forest
            // instance reads the values of the project loaded last.
            cellsZ = dsProjectParameters.CFD[0].CellsZ;
            Forest.DtmCellsZ = cellsZ;

            distributionFactor = dsProjectParameters.CFD[0].DistributionFactor;
            // Brings stored values into [0,1]; for example, 1.3 becomes 1 and -0.2 becomes 0.
            if (distributionFactor > 1) distributionFactor = 1;
            if (distributionFactor < 0) distributionFactor = 0;

            height = dsProjectParameters.CFD[0].Height;
            Forest.DtmHeight = height;

            nodesMax = dsProjectParameters.CFD[0].NodesMax;

            // Null columns keep the field initializers: MaxNumberOfCells, a resolution of 20 and a
            // ratio of 0.5.
            if (!dsProjectParameters.CFD[0].IsHorizontalGridingTypeNull())
                _horizontalGridingType = (HorizontalGridingTypeEnum)dsProjectParameters.CFD[0].HorizontalGridingType;
            if (!dsProjectParameters.CFD[0].IsHorizontalResolutionNull())
                _horizontalResolution = dsProjectParameters.CFD[0].HorizontalResolution;
            if (!dsProjectParameters.CFD[0].IsRatioAdditiveLengthToResolutionNull())
                _ratioAdditiveLengthToResolution = dsProjectParameters.CFD[0].RatioAdditiveLengthToResolution;

            // Ranges come from the DTM row as stored. They may still be 0..0 or lie outside the
            // GWS bounds until VerifyXYRange runs further down.
            xMinMax = new MinMax(dsProjectParameters.DTM[0].XMin, dsProjectParameters.DTM[0].XMax,
                new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));

            yMinMax = new MinMax(dsProjectParameters.DTM[0].YMin, dsProjectParameters.DTM[0].YMax,
               new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));

            // The projection starts as a copy of the GWS file's values. Only
            // SaveGridGWSWhenChanged pushes edits back to the file.
            this.Projection = new Projection(
                fileParserGWS.ProjectionSystem, 
                fileParserGWS.Zone, 
                fileParserGWS.Datum, 
                fileParserGWS.EPSGCode);

            // The stored marker "NONE" is turned into an empty string in the row itself as well as
            // in the field.
            if (dsProjectParameters.CFD[0].RefinementFileName.Equals("NONE"))
                dsProjectParameters.CFD[0].RefinementFileName = "";
            gridRefinementFile = dsProjectParameters.CFD[0].RefinementFileName;
            roughness = dsProjectParameters.DTM[0].Roughness;

            // Null columns fall back to false and NoRefinement.
            if (dsProjectParameters.CFD[0].IsOrthogonalizeNull()) orthogonalize = false;
            else orthogonalize = dsProjectParameters.CFD[0].Orthogonalize;

            if (dsProjectParameters.CFD[0].IsRefinementTypeNull()) _refinementType = RefinementTypeEnum.NoRefinement;
            else _refinementType = (RefinementTypeEnum)dsProjectParameters.CFD[0].RefinementType;

            // Null smoothing columns fall back to NoSmoothing, InnerGradualSmoothing, a limit of
            // 0.01 and a weighting of 0.
            if (dsProjectParameters.DTM[0].IsSmoothingTypeNull()) _smoothingType = SmoothingTypeEnum.NoSmoothing;
            else _smoothingType = (SmoothingTypeEnum)dsProjectParameters.DTM[0].SmoothingType;
            if (dsProjectParameters.DTM[0].IsGradualSmoothingTypeNull()) _gradualSmoothingType = GradualSmoothingTypeEnum.InnerGradualSmoothing;
            else _gradualSmoothingType = (GradualSmoothingTypeEnum)dsProjectParameters.DTM[0].GradualSmoothingType;
            if (dsProjectParameters.DTM[0].IsSmoothingLimitNull())
            {
                _smoothingLimit = SmoothingLimitDefaultValue;
            }
            else
            {
                _smoothingLimit = dsProjectParameters.DTM[0].SmoothingLimit;
            }

            if (dsProjectParameters.DTM[0].IsSmoothingWeightingNull())
            {
                _smoothingWeighting = SmoothingWeightingDefaultValue;
            }
            else
            {
                _smoothingWeighting = dsProjectParameters.DTM[0].SmoothingWeighting;
            }

            // The refinement area is taken from the row only when all four bounds are present. A
            // single missing bound makes the whole area default.
            if (!dsProjectParameters.CFD[0].IsSimpleRefinementXMinNull() &&
                !dsProjectParameters.CFD[0].IsSimpleRefinementXMaxNull() &&
                !dsProjectParameters.CFD[0].IsSimpleRefinementYMinNull() &&
                !dsProjectParameters.CFD[0].IsSimpleRefinementYMaxNull())
            {
                refinementAreaXMinMax = new MinMax(
                    dsProjectParameters.CFD[0].SimpleRefinementXMin,
                    dsProjectParameters.CFD[0].SimpleRefinementXMax,
                    new MinMax.ValidateRangeDelegate(this.ValidateRefinementAreaXRangeWithinTerrain));

                refinementAreaYMinMax = new MinMax(
                    dsProjectParameters.CFD[0].SimpleRefinementYMin,
                    dsProjectParameters.CFD[0].SimpleRefinementYMax,
                    new MinMax.ValidateRangeDelegate(this.ValidateRefinementAreaYRangeWithinTerrain));
            }
            else
            {
                // Derives the area from xMinMax and yMinMax as loaded above, before VerifyXYRange
                // has fitted them to the GWS bounds.
                SetDefaultRefinementArea();
            }

            // A null column means automatic gridding is off.
            if (dsProjectParameters.DTM[0].IsAutomaticGriddingNull()) _automaticGridding = false;
            else _automaticGridding = dsProjectParameters.DTM[0].AutomaticGridding;

            // This runs before the forests are built so the shared forest state matches this
            // project before their visibilities are set.
            Forest.IsAutomaticGridding = this.AutomaticGridding;

            // Null columns keep the initializers: 16 spacings and no object file.
            if (!dsProjectParameters.CFD[0].IsNumberSpacingsNull())
                _numberSpacings = dsProjectParameters.CFD[0].NumberSpacings;
            if (!dsProjectParameters.CFD[0].IsOWSFileNull())
                _owsFile = dsProjectParameters.CFD[0].OWSFile;

            // A null column keeps ForestDisregard.
            if (!dsProjectParameters.DTM[0].IsForestTypeNull())
                forestType = (ForestTypeEnum)dsProjectParameters.DTM[0].ForestType;

            // Child forest rows of the DTM row become Forest objects. When there are none, one
            // Forest is built from the DTM row itself, so the collection starts with at least one
            // entry.
            ProjectParameters.ForestListRow[] forestList = dsProjectParameters.DTM[0].GetForestListRows();

            SetForestList(forestList);

            if (_forestList.Count == 0)
            {
                _forestList.Add(new Forest(dsProjectParameters.DTM[0]));
            }

            // Int32.MinValue stands for "no previous run" when the column is null.
            if (dsProjectParameters.DTM[0].IsHashCodeLastRunNull()) SetHashCodeLastRun(Int32.MinValue);
            else SetHashCodeLastRun(dsProjectParameters.DTM[0].HashCodeLastRun);

            // A failing range check does not stop loading. It marks the object changed so the
            // repaired state gets saved, and it shows the error.
            try
            {
                VerifyXYRange();
            }
            catch (Exception e)
            {
                SetChangedDateTime();
                ShowUserMessage("Error", e.Message);
            }

            // Clears the dataset's new-project flag once its values have been taken over.
            dsProjectParameters.GeneratingNewProject = false;

            // Runs after every field is loaded. With automatic gridding on, the bool overload it
            // calls also forces RefinementType to NoRefinement.
            SetPropertyVisibilities();
        }

        #region GWS properties

        [StatefulProperty]
        [Description("CoordinateSystemDesc")]
        [Category(TERRAIN)]
        public CoordinateSystemDefinition.CoordinateSystem CoordinateSystem
        {
            get
            {
                // Computed on every read from the parser's Coordsys, so a reloaded GWS file
                // changes it without any assignment here.
                return CoordinateSystemDefinition.GetCoordinateSystem(fileParserGWS.Coordsys);
            }
        }

        [StatefulProperty]
        [Description("ProjectionDesc")]
        [Category(TERRAIN)]
        public Projection Projection
        {
            get { return this._projection; }
            set
            {
                // Compares references only. No change time is recorded here; a projection edit
                // becomes persistent through SaveGridGWSWhenChanged.
                if (this._projection != value)
                {
                    this._projection = value;
                }

            }
        }
        [StatefulProperty]
        [Description("XMinMaxDesc")]
        [Category(TERRAIN)]
        public MinMax XMinMax
        {
            get { return xMinMax; }
            set
            {
                if (this.xMinMax != value)
                {

                    // A reversed range is refused and xMinMax stays as it was.
                    if (value.Min > value.Max)
                    {
                        ShowUserMessage("Invalid input", "Minimum value must be less than the maximum value!");
                        return;
                    }

                    // The stored range is rebuilt from ValidateX's results, not from the entered
                    // values. If either end differs, the user is warned, but the adjusted range is
                    // still accepted.
                    MinMax newValue = new MinMax(fileParserGWS.ValidateX(value.Min), fileParserGWS.ValidateX(value.Max));
                    if (!newValue.Equals(value))
                    {
                        ShowUserMessage("Warning", "The allowed range as defined in the GWS file for this project is \n" +
                            "X from " + fileParserGWS.XMin + " to " + fileParserGWS.XMax + "!\n\n" +
                            "By default the minimum or maximum X value will be set.");
                    }
                    xMinMax = newValue;
                    // The two-argument MinMax constructor takes no delegate, so the validator has
                    // to be attached to each new object.
                    xMinMax.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));

                    // Moves the wind-field monitoring spot to the new X middle before the change
                    // time is recorded.
                    UpdateSpotXValueInWindFields();
                    SetChangedDateTime();
                }
            }
        }
        [StatefulProperty]
        [Description("YMinMaxDesc")]
        [Category(TERRAIN)]
        public MinMax YMinMax
        {
            get { return yMinMax; }
            set
            {
                if (this.yMinMax != value)
                {
                    // Same steps as XMinMax for the Y axis: refuse a reversed range, store
                    // ValidateY's results with a warning when they differ, reattach the validator
                    // and move the spot's Y value.
                    if (value.Min > value.Max)
                    {
                        ShowUserMessage("Invalid input", "Minimum value must be less than the maximum value!");
                        return;
                    }

                    MinMax newValue = new MinMax(fileParserGWS.ValidateY(value.Min), fileParserGWS.ValidateY(value.Max));
                    if (!newValue.Equals(value))
                    {
                        ShowUserMessage("Warning", "The allowed range as defined in the GWS file for this project is \n" +
                            "Y from " + fileParserGWS.YMin + " to " + fileParserGWS.YMax + "!\n\n" +
                            "By default the minimum or maximum Y value will be set.");
                    }
                    yMinMax = newValue;
                    yMinMax.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));

                    UpdateSpotYValueInWindFields();
                    SetChangedDateTime();
                }
            }
        }

        #endregion GWS properties

        #region DTM properties

        [TypeConverter(typeof(RoughnessHeightConverter))]
        [StatefulProperty]
        [Description("RoughnessDesc")]
        [Category(ROUGHNESS)]
        [DefaultValue("Read from grid.gws")]
        public string Roughness
        {
            get
            {
                // Zero is shown as the text "Read from grid.gws", and the setter accepts that
                // exact text back.
                if (roughness == 0) return "Read from grid.gws";
                else return roughness.ToString();
            }
            set
            {
                // The sentinel text resets roughness to 0. When it is already 0, the method
                // returns without recording a change.
                if (value.Equals("Read from grid.gws"))
                {
                    if (roughness == 0)
                        return;
                    else
                    {
                        this.roughness = 0;
                    }
                }
                else
                {
                    float newRoughness = 0;
                    try
                    {
                        // float.Parse uses the current culture, so "0,05" or "0.05" is accepted
                        // depending on the system settings. Text that cannot be parsed is refused
                        // with the range message.
                        newRoughness = float.Parse(value);
                    }
                    catch
                    {
                        ShowUserMessage("Invalid input", "Roughness must be within range [0,10]; Typical values are 0,01 to 0,1.");
                        return;
                    }
                    // An unchanged value returns quietly. The range is inclusive, so 0 and 10 are
                    // accepted; 0 means "Read from grid.gws".
                    if (roughness == newRoughness) return;
                    else if (newRoughness < 0.0 || newRoughness > 10)
                    {
                        ShowUserMessage("Invalid input", "Roughness must be within range [0,10]; Typical values are 0,01 to 0,1.");
                        return;
                    }
                    roughness = newRoughness;
                }
                SetChangedDateTime();
            }
        }

        #region numerical

        [StatefulProperty]
        [Category(NUMERICAL)]
        [DefaultValue(false)]
        [Description("AutomaticGriddingDesc")]
        public bool AutomaticGridding
        {
            // There is no equality check, so every assignment records a change and refreshes
            // visibilities, even when the value is the same.
            get { return _automaticGridding; }
            set
            {
                _automaticGridding = value;
                // Updates the static Forest flag and hides or shows each forest's own
                // ForestCellsZ, because automatic gridding decides the vertical cells itself.
                Forest.IsAutomaticGridding = value;
                foreach (Forest forest in this.ForestCollection)
                {
                    forest.SetPropertyVisibility("ForestCellsZ", !_automaticGridding);
                }
                SetChangedDateTime();
                // With automatic gridding on, this forces RefinementType to NoRefinement through
                // its setter before hiding the manual range and grid properties.
                SetPropertyVisibilities(value);
                NotifyPropertiesChangedProgramatically();
            }
        }
        [TypeConverter(typeof(RefinementTypeEnumConverter))]
        [StatefulProperty]
        [Description("RefinementTypeDesc")]
        [Category(NUMERICAL)]
        [DefaultValue(RefinementTypeEnum.NoRefinement)]
        public RefinementTypeEnum RefinementType
        {
            get { return _refinementType; }
            set
            {
                // Actuator disc is refused while any forest type other than ForestDisregard is
                // set. The same rule is enforced from the other side in the ForestType setter.
                if (_refinementType != value)
                {
                    if (value == RefinementTypeEnum.ActuatorDisc && this.forestType != ForestTypeEnum.ForestDisregard)
                    {
                        ShowUserMessage("Information", (string)Resource.Get()["DTM.AdAndForestCanNotRunSimultaneously"]);
                    }
                    else
                    {

                        _refinementType = value;                        
                        // Any refinement other than none switches off the wind resources
                        // classification areas.
                        if (value != RefinementTypeEnum.NoRefinement) GetProjectProperties().WindResourcesProperties.WindResourcesClassificationAreas = false;

                        // Choosing simple refinement always resets the area to the middle third of
                        // the current terrain range, discarding a previously edited area.
                        if (value == RefinementTypeEnum.SimpleRefinement) SetDefaultRefinementArea();                        

                        // The wind field, wind resources and energy modules show different
                        // properties depending on the refinement type, so each one that exists is
                        // told about the change.
                        if (this.GetProjectProperties().WindFieldProperties != null)
                            GetProjectProperties().WindFieldProperties.SetPropertyVisibilities(value);
                        if (this.GetProjectProperties().WindResourcesProperties != null)
                            GetProjectProperties().WindResourcesProperties.SetPropertyVisibilities(value);
                        if (this.GetProjectProperties().EnergyProperties != null)
                            GetProjectProperties().EnergyProperties.SetPropertyVisibilities(value);
                       
                        SetChangedDateTime();
                        SetPropertyVisibilities(value);
                        NotifyPropertiesChangedProgramatically();
                    }
                }
            }
        }

        [StatefulProperty]
        [Description("GridRefinementFileDesc")]
        [Category(NUMERICAL)]
        [Editor(typeof(GridRefinementFileNameEditor), typeof(UITypeEditor))]
        public string GridRefinementFile
        {
            get { return gridRefinementFile; }
            set
            {
                // The chosen file is copied into the project's "dtm" folder, and only its bare
                // name is stored.
                if (value != gridRefinementFile)
                {
                    string projectFolder = projectProperties.Folder;
                    string newFolderName = projectFolder + Path.DirectorySeparatorChar + "dtm";
                    string fileName;
                    string newFile;
                    try
                    {
                        fileName = GetFileNameNoFolder(value);
                        newFile = newFolderName + Path.DirectorySeparatorChar + fileName;
                        // There are three cases. If the source exists and the target is missing,
                        // the file is copied. If both exist and are different paths (compared
                        // case-insensitively), the value is refused to avoid overwriting.
                        // Otherwise, for example when the source is already the file in "dtm" or
                        // does not exist, the name is stored without copying.
                        if (File.Exists(value) && !File.Exists(newFile))
                        {
                            File.Copy(value, newFile);
                            ShowUserMessage("File copy", "The blocking file has been copied to folder '" + newFolderName + "'");
                        }
                        else if (File.Exists(value) && File.Exists(newFile) && !value.ToLower().Equals(newFile.ToLower()))
                        {
                            ShowUserMessage("Warning", "Cannot copy file '" + value + "' to folder '" + newFolderName + "' because a file with the same name already exists");
                            return;
                        }
                    }
                    catch (Exception e)
                    {
                        ShowUserMessage("Error", e.Message);
                        return;
                    }

                    gridRefinementFile = fileName;
                    SetChangedDateTime();

                }
            }
        }

        [StatefulProperty]
        [Description("RefinementAreaXMinMaxDesc")]
        [Category(NUMERICAL)]
        public MinMax RefinementAreaXMinMax
        {
            get { return refinementAreaXMinMax; }
            set
            {
                if (value != this.refinementAreaXMinMax)
                {
                    // The check can itself assign a clamped area to refinementAreaXMinMax. It
                    // returns false, leaving the area unchanged, only when the GWS file is missing
                    // or min is greater than max.
                    if (ValidateRefinementAreaXRangeWithinTerrain(value.Min, value.Max))
                    {
                        // The area is kept clamped to the terrain, as the check warned.
                        value = new MinMax(fileParserGWS.ValidateX(value.Min), fileParserGWS.ValidateX(value.Max));
                        value.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateRefinementAreaXRangeWithinTerrain));
                        this.refinementAreaXMinMax = value;
                        SetChangedDateTime();
                    }
                }
            }
        }

        [StatefulProperty]
        [Description("RefinementAreaYMinMaxDesc")]
        [Category(NUMERICAL)]
        public MinMax RefinementAreaYMinMax
        {
            get { return refinementAreaYMinMax; }
            set
            {
                if (value != this.refinementAreaYMinMax)
                {
                    // Same steps as RefinementAreaXMinMax for the Y axis, using ValidateY and the
                    // refinement-area Y validator.
                    if (ValidateRefinementAreaYRangeWithinTerrain(value.Min, value.Max))
                    {
                        value = new MinMax(fileParserGWS.ValidateY(value.Min), fileParserGWS.ValidateY(value.Max));
                        value.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateRefinementAreaYRangeWithinTerrain));
                        this.refinementAreaYMinMax = value;
                        SetChangedDateTime();
                    }
                }
            }
        }

        [TypeConverter(typeof(HeightConverter))]
        [StatefulProperty]
        [Description("HeightDesc")]
        [Category(NUMERICAL)]
        [DefaultValue("Automatic")]
        public string Height
        {
            get {
                // -999 is shown as "Automatic", and the setter maps "Automatic" back to -999.
                if (height == -999) return "Automatic";
                else return height.ToString(); 
            }
            set
            {
                // Choosing "Automatic" does not update Forest.DtmHeight, which keeps the last
                // numeric height.
                if (value.Equals("Automatic"))
                {
                    if (height == -999) return;
                    else
                    {
                        this.height = -999;
                    }

                }
                else
                {
                    int newHeight;
                    try
                    {
                        // int.Parse accepts only whole numbers, and a negative number is refused
                        // with the same warning. The static Forest height is updated as soon as
                        // the value is accepted, before the field.
                        newHeight = int.Parse(value);
                        // A negative height is refused as text that does not parse.
                        if (newHeight < 0) throw new FormatException();
                        Forest.DtmHeight = newHeight;
                    }
                    catch
                    {
                        ShowUserMessage("Warning", "Only positive integer values are allowed!");
                        return;
                    }

                    if (this.height != newHeight) this.height = newHeight;
                }
                // Reached for any accepted numeric entry, so re-entering the current height still
                // records a change.
                SetChangedDateTime();
            }
        }

        [StatefulProperty]
        [Description("CellZDesc")]
        [Category(NUMERICAL)]
        [DefaultValue(20)]
        public int CellsZ
        {
            get { return cellsZ; }
            set
            {
                // There is no range check. The static Forest cell count is kept equal to this
                // value.
                if (!this.cellsZ.Equals(value))
                {
                    this.cellsZ = value;
                    Forest.DtmCellsZ = value;
                    SetChangedDateTime();
                }
            }
        }
        [StatefulProperty]
        [Description("DistributionDesc")]
        [Category(NUMERICAL)]
        [DefaultValue(0.1f)]
        public float Distribution
        {
            get { return distributionFactor; }
            set
            {
                // The equality test runs first, so re-entering the current value never shows the
                // range error.
                if (!this.distributionFactor.Equals(value))
                {
                    if (value < 0 || value > 1)
                    {
                        ShowUserMessage("Error", "Distribution factor must be within range [0,1]");
                        return;
                    }
                    this.distributionFactor = value;
                    SetChangedDateTime();
                }
            }
        }

        [TypeConverter(typeof(HorizontalGridingTypeEnumConverter))]
        [StatefulProperty]
        [Description("HorizontalGridingTypeDesc")]
        [Category(NUMERICAL)]
        [DefaultValue(HorizontalGridingTypeEnum.MaxNumberOfCells)]
        public HorizontalGridingTypeEnum HorizontalGridingType
        {
            get
            {
                return this._horizontalGridingType;
            }
            set
            {
                // A change of griding type decides whether NodesMax or HorizontalResolutionValue
                // is shown, and the grid is refreshed.
                if (this._horizontalGridingType != value)
                {
                    this._horizontalGridingType = value;
                    SetChangedDateTime();
                    SetPropertyVisibilities(value);
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }
        /// <summary>
        /// Default horizontal resolution, matching the DefaultValue attribute. It is only visible
        /// for simple refinement with HorizontalResolution griding.
        /// </summary>
        private float _horizontalResolution = 20f;
        [StatefulProperty]
        [Description("HorizontalResolutionValueDesc")]
        [Category(NUMERICAL)]
        [DefaultValue(20f)]
        public float HorizontalResolutionValue
        {
            get
            {
                return this._horizontalResolution;
            }
            set
            {
                // There is no range check. Any new float, including 0 or a negative value, is
                // stored.
                if (this._horizontalResolution != value)
                {
                    this._horizontalResolution = value;
                    SetChangedDateTime();
                }
            }
        }
        /// <summary>
        /// Default ratio, matching the DefaultValue attribute.
        /// </summary>
        private float _ratioAdditiveLengthToResolution = 0.5f;
        [StatefulProperty]
        [Description("RatioAdditiveLengthToResolutionDesc")]
        [Category(NUMERICAL)]
        [DefaultValue(0.5f)]
        public float RatioAdditiveLengthToResolution
        {
            get
            {
                return this._ratioAdditiveLengthToResolution;
            }
            set
            {
                if (this._ratioAdditiveLengthToResolution != value)
                {
                    this._ratioAdditiveLengthToResolution = value;
                    SetChangedDateTime();
                }
            }
        }
        [StatefulProperty]
        [Description("NodesMaxDesc")]
        [Category(NUMERICAL)]
        [DefaultValue(100000)]
        public int NodesMax
        {
            get { return nodesMax; }
            set
            {
                // There is no range check on the maximum node count.
                if (!nodesMax.Equals(value))
                {
                    this.nodesMax = value;
                    SetChangedDateTime();
                }
            }
        }

        [StatefulProperty]
        [Description("ActuatorDiscObjectFileDesc")]
        [Category(NUMERICAL)]
        [Editor(typeof(ObjectFileNameEditor), typeof(UITypeEditor))]
        public string OWSFile
        {
            get
            {
                return _owsFile;
            }
            set
            {
                // CopyObjectFile_ReturnName receives the chosen path, the "ows" extension, the
                // shared objects folder and the project's layout object folder, and returns the
                // name to store. The information message is shown before that name is checked for
                // null.
                if (value != _owsFile)
                {
                    string objFileName;
                    try
                    {
                        objFileName = ObjectProperties.CopyObjectFile_ReturnName(value,
                            "ows", EvbeRenEnvironment.Value.ObjectsFolder,
                            this.projectProperties.LayoutFolder + "\\object");
                        this.ShowUserMessage("Information", "The file '" + objFileName + "' has been copied to your project folder '"+
                                this.projectProperties.LayoutFolder + "\\object'.");
                    }
                    catch (FileNotFoundException ex)
                    {
                        this.ShowUserMessage("Error", "File " + ex.FileName + " not found. You must specify a valid file name.");
                        return;
                    }
                    // A null name leaves the stored file unchanged.
                    if (objFileName != null)
                    {
                        this._owsFile = objFileName;
                        this.SetChangedDateTime();
                    }
                }
            }
        }
        /// <summary>
        /// Writes the edited projection into the GWS file, but only when at least one of the
        /// projection system, datum, zone or EPSG code differs from the parser's values. It then
        /// records a change on the project's DTM properties.
        /// </summary>
        public void SaveGridGWSWhenChanged()
        {
            if (fileParserGWS.ProjectionSystem == this._projection.ProjectionSystem &&
                fileParserGWS.Datum == this._projection.Datum &&
                fileParserGWS.Zone == this._projection.Zone &&
                fileParserGWS.EPSGCode == this._projection.EPSGCode)
                return;

            fileParserGWS.ProjectionSystem = this._projection.ProjectionSystem;
            fileParserGWS.Datum = this._projection.Datum;
            fileParserGWS.Zone = this._projection.Zone;
            fileParserGWS.EPSGCode = this._projection.EPSGCode;

            this.fileParserGWS.WriteValues();
            this.projectProperties.DTMProperties.SetChangedDateTime();
         }

        /// <summary>
        /// True when an object file is required and none is set. Both actuator disc refinement and
        /// automatic gridding need one.
        /// </summary>
        private bool OWSFileMissing
        {
            get
            {
                if ((this._refinementType == RefinementTypeEnum.ActuatorDisc &&
                   string.IsNullOrEmpty(this.OWSFile)) ||
                   (this._automaticGridding &&
                   string.IsNullOrEmpty(this.OWSFile))
                   )
                    return true;
                else return false;
            }
        }

        /// <summary>
        /// Default spacing count, matching the DefaultValue attribute. The setter refuses values of
        /// 0 or less.
        /// </summary>
        private int _numberSpacings = 16;
        [StatefulProperty]
        [Description("ActuatorDiscNumberSpacingsDesc")]
        [Category(NUMERICAL)]
        [DefaultValue(16)]
        public int NumberSpacings
        {
            get
            {
                return this._numberSpacings;
            }
            set
            {
                // An unchanged value returns before the check, so no message appears.
                if (value == this._numberSpacings) return;
                if (value <= 0)
                {
                    this.ShowUserMessage("Error", (string)Resource.Get()["DTM.NumberSpacingsMustBeMoreThan0"]);
                    return;
                }
                this._numberSpacings = value;
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// Null in the CFD row loads as false.
        /// </summary>
        private bool orthogonalize = false;
        [StatefulProperty]
        [Category(NUMERICAL)]
        [DefaultValue(false)]
        [Description("OrthogonalizeDesc")]
        public bool Orthogonalize
        {
            get { return orthogonalize; }
            set
            {
                if (this.orthogonalize != value)
                {
                    this.orthogonalize = value;
                    SetChangedDateTime();
                }
            }
        }
        #endregion numerical

        #region Smoothing properties
        /// <summary>
        /// Smoothing parameters. -999 is a sentinel for "not used" that both range setters accept;
        /// SmoothingType writes it when smoothing is turned off.
        /// </summary>
        private GradualSmoothingTypeEnum _gradualSmoothingType = GradualSmoothingTypeEnum.InnerGradualSmoothing;
        private const float SmoothingLimitDefaultValue = 0.01f;
        private const float SmoothingWeightingDefaultValue = 0.0f;
        [StatefulProperty]
        [TypeConverter(typeof(GradualSmoothingTypeEnumConverter))]
        [Category(SMOOTHING)]
        [DefaultValue(GradualSmoothingTypeEnum.InnerGradualSmoothing)]
        [Description("GradualSmoothingTypeDesc")]
        public GradualSmoothingTypeEnum GradualSmoothingType
        {
            get
            {
                return _gradualSmoothingType;
            }
            set
            {
                // Changes also refresh visibilities through the gradual-smoothing overload, which
                // currently changes no property.
                if (_gradualSmoothingType != value)
                {
                    _gradualSmoothingType = value;
                    SetChangedDateTime();
                    SetPropertyVisibilities(value);
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        private float _smoothingWeighting = SmoothingWeightingDefaultValue;
        private float _smoothingLimit = SmoothingLimitDefaultValue;
        private SmoothingTypeEnum _smoothingType = SmoothingTypeEnum.NoSmoothing;

        [StatefulProperty]
        [TypeConverter(typeof(SmoothingTypeEnumConverter))]
        [Category(SMOOTHING)]
        [DefaultValue(SmoothingTypeEnum.NoSmoothing)]
        [Description("SmoothingTypeDesc")]
        public SmoothingTypeEnum SmoothingType
        {
            get
            {
                return _smoothingType;
            }
            set
            {
                // Switching to NoSmoothing writes -999 into weighting and limit through their
                // setters, and resets the gradual type to Inner. Any other type restores the
                // defaults of 0.01 and 0. Each of those setters records its own change.
                if (_smoothingType != value)
                {
                    _smoothingType = value;
                    if (_smoothingType == SmoothingTypeEnum.NoSmoothing)
                    {
                        // In the chained assignment, SmoothingLimit is set first, and the value of
                        // that assignment (-999) is then passed to SmoothingWeighting.
                        this.SmoothingWeighting = this.SmoothingLimit = -999f;
                        this.GradualSmoothingType = GradualSmoothingTypeEnum.InnerGradualSmoothing;
                    }
                    else
                    {
                        this.SmoothingLimit = SmoothingLimitDefaultValue;
                        this.SmoothingWeighting = SmoothingWeightingDefaultValue;
                    }
                    SetChangedDateTime();
                    SetPropertyVisibilities(value);
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        [StatefulProperty]
        [Category(SMOOTHING)]
        [DefaultValue(SmoothingWeightingDefaultValue)]
        [Description("SmoothingWeightingDesc")]
        public float SmoothingWeighting
        {
            get
            {
                return _smoothingWeighting;
            }
            set
            {
                if (value != _smoothingWeighting)
                {
                    // Accepts [0,1] or the sentinel -999. For example, 1.5 is refused with an
                    // error, while 0 and 1 are accepted.
                    if ((value < 0.0f || value > 1.0f) && value != -999f)
                    {
                        ShowUserMessage("Error", "Weighting  must be within range [0,1]");
                        return;
                    }
                    _smoothingWeighting = value;
                    SetChangedDateTime();
                }
            }
        }

        [StatefulProperty]
        [Category(SMOOTHING)]
        [DefaultValue(SmoothingLimitDefaultValue)]
        [Description("SmoothingLimitDesc")]
        public float SmoothingLimit
        {
            get
            {
                return _smoothingLimit;
            }
            set
            {
                if (value != _smoothingLimit)
                {
                    // Same rule as SmoothingWeighting: [0,1] or the sentinel -999.
                    if ((value < 0.0f || value > 1.0f) && value != -999f)
                    {
                        ShowUserMessage("Error", "Limit  must be within range [0,1]");
                        return;
                    }
                    _smoothingLimit = value;
                    SetChangedDateTime();
                }
            }
        }

        #endregion Smoothing properties

        #region Forest properties
        /// <summary>
        /// ForestDisregard means no forests are modelled. Only ForestFromRoughness shows the forest
        /// collection.
        /// </summary>
        private ForestTypeEnum forestType = ForestTypeEnum.ForestDisregard;

        [TypeConverter(typeof(ForestTypeEnumConverter))]
        [StatefulProperty]
        [Description("ForestTypeDesc")]
        [Category(FORREST)]
        [DefaultValue(ForestTypeEnum.ForestDisregard)]
        public ForestTypeEnum ForestType
        {
            get { return forestType; }
            set
            {
                if (value != forestType)
                {
                    // Any forest type other than ForestDisregard is refused while actuator disc
                    // refinement is selected.
                    if (value != ForestTypeEnum.ForestDisregard &&
                        this._refinementType == RefinementTypeEnum.ActuatorDisc)
                    {
                        ShowUserMessage("Information", (string)Resource.Get()["DTM.AdAndForestCanNotRunSimultaneously"]);
                    }
                    else
                    {
                        forestType = value;
                        SetChangedDateTime();
                        SetPropertyVisibilities(value);
                        NotifyPropertiesChangedProgramatically();
                        if (value == ForestTypeEnum.ForestFromRoughness)
                        {
                            // Only shown while the environment flag is set. Yes opens two
                            // workbooks from the tools folder and ignores any failure to start
                            // them, No closes the box, and Cancel clears the flag so the box is
                            // not shown again.
                            if (EvbeRenEnvironment.Value.ShowForestParametersMessageBox)
                            {
                                DialogResult result =
                        MessageBox.Show(
                        "Do you want to calculate the leaf area index and/or C2 value for your forest type?" +
                        "\n\nYes - Opens 2 excel documents" +
                        "\nNo - Closes this message" +
                        "\nCancel - will never show this message again",
                        "Calculate forest type values",
                          MessageBoxButtons.YesNoCancel);
                                if (result == DialogResult.Yes)
                                {
                                    try
                                    {
                                        System.Diagnostics.Process.Start(EvbeRenEnvironment.Value.EvbeRenToolsFolder + "\\EvbeRen_LAI_value.xlsm");
                                        System.Diagnostics.Process.Start(EvbeRenEnvironment.Value.EvbeRenToolsFolder + "\\EvbeRen_C2_value.xlsx");
                                    }
                                    catch (Exception) { /*Doing nothing*/ }
                                }
                                else if (result == DialogResult.Cancel) EvbeRenEnvironment.Value.ShowForestParametersMessageBox = false; 
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forest entries written to the dataset's ForestList table. The constructor guarantees at
        /// least one entry, but the collection editor can empty it, which AllowToRun then refuses
        /// for ForestFromRoughness.
        /// </summary>
        private List<Forest> _forestList = new List<Forest>();
        [Editor(typeof(DescriptiveCollectionEditor), typeof(UITypeEditor))]
        [StatefulProperty]
        [Description("ForestCollectionDesc")]
        [Category(FORREST)]
        public List<Forest> ForestCollection
        {
            get { return _forestList; }
            set
            {
                // The comparison is by reference, so items edited inside the existing list do not
                // record a change through this setter.
                if (value != this._forestList)
                {
                    this._forestList = value;
                    SetChangedDateTime();
                }
            }
        }
        #endregion Forest properties

        #endregion DTM properties

        /// <summary>
        /// Returns the maximum height of the digital terrain model.
        /// If the height value is set to automatic it will return Integer.MAXVALUE.
        /// </summary>
        /// <returns></returns>
        public int GetMaximumHeight()
        {
            // "Automatic" (-999) counts as unlimited and maps to int.MaxValue, so any height
            // compares below it.
            if (height == -999) return int.MaxValue;
            else return height;
        }

        #region other functions
        /// <summary>
        /// Shows an error message if the GWS file is not found.
        /// </summary>
        private void ShowGWSError()
        {
            // Names the parser's GWS file path in the message. It is shown when a range check
            // finds no GWS file.
            ShowUserMessage("Error",
                "The file '" + fileParserGWS.GwsFileName +
                "' was not found. The GWS file specifies the digital terrain model and " +
                "must be present before you can start working with the project. " +
                "Use the Tools menu in order to create such a file, or copy an existing file");
        }
        /// <summary>
        /// If the GWS file was changed by an external editor, the X and Y range
        /// must have the correct values.
        /// </summary>
        public void GridGWSChanged()
        {
            // Locks on the type object, so calls are serialized across all instances, not just
            // this one.
            lock (typeof(DTMProperties))
            {
                try
                {
                    FileInfo fileInfo = new FileInfo(projectProperties.ProjectFile);
                    DateTime projectChanged = fileInfo.LastWriteTime;
                    // Skips the reload when the last one finished within the second before the
                    // project file's last write. Errors while reading the project file's time are
                    // ignored and the method continues.
                    if (projectChanged.AddSeconds(-1) < dtGridGWSChanged && 
                        dtGridGWSChanged < projectChanged)
                        return;
                }
                catch
                {
                }
                // A reload runs only when the last one ended more than one second ago. Setting the
                // field to MaxValue makes calls during the reload fail this test until the finally
                // block stamps the current time.
                if (this.dtGridGWSChanged < DateTime.Now.AddSeconds(-1))
                {
                    dtGridGWSChanged = DateTime.MaxValue;

                    // Copies of the old ranges and coordinate system are kept so the finally block
                    // can list what the reload changed.
                    MinMax xRangeOld = xMinMax.Clone();
                    MinMax yRangeOld = yMinMax.Clone();

                    CoordinateSystemDefinition.CoordinateSystem csOld = this.CoordinateSystem;
                    try
                    {
                        if (fileParserGWS.GwsFileExists)
                        {
                            // After a reload both ranges are replaced with the full GWS extent,
                            // discarding any narrower range the user had set, and the monitoring
                            // spot is moved to the new middles.
                            fileParserGWS.LoadValues();
                            xMinMax = new MinMax(fileParserGWS.XMin, fileParserGWS.XMax);
                            xMinMax.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));
                            UpdateSpotXValueInWindFields();
 
                            yMinMax = new MinMax(fileParserGWS.YMin, fileParserGWS.YMax);
                            yMinMax.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));
                            UpdateSpotYValueInWindFields();
                        }
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                    finally
                    {
                        this.NotifyPropertiesChangedProgramatically();
                        string changes = "";
                        string prefix = "\n   - ";
                        if (csOld != CoordinateSystem)
                            changes += prefix + "CoordinateSystem was changed from " + csOld + " to " + CoordinateSystem;
                        if(!xRangeOld.Equals(xMinMax))
                            changes += prefix + "The X range was changed from (" + xRangeOld.ToString() + ") to (" + xMinMax.ToString() + ")";
                        if(!yRangeOld.Equals(yMinMax))
                            changes += prefix + "The Y range was changed from (" + yRangeOld.ToString() + ") to (" + yMinMax.ToString() + ")";
                        // Only when at least one difference was found is a change recorded and the
                        // summary shown.
                        if (changes.Length > 0) changes = "\n\nTerrain module " + changes;
                        if (changes.Length > 0)
                        {
                            this.SetChangedDateTime();
                            ShowUserMessage("Info", "The following changes were made in your property settings due to changes in the grid.gws file:" + changes);
                        }

                        dtGridGWSChanged = DateTime.Now;
                    }
                }
            }
        }

        /// <summary>
        /// Computes the X and Y range. 
        /// If neither the X or Y range is set (that is both are zero), 
        /// the range will be the same as defined in the GWS file.
        /// </summary>
        private void VerifyXYRange()
        {
            // Reloads the GWS values so the ranges are checked against the file as it is now.
            fileParserGWS.LoadValues();

            MinMax xRangeOld = xMinMax.Clone();
            MinMax yRangeOld = yMinMax.Clone();

            CoordinateSystemDefinition.CoordinateSystem csOld = this.CoordinateSystem;
            // Both ranges at 0..0 (as after a newer GWS file was detected) means the full GWS
            // extent is taken.
            if (xMinMax.Equals(new MinMax(0d, 0d)) && yMinMax.Equals(new MinMax(0d, 0d)))
            {
                xMinMax = new MinMax(fileParserGWS.XMin, fileParserGWS.XMax,
                    new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));
                yMinMax = new MinMax(fileParserGWS.YMin, fileParserGWS.YMax,
                    new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));
            }
            else
            {
                // The rebuilt ranges get the same validate delegates as the ones made in the
                // constructor.
                xMinMax = new MinMax(fileParserGWS.ValidateX(xMinMax.Min), fileParserGWS.ValidateX(xMinMax.Max),
                    new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));
                yMinMax = new MinMax(fileParserGWS.ValidateY(yMinMax.Min), fileParserGWS.ValidateY(yMinMax.Max),
                    new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));

                // If fitting leaves either axis empty or reversed, both axes fall back to the full
                // extent. For example, a stored X range that lies entirely below the GWS minimum
                // can end up with min equal to max.
                if (xMinMax.Min >= xMinMax.Max || yMinMax.Min >= yMinMax.Max)
                {
                    xMinMax = new MinMax(fileParserGWS.XMin, fileParserGWS.XMax,
                        new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));
                    yMinMax = new MinMax(fileParserGWS.YMin, fileParserGWS.YMax,
                        new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));
                }
            }

            // A change is recorded only when a range or the coordinate system differs from the
            // values before this check.
            if (!xMinMax.Equals(xRangeOld) || !yMinMax.Equals(yRangeOld) || csOld != CoordinateSystem) 
                this.SetChangedDateTime();
        }

        /// <summary>
        /// Update the passed project parameters with values stored in this object
        /// </summary>
        /// <param name="projectParameters"></param>
        protected override void UpdateDataSet(ProjectParameters projectParameters)
        {
            // Writes every setting into the first DTM and CFD rows. It re-runs VerifyXYRange
            // first, so the saved ranges lie within the current GWS bounds.
            if (projectParameters == null)
            {
                throw new ArgumentNullException("projectParameters", "Project parameters dataset may not be null!");
            }
            ProjectParameters.DTMRow dtmRow = projectParameters.DTM[0];
            ProjectParameters.CFDRow cfdRow = projectParameters.CFD[0];

            dtmRow.Type = type;
            dtmRow.LastChanged = GetChangedDateTime();
            dtmRow.HashCodeLastRun = GetHashCodeLastRun();

            try
            {
                VerifyXYRange();
            }
            catch (Exception e)
            {
                // Any range-check failure aborts the save as an ApplicationException that carries
                // the original message.
                throw new ApplicationException("Error occurred when saving the project: " + e.Message);
            }

            dtmRow.CoordSys = fileParserGWS.Coordsys;
            dtmRow.XMax = xMinMax.Max;
            dtmRow.XMin = xMinMax.Min;
            dtmRow.YMax = yMinMax.Max;
            dtmRow.YMin = yMinMax.Min;
            dtmRow.Roughness = roughness;
            // A roughness of -999 is written as 0, which on reload reads as "Read from grid.gws".
            if (dtmRow.Roughness == -999f) dtmRow.Roughness = 0f;
            dtmRow.SmoothingLimit = this._smoothingLimit;
            dtmRow.SmoothingWeighting = this._smoothingWeighting;
            dtmRow.SmoothingType = (int)this._smoothingType;
            dtmRow.GradualSmoothingType = (int)this._gradualSmoothingType;
            dtmRow.ForestType = (int)forestType;
            dtmRow.NumberForests = this._forestList.Count;
            dtmRow.AutomaticGridding = this._automaticGridding;

            // Clears the whole ForestList table and rebuilds it from this list, sorted by
            // ForestCompare. NumberForests above matches the number of rows added.
            projectParameters.ForestList.Clear();
            this._forestList.Sort(new ForestCompare());
            foreach (Forest forest in this._forestList)
            {
                projectParameters.ForestList.AddForestListRow(dtmRow,
                    forest.ForestRoughness, forest.ForestHeight, forest.ForestPorosity, forest.ForestC1, forest.ForestC2,
                    forest.ForestTurbulenceSources, forest.ForestCellsZ);
            }

            // An empty name is stored as is; only the loader maps "NONE" to empty.
            cfdRow.RefinementFileName = gridRefinementFile;


            cfdRow.CellsZ = cellsZ;
            cfdRow.Height = height;
            cfdRow.HorizontalGridingType = (int)this._horizontalGridingType;
            cfdRow.NodesMax = nodesMax;
            cfdRow.HorizontalResolution = this._horizontalResolution;
            cfdRow.RatioAdditiveLengthToResolution = this._ratioAdditiveLengthToResolution;
            cfdRow.DistributionFactor = distributionFactor;
            cfdRow.Orthogonalize = orthogonalize;
            cfdRow.RefinementType = (int)_refinementType;
            // The refinement area is always saved, whichever refinement type is selected. The
            // constructor always sets it, from the row or by default.
            cfdRow.SimpleRefinementXMin = this.refinementAreaXMinMax.Min;
            cfdRow.SimpleRefinementXMax = this.refinementAreaXMinMax.Max;
            cfdRow.SimpleRefinementYMin = this.refinementAreaYMinMax.Min;
            cfdRow.SimpleRefinementYMax = this.refinementAreaYMinMax.Max;
            cfdRow.NumberSpacings = _numberSpacings;
            cfdRow.OWSFile = this._owsFile;
        }

        /// <summary>
        /// Puts the refinement area in the middle third of the terrain range. For an X range of
        /// 0..100, the delta is Floor(33.3) = 33, so the area is 33..67. For 0..3000 it is
        /// 1000..2000.
        /// </summary>
        private void SetDefaultRefinementArea()
        {
            int xDelta = (int)Math.Floor((xMinMax.Max - xMinMax.Min) / 3);
            int yDelta = (int)Math.Floor((yMinMax.Max - yMinMax.Min) / 3);
            this.refinementAreaXMinMax = new MinMax(xMinMax.Min + xDelta, xMinMax.Max - xDelta,
                new MinMax.ValidateRangeDelegate(this.ValidateRefinementAreaXRangeWithinTerrain));
            this.refinementAreaYMinMax = new MinMax(yMinMax.Min + yDelta, yMinMax.Max - yDelta,
                new MinMax.ValidateRangeDelegate(this.ValidateRefinementAreaYRangeWithinTerrain));
        }

        /// <summary>
        /// The order matters because later overloads overwrite shared keys. The automatic-gridding
        /// overload runs last, so its rules for XMinMax, YMinMax, Height, Distribution, CellsZ and
        /// OWSFile win.
        /// </summary>
        private void SetPropertyVisibilities()
        {
            this.SetPropertyVisibilities(this.RefinementType);
            this.SetPropertyVisibilities(this.ForestType);
            this.SetPropertyVisibilities(this.HorizontalGridingType);
            this.SetPropertyVisibilities(this.SmoothingType);

            this.SetPropertyVisibilities(AutomaticGridding);
        }

        /// <summary>
        /// Shows only the inputs used by the given refinement type. Height and the terrain ranges
        /// are hidden only for a refinement file, and CellsZ, Distribution and NodesMax are shown
        /// only for none or simple refinement.
        /// </summary>
        private void SetPropertyVisibilities(RefinementTypeEnum refinement)
        {
            //Controls for refinement file
            SetPropertyVisibility("GridRefinementFile", refinement == RefinementTypeEnum.RefinementFile);
            //Controls for simple refinement
            SetPropertyVisibility("RefinementAreaXMinMax", refinement == RefinementTypeEnum.SimpleRefinement);
            SetPropertyVisibility("RefinementAreaYMinMax", refinement == RefinementTypeEnum.SimpleRefinement);
            //Controls for actuator disc
            SetPropertyVisibility("OWSFile", refinement == RefinementTypeEnum.ActuatorDisc);
            SetPropertyVisibility("NumberSpacings", refinement == RefinementTypeEnum.ActuatorDisc);
            SetPropertyVisibility("KESource", refinement == RefinementTypeEnum.ActuatorDisc);

            SetPropertyVisibility("Height", refinement != RefinementTypeEnum.RefinementFile);
            var showNoRefinementAndSimpleRefinement =
                refinement == RefinementTypeEnum.NoRefinement ||
                refinement == RefinementTypeEnum.SimpleRefinement;
            SetPropertyVisibility("CellsZ", showNoRefinementAndSimpleRefinement);
            SetPropertyVisibility("Distribution", showNoRefinementAndSimpleRefinement);
            SetPropertyVisibility("NodesMax", showNoRefinementAndSimpleRefinement);

            SetPropertyVisibility("HorizontalGridingType",
                refinement == RefinementTypeEnum.SimpleRefinement);
            SetPropertyVisibility("RatioAdditiveLengthToResolution",
                refinement == RefinementTypeEnum.SimpleRefinement);
            // Outside simple refinement the resolution is always hidden. Under simple refinement
            // the griding-type overload decides both it and NodesMax, overriding the NodesMax
            // value set above.
            if (refinement != RefinementTypeEnum.SimpleRefinement)
                this.SetPropertyVisibility("HorizontalResolutionValue", false);
            if (refinement == RefinementTypeEnum.SimpleRefinement)
                this.SetPropertyVisibilities(this._horizontalGridingType);

            SetPropertyVisibility("XMinMax",
                refinement != RefinementTypeEnum.RefinementFile);
            SetPropertyVisibility("YMinMax",
                refinement != RefinementTypeEnum.RefinementFile);
        }

        /// <summary>
        /// Limit, weighting and gradual type are only shown while some smoothing is selected.
        /// </summary>
        private void SetPropertyVisibilities(SmoothingTypeEnum smoothingType)
        {
            SetPropertyVisibility("SmoothingLimit", smoothingType != SmoothingTypeEnum.NoSmoothing);
            SetPropertyVisibility("SmoothingWeighting", smoothingType != SmoothingTypeEnum.NoSmoothing);
            SetPropertyVisibility("GradualSmoothingType", smoothingType != SmoothingTypeEnum.NoSmoothing);
        }

        private void SetPropertyVisibilities(GradualSmoothingTypeEnum gradualSmoothingType)
        {
        }

        /// <summary>
        /// The forest list is editable only when forests are derived from roughness.
        /// </summary>
        private void SetPropertyVisibilities(ForestTypeEnum forest)
        {
            SetPropertyVisibility("ForestCollection", forest == ForestTypeEnum.ForestFromRoughness);
        }

        private void SetPropertyVisibilities(HorizontalGridingTypeEnum horizontalGriding)
        {
            // Under simple refinement NodesMax is shown for MaxNumberOfCells griding. Otherwise it
            // is shown only for NoRefinement. The resolution is shown only under simple refinement
            // with HorizontalResolution griding.
            bool nodesMaxUseAllowed = this.RefinementType == RefinementTypeEnum.SimpleRefinement ?
                horizontalGriding == HorizontalGridingTypeEnum.MaxNumberOfCells : 
                this.RefinementType == RefinementTypeEnum.NoRefinement;
            bool hrUseAllowed = horizontalGriding == HorizontalGridingTypeEnum.HorizontalResolution;
            bool hrSimpleRefinement =
                this.RefinementType == RefinementTypeEnum.SimpleRefinement;
            SetPropertyVisibility("NodesMax", nodesMaxUseAllowed);
            SetPropertyVisibility("HorizontalResolutionValue", hrUseAllowed && hrSimpleRefinement);
        }

        private void SetPropertyVisibilities(bool automaticGridding, ProjectParameters.ForestListRow[] forestList = null)
        {
            // Automatic gridding forces no refinement through the RefinementType setter, which
            // also updates the other modules' visibilities, and then re-applies the refinement
            // visibilities.
            if (automaticGridding)
            {
                RefinementType = RefinementTypeEnum.NoRefinement;
                SetPropertyVisibilities(RefinementType);
            }
            // Hides the inputs that automatic gridding decides, and shows OWSFile only while
            // automatic gridding is on. Orthogonalize is always shown.
            SetPropertyVisibility("XMinMax", !automaticGridding);
            SetPropertyVisibility("YMinMax", !automaticGridding);
            SetPropertyVisibility("RefinementType", !automaticGridding);
            SetPropertyVisibility("Height", !automaticGridding);
            SetPropertyVisibility("Distribution", !automaticGridding);
            SetPropertyVisibility("CellsZ", !automaticGridding);
            SetPropertyVisibility("OWSFile", automaticGridding);
            SetPropertyVisibility("Orthogonalize", true);
        }
        #endregion other functions

        #region Validate values

        /// <summary>
        /// Verifies that the given x-values is within the coordinate system range defined in the GWS file. Also checks that minimum value is less than maximum value.
        /// Returns true if the values are within range, otherwise 
        /// </summary>
        /// <param name="min">X-Min position</param>
        /// <param name="max">X-Max position</param>
        /// <returns>true or false</returns>
        public bool ValidateXRangeWithinTerrain(double min, double max)
        {
            // Public X check used as the validate delegate of xMinMax. A clamped range is stored
            // in xMinMax, and the monitoring spot is updated.
            return ValidateXRangeWithinTerrain(min, max, false);
        }

        /// <summary>
        /// The refinement area's X check: a clamped range becomes the refinement area, and XMinMax
        /// and the monitoring spot are left as they are.
        /// </summary>
        private bool ValidateRefinementAreaXRangeWithinTerrain(double min, double max)
        {
            return ValidateXRangeWithinTerrain(min, max, true);
        }

        private bool ValidateXRangeWithinTerrain(double min, double max, bool refinementArea)
        {
            // Returns false when the GWS file is missing or min is greater than max, so the caller
            // leaves its range unchanged. Otherwise it returns true, including after clamping.
            if (!fileParserGWS.GwsFileExists)
            {
                ShowGWSError();
                return false;
            }
            if (min > max)
            {
                ShowUserMessage("Invalid input", "Minimum value must be less than the maximum value!");
                return false;
            }

            // Compares the range after ValidateX with the entered one. Only when they differ is
            // the adjusted range stored here; an unchanged range is left for the caller to store.
            MinMax newValue = new MinMax(min, max);
            newValue.Min = fileParserGWS.ValidateX(min);
            newValue.Max = fileParserGWS.ValidateX(max);
                  if (!newValue.Equals(new MinMax(min, max)))
            {
                ShowUserMessage("Warning", "The allowed range as defined in the GWS file for this project is \n" +
                    "X from " + fileParserGWS.XMin + " to " + fileParserGWS.XMax + "!\n\n" +
                    "By default the minimum or maximum X value will be set.");
                    // When clamping occurs, the clamped range becomes the range checked: XMinMax
                    // or the refinement area.
                    if (refinementArea)
                    {
                        refinementAreaXMinMax = newValue;
                        refinementAreaXMinMax.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateRefinementAreaXRangeWithinTerrain));
                    }
                    else
                    {
                        xMinMax = newValue;
                        xMinMax.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateXRangeWithinTerrain));
                    }
            }
                 
            // For the terrain range, the spot is moved to the middle of xMinMax. This runs even
            // when no clamping happened, so it uses the range currently stored.
            if (!refinementArea) UpdateSpotXValueInWindFields();
            NotifyPropertiesChangedProgramatically();
            return true;
        }

        /// <summary>
        /// Verifies that the given y-values is within the coordinate system range defined in the GWS file. Also checks that minimum value is less than maximum value.
        /// If values are not within allowed range, set min(or max) y-value to the coordinate systems minimum(or maximum) value.
        /// Returns true if the values are within range, otherwise 
        /// </summary>
        /// <param name="min">Y-Min position</param>
        /// <param name="max">Y-Max position</param>
        /// <returns>true or false</returns>
        public bool ValidateYRangeWithinTerrain(double min, double max)
        {
            // Public Y check used as the validate delegate of yMinMax. It follows the same rules
            // as the X check.
            return ValidateYRangeWithinTerrain(min, max, false);
        }

        /// <summary>
        /// The refinement area's Y check: a clamped range becomes the refinement area, and YMinMax
        /// and the monitoring spot are left as they are.
        /// </summary>
        private bool ValidateRefinementAreaYRangeWithinTerrain(double min, double max)
        {
            return ValidateYRangeWithinTerrain(min, max, true);
        }

        private bool ValidateYRangeWithinTerrain(double min, double max, bool refinementArea)
        {
            // Returns false for a missing GWS file or a reversed range, and otherwise true, even
            // when the range had to be adjusted.
            if (!fileParserGWS.GwsFileExists)
            {
                ShowGWSError();
                return false;
            }
            if (min > max)
            {
                ShowUserMessage("Invalid input", "Minimum value must be less than the maximum value!");
                return false;
            }

            MinMax newValue = new MinMax(min, max);
            newValue.Min = fileParserGWS.ValidateY(min);
            newValue.Max = fileParserGWS.ValidateY(max);
            // When ValidateY changed either end, the user is warned and the adjusted range
            // replaces either the refinement area or yMinMax, with the matching validator
            // reattached.
            if (!newValue.Equals(new MinMax(min, max)))

            {
                ShowUserMessage("Warning", "The allowed range as defined in the GWS file for this project is \n" +
                    "Y from " + fileParserGWS.YMin + " to " + fileParserGWS.YMax + "!\n\n" +
                    "By default the minimum or maximum Y value will be set.");
                if (refinementArea)
                {
                    refinementAreaYMinMax = newValue;
                    refinementAreaYMinMax.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateRefinementAreaYRangeWithinTerrain));
                }
                else
                {
                    yMinMax = newValue;
                    yMinMax.SetValidateRangeDelegate(new MinMax.ValidateRangeDelegate(this.ValidateYRangeWithinTerrain));
                }
            }

            // Only terrain-range checks move the monitoring spot; refinement-area checks leave it
            // alone.
            if (!refinementArea) UpdateSpotYValueInWindFields();
            NotifyPropertiesChangedProgramatically();
            return true;
        }

        /// <summary>
        /// Sets the wind fields monitoring spot X-value to the X mid point.
        /// Note that if the coordinate system is global and the monitoring spot is local,
        /// then monitoring spot X-value will be set to the X mid point subtracted by XRange.Min.
        /// </summary>
        private void UpdateSpotXValueInWindFields()
        {
            // setting monitoring spot value to middle value
            double monitoringSpotXValue = Math.Round(xMinMax.GetMiddle());
            // Math.Round rounds halves to even, so a middle of 1500.5 becomes 1500. If the terrain
            // is global and the spot is local, Min is subtracted: with Min 1000 the spot becomes
            // 500. The result is stored as a string.
            if (this.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Global &&
                projectProperties.WindFieldProperties.MonitoringSpotValueCoord == CoordinateSystemDefinition.CoordinateSystem.Local)
            {
                monitoringSpotXValue -= xMinMax.Min;
            }
            projectProperties.WindFieldProperties.MonitoringSpotValueXpos = monitoringSpotXValue.ToString();
        }

        /// <summary>
        /// Sets the wind fields monitoring spot Y-value to the Y mid point.
        /// Note that if the coordinate system is global and the monitoring spot is local,
        /// then monitoring spot Y-value will be set to the Y mid point subtracted by YRange.Min.
        /// </summary>
        private void UpdateSpotYValueInWindFields()
        {
            // setting monitoring spot value to middle value
            double monitoringSpotYValue = Math.Round(yMinMax.GetMiddle());
            // Same conversion as for X: the Y middle is rounded, then Min is subtracted when a
            // global terrain has a local monitoring spot.
            if (this.CoordinateSystem == CoordinateSystemDefinition.CoordinateSystem.Global &&
                projectProperties.WindFieldProperties.MonitoringSpotValueCoord == CoordinateSystemDefinition.CoordinateSystem.Local)
            {
                monitoringSpotYValue -= yMinMax.Min;
            }
            projectProperties.WindFieldProperties.MonitoringSpotValueYpos = monitoringSpotYValue.ToString();
        }


        #endregion Validate values
        /// <summary>
        /// Refuses to run when a required object file is missing, checked first, or when forests
        /// from roughness are chosen with an empty forest list. Each case shows its own message.
        /// </summary>
        public override bool AllowToRun()
        {
            if (this.OWSFileMissing)
            {
                ShowUserMessage("Information", (string)Resource.Get()["DTM.ActuatorDiscObjectMissing"]);
                return false;
            }
            else if (this.ForestType == ForestTypeEnum.ForestFromRoughness && this._forestList.Count == 0)
            {
                ShowUserMessage("Information", (string)Resource.Get()["DTM.ForestDetailsMissing"]);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends a Forest for each row to the existing list without clearing it first. Null or
        /// empty input adds nothing, so the constructor then adds its default forest.
        /// </summary>
        private void SetForestList(ProjectParameters.ForestListRow[] forestList)
        {
            if (forestList == null || forestList.Length == 0) return;

            foreach (ProjectParameters.ForestListRow forest in forestList)
            {
                _forestList.Add(new Forest(forest));
            }
        }

    }

}
