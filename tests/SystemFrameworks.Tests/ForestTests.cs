/*
 * Tests the forest list of the terrain settings, both through its collection editor and through
 * the range checks on each forest value. Both tests open the sample project. The second test also
 * captures message boxes, so every refused value leaves a text whose order can be checked. Values
 * that are refused leave the property unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The forest list of the terrain module and its collection editor. </summary>
    public class ForestTests
    {
        [Fact]
        public void ForestsEditedInTheCollectionEditorFollowTheGridding()
        {
            // Opening the sample gives a project whose first forest is used below.
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                // With automatic gridding on, a forest hides its vertical cell count.
                dtm.AutomaticGridding = true;
                PropertyDescriptor collection = TypeDescriptor.GetProperties(dtm)["ForestCollection"];
                // The editor is the one the PropertyGrid would use for this property.
                var editor = (DescriptiveCollectionEditor)collection.GetEditor(typeof(UITypeEditor));

                // The collection form hands the edited items to SetItems when OK is pressed.
                var forest = new Forest { ForestHeight = 15, ForestRoughness = 0.8f };
                var items = new object[] { dtm.ForestCollection[0], forest };
                // SetItems is non-public on CollectionEditor, so it is called by reflection.
                MethodInfo setItems = typeof(System.ComponentModel.Design.CollectionEditor).GetMethod("SetItems", BindingFlags.NonPublic | BindingFlags.Instance);
                var edited = (List<Forest>)setItems.Invoke(editor, new object[] { dtm.ForestCollection, items });
                // The list is stored through the descriptor, the same way the grid stores it.
                collection.SetValue(dtm, edited);

                Assert.Equal(items, dtm.ForestCollection);
                Assert.Null(TypeDescriptor.GetProperties(forest, new Attribute[] { BrowsableAttribute.Yes })["ForestCellsZ"]);
                Assert.Equal("Forest with roughness 0.8", forest.ToString());
                // The new forest sorts before the sample's first forest.
                Assert.True(new ForestCompare().Compare(forest, dtm.ForestCollection[0]) < 0);
            }
        }

        [Fact]
        public void ForestValuesAreCheckedAgainstTheTerrainHeightAndCells()
        {
            using (var sample = new SampleProject().Open())
            using (var boxes = new MessageBoxes())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                var forest = new Forest();
                // Accepted: the model height has not yet been set to 50 at this point.
                forest.ForestHeight = 60;
                dtm.Height = "50";
                dtm.CellsZ = 10;
                // Now above the model height of 50, so refused.
                forest.ForestHeight = 55;
                forest.ForestHeight = -1;
                // 10 and then 0 are both refused, and the cell count stays at 3.
                forest.ForestCellsZ = 10;
                forest.ForestCellsZ = 0;
                // 0 and 10 are both refused, so the roughness bounds are exclusive.
                forest.ForestRoughness = 0;
                forest.ForestRoughness = 10;
                forest.ForestPorosity = 1.01f;
                forest.ForestC1 = -1;
                forest.ForestC2 = -1;
                // The height stays 60 after the model height drops to 50. Only new values are
                // checked.
                Assert.Equal(new object[] { 60f, 3, 0.5f, 0.3f, 0f, 0.1f },
                    new object[] { forest.ForestHeight, forest.ForestCellsZ, forest.ForestRoughness, forest.ForestPorosity, forest.ForestC1, forest.ForestC2 });

                // 50, equal to the model height, is accepted, as are 9 cells, roughness 9.9 and
                // porosity 1.
                forest.ForestHeight = 50;
                forest.ForestCellsZ = 9;
                forest.ForestRoughness = 9.9f;
                forest.ForestPorosity = 1;
                Assert.Equal(new object[] { 50f, 9, 9.9f, 1f },
                    new object[] { forest.ForestHeight, forest.ForestCellsZ, forest.ForestRoughness, forest.ForestPorosity });
                string height = "The forest height must be between 0 and the height of the model.";
                string cells = "The number of cells in the vertical direction to use for modelling the forest must be between 1 and the total number of vertical cells in the model.";
                string roughness = "The roughness value must be between 0 and 10.";
                // One message for each refused assignment, in the order the assignments were made.
                Assert.Equal(new[] { height, height, cells, cells, roughness, roughness, "The forest porosity must be within range [0,1].",
                    "Value must be non-negative!", "Resistive force constant must be non-negative!" }, boxes.Texts);
            }
        }
    }
}
