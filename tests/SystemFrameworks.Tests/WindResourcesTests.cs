/*
 * These xUnit tests drive the wind resources settings of a sample project and check both the
 * values that come back and the messages collected in sample.Messages. Each test works inside a
 * using block on a SampleProject. Files that the module reads, such as the terrain extent or
 * reduced wind field results, are written before Open so that loading sees them. Properties are
 * set either directly or through the Grid helpers by property name as text. Saving and then
 * reopening shows which edits survive the round trip.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> Job 2: the wind resources module. </summary>
    public class WindResourcesTests
    {
        /// <summary> The terrain extent that a terrain run writes to dtm/viewLimits.xml. </summary>
        private static void WriteViewLimits(SampleProject sample)
        {
            // The extent spans 5000 m each way, X 500000 to 505000 and Y 6000000 to 6005000; later
            // tests rely on these bounds to accept 500500 and refuse 400000 and 5990000.
            File.WriteAllText(sample.File("dtm", "viewLimits.xml"), "<ViewLimits><ViewXMin>500000</ViewXMin><ViewXMax>505000</ViewXMax>"
                + "<ViewYMin>6000000</ViewYMin><ViewYMax>6005000</ViewYMax></ViewLimits>");
        }

        [Fact]
        public void WindResourcesAreLoadedEditedSavedAndReadBack()
        {
            using (var sample = new SampleProject())
            {
                // Both files must exist before Open. Without them the default export X range would
                // not match the terrain extent asserted below.
                WriteViewLimits(sample);
                Grid.WriteReducedResults(sample, Grid.SampleSectors);
                sample.Open();
                WindResourcesProperties wr = sample.Project.WindResourcesProperties;
                // These are the defaults of a freshly opened project.
                Assert.Equal("50;80", wr.Heights);
                Assert.Equal("1;4;8;16", wr.Areas);
                Assert.Equal("500000; 505000", Grid.Get(wr, "XMinMaxExportWasp"));

                wr.Heights = "100;40";
                wr.Surfer = true;
                wr.ExportWAsPRSF = true;
                wr.WindResourcesExportWaspAll = false;
                wr.WindResourcesExportWAsPType = ExportWaspTypeModel.DefinedArea;
                wr.WaspExportResolution = 50;
                wr.WindResourcesInterpolation = false;
                wr.WindResourcesClassificationAreas = true;
                wr.Areas = "1;4;9;16";
                wr.Bins = "7;7.5;8;8.5";
                // Range properties such as the legend, rotor diameter and cross-check values are
                // "min; max" pairs and are set as text through the grid.
                Grid.Set(wr, "Legend", "2; 12");
                wr.WindResourcesWakeModel = WakeTypeEnum.WakeModel1;
                wr.WindResourcesWakeDecayFactor = "0.075";
                wr.WindResourcesWakeRoughness = "0.5";
                wr.WindResourcesWakeTI = "8";
                wr.WindResourcesWakeSectorSubCycle = 20;
                Grid.Set(wr, "WindResourcesWakeRotorDiameter", "10; 80");
                wr.WindResourcesMultipleWakesModel = MultipleWakesModel.LinearSum;
                wr.WindResourcesCrossCheckingSpeed = true;
                Grid.Set(wr, "WindResourcesCrossCheckingSpeedRef", "4; 20");
                wr.WindResourcesCrossCheckingSpeedStDev = true;
                Grid.Set(wr, "WindResourcesCrossCheckingSpeedStDevTarget", "14; 16");
                wr.AirDensityCorrection = AirDensityCorrectionEnum.FixedValue;
                wr.Density = 1.1;
                // The snapshot is taken before saving, so the comparison after reopening covers
                // every edited field at once.
                string edited = Grid.State(wr);
                sample.Caller.Save();
                // An empty message list shows that none of the edits above were refused.
                Assert.Empty(sample.Messages);

                // The density correction comes back from the WindResources row, not from the
                // energy module's settings.
                sample.Open();
                // The comparison is of the whole grid state, so any field lost on save fails here.
                Assert.Equal(edited, Grid.State(sample.Project.WindResourcesProperties));
                Assert.Equal(AirDensityCorrectionEnum.NoCorrection, sample.Project.EnergyProperties.AirDensityCorrection);
            }
        }

        [Fact]
        public void RefusedValuesAreReportedAndHeightsAreSortedAndLimited()
        {
            using (var sample = new SampleProject().Open())
            {
                WindResourcesProperties wr = sample.Project.WindResourcesProperties;
                // Each pair is a property name and a refused text. The messages must arrive in the
                // same order, one for each of the thirteen pairs. Legend "5; 1" and cross-check
                // "25; 3" both give the min-before-max error, and rotor diameter 120 falls outside
                // (0,100].
                Grid.AssertRefused(sample, wr, new[] {
                    new[] { "Heights", "10;x" }, new[] { "Areas", "1;4;9" }, new[] { "Bins", "7;8" }, new[] { "Legend", "5; 1" },
                    new[] { "WindResourcesWakeDecayFactor", "1.5" }, new[] { "WindResourcesWakeRoughness", "11" }, new[] { "WindResourcesWakeTI", "100" },
                    new[] { "WindResourcesWakeRotorDiameter", "10; 120" }, new[] { "WindResourcesCrossCheckingSpeedRef", "25; 3" },
                    new[] { "Density", "2.5" }, new[] { "ReferenceHeight", "-1" }, new[] { "ReferenceTemperature", "200" }, new[] { "TemperatureGradient", "11" } },
                    "Invalid input: 'x' is not a number. Give numbers separated by ';'.",
                    "Input error: You must specify exactly 4 area integer values separated by ';'(default '1;4;8;16')!",
                    "Input error: You must specify exactly 4 bin values separated by ';'!",
                    "Input error: Minimum value must be smaller than maximum value!",
                    "Error: The value should be in the range from >0 to 1.",
                    "Invalid input: Roughness height must be a value greater than 0 and less than 10; Typical values are 0,01 to 0,1.",
                    "Invalid input: Ambient turblent intensity  must be a value greater than 0 and less than 100; Typical values are 5 to 15.",
                    "Input error: maximum value is out of valid range (0,100]!",
                    "Input error: Minimum value must be smaller than maximum value!",
                    "Error: Air density must be within range (0,2].",
                    "Error: Reference height must be zero or positive.",
                    "Error: Reference temperature density must be in the range [230,350].",
                    "Error: Temperature gradient must be within range [10,-10].");

                // Heights are sorted, limited to the reduced database height (300) and to five.
                sample.Messages.Clear();
                // 400 is clipped to 300, then the values are sorted, giving 20;100;300 and one
                // warning.
                wr.Heights = "400;20;100";
                Assert.Equal("20;100;300", wr.Heights);
                // Sorting comes before the cut to five, so 60 is the value dropped, not 10.
                wr.Heights = "60;50;40;30;20;10";
                Assert.Equal("10;20;30;40;50", wr.Heights);
                Assert.Equal(new[] { "Warning: Maximum height of the reduced wind database, as defined by the Wind Field module, is 300.",
                    "Warning: Only 5 heights may be specified." }, sample.Messages);
            }
        }

        [Fact]
        public void UnderADecimalCommaTheDecayFactorKeepsItsPointAndIsReadBackAndTheRoughnessKeepsTheComma()
        {
            // In de-DE the decimal separator is a comma, which is what sets the two wake fields
            // apart.
            Grid.UnderCulture("de-DE", () =>
            {
                using (var sample = new SampleProject())
                {
                    WriteViewLimits(sample);
                    sample.Open();
                    // Reading the terrain extent on open leaves the user's culture as it was.
                    Assert.Equal("de-DE", Thread.CurrentThread.CurrentCulture.Name);
                    WindResourcesProperties wr = sample.Project.WindResourcesProperties;
                    // The decay factor is given with a point, and the assertion after reopening
                    // shows it is stored and read back unchanged.
                    wr.WindResourcesWakeDecayFactor = "0.075";
                    wr.WindResourcesWakeRoughness = "0,5";
                    // The roughness keeps the comma exactly as typed.
                    Assert.Equal("0,5", wr.WindResourcesWakeRoughness);
                    sample.Caller.Save();

                    sample.Open();
                    Assert.Equal("0.075", sample.Project.WindResourcesProperties.WindResourcesWakeDecayFactor);
                }
            });
        }

        [Fact]
        public void TheWaspExportAreaIsCheckedAgainstTheTerrainExtent()
        {
            // Every refused set of an export range under these conditions records this warning
            // twice.
            const string tooOld = "Warning: This project has been upgraded from an older EvbeRen version or the information file viewLimits.xml "
                + "containing the terrain extension was deleted. Therefore, this option cannot be executed. Use the type complete grid or refinement area instead.";
            using (var sample = new SampleProject().Open())
            {
                // Saved while the area is undefined and the terrain extent is not written yet, then
                // reopened: the stored area is checked from now on.
                sample.Caller.Save();
                sample.Open();
                sample.Messages.Clear();
                WindResourcesProperties wr = sample.Project.WindResourcesProperties;
                // There is no viewLimits.xml yet, so the range is refused and stays "0; 0".
                Grid.Set(wr, "XMinMaxExportWasp", "500500; 504500");
                Assert.Equal("0; 0", Grid.Get(wr, "XMinMaxExportWasp"));
                Assert.Equal(new[] { tooOld, tooOld }, sample.Messages);

                // The grid shows the resolution, which reads the extent once the file is there.
                WriteViewLimits(sample);
                Assert.Equal(100, wr.WaspExportResolution);
                sample.Messages.Clear();
                // 5990000 lies below the Y minimum of 6000000, so this is refused with the Y error
                // recorded twice and the range left at "0; 0".
                Grid.Set(wr, "YMinMaxExportWasp", "5990000; 6004000");
                // This lies inside 500000 to 505000, is accepted and adds no message.
                Grid.Set(wr, "XMinMaxExportWasp", "500500; 504500");
                // This is refused with a single X error and keeps the earlier accepted value.
                Grid.Set(wr, "XMinMaxExportWasp", "400000; 504500");
                // Min above max gives the separate invalid-input message, and the value again
                // stays 500500; 504500.
                Grid.Set(wr, "XMinMaxExportWasp", "5; 1");
                Assert.Equal("0; 0", Grid.Get(wr, "YMinMaxExportWasp"));
                Assert.Equal("500500; 504500", Grid.Get(wr, "XMinMaxExportWasp"));
                Assert.Equal(new[] { "Error: Y-range exceed limits: 6000000 ; 6005000 ", "Error: Y-range exceed limits: 6000000 ; 6005000 ",
                    "Error: X-range exceed limits: 500000 ; 505000 ", "Invalid input: X minimum value must be less than the maximum value!" }, sample.Messages);

                // A project upgraded from a version before 700 may not define an area.
                ProjectProperties project = new ProjectProperties("EvbeRen AS", "", "Layout1", sample.ProjectFile, true, ProjectType.WindEnergy, 600);
                // The extra project must be disposed even if an assertion fails, which is why the
                // finally block is used.
                try
                {
                    // The module properties are copied from the opened sample so that the older
                    // project sees the same terrain, wind field and objects.
                    project.DTMProperties = sample.Project.DTMProperties;
                    project.WindFieldProperties = sample.Project.WindFieldProperties;
                    project.ObjectsProperties = sample.Project.ObjectsProperties;
                    // The project above was built with version 600, below the 700 limit named in
                    // the comment.
                    var old = new WindResourcesProperties(sample.Caller.LayoutParameters, project);
                    // This routes the new instance's messages into the same list the assertions
                    // read.
                    old.SetUserNotifier(new SampleProject.Recorder(sample.Messages));
                    sample.Messages.Clear();
                    Grid.Set(old, "XMinMaxExportWasp", "500500; 504500");
                    // The terrain extent file exists by now, yet the version alone causes the
                    // refusal, again with the warning twice.
                    Assert.Equal(new[] { tooOld, tooOld }, sample.Messages);
                }
                finally
                {
                    project.Dispose();
                }
            }
        }

        [Fact]
        public void RunsOnlyWithTheReducedResultsOfEverySectorAndWithHeights()
        {
            using (var sample = new SampleProject().Open())
            {
                WindResourcesProperties wr = sample.Project.WindResourcesProperties;
                // Only the first ten sectors are written, so the run is blocked, and the single
                // message lists the missing 300 and 330.
                Grid.WriteReducedResults(sample, Grid.SampleSectors.Take(10).ToArray());
                Assert.False(wr.AllowToRun());
                Assert.Contains("Wind field data is missing for the following sector angles:\n   300, 330.", sample.Messages.Single());

                // Adding the two missing sectors completes the set and allows the run.
                Grid.WriteReducedResults(sample, 300, 330);
                Assert.True(wr.AllowToRun());
                sample.Messages.Clear();
                // With complete wind data, an empty height list alone blocks the run with its own
                // warning.
                wr.Heights = "";
                Assert.False(wr.AllowToRun());
                Assert.Equal("Warning: Module Wind Resources: No heights are specified.", sample.Messages.Single());
            }
        }
    }
}
