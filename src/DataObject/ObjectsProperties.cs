/*
 * Keeps a layout's point objects and plane objects in one inherited collection, along with the
 * layout's background-noise settings. The constructor and the file-import overload of AddObjects
 * build typed property objects from LayoutParameters rows. UpdateDataSet does the reverse: it
 * clears those rows, lets each item write itself back and then rewrites a single noise row. New
 * items go through AddItem with a timestamp followed by SetChangedDateTime, and point-object
 * additions and removals are announced through the events. AllowToRun warns about 3D visualization
 * files held open by another process and can cancel a run when the visible climatologies disagree
 * on bins or sectors.
 */
namespace SystemFrameworks.DataObject
{
    using SystemFrameworks.DataSet;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Utils ;
    using SystemFrameworks.Enums;
    using Interfaces;
    using Events;
    using System.Windows.Forms;
    using System.Data.SqlClient;
    using System.ComponentModel;
    using System.Diagnostics;

    /// <summary>
    /// Items in the collection are either ObjectProperties or ObjectPlaneProperties, so most loops
    /// below test with `is` and cast before they touch type-specific members.
    /// </summary>
    public class ObjectsProperties:ModulePropertiesCollection, IModulePropertiesMonitor
    {

        /// <summary>
        /// Raised for each point object created by AddObjects(LayoutParameters) and by
        /// AddNewObject; adding a plane does not raise it.
        /// </summary>
        public event EventHandler<ObjectPropertiesChanged> ObjectAdded;
        public event EventHandler<ObjectPropertiesChanged> ObjectRemoved;
        /// <summary>
        /// Raised by RemoveObjectPlaneItem after the plane has already left the collection.
        /// </summary>
        public event EventHandler<ObjectPlanePropertiesChanged> ObjectPlaneRemoved;

        /// <summary>
        /// Used by GetNewName to translate base names and by AddObjects for the heading of the
        /// out-of-model warning.
        /// </summary>
        private static readonly Resource Resource = Resource.Get();
        // background noise parameters
        public NoiseCalculationEnum enableNoise = NoiseCalculationEnum.Disregard;
        /// <summary>
        /// The constructor loads these noise fields from the first Noise row and SaveNoiseData
        /// writes them back. UpdateNoiseForAllObjects pushes enableNoise to every point object.
        /// </summary>
        public double backgroundNoise = ObjectProperties.DEFAULTBACKGROUNDNOISE;
        public double temperature = ObjectProperties.DEFAULTNOISETEMPERATURE;
        public double relativeHumidity = ObjectProperties.DEFAULTRELATIVEHUMIDITY;
        public double attenuationCoefficient = ObjectProperties.DEFAULTATTENUATIONCOEFFICIENT;
        public double noiseWindSpeed = ObjectProperties.DEFAULTNOISEWINDSPEED, noiseWindDirection = ObjectProperties.DEFAULTNOISEWINDDIRECTION;
        public int noiseWindSpeedHeight = ObjectProperties.DEFAULTNOISEWINDSPEEDHEIGHT;
        public double noiseHeight = ObjectProperties.DEFAULTNOISEHEIGHT, noiseXPos = ObjectProperties.DEFAULTNOISEXPOS, noiseYPos = ObjectProperties.DEFAULTNOISEYPOS;
        /// <summary>
        /// Converted from the row's WindConditionsCoord on load and back to the row form in
        /// SaveNoiseData, using the two GetCoordinateSystem overloads.
        /// </summary>
        public CoordinateSystemDefinition.CoordinateSystem noiseCoord = ObjectProperties.DEFAULTNOISECOORD;

        public event EventHandler<ObjectPropertiesChanged> TerrainPlaneAdded;

        private LayoutParameters.NoiseRow noiseData = null;
        public LayoutParameters.NoiseRow NoiseData
        {
            get { return this.noiseData; }
            private set { this.noiseData = value; }
        }

        /// <summary>
        /// Order matters here: SetSavedDateTime runs before the two Add calls, which pass the
        /// inherited saved value to every object they create. Noise settings are read after the
        /// objects exist so that RefreshAllObjects has objects to act on.
        /// </summary>
        public ObjectsProperties(LayoutParameters layoutParameters, ProjectProperties projectProperties)
        {
            this.projectProperties = projectProperties;
            Editor.BaseEditor.InitialDirectory = this.projectProperties.Folder;
            SetSavedDateTime(projectProperties.Modified);

            AddObjects(layoutParameters);
            AddObjectPlanes(layoutParameters);

            // Only the first Noise row is read. If there is none, the field initializers above
            // stay in force.
            if (layoutParameters.Noise.Count > 0)
            {
                LayoutParameters.NoiseRow noiseRow = layoutParameters.Noise[0];
                // Enum.Parse throws if Calculation does not match a member name of
                // NoiseCalculationEnum.
                this.enableNoise = (NoiseCalculationEnum)Enum.Parse(typeof(NoiseCalculationEnum), noiseRow.Calculation);
                // RefreshAllObjects runs with the new enableNoise, while the remaining noise
                // fields still hold their defaults at this point.
                this.RefreshAllObjects();
                this.backgroundNoise = noiseRow.BackgroundNoise;
                this.temperature = noiseRow.Temperature;
                this.relativeHumidity = noiseRow.Humidity;
                this.attenuationCoefficient = noiseRow.AttenuationCoefficient;
                this.noiseWindSpeed = noiseRow.WindSpeed;
                this.noiseWindDirection = noiseRow.WindDirection;
                this.noiseXPos = noiseRow.WindConditionsXpos;
                this.noiseYPos = noiseRow.WindConditionsYpos;
                this.noiseHeight = noiseRow.Height;
                this.noiseCoord = SystemFrameworks.Enums.CoordinateSystemDefinition.GetCoordinateSystem(noiseRow.WindConditionsCoord);
                this.noiseWindSpeedHeight = noiseRow.WindSpeedHeight;
            }


            // Objects[0] is indexed without a count check, so a layout with no Objects row fails
            // here and in both Add methods. The hash code is restored only when that column holds
            // a value.
            if (!layoutParameters.Objects[0].IsHashCodeLastRunNull()) SetHashCodeLastRun(layoutParameters.Objects[0].HashCodeLastRun);
        }

        /// <summary>
        /// Loads a layout file and merges only its point objects, not its planes. The count
        /// returned is taken after AddObjects has removed out-of-model rows from the loaded set, so
        /// it excludes those rows but still includes rows of an unrecognised type that were
        /// skipped.
        /// </summary>
        public int AddObjects(String fileName, System.ComponentModel.ISynchronizeInvoke invoker = null)
        {
            FileParserOws importFile = new FileParserOws(fileName);
            LayoutParameters layoutParameters = importFile.LoadObjects();
            AddObjects(layoutParameters);
            if (invoker != null)
            {
                // ISynchronizeInvoke.Invoke runs the notification on the invoker's thread and
                // waits for it to finish, so the replacement notice is complete before the count
                // is returned.
                invoker.Invoke(new Action(() => { ModulePropertiesReplacementMonitor.ModulePropertiesWasReplaced(this, this); }), null);
            }
            else
            {
                ModulePropertiesReplacementMonitor.ModulePropertiesWasReplaced(this, this);
            }
            return layoutParameters.ObjectPoint.Count;
        }


        /// <summary>
        /// Creates a plane object for each ObjectPlane row whose type maps to a known plane kind;
        /// rows of any other type are skipped silently. Each plane is stamped with the layout's
        /// changed time, and no event is raised.
        /// </summary>
        public void AddObjectPlanes(LayoutParameters layoutParameters)
        {
            // A missing LastChanged is filled with the current time in the caller's dataset row
            // itself, so the input is modified.
            if (layoutParameters.Objects[0].IsLastChangedNull()) layoutParameters.Objects[0].LastChanged = System.DateTime.Now;
            SetChangedDateTime(layoutParameters.Objects[0].LastChanged);

            for (int i = 0; i < layoutParameters.ObjectPlane.Count; i++)
            {
                ObjectPlaneProperties objectPlane = null;
                switch (ObjectPlaneProperties.GetObjectType(layoutParameters.ObjectPlane[i].Type))
                {
                    case ObjectType.TerrainCutPlane:
                        objectPlane = new ObjectTerrainCutPlaneProperties(projectProperties, this, layoutParameters.ObjectPlane[i], saved, false);
                        break;
                    case ObjectType.CutPlane:
                        objectPlane = new ObjectCutPlaneProperties(projectProperties, this, layoutParameters.ObjectPlane[i], saved, false);
                        break;
                    case ObjectType.IsoSurface:
                        objectPlane = new ObjectIsoSurfaceProperties(projectProperties, this, layoutParameters.ObjectPlane[i], saved, false);
                        break;
                    case ObjectType.SweptArea:
                        objectPlane = new ObjectSweptAreaProperties(projectProperties, this, layoutParameters.ObjectPlane[i], saved, false);
                        break;
                }
                if (objectPlane != null)
                {
                    AddItem(objectPlane, GetChangedDateTime());
                }
            }
        }

        /// <summary>
        /// Works in three passes. The first finds rows lying outside the DTM extents, the second
        /// removes and reports them, and the third builds an object for every remaining row of a
        /// known type.
        /// </summary>
        public void AddObjects(LayoutParameters layoutParameters)
        {
            if (layoutParameters.Objects[0].IsLastChangedNull()) layoutParameters.Objects[0].LastChanged = System.DateTime.Now;
            SetChangedDateTime(layoutParameters.Objects[0].LastChanged);

            DTMProperties dtmProperties = projectProperties.DTMProperties;
            // The spans are the DTM widths. For example, with XMinMax 1000..6000, spanx is 5000. A
            // Coord 1 row at Xpos 5200 is then outside, because Coord 1 is checked against
            // 0..span, while a Coord 3 row at Xpos 5200 is inside, because Coord 3 is checked
            // against the absolute 1000..6000.
            double spanx = dtmProperties.XMinMax.Max - projectProperties.DTMProperties.XMinMax.Min;
            double spany = dtmProperties.YMinMax.Max - projectProperties.DTMProperties.YMinMax.Min;

            ArrayList outsiderLayoutParameters = new ArrayList();
            for (int i = 0; i < layoutParameters.ObjectPoint.Count; i++)
            {
                LayoutParameters.ObjectPointRow objectPointRow = layoutParameters.ObjectPoint[i];
                if (objectPointRow.Coord == 1)
                {
                    if (objectPointRow.Xpos > spanx || objectPointRow.Xpos < 0 || objectPointRow.Ypos > spany || objectPointRow.Ypos < 0)
                        outsiderLayoutParameters.Add(objectPointRow);
                }
                else if (objectPointRow.Coord == 3)
                {
                    if (objectPointRow.Xpos > dtmProperties.XMinMax.Max || objectPointRow.Xpos < dtmProperties.XMinMax.Min || objectPointRow.Ypos > dtmProperties.YMinMax.Max || objectPointRow.Ypos < dtmProperties.YMinMax.Min)
                        outsiderLayoutParameters.Add(objectPointRow);
                }
                else
                {
                    // A row with any other Coord value is only logged at debug level. It is not
                    // counted as outside and is still processed in the creation loop.
                    UserInfoQueue.PushMessage(new UserInfo("Unknown Coord type: " + objectPointRow.Coord, UserInfoLevel.Debug));
                }
            }

            // Removal happens in a separate pass because deleting rows inside the index loop above
            // would shift later rows down and skip some of them.
            if (outsiderLayoutParameters.Count > 0)
            {
                // Then warn about objects outside the model, and get the complete list
                String objectsOutsideModel = Resource.Translate("objectsOutsideModel") + ": \n\n";
                foreach (LayoutParameters.ObjectPointRow outsider in outsiderLayoutParameters)
                {
                    objectsOutsideModel = objectsOutsideModel + " - " + outsider.IDText + "\n";
                    // The row is removed from the caller's dataset, so later passes, and the count
                    // returned by the file-import overload, no longer see it.
                    layoutParameters.ObjectPoint.RemoveObjectPointRow(outsider);
                }
                UserInfoQueue.PushMessage(new UserInfo(objectsOutsideModel, UserInfoLevel.Warning));
            }

            for (int i = 0; i < layoutParameters.ObjectPoint.Count; i++)
            {
                ObjectProperties objectProperties = null;
                // An unrecognised type leaves objectProperties null, and such a row is skipped
                // rather than added or announced.
                switch (ObjectProperties.GetObjectType(layoutParameters.ObjectPoint[i].Type))
                {
                    case ObjectType.Climatology:
                        // A null IsTwsFile column is treated as false. The same rule applies to
                        // the next two types.
                        if (layoutParameters.ObjectPoint[i].IsIsTwsFileNull())
                            objectProperties = new ObjectClimatologyProperties(projectProperties, this, layoutParameters.ObjectPoint[i], saved, false);
                        else
                            objectProperties = new ObjectClimatologyProperties(projectProperties, this, layoutParameters.ObjectPoint[i], saved, layoutParameters.ObjectPoint[i].IsTwsFile);
                        break;

                    case ObjectType.TransferredClimatology:
                        if (layoutParameters.ObjectPoint[i].IsIsTwsFileNull())
                            objectProperties = new ObjectTransferredClimatologyProperties(projectProperties, this, layoutParameters.ObjectPoint[i], saved, false);
                        else
                            objectProperties = new ObjectTransferredClimatologyProperties(projectProperties, this, layoutParameters.ObjectPoint[i], saved, layoutParameters.ObjectPoint[i].IsTwsFile);
                        break;

                    case ObjectType.DynamicLineMidPoint:
                        if (layoutParameters.ObjectPoint[i].IsIsTwsFileNull())
                            objectProperties = new ObjectMidPointProperties(projectProperties, this, layoutParameters.ObjectPoint[i], saved, false);
                        else
                            objectProperties = new ObjectMidPointProperties(projectProperties, this, layoutParameters.ObjectPoint[i], saved, layoutParameters.ObjectPoint[i].IsTwsFile);
                        break;

                    case ObjectType.Geometrical:
                        objectProperties = new ObjectGeometricalProperties(projectProperties, this, layoutParameters.ObjectPoint[i], saved, false);
                        break;
                    case ObjectType.WECS:
                        objectProperties = new ObjectWECSProperties(projectProperties, this, layoutParameters.ObjectPoint[i], saved, false);
                        break;
                }
                if (objectProperties == null)
                    continue;
                // The object is stamped with the layout's changed time rather than now, so loading
                // does not look like an edit. ObjectAdded fires only after the object is in the
                // collection.
                AddItem(objectProperties, GetChangedDateTime());
                RaiseObjectAddedEvent(objectProperties);
            }
        }

        /// <summary>
        /// Planes are skipped; only ObjectProperties items receive the current enableNoise.
        /// </summary>
        public void UpdateNoiseForAllObjects()
        {
            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties objectProperties = GetItem(i);
                if (objectProperties is ObjectProperties)
                {
                    ((ObjectProperties)objectProperties).SetNoiseVisibilities(this.enableNoise);
                }
            }
        }

        /// <summary>
        /// The base name is first translated through Resource, then the existing point-object names
        /// and the translated base are handed to NameCreator.GetName. The array length comes from
        /// GetObjectPointsCount and must equal the number of ObjectProperties items, because a
        /// larger number of items would overrun the array.
        /// </summary>
        String GetNewName(String baseName)
        {
            int index = 0;
            baseName = (string)Resource[baseName];
            String[] nameArray = new String[GetObjectPointsCount()];
            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties objectProperties = GetItem(i);
                if (objectProperties is ObjectProperties)
                {
                    nameArray[index++] = ((ObjectProperties)objectProperties).Name;
                }
            }
            return NameCreator.GetName(nameArray, baseName);
        }

        /// <summary>
        /// Finds the first point object whose Name equals copyFromName and builds a copy of the
        /// matching type under a new name. If there is no name, no match, or a type not listed
        /// (such as a midpoint), a fresh WECS object is created instead, using the WECS name
        /// computed up front.
        /// </summary>
        ObjectProperties GetObjectCopy(String copyFromName)
        {
            ObjectProperties objectPropertiesCopyTo = null;
            ObjectProperties objectProperties = null;
            String newName = GetNewName("WECS");
            if (copyFromName != null)
            {
                for (int i = 0; i < GetCount(); i++)
                {
                    ModuleProperties objectProp = GetItem(i);
                    if (objectProp is ObjectProperties && copyFromName.Equals(((ObjectProperties)objectProp).Name))
                    {
                        objectPropertiesCopyTo = (ObjectProperties)objectProp;
                        break;
                    }
                }
                if (objectPropertiesCopyTo is ObjectWECSProperties)
                {
                    newName = GetNewName("WECS");
                    objectProperties = new ObjectWECSProperties(objectPropertiesCopyTo, newName, this);
                }
                else if (objectPropertiesCopyTo is ObjectClimatologyProperties)
                {
                    newName = GetNewName("Climatology");
                    objectProperties = new ObjectClimatologyProperties(objectPropertiesCopyTo, newName, this);
                }
                else if (objectPropertiesCopyTo is ObjectTransferredClimatologyProperties)
                {
                    newName = GetNewName("TransferredClimatology");
                    objectProperties = new ObjectTransferredClimatologyProperties(objectPropertiesCopyTo, newName, this);
                }
                else if (objectPropertiesCopyTo is ObjectGeometricalProperties)
                {
                    newName = GetNewName("Geometrical");
                    objectProperties = new ObjectGeometricalProperties(objectPropertiesCopyTo, newName, this);
                }
            }
            if (objectProperties == null)
                objectProperties = new ObjectWECSProperties(projectProperties, this, newName);
            return objectProperties;
        }

        public override ModuleProperties GetItem(int index)
        {
            return base.GetItem(index);
        }

        /// <summary>
        /// The key must be a string or null. Any other type fails the cast with
        /// InvalidCastException, and null yields a new default WECS object.
        /// </summary>
        public override void AddItem(object key)
        {
            String copyFromName = null;
            if (key != null) copyFromName = (String)key;
            ObjectProperties objectProperties = GetObjectCopy(copyFromName);
            AddNewObject(objectProperties);
        }

        /// <summary>
        /// Builds a visible terrain cut plane at X and Y zero at the given height, with no vector
        /// variable or turbine. The same `now` value is used for the item stamp and for the changed
        /// time, so the two match exactly. No event is raised for planes.
        /// </summary>
        public int AddTerrainCutPlane(String name, float zPos, String scalarVar)
        {
            ObjectTerrainCutPlaneProperties objTerrainPlaneProperties = new ObjectTerrainCutPlaneProperties(projectProperties, this, name);
            objTerrainPlaneProperties.XVal = 0.0d;
            objTerrainPlaneProperties.YVal = 0.0d;
            objTerrainPlaneProperties.ZVal = zPos;
            objTerrainPlaneProperties.SetUserNotifier(GetUserNotifier());
            objTerrainPlaneProperties.ScalarVar = scalarVar;
            objTerrainPlaneProperties.VectorVar = "None";
            objTerrainPlaneProperties.TurbineNo = "";
            objTerrainPlaneProperties.IsVisible = true;

            // Add items
            DateTime now = System.DateTime.Now;
            int index = AddItem(objTerrainPlaneProperties, now);
            SetChangedDateTime(now);
            return index;
        }

        /// <summary>
        /// Same pattern as the other plane adders: attach the user notifier, add with one
        /// timestamp, then set the changed time to that timestamp and return the new index.
        /// </summary>
        public int AddTerrainCutPlane(ObjectTerrainCutPlaneProperties o)
        {
            o.SetUserNotifier(GetUserNotifier());
            // Add items
            DateTime now = System.DateTime.Now;
            int index = AddItem(o, now);
            SetChangedDateTime(now);
            return index;
        }

        public int AddCutPlane(ObjectCutPlaneProperties o)
        {
            o.SetUserNotifier(GetUserNotifier());
            // Add items
            DateTime now = System.DateTime.Now;
            int index = AddItem(o, now);
            SetChangedDateTime(now);
            return index;
        }

        public int AddIsoSurface(ObjectIsoSurfaceProperties o)
        {
            o.SetUserNotifier(GetUserNotifier());
            // Add items
            DateTime now = System.DateTime.Now;
            int index = AddItem(o, now);
            SetChangedDateTime(now);
            return index;
        }

        public int AddSweptArea(ObjectSweptAreaProperties o)
        {
            // Add items
            o.SetUserNotifier(GetUserNotifier());
            DateTime now = System.DateTime.Now;            
            int index = AddItem(o, now);
            SetChangedDateTime(now);
            return index;
        }

        /// <summary>
        /// The object name is the file name up to its first dot; for example, "north.site.wws"
        /// gives "north". Because empty parts are dropped, a name starting with a dot such as
        /// ".wws" gives "wws". Weather keeps the full path exactly as passed.
        /// </summary>
        public ObjectClimatologyProperties AddClimatology(String wwsFileName)
        {
            FileInfo fileInfo = new FileInfo(wwsFileName);
            ObjectClimatologyProperties objectClimatologyProperties = new ObjectClimatologyProperties(projectProperties, this, fileInfo.Name.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries)[0]) { Weather = wwsFileName};
            AddNewObject(objectClimatologyProperties);
            return objectClimatologyProperties;
        }

        /// <summary>
        /// Only WECS, Climatology and TransferredClimatology can be created this way; any other
        /// type throws ApplicationException.
        /// </summary>
        public void AddItem(ObjectType objectType)
        {
            ObjectProperties objectProperties;
            switch (objectType)
            {
                case ObjectType.WECS:
                    objectProperties = new ObjectWECSProperties(projectProperties, this, GetNewName("WECS"));
                    break;
                case ObjectType.Climatology:
                    objectProperties = new ObjectClimatologyProperties(projectProperties, this, GetNewName("Climatology"));
                    break;
                case ObjectType.TransferredClimatology:
                    objectProperties = new ObjectTransferredClimatologyProperties(projectProperties, this, GetNewName("TransferredClimatology"));
                    break;
                default:
                    throw new ApplicationException("Tried to add new object of type " + objectType + "; not implemented");
            }
            AddNewObject(objectProperties);
        }

        /// <summary>
        /// ObjectAdded fires before SetChangedDateTime, so handlers still see the previous changed
        /// time when they run.
        /// </summary>
        private void AddNewObject(ObjectProperties o)
        {
            o.SetUserNotifier(GetUserNotifier());
            DateTime now = System.DateTime.Now;
            this.AddItem(o, now);
            RaiseObjectAddedEvent(o);
            SetChangedDateTime(now);
        }

        void RaiseObjectAddedEvent(ObjectProperties o)
        {
            if (ObjectAdded != null)
            {
                ObjectAdded(this, new ObjectPropertiesChanged(o));
            }
        }

        /// <summary>
        /// Dispatches on the item's kind; an item that is neither kind is left in place.
        /// </summary>
        public override void RemoveItem(int index)
        {
            ModuleProperties item = GetItem(index);
            if (item is ObjectProperties) RemoveObjectPointItem(index);
            else if (item is ObjectPlaneProperties) RemoveObjectPlaneItem(index);
        }

        /// <summary>
        /// The item is fetched before base.RemoveItem so the removed instance can be passed to the
        /// event. Climatology validation runs last, after handlers have reacted to the removal.
        /// </summary>
        void RemoveObjectPointItem(int index)
        {
            ObjectProperties removedObject = (ObjectProperties)GetItem(index);
            base.RemoveItem(index);
            EventHandler<ObjectPropertiesChanged> handler = ObjectRemoved;
            if (handler != null)
            {
                handler(this, new ObjectPropertiesChanged(removedObject));
            }
            if (removedObject is ObjectClimatologyProperties || removedObject is ObjectTransferredClimatologyProperties)
            {
                removedObject.ValidateClimatologiesAndResultsModule();
            }
        }

        void RemoveObjectPlaneItem(int index)
        {
            ObjectPlaneProperties removedObject = (ObjectPlaneProperties)GetItem(index);
            base.RemoveItem(index);
            EventHandler<ObjectPlanePropertiesChanged> handler = ObjectPlaneRemoved;
            if (handler != null)
            {
                handler(this, new ObjectPlanePropertiesChanged(removedObject));
            }
        }

        public override bool HasChanges()
        {
            if (base.HasChanges()) return true;

            return false;
        }

        /// <summary> Returns an array of text identifiers of invalid states for this module. </summary>
        public override Enums.ModulePropertiesState[] GetModulePropertiesInvalidStates(string callingModule)
        {
            // Callers named WindResources or Energy need at least one active climatology, and
            // Energy also needs an active WECS. For example, an Energy call with neither yields
            // NoActiveClimatology then NoActiveWECS. When nothing is missing the method returns
            // null, not an empty array.
            ArrayList stateList = new ArrayList();

            if (!HasActiveClimatologyPoint())
            {
                if (callingModule.Equals(ModuleName.GetName(ModuleNameEnum.WindResources)) || callingModule.Equals(ModuleName.GetName(ModuleNameEnum.Energy)))
                {
                    stateList.Add(ModulePropertiesState.NoActiveClimatology);
                }
            }
            if (!HasActiveWecs())
            {
                if (callingModule.Equals(ModuleName.GetName(ModuleNameEnum.Energy)))
                {
                    stateList.Add(ModulePropertiesState.NoActiveWECS);
                }
            }

            if (stateList.Count > 0)
            {
                // ToArray with the runtime type of the first element produces a typed array, which
                // is why the cast to ModulePropertiesState[] succeeds.
                return (ModulePropertiesState[])stateList.ToArray(stateList[0].GetType());
            }
            else
            {
                return null;
            }
        }

        /// <summary> Returns true is there is an active climatology object </summary>
        public bool HasActiveClimatologyPoint()
        {
            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties objectProperties = GetItem(i);
                if (objectProperties is ObjectProperties)
                {
                    // Active means type Climatology, visible, and a non-empty Weather. Transferred
                    // climatologies do not count toward this check.
                    if (((ObjectProperties)objectProperties).Type == ObjectType.Climatology && ((ObjectClimatologyProperties)objectProperties).Visible && ((ObjectClimatologyProperties)objectProperties).Weather.Length > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary> Returns true is there is an active WECS object </summary>
        public bool HasActiveWecs()
        {
            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties objectProperties = GetItem(i);
                if (objectProperties is ObjectProperties)
                {
                    // A WECS counts as active only when it is visible and its power curve is
                    // non-empty after trimming.
                    if (((ObjectProperties)objectProperties).Type == ObjectType.WECS && ((ObjectProperties)objectProperties).Visible && ((ObjectWECSProperties)objectProperties).PowerCurve.Trim().Length > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        // Get the most common pws file among the WECS in this layout
        public bool GetDominantWecsPws(ref String pwsFilename)
        {
            // Counts each non-empty trimmed power curve across WECS objects, then keeps the
            // highest count. The comparison is strict, so a tie keeps the pair that the
            // enumeration reached first. For example, curves A, A, B give A with true. With no
            // curves the method returns false and leaves pwsFilename unchanged.
            Dictionary<String, int> pwsFileToOccurenceMap = new Dictionary<string, int>();

            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties o = GetItem(i);
                if (!(o is ObjectProperties)) continue;
                if (((ObjectProperties)o).Type != ObjectType.WECS) continue;
                String pws = ((ObjectWECSProperties)o).PowerCurve.Trim();
                if (!(pws.Length > 0)) continue;
                if (pwsFileToOccurenceMap.ContainsKey(pws))
                {
                    pwsFileToOccurenceMap[pws]++;
                }
                else
                {
                    pwsFileToOccurenceMap.Add(pws, 1);
                }
            }

            KeyValuePair<String, int> maxOccurence = new KeyValuePair<String, int>("", -1);
            foreach (var pair in pwsFileToOccurenceMap)
            {
                if (pair.Value > maxOccurence.Value)
                    maxOccurence = pair;
            }

            // The starting pair has count -1 and every real count is at least 1, so this test is
            // false only when the dictionary is empty.
            if (maxOccurence.Value > 0)
            {
                pwsFilename = maxOccurence.Key;
                return true;
            }

            return false;
        }

        // Returns a list of all Power operating curve files that are in use by the WECSes
        public List<String> GetWecsPws()
        {
            // Collects distinct non-empty trimmed power curves in the order each first appears.
            // Matching is exact string equality, so entries that differ only in case are kept
            // separately.
            List<String> pwsFiles = new List<string>();
            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties o = GetItem(i);
                if (!(o is ObjectProperties)) continue;
                if (((ObjectProperties)o).Type != ObjectType.WECS) continue;
                String pws = ((ObjectWECSProperties)o).PowerCurve.Trim();
                if (!(pws.Length > 0)) continue;
                if (!pwsFiles.Contains(pws))
                {
                    pwsFiles.Add(pws);
                }
            }
            return pwsFiles;
        }

        /// <summary>
        /// Noise visibilities are updated before listeners are notified, so they see the final
        /// state.
        /// </summary>
        public void PropertiesChangedProgramatically()
        {
            UpdateNoiseForAllObjects();
            NotifyPropertiesChangedProgramatically();
        }

        public void ObjectTypeChanged(ObjectPlaneProperties objectPlaneProperties, ObjectType newObjectType)
        {
        }

        /// <summary>
        /// Replaces the matching item at the same index with a converted instance that keeps the
        /// old Name. For a type not listed in the switch, the item stays as it is. The monitor
        /// receives the old instance, and the check for a missing monitor happens only after any
        /// replacement has already taken place.
        /// </summary>
        public void ObjectTypeChanged(ObjectProperties objectProperties, ObjectType newObjectType)
        {
            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties objectPropertiesFromMap = GetItem(i);
                if (objectPropertiesFromMap is ObjectProperties)
                {
                    if (objectPropertiesFromMap == objectProperties)
                    {
                        switch (newObjectType)
                        {
                            case ObjectType.Climatology:
                                SetItem(new ObjectClimatologyProperties(objectProperties, objectProperties.Name, this), i);
                                break;
                            case ObjectType.TransferredClimatology:
                                SetItem(new ObjectTransferredClimatologyProperties(objectProperties, objectProperties.Name, this), i);
                                break;
                            case ObjectType.Geometrical:
                                SetItem(new ObjectGeometricalProperties(objectProperties, objectProperties.Name, this), i);
                                break;
                            case ObjectType.WECS:
                                SetItem(new ObjectWECSProperties(objectProperties, objectProperties.Name, this), i);
                                break;
                        }
                        break;
                    }
                }
            }
            // notify external monitor
            if (GetModulePropertiesMonitor() == null) throw new ApplicationException("No handler for the changed object type event has been set");
            GetModulePropertiesMonitor().ObjectTypeChanged(objectProperties, newObjectType);
        }

        /// <summary>
        /// The two file checks only warn the user and never block the run. Only a bins or sectors
        /// mismatch that the user aborts makes this return false.
        /// </summary>
        public override bool AllowToRun()
        {
            // Check if tha 3d vtfs are open in GLView, and can't be altered by this application
            string objectsVtfPath = projectProperties.Folder + Path.DirectorySeparatorChar
                                    + projectProperties.Layout + Path.DirectorySeparatorChar
                                    + "report" + Path.DirectorySeparatorChar
                                    + "figs" + Path.DirectorySeparatorChar;
            CheckVtfFilesOpen(objectsVtfPath + "objects_3d_height_vis.vtf");
            CheckVtfFilesOpen(objectsVtfPath + "objects_3d_texture_vis.vtf");

            if (HaveClimatologiesError()) return false;

            return base.AllowToRun();
        }

        /// <summary>
        /// Gathers a (bins, sectors) pair from each visible climatology of either kind. More than
        /// one distinct pair counts as a mismatch; for example, (1.0, 12) and (1.0, 16) trigger the
        /// prompt. With zero or one climatology, or with all pairs equal, the method returns false.
        /// </summary>
        private bool HaveClimatologiesError()
        {
            List<Tuple<double, int>> climatologyBinsSectors = new List<Tuple<double, int>>();
            
            // get all climatologies and check that bins and sectors are equal, if not show a warning which cancels the run

            for (int i = 0; i < Count; i++)
            {
                if (GetItem(i) is ObjectClimatologyProperties)
                {
                    ObjectClimatologyProperties climatology = GetItem(i) as ObjectClimatologyProperties;

                    if (climatology.Visible)
                    {
                        climatologyBinsSectors.Add(Tuple.Create(climatology.NumberofBins, climatology.NumberofSectors));
                    }
                }
                if (GetItem(i) is ObjectTransferredClimatologyProperties)
                {
                    ObjectTransferredClimatologyProperties climatology = GetItem(i) as ObjectTransferredClimatologyProperties;

                    if (climatology.Visible)
                    {
                        climatologyBinsSectors.Add(Tuple.Create(climatology.NumberofBins, climatology.NumberofSectors));
                    }
                }
            }
            
            if (climatologyBinsSectors.Distinct().Count() > 1)
            {
                var result = MessageBox.Show((string)Resource.Get()["ClimatologyDifferentBinsOrSectorsWarning"], "Warning", MessageBoxButtons.AbortRetryIgnore);

                switch (result)
                {
                    case DialogResult.Abort:
                        // user pressed cancel, don't run 
                        return true;
                    case DialogResult.Retry:
                        // check if values have been aligned and try to run
                        return HaveClimatologiesError();
                    case DialogResult.Ignore:
                        // user pressed Ignore, just run
                        return false;
                }
            }

            return false;
        }

        /// <summary>
        /// Opening the file with FileShare.None succeeds only when no other handle is open on it,
        /// so any failure other than FileNotFoundException is taken to mean the file is in use.
        /// FileNotFoundException covers a file deleted between the existence check and the open.
        /// The stream is closed in finally because the open is only a probe.
        /// </summary>
        void CheckVtfFilesOpen(string fileName)
        {
            FileStream fs = null;
            if (!System.IO.File.Exists(fileName)) return;
            try
            {
                fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
            }
            catch (FileNotFoundException)
            {
                // No problem as long as the file doens't exist.
            }
            catch (Exception)
            {
                ShowUserMessage("Warning", "Another process (probaby GLView) has opened the 3D visualization file \n   '" + fileName + "'\n.The file will not be updated unless it is closed before you click 'OK'!\n");
            }
            finally
            {
                if (fs != null) fs.Close();
                fs = null;
            }
        }

        /// <summary>
        /// Re-reads values from the weather file of each climatology of either kind, then notifies
        /// listeners once for the whole batch.
        /// </summary>
        public void ClimatologyFileChanged()
        {
            for (int i = 0; i < GetCount(); i++)
            {
                if (GetItem(i) is ObjectClimatologyProperties)
                {
                    ((ObjectClimatologyProperties)GetItem(i)).SetValuesFromWwsFileIfChanged();
                }
                if (GetItem(i) is ObjectTransferredClimatologyProperties)
                {
                    ((ObjectTransferredClimatologyProperties)GetItem(i)).SetValuesFromWWSFileIfChanged();
                }
            }
            NotifyPropertiesChangedProgramatically();
        }

        /// <summary>
        /// Lists visible climatologies of either kind that have a non-empty Weather, appending
        /// ".tws" or ".wws" according to IsTwsFile. For example, Weather "site1" with IsTwsFile
        /// false gives "site1.wws". The method returns null, not an empty array, when none qualify.
        /// </summary>
        public String[] GetActiveClimatologyFileNames()
        {
            ArrayList wwsArray = new ArrayList();
            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties objectProperties = GetItem(i);
                if (objectProperties is ObjectProperties)
                {
                    if (((ObjectProperties)objectProperties).Type == ObjectType.Climatology)
                    {
                        if (((ObjectClimatologyProperties)objectProperties).Visible && ((ObjectClimatologyProperties)objectProperties).Weather.Trim().Length > 0)
                        {
                            if (((ObjectClimatologyProperties)objectProperties).IsTwsFile)
                            {
                                wwsArray.Add(((ObjectClimatologyProperties)objectProperties).Weather + ".tws");
                            }
                            else
                                wwsArray.Add(((ObjectClimatologyProperties)objectProperties).Weather + ".wws");
                        }
                    }
                    if (((ObjectProperties)objectProperties).Type == ObjectType.TransferredClimatology)
                    {
                        if (((ObjectTransferredClimatologyProperties)objectProperties).Visible && ((ObjectTransferredClimatologyProperties)objectProperties).Weather.Trim().Length > 0)
                        {
                            if (((ObjectTransferredClimatologyProperties)objectProperties).IsTwsFile)
                            {
                                wwsArray.Add(((ObjectTransferredClimatologyProperties)objectProperties).Weather + ".tws");
                            }
                            else
                                wwsArray.Add(((ObjectTransferredClimatologyProperties)objectProperties).Weather + ".wws");
                        }
                    }
                }
            }
            if (wwsArray.Count == 0) return null;
            String[] wwsList = new String[wwsArray.Count];
            for (int i = 0; i < wwsList.GetLength(0); i++) wwsList[i] = (String)wwsArray[i];
            return wwsList;
        }

        protected override void UpdateDataSet(LayoutParameters layoutParameters)
        {
            if (null == layoutParameters)
            {
                throw new ArgumentNullException("layoutParameters", "Project parameters dataset may not be null!");
            }

            // Coordinate validation runs before anything is cleared, so a validation error throws
            // while the dataset still holds its previous rows.
            VerifyObjectCoordinates();

            layoutParameters.Objects[0].HashCodeLastRun = GetHashCodeLastRun();
            layoutParameters.Objects[0].LastChanged = GetChangedDateTime();
            // Both tables are emptied and rebuilt from the collection, so rows for items removed
            // since the last save disappear. Each item appends its own rows through SavingDataSet.
            layoutParameters.ObjectPoint.Clear();
            layoutParameters.ObjectPlane.Clear();
            for (int i = 0; i < GetCount(); i++)
            {
                GetItem(i).SavingDataSet(layoutParameters);
            }

            SaveNoiseData(layoutParameters);
        }


        /// <summary>
        /// Replaces the noise table with one row linked to Objects[0]. The argument order follows
        /// AddNoiseRow's parameters and differs from the order in which the fields are declared, so
        /// it must be kept in step with that signature.
        /// </summary>
        private void SaveNoiseData(LayoutParameters layoutParameters)
        {
            layoutParameters.Noise.Clear();
            layoutParameters.Noise.AddNoiseRow(layoutParameters.Objects[0],
                                                enableNoise.ToString(),
                                                temperature,
                                                relativeHumidity,
                                                attenuationCoefficient,
                                                noiseHeight,
                                                backgroundNoise,
                                                noiseWindSpeed,
                                                noiseWindDirection,
                                                noiseWindSpeedHeight,
                                                SystemFrameworks.Enums.CoordinateSystemDefinition.GetCoordinateSystem(noiseCoord),
                                                noiseXPos,
                                                noiseYPos);
        }

        /// <summary>
        /// Checks every point object before failing and gathers all messages, separated by blank
        /// lines, into one ApplicationException. Climatology errors carry an extra hint about the
        /// wws file.
        /// </summary>
        public void VerifyObjectCoordinates()
        {
            String error = "";
            for (int i = 0; i < GetCount(); i++)
            {
                ModuleProperties moduleProperties = GetItem(i);
                // Only check objects, no planes as these do not have a height concept
                if (moduleProperties is ObjectProperties)
                {
                    try
                    {
                        ((ObjectProperties)moduleProperties).ValidateCoordinateSystem();
                    }
                    catch (Exception e)
                    {
                        String errorAdd = "Error in object coordinates: " + e.Message + ".";
                        if (((ObjectProperties)moduleProperties).Type == ObjectType.Climatology)
                            errorAdd += " You should alter the wws file so that coordinates are given in the local coordinate system!";
                        error = error + errorAdd + "\n\n";
                    }
                }
            }
            if (error.Length > 0) throw new ApplicationException(error);
        }

        /// <summary>
        /// The saved time is set only after UpdateDataSet returns, so a validation or coordinate
        /// exception leaves the previous saved time in place.
        /// </summary>
        public override void SavingDataSet(LayoutParameters layoutParameters)
        {
            CheckValidity(true);
            UpdateDataSet(layoutParameters);
            this.SetSavedDateTime(System.DateTime.Now);
        }
    }
}
