/*
 * Makes property grids show localized names, descriptions and categories.
 * GlobalizedPropertyDescriptor wraps a property descriptor, forwarding value access and type data
 * to it while resolving its texts through a per-class ResourceManager and the shared Resource
 * string table. GlobalizedObject implements ICustomTypeDescriptor: its filtered GetProperties
 * hides two fixed properties and any name hidden by SetPropertyVisibility, wraps the rest and
 * orders them by a name list chosen by the object's concrete type. The unfiltered GetProperties
 * builds a full wrapper set once and caches it, and SetPropertyVisibility reads hidden descriptors
 * from that cache. SetPropertyReadOnly edits ReadOnlyAttribute through reflection on the
 * type-level descriptor.
 */
using System;
using System.Reflection;
using System.Resources;
using System.ComponentModel;
using System.Collections;
using EvbeRen.Complete.Common;

namespace SystemFrameworks.DataObject
{
	// This is the custom property descriptor class. 
	// It inherits from the PropertyDescriptor class.
	public class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		/// <summary>
		/// Every value, type and reset call forwards to this wrapped descriptor; only the shown
		/// texts differ.
		/// </summary>
		PropertyDescriptor basePropertyDescriptor;
		/// <summary>
		/// Category and Description store their resolved text in these fields and reuse it on later
		/// calls; an empty result is not cached, so the lookup runs again.
		/// </summary>
		string localizedCategory = "";
		/// <summary>
		/// DisplayName writes this field but recomputes its text on every call.
		/// </summary>
		string localizedName = "";
		string localizedDescription = "";
        /// <summary>
        /// A second lookup table: any resolved text found in it as a key is replaced by its entry.
        /// </summary>
        Resource resource = Resource.Get();

		public GlobalizedPropertyDescriptor(PropertyDescriptor basePropertyDescriptor)
			: base(basePropertyDescriptor)
		{
			this.basePropertyDescriptor = basePropertyDescriptor;
		}

		public override bool CanResetValue(object component)
		{
			return basePropertyDescriptor.CanResetValue(component);
		}

		public override Type ComponentType
		{
			get { return basePropertyDescriptor.ComponentType; }
		}

		public override string DisplayName
		{
			get
			{
				// Key and table name start empty; if several GlobalizedPropertyAttributes are
				// present, the last one's values are kept.
				string resourceBaseName = "";
				string resourceKey = "";
				foreach (Attribute attribute in basePropertyDescriptor.Attributes)
				{
					// Look for a globalized attribute.
					if (attribute.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
					{
						// Associates resource names with the attributes
						resourceKey = ((GlobalizedPropertyAttribute)attribute).Name;
						resourceBaseName = ((GlobalizedPropertyAttribute)attribute).Table;
					}
				}

				// If it was not associated with an attribute, use the class name
				if (resourceBaseName.Length == 0)
					resourceBaseName = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;

				// If it was not associated with an attribute, use the item name
				if (resourceKey.Length == 0)
					resourceKey = basePropertyDescriptor.DisplayName;

				// Obtain the localized property name
				localizedName = resourceKey;
			    // A key present in the shared table gives its text; otherwise the key itself is
			    // shown, e.g. ForestHeight unchanged.
			    if (localizedName != null && (localizedName.Length > 0 && resource.ContainsKey(localizedName)))
			        return (string)resource[localizedName];
			    return localizedName;
			}
		}



		public override string Description
		{
			get
			{
                // After the first call, the cached description is returned, translated again if it
                // is a key in the shared table.
                if (localizedDescription != null && (localizedDescription.Length > 0 && resource.ContainsKey(localizedDescription)))
                    return (string)resource[localizedDescription];
			    // A cached text that is not a key is returned as is.
			    if (localizedDescription != null && localizedDescription.Length > 0)
                    return localizedDescription;

			    string resourceBaseName = "";
			    string resourceKey = "";
			    foreach (Attribute attribute in basePropertyDescriptor.Attributes)
			    {
			        // Look for a globalized attribute.
			        if (attribute.GetType().Equals(typeof (GlobalizedPropertyAttribute)))
			        {
			            // Associates resource names with the attributes
 
			            resourceKey = ((GlobalizedPropertyAttribute) attribute).Description;
			            // With the attribute, the key is its Description value and the resource
			            // set is its Table.
			            resourceBaseName = ((GlobalizedPropertyAttribute) attribute).Table;
			        }
			    }

			    // If it was not associated with an attribute, use the class name
			    if (resourceBaseName.Length == 0)
			        resourceBaseName = basePropertyDescriptor.ComponentType.Namespace + "." +
			                           basePropertyDescriptor.ComponentType.Name;

			    // If it was not associated with an attribute, use the item name + Desc
			    if (resourceKey.Length == 0)
			        resourceKey = basePropertyDescriptor.DisplayName + "Desc";

			    // Without an attribute, the base name is the class's full name, e.g.
			    // SystemFrameworks.DataObject.Forest, looked up in that class's assembly, and the
			    // key is the display name plus Desc, e.g. ForestHeightDesc.
			    var resourceManager = new ResourceManager(resourceBaseName, basePropertyDescriptor.ComponentType.Assembly);

			    // GetString throws MissingManifestResourceException when no such resource set
			    // exists; that case and a missing key (null) both fall back to the base
			    // descriptor's Description.
			    try
			    {
			        localizedDescription = resourceManager.GetString(resourceKey) ?? basePropertyDescriptor.Description;
			    }
			    catch
			    {
			        // Any exception from the lookup lands here and uses the base description.
			        localizedDescription = basePropertyDescriptor.Description;
			    }

			    // For Forest, the base description is the DescriptionAttribute text, e.g.
			    // ForestRoughnessDesc, which the shared table maps to the shown sentence.
			    if (localizedDescription != null && (localizedDescription.Length > 0 && resource.ContainsKey(localizedDescription)))
			        return (string) resource[localizedDescription];
			    return localizedDescription;
			}
		}

		public override string Category
		{
			get
			{
                // The cached category comes first, translated if the shared table has it as a key.
                if (localizedCategory != null && (localizedCategory.Length > 0 && resource.ContainsKey(localizedCategory)))
                    return (string)resource[localizedCategory];
			    if (localizedCategory != null && localizedCategory.Length > 0)
                    return localizedCategory;

			    string resourceBaseName = "";
			    string resourceKey = "";
			    foreach (Attribute attribute in basePropertyDescriptor.Attributes)
			    {
			        // Look for a globalized attribute.
			        if (attribute.GetType().Equals(typeof (GlobalizedPropertyAttribute)))
			        {
			            // Associates resource names with the attributes
 
			            // The attribute names no category key; its Name stands for the property's
			            // name, so the key is Name plus "Category".
			            resourceKey = ((GlobalizedPropertyAttribute) attribute).Name + "Category";
			            resourceBaseName = ((GlobalizedPropertyAttribute) attribute).Table;
			        }
			    }

			    // If it was not associated with an attribute, use the class name
			    if (resourceBaseName.Length == 0)
			        resourceBaseName = basePropertyDescriptor.ComponentType.Namespace + "." +
			                           basePropertyDescriptor.ComponentType.Name;

			    // If it was not associated with an attribute, use the item name + Category
			    if (resourceKey.Length == 0)
			        resourceKey = basePropertyDescriptor.DisplayName + "Category";

			    // Same fallback chain as Description, with the key being the display name plus
			    // Category, e.g. ForestHeightCategory.
			    var resourceManager = new ResourceManager(resourceBaseName, basePropertyDescriptor.ComponentType.Assembly);

			    try
			    {
			        // A missing key or resource set yields the base Category, e.g. ForestCat from
			        // Forest's CategoryAttribute, which the shared table then translates.
			        localizedCategory = resourceManager.GetString(resourceKey) ?? basePropertyDescriptor.Category;
			    }
			    catch
			    {
			        localizedCategory = basePropertyDescriptor.Category;
			    }

			    // As in Description, a text that is a key in the shared table is translated before
			    // it is returned.
			    if (localizedCategory != null && (localizedCategory.Length > 0 && resource.ContainsKey(localizedCategory)))
			        return (string) resource[localizedCategory];
			    return localizedCategory;
			}
		}

		/// <summary>
		/// Value access forwards unchanged, so setters such as Forest's range checks still run when
		/// the grid writes a value.
		/// </summary>
		public override object GetValue(object component)
		{
			return basePropertyDescriptor.GetValue(component);
		}

		public override bool IsReadOnly
		{
			get { return basePropertyDescriptor.IsReadOnly; }
		}

		/// <summary>
		/// Name stays the property's own name, which the hide table and the sort lists in
		/// GlobalizedObject match against.
		/// </summary>
		public override string Name
		{
			get { return basePropertyDescriptor.Name; }
		}

		public override Type PropertyType
		{
			get { return basePropertyDescriptor.PropertyType; }
		}

		public override void ResetValue(object component)
		{
			basePropertyDescriptor.ResetValue(component);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}

		public override void SetValue(object component, object value)
		{
			basePropertyDescriptor.SetValue(component, value);
		}

	}

	// This is the custom "globalized object". For objects to act 
	// as globalized objects, they must implement the ICustomTypeDescriptor 
	// interface.
	
	public class GlobalizedObject : ICustomTypeDescriptor
	{
		// All default implementations for GlobalizedObject 
		// consist of calls to TypeDescriptor.GetXXX(this, true); 
        private Hashtable hiddenProperties = null;

        /// <summary>
        /// Hiding records the name with its descriptor from the cached unfiltered set; showing
        /// removes it. Repeating either call changes nothing.
        /// </summary>
        public void SetPropertyVisibility(string name, bool visible)
        {
            if (hiddenProperties == null)
                hiddenProperties = new Hashtable();
            if (visible)
            {
                if (hiddenProperties.Contains(name))
                    hiddenProperties.Remove(name);
            }
            else
            {
                // GetProperties() builds its cache on first use; an unknown name stores a null
                // descriptor but is still treated as hidden.
                if (!hiddenProperties.Contains(name))
                    hiddenProperties.Add(name, GetProperties()[name]);
            }
        }

        /// <summary>
        /// Creates the table on demand, so it can be queried before anything has been hidden.
        /// </summary>
        protected bool IsPropertyHidden(string name)
        {
            if (hiddenProperties == null)
                hiddenProperties = new Hashtable();
            return hiddenProperties.Contains(name);
        }

        /// <summary>
        /// Changes the property's ReadOnlyAttribute instance through reflection, so the change can
        /// reach every object of the type. A property without one of its own is given a new one.
        /// </summary>
        public void SetPropertyReadOnly(string propertyName, bool readOnly)
        {
            // Obtain PropertyDescriptor for the named property
            PropertyDescriptor descriptor =
                TypeDescriptor.GetProperties(GetType())[propertyName];
            // Get the Attributes for the property
            ReadOnlyAttribute attrib =
                (ReadOnlyAttribute)descriptor.Attributes[typeof(ReadOnlyAttribute)];
            // A property without a ReadOnly attribute of its own gets the shared default instance,
            // which must not change; the property is given a new attribute instead.
            if (attrib == ReadOnlyAttribute.Default)
            {
                // MemberDescriptor's non-public AttributeArray holds the descriptor's attributes;
                // the list is copied, extended with a fresh ReadOnlyAttribute and written back.
                PropertyInfo attributeArray = typeof(MemberDescriptor).GetProperty("AttributeArray", BindingFlags.NonPublic | BindingFlags.Instance);
                ArrayList attributes = new ArrayList((Attribute[])attributeArray.GetValue(descriptor, null));
                attributes.Add(attrib = new ReadOnlyAttribute(readOnly));
                attributeArray.SetValue(descriptor, attributes.ToArray(typeof(Attribute)), null);
            }
            // Get the FieldInfo for isReadOnly field (Mono names it after the IsReadOnly property)
            FieldInfo isReadOnly = attrib.GetType().GetField("isReadOnly", BindingFlags.NonPublic | BindingFlags.Instance)
                ?? attrib.GetType().GetField("<IsReadOnly>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance);
            // Assign value to that field
            isReadOnly.SetValue(attrib, readOnly);
        }

		/// <summary>
		/// Each ICustomTypeDescriptor member passes true for noCustomTypeDesc, so TypeDescriptor
		/// reads the class's own metadata instead of calling back into these methods and recursing.
		/// </summary>
		public string GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		public AttributeCollection GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		public string GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		public TypeConverter GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		public EventDescriptor GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		public object GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		public EventDescriptorCollection GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}


        /// <summary>
        /// Hidden state is applied on every call: the two fixed names below are hidden, and the
        /// result is a new collection, not the cached one.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) 
		{
            // TypeDescriptor applies the caller's attribute filter before any hiding and wrapping.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this, attributes, true);



            // These names are hidden for every GlobalizedObject, whatever the caller asked for.
            SetPropertyVisibility("FoundNullParametersOnInit",false);
            SetPropertyVisibility("ModulePropertiesReplacementMonitor", false);

            // This local shadows the cached field of the same name, so the cache stays unfiltered.
            PropertyDescriptorCollection globalizedProps = new PropertyDescriptorCollection(null);

		    foreach (PropertyDescriptor prop in props)
			{
                // Only names absent from the hide table are wrapped; hidden ones are dropped
                // rather than marked non-browsable.
                if (!IsPropertyHidden(prop.Name))
                    globalizedProps.Add(new GlobalizedPropertyDescriptor(prop));
            }

            string[] sortOrder = null;
            // The first matching type test wins, so an object that inherits more than one listed
            // type gets the earlier list; other types pass null.
            if (this is DataObject.DTMProperties)
                sortOrder = new[] {"CoordinateSystem", "XMinMax", "YMinMax", "Roughness", "AutomaticGridding", "RefinementType", "GridRefinementFile", "RefinementAreaXMinMax",
                                                   "RefinementAreaYMinMax", "Height", "HorizontalGridingType", "NodesMax", "HorizontalResolutionValue", "RatioAdditiveLengthToResolution",
                                                   "Distribution", "OWSFile", "NumberSpacings", "Orthogonalize", "CellsZ", "SmoothingType", "SmoothingLimit",
                                                   "SmoothingWeighting", "GradualSmoothingType", "ForestType", "ForestCollection"};

		    else if (this is WindFieldProperties)
		        sortOrder = new[] {"DoNesting","MesoScaleProjectName", "MesoscaleDataFolder", "SectorInputType", "SectorCount", "SectorsRun","Sector", "Cases", "HeightBoundaryLayer", "Velocity", 
                                   "UseInputPreviousRun", "BoundaryConditionTop", "Solver", "NumberOfCoresPerSector", "ParallelSectors","Sweep", "ConvergenceWizard", "ConvergenceValue", 
                                   "ParallelProcesses", "HeightReducedDataBase","MonitoringSpotValueCoord",	"MonitoringSpotValueXpos", "MonitoringSpotValueYpos", "MonitoringSpotValueZpos", 
                                   "MonitoringFieldValue", "Temperature", "ReferenceTemperature",	"TemperatureGradient", "MoninObukhovLength","ReferenceHeight", "WindspeedInReferenceHeight",
                                   "AirDensity", "TurbulenceModel",	"IsCoriolis", "Latitude", "RadialDistribution","KeSource","RunInBatchMode" };

		    else if (this is ObjectProperties)
		        sortOrder = new[] { "Type", "Name", "Visible", "Visualisation", "CoordinateSystem", "XVal", "YVal", "ZVal","Weather", "PowerCurve", "HubHeight",
                                                  "RotorDiameter", "RotationSpeed", "FacingWindDirection", "NumberofSectors", "NumberofBins","IsTwsFile",
                                                  "EnableNoise", "NoiseHeight", "BackgroundNoise", "NoiseTemperature", "RelativeHumidity", "AttenuationCoefficient", "NoiseWindSpeedHeight", "NoiseCoordinateSystem", "NoiseXPos", "NoiseYPos", "NoiseWindSpeed", "NoiseWindDirection", "TerrainComplexityCalculation" };

		    else if (this is ResultsItemProperties)
		        sortOrder = new[] {"Variable","NormalisationType", "Scalar", "Heights", "Sectors", 
                                                   "LegendMin", "LegendMax"};

		    else if (this is WindResourcesProperties)
		        sortOrder = new[] {"Heights", "WindResourcesInterpolation", 	"LegendMin", "LegendMax","WindResourcesClassificationAreas",
                                                  "Areas", "Bins","Surfer","ExportWAsPRSF","WindResourcesExportWaspAll","WindResourcesExportWAsPType",
                                                  "XMinMaxExportWasp","YMinMaxExportWasp","WaspExportResolution","WindResourcesWakeModel","WindResourcesWakeDecayFactor","WindResourcesWakeRoughness","WindResourcesWakeTI",
                                                  "WindResourcesWakeSectorSubCycle","WindResourcesWakeRotorDiameter","WindResourcesWakeRotorDiameterMin","WindResourcesWakeRotorDiameterMax","WindResourcesMultipleWakesModel",
                                                  "AirDensityCorrection", "Density", 	"ReferenceHeight", "ReferenceTemperature", "TemperatureGradient", 
                                                  "WindResourcesCrossCheckingSpeed","WindResourcesCrossCheckingSpeedRef","WindResourcesCrossCheckingSpeedTarget",
                                                  "WindResourcesCrossCheckingSpeedStDev","WindResourcesCrossCheckingSpeedStDevRef","WindResourcesCrossCheckingSpeedStDevTarget"};

		    else if (this is EnergyProperties)
		        sortOrder = new[] {"AirDensityCorrection", "Density", "ReferenceHeight", "ReferenceTemperature", "TemperatureGradient", 
                                                   "DensityCorrectionMethod", "EnergyInterpolation", "EnergyWakeModel","EnergyWakeDecayFactor","EnergyWakeRoughness",
                                                   "EnergyWakeTI","EnergyWakeSectorSubCycle","EnergyWakeRotorDiameterMin","EnergyMultipleWakesModel","HeightsReferenceProductions","VerticalProfiles",
                                                   "ExportRotor","ExportPowerHistory", "ExportWeightedPowerHistory","IECCompliance","BinWidth15ms","GustFactor","WATExport","ExcelExport",
                                                   "EnergyIecSiteComplianceExport","Woehler","IeffFilter","IeffWindRange","IeffWindRangeStandards"};
		    else if (this is FloatRange)
		        sortOrder = new[] {"From","To"};
		    else if (this is MinMax)
		        sortOrder = new[] { "Min", "Max" };
		    else if (this is ProjectProperties)
		        sortOrder = new[] { "LicenseHolder", "Customer", "ProjectName", "Layout", "Folder", "ProjectFile", "LayoutFile", "WorkingFolder", "Created", "Modified", "LastOpened", "TerrainHashCode", "WindFieldsHashCode", "ObjectsHashCode", "ResultsHashCode", "WindResourcesHashCode", "EnergyHashCode" };
		    else if (this is TerrainConversionProperties)
		        sortOrder = new[] { "XPosMin", "XPosMax", "YPosMin", "YPosMax", "ResolutionXY" };
            else if (this is Forest)
		        sortOrder = new[] { "ForestRoughness", "ForestHeight", "ForestPorosity", "ForestC1", "ForestC2", "ForestTurbulenceSources", "ForestCellsZ" };

            // Listed names come first in list order, names without a property are skipped, and
            // unlisted properties follow; a collection editor using PropertySort.NoSort shows this
            // order as is.
            props = globalizedProps.Sort(sortOrder);
            return props;
		}
        
        /// <summary>
        /// An unfiltered wrapper set, built once per object and never rebuilt, so it keeps hidden
        /// properties too.
        /// </summary>
        PropertyDescriptorCollection globalizedProps = null;

        /// <summary>
        /// SetPropertyVisibility uses this to fetch a descriptor by name.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
		{
			if (globalizedProps == null)
			{
				// No filter here, so properties marked Browsable(false) are included too.
				PropertyDescriptorCollection props = TypeDescriptor.GetProperties(this, true);
				globalizedProps = new PropertyDescriptorCollection(null);
				foreach (PropertyDescriptor prop in props)
				{
					globalizedProps.Add(new GlobalizedPropertyDescriptor(prop));
				}
			}
			return globalizedProps;
		}

		/// <summary>
		/// Each descriptor's owner is this object, so grids read and write values on it directly.
		/// </summary>
		public object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

	}
}
