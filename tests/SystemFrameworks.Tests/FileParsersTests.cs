/*
 * Tests the small readers: the climatology header, the terrain log, the power curve hub height,
 * the sea heights in the objects log, and the sectors in the wind field log. Each test writes a
 * short file to the temporary folder, or uses the sample project copied next to the test binaries.
 * It then calls the parser's single reading method and checks either the values returned or the
 * exception message.
 */
using System;
using System.IO;
using SystemFrameworks.Utils;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary>
    /// The small parsers: climatology header (.wws, .tws), dtm.log, power curve hub height, objects
    /// log heights and the sectors of the wind field log.
    /// </summary>
    public class FileParsersTests : TempFolder
    {
        /// <summary>
        /// The sample project folder in the test output directory.
        /// </summary>
        private static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleProject");

        private static string Text(FileParserWws.WwsData data)
        {
            return data.XPos + " " + data.YPos + " " + data.Coordsys + " " + data.ZPos + " " + data.SectorCount + " " + data.BinCount;
        }

        [Fact]
        public void WwsHeaderOfTheSampleWithCountsThatATwsFileOrAWwsWithoutThemLeavesAtZero()
        {
            // The sample's Mast.wws gives 12 sectors and 30 bins.
            Assert.Equal("501000 6001000 3 80 12 30", Text(new FileParserWws(Path.Combine(Sample, "climatology", "Mast.wws")).GetWwsData(false)));

            string header = "site position      : 250.5 -300\nco-ord             : 1\nmeasurement height : 45.5\n";
            // This .tws file has sector and bin lines, but with the argument true the counts stay
            // 0.
            Assert.Equal("250.5 -300 1 45.5 0 0", Text(new FileParserWws(Write("a.tws", header + "number of sectors  : 12\nnumber of bins     : 30\n")).GetWwsData(true)));
            Assert.Equal("250.5 -300 1 45.5 0 0", Text(new FileParserWws(Write("b.wws", header)).GetWwsData(false)));
        }

        [Fact]
        public void WwsHeaderErrorsSayWhichValueIsMissing()
        {
            var error = Assert.Throws<ApplicationException>(() => new FileParserWws(Write("a.wws", "site position      : 501000\ncoord              : 3\n")).GetWwsData(false));
            // A site position with only one number is refused, and the message ends with the file
            // name and the missing values.
            Assert.EndsWith("a.wws': Could not find float values X and Y for site position.", error.Message);
            error = Assert.Throws<ApplicationException>(() => new FileParserWws(Write("b.wws", "site position      : 1 2\ncoord              : 3\nmeasurement height : -80\n")).GetWwsData(false));
            // A measurement height of -80 is refused with the height message.
            Assert.EndsWith("b.wws': Could not find float value for height.", error.Message);
        }

        [Fact]
        public void DtmLogGivesRangesTopHeightAndHalfTheFirstLayerRoundedUp()
        {
            // The x line is separated by a tab and the y line comes first. Both are still read by
            // their key.
            string ranges = "UTM33 (y)  = 6000000 6005000.5\nUTM33 (x)\t= 500000 505000\ncfd_height_top = 2500\n";
            var data = new FileParserDtmLog(Write("dtm.log", ranges + "\n  max hoeyde\n   1 20\n   2 45\n")).GetDtmLogData();
            // The ranges come from the (x) and (y) lines and the top height from cfd_height_top.
            // MinHeight is 13, taken from the table under the max hoeyde line.
            Assert.Equal("500000 505000 6000000 6005000.5 2500 13", data.RangeX.Min + " " + data.RangeX.Max + " " + data.RangeY.Min + " " +
                data.RangeY.Max + " " + data.MaxHeight + " " + data.MinHeight);

            // Without that line the log is refused.
            var error = Assert.Throws<ApplicationException>(() => new FileParserDtmLog(Write("dtm.log", ranges)).GetDtmLogData());
            Assert.Contains("Could not find the line that starts with 'max hoeyde'", error.Message);
        }

        [Fact]
        public void HubHeightOfThePowerCurveIs80WithoutTheLineAndRefusesASecondColon()
        {
            Assert.Equal(80, FileParserPWC.GetHubHeight(Path.Combine(Sample, "Layout1", "object", "dummy_2000.pws")));
            // "Hub height" with a capital letter is skipped, and the first lowercase line gives
            // 95, with its spaces trimmed. The later 70 is ignored.
            Assert.Equal(95, FileParserPWC.GetHubHeight(Write("a.pws", "name : a\nHub height : 60\nhub height     :  95 \nhub height : 70\n")));
            Assert.Equal(80, FileParserPWC.GetHubHeight(Write("b.pws", "name : b\n")));
            // A second colon in the value makes the line unreadable.
            Assert.Throws<ApplicationException>(() => FileParserPWC.GetHubHeight(Write("c.pws", "hub height : 9:5\n")));
        }

        [Fact]
        public void ObjectsLogHeightIsTheLastSeaHeightBeforeTheObjectName()
        {
            // "z (sea)= 98.25" has no space before "=", and " T2 " is padded with spaces. Both are
            // still matched.
            string log = Write("objects.log", "z (sea) = 120.5\nID_text = T1\nz (sea)= 98.25\nx = 3\nID_text =  T2 \nID_text = T3\n");
            double z;
            Assert.True(FileParserObjectsLog.ReadHeightFromObjectLog(log, "T2", out z));
            Assert.Equal(98.25, z);
            Assert.True(FileParserObjectsLog.ReadHeightFromObjectLog(log, "T1", out z));
            Assert.Equal(120.5, z);
            // A name that is not in the log returns false.
            Assert.False(FileParserObjectsLog.ReadHeightFromObjectLog(log, "T4", out z));
            // A height line with no "=" cannot be read, so the lookup fails.
            Assert.False(FileParserObjectsLog.ReadHeightFromObjectLog(Write("bad.log", "z (sea) 120\nID_text = T1\n"), "T1", out z));
        }

        [Fact]
        public void WindFieldLogSectorsAreTheThirdItemsOfThreeCharactersOnceEachUpToAnEmptyLine()
        {
            string header = "start seconds sector end\n";
            string log = Write("windfield_log.dat", header + "20070620_190000 1182366000 030 20070620_191032\n" +
                "20070620_191100 1182367860 000 20070620_192000\n20070620_192100 1182368460 030 20070620_193000\n" +
                "20070620_193100 1182369060 30 20070620_194000\n\n20070620_194100 1182369660 060 20070620_195000\n");
            // "030" is listed once, and "30" is dropped because it is only two characters long.
            // The 060 after the blank line is never read.
            Assert.Equal(new[] { "030", "000" }, new FileParserWindFieldLog(log).GetSectors());
            // A log with only a header gives a single empty string, not an empty array.
            Assert.Equal(new[] { "" }, new FileParserWindFieldLog(Write("empty.dat", header)).GetSectors());
        }
    }
}
