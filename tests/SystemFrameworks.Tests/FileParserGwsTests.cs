using System;
using System.IO;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;
using Xunit;

namespace SystemFrameworks.Tests
{
    public class FileParserGwsTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "gws-" + Guid.NewGuid().ToString("N"));

        public FileParserGwsTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        private string Write(string text)
        {
            string file = Path.Combine(_folder, "grid.gws");
            File.WriteAllText(file, text);
            return file;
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
            Assert.Equal(CoordinateSystemDefinition.CoordinateSystem.Global, CoordinateSystemDefinition.GetCoordinateSystem(parser.Coordsys));
            Assert.Equal(ProjectionSystemEnum._UTM, parser.ProjectionSystem);
            Assert.Equal(DatumEnum._WGS_84, parser.Datum);
            Assert.Equal(32, parser.Zone);
            Assert.Equal("EPSG:32632", parser.EPSGCode);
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

            var error = Assert.Throws<ApplicationException>(() => parser.LoadValues());

            Assert.Contains("Could not read float values for _xMin and _xMax.", error.Message);
            Assert.Equal(0, parser.XMax);
            Assert.Equal(0, parser.Coordsys);
        }
    }
}
