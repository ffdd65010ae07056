/*
 * Checks coordinate handling against the sample terrain: moving a site between global and local
 * positions, range checks and their messages, UTM to longitude and latitude, coordinate system
 * codes, enum texts and module names. The terrain tests open a fresh sample through Sample, which
 * can first rewrite the grid file's coord code so that the same extent opens as a local terrain.
 * They then read the project's DTMProperties and pass it to the CoordSysUtility calls. The UTM,
 * code, enum and module tests need no sample.
 */
using System;
using System.IO;
using System.Linq;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;
using Xunit;
using Coord = SystemFrameworks.Enums.CoordinateSystemDefinition.CoordinateSystem;

namespace SystemFrameworks.Tests
{
    /// <summary>
    /// Site positions on the sample terrain (500000..505000, 6000000..6005000), the coordinate
    /// system codes, the enum texts and the module names.
    /// </summary>
    public class CoordinatesTests
    {
        /// <summary>
        /// xUnit builds a new instance for each fact, so the environment is started before every
        /// test.
        /// </summary>
        public CoordinatesTests()
        {
            SampleProject.StartEnvironment();
        }

        /// <summary> The sample, its grid file made local when asked. </summary>
        private static SampleProject Sample(bool localTerrain)
        {
            var sample = new SampleProject();
            // The grid file is edited before Open, so the project reads the changed coord code.
            string grid = sample.File("dtm", "grid.gws");
            if (localTerrain)
                File.WriteAllText(grid, File.ReadAllText(grid).Replace("coord              : 3", "coord              : 1"));
            return sample.Open();
        }

        [Fact]
        public void ASiteMovesBetweenGlobalAndLocalOnTheSampleTerrain()
        {
            using (var sample = Sample(false))
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                double x = 502000, y = 6001000;
                Coord coord = Coord.Global;
                // The terrain starts at X 500000 and Y 6000000, so global (502000, 6001000)
                // becomes local (2000, 1000), and coord, passed by ref, is set to the target
                // system.
                CoordSysUtility.TranslateCoordinates(ref x, ref y, ref coord, Coord.Local, ObjectType.WECS, dtm);
                Assert.Equal((2000.0, 1000.0, Coord.Local), (x, y, coord));
                CoordSysUtility.TranslateCoordinates(ref x, ref y, ref coord, Coord.Global, ObjectType.WECS, dtm);
                Assert.Equal((502000.0, 6001000.0, Coord.Global), (x, y, coord));

                // The middle of X 500000..505000 is 502500 and that of Y is 6002500; the local
                // ranges run 0..5000, giving 2500 for both.
                Assert.Equal(new[] { 502500f, 6002500f, 2500f, 2500f }, new[] {
                    CoordSysUtility.CalculateMiddleXRange(Coord.Global, dtm), CoordSysUtility.CalculateMiddleYRange(Coord.Global, dtm),
                    CoordSysUtility.CalculateMiddleXRange(Coord.Local, dtm), CoordSysUtility.CalculateMiddleYRange(Coord.Local, dtm) });
            }
        }

        [Fact]
        public void BothEndsOfTheRangeAreInsideAndALocalPositionIsCheckedAgainstTheWidth()
        {
            using (var sample = Sample(false))
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                // These calls assert nothing and pass when no exception is thrown; the bounds are
                // inclusive, and a local position is checked against 0 up to the width, 5000.
                CoordSysUtility.IsXPosValid(500000, Coord.Global, dtm);
                CoordSysUtility.IsXPosValid(505000, Coord.Global, dtm);
                CoordSysUtility.IsXPosValid(0, Coord.Local, dtm);
                CoordSysUtility.IsYPosValid(6000000, Coord.Global, dtm);
                CoordSysUtility.IsYPosValid(6005000, Coord.Global, dtm);
                CoordSysUtility.IsYPosValid(5000, Coord.Local, dtm);

                // One unit past either end throws ApplicationException, and the message quotes the
                // range in the system asked for.
                Assert.Equal(new[] {
                    "Please note that this location is outside the X-range of the terrain (500000 to 505000)",
                    "Please note that this location is outside the X-range of the terrain (0 to 5000)",
                    "Please note that this position is outside the Y-range of the terrain (6000000 to 6005000)",
                    "Please note that this position is outside the Y-range of the terrain (0 to 5000)" }, new[] {
                    Assert.Throws<ApplicationException>(() => CoordSysUtility.IsXPosValid(505001, Coord.Global, dtm)).Message,
                    Assert.Throws<ApplicationException>(() => CoordSysUtility.IsXPosValid(-1, Coord.Local, dtm)).Message,
                    Assert.Throws<ApplicationException>(() => CoordSysUtility.IsYPosValid(5999999, Coord.Global, dtm)).Message,
                    Assert.Throws<ApplicationException>(() => CoordSysUtility.IsYPosValid(5001, Coord.Local, dtm)).Message });
            }
        }

        [Fact]
        public void ALocalTerrainRefusesGlobalPositionsAndLeavesThemAsTheyWere()
        {
            using (var sample = Sample(true))
            {
                DTMProperties dtm = sample.Project.DTMProperties;
                Assert.Equal(Coord.Local, dtm.CoordinateSystem);
                // A local position is accepted on a local terrain for any object type.
                CoordSysUtility.ValidateCoordinateSystem(Coord.Local, ObjectType.Climatology, dtm);
                string refused = "Terrain coordinates are given in local coordinate system; you can not specify global coordinates because we do not know the position of the terrain in the global coordinates.";
                // For WECS the refusal is the bare sentence; for Climatology it gets a further
                // sentence about the wws file.
                Assert.Equal(refused, Assert.Throws<ApplicationException>(() => CoordSysUtility.ValidateCoordinateSystem(Coord.Global, ObjectType.WECS, dtm)).Message);
                Assert.Equal(refused + " Please alter the coordinates in the wws file to the local coordinate system!",
                    Assert.Throws<ApplicationException>(() => CoordSysUtility.ValidateCoordinateSystem(Coord.Global, ObjectType.Climatology, dtm)).Message);

                double x = 250, y = 300;
                Coord coord = Coord.Local;
                Assert.Throws<ApplicationException>(() => CoordSysUtility.TranslateCoordinates(ref x, ref y, ref coord, Coord.Global, ObjectType.WECS, dtm));
                // A refused translation leaves x, y and coord as they were, since the exception
                // comes before they are written.
                Assert.Equal((250.0, 300.0, Coord.Local), (x, y, coord));

                Assert.StartsWith("Terrain coordinates are given in local coordinate system, so you can not work with",
                    Assert.Throws<ApplicationException>(() => CoordSysUtility.IsXPosValid(502000, Coord.Global, dtm)).Message);
                Assert.StartsWith("Terrain coordinates are given in local coordinate system, so you can not work with",
                    Assert.Throws<ApplicationException>(() => CoordSysUtility.IsYPosValid(6002000, Coord.Global, dtm)).Message);
                // The range of a local terrain is its own: it is not shifted to start at zero.
                CoordSysUtility.IsXPosValid(505000, Coord.Local, dtm);
                // Y 0 lies below the grid's own Y range, so it is refused even though it is a
                // local position.
                Assert.Throws<ApplicationException>(() => CoordSysUtility.IsYPosValid(0, Coord.Local, dtm));
            }
        }

        [Fact]
        public void UtmPositionsGiveLongitudeAndLatitudeInTheirHemisphere()
        {
            double longitude, latitude;
            // Zone 32 north, easting 510000, northing 6000000 gives about 9.1531 east and 54.1480
            // north.
            CoordSysUtility.ConvertToLongLat(32, "N", 510000, 6000000, out longitude, out latitude);
            Assert.Equal((9.1531, 54.1480), (Math.Round(longitude, 4), Math.Round(latitude, 4)));
            // In the south, UTM northings count down from 10000000 at the equator, so 4000000 S
            // lies as far from the equator as 6000000 N and gives the same longitude with the
            // latitude negated.
            CoordSysUtility.ConvertToLongLat(32, "S", 510000, 4000000, out longitude, out latitude);
            Assert.Equal((9.1531, -54.1480), (Math.Round(longitude, 4), Math.Round(latitude, 4)));
        }

        [Fact]
        public void CoordinateSystemCodesMapLocalToOneAndEverythingElseToGlobal()
        {
            // Only code 1 gives Local; 0, 2, 3 and 9 all give Global.
            Assert.Equal(new[] { Coord.Global, Coord.Local, Coord.Global, Coord.Global, Coord.Global },
                new[] { 0, 1, 2, 3, 9 }.Select(CoordinateSystemDefinition.GetCoordinateSystem).ToArray());
            Assert.Equal(new[] { "Global", "Local", "Global", "Global", "Global" },
                new[] { 0, 1, 2, 3, 9 }.Select(CoordinateSystemDefinition.GetCoordinateSystemText));
            // The reverse mapping gives 1 for Local and 3 for Global, so codes 0, 2 and 9 come
            // back as 3.
            Assert.Equal((1, 3), (CoordinateSystemDefinition.GetCoordinateSystem(Coord.Local), CoordinateSystemDefinition.GetCoordinateSystem(Coord.Global)));
        }

        [Fact]
        public void EnumTextsAreTheirEnumMemberValuesAndAnUnknownTextGivesTheZeroMember()
        {
            // The texts are the EnumMember values, numeric strings for the datums.
            Assert.Equal(new[] { "Dutch Grid (RD)", "23", "4228", "-1" }, new[] { ProjectionSystemEnum.DUTCH_GRID.ToEnumString(),
                DatumEnum.WGS_84.ToEnumString(), DatumEnum.ED50_ITALY.ToEnumString(), DatumEnum.NONE.ToEnumString() });
            // The match is case-sensitive: "utm" finds nothing and, like "Nowhere", gives NONE.
            Assert.Equal(new[] { ProjectionSystemEnum._UTM, ProjectionSystemEnum.DUTCH_GRID, ProjectionSystemEnum.NONE, ProjectionSystemEnum.NONE },
                new[] { "UTM", "Dutch Grid (RD)", "utm", "Nowhere" }.Select(t => t.ToEnum<ProjectionSystemEnum>()).ToArray());
            // "23" reads back as _WGS_84, not WGS_84, and "99999", which matches nothing, gives
            // _WGS_84 as well.
            Assert.Equal(new[] { DatumEnum.NONE, DatumEnum._WGS_84, DatumEnum.ADINDAN, DatumEnum.ED50_ITALY, DatumEnum._WGS_84 },
                new[] { "-1", "23", "0", "4228", "99999" }.Select(t => t.ToEnum<DatumEnum>()).ToArray());

            // An enum without EnumMember texts has no text, and no text finds a member.
            Assert.Throws<InvalidOperationException>(() => ModuleNameEnum.Energy.ToEnumString());
            // Not even the member's own name is matched, so the lookup gives DTM.
            Assert.Equal(ModuleNameEnum.DTM, "Energy".ToEnum<ModuleNameEnum>());
        }

        [Fact]
        public void ModuleNamesAreTheInterfaceTextsAndReadBackToTheirModule()
        {
            var modules = (ModuleNameEnum[])Enum.GetValues(typeof(ModuleNameEnum));
            // The interface texts follow the declaration order of ModuleNameEnum.
            Assert.Equal(new[] { "Terrain", "Wind Fields", "Objects", "Results", "Wind Resources", "Energy" }, modules.Select(ModuleName.GetName));
            // Each module's text reads back to the same module.
            Assert.Equal(modules, modules.Select(m => ModuleName.GetModuleNameEnum(ModuleName.GetName(m))).ToArray());
            // Equals compares the text with the module's interface text, so "Results" matches
            // NormalisedResults and "Energy" does not match DTM.
            Assert.True(ModuleName.Equals("Results", ModuleNameEnum.NormalisedResults));
            Assert.False(ModuleName.Equals("Energy", ModuleNameEnum.DTM));
            // A text that is no module name throws, and the message names the lookup method.
            Assert.Equal("System error: Module name 'Global' not implemented in ModuleName.GetModuleNameEnum",
                Assert.Throws<ApplicationException>(() => ModuleName.GetModuleNameEnum("Global")).Message);
        }
    }
}
