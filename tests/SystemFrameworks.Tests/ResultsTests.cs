/*
 * Tests ResultsProperties and its ResultsItemProperties: loading items from reduced results
 * written by Grid.WriteReducedResults, then adding, editing, removing, validating and saving them,
 * and reopening to check what was kept. Refused edits and warnings go to sample.Messages. Several
 * rules apply only at Save: too many heights or sectors are trimmed, and sectors without wind
 * field data are dropped.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> Job 1: the results module with its result items. </summary>
    public class ResultsTests
    {
        /// <summary>
        /// Each item is read by index and cast to the results item type that these tests inspect.
        /// </summary>
        private static ResultsItemProperties Item(SampleProject sample, int index)
        {
            return (ResultsItemProperties)sample.Project.ResultsProperties.GetItem(index);
        }

        [Fact]
        public void ResultItemsAreLoadedAddedEditedRemovedAndSavedBack()
        {
            using (var sample = new SampleProject())
            {
                // Reduced results for sectors 0, 90 and 180 are written before opening, so the
                // loaded project sees that wind field data.
                Grid.WriteReducedResults(sample, 0, 90, 180);
                sample.Open();
                ResultsProperties results = sample.Project.ResultsProperties;
                Assert.Equal(1, results.GetCount());
                Assert.Equal(ResultsVarEnum.SpeedScalarXYZ, Item(sample, 0).Variable);
                Assert.Equal("10;80", Item(sample, 0).Heights);
                Assert.Equal("0;180", Item(sample, 0).Sectors);

                // The first added item takes SpeedScalarX and the second takes SpeedScalarY, and
                // both copy the sectors "0;180". The second is removed again, leaving two items.
                results.AddItem(null);
                results.AddItem(null);
                ResultsItemProperties added = Item(sample, 1);
                Assert.Equal(ResultsVarEnum.SpeedScalarX, added.Variable);
                Assert.Equal(ResultsVarEnum.SpeedScalarY, Item(sample, 2).Variable);
                Assert.Equal("0;180", added.Sectors);
                results.RemoveItem(2);

                // Heights "120;40;" lose the trailing separator and are sorted to "40;120", and
                // sectors "90;0" come back as "0;90" after the reload.
                added.Variable = ResultsVarEnum.TurbulentIntensity;
                added.NormalisationType = ResultsTypeEnum.NormaliseScalar;
                added.Scalar = 0.5;
                added.Heights = "120;40;";
                added.Sectors = "90;0";
                Grid.Set(added, "Legend", "1; 9");
                Assert.Equal("40;120", added.Heights);
                Assert.True(results.HasChanges());
                sample.Caller.Save();
                Assert.Empty(sample.Messages);

                sample.Open();
                Assert.Equal(2, sample.Project.ResultsProperties.GetCount());
                Assert.Equal(ResultsVarEnum.SpeedScalarXYZ, Item(sample, 0).Variable);
                // Grid.State shows the display names of the enum values, one property per line.
                Assert.Equal("Variable=Turbulence intensity\nNormalisationType=Normalised to a scalar\nScalar=0.5\nHeights=40;120\nSectors=0;90\nLegend=1; 9",
                    Grid.State(Item(sample, 1)));
            }
        }

        [Fact]
        public void AScalarAboveOneIsKeptWhenReloadedAndCopiedToANewItem()
        {
            using (var sample = new SampleProject())
            {
                Grid.WriteReducedResults(sample, 0, 180);
                sample.Open();
                Item(sample, 0).NormalisationType = ResultsTypeEnum.NormaliseScalar;
                // A scalar of 2.5 is not clamped: it survives save and reload, and a newly added
                // item copies it.
                Item(sample, 0).Scalar = 2.5;
                sample.Caller.Save();

                sample.Open();
                Assert.Equal(2.5, Item(sample, 0).Scalar);
                sample.Project.ResultsProperties.AddItem(null);
                Assert.Equal(2.5, Item(sample, 1).Scalar);
            }
        }

        [Fact]
        public void EditsAreRefusedOrLimitedAsTheCodeLimitsThem()
        {
            using (var sample = new SampleProject())
            {
                // Wind field data is written for sectors 0 to 36 and 180. Sector 90 is therefore
                // absent, which matters at Save below.
                Grid.WriteReducedResults(sample, Enumerable.Range(0, 37).Concat(new[] { 180 }).ToArray());
                sample.Open();
                ResultsProperties results = sample.Project.ResultsProperties;

                // Normalising to a reference object needs a visible climatology, also when saved.
                Item(sample, 0).NormalisationType = ResultsTypeEnum.NormaliseReferenceObjects;
                ((ObjectProperties)sample.Project.ObjectsProperties.GetItem(0)).Visible = false;
                // Hiding the only visible climatology while item 0 normalises to reference objects
                // gives a warning, and Save then throws for that item.
                Assert.StartsWith("Warning: You no longer have a visible climatology object", sample.Messages.Single());
                Assert.StartsWith("Unable to save results variable SpeedScalarXYZ", Assert.Throws<System.ApplicationException>(() => sample.Caller.Save()).Message);
                Item(sample, 0).NormalisationType = ResultsTypeEnum.NotNormalised;
                sample.Messages.Clear();

                results.AddItem(null);
                ResultsItemProperties item = Item(sample, 1);

                // Each edit here is refused and reported in turn: SpeedScalarXYZ is already used,
                // reference objects need a visible climatology, the scalar is zero, "10;x" is not
                // a list of integers, and legend "5; 1" has its minimum above its maximum. The
                // state keeps the earlier values.
                item.Variable = ResultsVarEnum.SpeedScalarXYZ;
                item.NormalisationType = ResultsTypeEnum.NormaliseReferenceObjects;
                item.Scalar = 0;
                item.Heights = "10;x";
                Grid.Set(item, "Legend", "5; 1");
                Assert.Equal("Variable=Speed X\nNormalisationType=Not normalised\nScalar=1\nHeights=10;80\nSectors=0;180\nLegend=0; 0", Grid.State(item));
                Assert.Equal(new[] {
                    "Error: You have already specified values for the variable: Speed XYZ",
                    "Error: You must define at least one visible climatology in the Objects module if you want to normalize to a reference object",
                    "Error: Scalar value must not be zero!",
                    "Error: Values should be a list of integers separated by ';'",
                    "Input error: Minimum value must be smaller than maximum value!" },
                    sample.Messages);
                sample.Messages.Clear();

                // Sectors are sorted within 0..359; heights and sectors are limited when saved.
                item.Sectors = "400;180;90;0";
                // Worked example: 400 is outside 0..359 and is dropped, and the rest are sorted to
                // "0;90;180".
                Assert.Equal("0;90;180", item.Sectors);
                // Emptying the heights is allowed but warns that the variable will be left out.
                item.Heights = "";
                Assert.Equal("Warning: The variable SpeedScalarX will not be included in the results because no heights are specified.", sample.Messages.Single());
                // Item 0 gets 21 heights, ending in 500, and 37 sectors 0..36, so Save has
                // something to trim.
                Item(sample, 0).Heights = string.Join(";", Enumerable.Range(1, 20)) + ";500";
                Item(sample, 0).Sectors = string.Join(";", Enumerable.Range(0, 37));
                sample.Messages.Clear();
                sample.Caller.Save();
                // Save keeps the first 20 heights and the first 36 sectors (0..35), and warns that
                // 500 exceeds the maximum of 300. It also drops sector 90 from item 1 because no
                // wind field data was written for it.
                Assert.Equal("1;2;3;4;5;6;7;8;9;10;11;12;13;14;15;16;17;18;19;20", Item(sample, 0).Heights);
                Assert.Equal(string.Join(";", Enumerable.Range(0, 36)), Item(sample, 0).Sectors);
                Assert.Equal("0;180", item.Sectors);
                Assert.Equal(new[] {
                    "Warning: Module results: \n  - The variable SpeedScalarXYZ specifies too many sectors; only the first 36 sectors are included in the list."
                        + "\n  - Maximum height of the reduced wind field database, as defined by the Wind Field module, is 300."
                        + "\n  - The variable SpeedScalarXYZ specifies too many heights; only the first 20 heights are included in the list.",
                    "Warning: Module results: \n  - Non-existent wind field data for sector(s) 90, they are removed from the list."
                        + "\n  - The variable SpeedScalarX will not be included in the results because no heights are specified." }, sample.Messages);

                // Every variable used: no further item can be added.
                sample.Messages.Clear();
                // The count stops at 15, so the last call in the loop is refused. For example,
                // starting from two items, 14 calls are made, 13 succeed and one reports the
                // error.
                for (int i = results.GetCount(); i <= 15; i++)
                    results.AddItem(null);
                Assert.Equal(15, results.GetCount());
                Assert.Equal("Error: All possible variables have been specified", sample.Messages.Single());

                // The first item of an empty list takes height 50 and the wind field's sectors.
                while (results.GetCount() > 0)
                    results.RemoveItem(0);
                // The first item added to an emptied list gets height 50 and the wind field's
                // twelve sectors, 0 to 330 in steps of 30.
                results.AddItem(null);
                Assert.Equal("Variable=Speed X\nNormalisationType=Not normalised\nScalar=1\nHeights=50\nSectors=0;30;60;90;120;150;180;210;240;270;300;330\nLegend=0; 0",
                    Grid.State(Item(sample, 0)));
            }
        }
    }
}
