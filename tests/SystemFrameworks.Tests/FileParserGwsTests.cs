/*
 * Tests how grid file (.gws) headers are read and written back. Each test writes a header to a
 * temporary file, builds a FileParserGws on it and calls LoadValues before reading any property.
 * The tests check four things: the extent and projection values read, the error raised for a
 * broken extent, clamping of positions by ValidateX and ValidateY, and when WriteValues rewrites
 * the projection lines. The parser keeps its path, so later edits to the file on disk are seen by
 * later calls.
 */
using System;
using System.IO;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The header of a grid file (.gws): values read, positions clamped, projection lines rewritten. </summary>
    public class FileParserGwsTests : TempFolder
    {
        /// <summary>
        /// Every test here works on a single file named grid.gws in the test's temporary folder.
        /// </summary>
        private string Write(string text)
        {
            return Write("grid.gws", text);
        }

        [Fact]
        public void LoadValuesReadsExtentCoordinateSystemAndProjection()
        {
            var parser = new FileParserGws(Write(
                "#nodes nxp nyp     : 3 3\n" +
                "coord              : 3\n" +
                "ext. xmin xmax     : 500000 501000.5\n" +
                "ext. ymin ymax     : -200 6001000\n" +
                "Horizontal datum   : 23\n" +
                "Projection         : UTM\n" +
                "Zone               : 32\n" +
                "EPSG code          : EPSG:32632\n\nHEIGHT\n1 2 3\n"));

            parser.LoadValues();

            Assert.Equal(500000, parser.XMin);
            Assert.Equal(501000.5, parser.XMax);
            Assert.Equal(-200, parser.YMin);
            Assert.Equal(6001000, parser.YMax);
            // The coord value 3 maps to the Global coordinate system, and datum number 23 is read
            // as _WGS_84.
            Assert.Equal(CoordinateSystemDefinition.CoordinateSystem.Global, CoordinateSystemDefinition.GetCoordinateSystem(parser.Coordsys));
            Assert.Equal(ProjectionSystemEnum._UTM, parser.ProjectionSystem);
            Assert.Equal(DatumEnum._WGS_84, parser.Datum);
            Assert.Equal(32, parser.Zone);
            Assert.Equal("EPSG:32632", parser.EPSGCode);
            // 600000 lies beyond xmax, so it is clamped to 501000.5.
            Assert.Equal(501000.5, parser.ValidateX(600000));
        }

        [Fact]
        public void LoadValuesRefusesAHeaderWithOneExtentValueAndClearsTheExtent()
        {
            var parser = new FileParserGws(Write(
                "#nodes nxp nyp     : 3 3\n" +
                "coord              : 1\n" +
                "ext. xmin xmax     : 500000\n" +
                "ext. ymin ymax     : 0 100\n"));

            // The xmin/xmax line carries one number where two are needed.
            var error = Assert.Throws<ApplicationException>(() => parser.LoadValues());

            Assert.Contains("Could not read float values for _xMin and _xMax.", error.Message);
            // After the failure, XMax and Coordsys are both 0, even though the coord line, which
            // comes before the extent lines, said 1.
            Assert.Equal(0, parser.XMax);
            Assert.Equal(0, parser.Coordsys);
        }

        [Fact]
        public void ValidateYClampsIntoTheExtentOfAHeaderWithoutProjectionLines()
        {
            var parser = new FileParserGws(Write(
                "#nodes nxp nyp     : 2 2\n" +
                "co-ord             : 1\n" +
                "ext. xmin xmax     : 0 1000\n" +
                "ext. ymin ymax     : 200 700\n\nHEIGHT\n1 2\n3 4\n"));

            parser.LoadValues();

            Assert.Equal(1, parser.Coordsys);
            // With no projection lines in the header, the EPSG code stays null.
            Assert.Null(parser.EPSGCode);
            // -5 is raised to ymin 200, 6000000 is lowered to ymax 700, and 450.5 lies inside the
            // extent and is kept. ValidateX(-1) is raised to xmin 0.
            Assert.Equal(new[] { 200.0, 700, 450.5, 0 },
                new[] { parser.ValidateY(-5), parser.ValidateY(6000000), parser.ValidateY(450.5), parser.ValidateX(-1) });
            File.Delete(parser.GwsFileName);
            // ValidateY looks at the file on each call, so it fails once the file is gone.
            Assert.Contains("does not exist", Assert.Throws<ApplicationException>(() => parser.ValidateY(300)).Message);
        }

        [Fact]
        public void WriteValuesRewritesTheProjectionLinesOnlyAfterAChangeAndKeepsTheHeights()
        {
            string header = "#nodes nxp nyp     : 2 2\ncoord              : 3\next. xmin xmax     : 500000 501000\next. ymin ymax     : 6000000 6001000\n";
            string file = Write(header + "Horizontal datum   : 23\nProjection         : UTM\nZone               : 32\nEPSG code          : EPSG:32632\n\nHEIGHT\n1 2\n3 4\n");
            var parser = new FileParserGws(file);
            parser.LoadValues();
            // With the Zone line removed from disk, WriteValues can only bring it back by
            // rewriting the projection lines.
            File.WriteAllText(file, File.ReadAllText(file).Replace("Zone               : 32\n", ""));
            parser.Zone = 32;
            parser.Datum = DatumEnum._WGS_84;
            // Zone and datum are set to the values already loaded, so nothing counts as changed
            // and the file is left as it is.
            parser.WriteValues();
            Assert.DoesNotContain("Zone", File.ReadAllText(file));

            parser.Zone = 33;
            parser.EPSGCode = "EPSG:32633";
            // A new zone and EPSG code cause all four projection lines to be written, and the
            // HEIGHT block is kept.
            parser.WriteValues();
            Assert.Equal(header + "Horizontal datum   : 23\nProjection         : UTM\nZone               : 33\nEPSG code          : EPSG:32633\n\nHEIGHT\n1 2\n3 4\n",
                File.ReadAllText(file).Replace("\r", ""));

            // A header with no projection lines, where a blank line and a Source terrain line come
            // before HEIGHT.
            File.WriteAllText(file, header + "\nSource terrain     : map.xyz\nHEIGHT\n1 2\n");
            parser = new FileParserGws(file);
            parser.LoadValues();
            parser.ProjectionSystem = ProjectionSystemEnum._UTM;
            parser.Datum = DatumEnum._WGS_84;
            parser.Zone = -33;
            parser.EPSGCode = "EPSG:32733";
            // The zone is negative and the EPSG code is a southern one. Reading the file again
            // returns both, and ymax is unchanged.
            parser.WriteValues();
            parser.LoadValues();
            Assert.Equal("_UTM _WGS_84 -33 EPSG:32733 6001000", parser.ProjectionSystem + " " + parser.Datum + " " + parser.Zone + " " + parser.EPSGCode + " " + parser.YMax);
            // The new lines are placed after the extent, before the blank line, and the lines that
            // followed stay in order.
            Assert.EndsWith("\nEPSG code          : EPSG:32733\n\nSource terrain     : map.xyz\nHEIGHT\n1 2\n", File.ReadAllText(file).Replace("\r", ""));
        }
    }
}
