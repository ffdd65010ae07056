/*
 * Holds the energy module's settings for a property grid. The constructor reads them from the
 * first row of the LayoutParameters Energy table and fills defaults for null columns, and
 * UpdateDataSet writes them back to that row. Setters that have a rule check their input; a
 * rejected value is reported through ShowUserMessage and the old value is kept. Most setters stamp
 * the change time, and some re-run the visibility methods so the grid shows only the inputs that
 * fit the density mode, wake model, IEC options and refinement type. AllowToRun decides whether
 * the module may run, and a nested converter lists the project's power curves through a static
 * project reference.
 */
namespace SystemFrameworks.DataObject {
    using System;
    using System.ComponentModel;
    using System.Threading;
    using SystemFrameworks.DataObject;
    using SystemFrameworks.DataSet;
    using SystemFrameworks.Editor;
    using SystemFrameworks.Enums;
    using SystemFrameworks.Utils;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Summary description for EnergyProperties. 
    /// </summary>
    [TypeConverter(typeof(PropertySorter))]
    public class EnergyProperties : ModuleProperties {

        // DensityCat
        protected AirDensityCorrectionEnum airDensityCorr = AirDensityCorrectionEnum.NoCorrection;
        private double density = 1.225f;
        private double refHeight = 0;
        /// <summary>
        /// Field defaults are float literals widened to double, so they hold the float's nearest
        /// value rather than the exact decimal. The ReferenceTemperature and TemperatureGradient
        /// getters round, which displays them as 288.15 and -0.0065.
        /// </summary>
        private double refTemp = 288.15f;
        private double tempGradient = -0.0065f;
        private DensityCorrectionEnum densityCorrectionMethod = DensityCorrectionEnum.PitchRegulatedWECS;
        /// <summary>
        /// WakeDisregard by default; under actuator disc refinement the visibility pass forces the
        /// model back to this value.
        /// </summary>
        private WakeTypeEnum wakeTypeEnergy = WakeTypeEnum.WakeDisregard;
        private MultipleWakesModel multipleWakeModelEnergy = MultipleWakesModel.SumOfSquares;

        /// <summary>
        /// -1 means the value is not overridden. The roughness and TI getters turn -1 into their
        /// read-from text, and UpdateDataSet stores -1 unchanged.
        /// </summary>
        private double wakeRoughnessEnergy = -1d;
        private double wakeTIEnergy = -1d;
        private int wakeSubSectorEnergy = 30;
        /// <summary>
        /// Null until the constructor builds it from the stored minimum and maximum. UpdateDataSet
        /// reads its From and To, so it must exist before saving.
        /// </summary>
        private WakeRotorDiameterRange wakeRangeEnergy = null;

        private bool turbineAssessment = false;


        /// <summary>
        /// Kept as text; the setter rejects any value that contains a comma.
        /// </summary>
        private string heightsReferenceProductions = "80";

        /// <summary>
        /// Fraction count for REWS; the setter accepts only 3, 5, 7 or 9.
        /// </summary>
        private int rewsFracN = 5;

        // VerticalProfilesCat
        private bool energyInterpolation;
        private bool exportVerticalProfiles;
        private bool exportRotor;
        private bool exportPowerHistory;

        // IECClassificationCat
        private bool iecCompliance;
        /// <summary>
        /// Saved as a bool, which is true only for IeffWindRangeStandard.
        /// </summary>
        private IeffWindRangeStandardsEnum ieffWindRangeStandards = IeffWindRangeStandardsEnum.IeffWindRangeStandard;
        /// <summary>
        /// Null until the constructor builds it from the row's bounds, as with the wake rotor
        /// diameter range.
        /// </summary>
        private IeffWindRange ieffWindRange = null;
        private int ieffFilter = 15;
        private int woehler = 10;
        private bool useRews;
        private double binWidth15ms;
        private double gustFactor;

        private bool wATExport;
        private bool excelExport;
        private bool energyIecSiteComplianceExport;
        /// <summary>
        /// Stays empty until the PowerCurve getter fills it from the dominant WECS power curve.
        /// </summary>
        private string powerCurve;
        /// <summary>
        /// Becomes true once Density accepts a value. SetDensityVisibility reads it to decide
        /// whether to pull the density from the wind field properties, and clears it again after
        /// such a pull.
        /// </summary>
        public bool isDensitySet = false;
        /// <summary>
        /// 0 means Automatic in the getter, the setter, the constructor and the stored column.
        /// </summary>
        private double wakeDecayFactor = 0;
        /// <summary>
        /// Shown only while exportPowerHistory is on, but saved either way.
        /// </summary>
        private bool exportWeightedPowerHistory = false;


        /// <summary>
        /// Gives the PowerCurve property a drop-down list in the property grid. Returning true for
        /// both supported and exclusive means the grid offers only the listed values and accepts no
        /// typed text.
        /// </summary>
        public class PowerCurveListConverter : TypeConverter {
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context) {
                return true;
            }

            public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) {
                return true;
            }

            /// <summary>
            /// The list comes from the project held in the static _projectProperties. Any exception
            /// during the lookup yields an empty list, so the grid does not fail.
            /// </summary>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) {
                try {
                    List<string> powerCurves = _projectProperties.ObjectsProperties.GetWecsPws();
                    return new StandardValuesCollection(powerCurves);
                }
                catch (Exception) {
                    return new StandardValuesCollection(new List<string>());
                }
            }


        }
        /// <summary>
        /// Static, so every instance shares it and each constructor call replaces it. The nested
        /// converter has no instance of its own and reaches the project only through this field.
        /// </summary>
        static ProjectProperties _projectProperties;
        /// <summary>
        /// Loads every setting from the first Energy row. Several null columns get a default and
        /// also have the row's HashCodeLastRun overwritten with HASHCODELASTRUN_UPGRADEVALUE;
        /// because that column is read back near the end, the instance then starts with that value.
        /// Some values go through property setters, which validate them and stamp the change time;
        /// the others are assigned to fields directly.
        /// </summary>
        public EnergyProperties(LayoutParameters layoutParameters, ProjectProperties projectProperties) {
            _projectProperties = projectProperties;
            this.projectProperties = projectProperties;
            // The saved time comes from the project, while the changed time comes from the Energy
            // row.
            SetSavedDateTime(projectProperties.Modified);
            // LayoutParameters should not be isLastChangedNull, but there has been a db crash
            // generating this error in the application.

            if (layoutParameters.Energy[0].IsLastChangedNull())
                layoutParameters.Energy[0].LastChanged = System.DateTime.Now;
            // Set early so the row's time is in place from the start. Setters called further down
            // overwrite it before it is set for the last time.
            SetChangedDateTime(layoutParameters.Energy[0].LastChanged);

            // DensityCat
            if (!layoutParameters.Energy[0].IsAirDensityCorrectionNull()) {
                // Setting the mode through the property runs SetDensityVisibility. For FixedValue,
                // that first pulls the wind field density; the stored Density read next then
                // replaces it and marks the density as set. Only the inputs the mode uses are
                // read, matching what UpdateDataSet writes.
                AirDensityCorrection = (AirDensityCorrectionEnum)layoutParameters.Energy[0].AirDensityCorrection;
                switch (AirDensityCorrection) {
                    case AirDensityCorrectionEnum.NoCorrection:
                        break;
                    case AirDensityCorrectionEnum.FixedValue: {
                            // Each reference value is copied only if its column is non-null;
                            // otherwise the field default stays.
                            if (!layoutParameters.Energy[0].IsDensityNull())
                                Density = layoutParameters.Energy[0].Density;
                            break;
                        }
                    case AirDensityCorrectionEnum.Individual2: {
                            if (!layoutParameters.Energy[0].IsReferenceTemperatureNull())
                                ReferenceTemperature = layoutParameters.Energy[0].ReferenceTemperature;
                            break;
                        }
                    // Individual3 reads all three inputs, Individual2 reads only the temperature
                    // and FixedValue only Density. NoCorrection and any other mode read none.
                    case AirDensityCorrectionEnum.Individual3: {
                            if (!layoutParameters.Energy[0].IsReferenceHeightNull())
                                ReferenceHeight = layoutParameters.Energy[0].ReferenceHeight;
                            if (!layoutParameters.Energy[0].IsReferenceTemperatureNull())
                                ReferenceTemperature = layoutParameters.Energy[0].ReferenceTemperature;
                            if (!layoutParameters.Energy[0].IsTemperatureGradientNull())
                                TemperatureGradient = layoutParameters.Energy[0].TemperatureGradient;
                            break;
                        }
                }
            }
            // A null method defaults to PitchRegulatedWECS, the field default, and marks the row
            // with the upgrade hash value.
            if (layoutParameters.Energy[0].IsDensityCorrectionMethodNull()) {
                densityCorrectionMethod = DensityCorrectionEnum.PitchRegulatedWECS;
                // Every null branch that writes HASHCODELASTRUN_UPGRADEVALUE runs before the hash
                // is read back at the end of the constructor. If that read moved earlier, the mark
                // would not reach this instance.
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                densityCorrectionMethod = (DensityCorrectionEnum)layoutParameters.Energy[0].DensityCorrectionMethod;

            // VerticalProfilesCat
            ExportWeightedPowerHistory = !layoutParameters.Energy[0].IsExportWeightedPowerHistoryNull() && layoutParameters.Energy[0].ExportWeightedPowerHistory;
            exportVerticalProfiles = layoutParameters.Energy[0].ExportVerticalProfiles;
            // turbineAssessment, exportRotor and exportPowerHistory default to false when null,
            // and each null one marks the row with the upgrade hash.
            if (layoutParameters.Energy[0].IsTurbineAssessmentNull()) {
                turbineAssessment = false;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                turbineAssessment = layoutParameters.Energy[0].TurbineAssessment;
            if (layoutParameters.Energy[0].IsExportRotorNull()) {
                exportRotor = false;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                exportRotor = layoutParameters.Energy[0].ExportRotor;
            if (layoutParameters.Energy[0].IsExportPowerHistoryNull()) {
                exportPowerHistory = false;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                exportPowerHistory = layoutParameters.Energy[0].ExportPowerHistory;

            // IECClassificationCat
            if (layoutParameters.Energy[0].IsIECComplianceNull()) {
                iecCompliance = false;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                iecCompliance = layoutParameters.Energy[0].IECCompliance;
            // A null bin width or gust factor becomes 1 and marks the upgrade hash.
            if (layoutParameters.Energy[0].IsBinWidth15msNull()) {
                binWidth15ms = 1d;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                binWidth15ms = layoutParameters.Energy[0].BinWidth15ms;
            if (layoutParameters.Energy[0].IsGustFactorNull()) {
                gustFactor = 1d;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                gustFactor = layoutParameters.Energy[0].GustFactor;
            // Missing bounds are written into the row as 3 and 20 before the range object is
            // built.
            if (layoutParameters.Energy[0].IsIeffWindRangeMinNull())
                layoutParameters.Energy[0].IeffWindRangeMin = 3;
            if (layoutParameters.Energy[0].IsIeffWindRangeMaxNull())
                layoutParameters.Energy[0].IeffWindRangeMax = 20;
            // An inverted or empty range, such as min 20 and max 3, or 5 and 5, is reset to 3 to
            // 20. The reset is written to the row itself, not only to this object.
            if (layoutParameters.Energy[0].IeffWindRangeMax <= layoutParameters.Energy[0].IeffWindRangeMin) {
                layoutParameters.Energy[0].IeffWindRangeMin = 3;
                layoutParameters.Energy[0].IeffWindRangeMax = 20;
            }
            // The range gets NotifyPropertiesChangedProgramatically as its change delegate, the
            // same delegate the IeffWindRange setter attaches.
            ieffWindRange = new IeffWindRange(layoutParameters.Energy[0].IeffWindRangeMin, layoutParameters.Energy[0].IeffWindRangeMax, new IeffWindRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
            if (!layoutParameters.Energy[0].IsIeffWindRangeStandardsNull())
                ieffWindRangeStandards = (IeffWindRangeStandardsEnum)(layoutParameters.Energy[0].IeffWindRangeStandards ? 1 : 0);
            // When null, these keep the field defaults: Woehler 10, filter 15, useRews false and
            // fraction count 5. Unlike the export flags, they do not mark the upgrade hash.
            if (!layoutParameters.Energy[0].IsWoehlerNull())
                woehler = layoutParameters.Energy[0].Woehler;
            if (!layoutParameters.Energy[0].IsIeffFilterNull())
                ieffFilter = layoutParameters.Energy[0].IeffFilter;
            if (!layoutParameters.Energy[0].IsUseRewsNull())
                useRews = layoutParameters.Energy[0].UseRews;
            if (!layoutParameters.Energy[0].IsRewsFracNNull())
                rewsFracN = layoutParameters.Energy[0].RewsFracN;

            // The WAT, site compliance and Excel export flags default to false when null and mark
            // the upgrade hash.
            if (layoutParameters.Energy[0].IsWATExportNull()) {
                wATExport = false;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                wATExport = layoutParameters.Energy[0].WATExport;
            if (layoutParameters.Energy[0].IsEnergyIecSiteComplianceExportNull()) {
                energyIecSiteComplianceExport = false;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                energyIecSiteComplianceExport = layoutParameters.Energy[0].EnergyIecSiteComplianceExport;
            if (layoutParameters.Energy[0].IsExportExcelNull()) {
                excelExport = false;
                layoutParameters.Energy[0].HashCodeLastRun = HASHCODELASTRUN_UPGRADEVALUE;
            }
            else
                excelExport = layoutParameters.Energy[0].ExportExcel;
            // A null wake model keeps WakeDisregard.
            if (!layoutParameters.Energy[0].IsEnergyWakeModelNull())
                wakeTypeEnergy = (WakeTypeEnum)layoutParameters.Energy[0].EnergyWakeModel;
            // Null roughness and TI become -1, which the getters show as the read-from text.
            if (layoutParameters.Energy[0].IsEnergyWakeRoughnessNull())
                wakeRoughnessEnergy = -1d;
            else
                wakeRoughnessEnergy = layoutParameters.Energy[0].EnergyWakeRoughness;
            if (layoutParameters.Energy[0].IsEnergyWakeTINull())
                wakeTIEnergy = -1d;
            else
                wakeTIEnergy = layoutParameters.Energy[0].EnergyWakeTI;
            // A null sub-sector becomes 30, the field default.
            if (layoutParameters.Energy[0].IsEnergyWakeSectorSubCycleNull())
                wakeSubSectorEnergy = 30;
            else
                wakeSubSectorEnergy = layoutParameters.Energy[0].EnergyWakeSectorSubCycle;
            // Rotor diameter bounds default to 1 and 50. As with the Ieff range, an inverted or
            // equal pair is reset in the row.
            if (layoutParameters.Energy[0].IsEnergyWakeRotorDiameterMinNull())
                layoutParameters.Energy[0].EnergyWakeRotorDiameterMin = 1;
            if (layoutParameters.Energy[0].IsEnergyWakeRotorDiameterMaxNull())
                layoutParameters.Energy[0].EnergyWakeRotorDiameterMax = 50;
            if (layoutParameters.Energy[0].EnergyWakeRotorDiameterMax <= layoutParameters.Energy[0].EnergyWakeRotorDiameterMin) {
                layoutParameters.Energy[0].EnergyWakeRotorDiameterMin = 1;
                layoutParameters.Energy[0].EnergyWakeRotorDiameterMax = 50;
            }
            // Built with the same change delegate as the Ieff range.
            wakeRangeEnergy = new WakeRotorDiameterRange(layoutParameters.Energy[0].EnergyWakeRotorDiameterMin, layoutParameters.Energy[0].EnergyWakeRotorDiameterMax, new WakeRotorDiameterRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
            // Goes through the setter, which acts and notifies only when the stored model differs
            // from SumOfSquares.
            if (layoutParameters.Energy[0].IsEnergyMultipleWakesModelNull())
                EnergyMultipleWakesModel = MultipleWakesModel.SumOfSquares;
            else
                EnergyMultipleWakesModel = (MultipleWakesModel)layoutParameters.Energy[0].EnergyMultipleWakesModel;

            // Goes through the setter, so a stored value that contains a comma is rejected with a
            // message and the default 80 stays.
            if (!layoutParameters.Energy[0].IsHeightsReferenceProductionsNull())
                HeightsReferenceProductions = layoutParameters.Energy[0].HeightsReferenceProductions;

            // The setter is used so that the stored factor is range-checked. A stored 0 or a null
            // column both mean "Automatic". A stored factor is formatted with '.', which the setter
            // reads whatever the user's culture.
            EnergyWakeDecayFactor = layoutParameters.Energy[0].IsEnergyWakeDecayFactorNull() || layoutParameters.Energy[0].EnergyWakeDecayFactor == 0 ? "Automatic" : layoutParameters.Energy[0].EnergyWakeDecayFactor.ToString(System.Globalization.CultureInfo.InvariantCulture);
            // The later SetPropertyVisibilities call sets these six again through the wake
            // overload. They stay in effect only under actuator disc refinement with a model that
            // is already WakeDisregard, where the EnergyWakeModel setter does nothing.
            if (wakeTypeEnergy == WakeTypeEnum.WakeDisregard) {
                SetPropertyVisibility("EnergyWakeRoughness", false);
                SetPropertyVisibility("EnergyWakeTI", false);
                SetPropertyVisibility("EnergyWakeSectorSubCycle", false);
                SetPropertyVisibility("EnergyWakeRotorDiameter", false);
                SetPropertyVisibility("EnergyMultipleWakesModel", false);
                SetPropertyVisibility("EnergyWakeDecayFactor", false);
            }
            else if (wakeTypeEnergy == WakeTypeEnum.WakeModel1) {
                SetPropertyVisibility("EnergyWakeTI", false);
                SetPropertyVisibility("EnergyWakeDecayFactor", true);
            }
            else if (wakeTypeEnergy == WakeTypeEnum.WakeModel2) {
                SetPropertyVisibility("EnergyWakeRoughness", false);
                SetPropertyVisibility("EnergyWakeDecayFactor", false);
            }
            else if (wakeTypeEnergy == WakeTypeEnum.WakeModel3) {
                SetPropertyVisibility("EnergyWakeRoughness", false);
                SetPropertyVisibility("EnergyWakeDecayFactor", false);
            }

            // Interpolation is on when the column is null, unlike the field's false default.
            if (layoutParameters.Energy[0].IsEnergyInterpolationNull())
                energyInterpolation = true;
            else
                energyInterpolation = layoutParameters.Energy[0].EnergyInterpolation;

            // A null hash is loaded as Int32.MinValue.
            if (layoutParameters.Energy[0].IsHashCodeLastRunNull())
                SetHashCodeLastRun(Int32.MinValue);
            else
                SetHashCodeLastRun(layoutParameters.Energy[0].HashCodeLastRun);

            // This must run after all settings are loaded: it depends on iecCompliance, useRews,
            // excelExport, exportPowerHistory and the density mode. Under actuator disc
            // refinement it also forces the wake model to WakeDisregard.
            SetPropertyVisibilities();
            // The setters used above stamp the current time; the loaded project keeps the
            // changed time it was saved with.
            SetChangedDateTime(layoutParameters.Energy[0].LastChanged);
        }

        private void InitializeComponent() {

        }

        /// <summary>
        /// Indicates the air density approximation method used in mixed layer resources 
        /// information file.
        /// </summary>
        [TypeConverter(typeof(AirDensityCorrectionEnumConverter)),
        StatefulProperty,
        Description("AirDensityCorrectionDesc"),
        Category("DensityCat"),
        DefaultValue(AirDensityCorrectionEnum.NoCorrection),
        PropertyOrder(1)]
        public AirDensityCorrectionEnum AirDensityCorrection {
            get {
                return airDensityCorr;
            }
            // Only a change of mode runs SetDensityVisibility, which shows the inputs the mode
            // uses and notifies the grid. For FixedValue it may also replace Density with the wind
            // field value.
            set {
                if (value != airDensityCorr) {
                    airDensityCorr = value;
                    SetDensityVisibility(value);
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Sets the air density used in density correction.
        /// </summary>
        [StatefulProperty,
        Description("DensityDesc"),
        Category("DensityCat"),
        DefaultValue(1.225f),
        PropertyOrder(2)]
        public double Density {
            get { return density; }
            // Accepts values in (0, 2]: 1.225 passes, while 0 and 2.5 are rejected with a message
            // and the old density is kept. An accepted value sets isDensitySet, so
            // SetDensityVisibility stops overwriting it.
            set {
                if (value != density) {
                    if (value > 2.0 || value <= 0) {
                        ShowUserMessage("Error", "Air density must be within range (0,2].");
                        return;
                    }
                    else {
                        isDensitySet = true;
                        density = value;
                        SetChangedDateTime();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the reference height used in density correction.
        /// </summary>
        [StatefulProperty,
        Description("EnergyReferenceHeightDesc"),
        Category("DensityCat"),
        DefaultValue(0f),
        PropertyOrder(3)]
        public double ReferenceHeight {
            get { return refHeight; }
            set {
                if (value != refHeight) {
                    // Zero or positive; a negative height is reported and the old value kept.
                    if (value < 0) {
                        ShowUserMessage("Error", "Reference height must be zero or positive.");
                        return;
                    }
                    else {
                        refHeight = value;
                        SetChangedDateTime();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the reference temperature used in density.
        /// </summary>
        [StatefulProperty,
        Description("ReferenceTemperatureDesc"),
        Category("DensityCat"),
        DefaultValue(288.15f),
        PropertyOrder(4)]
        public double ReferenceTemperature {
            // Rounded to two places for display, which shows the float default as 288.15.
            get { return Math.Round(refTemp, 2); }
            set {
                if (value != refTemp) {
                    // Accepts 230 to 350 inclusive. For example, 288.15 passes, while 200 is
                    // rejected and the old value kept.
                    if (value < 230.0f || value > 350.0f) {
                        ShowUserMessage("Error", "Reference temperature density must be in the range [230,350].");
                        return;
                    }
                    else {
                        refTemp = value;
                        SetChangedDateTime();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the temperature gradient used in density .
        /// </summary>                
        [StatefulProperty,
        Description("TemperatureGradientDesc"),
        Category("DensityCat"),
        DefaultValue(-0.0065f),
        PropertyOrder(5)]
        public double TemperatureGradient {
            // Rounded to four places, which shows the float default as -0.0065.
            get { return Math.Round(tempGradient, 4); }
            set {
                if (value != tempGradient) {
                    // Accepts -10 to 10 inclusive; anything outside is reported and ignored.
                    if (value < -10.0f || value > 10.0f) {
                        ShowUserMessage("Error", "Templerature gradient must be within range [10,-10].");
                        return;
                    }
                    else {
                        tempGradient = value;
                        SetChangedDateTime();
                    }
                }
            }
        }

        /// <summary>
        /// Indicates the power density approximation method used in mixed layer 
        /// resources information file.
        /// </summary>
        [TypeConverter(typeof(DensityCorrectionTypeEnumConverter)),
        StatefulProperty,
        Description("DensityCorrectionMethodDesc"),
        Category("DensityCat"),
        DefaultValue(DensityCorrectionEnum.PitchRegulatedWECS),
        PropertyOrder(6)]
        public DensityCorrectionEnum DensityCorrectionMethod {
            get { return densityCorrectionMethod; }
            set {
                if (value != densityCorrectionMethod) {
                    densityCorrectionMethod = value;
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Linear/polynomial interpolate power map data to velocity mapping
        /// contained in power map files. If false only velocity bin center is 
        /// considered.
        /// </summary>
        [StatefulProperty,
        Description("EnergyInterpolationDesc"),
        Category("DensityCat"),
        DefaultValue(true),
        PropertyOrder(7)]
        public bool EnergyInterpolation {
            get {
                return energyInterpolation;
            }
            set {
                if (energyInterpolation != value) {
                    energyInterpolation = value;
                    SetChangedDateTime();
                }
            }
        }

        [TypeConverter(typeof(WakeTypeEnumConverter)),
        StatefulProperty,
        Description("EnergyWakeModelDesc"),
        Category("DensityCat"),
        DefaultValue(WakeTypeEnum.WakeDisregard),
        PropertyOrder(8)]
        public WakeTypeEnum EnergyWakeModel {
            get { return wakeTypeEnergy; }
            // A new model re-runs the wake overload of SetPropertyVisibilities, so only that
            // model's inputs show, and then notifies the grid to redraw them.
            // SetPropertyVisibilities(RefinementTypeEnum) also calls this setter to force
            // WakeDisregard.
            set {
                if (value != wakeTypeEnergy) {
                    wakeTypeEnergy = value;
                    SetPropertyVisibilities(value);
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        [StatefulProperty,
        TypeConverter(typeof(WakeDecayConverter)),
        Description("EnergyWakeDecayFactorDesc"),
        Category("DensityCat"),
        DefaultValue("Automatic"),
        PropertyOrder(9)]
        public string EnergyWakeDecayFactor {

            get {
                // 0 is shown as Automatic, so the grid never shows a numeric 0 factor.
                if (wakeDecayFactor == 0)
                    return "Automatic";
                // Shown with '.', the decimal separator the setter reads.
                return wakeDecayFactor.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            set {
                // An exact, case-sensitive match on Automatic. Choosing it when the factor is
                // already automatic changes nothing and stamps no time.
                if (value.Equals("Automatic")) {
                    if (wakeDecayFactor == 0d)
                        return;
                    wakeDecayFactor = 0d;

                }
                else {
                    try {
                        double result;
                        // The thread's culture is en-US while the value is parsed, so '.' is the
                        // decimal separator, as the warning below says. The user's culture is
                        // restored right after, so later input on this thread (e.g. a roughness
                        // typed with a decimal comma) is read as before.
                        System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                        Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
                        bool parsed = double.TryParse(value, out result);
                        Thread.CurrentThread.CurrentCulture = culture;
                        if (!parsed) {
                            ShowUserMessage("Warning", "For decimal values use the '.' decimal character!");
                            return;
                        }

                        // Accepts (0, 1]: 0.05 and 1 pass, while 0 and 1.5 are rejected. 0 is
                        // excluded because the field uses it to mean Automatic.
                        if (result <= 0 || result > 1) {
                            ShowUserMessage("Error", "The value should be in the range from >0 to 1.");
                            return;
                        }
                        // A numeric factor is stored and stamped even when it equals the current
                        // one; only Automatic is checked for no change.
                        wakeDecayFactor = result;
                    }
                    catch (Exception e) {
                        ShowUserMessage("Error", e.Message);
                        return;
                    }
                }
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// Sets the value that indicates the overridden surface roughness height. 
        /// This is done to define location specifc wake inputs.
        /// </summary>
        [TypeConverter(typeof(WakeRoughnessConverter)),
        StatefulProperty,
        Description("EnergyWakeRoughnessDesc"),
        Category("DensityCat"),
        DefaultValue("Read from grid.gws"),
        PropertyOrder(10)]
        public string EnergyWakeRoughness {
            get {
                // -1 is shown as the text saying that roughness is read from grid.gws.
                if (wakeRoughnessEnergy == -1d)
                    return "Read from grid.gws";
                return wakeRoughnessEnergy.ToString();
            }
            set {
                // Picking the read-from text resets the sentinel; when it is already set, nothing
                // is stamped.
                if (value.Equals("Read from grid.gws")) {
                    if (wakeRoughnessEnergy == -1d)
                        return;
                    wakeRoughnessEnergy = -1d;
                }
                else {
                    float roughness = 0.0f;
                    try {
                        // float.Parse uses the thread's current culture, so the decimal separator
                        // is the user's, unlike for the decay factor. Text that does not parse
                        // gets the range message.
                        roughness = float.Parse(value);
                    }
                    catch {
                        ShowUserMessage("Invalid input", "Roughness height must be a value greater than 0 and less than 10; Typical values are 0,01 to 0,1.");
                        return;
                    }

                    // A value equal to the current one returns without stamping the change time.
                    if (wakeRoughnessEnergy == roughness)
                        return;
                    // Values must lie strictly between 0 and 10, as the message says.
                    if (roughness <= 0 || roughness >= 10) {
                        ShowUserMessage("Invalid input", "Roughness height must be a value greater than 0 and less than 10; Typical values are 0,01 to 0,1.");
                        return;
                    }
                    wakeRoughnessEnergy = roughness;
                }
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// Sets the value that indicates the overridden ambient turbulence intensity. 
        /// This is done to define location specifc wake inputs.
        /// </summary>
        [TypeConverter(typeof(WakeTIConverter)),
        StatefulProperty,
        Description("EnergyWakeTIDesc"),
        Category("DensityCat"),
        DefaultValue("Read from wind database"),
        PropertyOrder(11)]
        public string EnergyWakeTI {
            get {
                // -1 is shown as the text saying that TI is read from the wind database.
                if (wakeTIEnergy == -1d)
                    return "Read from wind database";
                return wakeTIEnergy.ToString();
            }
            set {
                if (value.Equals("Read from wind database")) {
                    if (wakeTIEnergy == -1d)
                        return;
                    wakeTIEnergy = -1d;
                }
                else {
                    float turbulenceIntensity = 0.0f;
                    try {
                        // Parsed with the current culture, like the roughness.
                        turbulenceIntensity = float.Parse(value);
                    }
                    catch {
                        ShowUserMessage("Invalid input", "Ambient turblent intensity must be a value greater than 0 and less than 100; Typical values are 5 to 15.");
                        return;
                    }

                    if (wakeTIEnergy == turbulenceIntensity)
                        return;
                    // Accepts values strictly between 0 and 100. For example, 10 passes, while 0
                    // and 100 are rejected.
                    if (turbulenceIntensity <= 0 || turbulenceIntensity >= 100) {
                        ShowUserMessage("Invalid input", "Ambient turblent intensity  must be a value greater than 0 and less than 100; Typical values are 5 to 15.");
                        return;
                    }
                    wakeTIEnergy = turbulenceIntensity;
                }
                SetChangedDateTime();
            }
        }

        /// <summary>
        /// Sets the value that indicates the overridden wake sector value. 
        /// This is done to define location specifc wake inputs.
        /// </summary>
        [StatefulProperty,
        Description("EnergyWakeSectorSubCycleDesc"),
        Category("DensityCat"),
        DefaultValue(30),
        PropertyOrder(12)]
        public int EnergyWakeSectorSubCycle {
            get {
                return wakeSubSectorEnergy;
            }
            set {
                if (wakeSubSectorEnergy != value) {
                    // Only whole numbers 1 to 60 are accepted; 0 and 61 are rejected. An accepted
                    // change also notifies the grid.
                    if (value > 60 || value < 1) {
                        ShowUserMessage("Input error", "Sector value is out of valid range (0,60]!");
                        return;
                    }
                    wakeSubSectorEnergy = value;
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        /// <summary>
        /// Sets the value that indicates the overridden wake rotor dimameter range. 
        /// This is done to define location specifc wake inputs.
        /// </summary>
        [StatefulProperty,
        Description("EnergyWakeRotorDiameterDesc"),
        Category("DensityCat"),
        DefaultValue(typeof(WakeRotorDiameterRange), "1; 50"),
        PropertyOrder(13)]
        public WakeRotorDiameterRange EnergyWakeRotorDiameter {
            get {
                return wakeRangeEnergy;
            }
            set {
                // The delegate is attached before validation, so even a rejected range object
                // reports its later edits to this instance.
                value.SetPropertyChangeDelegate(new WakeRotorDiameterRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
                // First rejects From >= To, such as 50;1 or 5;5, then any negative From. Once both
                // checks pass, To > From >= 0, so To is positive. A rejected range leaves the old
                // one in place.
                if (value.From >= value.To) {
                    ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
                    return;
                }
                if (value.To <= 0 || value.From < 0) {
                    ShowUserMessage("Input error", "Both minimum and maximum values must be non-negative!");
                    return;
                }
                wakeRangeEnergy = value;
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }

        [TypeConverter(typeof(MultipleWakesModelConverter)),
        StatefulProperty,
        Description("EnergyMultipleWakesModelDesc"),
        Category("DensityCat"),
        DefaultValue(MultipleWakesModel.SumOfSquares),
        PropertyOrder(14)]
        public MultipleWakesModel EnergyMultipleWakesModel {
            get {
                return multipleWakeModelEnergy;
            }
            set {
                if (value != multipleWakeModelEnergy) {
                    // A new combination model stamps the time and notifies the grid.
                    multipleWakeModelEnergy = value;
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        /// <summary>
        /// Sets the heights of the reference productions.
        /// </summary>
        [StatefulProperty,
        Description("HeightsReferenceProductionsDesc"),
        Category("DensityCat"),
        DefaultValue("80"),
        PropertyOrder(15)]
        public string HeightsReferenceProductions {
            get {
                return heightsReferenceProductions;
            }
            set {
                if (heightsReferenceProductions != value) {
                    // Any comma rejects the whole text; for example, "80,100" is refused and the
                    // old value stays. Other content is accepted as typed.
                    if (value.Contains(",")) {
                        // Show a warning to the user in case there is any wrong input.
                        ShowUserMessage("Input error", "Heights of Reference Productions value contains invalid data!");
                        return;
                    }

                    heightsReferenceProductions = value;
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        [StatefulProperty,
        Description("UseRewsDesc"),
        Category("DensityCat"),
        DefaultValue(false),
        PropertyOrder(16)]
        public bool UseRews {
            get {
                return useRews;
            }
            set {
                // Turning REWS on or off re-runs the full visibility pass, which shows RewsFracN
                // only while useRews is true.
                if (useRews != value) {
                    useRews = value;
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                    SetPropertyVisibilities();
                }
            }
        }
        [StatefulProperty,
        Description("RewsFracNDesc"),
        Category("DensityCat"),
        DefaultValue(5),
        PropertyOrder(17)]
        public int RewsFracN {
            get {
                return rewsFracN;
            }
            set {
                if (rewsFracN != value) {
                    //rews correction
                    if (value != 3 && value != 5  && value != 7 && value != 9) {
                        ShowUserMessage("Error", "Number of fractions must be 3, 5, 7 or 9.");
                        return;
                    }
                    rewsFracN = value;
                     SetChangedDateTime();
                     NotifyPropertiesChangedProgramatically();
                }
            }
        }

        /// <summary>
        /// Export table with power performance and energy production stratified 
        /// using wind class histories.
        /// </summary>
        [StatefulProperty,
        Description("ExportPowerHistoryDesc"),
        Category("VerticalProfilesCat"),
        DefaultValue(false),
        PropertyOrder(1)]
        public bool ExportPowerHistory {
            get {
                return exportPowerHistory;
            }
            set {
                if (value != exportPowerHistory) {
                    // Turning the export on needs a visible time-series climatology, while turning
                    // it off is always allowed. The visibility pass then shows
                    // ExportWeightedPowerHistory only while this is on.
                    if (value && !TwsOk()) {
                        ShowUserMessage("Warning", "There is no visible climatology with time history (*.tws).\nThis is required to export power history.");
                        return;
                    }

                    exportPowerHistory = value;
                    SetPropertyVisibilities();
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Export weighted power histories; only shown when power history export is enabled.
        /// </summary>
        [StatefulProperty,
        Description("ExportWeightedPowerHistoryDesc"),
        Category("VerticalProfilesCat"),
        DefaultValue(false),
        PropertyOrder(2)]
        public bool ExportWeightedPowerHistory {
            get { return exportWeightedPowerHistory; }
            set {
                if (value != exportWeightedPowerHistory)
                {
                    exportWeightedPowerHistory = value;
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Energy module parameter exportRotor.
        /// </summary>
        [StatefulProperty,
        Description("ExportRotorDesc"),
        Category("VerticalProfilesCat"),
        DefaultValue(false),
        PropertyOrder(3)]
        public bool ExportRotor {
            get {
                return exportRotor;
            }
            set {
                if (value != exportRotor) {
                    exportRotor = value;
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Energy module parameter turbineAssessment.
        /// </summary>
        [StatefulProperty,
        Description("TurbineAssessmentDesc"),
        Category("VerticalProfilesCat"),
        DefaultValue(false),
        PropertyOrder(4)]
        public bool TurbineAssessment {
            get {
                return turbineAssessment;
            }
            set {
                if (value != turbineAssessment) {
                    turbineAssessment = value;
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Export spatially distributed vertical profiles.
        /// </summary>
        [StatefulProperty,
        Description("VerticalProfilesDesc"),
        Category("VerticalProfilesCat"),
        DefaultValue(false),
        PropertyOrder(5)]
        public bool VerticalProfiles {
            get {
                return exportVerticalProfiles;
            }
            set {
                if (value != exportVerticalProfiles) {
                    exportVerticalProfiles = value;
                    SetChangedDateTime();
                }
            }
        }

        /// <summary>
        /// Determine if calculations to assess extreme wind speeds in the IEC wind speed hazards class analysis framework is included.
        /// </summary>
        [StatefulProperty,
        Description("IECComplianceDesc"),
        Category("IECClassificationCat"),
        DefaultValue(false),
        PropertyOrder(1)]
        public bool IECCompliance {
            get {
                return iecCompliance;
            }
            set {
                if (value != iecCompliance) {
                    // As with power history, enabling needs a visible .tws climatology. The
                    // visibility pass then shows the IEC inputs, the exports and the Ieff choices
                    // only while compliance is on.
                    if (value && !TwsOk()) {
                        ShowUserMessage("Warning", "There is no visible climatology with time history (*.tws).\nThis is required to enable IEC complience.");
                        return;
                    }

                    iecCompliance = value;
                    SetPropertyVisibilities();
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        [StatefulProperty,
        Description("BinWidth15msDesc"),
        Category("IECClassificationCat"),
        DefaultValue(1f),
        PropertyOrder(2)]
        public double BinWidth15ms {
            get {
                return binWidth15ms;
            }
            set {
                if (value != binWidth15ms) {
                    // Must be above 0: 0.5 passes, while 0 and negatives are rejected.
                    if (value <= 0) {
                        ShowUserMessage("Error", "15 ms Bin Width must be larger than 0");
                        return;
                    }
                    binWidth15ms = value;
                    SetChangedDateTime();
                }
            }
        }

        [StatefulProperty,
        Description("GustFactorDesc"),
        Category("IECClassificationCat"),
        DefaultValue(1f),
        PropertyOrder(3)]
        public double GustFactor {
            get {
                return gustFactor;
            }
            set {
                // No range check; any value is taken.
                if (value != gustFactor) {
                    gustFactor = value;
                    SetChangedDateTime();
                }
            }
        }

        [StatefulProperty,
        Description("WoehlerDesc"),
        Category("IECClassificationCat"),
        DefaultValue(10),
        PropertyOrder(4)]
        public int Woehler {
            get {
                return woehler;
            }
            set {
                if (value != woehler) {
                    // 0 and above are accepted; -1 is rejected with a message.
                    if (value < 0) {
                        ShowUserMessage("Error", "Woehler coefficient must be larger or equal than 0");
                        return;
                    }
                    woehler = value;
                    SetChangedDateTime();
                }
            }
        }

        [StatefulProperty,
        Description("IeffFilterDesc"),
        Category("IECClassificationCat"),
        DefaultValue(15),
        PropertyOrder(5)]
        public int IeffFilter {
            get {
                return ieffFilter;
            }
            set {
                if (value != ieffFilter) {
                    // 0 and above are accepted, as for Woehler.
                    if (value < 0) {
                        ShowUserMessage("Error", "Ieff filter must be larger or equal than 0");
                        return;
                    }
                    ieffFilter = value;
                    SetChangedDateTime();
                }
            }
        }

        [TypeConverter(typeof(IeffWindRangeStandardsEnumConverter)),
        StatefulProperty,
        Description("IeffWindRangeStandardsDesc"),
        Category("IECClassificationCat"),
        DefaultValue(IeffWindRangeStandardsEnum.IeffWindRangeStandard),
        PropertyOrder(6)]
        public IeffWindRangeStandardsEnum IeffWindRangeStandards {
            get {
                return ieffWindRangeStandards;
            }
            set {
                // Re-runs the Ieff overload, which shows IeffWindRange for the user-defined
                // choice, and then notifies the grid.
                if (value != ieffWindRangeStandards) {
                    ieffWindRangeStandards = value;
                    SetPropertyVisibilities(value);
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        [StatefulProperty,
        Description("IeffWindRangeDesc"),
        Category("IECClassificationCat"),
        DefaultValue(typeof(IeffWindRange), "3; 20"),
        PropertyOrder(7)]
        public IeffWindRange IeffWindRange {
            get {
                return ieffWindRange;
            }
            set {
                // The delegate is attached before the checks, and the same From < To and
                // non-negative rules apply as for the rotor diameter range.
                value.SetPropertyChangeDelegate(new IeffWindRange.PropertyChangeDelegate(this.NotifyPropertiesChangedProgramatically));
                if (value.From >= value.To) {
                    ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
                    return;
                }
                if (value.To <= 0 || value.From < 0) {
                    ShowUserMessage("Input error", "Both minimum and maximum values must be non-negative!");
                    return;
                }
                ieffWindRange = value;
                SetChangedDateTime();
                NotifyPropertiesChangedProgramatically();
            }
        }

        [StatefulProperty,
        Description("WATExportDesc"),
        Category("IECClassificationCat"),
        DefaultValue(false),
        PropertyOrder(8)]
        public bool WATExport {
            get {
                return wATExport;
            }
            set {
                // Notifies the grid on change; UpdateDataSet writes the flag through this
                // property.
                if (value != wATExport) {
                    wATExport = value;
                    NotifyPropertiesChangedProgramatically();
                }
            }
        }

        [StatefulProperty,
        Description("ExcelExportDesc"),
        Category("IECClassificationCat"),
        DefaultValue(false),
        PropertyOrder(9)]
        public bool ExcelExport {
            get {
                return excelExport;
            }
            set {
                // Re-runs the visibility pass, so PowerCurve shows only while Excel export is on.
                if (value != excelExport) {
                    excelExport = value;
                    SetChangedDateTime();
                    NotifyPropertiesChangedProgramatically();
                    SetPropertyVisibilities();
                }
            }
        }

        /// <summary>
        /// Sets the power curve to be used in the Excel export.
        /// </summary>
        [TypeConverter(typeof(PowerCurveListConverter)),
        StatefulProperty,
        Description("PowerCurveDesc"),
        Category("IECClassificationCat"),
        DefaultValue(""),
        PropertyOrder(10)]
        public string PowerCurve {

            get {
                // A null or empty choice is filled from the dominant WECS power curve each time it
                // is read, until one is found. This fill does not stamp the change time.
                if (string.IsNullOrEmpty(powerCurve))
                {
                    string powerCurveToUse = "";
                    // GetDominantWecsPws writes its result into powerCurveToUse through ref.
                    projectProperties.ObjectsProperties.GetDominantWecsPws(ref powerCurveToUse);
                    powerCurve = powerCurveToUse;
                }
                return powerCurve;
            }

            set {
                if (value != powerCurve) {
                    powerCurve = value;
                    SetChangedDateTime();
                }
            }
        }

        [StatefulProperty,
        Description("EnergyIecSiteComplianceExportDesc"),
        Category("IECClassificationCat"),
        DefaultValue(false),
        PropertyOrder(11)]
        public bool EnergyIecSiteComplianceExport {
            get {
                return energyIecSiteComplianceExport;
            }
            set {
                if (value != energyIecSiteComplianceExport) {
                    energyIecSiteComplianceExport = value;
                    SetChangedDateTime();
                }
            }
        }

        #region ProgramaticAccess

        /// <summary>
        /// Returns false and shows a message at the first failed check, in this order: missing wind
        /// field sectors, no active WECS, then IEC compliance or power history without a visible
        /// .tws climatology. Returns true only when all three pass.
        /// </summary>
        public override bool AllowToRun() {
            string[] missingRedPhi = projectProperties.WindFieldProperties.GetMissingRedPhiFileNames();
            // A null or empty list means no sector is missing.
            if (missingRedPhi != null && missingRedPhi.GetLength(0) > 0) {
                string allSectors = "The Energy module uses input from the climatology files (.wws files) from all visible climatology points in order "
                    + "to calibrate the wind database before energy production is calculated.\n\nWind field data is missing for the following sector angles:\n   ";
                string sep = "";
                for (int i = 0; i < missingRedPhi.GetLength(0); i++) {
                    // Only the first three characters of each missing file name are listed, joined
                    // by ", ". For example, names starting 000 and 030 give "000, 030". Each name
                    // needs at least three characters, or Substring throws.
                    allSectors = allSectors + sep + missingRedPhi[i].Substring(0, 3);
                    sep = ", ";
                }
                ShowUserMessage("Missing wind field data", allSectors + ".\n\nYou must rerun the Wind Field module for these sector angles!");
                return false;
            }

            if (!projectProperties.ObjectsProperties.HasActiveWecs()) {
                ShowUserMessage("Error", "You must define at least one active Wind Energy Conversion System (WECS) object before you can run this module!");
                return false;
            }

            if ((iecCompliance || exportPowerHistory) && !TwsOk()) {
                // The message adapts to which features are on. With both, it reads "IEC Compliance
                // and Power History Export require ... Disable these features"; with one, "...
                // requires ... Disable this feature".
                ShowUserMessage("Error", (iecCompliance ? "IEC Compliance " : "")
                    + (iecCompliance && exportPowerHistory ? "and " : "")
                    + (exportPowerHistory ? "Power History Export " : "")
                    + "require" + (iecCompliance && exportPowerHistory ? "" : "s") + " one or more visible climatologies with time series (*.tws) to be enabled.\n"
                    + "Disable " + (iecCompliance && exportPowerHistory ? "these features " : "this feature ") + "or add a climatology with time series to run this module.");
                return false;
            }

            return true;
        }
        #endregion

        /// <summary>
        /// A full visibility pass from the current fields, called by the constructor and by setters
        /// of the flags it reads. It ends with the refinement overload, which can change
        /// EnergyWakeModel and so stamp the change time.
        /// </summary>
        private void SetPropertyVisibilities() {
            SetPropertyVisibility("ExportWeightedPowerHistory", exportPowerHistory);
            SetPropertyVisibility("BinWidth15ms", iecCompliance);
            SetPropertyVisibility("GustFactor", iecCompliance);
            SetPropertyVisibility("WATExport", iecCompliance);
            SetPropertyVisibility("Woehler", iecCompliance);
            SetPropertyVisibility("IeffWindRangeStandards", iecCompliance);
            SetPropertyVisibility("IeffFilter", iecCompliance);
            // Here the Ieff range shows only when compliance is on and the standards value is
            // numerically 0. The Ieff overload below tests for IeffWindRangeUserDefined and
            // ignores compliance.
            SetPropertyVisibility("IeffWindRange", ((int)ieffWindRangeStandards == 0) && iecCompliance);
            SetPropertyVisibility("RewsFracN", useRews);
            SetPropertyVisibility("ExcelExport", iecCompliance);
            SetPropertyVisibility("EnergyIecSiteComplianceExport", iecCompliance);
            SetPropertyVisibility("PowerCurve", excelExport);
            // Under FixedValue, this may again pull the wind field density while isDensitySet is
            // false.
            SetDensityVisibility(AirDensityCorrection);
            // The refinement type is read from the project's DTM properties on every pass.
            SetPropertyVisibilities(GetProjectProperties().DTMProperties.RefinementType);
        }

        public void SetPropertyVisibilities(RefinementTypeEnum refinementType) {
            // Actuator disc refinement hides the wake model and forces WakeDisregard through the
            // setter, which hides every wake input. Otherwise the wake model is shown and its
            // inputs are set for the current model.
            if (refinementType == RefinementTypeEnum.ActuatorDisc) {
                SetPropertyVisibility("EnergyWakeModel", false);
                EnergyWakeModel = WakeTypeEnum.WakeDisregard;
            }
            else {
                SetPropertyVisibility("EnergyWakeModel", true);
                SetPropertyVisibilities(EnergyWakeModel);
            }
        }

        public void SetPropertyVisibilities(IeffWindRangeStandardsEnum ieff) {
            // Reads the field, not the argument. The IeffWindRangeStandards setter assigns the
            // field before calling this, so both agree there.
            SetPropertyVisibility("IeffWindRange", (ieffWindRangeStandards == IeffWindRangeStandardsEnum.IeffWindRangeUserDefined));
        }

        public void SetPropertyVisibilities(WakeTypeEnum wake) {
            // The decay factor and roughness show only for WakeModel1, and TI only for WakeModel2
            // and WakeModel3. Sector, rotor diameter and multiple wakes show for all three, and
            // WakeDisregard hides all six.
            SetPropertyVisibility("EnergyWakeDecayFactor", (wake == WakeTypeEnum.WakeModel1));
            SetPropertyVisibility("EnergyWakeRoughness", (wake == WakeTypeEnum.WakeModel1));
            SetPropertyVisibility("EnergyWakeTI", (wake == WakeTypeEnum.WakeModel2 || wake == WakeTypeEnum.WakeModel3));
            SetPropertyVisibility("EnergyWakeSectorSubCycle", (wake == WakeTypeEnum.WakeModel2 || wake == WakeTypeEnum.WakeModel1 || wake == WakeTypeEnum.WakeModel3));
            SetPropertyVisibility("EnergyWakeRotorDiameter", (wake == WakeTypeEnum.WakeModel2 || wake == WakeTypeEnum.WakeModel1 || wake == WakeTypeEnum.WakeModel3));
            SetPropertyVisibility("EnergyMultipleWakesModel", (wake == WakeTypeEnum.WakeModel2 || wake == WakeTypeEnum.WakeModel1 || wake == WakeTypeEnum.WakeModel3));
        }

        #region StatefulProperty

        /// <summary>
        /// Writes the state back to the first Energy row, the reverse of the constructor, and
        /// throws on a null dataset.
        /// </summary>
        protected override void UpdateDataSet(LayoutParameters layoutParameters) {
            if (layoutParameters == null) {
                throw new ArgumentNullException("layoutParameters", "layout parameters dataset may not be null!");
            }

            layoutParameters.Energy[0].HashCodeLastRun = GetHashCodeLastRun();
            layoutParameters.Energy[0].LastChanged = GetChangedDateTime();
            layoutParameters.Energy[0].AirDensityCorrection = (int)AirDensityCorrection;
            // Only the active density mode's inputs are written, and the others keep whatever the
            // row held. If the mode is later switched back and loaded, those older values return.
            switch (AirDensityCorrection) {
                case AirDensityCorrectionEnum.NoCorrection:
                    break;
                case AirDensityCorrectionEnum.FixedValue:
                    layoutParameters.Energy[0].Density = Density;
                    break;
                case AirDensityCorrectionEnum.Individual2:
                    layoutParameters.Energy[0].ReferenceTemperature = ReferenceTemperature;
                    break;
                case AirDensityCorrectionEnum.Individual3:
                    layoutParameters.Energy[0].ReferenceHeight = ReferenceHeight;
                    layoutParameters.Energy[0].ReferenceTemperature = ReferenceTemperature;
                    layoutParameters.Energy[0].TemperatureGradient = TemperatureGradient;
                    break;
            }
            layoutParameters.Energy[0].DensityCorrectionMethod = (int)densityCorrectionMethod;
            layoutParameters.Energy[0].EnergyInterpolation = energyInterpolation;
            layoutParameters.Energy[0].ExportVerticalProfiles = exportVerticalProfiles;
            layoutParameters.Energy[0].ExportRotor = exportRotor;
            layoutParameters.Energy[0].EnergyWakeModel = (int)wakeTypeEnergy;
            // 0 here means Automatic and -1 means read-from, the same encodings the constructor
            // decodes.
            layoutParameters.Energy[0].EnergyWakeDecayFactor = wakeDecayFactor;
            layoutParameters.Energy[0].EnergyWakeRoughness = wakeRoughnessEnergy;
            layoutParameters.Energy[0].EnergyWakeTI = wakeTIEnergy;
            layoutParameters.Energy[0].EnergyWakeSectorSubCycle = wakeSubSectorEnergy;
            // Both range objects are non-null here. The constructor builds them, and a setter
            // given null throws before assigning.
            layoutParameters.Energy[0].EnergyWakeRotorDiameterMin = wakeRangeEnergy.From;
            layoutParameters.Energy[0].EnergyWakeRotorDiameterMax = wakeRangeEnergy.To;
            layoutParameters.Energy[0].ExportPowerHistory = exportPowerHistory;
            layoutParameters.Energy[0].ExportWeightedPowerHistory = ExportWeightedPowerHistory;
            layoutParameters.Energy[0].TurbineAssessment = turbineAssessment;
            layoutParameters.Energy[0].IECCompliance = iecCompliance;
            // Stored as a bool, which is true only for IeffWindRangeStandard.
            layoutParameters.Energy[0].IeffWindRangeStandards = ieffWindRangeStandards == IeffWindRangeStandardsEnum.IeffWindRangeStandard;
            // The range bounds are cast to int when stored, so fractional values are cut off. For
            // example, 3.7 to 20.2 is saved as 3 to 20. A range within one integer step, such as
            // 3.2 to 3.8, is saved as 3 to 4, so it is not stored empty and reset on load.
            layoutParameters.Energy[0].IeffWindRangeMin = (int)ieffWindRange.From;
            layoutParameters.Energy[0].IeffWindRangeMax = Math.Max((int)ieffWindRange.To, (int)ieffWindRange.From + 1);
            layoutParameters.Energy[0].Woehler = woehler;
            layoutParameters.Energy[0].IeffFilter = ieffFilter;
            layoutParameters.Energy[0].BinWidth15ms = binWidth15ms;
            layoutParameters.Energy[0].EnergyMultipleWakesModel = (int)EnergyMultipleWakesModel;
            // The gust factor is narrowed to float for the column.
            layoutParameters.Energy[0].GustFactor = (float)gustFactor;
            layoutParameters.Energy[0].EnergyIecSiteComplianceExport = energyIecSiteComplianceExport;
            layoutParameters.Energy[0].ExportExcel = excelExport;
            layoutParameters.Energy[0].WATExport = WATExport;
            layoutParameters.Energy[0].HeightsReferenceProductions = heightsReferenceProductions;
            layoutParameters.Energy[0].UseRews = useRews;
            //rews correction
            layoutParameters.Energy[0].RewsFracN = rewsFracN;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// True when the project has a visible climatology with time history (.tws). Used by the
        /// export and compliance setters and by AllowToRun.
        /// </summary>
        private bool TwsOk() {
            return projectProperties.ObjectsProperties.HasVisibleTws();
        }

        /// <summary>
        /// Shows only the density inputs the mode uses: none for NoCorrection and Individual1,
        /// Density for FixedValue, ReferenceTemperature for Individual2, and height, gradient and
        /// temperature for Individual3. Any other mode changes no visibility, and every call ends
        /// by notifying the grid.
        /// </summary>
        private void SetDensityVisibility(AirDensityCorrectionEnum value) {
            switch (value) {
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
                    // While no density has been set, FixedValue takes the wind field density. If
                    // that value lies outside (0, 2], the Density setter reports it and keeps the
                    // old density.
                    if (!isDensitySet) {
                        Density = GetDensityFromWindProperties();
                        // The setter has just set the flag; clearing it means the pulled value
                        // does not count as user-set, so the next pass pulls again. For example,
                        // wind field 1.2 replaces 1.225 and the flag stays false.
                        isDensitySet = false;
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
            NotifyPropertiesChangedProgramatically();
        }

        #endregion

        /// <summary>
        /// The wind field air density is a float, widened to double when it reaches the Density
        /// setter.
        /// </summary>
        private float GetDensityFromWindProperties() {
            return projectProperties.WindFieldProperties.AirDensity;
        }
    }
}
