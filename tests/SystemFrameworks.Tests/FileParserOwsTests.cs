/*
 * Tests how object layout files (.ows) are read in each supported version and written as an
 * export. Each layout comes from text written to a temporary file and loaded by
 * FileParserOws.LoadObjects. Each object row is then flattened by Rows into one string of its
 * columns, with defaults filled in. The write tests export a layout with WriteOwsFile, using an
 * objects log for heights, and then read the output back. ContainingDuplicates is checked against
 * names that differ only in case.
 */
using System;
using System.IO;
using System.Linq;
using SystemFrameworks.DataSet;
using SystemFrameworks.Utils;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The objects file (.ows): the layouts of each version read, the export written, duplicate names. </summary>
    public class FileParserOwsTests : TempFolder
    {
        /// <summary>
        /// The title line that opens the object section. Every version tested puts it before the
        /// rows.
        /// </summary>
        private const string Titles = "object_point       :  type name coord x-pos y-pos z-pos\n";
        /// <summary>
        /// The indent that starts each object row.
        /// </summary>
        private const string Row = "                      ";

        private LayoutParameters Load(string text)
        {
            return new FileParserOws(Write("layout.ows", text)).LoadObjects();
        }

        private static string[] Rows(LayoutParameters layout)
        {
            // Lists the columns in a fixed order, and ends with whether the row belongs to the
            // first Objects row.
            return layout.ObjectPoint.Cast<LayoutParameters.ObjectPointRow>().Select(r => string.Join(" ", r.Type, r.IDText, r.Coord, r.Xpos, r.Ypos, r.Zpos, r.ObjectFileName, r.IDHtml,
                r.IsVisible, r.WecsClimFileName, r.HubHeight, r.RotorDiameter, r.RotationSpeed, r.FacingWindDirection, r.NumberofSectors,
                r.NumberofBins, r.IsTwsFile, r.ObjectsRow == layout.Objects[0])).ToArray();
        }

        private static string Current()
        {
            // A version 510 layout. The comment line and the blank line between the rows must be
            // skipped.
            return "EvbeRen version    :  510\n" + Titles +
                Row + "4 T1 3 500000 0 80 90.6 turbine_80.in 1 dummy_2000.pws 0 16 40 12 200\n# comment\n\n" +
                Row + "5 M1 1 100.5 200.25 60.5 0 climatology_80.in 0 Mast.wws 1 16 40 x\n";
        }

        [Fact]
        public void LoadObjectsReadsTheColumnsOfTheCurrentVersion()
        {
            // The turbine's rotor 90.6 is read as 90, and its hub height is its z-pos 80. The
            // file's 16 sectors and 40 bins are replaced by 12 and 50. The mast takes 16, 40 and
            // the tws flag from its row. Its rotation speed is "x", not a number, and comes out as
            // 25, with facing direction 180.
            Assert.Equal(new[] {
                "4 T1 3 500000 0 80 turbine_80.in T1 True dummy_2000.pws 80 90 12 200 12 50 False True",
                "5 M1 1 100.5 200.25 60.5 climatology_80.in M1 False Mast.wws 0 0 25 180 16 40 True True" }, Rows(Load(Current())));
        }

        [Fact]
        public void LoadObjectsMarksTheVisibleObjectsActive()
        {
            // The first row is visible (1) and the second is not (0), so only the first row is
            // active.
            Assert.Equal(new[] { true, false }, Load(Current()).ObjectPoint.Cast<LayoutParameters.ObjectPointRow>().Select(r => r.IsActive));
        }

        [Fact]
        public void AWrittenLayoutReadsBackWithItsObjects()
        {
            LayoutParameters layout = Load(Current());
            string ows = Path.Combine(_folder, "export.ows");
            // The log supplies a sea height for T1 only.
            FileParserOws.WriteOwsFile(Write("objects.log", "z (sea) = 150.5\nID_text = T1\n"), layout, 32, "510", ows);
            Assert.Equal(Rows(layout), Rows(new FileParserOws(ows).LoadObjects()));
        }

        [Fact]
        public void LoadObjectsReadsTheOlderLayoutsWithTheirDefaults()
        {
            // Without a version line, the row's own html name is kept. A box with visible 0 gets
            // "none" as its climate file and hub height 0.
            Assert.Equal(new[] {
                "4 T1 3 500000 0 80 turbine_80.in T1.html True dummy_2000.pws 80 60 10 180 12 50 False True",
                "1 B1 3 10 20 5 box_scale.in B1.html False none 0 0 25 180 12 50 False True" },
                Rows(Load("Zone : 32\n" + Titles + Row + "4 T1 3 500000 0 80 turbine_80.in T1.html 1 0 dummy_2000.pws ext\n" +
                    Row + "1 B1 3 10 20 5 box_scale.in B1.html 0 1 ext\n")));
            // For version 450, reading stops at the "end" line, so the T9 row is never read.
            Assert.Equal(new[] { "4 T2 3 1 2 70 turbine_80.in T2 True dummy_2000.pws 70 60 10 180 12 50 False True" },
                Rows(Load("EvbeRen version : 450\n" + Titles + Row + "4 T2 3 1 2 70 turbine_80.in 1 dummy_2000.pws\nend\n" + Row + "4 T9\n")));
            // The version key matches in any case and without a space before the colon. For
            // version 460, the rotor 85.7 is read as 85, while the other trailing values give way
            // to the defaults.
            Assert.Equal(new[] { "4 T3 3 1 2 70 turbine_80.in T3 True dummy_2000.pws 70 85 10 180 12 50 False True" },
                Rows(Load("evberen VERSION: 460\n" + Titles + Row + "4 T3 3 1 2 70 85.7 turbine_80.in 1 dummy_2000.pws 0 16 40 12 200\n")));
        }

        [Fact]
        public void LoadObjectsRefusesVersion999AndSaysWhatIsMissing()
        {
            Func<string, string> error = text => Assert.Throws<ApplicationException>(() => Load(text)).Message;
            // The error message names the file and then the version that is not supported.
            Assert.Contains("': Does not support version 999", error("EvbeRen version : 999\n" + Titles + Row + "4 T1 3 1 2 70 t.in 1 p.pws\n"));
            Assert.Contains("does not contain an OBJECTS POINT section.", error("EvbeRen version : 510\n"));
            Assert.Contains("should find an integer after the colon: EvbeRen version : 4.8", error("EvbeRen version : 4.8\n" + Titles));
            // A version 450 row that ends before the visible column.
            Assert.Contains("No value found for parameter 'visible'", error("EvbeRen version : 450\n" + Titles + Row + "4 T1 3 1 2 70 t.in\n"));
            Assert.Contains("No value found for parameter 'name'", error("EvbeRen version : 450\n" + Titles + Row + "4\n"));
        }

        [Fact]
        public void WriteOwsFileWritesLongitudeLatitudeOfTheZoneAndTheLoggedHeights()
        {
            LayoutParameters layout = Load(Current());
            layout.ObjectPoint[1].Xpos = 500000;
            // A y of 10000000 at the central easting.
            layout.ObjectPoint[1].Ypos = 10000000;
            string log = Write("objects.log", "z (sea) = 150.5\nID_text = T1\n");
            string ows = Path.Combine(_folder, "export.ows");

            FileParserOws.WriteOwsFile(log, layout, 32, "510", ows);
            string[] lines = File.ReadAllLines(ows);
            // The export starts with the version line, then the zone line.
            Assert.Equal(new[] { "EvbeRen version    :  510", "Zone               :  32" }, lines.Take(2).Select(l => l.TrimEnd()));
            Assert.Equal("object_point : type name coord x-pos y-pos longitude latitude hasl z-pos hubheight rotor visualisation visible .pws/.wws istws " +
                "numberofsectors numberofbins rot.speed facingwinddir", string.Join(" ", lines[2].Split((char[])null, StringSplitOptions.RemoveEmptyEntries)));
            string[] turbine = lines[3].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Longitude and latitude (columns 5 and 6) are left out of this comparison. 150.5 is
            // T1's sea height taken from the log.
            Assert.Equal("4 T1 3 500000 0 150.5 80 80 90 turbine_80.in 1 dummy_2000.pws 0 12 50 12 200",
                string.Join(" ", turbine.Take(5).Concat(turbine.Skip(7))));
            // At easting 500000 and northing 0 in UTM zone 32, the point lies at 9 degrees east on
            // the equator.
            Assert.Equal(9, double.Parse(turbine[5]), 6);
            Assert.Equal(0, double.Parse(turbine[6]), 6);
            Assert.StartsWith(Row + "5", lines[4]);
            // M1 has no entry in the log, so its sea height is 0.
            Assert.Equal("0 60.5", string.Join(" ", lines[4].Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Skip(7).Take(2)));

            // With zone -33, the same mast is read as a southern point. Northing 10000000 then
            // gives latitude 0 at 15 degrees east.
            FileParserOws.WriteOwsFile(log, layout, -33, "510", ows);
            string[] south = File.ReadAllLines(ows)[4].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(15, double.Parse(south[5]), 6);
            Assert.Equal(0, double.Parse(south[6]), 6);
        }

        [Fact]
        public void ContainingDuplicatesComparesTheNamesExactly()
        {
            string text = Current();
            Assert.False(FileParserOws.ContainingDuplicates(Load(text)));
            // "t1" differs from "T1" only in case, so it does not count as a duplicate.
            Assert.False(FileParserOws.ContainingDuplicates(Load(text.Replace("M1", "t1"))));
            Assert.True(FileParserOws.ContainingDuplicates(Load(text.Replace("M1", "T1"))));
            // An empty layout has no duplicates.
            Assert.False(FileParserOws.ContainingDuplicates(new LayoutParameters()));
        }
    }
}
