/*
 * Tests the small static helpers against files in a per-test temporary folder, which TempFolder
 * creates and deletes. The helpers cover report frameset names and contents, renaming of report
 * files, numbering of new names and splitting of project and layout file names. They also cover
 * the static user message queue and the converters between enum members and integer codes or
 * project-type text. The code tests scan a range of integers with RoundTrips to find exactly which
 * codes map to a member and back.
 */
using System;
using System.IO;
using System.Linq;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The small helpers: report files, names, file names, the user message queue and the code converters. </summary>
    public class UtilitiesTests : TempFolder
    {
        [Fact]
        public void AFramesetLinksTheReportOrNoResultsAndReportsAreRenamed()
        {
            // The frameset name is built from the folder, the second argument and the third
            // argument. A folder given with a trailing separator yields the same path.
            string frameset = ReportFileUtil.GetReportFileName(_folder, "Report", "Wecs");
            Assert.Equal(Path.Combine(_folder, "_framesetWecs_Report.html"), frameset);
            Assert.Equal(frameset, ReportFileUtil.GetReportFileName(_folder + Path.DirectorySeparatorChar, "Report", "Wecs"));

            string report = Write("Wecs_1.html", "one");
            ReportFileUtil.WriteFrameSetFile(frameset, report);
            // An existing report is linked by its full path in the frame named main. A report file
            // that does not exist is replaced by a link to no_results.html.
            Assert.Contains("name=\"main\" src=\"" + report + "\">", File.ReadAllText(frameset));
            ReportFileUtil.WriteFrameSetFile(frameset, Path.Combine(_folder, "missing.html"));
            Assert.Contains("src=\"no_results.html\">", File.ReadAllText(frameset));

            Write("Wake_1.html", "old");
            Write("Wecs_2.txt", "two");
            // Only files that match the pattern are renamed, with the old prefix swapped for the
            // new one. The existing Wake_1.html ends up holding the text of Wecs_1.html, so an
            // existing target is overwritten. The .txt file and the frameset keep their names.
            ReportFileUtil.RenameFiles(_folder, "Wecs_*.html", "Wecs", "Wake");
            // Ordinal sorting makes the order of the listed files fixed, so the comparison is
            // exact.
            Assert.Equal(new[] { "Wake_1.html", "Wecs_2.txt", "_framesetWecs_Report.html" },
                Directory.GetFiles(_folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
            Assert.Equal("one", File.ReadAllText(Path.Combine(_folder, "Wake_1.html")));
        }

        [Fact]
        public void ANewNameIsOneAboveTheHighestNumberUsedWithTheBase()
        {
            // Only names made of the base followed by digits count. T1 and T5 give T6, while T3a,
            // X7, a bare T and Turbine9 are ignored. With no match the numbering starts at 1, and
            // an empty base throws ArgumentException.
            Assert.Equal("T6", NameCreator.GetName(new[] { "T1", "T5", "T3a", "X7", "T", "Turbine9" }, "T"));
            Assert.Equal("Turbine1", NameCreator.GetName(new[] { "T2", "Turbine" }, "Turbine"));
            Assert.Throws<ArgumentException>(() => NameCreator.GetName(new string[0], ""));
        }

        [Fact]
        public void ProjectAndLayoutFileNamesAreSplitAtTheLastSeparator()
        {
            // The folder is named a.ws, so each name has to be split at the last separator for the
            // results below to hold.
            string folder = Path.Combine(_folder, "a.ws");
            string project = Path.Combine(folder, "Site.ws");
            Assert.Equal(new[] { folder, "Site", Path.Combine(folder, "LayoutList.xml"), Path.Combine(folder, "L1.lws"), "L1" }, new[] {
                FileNameUtil.GetFolderPathFromPprojectFileName(project), FileNameUtil.GetProjectFileNameWithoutSuffix(project),
                FileNameUtil.GetLayoutListNameXML(project), FileNameUtil.GetLayoutFileName(folder, "L1"),
                FileNameUtil.GetLayoutFromLayoutFileName(Path.Combine(folder, "L1.lws")) });
            // The layout name is taken only from a name ending in .lws; any other ending throws
            // ArgumentOutOfRangeException.
            Assert.Throws<ArgumentOutOfRangeException>(() => FileNameUtil.GetLayoutFromLayoutFileName(Path.Combine(folder, "L1.xml")));
        }

        [Fact]
        public void UserMessagesComeOutInTheOrderTheyWentIn()
        {
            // The queue is static and shared by every test, so it is drained first. Tests run one
            // at a time under the assembly setting, so nothing refills it meanwhile.
            while (UserInfoQueue.Count > 0)
                UserInfoQueue.PopMessage();
            UserInfoQueue.PushMessage(new UserInfo("first", UserInfoLevel.Debug));
            UserInfoQueue.PushMessage(new UserInfo("second", UserInfoLevel.Warning));
            Assert.Equal(2, UserInfoQueue.Count);
            Assert.Equal("first", UserInfoQueue.PopMessage().Message);
            Assert.Equal(1, UserInfoQueue.Count);
            Assert.Equal("second", UserInfoQueue.PopMessage().Message);
            // Popping an empty queue throws InvalidOperationException; it does not return null.
            Assert.Throws<InvalidOperationException>(() => UserInfoQueue.PopMessage());
        }

        [Fact]
        public void EveryCodeConvertsBothWaysAndOtherCodesAreRefused()
        {
            // Tries the codes -1 to 24. A code counts only if it converts to a member and back to
            // itself, so each list of expected codes contains exactly the codes that have a
            // member.
            var codes = Enumerable.Range(-1, 26);
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 9, 11, 12, 17, 21, 22 }, codes.Where(i => RoundTrips(i, MonitoringFieldValue2IntConverter.Convert, MonitoringFieldValue2IntConverter.Convert)));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 10, 11, 12, 13, 14, 17, 18, 19, 21, 22 }, codes.Where(i => RoundTrips(i, ResultsVarEnum2IntConverter.Convert, ResultsVarEnum2IntConverter.Convert)));
            Assert.Equal(new[] { 0, 1, 2 }, codes.Where(i => RoundTrips(i, ResultsTypeEnum2IntConverter.Convert, ResultsTypeEnum2IntConverter.Convert)));
            // Every member has a code; a monitoring value's code is its enum number, which the wind field copies as is.
            Assert.All((MonitoringFieldValueEnum[])Enum.GetValues(typeof(MonitoringFieldValueEnum)), v => Assert.Equal((int)v, MonitoringFieldValue2IntConverter.Convert(v)));
            Assert.All((ResultsVarEnum[])Enum.GetValues(typeof(ResultsVarEnum)), v => ResultsVarEnum2IntConverter.Convert(v));
            // 3 has no result-type member, so it is refused.
            Assert.Throws<ArgumentOutOfRangeException>(() => ResultsTypeEnum2IntConverter.Convert((ResultsTypeEnum)3));

            // Parsing trims spaces and ignores case, and writing gives lower case. Unknown text or
            // an unknown member throws ArgumentException, and ParamName names the argument that
            // was rejected.
            Assert.Equal(ProjectType.WindEnergy, ProjectType2StringConverter.String2Type(" Wind_Energy_Micro "));
            Assert.Equal("wind_energy_micro", ProjectType2StringConverter.Type2String(ProjectType.WindEnergy));
            Assert.Equal("name", Assert.Throws<ArgumentException>(() => ProjectType2StringConverter.String2Type("wind")).ParamName);
            Assert.Equal("type", Assert.Throws<ArgumentException>(() => ProjectType2StringConverter.Type2String((ProjectType)1)).ParamName);
        }

        /// <summary>
        /// Returns false only for a refusal with ArgumentOutOfRangeException. Any other exception
        /// propagates and fails the test.
        /// </summary>
        private static bool RoundTrips<T>(int code, Func<int, T> toEnum, Func<T, int> toCode)
        {
            try
            {
                return toCode(toEnum(code)) == code;
            }
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
        }

        [Fact]
        public void TheNextDefaultValueIsTheLowestUnusedAndAFullListIsRefused()
        {
            // With an empty list the result is the member for code 0. With codes 0 to 5 in use,
            // the result is the member for 9, the next code that has a member. When every member
            // is in use the method throws IndexOutOfRangeException.
            Assert.Equal(MonitoringFieldValueEnum.NoFieldValueChosen, MonitoringFieldValue2IntConverter.GetNextDefaultValue(new MonitoringFieldValueEnum[0]));
            Assert.Equal(MonitoringFieldValueEnum.TurbulentFrequencySpecificDissipationRate, MonitoringFieldValue2IntConverter.GetNextDefaultValue(
                Enumerable.Range(0, 6).Select(MonitoringFieldValue2IntConverter.Convert).ToArray()));
            Assert.Throws<IndexOutOfRangeException>(() => MonitoringFieldValue2IntConverter.GetNextDefaultValue(
                (MonitoringFieldValueEnum[])Enum.GetValues(typeof(MonitoringFieldValueEnum))));

            var vars = (ResultsVarEnum[])Enum.GetValues(typeof(ResultsVarEnum));
            // For result variables, codes 1 to 5 in use give the member for 10. A list that lacks
            // only VelocityVectorXYZ returns that member.
            Assert.Equal(ResultsVarEnum.TurbulentIntensity, ResultsVarEnum2IntConverter.GetNextDefaultValue(
                Enumerable.Range(1, 5).Select(ResultsVarEnum2IntConverter.Convert).ToArray()));
            Assert.Equal(ResultsVarEnum.VelocityVectorXYZ, ResultsVarEnum2IntConverter.GetNextDefaultValue(vars.Where(v => v != ResultsVarEnum.VelocityVectorXYZ).ToArray()));
            Assert.Throws<IndexOutOfRangeException>(() => ResultsVarEnum2IntConverter.GetNextDefaultValue(vars));
        }
    }
}
