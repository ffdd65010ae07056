/*
 * Drives the terrain (DTM) settings of the sample project through loading, range clamping against
 * the grid.gws extent, edits as the property grid makes them, refused values, property visibility,
 * forest rows, the refinement file copy, the run check and save and reopen. Sample patches the
 * project file's text before the caller opens it. Refusals and warnings collect in
 * sample.Messages, and MessageBoxes collects the texts of boxes shown while it is open. A change
 * to the terrain range moves the wind field's monitoring spot to the middle of the new range; Spot
 * reads that spot back so the tests can check it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using SystemFrameworks.DataObject;
using SystemFrameworks.DataSet;
using SystemFrameworks.Enums;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The terrain (DTM) module of the sample project: load, edit, run check, save. </summary>
    public class DTMPropertiesTests
    {
        /// <summary> A copy of the sample whose Sample.ws has the given (old, new) text pairs replaced. </summary>
        private static SampleProject Sample(params string[] replacements)
        {
            // Fresh copy of the sample; the project file is patched before anything opens it.
            var sample = new SampleProject();
            string text = File.ReadAllText(sample.ProjectFile);
            // The arguments are (old, new) pairs, so there must be an even number of them; each
            // pair replaces every occurrence and sees the text left by the pairs before it.
            for (int i = 0; i < replacements.Length; i += 2)
                text = text.Replace(replacements[i], replacements[i + 1]);
            File.WriteAllText(sample.ProjectFile, text);
            // Returned unopened, so callers call Open once the file is patched.
            return sample;
        }

        private static string Spot(SampleProject sample)
        {
            WindFieldProperties windField = sample.Project.WindFieldProperties;
            // Gives "x y", the monitoring spot's two positions joined by a space.
            return windField.MonitoringSpotValueXpos + " " + windField.MonitoringSpotValueYpos;
        }

        [Fact]
        public void OpeningTheSampleLoadsTheTerrainSettings()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                Assert.Equal(CoordinateSystemDefinition.CoordinateSystem.Global, dtm.CoordinateSystem);
                // MinMax prints as "min; max".
                Assert.Equal("500000; 505000", dtm.XMinMax.ToString());
                Assert.Equal("6000000; 6005000", dtm.YMinMax.ToString());
                Assert.Equal("0.03", dtm.Roughness);
                // Height is a string here, "0", while the others are numbers.
                Assert.Equal(new object[] { 20, 0.1f, "0", 100000, 20f, 16 },
                    new object[] { dtm.CellsZ, dtm.Distribution, dtm.Height, dtm.NodesMax, dtm.HorizontalResolutionValue, dtm.NumberSpacings });
                Assert.Equal(RefinementTypeEnum.NoRefinement, dtm.RefinementType);
                Assert.Equal("", dtm.GridRefinementFile);
                Assert.Equal(SmoothingTypeEnum.NoSmoothing, dtm.SmoothingType);
                Assert.Equal(ForestTypeEnum.ForestDisregard, dtm.ForestType);
                Assert.Single(dtm.ForestCollection);
                Assert.Equal("EPSG:32632", dtm.Projection.EPSGCode);
                Assert.Equal(32, dtm.Projection.Zone);
                // A freshly opened sample gives int.MinValue.
                Assert.Equal(int.MinValue, dtm.GetHashCodeLastRun());
                Assert.False(dtm.HasChanges());
                Assert.Empty(sample.Messages);
            }
        }

        [Fact]
        public void AStoredRangeIsClampedToTheGridAndKeepsItsChecks()
        {
            // The stored X 499000..503000 has its min raised to the grid's 500000, and Y
            // 6001000..6009000 has its max lowered to 6005000.
            using (var sample = Sample("<XMin>0</XMin>", "<XMin>499000</XMin>", "<XMax>0</XMax>", "<XMax>503000</XMax>",
                "<YMin>0</YMin>", "<YMin>6001000</YMin>", "<YMax>0</YMax>", "<YMax>6009000</YMax>").Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                Assert.Equal("500000; 503000", dtm.XMinMax.ToString());
                Assert.Equal("6001000; 6005000", dtm.YMinMax.ToString());

                // The loaded ranges are still checked against the grid and move the monitoring spot.
                dtm.XMinMax.Max = 504000;
                // X is now 500000..504000 and Y 6001000..6003000; their middles, 502000 and
                // 6002000, become the spot.
                dtm.YMinMax.Max = 6003000;
                Assert.Equal("502000 6002000", Spot(sample));
                // 400000 lies below the grid, so the min is clamped to 500000 and one warning
                // quoting the GWS range is added.
                dtm.XMinMax.Min = 400000;
                Assert.Equal("500000; 504000", dtm.XMinMax.ToString());
                Assert.StartsWith("Warning: The allowed range as defined in the GWS file for this project is \nX from 500000 to 505000!", Assert.Single(sample.Messages));
            }

            // A stored range that lies wholly outside the grid gives way to the whole extent.
            using (var sample = Sample("<XMin>0</XMin>", "<XMin>506000</XMin>", "<XMax>0</XMax>", "<XMax>507000</XMax>").Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                // 506000..507000 lies wholly past the grid's 505000, so the whole X extent is
                // used.
                Assert.Equal("500000; 505000", dtm.XMinMax.ToString());
                Assert.Equal("6000000; 6005000", dtm.YMinMax.ToString());
                dtm.XMinMax.Min = 501000;
                // X 501000..505000 has its middle at 503000; Y is untouched, with its middle at
                // 6002500.
                Assert.Equal("503000 6002500", Spot(sample));
            }

            // A grid.gws newer than the stored change time resets the stored range, and the
            // user is told by a message box, as no notifier is set yet.
            var old = Sample("<XMin>0</XMin>", "<XMin>501000</XMin>", "<XMax>0</XMax>", "<XMax>502000</XMax>",
                "<NumberForests>", "<LastChanged>2001-01-01T00:00:00</LastChanged><NumberForests>");
            // Opened inside MessageBoxes, so the reset notice is collected as the only box text.
            using (var boxes = new MessageBoxes())
            using (var sample = old.Open())
            {
                Assert.Equal("500000; 505000", sample.Project.DTMProperties.XMinMax.ToString());
                Assert.Equal(new[] { Resource.Translate("EvbeRenForm.OpenProject.GridGWSChanged") }, boxes.Texts);
            }
        }

        [Fact]
        public void TheTerrainSettingsAreEditedAsInThePropertyGrid()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                // Grid.Set passes text as the property grid does; 499000 is clamped to 500000,
                // which is the single warning checked below.
                Grid.Set(dtm, "XMinMax", "499000; 504000");
                Grid.Set(dtm, "YMinMax", "6001000; 6003000");
                Grid.Set(dtm, "Roughness", "0.05");
                // The "Automatic" height shows up as int.MaxValue from GetMaximumHeight.
                Grid.Set(dtm, "Height", "Automatic");
                Grid.Set(dtm, "RefinementType", "Simple refinement");
                Grid.Set(dtm, "HorizontalGridingType", "Horizontal resolution");
                Grid.Set(dtm, "HorizontalResolutionValue", "25");
                Grid.Set(dtm, "SmoothingType", "Gaussian smoothing");

                Assert.Equal("500000; 504000", dtm.XMinMax.ToString());
                Assert.Equal("6001000; 6003000", dtm.YMinMax.ToString());
                // Middles of 500000..504000 and 6001000..6003000.
                Assert.Equal("502000 6002000", Spot(sample));
                Assert.Equal("0.05", dtm.Roughness);
                Assert.Equal(int.MaxValue, dtm.GetMaximumHeight());
                // The refinement area is the middle third of the range, with the min rounded down
                // and the max rounded up: 4000 / 3 = 1333.3, so 500000 + 1333.3 gives 501333 and
                // 504000 - 1333.3 gives 502667.
                Assert.Equal("501333; 502667", dtm.RefinementAreaXMinMax.ToString());
                Assert.False(sample.Project.WindResourcesProperties.WindResourcesClassificationAreas);
                // Gaussian smoothing sets the limit to 0.01 and the weighting to 0.
                Assert.Equal(new[] { 0.01f, 0f }, new[] { dtm.SmoothingLimit, dtm.SmoothingWeighting });
                Assert.True(dtm.HasChanges());
                // Only the X clamp warns; the other edits are valid.
                Assert.StartsWith("Warning: The allowed range", Assert.Single(sample.Messages));
            }
        }

        [Fact]
        public void ARefinementAreaPastTheTerrainIsClampedAndLeavesTheRangeAndSpotAlone()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                dtm.RefinementType = RefinementTypeEnum.SimpleRefinement;
                sample.Project.WindFieldProperties.MonitoringSpotValueXpos = "501000";
                // 499000 lies below the terrain and is clamped to 500000, which is one of the two
                // warnings.
                Grid.Set(dtm, "RefinementAreaXMinMax", "499000; 502000");
                // 6009000 is clamped to 6005000; the min stays at the middle-third default,
                // 6000000 + 1666.7 rounded down to 6001666.
                dtm.RefinementAreaYMinMax.Max = 6009000;

                Assert.Equal("500000; 505000", dtm.XMinMax.ToString());
                Assert.Equal("6000000; 6005000", dtm.YMinMax.ToString());
                Assert.Equal("500000; 502000", dtm.RefinementAreaXMinMax.ToString());
                Assert.Equal("6001666; 6005000", dtm.RefinementAreaYMinMax.ToString());
                // The refinement area does not move the spot: X keeps the 501000 set above, and Y
                // keeps the terrain middle.
                Assert.Equal("501000 6002500", Spot(sample));
                Assert.Equal(2, sample.Messages.Count(message => message.StartsWith("Warning: The allowed range")));
            }
        }

        [Fact]
        public void InvalidValuesAreRefusedWithTheCodesMessage()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                dtm.RefinementType = RefinementTypeEnum.SimpleRefinement;
                // A min above the max is refused and the range stays whole; the same goes for the
                // Y pair and for a min of 506000.
                dtm.XMinMax = new MinMax(503000, 501000);
                dtm.YMinMax = new MinMax(6003000, 6001000);
                dtm.XMinMax.Min = 506000;
                dtm.Roughness = "rough";
                // Both a non-number and 11, which lies outside [0,10], give the roughness message.
                dtm.Roughness = "11";
                dtm.Height = "high";
                dtm.Distribution = 1.5f;
                dtm.NumberSpacings = 0;
                // The bilinear switch itself adds no message; the out-of-range limit and weighting
                // that follow are refused, leaving 0.01 and 0.
                dtm.SmoothingType = SmoothingTypeEnum.BiLinearSmoothing;
                dtm.SmoothingLimit = 2;
                dtm.SmoothingWeighting = -1;
                dtm.RefinementAreaXMinMax = new MinMax(502000, 501000);
                dtm.RefinementAreaYMinMax = new MinMax(6002000, 6001000);
                // Every switch to ForestFromRoughness here is wrapped in MessageBoxes, which
                // collects any box it raises.
                using (new MessageBoxes())
                    dtm.ForestType = ForestTypeEnum.ForestFromRoughness;
                // Refused while the forest is on, with the first information message; once the
                // forest is off the second attempt is taken, and turning the forest back on is
                // refused with the second message.
                dtm.RefinementType = RefinementTypeEnum.ActuatorDisc;
                dtm.ForestType = ForestTypeEnum.ForestDisregard;
                dtm.RefinementType = RefinementTypeEnum.ActuatorDisc;
                dtm.ForestType = ForestTypeEnum.ForestFromRoughness;

                Assert.Equal("500000; 505000", dtm.XMinMax.ToString());
                Assert.Equal("6000000; 6005000", dtm.YMinMax.ToString());
                Assert.Equal("0.03", dtm.Roughness);
                Assert.Equal("0", dtm.Height);
                Assert.Equal(0.1f, dtm.Distribution);
                Assert.Equal(16, dtm.NumberSpacings);
                Assert.Equal(new[] { 0.01f, 0f }, new[] { dtm.SmoothingLimit, dtm.SmoothingWeighting });
                // The refused areas keep the middle-third default of 500000..505000:
                // 501666..503334.
                Assert.Equal("501666; 503334", dtm.RefinementAreaXMinMax.ToString());
                Assert.Equal("6001666; 6003334", dtm.RefinementAreaYMinMax.ToString());
                Assert.Equal(RefinementTypeEnum.ActuatorDisc, dtm.RefinementType);
                Assert.Equal(ForestTypeEnum.ForestDisregard, dtm.ForestType);
                string adAndForest = "Information: " + Resource.Translate("DTM.AdAndForestCanNotRunSimultaneously");
                Assert.Equal(new[] {
                    "Invalid input: Minimum value must be less than the maximum value!",
                    "Invalid input: Minimum value must be less than the maximum value!",
                    "Invalid input: Minimum value must be less than the maximum value!",
                    "Invalid input: Roughness must be within range [0,10]; Typical values are 0,01 to 0,1.",
                    "Invalid input: Roughness must be within range [0,10]; Typical values are 0,01 to 0,1.",
                    "Warning: Only positive integer values are allowed!",
                    "Error: Distribution factor must be within range [0,1]",
                    "Error: " + Resource.Translate("DTM.NumberSpacingsMustBeMoreThan0"),
                    "Error: Limit  must be within range [0,1]",
                    "Error: Weighting  must be within range [0,1]",
                    "Invalid input: Minimum value must be less than the maximum value!",
                    "Invalid input: Minimum value must be less than the maximum value!",
                    adAndForest, adAndForest }, sample.Messages);
            }
        }

        [Fact]
        public void ThePropertyVisibilitiesFollowTheChoices()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                string[] names = { "GridRefinementFile", "RefinementAreaXMinMax", "OWSFile", "Height", "CellsZ", "NodesMax",
                    "HorizontalResolutionValue", "XMinMax", "RefinementType", "SmoothingLimit", "ForestCollection" };
                // Lists the visible names in the array's order, so the expected strings depend on
                // that order.
                Func<string> shown = () => string.Join(" ", names.Where(name => Grid.Visible(dtm, name)));
                Assert.Equal("Height CellsZ NodesMax XMinMax RefinementType", shown());

                dtm.RefinementType = RefinementTypeEnum.RefinementFile;
                // A refinement file shows its file name and hides Height, CellsZ, NodesMax and
                // XMinMax.
                Assert.Equal("GridRefinementFile RefinementType", shown());
                dtm.RefinementType = RefinementTypeEnum.SimpleRefinement;
                dtm.HorizontalGridingType = HorizontalGridingTypeEnum.HorizontalResolution;
                // Horizontal-resolution gridding swaps NodesMax for HorizontalResolutionValue, and
                // simple refinement adds the refinement area.
                Assert.Equal("RefinementAreaXMinMax Height CellsZ HorizontalResolutionValue XMinMax RefinementType", shown());
                dtm.RefinementType = RefinementTypeEnum.ActuatorDisc;
                dtm.SmoothingType = SmoothingTypeEnum.BiLinearSmoothing;
                // Actuator disc refinement shows OWSFile and hides CellsZ and the gridding values;
                // bilinear smoothing shows SmoothingLimit.
                Assert.Equal("OWSFile Height XMinMax RefinementType SmoothingLimit", shown());

                // Automatic gridding forces no refinement and hides what the gridder sets.
                dtm.AutomaticGridding = true;
                using (new MessageBoxes())
                    dtm.ForestType = ForestTypeEnum.ForestFromRoughness;
                Assert.Equal(RefinementTypeEnum.NoRefinement, dtm.RefinementType);
                // The forest shows its collection, but each row hides ForestCellsZ while gridding
                // is automatic.
                Assert.Equal("OWSFile NodesMax SmoothingLimit ForestCollection", shown());
                Assert.False(Grid.Visible(dtm.ForestCollection[0], "ForestCellsZ"));
                dtm.AutomaticGridding = false;
                dtm.SmoothingType = SmoothingTypeEnum.NoSmoothing;
                // No smoothing sets both values to -999.
                Assert.Equal(new[] { -999f, -999f }, new[] { dtm.SmoothingLimit, dtm.SmoothingWeighting });
                Assert.Equal("Height CellsZ NodesMax XMinMax RefinementType ForestCollection", shown());
                Assert.True(Grid.Visible(dtm.ForestCollection[0], "ForestCellsZ"));
            }
        }

        [Fact]
        public void LoadedForestRowsFollowTheProjectsGridding()
        {
            // Each project's forests take its own gridding, not the one of the project opened before.
            foreach (bool automatic in new[] { true, false })
            {
                // Replacing "</DTM>" puts one forest row at the end of the terrain section, and
                // the first pair sets the gridding flag for this pass.
                using (var sample = Sample("<AutomaticGridding>false</AutomaticGridding>", "<AutomaticGridding>" + automatic.ToString().ToLower() + "</AutomaticGridding>",
                    "</DTM>", "<ForestList><ForestRoughness>0.8</ForestRoughness><ForestHeight>15</ForestHeight><ForestPorosity>0.3</ForestPorosity>" +
                    "<ForestC1>0.2</ForestC1><ForestC2>0.1</ForestC2><ForestCellsZ>3</ForestCellsZ></ForestList></DTM>").Open())
                {
                    Forest forest = Assert.Single(sample.Project.DTMProperties.ForestCollection);
                    Assert.Equal(0.8f, forest.ForestRoughness);
                    // ForestCellsZ is hidden only when this project's gridding is automatic.
                    Assert.Equal(!automatic, Grid.Visible(forest, "ForestCellsZ"));
                }
            }
        }

        [Fact]
        public void TheRefinementFileIsCopiedIntoTheDtmFolder()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                // The source lies in the sample folder, outside the dtm folder.
                string source = Path.Combine(sample.Folder, "refine.dat");
                File.WriteAllText(source, "refinement");
                dtm.GridRefinementFile = source;
                // The file is copied into the dtm folder, and only its name is kept.
                Assert.Equal("refine.dat", dtm.GridRefinementFile);
                Assert.Equal("refinement", File.ReadAllText(sample.File("dtm", "refine.dat")));

                // Another file of the same name is not copied over the one in the dtm folder.
                string other = Path.Combine(sample.Folder, "climatology", "refine.dat");
                File.WriteAllText(other, "other");
                // Cleared first, so the next set is a fresh choice of file rather than the name
                // already held.
                dtm.GridRefinementFile = "";
                dtm.GridRefinementFile = other;
                // A different file of the same name is not copied, the setting stays empty and a
                // warning is added.
                Assert.Equal("", dtm.GridRefinementFile);
                Assert.Equal("refinement", File.ReadAllText(sample.File("dtm", "refine.dat")));
                // Choosing the copy already in the dtm folder sets the name without a message, as
                // the list below has only three entries.
                dtm.GridRefinementFile = sample.File("dtm", "refine.dat");
                dtm.GridRefinementFile = "bad name.dat";
                // A name with a space is refused with an error, and the setting keeps refine.dat.
                Assert.Equal("refine.dat", dtm.GridRefinementFile);
                Assert.Equal(new[] {
                    "File copy: The blocking file has been copied to folder '" + sample.File("dtm") + "'",
                    "Warning: Cannot copy file '" + other + "' to folder '" + sample.File("dtm") + "' because a file with the same name already exists",
                    "Error: File name must not contain spaces! Please rename the file, for example replacing all spaces with '_'!" }, sample.Messages);
            }
        }

        [Fact]
        public void AllowToRunRefusesAMissingObjectFileOrForest()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                // The default settings may run.
                Assert.True(dtm.AllowToRun());
                dtm.RefinementType = RefinementTypeEnum.ActuatorDisc;
                // Actuator disc refinement without the object file is refused with the
                // object-missing message.
                Assert.False(dtm.AllowToRun());
                dtm.RefinementType = RefinementTypeEnum.NoRefinement;
                dtm.AutomaticGridding = true;
                // Automatic gridding is refused with the same object-missing message.
                Assert.False(dtm.AllowToRun());
                dtm.AutomaticGridding = false;
                using (new MessageBoxes())
                    dtm.ForestType = ForestTypeEnum.ForestFromRoughness;
                // A forest from roughness with the one loaded row may run.
                Assert.True(dtm.AllowToRun());
                dtm.ForestCollection = new List<Forest>();
                // An empty forest list is refused with the forest-details message.
                Assert.False(dtm.AllowToRun());

                string objectMissing = "Information: " + Resource.Translate("DTM.ActuatorDiscObjectMissing");
                Assert.Equal(new[] { objectMissing, objectMissing, "Information: " + Resource.Translate("DTM.ForestDetailsMissing") }, sample.Messages);
            }
        }

        [Fact]
        public void SavedSettingsAreReadBackAfterReopening()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                dtm.XMinMax = new MinMax(501000, 504000);
                dtm.Roughness = "0.05";
                dtm.Height = "800";
                dtm.CellsZ = 30;
                dtm.RefinementType = RefinementTypeEnum.SimpleRefinement;
                dtm.SmoothingType = SmoothingTypeEnum.GaussianSmoothing;
                using (new MessageBoxes())
                    dtm.ForestType = ForestTypeEnum.ForestFromRoughness;
                dtm.ForestCollection[0].ForestHeight = 30;
                dtm.ForestCollection.Add(new Forest { ForestHeight = 10, ForestCellsZ = 5 });
                sample.Caller.Save();

                var parameters = sample.Caller.ProjectParameters;
                // One forest was loaded and one added, so NumberForests is 2.
                Assert.Equal(new[] { 501000d, 504000d, 2 }, new[] { parameters.DTM[0].XMin, parameters.DTM[0].XMax, parameters.DTM[0].NumberForests });
                // The forest rows are saved with the added row, height 10, first and the loaded
                // one, height 30, second.
                Assert.Equal(new[] { 10f, 30f }, parameters.ForestList.Rows.Cast<ProjectParameters.ForestListRow>().Select(row => row.ForestHeight));
                Assert.Equal(new[] { 800, 30, (int)RefinementTypeEnum.SimpleRefinement },
                    new[] { parameters.CFD[0].Height, parameters.CFD[0].CellsZ, parameters.CFD[0].RefinementType });
                // X 501000..504000 has a third of 1000, so the refinement area starts at 502000.
                Assert.Equal(502000, parameters.CFD[0].SimpleRefinementXMin);
                // Saving clears the change flag.
                Assert.False(dtm.HasChanges());

                string saved = dtm.ToString();
                // Reopening reads the saved file back, so the settings' text matches what was
                // saved.
                sample.Open();
                dtm = sample.Project.DTMProperties;
                Assert.Equal(saved, dtm.ToString());
                Assert.Equal(new[] { 10f, 30f }, dtm.ForestCollection.Select(forest => forest.ForestHeight));
                // The added row's ForestCellsZ of 5 survives the round trip.
                Assert.Equal(5, dtm.ForestCollection[0].ForestCellsZ);
            }
        }

        [Fact]
        public void ARewrittenGridMovesTheRangeAndTellsTheUser()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                string grid = sample.File("dtm", "grid.gws");
                // Only the max values change: 505000 becomes 503000, and 6005000 becomes 6004000.
                File.WriteAllText(grid, File.ReadAllText(grid).Replace("505000", "503000").Replace("6005000", "6004000"));
                // Called directly, as the notice of a changed grid.gws.
                dtm.GridGWSChanged();

                Assert.Equal("500000; 503000", dtm.XMinMax.ToString());
                Assert.Equal("6000000; 6004000", dtm.YMinMax.ToString());
                // Middles of 500000..503000 and 6000000..6004000.
                Assert.Equal("501500 6002000", Spot(sample));
                Assert.True(dtm.HasChanges());
                Assert.Equal(new[] { "Info: The following changes were made in your property settings due to changes in the grid.gws file:" +
                    "\n\nTerrain module \n   - The X range was changed from (500000; 505000) to (500000; 503000)" +
                    "\n   - The Y range was changed from (6000000; 6005000) to (6000000; 6004000)" }, sample.Messages);

                // The rewritten ranges are still checked against the grid.
                dtm.XMinMax.Max = 504000;
                // 504000 lies past the new 503000, so the max is clamped back and a warning joins
                // the info message, making the two counted below.
                Assert.Equal("500000; 503000", dtm.XMinMax.ToString());

                // A second change within a second of the handled one is ignored.
                File.WriteAllText(grid, File.ReadAllText(grid).Replace("503000", "502000"));
                dtm.GridGWSChanged();
                // The range and the message count stay as they were after the first change.
                Assert.Equal("500000; 503000", dtm.XMinMax.ToString());
                Assert.Equal(2, sample.Messages.Count);
            }
        }
    }
}
