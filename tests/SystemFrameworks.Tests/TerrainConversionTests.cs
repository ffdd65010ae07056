/*
 * Checks the terrain-conversion settings object without a project. Its constructor takes the
 * starting X and Y bounds, a fifth number and a callback that runs after each area assignment it
 * accepts. Bounds outside the starting extent are clamped. A bound that crosses its partner is
 * refused with a modal message box. The resolution is recomputed only on request and kept within
 * limits that these tests pin down.
 */
using SystemFrameworks.DataObject;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The area and resolution of a terrain conversion, as its dialog uses them. </summary>
    public class TerrainConversionTests
    {
        [Fact]
        public void TheAreaStaysInTheStartingExtentAndGivesTheResolution()
        {
            int updates = 0;
            var conversion = new TerrainConversionProperties(500000, 501000, 6000000, 6000500, 100, () => updates++);
            Assert.Equal(11, conversion.ResolutionXY);

            // Values outside the starting extent are clamped rather than refused: 499000 becomes
            // 500000 and 6009000 becomes 6000500. Each of the three assignments still runs the
            // callback, so the count is 3.
            conversion.XPosMin = 499000;
            conversion.XPosMax = 500600;
            conversion.YPosMax = 6009000;
            Assert.Equal("500000 500600 6000000 6000500 3", conversion.XPosMin + " " + conversion.XPosMax + " " +
                conversion.YPosMin + " " + conversion.YPosMax + " " + updates);

            // Area edits alone leave the resolution at 11, and UpdateResolution gives 7 for the
            // smaller area. Assigned values are cut to whole numbers, so 20.7 gives 20, and 2 is
            // raised to 7.
            conversion.UpdateResolution();
            Assert.Equal(7, conversion.ResolutionXY);
            conversion.ResolutionXY = 20.7f;
            Assert.Equal(20, conversion.ResolutionXY);
            conversion.ResolutionXY = 2;
            Assert.Equal(7, conversion.ResolutionXY);
        }

        [Fact]
        public void AReversedBoundIsRefusedWithAMessageAndRangesAreReordered()
        {
            int updates = 0;
            var conversion = new TerrainConversionProperties(0, 1000, 0, 500, 100, () => updates++);
            // MessageBoxes clicks the modal boxes away on a watcher thread and keeps their texts.
            // Neither refused bound runs the callback, so the count stays 0.
            using (var boxes = new MessageBoxes())
            {
                conversion.XPosMin = 1200;
                conversion.YPosMax = -10;
                Assert.Equal(new[] { "Invalid value! It is outside of the allowed range: [0, 1000]!",
                    "Invalid value! It is outside of the allowed range: [0, 500]!" }, boxes.Texts);
            }
            Assert.Equal("0 1000 0 500 0", conversion.XPosMin + " " + conversion.XPosMax + " " + conversion.YPosMin + " " + conversion.YPosMax + " " + updates);

            // The first and third numbers form X and the second and fourth form Y, each pair
            // reordered. Mins round up and maxes round down: 200.2 and 800.5 give 201 to 800, and
            // 99.5 and 400.2 give 100 to 400.
            conversion.UpdateRangesAndResolution(800.5f, 400.2f, 200.2f, 99.5f);
            Assert.Equal("201 800 100 400 6", conversion.XPosMin + " " + conversion.XPosMax + " " +
                conversion.YPosMin + " " + conversion.YPosMax + " " + conversion.ResolutionXY);
            // A negative cell count gives a resolution of 0 instead of an exception.
            conversion.SetMaxCellsX(-5);
            Assert.Equal(0, conversion.ResolutionXY);
        }

        [Fact]
        public void TheAreaIsEditedWithoutARegionUpdate()
        {
            // A null callback is allowed, and the setters still apply each edit.
            var conversion = new TerrainConversionProperties(0, 1000, 0, 500, 100, null);
            conversion.XPosMin = 100;
            conversion.XPosMax = 900;
            conversion.YPosMin = 50;
            conversion.YPosMax = 450;
            Assert.Equal("100 900 50 450", conversion.XPosMin + " " + conversion.XPosMax + " " + conversion.YPosMin + " " + conversion.YPosMax);
        }
    }
}
