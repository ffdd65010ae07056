/*
 * Tests the settings that the environment keeps under the test root's config folder. It covers the
 * seeding of Environment.xml at start-up, setters that write straight to that file, first start
 * for a user without a settings folder, expansion of the [[MyDocuments]] placeholder, licence
 * expiry values and the recent-project list. The tests share process-wide state:
 * EvbeRenEnvironment.Value, DataSetStore.Value with its static cached environment, and the
 * XDG_CONFIG_HOME variable. Each test therefore puts back what it changes in a finally block.
 * Settings builds paths into the settings folder, and Stored reads what is actually on disk.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SystemFrameworks.Common;
using SystemFrameworks.DataObject;
using SystemFrameworks.DataSet;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The environment started by the fixture, its settings and the recent-project list. </summary>
    public class EnvironmentTests
    {
        private static string Settings(params string[] path)
        {
            // For example, Settings("900", "Environment.xml") gives
            // TestRoot/config/EvbeRen/900/Environment.xml.
            return Path.Combine(SampleProject.TestRoot, "config", "EvbeRen", Path.Combine(path));
        }

        private static DataSet.Environment.InstallationRow Stored()
        {
            // A fresh DataSet is read from the file, so the result shows what the setters wrote to
            // disk rather than any in-memory copy. Exactly one installation row is expected.
            var stored = new DataSet.Environment();
            stored.ReadXml(Settings("900", "Environment.xml"));
            Assert.Equal(1, stored.Installation.Count);
            return stored.Installation[0];
        }

        [Fact]
        public void StartUpSeedsTheUserSettingsAndTheSettersWriteThem()
        {
            SampleProject.StartEnvironment();
            EvbeRenEnvironment environment = EvbeRenEnvironment.Value;
            DataSet.Environment.InstallationRow row = Stored();
            Assert.Equal("9.0.0", row.Version);
            Assert.Equal("en", row.Language);
            // The default user data folder is "EvbeRen Projects" inside the personal documents
            // folder.
            Assert.Equal(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "EvbeRen Projects"), environment.UserDataFolder);
            foreach (string folder in new[] { "Climatology/climatology", "Climatology/timehistory", "Mesoscale", "Objects/Climatology", "Objects/Power Curves", "Terrain" })
                Assert.True(Directory.Exists(Path.Combine(environment.UserDataFolder, "Data", folder)), folder);
            Assert.True(Directory.Exists(environment.MesoscaleFolder));
            // The installation data shipped next to the library.
            Assert.True(File.Exists(Path.Combine(environment.PowerCurveFolder, "dummy_2000.pws")));
            Assert.True(Directory.Exists(Path.Combine(environment.ObjectsFolder, "Visualisation")));

            // The original values are kept so that the finally block can restore them for other
            // tests that share the file. No save call is made: each setter must write the file by
            // itself.
            int phiFormat = environment.PhiFormat, feedBack = environment.FeedBackActivation;
            bool forestBox = environment.ShowForestParametersMessageBox;
            try
            {
                environment.PhiFormat = phiFormat + 1;
                environment.FeedBackActivation = feedBack + 2;
                environment.ShowForestParametersMessageBox = !forestBox;
                row = Stored();
                Assert.Equal(phiFormat + 1, row.PhiFormat);
                Assert.Equal(feedBack + 2, row.FeedBackActivation);
                Assert.Equal(!forestBox, row.ShowForestParametersMessageBox);
            }
            finally
            {
                environment.PhiFormat = phiFormat;
                environment.FeedBackActivation = feedBack;
                environment.ShowForestParametersMessageBox = forestBox;
            }
            // After the restore, the file must hold the original value again.
            Assert.Equal(phiFormat, Stored().PhiFormat);
        }

        [Fact]
        public void FirstStartOfAUserWithoutASettingsFolderMakesItAndSeedsTheSettings()
        {
            SampleProject.StartEnvironment();
            // _dsEnvironment is the private static cache of the store. Clearing it makes the next
            // ReadEnvironment work from the folder named by XDG_CONFIG_HOME. The started value is
            // put back in the finally block.
            FieldInfo cached = typeof(DataSetStore).GetField("_dsEnvironment", BindingFlags.NonPublic | BindingFlags.Static);
            object started = cached.GetValue(null);
            string config = Path.Combine(SampleProject.TestRoot, "config-new-user");
            // A GUID in the folder name keeps the created documents folder from colliding with any
            // existing one.
            string name = "systemframeworks-data-" + Guid.NewGuid().ToString("N");
            string expanded = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), name);
            try
            {
                // Pointing XDG_CONFIG_HOME at a separate folder makes the store act as for a new
                // user, and the test expects it to create Environment.xml there.
                System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
                cached.SetValue(null, null);
                Assert.Equal("9.0.0", DataSetStore.Value.ReadEnvironment().Installation[0].Version);
                Assert.True(File.Exists(Path.Combine(config, "EvbeRen", "900", "Environment.xml")));

                // A later start with the documents-folder placeholder in the settings makes the expanded folder.
                DataSetStore.Value.ReadEnvironment().Installation[0].UserDataFolder = Path.Combine("[[MyDocuments]]", name);
                DataSetStore.Value.WriteEnvironment();
                // The cache is cleared again so that the stored placeholder is read back and
                // expanded. The check on "[[MyDocuments]]" ensures that no folder was made with
                // that literal name relative to the working directory.
                cached.SetValue(null, null);
                DataSetStore.Value.ReadEnvironment();
                Assert.True(Directory.Exists(expanded));
                Assert.False(Directory.Exists("[[MyDocuments]]"));
            }
            finally
            {
                System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(SampleProject.TestRoot, "config"));
                cached.SetValue(null, started);
                foreach (string folder in new[] { expanded, "[[MyDocuments]]" })
                    if (Directory.Exists(folder))
                        Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void UserDataSubfoldersAreMadeInTheExpandedDocumentsFolder()
        {
            SampleProject.StartEnvironment();
            DataSet.Environment started = DataSetStore.Value.ReadEnvironment();
            // A copy is edited so that the started environment passed back to Initialize in the
            // finally block keeps its original folder.
            var moved = (DataSet.Environment)started.Copy();
            string name = "systemframeworks-data-" + Guid.NewGuid().ToString("N");
            moved.Installation[0].UserDataFolder = "[[MyDocuments]]" + Path.DirectorySeparatorChar + name;
            string expanded = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), name);
            try
            {
                EvbeRenEnvironment.Value.Initialize(moved, DataSetStore.Value.ReadLicenseInfo());
                // Initialize must create the Data subfolders under the expanded documents path,
                // not under the placeholder.
                Assert.True(Directory.Exists(Path.Combine(expanded, "Data", "Objects", "Power Curves")));
                Assert.False(Directory.Exists(Path.Combine("[[MyDocuments]]", name)));
            }
            finally
            {
                EvbeRenEnvironment.Value.Initialize(started, DataSetStore.Value.ReadLicenseInfo());
                foreach (string folder in new[] { expanded, "[[MyDocuments]]" })
                    if (Directory.Exists(folder))
                        Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void LicenceExpiryDataIsStoredAndReadAsDates()
        {
            SampleProject.StartEnvironment();
            EvbeRenEnvironment environment = EvbeRenEnvironment.Value;
            LicenseInfo licence = DataSetStore.Value.ReadLicenseInfo();
            // Without a LicenseInfo.xml the default row holds no expiry.
            Assert.Equal(DateTime.MinValue, environment.ExpiryDate);
            Assert.Equal(DateTime.MinValue, environment.LastExpiryDateWarning);
            Assert.Equal(30, environment.ExpiryWarningPeriod);
            try
            {
                environment.ExpiryDate = new DateTime(2027, 3, 31);
                environment.LastExpiryDateWarning = new DateTime(2027, 3, 1, 12, 0, 0);
                environment.ExpiryWarningPeriod = 14;
                // The file stores dates as year-month-day only, so a warning set at noon reads
                // back as midnight of the same day.
                DataSetStore.Value.WriteLicenseInfo();
                var stored = new LicenseInfo();
                stored.ReadXml(Settings("LicenseInfo.xml"));
                Assert.Equal("2027-03-31", stored.Expiration[0].ExpiryDate);
                Assert.Equal("2027-03-01", stored.Expiration[0].LastExpiryDateWarning);
                Assert.Equal(14, stored.Expiration[0].ExpiryWarningPeriod);
                Assert.Equal(new DateTime(2027, 3, 1), environment.LastExpiryDateWarning);

                // A date in another format, or none, reads as no date; no period as 30 days.
                licence.Expiration[0].ExpiryDate = "31.03.2027";
                licence.Expiration[0].SetLastExpiryDateWarningNull();
                licence.Expiration[0].SetExpiryWarningPeriodNull();
                Assert.Equal(DateTime.MinValue, environment.ExpiryDate);
                Assert.Equal(DateTime.MinValue, environment.LastExpiryDateWarning);
                Assert.Equal(30, environment.ExpiryWarningPeriod);
            }
            finally
            {
                environment.ExpiryDate = DateTime.MinValue;
                environment.LastExpiryDateWarning = DateTime.MinValue;
                environment.ExpiryWarningPeriod = 30;
                // Deleting the file returns later tests to the default state with no expiry.
                File.Delete(Settings("LicenseInfo.xml"));
            }
        }

        private static ProjectList.ProjectsRow[] Rows(ProjectList list)
        {
            // Rows returns the typed rows in table order.
            return list.Projects.Cast<ProjectList.ProjectsRow>().ToArray();
        }

        [Fact]
        public void RecentProjectListKeepsExistingProjectsOnceNewestFirst()
        {
            using (var sample = new SampleProject())
            {
                string a = sample.ProjectFile, b = sample.File("B.ws"), c = sample.File("C.ws"), gone = sample.File("Gone.ws");
                File.Copy(a, b);
                string listFile = Settings("900", "ProjectList.xml");
                try
                {
                    // A list of an older version, with LastOpened, a missing file and a repeat.
                    var old = new ProjectList();
                    // The dates are what order the list: b (newer) comes before a, while the
                    // missing file and the duplicate of b are dropped. LastOpened is also cleared
                    // on read.
                    old.Projects.AddProjectsRow(a, new DateTime(2020, 1, 1), true);
                    old.Projects.AddProjectsRow(gone, new DateTime(2022, 1, 1), false);
                    old.Projects.AddProjectsRow(b, new DateTime(2021, 1, 1), false);
                    old.Projects.AddProjectsRow(b, new DateTime(2021, 1, 1), false);
                    old.WriteXml(listFile);
                    ProjectList list = DataSetStore.Value.ReadRecentProjectList();
                    Assert.Equal(new[] { b, a }, Rows(list).Select(p => p.ProjectFileName));
                    Assert.True(Rows(list).All(p => p.IsLastOpenedNull()));

                    // Writing keeps the order given and drops the missing file, and the first
                    // project becomes the active one.
                    DataSetStore.Value.WriteRecentProjectList(new[] { a, gone, b });
                    list = DataSetStore.Value.ReadRecentProjectList();
                    Assert.Equal(new[] { a, b }, Rows(list).Select(p => p.ProjectFileName));
                    Assert.Equal(new[] { true, false }, Rows(list).Select(p => p.IsActive));

                    var recent = new RecentProjects(list);
                    Assert.Equal(a, recent.GetActiveProject());
                    // GetProjectList(true) leaves out the active project; GetProjectList(false)
                    // includes it.
                    Assert.Equal(new[] { b }, recent.GetProjectList(true));
                    Assert.Equal(new[] { a, b }, recent.GetProjectList(false));
                    recent.SetActiveProject(b);
                    Assert.True(recent.IsActiveProject(b));
                    // A rename to a file that does not exist leaves b in the list. A name with a
                    // leading space still matches c for removal. Activating a, which is no longer
                    // listed, puts it back at the front.
                    recent.RenameProject(a, c);
                    recent.RenameProject(b, gone);
                    Assert.Equal(new[] { b, c }, recent.GetProjectList(false));
                    recent.RemoveProject(" " + c);
                    Assert.False(recent.IsProjectInList(c));
                    recent.SetActiveProject(a);
                    Assert.Equal(new[] { a, b }, recent.GetProjectList(false));
                }
                finally
                {
                    File.Delete(listFile);
                }
            }
        }
    }
}
