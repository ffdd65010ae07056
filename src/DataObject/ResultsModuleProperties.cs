/*
 * Holds the Results module settings as an editable collection of items. Each item names one output
 * variable with its normalisation, a ';'-separated list of heights and of sector angles, and a
 * legend range. ResultsProperties builds the items from the LayoutParameters tables when loading.
 * On saving it clears the height, sector and item tables and lets each item add its own rows under
 * NormalisedResults[0]. Items use the shared ProjectProperties to refuse a variable already in
 * use, to require an active climatology for reference-object normalisation, and to read the
 * project folder, the wind field sectors and the reduced database height. Validation can rewrite
 * the stored heights and sectors, so it changes state as well as reporting it.
 */
using System;
using System.ComponentModel;

using SystemFrameworks.DataSet;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;


namespace SystemFrameworks.DataObject
{
	/// <summary>
	/// One results variable with its settings. var and type hold integer codes that the enum
	/// converters map to ResultsVarEnum and ResultsTypeEnum. Each setter that accepts a change
	/// calls SetChangedDateTime, while a refused one shows a message and leaves the field as it
	/// was.
	/// </summary>
	[DefaultProperty("Variable")]
	public class ResultsItemProperties : ModuleProperties	
	{	
		/// <summary>
		/// Length limits applied in CheckValidityHeights and CheckValiditySectors, which keep only
		/// the first 20 heights or the first 36 sectors and report the cut.
		/// </summary>
		private const int MAXHEIGHTS	= 20;
		private const int MAXSECTORS	= 36;

		private const string NORMALISATION = "NormalisationCat";
		private const string PLANES        = "PlanesCat";
		private const string LEGEND        = "LegendCat";

		private int				var		= (int)ResultsVarEnum.SpeedScalarX;
		private int				type	= (int)ResultsTypeEnum.NotNormalised;
		private double			norm	= 0;
		/// <summary>
		/// Heights and sectors are kept as ';'-separated integer text, the form the properties show
		/// and the form WsConvert.ToIntArray parses when validating and saving.
		/// </summary>
		private string   		heights = "";
		private string   		sectors	= "";
		/// <summary>
		/// Created in the constructor with a change delegate, so edits to its bounds raise a
		/// property refresh.
		/// </summary>
		private FloatRange		legend	= null;

		public ResultsItemProperties(ProjectProperties projectProperties,
			int var,
			int type,
			double norm,
			string heights,	
			string sectors,	
			double legendMin,
			double legendMax,
			DateTime lastSaved, int hashCodeLastRun)
		{
			this.projectProperties = projectProperties;

			try
			{
				// These conversions only check the codes; an exception from either leaves the
				// constructor, so no item is built from an unknown variable or type code.
				ResultsVarEnum2IntConverter.Convert(var);
				ResultsTypeEnum2IntConverter.Convert(type);
			}
			catch 
			{
				throw;
			}

			SetSavedDateTime(lastSaved);

			this.var	= var;
			this.type	= type;
			this.norm	= norm;

			// A stored factor of 0 (as written for items not normalised to a scalar) is reset to 1;
			// any other factor is kept, as the Scalar property refuses only zero.
			if (this.norm==0)
				this.norm=1;

			this.heights = heights;
			this.sectors = sectors;
			
			// The range's change callback goes to NotifyPropertiesChangedProgramatically, the same
			// target the Legend setter hooks onto any replacement range.
			legend = new FloatRange(legendMin,legendMax,
				new FloatRange.PropertyChangeDelegate(NotifyPropertiesChangedProgramatically));

			// Properties
			SetPropertyVisibility("Scalar", (this.type == (int)ResultsTypeEnum.NormaliseScalar)	);

			// ResultsProperties passes Int32.MinValue here when no earlier run hash is recorded.
			SetHashCodeLastRun(hashCodeLastRun);
		}


		/// <summary>
		/// Handler form of the legend notification for callers subscribing with a RangeChanged
		/// event; both arguments are ignored.
		/// </summary>
		public void LegendChanged(object sender, RangeChanged e)
		{
			NotifyPropertiesChangedProgramatically();
		}

		[StatefulProperty]
		[Description("VariabeleDesc")]
		[Category("NormalisationCat")]
		public ResultsVarEnum Variable
		{
			get
			{
				return ResultsVarEnum2IntConverter.Convert(var);
			}
			set
			{
				// Each variable may appear only once in the collection; a duplicate is refused
				// with a message and the current value stays. This item's own variable is no
				// duplicate.
				if (value != Variable && projectProperties.ResultsProperties.IsUsingVariable(value))
				{
					// The translated name is used when Resource.Translate returns one, and the
					// enum name when it returns an empty string.
					string val = Resource.Translate(value.ToString());
					if (val == string.Empty)
						val = value.ToString();

					ShowUserMessage("Error", "You have already specified values for the variable: " + val);
					return;
				}

				int newVar;
				try
				{ 
					// Converting back to the integer code can throw; its message is shown and the
					// old variable kept.
					newVar = ResultsVarEnum2IntConverter.Convert(value);
				}
				catch (Exception exc)
				{
					ShowUserMessage( "Error", exc.Message );
					return;
				}
		
				if ( newVar != var )
				{	
					var = newVar;
					SetChangedDateTime();
				}
			}
		}

		[StatefulProperty]
		[Description("NormalisationTypeDesc")]
		[Category("NormalisationCat")]
		[DefaultValue(ResultsTypeEnum.NotNormalised)]
		public ResultsTypeEnum NormalisationType
		{
			get
			{
				return ResultsTypeEnum2IntConverter.Convert(type);
			}
			set
			{
				int newType;
				try
				{ 
					newType = ResultsTypeEnum2IntConverter.Convert(value);
				}
				catch (Exception exc)
				{
					ShowUserMessage( "Error", exc.Message );
					return;
				}
		
				if (newType != type)
				{	
					// Reference-object normalisation needs an active climatology point in the
					// Objects module when chosen; DoValidationCheck and UpdateDataSet repeat the
					// same check but throw instead of showing a message.
					if (value == ResultsTypeEnum.NormaliseReferenceObjects)
					{
						if (!projectProperties.ObjectsProperties.HasActiveClimatologyPoint())
						{
							ShowUserMessage("Error", "You must define at least one visible climatology in the Objects module if you want to normalize to a reference object" );
							return;
						}
					}

					// Visibility is switched before the type is stored, and norm is kept whatever
					// the new type, so switching back to NormaliseScalar shows the earlier factor
					// again.
					SetPropertyVisibility("Scalar", (value == ResultsTypeEnum.NormaliseScalar) );

					type = newType;
					SetChangedDateTime();
				}
			}
		}

		[StatefulProperty]
		[Description("ScalarDesc")]
		[Category("NormalisationCat")]
		[DefaultValue(1d)]
		public double Scalar
		{
			get
			{
				return norm;
			}
			set
			{
				if (value != norm)
				{	
					// Zero is the only value refused; negatives and values above 1 are accepted,
					// as in the constructor.
					if (value == 0)
					{
						ShowUserMessage("Error", "Scalar value must not be zero!");
					}
					else
					{
						norm= value;
						SetChangedDateTime();
					}
				}
			}
		}
	
		[StatefulProperty]
		[Description("HeightsDesc")]
		[Category("PlanesCat")]
		[DefaultValue("50")]
		public string Heights
		{
			get
			{
				return heights;
			}
			set
			{
				// The comparison uses the trimmed text before one trailing ';' is dropped, so
				// '50;' against a stored '50' still goes through parsing and storing.
				value = value.Trim();
				if (value != heights)
				{	
					if (value.EndsWith(";")) value = value.Substring(0, value.Length-1);
					int[] h;
					try
					{
						// A parse failure leaves the stored heights untouched. An empty list is
						// accepted with a warning, and the item then fails DoValidationCheck.
						h = EvbeRen.Complete.Common.WsConvert.ToIntArray(value);
					}
					catch
					{
						ShowUserMessage("Error", "Values should be a list of integers separated by ';'");
						return;
					}

					// The stored text is whatever GetSortedSectorsString builds from the parsed
					// values. This call passes no second argument while Sectors passes 359. Range
					// checks against the database height happen only in CheckValidityHeights.
					heights = GetSortedSectorsString(h);
					if (heights.Length == 0)
						ShowUserMessage("Warning", "The variable " + Variable + " will not be included in the results because no heights are specified."); 

					SetChangedDateTime();
				}
			}
		}

		[StatefulProperty]
		[Description("SectorsDesc")]
		[Category("PlanesCat")]
		[DefaultValue("0;30;60;90;120;150;180;210;240;270;300;330")]
		public string Sectors
		{
			get
			{
				return sectors;
			}
			set
			{
				value = value.Trim();
				if (value != sectors)
				{	

					if (value.EndsWith(";")) value = value.Substring(0, value.Length-1);
					int[] s;
					try
					{
						s = EvbeRen.Complete.Common.WsConvert.ToIntArray(value);
					}
					catch
					{
						ShowUserMessage("Error", "Values should be a list of integers separated by ';'");
						return;
					}
					// Sector files are checked only later, per sector, in CheckValiditySectors.
					sectors = GetSortedSectorsString(s, 359);
					if (sectors.Length == 0)
						ShowUserMessage("Warning", "The variable " + Variable + " will not be included in the results because no sector angles are included."); 
					
					SetChangedDateTime();
				}
			}
		}

		
		[StatefulProperty]
		[Description("LegendDesc")]
		[Category("LegendCat")]
		[DefaultValue(typeof(FloatRange), "0; 0" )]
		public FloatRange Legend
		{
			get { return legend; }
			set
			{
				// The change delegate is hooked onto the incoming range before its bounds are
				// checked; From equal to To, as in the default 0; 0, passes the check.
				value.SetPropertyChangeDelegate(new FloatRange.PropertyChangeDelegate(NotifyPropertiesChangedProgramatically));

				if (value.From > value.To)
				{
					ShowUserMessage("Input error", "Minimum value must be smaller than maximum value!");
					return;
				}

				legend = value;
				SetChangedDateTime();
				NotifyPropertiesChangedProgramatically();
			}
		}


		public override bool IsValid()
		{
			// Any exception, including the climatology check, counts as invalid instead of
			// reaching the caller; its message is shown, as the other checks show theirs.
			try { return DoValidationCheck(true, true); }
			catch (Exception e) { ShowUserMessage("Error", e.Message); return false; }
		}

		/// <summary>
		/// Without saving only the base check runs. On saving, the climatology exception from
		/// DoValidationCheck is not caught here and reaches the caller, unlike in IsValid.
		/// </summary>
		public override void CheckValidity(bool isSaving)
		{
			base.CheckValidity(isSaving);
			if (isSaving)
			{ 
				DoValidationCheck(isSaving, true);
			}
		}
		
		/// <summary>
		/// Validates in three steps. First the reference-object climatology rule, which throws.
		/// Then the sector and heights checks, whose messages are joined into one warning. Those
		/// checks may rewrite the sectors and heights fields, so a false result can come with
		/// corrected values that the following property refresh shows.
		/// </summary>
		private bool DoValidationCheck(bool isSaving, bool notifyUser)
		{
			if (ResultsTypeEnum2IntConverter.Convert(type) == ResultsTypeEnum.NormaliseReferenceObjects)
			{
				if (!projectProperties.ObjectsProperties.HasActiveClimatologyPoint())
				{
					throw new ApplicationException("Unable to save results variable " + 	Variable + 
						" because you have specified that it should be normalised with respect to a climatology object. You must define a visible climatology and specify a valid climatology file (.wws) for the object!" );
				}
			}

			string message = "";
			string messageSeparator = "  - ";

			// messageSeparator is passed by reference through both checks, so only the first entry
			// starts with '  - ' and each later one with a newline, e.g. '  - A\n  - B'.
			message += CheckValiditySectors(isSaving, ref messageSeparator);
			message += CheckValidityHeights(isSaving, ref messageSeparator);
				
			if (message.Length > 0 & notifyUser)
			{
				ShowUserMessage("Warning", "Module results: \n" + message);
				NotifyPropertiesChangedProgramatically();
			}
			
			if (message.Length > 0) return false;
			else return true;
		}


		/// <summary>
		/// Prefixes message with the current separator, then switches the shared separator to the
		/// newline form for every later entry.
		/// </summary>
		private string ConstructMessage(string message, ref string sep)
		{
			message = sep + message;			
			sep = "\n  - ";
			return message;
		}

		/// <summary>
		/// Keeps only sectors in 0..360 whose wind field file exists in the project's windfield
		/// folder, then cuts the list to MAXSECTORS. The field is rewritten only when something was
		/// removed or cut. The missing-file note comes after the other entries, as one entry
		/// listing every sector without data.
		/// </summary>
		private string CheckValiditySectors(bool isSaving, ref string messageSep)
		{
			string message = "";

			if (sectors.Length == 0)
			{
				if (isSaving)
					message += ConstructMessage("The variable " + Variable + " will not be included in the results because no sector angles are included.", ref messageSep); 
			}
			else
			{
				// Folder plus 'windfield' with a directory separator on both sides. File names
				// append the sector as three digits, so sector 30 looks for '030_red.phi' or
				// '030_red.phida'.
				string fol = projectProperties.Folder + System.IO.Path.DirectorySeparatorChar + "windfield" + System.IO.Path.DirectorySeparatorChar;

				// Sectors
				int[] s = EvbeRen.Complete.Common.WsConvert.ToIntArray(sectors);
				string secRes = "";
				string sep = "";
				string nonExisting = "";
				bool change = false;

				for (int i = 0; i < s.GetLength(0); i++)
				{
					// Example: '10;400;20' with only 010 data present gives an invalid-sector
					// entry for 400, notes 20 as missing and leaves secRes as '10'. Removed slots
					// are set to -1, but only secRes is used afterwards.
					if (s[i] > 360 || s[i] < 0)
					{
						message += ConstructMessage("The variable " + Variable + " contains an invalid sector " + s[i] + ", the sector is removed from the list", ref messageSep);
						s[i] = -1;
						change = true;
					}
					else if (!System.IO.File.Exists(fol + s[i].ToString("000") + "_red.phi") && !System.IO.File.Exists(fol + s[i].ToString("000") + "_red.phida"))
					{
						nonExisting += s[i] + ", ";
						s[i] = -1;
						change = true;
					}
					else
					{
						secRes += sep + s[i];
						sep = ";";
					}
				}

				
				// Reparsing secRes gives the kept sectors for the length check.
				s	= EvbeRen.Complete.Common.WsConvert.ToIntArray(secRes);

				// Check Maximum values
				if (s!=null && s.GetLength(0) > MAXSECTORS)
				{
					change = true;
					message += ConstructMessage("The variable " + Variable + " specifies too many sectors; only the first " + MAXSECTORS + " sectors are included in the list.", ref messageSep);
					secRes = "";
					sep = "";
					for (int i = 0; i < MAXSECTORS; i++)
					{
						secRes += sep + s[i];
						sep = ";";
					}
				}

				if (change)
				{
					sectors			= secRes;
					if (nonExisting.Length > 0) message += ConstructMessage("Non-existent wind field data for sector(s) " + nonExisting + "they are removed from the list.", ref messageSep);
				}
			}

			return message;
		}

		/// <summary>
		/// Clamps each height into 0..HeightReducedDataBase of the Wind Field module, with one
		/// message per clamped value, then cuts the list to MAXHEIGHTS. With a maximum of 100,
		/// '50;150;-5' becomes '50;100;0' with two messages. Clamped values stay in the list, so
		/// '150;200' gives '100;100'.
		/// </summary>
		private string CheckValidityHeights(bool isSaving, ref string messageSep)
		{
			string message = "";

			if (heights.Length == 0)
			{
				if (isSaving)
					message += ConstructMessage("The variable " + Variable + " will not be included in the results because no heights are specified.", ref messageSep); 
			}
			else
			{
				// Heights
				int[] h = EvbeRen.Complete.Common.WsConvert.ToIntArray(heights);			
				int hMax = projectProperties.WindFieldProperties.HeightReducedDataBase;
				
				string hRes = "";
				string sep = "";
				bool change = false;

				for (int i = 0; i < h.GetLength(0); i++)
				{
					if (h[i] > hMax)
					{
						message += ConstructMessage("Maximum height of the reduced wind field database, as defined by the Wind Field module, is " + hMax + ".", ref messageSep);
						h[i] = hMax;
						change = true;
					}
					if (h[i] < 0)
					{
						message += ConstructMessage("All heights must be greater than or equal to zero.", ref messageSep);
						h[i] = 0;
						change = true;
					}
				
					hRes += sep + h[i];
					sep = ";";
				}
				
				h			= EvbeRen.Complete.Common.WsConvert.ToIntArray(hRes);

				// Check Maximum values
				if (h.GetLength(0) > MAXHEIGHTS)
				{
					change = true;
					message += ConstructMessage("The variable " + Variable + " specifies too many heights; only the first " + MAXHEIGHTS + " heights are included in the list.", ref messageSep);
					hRes = "";
					sep = "";
					for (int i = 0; i < MAXHEIGHTS; i++)
					{
						hRes += sep + h[i];
						sep = ";";
					}
				}

				if (change)
					heights	= hRes;
			}

			return message;
		}

		/// <summary>
		/// Writes one item row linked to NormalisedResults[0] with the codes, factor, legend bounds
		/// and run hash. It then writes one height row and one sector row per parsed value, each
		/// linked to that item row. The climatology rule is checked first and throws, so an item
		/// failing it adds no row.
		/// </summary>
		protected override void UpdateDataSet(LayoutParameters layoutParameters)
		{
			if (layoutParameters == null)
			{
				throw new ArgumentNullException("layoutParameters", "Project parameters dataset may not be null!");
			}
			
			if (ResultsTypeEnum2IntConverter.Convert(type) == ResultsTypeEnum.NormaliseReferenceObjects)
			{
				if (!projectProperties.ObjectsProperties.HasActiveClimatologyPoint())
				{
					throw new ApplicationException("Unable to save results variable " + 	Variable + 
						" because you have specified that it should be normalised with respect to a climatology object. You must define a visible climatology and specify a valid climatology file (.wws) for the object!" );
				}
			}

			LayoutParameters.NormalisedResultsItemRow itemRow = layoutParameters.NormalisedResultsItem.AddNormalisedResultsItemRow(GetChangedDateTime(), this.var, this.type, this.norm, legend.From, legend.To, GetHashCodeLastRun(), layoutParameters.NormalisedResults[0]);
			int[] values;
			// heights
			values = EvbeRen.Complete.Common.WsConvert.ToIntArray(this.heights);
			for (int i = 0; (values != null) && (i < values.GetLength(0)); i++)
			{	
				layoutParameters.NormalisedResultsHeight.AddNormalisedResultsHeightRow( values[i], itemRow);
			}

			// sectors
			values = EvbeRen.Complete.Common.WsConvert.ToIntArray(this.sectors);
			for (int i = 0; (values != null) && (i < values.GetLength(0)); i++)
			{	
				layoutParameters.NormalisedResultsSector.AddNormalisedResultsSectorRow(values[i], itemRow);
			}
		}


	}

	/// <summary>
	/// Collection of ResultsItemProperties for the Results module; loading and saving both use row
	/// 0 of the NormalisedResults table.
	/// </summary>
	public class ResultsProperties : ModulePropertiesCollection
	{	
 		/// <summary>
 		/// Rebuilds the items from the dataset and repairs the rows themselves on the way: a
 		/// missing LastChanged becomes now, missing legend bounds become 0, and an inverted legend
 		/// resets to 0..0. Child height and sector rows are joined into ';' text, so rows 10 and 50
 		/// give '10;50'. A missing run hash becomes Int32.MinValue.
 		/// </summary>
 		public ResultsProperties(LayoutParameters layoutParameters,
								 ProjectProperties projectProperties)
		{
			this.projectProperties = projectProperties;

			SetSavedDateTime(projectProperties.Modified);
			if (layoutParameters.NormalisedResults[0].IsLastChangedNull())
				layoutParameters.NormalisedResults[0].LastChanged = DateTime.Now;
			SetChangedDateTime(layoutParameters.NormalisedResults[0].LastChanged);

			for (int i = 0; i < layoutParameters.NormalisedResultsItem.Count; i++)
			{
				LayoutParameters.NormalisedResultsItemRow ri = layoutParameters.NormalisedResultsItem[i];
				if (ri.IsLastChangedNull()) ri.LastChanged = DateTime.Now;
				LayoutParameters.NormalisedResultsHeightRow[] rh = ri.GetNormalisedResultsHeightRows();
				LayoutParameters.NormalisedResultsSectorRow[] rs = ri.GetNormalisedResultsSectorRows();

				if (ri.IsLegendMinNull()) ri.LegendMin = 0;
				if (ri.IsLegendMaxNull()) ri.LegendMax = 0;

				if (ri.LegendMax < ri.LegendMin)
				{
					ri.LegendMin = 0;
					ri.LegendMax = 0;
				}
				
				string heights = "";
				string sectors = "";

				if (rh != null)
				{
					string sep = "";
					foreach (LayoutParameters.NormalisedResultsHeightRow r in rh)
					{
						heights += sep + r.NormalisedResultsHeight_Column;
						sep = ";";
					}
				}
				if (rs != null)
				{
					string sep = "";
					foreach (LayoutParameters.NormalisedResultsSectorRow r in rs)
					{
						sectors += sep + r.NormalisedResultsSector_Column;
						sep = ";";
					}
				}

				int hcl = Int32.MinValue;
				if (!ri.IsHashCodeLastRunNull()) hcl = ri.HashCodeLastRun;

				ResultsItemProperties ip = new ResultsItemProperties (this.projectProperties, ri.Var, ri.Type, ri.Norm, heights, sectors, ri.LegendMin, ri.LegendMax, ri.LastChanged, hcl);
				ip.SetUserNotifier(GetUserNotifier());
			
				// Items are added with the collection's changed time, not their own LastChanged.
				AddItem(ip, GetChangedDateTime());
			}

			if (!layoutParameters.NormalisedResults[0].IsHashCodeLastRunNull()) SetHashCodeLastRun(layoutParameters.NormalisedResults[0].HashCodeLastRun);	
		}

		/// <summary>
		/// Collects the variable of every item and lets
		/// ResultsVarEnum2IntConverter.GetNextDefaultValue pick the one for a new item.
		/// </summary>
		private ResultsVarEnum GetNewVar()
		{
			ResultsVarEnum	[] variables = new ResultsVarEnum[GetCount()];
			
			for( int i=0; i < GetCount(); i++ )
			{
				variables[i] = ( (ResultsItemProperties) GetItem(i) ).Variable;
			}

			return ResultsVarEnum2IntConverter.GetNextDefaultValue( variables );
		}
  
		/// <summary>
		/// A new item copies the last item's normalisation type, scalar, heights and sectors. The
		/// first item instead starts not normalised, with factor 1, height '50' and the Wind Field
		/// module's sector list. The legend always starts at 0..0 and the run hash at
		/// Int32.MinValue.
		/// </summary>
		public override void AddItem(object key)
		{
			int newvar;
			try
			{ 
				newvar = ResultsVarEnum2IntConverter.Convert(GetNewVar());
			}
			catch (Exception exc)
			{
				ShowUserMessage( "Error", exc.Message );
				return;
			}
			
			ResultsItemProperties ip;
			if (GetCount() > 0)
			{
				ResultsItemProperties p = (ResultsItemProperties) GetItem(GetCount() - 1);
				ip = new ResultsItemProperties (this.projectProperties, newvar, ResultsTypeEnum2IntConverter.Convert(p.NormalisationType), p.Scalar, p.Heights, p.Sectors, 0, 0, DateTime.Now, Int32.MinValue);
			}
			else
			{
				string s = projectProperties.WindFieldProperties.Sector;
				ip = new ResultsItemProperties (this.projectProperties, newvar, (int)ResultsTypeEnum.NotNormalised, 1, "50", s, 0, 0, DateTime.Now, Int32.MinValue);
			}

			ip.SetUserNotifier(GetUserNotifier());
			// One timestamp serves both the new item and the collection's changed time.
			DateTime t = DateTime.Now;
			AddItem(ip, t);
			SetChangedDateTime(t);
		}

		public bool IsNormalisingReferenceObject()
		{
			for (int i = 0; i < GetCount(); i++)
			{
				if ( ( (ResultsItemProperties)  GetItem(i) ).NormalisationType == ResultsTypeEnum.NormaliseReferenceObjects)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Consulted by each item's Variable setter; an item's own variable counts too, which is
		/// why that setter skips the check when the value is unchanged.
		/// </summary>
		public bool IsUsingVariable(ResultsVarEnum variable)
		{
			for (int i = 0; i < GetCount(); i++)
			{
				if ( ( (ResultsItemProperties)  GetItem(i) ).Variable == variable)
				{
					return true;
				}
			}

			return false;
		}
		/// <summary>
		/// Running needs at least one item and at least one item passing IsValid. Items are checked
		/// in order up to the first valid one, and each IsValid call may show messages and rewrite
		/// that item's heights or sectors. Only an empty collection gets its own error here.
		/// </summary>
		public override bool AllowToRun()
		{
			bool dontDisable = false;

			for (int i = 0; i < GetCount(); i++)
			{
				if (GetItem(i).IsValid())
				{
					dontDisable = true;
					break;
				}
			}

			if (GetCount() == 0 || !dontDisable)
			{
				if (GetCount() == 0)
					ShowUserMessage("Error", "You must complete at least one variable specification before you run this module!");

				return false;
			}

			return base.AllowToRun();
		}

		/// <summary>
		/// Child height and sector tables are cleared before the item table, then each item is
		/// asked through SavingDataSet to add its rows again.
		/// </summary>
		protected override void UpdateDataSet(LayoutParameters layoutParameters)
		{
			if (layoutParameters == null)
			{
				throw new ArgumentNullException("layoutParameters", "Project parameters dataset may not be null!");
			}
			layoutParameters.NormalisedResults[0].LastChanged = GetChangedDateTime();
			layoutParameters.NormalisedResults[0].HashCodeLastRun = GetHashCodeLastRun();

			layoutParameters.NormalisedResultsHeight.Clear();
			layoutParameters.NormalisedResultsSector.Clear();
			layoutParameters.NormalisedResultsItem.Clear();
			int count = GetCount();
			for (int i = 0; i < count; i++)
			{
				( (ResultsItemProperties) GetItem(i) ).SavingDataSet(layoutParameters);
			}
		}
	}
}
