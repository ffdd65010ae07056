/*
 * Tests the objects module of a sample project. It covers loading ObjectPoint and ObjectPlane rows
 * from the layout file into typed property objects; adding, copying, replacing and removing
 * objects with their events; editing through property descriptors as a property grid does;
 * switching coordinate systems; shared noise settings; run checks; and saving. Each test builds a
 * SampleProject, may inject rows with AddRows before Open, and then works on
 * Project.ObjectsProperties. Messages the code reports collect in sample.Messages, and message box
 * texts in MessageBoxes. The sample starts with two points, the climatology Mast and the turbine
 * T1; the helpers at the end write the row XML, climatology files and dtm.log the code reads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using SystemFrameworks.DataObject;
using SystemFrameworks.DataSet;
using SystemFrameworks.Enums;
using SystemFrameworks.Interfaces;
using SystemFrameworks.Utils;
using Xunit;
using Coord = SystemFrameworks.Enums.CoordinateSystemDefinition.CoordinateSystem;

namespace SystemFrameworks.Tests
{
    /// <summary> The objects (layout) module of the sample project, as the caller joins it. </summary>
    public class ObjectsTests
    {
        [Fact]
        public void LoadingMakesEachRowItsClassAndDropsObjectsOutsideTheTerrain()
        {
            var sample = new SampleProject();
            // Row type numbers map to classes in the order asserted below: 8 becomes a transferred
            // climatology, 9 a mid point, 3 a geometrical object and 4 a turbine. Plane types 10
            // to 13 become a terrain cut plane, cut plane, iso-surface and swept area. Far (global
            // x 600000) and FarLocal (local x 6000) both lie outside the terrain, which is 5000
            // wide.
            AddRows(sample, Point(8, "TC", 3, 503000, 6003000, 50, "Mast") + Point(9, "MP", 3, 503500, 6003500, 60, "Mast")
                + Point(3, "Box", 1, 100, 100, 10, "") + Point(4, "Far", 3, 600000, 6003000, 0, "dummy_2000")
                + Point(4, "FarLocal", 1, 6000, 100, 0, "dummy_2000") + Plane(10, "P10") + Plane(11, "P11") + Plane(12, "P12") + Plane(13, "P13"));
            // The message queue is shared, so older messages are drained first; the warning popped
            // after opening is then the one this load raised.
            while (UserInfoQueue.Count > 0)
                UserInfoQueue.PopMessage();
            using (sample.Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                // Points come first, in row order after the sample's two, followed by the planes;
                // the two objects outside the terrain are missing.
                Assert.Equal(new[] { typeof(ObjectClimatologyProperties), typeof(ObjectWECSProperties), typeof(ObjectTransferredClimatologyProperties),
                    typeof(ObjectMidPointProperties), typeof(ObjectGeometricalProperties), typeof(ObjectTerrainCutPlaneProperties),
                    typeof(ObjectCutPlaneProperties), typeof(ObjectIsoSurfaceProperties), typeof(ObjectSweptAreaProperties) },
                    Items(objects).Select(item => item.GetType()));
                Assert.Equal(new[] { "Mast", "T1", "TC", "MP", "Box" }, Items(objects).OfType<ObjectProperties>().Select(o => o.Name));
                // The dropped rows are removed from the caller's layout parameters too: of the
                // seven points written (the sample's two plus five added), five remain.
                Assert.Equal(5, sample.Caller.LayoutParameters.ObjectPoint.Count);
                UserInfo warning = UserInfoQueue.PopMessage();
                Assert.Equal(UserInfoLevel.Warning, warning.Level);
                // The warning lists each dropped name on its own line after a blank line.
                Assert.EndsWith(": \n\n - Far\n - FarLocal\n", warning.Message);

                var mast = (ObjectClimatologyProperties)objects.GetItem(0);
                // These are the sample Mast's own values, and they survive the extra rows being
                // loaded alongside.
                Assert.Equal((501000.0, 80.0, 12, 30.0), (mast.XPos, mast.ZPos, mast.NumberofSectors, mast.NumberofBins));
                // Noise settings are exposed on a climatology object as well, with the noise point
                // in global coordinates; the noise-settings test below shows they are shared by
                // all objects.
                Assert.Equal((0.0, 0.0, 8.0, 270.0, 4.0, 10, 502500.0, Coord.Global), (mast.BackgroundNoise, mast.AttenuationCoefficient,
                    mast.NoiseWindSpeed, mast.NoiseWindDirection, mast.NoiseHeight, mast.NoiseWindSpeedHeight, mast.NoiseXPos, mast.NoiseCoordinateSystem));
            }
        }

        [Fact]
        public void OldRowsWithoutHubHeightOrWithAMissingVisualisationStillLoad()
        {
            var sample = new SampleProject();
            // One row loses its HubHeight element, and the other names a visualisation, "gone",
            // for which no file exists.
            AddRows(sample, Point(8, "TC", 3, 503000, 6003000, 0, "Mast").Replace("<HubHeight>80</HubHeight>", "")
                + Point(9, "MP", 3, 503500, 6003500, 60, "Mast").Replace("climatology_80", "gone"));
            using (sample.Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                // Without a hub height, the transferred climatology takes
                // ObjectProperties.DEFAULTHUBHEIGHT as its height, even though its row's Zpos is
                // 0.
                Assert.Equal((double)ObjectProperties.DEFAULTHUBHEIGHT, ((ObjectTransferredClimatologyProperties)objects.GetItem(2)).ZPos);
                // The missing visualisation name is kept as written rather than refused.
                Assert.Equal(("MP", "gone"), (((ObjectProperties)objects.GetItem(3)).Name, ((ObjectProperties)objects.GetItem(3)).Visualisation));
            }
        }

        [Fact]
        public void ExportingTheOwsInfoKeepsTheUsersCulture()
        {
            using (var sample = new SampleProject().Open())
            {
                // The body runs under de-DE, whose decimal separator is a comma.
                Grid.UnderCulture("de-DE", () =>
                {
                    ((ObjectProperties)sample.Project.ObjectsProperties.GetItem(1)).GetExportOwsInfo(sample.Caller.LayoutParameters);
                    // The export leaves the thread's culture as it was.
                    Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
                    // The exported file still writes the x position as 502000.0 with a point,
                    // despite the German culture.
                    Assert.Contains(" 502000.0 ", File.ReadAllText(sample.File("Layout1", "object", "ExportOwsInfo.txt")));
                });
            }
        }

        [Fact]
        public void ImportingTheExportedOwsFileAddsTheObjectsInsideTheTerrain()
        {
            using (var sample = new SampleProject().Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                var t1 = (ObjectWECSProperties)objects.GetItem(1);
                // Rotation speed and facing direction are changed so the import can be seen to
                // carry them over.
                t1.RotationSpeed = 12;
                t1.FacingWindDirection = 200;
                // AddItem with a name adds a copy of that object, Turbine1, which is then moved
                // outside the terrain before the layout is saved.
                objects.AddItem("T1");
                ((ObjectProperties)objects.GetItem(2)).XPos = 600000;
                sample.Caller.Save();
                var replacements = new Replacements();
                // The monitor records each replacement as an old/new pair.
                objects.ModulePropertiesReplacementMonitor = replacements;

                // Of the exported objects, only the two inside the terrain are added. They keep
                // the names Mast and T1 even though objects with those names already exist.
                Assert.Equal(2, objects.AddObjects(sample.File("Layout1", "object", "ExportOwsInfo.txt")));
                Assert.Equal(new[] { "Mast", "T1", "Turbine1", "Mast", "T1" }, Items(objects).Select(o => ((ObjectProperties)o).Name));
                var imported = (ObjectWECSProperties)objects.GetItem(4);
                // The imported turbine carries T1's position, sizes, power curve and the changed
                // rotation speed and facing direction.
                Assert.Equal((502000.0, 80.0, 80.0, "dummy_2000", 12, 200),
                    (imported.XPos, imported.HubHeight, imported.RotorDiameter, imported.PowerCurve, imported.RotationSpeed, imported.FacingWindDirection));
                // The import reports one replacement, with the module as both the old and the new
                // value.
                Assert.Equal(new ModuleProperties[] { objects, objects }, replacements.Seen);
            }
        }

        [Fact]
        public void NewObjectsGetUniqueNamesAndTheirFilesAreCopiedIntoTheLayout()
        {
            using (var sample = new SampleProject().Open())
            {
                // The files new objects refer to are deleted from the layout's object folder
                // first. The assert below then shows that adding objects puts them back.
                string[] files = { "dummy_2000.pws", "turbine_80.in", "climatology_80.in" };
                foreach (string file in files)
                    File.Delete(sample.File("Layout1", "object", file));
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                var added = new List<ObjectProperties>();
                objects.ObjectAdded += (s, e) => added.Add(e.ObjectProperties);

                // Adding by type creates an object with default settings for that type.
                foreach (ObjectType type in new[] { ObjectType.WECS, ObjectType.WECS, ObjectType.Climatology, ObjectType.TransferredClimatology, ObjectType.TransferredClimatology })
                    objects.AddItem(type);

                // Names are the type's prefix plus a counter that starts at 1 for each type
                // separately.
                Assert.Equal(new[] { "Turbine1", "Turbine2", "Climatology1", "Transferred_climatology1", "Transferred_climatology2" }, added.Select(o => o.Name));
                // New objects are appended after the sample's two, in the order added, and each
                // raises ObjectAdded once.
                Assert.Equal(added, Items(objects).Skip(2));
                // A new turbine gets dummy_2000 as its power curve and turbine_80 as its
                // visualisation.
                Assert.Equal(("dummy_2000", "turbine_80"), (((ObjectWECSProperties)added[0]).PowerCurve, added[0].Visualisation));
                Assert.All(files, file => Assert.True(File.Exists(sample.File("Layout1", "object", file)), file));
                // Adding a geometrical object by type throws ApplicationException.
                Assert.Throws<ApplicationException>(() => objects.AddItem(ObjectType.Geometrical));
            }
        }

        [Fact]
        public void ObjectsAreCopiedClimatologiesAndPlanesAddedAndRemovedWithTheirEvents()
        {
            using (var sample = new SampleProject().Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                var added = new List<ObjectProperties>();
                var removed = new List<object>();
                objects.ObjectAdded += (s, e) => added.Add(e.ObjectProperties);
                objects.ObjectRemoved += (s, e) => removed.Add(e.ObjectProperties);
                // Removed points raise ObjectRemoved and removed planes raise ObjectPlaneRemoved.
                // Both handlers fill one list so the order of removals can be checked.
                objects.ObjectPlaneRemoved += (s, e) => removed.Add(e.ObjectProperties);
                Wws(sample.File("Hill.wws"), 503000, 6003000, 50, 16, 25);

                objects.AddItem("T1");
                // AddClimatology copies the file into the project's climatology folder and takes
                // the name, position, height, sectors and bins from it.
                ObjectClimatologyProperties hill = objects.AddClimatology(sample.File("Hill.wws"));
                // The terrain cut plane gets height 10 and the scalar variable Speed.
                objects.AddTerrainCutPlane("Ground", 10, "Speed");
                objects.AddCutPlane(new ObjectCutPlaneProperties(objects, "Cut"));
                objects.AddIsoSurface(new ObjectIsoSurfaceProperties(objects, "Iso"));
                objects.AddSweptArea(new ObjectSweptAreaProperties(objects, "Swept"));

                // The copy of T1 keeps its position, rotor diameter and power curve under a new
                // name.
                var copy = (ObjectWECSProperties)added[0];
                Assert.Equal(("Turbine1", 502000.0, 80.0, "dummy_2000"), (copy.Name, copy.XPos, copy.RotorDiameter, copy.PowerCurve));
                // Adding a climatology also raises ObjectAdded, with the very object it returns.
                Assert.Same(hill, added[1]);
                Assert.True(File.Exists(sample.File("climatology", "Hill.wws")));
                Assert.Equal(("Hill", 503000.0, 6003000.0, 50.0, 16, 25.0), (hill.Name, hill.XPos, hill.YPos, hill.ZPos, hill.NumberofSectors, hill.NumberofBins));
                // Four points (Mast, T1, Turbine1, Hill) and four planes.
                Assert.Equal((4, 4), (objects.GetObjectPointsCount(), objects.GetObjectPlanesCount()));

                // Points come first (indexes 0 to 3), then the planes in the order added, so index
                // 7 is the swept area.
                ModuleProperties swept = objects.GetItem(7);
                objects.RemoveItem(objects.IndexOf(hill));
                // Once Hill is removed, the items after it shift down by one, so index 6 is now
                // the swept area.
                objects.RemoveItem(6);
                // The events arrive in removal order, each carrying the removed object.
                Assert.Equal(new object[] { hill, swept }, removed);
                Assert.Equal(new[] { "Mast", "T1", "Turbine1", "Ground", "Cut", "Iso" },
                    Items(objects).Select(o => o is ObjectProperties p ? p.Name : ((ObjectPlaneProperties)o).Name));
            }
        }

        [Fact]
        public void ChoosingAClimatologyFileMovesTransferredAndMidPointsToItsPosition()
        {
            var sample = new SampleProject();
            // Both added rows sit at height 10, so the move to the file's height of 70 can be
            // seen.
            AddRows(sample, Point(8, "TC", 3, 503000, 6003000, 10, "Mast") + Point(9, "MP", 3, 503500, 6003500, 10, "Mast"));
            using (sample.Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                var transferred = (ObjectTransferredClimatologyProperties)objects.GetItem(2);
                var midPoint = (ObjectMidPointProperties)objects.GetItem(3);
                Wws(sample.File("Hill.wws"), 502000, 6002000, 70, 16, 25);
                // The transferred climatology is given the file outside the project, and the mid
                // point the path under the project's climatology folder.
                Grid.Set(transferred, "Weather", sample.File("Hill.wws"));
                Grid.Set(midPoint, "Weather", sample.File("climatology", "Hill.wws"));
                // Both objects take position and height from the file, not just its name.
                Assert.Equal((502000.0, 6002000.0, 70.0), (transferred.XPos, transferred.YPos, transferred.ZPos));
                Assert.Equal((502000.0, 6002000.0, 70.0), (midPoint.XPos, midPoint.YPos, midPoint.ZPos));
            }
        }

        [Fact]
        public void ANewPlaneTellsTheModuleOfItsChangesBeforeItIsAdded()
        {
            using (var sample = new SampleProject().Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                var cut = new ObjectCutPlaneProperties(objects, "Cut");
                DateTime before = objects.GetChangedDateTime();
                // A plane not yet added to the module still updates the module's change time when
                // moved, because it is built with the module.
                cut.MoveObject(100, 200);
                Assert.True(objects.GetChangedDateTime() > before);
            }
        }

        [Fact]
        public void ChangingTheTypeReplacesTheObjectInPlace()
        {
            using (var sample = new SampleProject().Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                ((ObjectProperties)objects.GetItem(1)).Type = ObjectType.Geometrical;
                var box = Assert.IsType<ObjectGeometricalProperties>(objects.GetItem(1));
                Assert.Equal(("T1", 502000.0, "box_scale"), (box.Name, box.XPos, box.Visualisation));

                // Turning it back into a turbine gives it the power curve and visualisation that a
                // new turbine gets.
                box.Type = ObjectType.WECS;
                var turbine = Assert.IsType<ObjectWECSProperties>(objects.GetItem(1));
                Assert.Equal(("T1", "dummy_2000", "turbine_80"), (turbine.Name, turbine.PowerCurve, turbine.Visualisation));

                turbine.Type = ObjectType.Climatology;
                Assert.Equal("T1", Assert.IsType<ObjectClimatologyProperties>(objects.GetItem(1)).Name);
                // Each replacement leaves the count at two.
                Assert.Equal(2, objects.GetCount());
            }
        }

        [Fact]
        public void ObjectsAreEditedAsThePropertyGridDoes()
        {
            using (var sample = new SampleProject().Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                var t1 = (ObjectWECSProperties)objects.GetItem(1);
                // The power curve file is deleted so the later check shows that choosing it puts
                // it back in the object folder.
                File.Delete(sample.File("Layout1", "object", "dummy_2000.pws"));
                // Values are passed as strings, the way a property grid passes them. The name is
                // trimmed, and the inner space and dot become underscores, giving T_1_b.
                Grid.Set(t1, "Name", " T 1.b ");
                Grid.Set(t1, "Visible", "False");
                Grid.Set(t1, "Visualisation", "box_scale");
                Grid.Set(t1, "XPos", "503000");
                Grid.Set(t1, "YPos", "6004000");
                // The power curve is given with its .pws extension and stored without it.
                Grid.Set(t1, "PowerCurve", "dummy_2000.pws");
                Grid.Set(t1, "HubHeight", "100");
                Grid.Set(t1, "RotorDiameter", "90");
                Grid.Set(t1, "RotationSpeed", "14");
                Grid.Set(t1, "FacingWindDirection", "90");
                Assert.Equal(("T_1_b", false, "box_scale", 503000.0, 6004000.0, "dummy_2000", 100.0, 90.0, 14, 90),
                    (t1.Name, t1.Visible, t1.Visualisation, t1.XPos, t1.YPos, t1.PowerCurve, t1.HubHeight, t1.RotorDiameter, t1.RotationSpeed, t1.FacingWindDirection));
                // Choosing box_scale as the visualisation makes its .in file present in the object
                // folder.
                Assert.True(File.Exists(sample.File("Layout1", "object", "box_scale.in")));
                Assert.True(File.Exists(sample.File("Layout1", "object", "dummy_2000.pws")));
                // MoveObject sets both coordinates directly.
                t1.MoveObject(502100, 6002200);
                Assert.Equal((502100.0, 6002200.0), (t1.XPos, t1.YPos));

                var mast = (ObjectClimatologyProperties)objects.GetItem(0);
                Tws(sample.File("Hill.tws"), 503000, 6003000, 50);
                // Choosing a .tws file as the weather marks the object as TWS, renames it after
                // the file and copies the file into the climatology folder; position and height
                // come from the file.
                Grid.Set(mast, "Weather", sample.File("Hill.tws"));
                // Sectors and bins change here because the weather is now a TWS file; the refusal
                // test shows a sector change on the Mast's wws file being ignored.
                Grid.Set(mast, "NumberofSectors", "16");
                Grid.Set(mast, "NumberofBins", "20");
                Assert.Equal(("Hill", true, 503000.0, 50.0, 16, 20.0), (mast.Name, mast.IsTwsFile, mast.XPos, mast.ZPos, mast.NumberofSectors, mast.NumberofBins));
                Assert.True(File.Exists(sample.File("climatology", "Hill.tws")));
                // None of these edits raises an error or warning message.
                Assert.DoesNotContain(sample.Messages, m => m.StartsWith("Error") || m.StartsWith("Warning"));
            }
        }

        [Fact]
        public void RefusedEditsKeepTheOldValueAndSayWhy()
        {
            using (var sample = new SampleProject().Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                var t1 = (ObjectWECSProperties)objects.GetItem(1);
                var mast = (ObjectClimatologyProperties)objects.GetItem(0);
                // Each refused value keeps the old one and adds one Error message, in the order
                // listed below. A name that is a number is refused.
                Grid.Set(t1, "Name", "12");
                Grid.Set(t1, "HubHeight", "0");
                Grid.Set(t1, "RotorDiameter", "-1");
                Grid.Set(t1, "RotationSpeed", "0");
                Grid.Set(t1, "PowerCurve", "missing");
                // Changing the sectors of a climatology without a TWS file is ignored without any
                // message.
                Grid.Set(mast, "NumberofSectors", "16");
                // A position outside the terrain is kept, but it raises a warning that names the
                // terrain range 500000 to 505000.
                Grid.Set(t1, "XPos", "600000");
                Assert.Equal(("T1", 80.0, 80.0, 10, "dummy_2000", 12), (t1.Name, t1.HubHeight, t1.RotorDiameter, t1.RotationSpeed, t1.PowerCurve, mast.NumberofSectors));
                Assert.Equal(600000, t1.XPos);
                Assert.Equal(new[] { "Error: Invalid name: Name can not be a number", "Error: The hub height must be more than 0.",
                    "Error: The rotor diameter must be more than 0.", "Error: The rotation speed must be more than 0.",
                    "Error: File missing.pws not found. You must specify a valid file name.",
                    "Warning: Please note that this positions the object outside of the terrain (500000 to 505000)" }, sample.Messages);

                Tws(sample.File("Hill.tws"), 503000, 6003000, 50);
                Grid.Set(mast, "Weather", sample.File("Hill.tws"));
                sample.Messages.Clear();
                // With a TWS file, 40 sectors and 60 bins are out of range; each is refused with
                // its own "The number of" error, and 12 and 30 remain.
                Grid.Set(mast, "NumberofSectors", "40");
                Grid.Set(mast, "NumberofBins", "60");
                Assert.Equal((12, 30.0), (mast.NumberofSectors, mast.NumberofBins));
                Assert.Equal(2, sample.Messages.Count(m => m.StartsWith("Error: The number of")));
            }
        }

        [Fact]
        public void ObjectsAndTheNoisePointSwitchBetweenLocalAndGlobalCoordinates()
        {
            using (var sample = new SampleProject().Open())
            {
                var t1 = (ObjectWECSProperties)sample.Project.ObjectsProperties.GetItem(1);
                // Switching to local subtracts the terrain origin 500000, 6000000. T1 at 502000
                // becomes 2000, and the noise point at 502500 becomes 2500.
                Grid.Set(t1, "CoordinateSystem", "Local");
                Grid.Set(t1, "NoiseCoordinateSystem", "Local");
                Assert.Equal((Coord.Local, 2000.0, 2000.0, Coord.Local, 2500.0, 2500.0),
                    (t1.CoordinateSystem, t1.XPos, t1.YPos, t1.NoiseCoordinateSystem, t1.NoiseXPos, t1.NoiseYPos));

                // The object takes the terrain origin from dtm.log of the active project, the noise
                // point always from the terrain module.
                File.WriteAllText(sample.File("dtm", "dtm.log"), DtmLog(499000, 5999000));
                // The proxy is needed only for the switch back, and it is cleared in finally so
                // later tests do not find it set.
                ProjectAdministratorProxy.CurrentProjectAdministrator = new Administrator(sample.Project);
                try
                {
                    // The object uses the dtm.log origin 499000, so it goes to 2000 + 499000 =
                    // 501000. The noise point uses the terrain module's origin 500000 and returns
                    // to 502500.
                    Grid.Set(t1, "CoordinateSystem", "Global");
                    Grid.Set(t1, "NoiseCoordinateSystem", "Global");
                }
                finally
                {
                    ProjectAdministratorProxy.CurrentProjectAdministrator = null;
                }
                Assert.Equal((Coord.Global, 501000.0, 6001000.0, Coord.Global, 502500.0, 6002500.0),
                    (t1.CoordinateSystem, t1.XPos, t1.YPos, t1.NoiseCoordinateSystem, t1.NoiseXPos, t1.NoiseYPos));
            }
        }

        [Fact]
        public void GlobalCoordinatesAreRefusedOnALocalTerrain()
        {
            var sample = new SampleProject();
            string grid = sample.File("dtm", "grid.gws");
            // The terrain grid file is rewritten to local coordinates before the project is
            // opened.
            File.WriteAllText(grid, File.ReadAllText(grid).Replace("coord              : 3", "coord              : 1"));
            using (sample.Open())
            {
                var mast = (ObjectClimatologyProperties)sample.Project.ObjectsProperties.GetItem(0);
                // On a local terrain the Mast loads with no weather file, in local coordinates, at
                // x 0.
                Assert.Equal(("", Coord.Local, 0.0), (mast.Weather, mast.CoordinateSystem, mast.XPos));
                string refusal = "Object T1: Terrain coordinates are given in local coordinate system";
                // Saving fails because T1 is still in global coordinates, with the message naming
                // the object.
                Assert.StartsWith("Error in object coordinates: " + refusal, Assert.Throws<ApplicationException>(() => sample.Caller.Save()).Message);

                var t1 = (ObjectWECSProperties)sample.Project.ObjectsProperties.GetItem(1);
                Grid.Set(t1, "CoordinateSystem", "Local");
                Grid.Set(t1, "NoiseCoordinateSystem", "Local");
                sample.Messages.Clear();
                // Switching back to global is refused for both the object and the noise point with
                // the same message each time, and both stay local.
                Grid.Set(t1, "CoordinateSystem", "Global");
                Grid.Set(t1, "NoiseCoordinateSystem", "Global");
                Assert.Equal((Coord.Local, 2000.0, Coord.Local, 2500.0), (t1.CoordinateSystem, t1.XPos, t1.NoiseCoordinateSystem, t1.NoiseXPos));
                Assert.Equal(2, sample.Messages.Count(m => m.StartsWith("Error: " + refusal)));
            }
        }

        [Fact]
        public void NoiseSettingsAreSharedByAllObjects()
        {
            using (var sample = new SampleProject().Open())
            {
                var mast = (ObjectClimatologyProperties)sample.Project.ObjectsProperties.GetItem(0);
                var t1 = (ObjectWECSProperties)sample.Project.ObjectsProperties.GetItem(1);
                // The noise properties are hidden while noise is off.
                Assert.DoesNotContain("BackgroundNoise", Browsable(mast));
                // Enabling noise on T1 makes the noise properties browsable on every object.
                Grid.Set(t1, "EnableNoise", "Based on broadband");
                Grid.Set(t1, "BackgroundNoise", "35");
                Grid.Set(t1, "RelativeHumidity", "80");
                Grid.Set(t1, "AttenuationCoefficient", "0.01");
                Grid.Set(t1, "NoiseWindSpeed", "9");
                Grid.Set(t1, "NoiseWindDirection", "90");
                Grid.Set(t1, "NoiseWindSpeedHeight", "20");
                Grid.Set(t1, "NoiseHeight", "5");
                Grid.Set(t1, "NoiseXPos", "503000");
                Grid.Set(t1, "NoiseYPos", "6003000");
                // Settings made through T1 read back from Mast, so they are held once for all
                // objects.
                Assert.Equal((NoiseCalculationEnum.BasedOnBroadband, 35.0, 80.0, 0.01, 9.0, 90.0, 20, 5.0, 503000.0, 6003000.0),
                    (mast.EnableNoise, mast.BackgroundNoise, mast.RelativeHumidity, mast.AttenuationCoefficient, mast.NoiseWindSpeed,
                    mast.NoiseWindDirection, mast.NoiseWindSpeedHeight, mast.NoiseHeight, mast.NoiseXPos, mast.NoiseYPos));
                Assert.Contains("BackgroundNoise", Browsable(mast));
                Assert.Contains("AttenuationCoefficient", Browsable(mast));
                Assert.Empty(sample.Messages);
            }
        }

        [Fact]
        public void NoiseValuesOutOfRangeAreRefused()
        {
            using (var sample = new SampleProject().Open())
            {
                var t1 = (ObjectWECSProperties)sample.Project.ObjectsProperties.GetItem(1);
                // Each value falls outside the range its property accepts.
                var refused = new[] { ("RelativeHumidity", "100.5"), ("NoiseWindDirection", "360"), ("AttenuationCoefficient", "-0.1"),
                    ("NoiseWindSpeed", "-1"), ("NoiseWindSpeedHeight", "-1"), ("NoiseHeight", "0.5"), ("BackgroundNoise", "-1") };
                foreach (var (name, value) in refused)
                {
                    PropertyDescriptor property = TypeDescriptor.GetProperties(t1)[name];
                    // The value is read through the same descriptor before and after, so any
                    // property type can be compared.
                    object before = property.GetValue(t1);
                    Grid.Set(t1, name, value);
                    // A refused value leaves the property unchanged.
                    Assert.Equal(before, property.GetValue(t1));
                }
                // Each refusal adds exactly one Warning message.
                Assert.Equal(refused.Length, sample.Messages.Count(m => m.StartsWith("Warning: ")));
            }
        }

        [Fact]
        public void AllowToRunWantsEqualClimatologiesAndTransferredOnesInsideTheWindDatabase()
        {
            var sample = new SampleProject();
            AddRows(sample, Point(8, "TC", 3, 503000, 6003000, 10, "Mast") + Point(9, "MP", 3, 503500, 6003500, 10, "Mast"));
            using (sample.Open())
            using (var boxes = new MessageBoxes())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                // Without dtm.log, the transferred climatology and the mid point each fail with
                // one error.
                Assert.False(objects.AllowToRun());
                Assert.Equal(2, sample.Messages.Count(m => m.StartsWith("Error: File '") && m.EndsWith("dtm.log' does not exist")));

                File.WriteAllText(sample.File("dtm", "dtm.log"), DtmLog(500000, 6000000));
                // With dtm.log present, both are refused in message boxes. Their height of 10 is
                // outside 20 to 300, and no wind field file exists for any of the twelve 30-degree
                // sectors.
                Assert.False(objects.AllowToRun());
                Assert.Equal(2, boxes.Texts.Count);
                Assert.All(boxes.Texts, text => Assert.Contains("must be between 20 and 300", text));
                Assert.All(boxes.Texts, text => Assert.EndsWith("missing for the following sector angles:\n   000, 030, 060, 090, 120, 150, 180, 210, 240, 270, 300, 330", text));

                Directory.CreateDirectory(sample.File("windfield"));
                // Writes one empty file per sector, 000_red.phi to 330_red.phi, into the windfield
                // folder.
                for (int angle = 0; angle < 360; angle += 30)
                    File.WriteAllText(sample.File("windfield", angle.ToString("000") + "_red.phi"), "");
                ((ObjectTransferredClimatologyProperties)objects.GetItem(2)).ZPos = 50;
                ((ObjectMidPointProperties)objects.GetItem(3)).ZPos = 50;
                // With both heights at 50 and every sector file present, running is allowed and no
                // new box appears.
                Assert.True(objects.AllowToRun());
                Assert.Equal(2, boxes.Texts.Count);

                Wws(sample.File("Hill.wws"), 503000, 6003000, 50, 16, 25);
                // Hill has 16 sectors and 25 bins while Mast has 12 and 30, so the visible
                // climatologies differ.
                ObjectClimatologyProperties hill = objects.AddClimatology(sample.File("Hill.wws"));
                objects.AllowToRun();
                Assert.Equal("The visible climatologies do not have the same bins and sectors.", boxes.Texts.Last());
                // Hiding Hill takes it out of the comparison, so running is allowed again without
                // another box.
                hill.Visible = false;
                Assert.True(objects.AllowToRun());
                Assert.Equal(3, boxes.Texts.Count);
            }
        }

        [Fact]
        public void TheModuleTellsWhichClimatologiesAndTurbinesAreActive()
        {
            using (var sample = new SampleProject().Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                string energy = ModuleName.GetName(ModuleNameEnum.Energy);
                File.WriteAllText(sample.File("Layout1", "object", "big_3000.pws"), "");
                // Two copies of T1 are added, and the second (index 3) gets big_3000, leaving
                // three turbines: two on dummy_2000 and one on big_3000.
                objects.AddItem("T1");
                objects.AddItem("T1");
                ((ObjectWECSProperties)objects.GetItem(3)).PowerCurve = "big_3000";
                string dominant = null;
                // The dominant power curve here is dummy_2000, the one used by two of the three
                // turbines.
                Assert.True(objects.GetDominantWecsPws(ref dominant));
                Assert.Equal("dummy_2000", dominant);
                // Each power curve is listed once, in order of first use.
                Assert.Equal(new[] { "dummy_2000", "big_3000" }, objects.GetWecsPws());
                Assert.Equal(new[] { "Mast.wws" }, objects.GetActiveClimatologyFileNames());
                // With an active climatology and turbine, the Energy module has no invalid state,
                // so the result is null.
                Assert.Null(objects.GetModulePropertiesInvalidStates(energy));

                Wws(sample.File("climatology", "Mast.wws"), 501500, 6001500, 60, 16, 20);
                // The later write time makes ClimatologyFileChanged reread Mast.wws and take its
                // position, height, sectors and bins.
                File.SetLastWriteTime(sample.File("climatology", "Mast.wws"), DateTime.Now.AddMinutes(1));
                objects.ClimatologyFileChanged();
                var mast = (ObjectClimatologyProperties)objects.GetItem(0);
                Assert.Equal((501500.0, 6001500.0, 60.0, 16, 20.0), (mast.XPos, mast.YPos, mast.ZPos, mast.NumberofSectors, mast.NumberofBins));

                Assert.False(objects.HasVisibleTws());
                Tws(sample.File("Hill.tws"), 503000, 6003000, 50);
                // Pointing Mast at a TWS file makes HasVisibleTws true and puts Hill.tws in place
                // of Mast.wws in the active list.
                mast.Weather = sample.File("Hill.tws");
                Assert.True(objects.HasVisibleTws());
                Assert.Equal(new[] { "Hill.tws" }, objects.GetActiveClimatologyFileNames());

                foreach (ObjectProperties o in Items(objects))
                    o.Visible = false;
                // With every object hidden, Energy lacks both a climatology and a turbine,
                // WindResources lacks only a climatology, and NormalisedResults reports nothing.
                Assert.Equal(new[] { ModulePropertiesState.NoActiveClimatology, ModulePropertiesState.NoActiveWECS }, objects.GetModulePropertiesInvalidStates(energy));
                Assert.Equal(new[] { ModulePropertiesState.NoActiveClimatology }, objects.GetModulePropertiesInvalidStates(ModuleName.GetName(ModuleNameEnum.WindResources)));
                Assert.Null(objects.GetModulePropertiesInvalidStates(ModuleName.GetName(ModuleNameEnum.NormalisedResults)));
                // With nothing active, the list of file names is null rather than empty.
                Assert.Equal((false, false, false, null), (objects.HasActiveClimatologyPoint(), objects.HasActiveWecs(), objects.HasVisibleTws(), objects.GetActiveClimatologyFileNames()));
            }
        }

        [Fact]
        public void SavingWritesTheRowsAndReopeningGivesThemBack()
        {
            using (var sample = new SampleProject().Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                objects.AddTerrainCutPlane("Ground", 10, "Speed");
                objects.AddCutPlane(new ObjectCutPlaneProperties(objects, "Cut"));
                var t1 = (ObjectWECSProperties)objects.GetItem(1);
                t1.HubHeight = 100;
                t1.XPos = 503000;
                t1.BackgroundNoise = 35;
                // Save writes two points, two planes and one noise row into the layout parameters
                // and clears the change flag.
                sample.Caller.Save();

                LayoutParameters layout = sample.Caller.LayoutParameters;
                Assert.Equal((2, 2, 1), (layout.ObjectPoint.Count, layout.ObjectPlane.Count, layout.Noise.Count));
                Assert.False(objects.HasChanges());

                // Reopening gives a new module, so the values below come from what was saved.
                sample.Open();
                objects = sample.Project.ObjectsProperties;
                t1 = (ObjectWECSProperties)objects.GetItem(1);
                Assert.Equal(("T1", 100.0, 503000.0, 35.0), (t1.Name, t1.HubHeight, t1.XPos, t1.BackgroundNoise));
                var ground = (ObjectTerrainCutPlaneProperties)objects.GetItem(2);
                Assert.Equal(("Ground", 10.0, "Speed"), (ground.Name, ground.ZVal, ground.ScalarVar));
                Assert.Equal("Cut", Assert.IsType<ObjectCutPlaneProperties>(objects.GetItem(3)).Name);
            }
        }

        [Fact]
        public void SavingIsRefusedForAnIncompleteObject()
        {
            var sample = new SampleProject();
            // T0 has hub height 0 and T00 has rotor diameter 0.
            AddRows(sample, Point(4, "T0", 3, 502500, 6002500, 0, "dummy_2000", hub: 0) + Point(4, "T00", 3, 502600, 6002600, 0, "dummy_2000", rotor: 0));
            using (sample.Open())
            {
                ObjectsProperties objects = sample.Project.ObjectsProperties;
                objects.AddItem(ObjectType.Climatology);
                string[] expected = { "The turbine T0 has no valid hub height; it must be more than 0.",
                    "The turbine T00 has no valid rotor diameter; it must be more than 0.",
                    "Objects contains a climatology 'Climatology1' with no climatology file specified!" };
                // Save reports one problem at a time. Removing item 2 each round drops the object
                // just reported (T0, then T00, then Climatology1), so the next problem comes up.
                foreach (string message in expected)
                {
                    Assert.Equal(message, Assert.Throws<ApplicationException>(() => sample.Caller.Save()).Message);
                    objects.RemoveItem(2);
                }
                ((ObjectClimatologyProperties)objects.GetItem(0)).RotationSpeed = 0;
                Assert.Equal("The object Mast has no valid rotation speed; it must be more than 0.", Assert.Throws<ApplicationException>(() => sample.Caller.Save()).Message);
            }
        }

        private static IEnumerable<ModuleProperties> Items(ObjectsProperties objects)
        {
            // ToList takes a snapshot by index, so changing objects while iterating the result
            // does not change what is iterated.
            return Enumerable.Range(0, objects.GetCount()).Select(objects.GetItem).ToList();
        }

        private static string[] Browsable(object component)
        {
            // The names of the properties that a property grid would show.
            return TypeDescriptor.GetProperties(component, new Attribute[] { BrowsableAttribute.Yes }).Cast<PropertyDescriptor>().Select(p => p.Name).ToArray();
        }

        /// <summary> Adds ObjectPoint and ObjectPlane rows to the layout file of the copy, before it is opened. </summary>
        private static void AddRows(SampleProject sample, string rows)
        {
            // The rows go before the "    <Noise>" text, so they land ahead of the noise entry in
            // the layout file; this has to happen before Open reads the file.
            File.WriteAllText(sample.LayoutFile, File.ReadAllText(sample.LayoutFile).Replace("    <Noise>", rows + "    <Noise>"));
        }

        private static string Point(int type, string name, int coord, double x, double y, double z, string file, double hub = 80, double rotor = 80)
        {
            // Every row uses climatology_80 as its visualisation, rotation speed 25, 12 sectors
            // and 30 bins. The file argument is the power curve for a turbine and the climatology
            // name for a transferred climatology or mid point.
            return "<ObjectPoint><Type>" + type + "</Type><IDText>" + name + "</IDText><Coord>" + coord + "</Coord><Xpos>" + x + "</Xpos><Ypos>" + y
                + "</Ypos><Zpos>" + z + "</Zpos><ObjectFileName>climatology_80</ObjectFileName><IDHtml>" + name + "</IDHtml><IsVisible>true</IsVisible>"
                + "<IsActive>true</IsActive><WecsClimFileName>" + file + "</WecsClimFileName><HubHeight>" + hub + "</HubHeight><RotorDiameter>" + rotor
                + "</RotorDiameter><RotationSpeed>25</RotationSpeed><FacingWindDirection>180</FacingWindDirection><NumberofSectors>12</NumberofSectors>"
                + "<NumberofBins>30</NumberofBins><PlaneHeight>0</PlaneHeight><IsTwsFile>false</IsTwsFile></ObjectPoint>";
        }

        private static string Plane(int type, string name)
        {
            // Every plane sits at height 10, with no scalar or vector variable and no turbine.
            return "<ObjectPlane><Type>" + type + "</Type><IDText>" + name + "</IDText><Xval>0</Xval><Yval>0</Yval><Zval>10</Zval><TrackBar>0</TrackBar>"
                + "<ScalarVar>None</ScalarVar><VectorVar>None</VectorVar><TurbineNo></TurbineNo><IsVisible>true</IsVisible></ObjectPlane>";
        }

        private static void Wws(string path, double x, double y, double height, int sectors, int bins)
        {
            // A wws file is the tws content plus the sector and bin counts, so Tws writes the file
            // first and these lines are appended.
            Tws(path, x, y, height);
            File.AppendAllText(path, "number of sectors  : " + sectors + "\nnumber of bins     : " + bins + "\n");
        }

        private static void Tws(string path, double x, double y, double height)
        {
            // WriteAllText replaces any earlier file; coord 3 gives the position in global
            // coordinates.
            File.WriteAllText(path, "site position      : " + x + " " + y + "\ncoord              : 3\nmeasurement height : " + height + "\n");
        }

        /// <summary> A dtm.log with the given origin; its height table puts the first node 20 m above ground. </summary>
        private static string DtmLog(double xMin, double yMin)
        {
            // Writes the y and then the x extent, each as the origin and origin + 5000, so the
            // terrain is 5000 wide both ways; an x origin of 499000 gives "499000 504000". The
            // height table follows.
            return "UTM33 (y)  = " + yMin + " " + (yMin + 5000) + "\nUTM33 (x)  = " + xMin + " " + (xMin + 5000)
                + "\ncfd_height_top = 2000\n max hoeyde\n   1 20\n   2 60\n";
        }

        private class Replacements : IModulePropertiesReplacementMonitor
        {
            public List<ModuleProperties> Seen { get; } = new List<ModuleProperties>();

            public void ModulePropertiesWasReplaced(ModuleProperties oldMP, ModuleProperties newMP)
            {
                // Old and new are added as a pair, so two entries mean one replacement.
                Seen.Add(oldMP);
                Seen.Add(newMP);
            }
        }

        /// <summary> The caller's project administrator, with the sample as its active project. </summary>
        private class Administrator : IProjectAdministrator, IProject
        {
            /// <summary>
            /// Only GetActiveProject and GetProjectProperties do anything; every other member
            /// throws NotSupportedException, so any other call fails the test while this
            /// administrator is installed.
            /// </summary>
            private readonly ProjectProperties project;

            public Administrator(ProjectProperties project)
            {
                this.project = project;
            }

            /// <summary>
            /// The administrator serves as its own active project.
            /// </summary>
            public IProject GetActiveProject() { return this; }
            public ProjectProperties GetProjectProperties() { return project; }
            public void InitializeEnvironment() { throw new NotSupportedException(); }
            public void ResetProjectList() { throw new NotSupportedException(); }
            public string[] GetProjectList(bool excludeCurrent) { throw new NotSupportedException(); }
            public string[] GetLayoutList() { throw new NotSupportedException(); }
            public bool ProjectExists(string projectfilename) { throw new NotSupportedException(); }
            public void OpenProject(string projectFileName, bool killRunningTasks, bool discardChanges) { throw new NotSupportedException(); }
            public void AddProject(string projectfilename, string layout, string fileNameGWS, string customerName) { throw new NotSupportedException(); }
            public void RemoveActiveProject(bool killRunningTasks, bool discardChanges) { throw new NotSupportedException(); }
            public void RemoveProjectFile(string path) { throw new NotSupportedException(); }
            public void OpenLayout(string layout, bool killRunningTasks, bool discardChanges) { throw new NotSupportedException(); }
            public void AddLayout(string layout) { throw new NotSupportedException(); }
            public void RemoveLayout(string layout) { throw new NotSupportedException(); }
            public void SaveActiveProject() { throw new NotSupportedException(); }
            public void RenameActiveLayout(string newname) { throw new NotSupportedException(); }
            public string[] GetLayoutTextureFiles() { throw new NotSupportedException(); }
            public void BackupProject(string projectFileName, bool overWrite) { throw new NotSupportedException(); }
            public void WriteLanguage(string s) { throw new NotSupportedException(); }
            public void ClearWindDatabase() { throw new NotSupportedException(); }
            public void ChangeLayoutTextureFile(string textureFile) { throw new NotSupportedException(); }
            public bool HasRunningTasks() { throw new NotSupportedException(); }
            public void KillTasks() { throw new NotSupportedException(); }
            public bool HasChanges() { throw new NotSupportedException(); }
            public void UpdateDataSet(ProjectParameters projectParameters, LayoutParameters layoutParameters) { throw new NotSupportedException(); }
            public string WriteReport() { throw new NotSupportedException(); }
        }
    }
}
