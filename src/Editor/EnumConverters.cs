/*
 * Supplies the property editor with one enum converter per enumeration and with a file-name editor
 * for visualization files. Every converter constructor follows the same path. It first rejects any
 * Type other than the single enumeration it handles by throwing ApplicationException. Then, for
 * each listed member, it asks the converter's own ConvertTo for a string under
 * CultureInfo.CurrentCulture and registers that member-and-string pair with AddConversion. The
 * strings are computed once, in the constructor, so each instance keeps the labels of the culture
 * that was current when it was built. The file-name editor only configures the open-file dialog it
 * shows.
 */
using System;
using SystemFrameworks.Enums;
using SystemFrameworks.DataObject;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.IO;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// An enum converter for the horizontal griding type
	/// </summary>
	public class HorizontalGridingTypeEnumConverter : EvbeRenEnumConverter
	{

		/// <summary>
		/// The Type argument goes to the base constructor before it is checked, so the base runs
		/// even for a wrong type. The check then aborts construction. Two members get labels, in
		/// this order: HorizontalResolution, then MaxNumberOfCells.
		/// </summary>
		public HorizontalGridingTypeEnumConverter(Type type)
            : base(type)
		{
			// The comparison is by exact Type identity. Passing typeof(ForestTypeEnum), or any
			// other enumeration, fails here and throws, so no instance ever exists with a
			// mismatched enumeration.
			if (type != typeof(HorizontalGridingTypeEnum))
				throw new ApplicationException("HorizontalGridingTypeEnumConverter can only convert HorizontalGridingTypeEnum enumerations");

			Resource res = Resource.Get();

            // The arguments are evaluated first, so ConvertTo runs before AddConversion and the
            // label is produced before this member is registered. A null context is passed. The
            // (string) cast throws InvalidCastException if ConvertTo returns something other than
            // a string, while a null result passes through as null.
            AddConversion(HorizontalGridingTypeEnum.HorizontalResolution, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, HorizontalGridingTypeEnum.HorizontalResolution, typeof(string)));
            AddConversion(HorizontalGridingTypeEnum.MaxNumberOfCells, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, HorizontalGridingTypeEnum.MaxNumberOfCells, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for the forest definition type
	/// </summary>
	public class ForestTypeEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// Registers two members, ForestDisregard and ForestFromRoughness. Any other member of
		/// ForestTypeEnum gets no AddConversion entry from this constructor.
		/// </summary>
		public ForestTypeEnumConverter(Type type)
			: base(type)
		{
			// A mismatched type throws here, before any AddConversion call, so a failed
			// construction registers nothing.
			if (type != typeof(ForestTypeEnum))
				throw new ApplicationException("ForestTypeEnumConverter can only convert ForestTypeEnum enumerations");

			Resource res = Resource.Get();

            // CultureInfo.CurrentCulture is read at this moment. If the thread's culture changes
            // later, the label already passed to AddConversion stays as it was.
            AddConversion(ForestTypeEnum.ForestDisregard, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ForestTypeEnum.ForestDisregard, typeof(string)));
            AddConversion(ForestTypeEnum.ForestFromRoughness, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ForestTypeEnum.ForestFromRoughness, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for the wake loss type
	/// </summary>
	public class WakeTypeEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// Registers four WakeTypeEnum members in declaration order: WakeDisregard, then WakeModel1
		/// to WakeModel3.
		/// </summary>
		public WakeTypeEnumConverter(Type type)
            : base(type)
		{
			// Only WakeTypeEnum itself passes. MultipleWakesModel, handled by the next converter,
			// throws here.
			if (type != typeof(WakeTypeEnum))
				throw new ApplicationException("WakeTypeEnumConverter can only convert WakeTypeEnum enumerations");

			Resource res = Resource.Get();

            AddConversion(WakeTypeEnum.WakeDisregard, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, WakeTypeEnum.WakeDisregard, typeof(string)));
            AddConversion(WakeTypeEnum.WakeModel1, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, WakeTypeEnum.WakeModel1, typeof(string)));
            AddConversion(WakeTypeEnum.WakeModel2, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, WakeTypeEnum.WakeModel2, typeof(string)));
            AddConversion(WakeTypeEnum.WakeModel3, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, WakeTypeEnum.WakeModel3, typeof(string)));

		}
	}

	/// <summary>
	/// An enum converter for the multiple wakes model
	/// </summary>
	public class MultipleWakesModelConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// Guards on MultipleWakesModel, the one handled type here without the Enum suffix in its
		/// name. LinearSum and SumOfSquares each get a label.
		/// </summary>
		public MultipleWakesModelConverter(Type type)
            : base(type)
		{
			// A wrong type throws before anything is registered. The exception is
			// ApplicationException, as in every other converter here.
			if (type != typeof(MultipleWakesModel))
				throw new ApplicationException("WakeTypeEnumConverter can only convert WakeTypeEnum enumerations");

			Resource res = Resource.Get();

            AddConversion(MultipleWakesModel.LinearSum, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MultipleWakesModel.LinearSum, typeof(string)));
            AddConversion(MultipleWakesModel.SumOfSquares, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MultipleWakesModel.SumOfSquares, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for the ExportWaspTypeModel
	/// </summary>
	public class ExportWaspTypeModelConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// Registers three ExportWaspTypeModel members: CompleteGrid, DefinedArea and
		/// RefinementArea.
		/// </summary>
		public ExportWaspTypeModelConverter(Type type)
			: base(type)
		{
			// Exact Type match only. Passing the underlying integer type, or another enumeration,
			// throws.
			if (type != typeof(ExportWaspTypeModel))
				throw new ApplicationException("ExportWaspTypeModelConverter can only convert ExportWaspTypeModel enumerations");

			Resource res = Resource.Get();

			AddConversion(ExportWaspTypeModel.CompleteGrid, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ExportWaspTypeModel.CompleteGrid, typeof(string)));
			AddConversion(ExportWaspTypeModel.DefinedArea, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ExportWaspTypeModel.DefinedArea, typeof(string)));
            AddConversion(ExportWaspTypeModel.RefinementArea, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ExportWaspTypeModel.RefinementArea, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for the object type
	/// </summary>
	public class ObjectTypeEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// Registers four ObjectType members: WECS, Climatology, TransferredClimatology and
		/// Geometrical. The base receives the Type before the guard runs.
		/// </summary>
		public ObjectTypeEnumConverter(Type type) : base(type)
		{
			// ObjectType has no Enum suffix, so the guard and message name it as declared.
			if (type != typeof(ObjectType))
				throw new ApplicationException("ObjectTypeEnumConverter can only convert ObjectType enumerations");

			Resource res = Resource.Get();

			AddConversion(ObjectType.WECS, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ObjectType.WECS, typeof(string)));
			AddConversion(ObjectType.Climatology, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ObjectType.Climatology, typeof(string)));
			AddConversion(ObjectType.TransferredClimatology, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ObjectType.TransferredClimatology, typeof(string)));
			AddConversion(ObjectType.Geometrical, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ObjectType.Geometrical, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for the coordinate system
	/// </summary>
	public class CoordinateSystemEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// The handled type is the enumeration nested inside CoordinateSystemDefinition, so the
		/// typeof check below reaches it through that outer type. Global and Local are the two
		/// members registered.
		/// </summary>
		public CoordinateSystemEnumConverter(Type type)
			: base(type)
        {
			// A different enumeration named CoordinateSystem elsewhere would still fail, because
			// the check compares the full Type, not its simple name.
			if (type != typeof(CoordinateSystemDefinition.CoordinateSystem))
				throw new ApplicationException("CoordinateSystemEnumConverter can only convert CoordinateSystem enumerations");

			Resource res = Resource.Get();

			AddConversion(CoordinateSystemDefinition.CoordinateSystem.Global, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, CoordinateSystemDefinition.CoordinateSystem.Global, typeof(string)));
			AddConversion(CoordinateSystemDefinition.CoordinateSystem.Local, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, CoordinateSystemDefinition.CoordinateSystem.Local, typeof(string)));
		}
    }

	/// <summary>
	/// An enum converter for the noise calculation type
	/// </summary>
	public class NoiseCalculationEnumConverter : EvbeRenEnumConverter
    {
		/// <summary>
		/// Registers two NoiseCalculationEnum members, Disregard and BasedOnBroadband, each labeled
		/// by ConvertTo under the current culture.
		/// </summary>
		public NoiseCalculationEnumConverter(Type type)
			: base(type)
		{
			// Construction stops with ApplicationException for any other Type, so the two calls
			// below never run in that case.
			if (type != typeof(NoiseCalculationEnum))
				throw new ApplicationException("NoiseCalculationEnumConverter can only convert NoiseCalculationEnum enumerations");

			Resource res = Resource.Get();

            AddConversion(NoiseCalculationEnum.Disregard, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, NoiseCalculationEnum.Disregard, typeof(string)));
            AddConversion(NoiseCalculationEnum.BasedOnBroadband, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, NoiseCalculationEnum.BasedOnBroadband, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for the monitoring field value type
	/// </summary>
	public class MonitoringFieldValueEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// Registers twelve MonitoringFieldValueEnum members, from NoFieldValueChosen through
		/// TurbulentFrequencySpecificDissipationRate. The order of the calls is the order in which
		/// the pairs reach AddConversion.
		/// </summary>
		public MonitoringFieldValueEnumConverter(Type type)
			: base(type)
		{
			// ResultsVarEnum shares member names such as SpeedScalarX and Pressure with this
			// enumeration, yet passing it still throws, because the check is on the Type, not on
			// member names.
			if (type != typeof(MonitoringFieldValueEnum))
				throw new ApplicationException("MonitoringFieldValueEnumConverter can only convert MonitoringFieldValueEnum enumerations");

			Resource res = Resource.Get();

			// NoFieldValueChosen is registered first and gets a label like every other member.
			AddConversion(MonitoringFieldValueEnum.NoFieldValueChosen, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.NoFieldValueChosen, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.SpeedScalarX, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.SpeedScalarX, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.SpeedScalarXY, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.SpeedScalarXY, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.SpeedScalarXYZ, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.SpeedScalarXYZ, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.SpeedScalarY, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.SpeedScalarY, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.SpeedScalarZ, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.SpeedScalarZ, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.TurbulentKineticEnergy, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.TurbulentKineticEnergy, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.Pressure, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.Pressure, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.VelocityVectorXY, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.VelocityVectorXY, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.VelocityVectorXYZ, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.VelocityVectorXYZ, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.Dissipation, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.Dissipation, typeof(string)));
			AddConversion(MonitoringFieldValueEnum.TurbulentFrequencySpecificDissipationRate, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, MonitoringFieldValueEnum.TurbulentFrequencySpecificDissipationRate, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for ResultsVar
	/// </summary>
	public class ResultsVarEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// Registers fifteen ResultsVarEnum members. The last two, InflowAngle and
		/// WindShearExponent, follow the same ConvertTo-then-AddConversion pattern as the rest.
		/// </summary>
		public ResultsVarEnumConverter(Type type) : base(type)
		{
			// Exact match on ResultsVarEnum. MonitoringFieldValueEnum throws here despite its
			// overlapping member names.
			if (type != typeof(ResultsVarEnum))
				throw new ApplicationException("ResultsVarEnumConverter can only convert ResultsVarEnum enumerations");

			Resource res = Resource.Get();

			AddConversion(ResultsVarEnum.DirectionScalar, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.DirectionScalar, typeof(string)));
			AddConversion(ResultsVarEnum.DirectionScalarRelative, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.DirectionScalarRelative, typeof(string)));
			AddConversion(ResultsVarEnum.SpeedScalarX, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.SpeedScalarX, typeof(string)));
			AddConversion(ResultsVarEnum.SpeedScalarXY, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.SpeedScalarXY, typeof(string)));
			AddConversion(ResultsVarEnum.SpeedScalarXYZ, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.SpeedScalarXYZ, typeof(string)));
			AddConversion(ResultsVarEnum.SpeedScalarY, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.SpeedScalarY, typeof(string)));
			AddConversion(ResultsVarEnum.SpeedScalarZ, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.SpeedScalarZ, typeof(string)));
			AddConversion(ResultsVarEnum.TurbulentIntensity, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.TurbulentIntensity, typeof(string)));
			AddConversion(ResultsVarEnum.TurbulentKineticEnergy, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.TurbulentKineticEnergy, typeof(string)));
			AddConversion(ResultsVarEnum.Pressure, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.Pressure, typeof(string)));
			AddConversion(ResultsVarEnum.VelocityVectorXY, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.VelocityVectorXY, typeof(string)));
			AddConversion(ResultsVarEnum.VelocityVectorXYZ, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.VelocityVectorXYZ, typeof(string)));
			AddConversion(ResultsVarEnum.DissipationResults, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.DissipationResults, typeof(string)));
            AddConversion(ResultsVarEnum.InflowAngle, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.InflowAngle, typeof(string)));
            AddConversion(ResultsVarEnum.WindShearExponent, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsVarEnum.WindShearExponent, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for ResultsType
	/// </summary>
	public class ResultsTypeEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// Registers three ResultsTypeEnum members: NormaliseReferenceObjects, NormaliseScalar and
		/// NotNormalised.
		/// </summary>
		public ResultsTypeEnumConverter(Type type) : base(type)
		{
			// Any other Type throws before registration, leaving no partly filled converter.
			if (type != typeof(ResultsTypeEnum))
				throw new ApplicationException("ResultsTypeEnumConverter can only convert ResultsTypeEnum enumerations");

			Resource res = Resource.Get();

			AddConversion(ResultsTypeEnum.NormaliseReferenceObjects, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsTypeEnum.NormaliseReferenceObjects, typeof(string)));
			AddConversion(ResultsTypeEnum.NormaliseScalar, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsTypeEnum.NormaliseScalar, typeof(string)));
			AddConversion(ResultsTypeEnum.NotNormalised, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, ResultsTypeEnum.NotNormalised, typeof(string)));
		}
	}

	/// <summary>
	/// An enum converter for Thrust density correction type
	/// </summary>
	public class DensityCorrectionTypeEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// The class name says DensityCorrectionType, but the type accepted is
		/// DensityCorrectionEnum. PitchRegulatedWECS and StallRegulatedWECS are registered.
		/// </summary>
		public DensityCorrectionTypeEnumConverter(Type type)
			: base(type)
		{
			// Only typeof(DensityCorrectionEnum) passes this check. The check throws before either
			// AddConversion call.
			if (type != typeof(DensityCorrectionEnum))
				throw new ApplicationException("DensityCorrectionTypeEnumConverter can only convert DensityCorrection enumerations");

			Resource res = Resource.Get();

			AddConversion(DensityCorrectionEnum.PitchRegulatedWECS, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, DensityCorrectionEnum.PitchRegulatedWECS, typeof(string)));
            AddConversion(DensityCorrectionEnum.StallRegulatedWECS, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, DensityCorrectionEnum.StallRegulatedWECS, typeof(string)));
        }
	}

	/// <summary>
	/// An enum converter for the radial distribution type
	/// </summary>
	public class RadialDistributionEnumConverter : EvbeRenEnumConverter
	{
		/// <summary>
		/// The guard accepts RadialDistributionEnum. Each label is the translation of its own
		/// member.
		/// </summary>
		public RadialDistributionEnumConverter(Type type)
			: base(type)
		{
			// Throwing here happens before the three AddConversion calls, so a mismatched type
			// leaves nothing registered.
			if (type != typeof(RadialDistributionEnum))
				throw new ApplicationException("RadialDistributionEnumConverter can only convert RadialDistributionEnum enumerations");

			Resource res = Resource.Get();

            AddConversion(RadialDistributionEnum.Parabolic, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, RadialDistributionEnum.Parabolic, typeof(string)));
            AddConversion(RadialDistributionEnum.Polinomial, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, RadialDistributionEnum.Polinomial, typeof(string)));
            AddConversion(RadialDistributionEnum.Uniform, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, RadialDistributionEnum.Uniform, typeof(string)));
		}
	}

    /// <summary>
    /// An enum converter for the effective turbulence wind range standards
    /// </summary>
    public class IeffWindRangeStandardsEnumConverter : EvbeRenEnumConverter
    {
        /// <summary>
        /// Registers two IeffWindRangeStandardsEnum members, IeffWindRangeStandard and
        /// IeffWindRangeUserDefined.
        /// </summary>
        public IeffWindRangeStandardsEnumConverter(Type type)
            : base(type)
        {
            // Exact Type match. The message names the enumeration with its full namespace, unlike
            // the other converters.
            if (type != typeof(IeffWindRangeStandardsEnum))
                throw new ApplicationException("IeffWindRangeStandardsEnumConverter can only convert SystemFrameworks.Enums.IeffWindRangeStandardsEnum enumerations");

            Resource res = Resource.Get();

            AddConversion(IeffWindRangeStandardsEnum.IeffWindRangeStandard, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, IeffWindRangeStandardsEnum.IeffWindRangeStandard, typeof(string)));
            AddConversion(IeffWindRangeStandardsEnum.IeffWindRangeUserDefined, (string)ConvertTo(null, System.Globalization.CultureInfo.CurrentCulture, IeffWindRangeStandardsEnum.IeffWindRangeUserDefined, typeof(string)));
        }
    }

    /// <summary>
    /// The FileNameEditor for the Visualization-files (*.geo or *.in)
    /// </summary>
    public class VisualizationFileNameEditor : FileNameEditor
    {
        /// <summary>
        /// Adds nothing to FileNameEditor's construction. The dialog setup happens in
        /// InitializeDialog each time the dialog is prepared.
        /// </summary>
        public VisualizationFileNameEditor()
            : base()
        {
        }

        /// <summary>
        /// Initialize the FileNameEditor by filling-in the 
        /// correct search-path and file name filter
        /// </summary>
        /// <param name="openFileDialog"></param>
        protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
        {
            // base.InitializeDialog is not called, so beyond the dialog's own defaults, only the
            // settings assigned here apply.
            openFileDialog.Title = "Select visualization file";
            // The filter alternates description and pattern separated by '|', which gives two
            // choices. The *.in entry comes first, so it is the one shown initially while
            // FilterIndex keeps its default of 1.
            openFileDialog.Filter = "Visualization file (*.in)|*.in|GLview  geometrical file (*.geo)|*.geo";
            // Joins ObjectsFolder and the literal subfolder name with the platform separator. For
            // example, an ObjectsFolder of D:\Data gives D:\Data\Visualisation on Windows.
            openFileDialog.InitialDirectory = EvbeRenEnvironment.Value.ObjectsFolder + Path.DirectorySeparatorChar + "Visualisation";
            // With this set, the dialog refuses a typed name that does not exist, so the editor
            // only ever receives paths of existing files.
            openFileDialog.CheckFileExists = true;
            // Only one file can be chosen, matching the single file name the editor returns.
            openFileDialog.Multiselect = false;
            // The process's current directory is put back after the dialog closes, so browsing
            // here does not change how relative paths resolve elsewhere in the program.
            openFileDialog.RestoreDirectory = true;
        }
    }
}
