using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The map projection of the terrain module and its EPSG code (Global Mapper stand-in). </summary>
    public class ProjectionTests
    {
        [Fact]
        public void AnotherZoneGivesItsEpsgCodeAndIsWrittenIntoTheGrid()
        {
            using (var sample = new SampleProject().Open())
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                dtm.XMinMax = new MinMax(501000, 504000);
                string grid = sample.File("dtm", "grid.gws");
                string before = File.ReadAllText(grid);
                dtm.SaveGridGWSWhenChanged();
                Assert.Equal(before, File.ReadAllText(grid));

                // The PropertyGrid edits the expanded projection in place.
                TypeDescriptor.GetProperties(dtm.Projection)["Zone"].SetValue(dtm.Projection, 33);
                Assert.Equal("EPSG:32633", dtm.Projection.EPSGCode);
                Assert.True(dtm.HasChanges());
                dtm.SaveGridGWSWhenChanged();
                Assert.Equal(before.Replace(": 32\n", ": 33\n").Replace("EPSG:32632", "EPSG:32633"), File.ReadAllText(grid));

                // The grid was written after the range change, yet the terrain module counts as
                // changed after it, so reopening keeps the saved range.
                sample.Caller.Save();
                using (var boxes = new MessageBoxes())
                {
                    sample.Open();
                    Assert.Empty(boxes.Texts);
                }
                Assert.Equal("501000; 504000", sample.Project.DTMProperties.XMinMax.ToString());
                Assert.Equal("_UTM _WGS_84 33", sample.Project.DTMProperties.Projection.ToString());
            }
        }

        [Fact]
        public void AnEpsgCodeSetsProjectionDatumAndZone()
        {
            var projection = new Projection(ProjectionSystemEnum._UTM, 32, DatumEnum._WGS_84, "EPSG:32632");
            var changed = new List<string>();
            projection.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            projection.EPSGCode = "32733";
            Assert.Equal("_UTM _WGS_84 -33 EPSG:32733", projection + " " + projection.EPSGCode);
            projection.EPSGCode = "EPSG:4326";
            Assert.Equal("NONE NONE 0 EPSG:4326", projection + " " + projection.EPSGCode);

            // A code that the Global Mapper API does not know, or no code, is left empty.
            projection.EPSGCode = "12345";
            Assert.Equal("NONE NONE 0 ", projection + " " + projection.EPSGCode);
            projection.EPSGCode = "none";
            Assert.Equal("", projection.EPSGCode);

            projection.ProjectionSystem = ProjectionSystemEnum.UTM;
            projection.Datum = DatumEnum._WGS_84;
            projection.Zone = 31;
            Assert.Equal("_UTM _WGS_84 31 EPSG:32631", projection + " " + projection.EPSGCode);
            projection.Datum = DatumEnum.ADINDAN;
            Assert.Equal("_UTM ADINDAN 31 ", projection + " " + projection.EPSGCode);
            Assert.Equal(new[] { "EPSGCode", "EPSGCode", "EPSGCode", "EPSGCode" }, changed);
        }
    }
}
