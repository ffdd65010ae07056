/*
 * Loads and saves the program's XML-backed typed DataSets: the per-user environment settings, the
 * license expiry record, the recent project list, and each project's parameter, layout-list and
 * layout files. One instance is reached through Value. The environment and license data are read
 * once and cached in static fields, so WriteEnvironment and WriteLicenseInfo need the matching
 * Read call to have run first. Reads fill in defaults and drop entries whose files are gone, while
 * writes store data only, without schema. WriteLicenseInfo and ReadProjectParameters read values
 * through EvbeRenEnvironment.Value, so it must be initialized by then.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Data;
using System.Collections;
using SystemFrameworks.Enums;
using SystemFrameworks.DataSet;
using SystemFrameworks.DataObject;
using SystemFrameworks.Utils;
using Environment = SystemFrameworks.DataSet.Environment;

namespace SystemFrameworks.Common {
    public class DataSetStore {
        /// <summary>
        /// Cached by the first ReadEnvironment call and reused by WriteEnvironment.
        /// </summary>
        private static Environment _dsEnvironment;
        /// <summary>
        /// Cached by the first ReadLicenseInfo call; WriteLicenseInfo writes this object and needs
        /// it loaded.
        /// </summary>
        private static LicenseInfo _dsLicenseInfo;

        #region Construct

        /// <summary>
        /// Eager singleton; the persistent state lives in the static fields, not in the instance.
        /// </summary>
        private static readonly DataSetStore Instance = new DataSetStore();
        private DataSetStore ()
        {
        }

        public static DataSetStore Value
        {
            get { return Instance; }
        }

        /// <summary>
        /// File names for the different DataSets. DataItems can be accessed through DataTables and DataRows
        /// </summary>
        public enum DataSetName
        {
            /// <summary> Installation settings (Environment.xml) </summary>
            Environment,
            /// <summary> Project list (ProjectList.xml) </summary>
            ProjectList,
            /// <summary> Layout list (Project.pproject) </summary>
            LayoutList,
            /// <summary> Project settings (Project.pproject) </summary>
            ProjectParameters
        }

        #endregion

        #region Access to Environment DataSet

        /// <summary>
        /// Runs its body only on the first call: seeds the user file from the template when absent,
        /// reads it, ensures an installation row, stamps the version and a default language, and
        /// saves at once. It then creates the user data folder and sets Language.Lang; later calls
        /// return the cached dataset without touching the disk.
        /// </summary>
        public Environment ReadEnvironment ()
        {
            if (_dsEnvironment == null)
            {
                string evberenPath = AppDomain.CurrentDomain.BaseDirectory;
                // The per-user settings live under AppData\EvbeRen\900\. The folder is made when
                // missing (a user's first start), because File.Copy fails if it doesn't exist.
                string userSettingsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + @"EvbeRen\" + "900" + Path.DirectorySeparatorChar;
                string userSettingsFile = userSettingsPath + "Environment.xml";

                bool envJustCreated = false;
                if (!File.Exists(userSettingsFile))
                {
                    // Seeds the user copy from the template next to the executable; a missing
                    // template throws. (Under Mono a domain's base folder may lack the trailing
                    // separator, so the path is combined.)
                    Directory.CreateDirectory(userSettingsPath);
                    File.Copy(Path.Combine(evberenPath, "Environment.xml"), userSettingsFile);
                    envJustCreated = true;
                }

                _dsEnvironment = new Environment();
                // Parse errors are swallowed; the code goes on with whatever the table holds, and
                // adds the default row below when it is empty.
                try
                {
                    _dsEnvironment.ReadXml(userSettingsFile);
                }
                catch
                {
                    // NOP
                }

                // The default user data folder, "EvbeRen Projects" in the user's Personal folder,
                // is used both for a new row and for a freshly seeded copy.
                string projectPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + Path.DirectorySeparatorChar + "EvbeRen Projects";
                // Later code indexes Installation[0] directly, so this branch makes sure a first
                // row exists.
                if (_dsEnvironment.Installation.Rows.Count == 0)
                {
                    _dsEnvironment.Installation.AddInstallationRow(
                        "9.0.0",
                        "EvbeRen AS",
                        "Default",
                        DateTime.Now,
                        projectPath,
                        evberenPath,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        0,
                        0,
                        0, // Not Determined
                        0, // Not Determined
                        "en",
                        EvbeRen.Complete.Common.WsConstants.Platform,
                        1,
                        (int)AirDensityCorrectionEnum.NoCorrection,
                        true);
                }
                else
                {
                    // A copy just seeded from the template carries the template's folder value, so
                    // it is pointed at this user's default folder; an existing user file keeps its
                    // own choice.
                    if (envJustCreated)
                    {
                        _dsEnvironment.Installation[0].UserDataFolder = projectPath;
                    }
                }

                // The 'General' settings of the environment shall be updated when EvbeRen is opened the first time
                Environment.InstallationRow insRow = _dsEnvironment.Installation[0];
                // Overwritten on every first load, so a file carried over from an earlier install
                // reports this version.
                insRow.Version = "9.0.0";
                // Only a null language is filled in; an existing choice is kept.
                if (insRow.IsLanguageNull())
                {
                    insRow.Language = "en";
                }
                // Saved immediately, so the defaults and version stamp are on disk even if nothing
                // else changes; IgnoreSchema writes data only, and the typed dataset supplies the
                // schema when the file is read.
                _dsEnvironment.WriteXml(userSettingsFile, XmlWriteMode.IgnoreSchema);

                // Make sure the current user folder exists, with a "[[MyDocuments]]" placeholder
                // expanded as EvbeRenEnvironment.UserDataFolder expands it
                string userFolder = insRow.UserDataFolder.Replace("[[MyDocuments]]", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                if (!Directory.Exists(userFolder))
                {
                    Directory.CreateDirectory(userFolder);
                }

                // Make sure the current EvbeRenLanguage is set according to the Environment file
                Language.Lang = _dsEnvironment.Installation[0].Language;
            }
            return _dsEnvironment;
        }

        /// <summary>
        /// Copies the current Language.Lang back into the row, the reverse of the last step of
        /// ReadEnvironment, and then saves. _dsEnvironment is only set by ReadEnvironment, so that
        /// method must have run first. The path repeats the one built there and has to stay in step
        /// with it.
        /// </summary>
        public void WriteEnvironment ()
        {
            _dsEnvironment.Installation[0].Language = Language.Lang;
            _dsEnvironment.WriteXml(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + @"EvbeRen\" + "900" + Path.DirectorySeparatorChar + "Environment.xml", XmlWriteMode.IgnoreSchema);
        }

        #endregion

        #region Access to License Info DataSet

        /// <summary>
        /// Loads the expiry record once and caches it; this file sits directly under
        /// ApplicationData\EvbeRen, not in the 900 subfolder used by the other settings.
        /// </summary>
        public LicenseInfo ReadLicenseInfo ()
        {
            if (_dsLicenseInfo == null)
            {
                 string file = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + @"EvbeRen" + Path.DirectorySeparatorChar + "LicenseInfo.xml";

                _dsLicenseInfo = new LicenseInfo();
                if (File.Exists(file))
                {
                    // A file that fails to parse is deleted; the dataset is kept, the default row
                    // below is added if the table has none, and the next WriteLicenseInfo writes
                    // the file again.
                    try
                    {
                        _dsLicenseInfo.ReadXml(file);
                    }
                    catch
                    {
                        // Error handling
                        File.Delete(file);
                    }
                }

                // Guarantees that Expiration[0] exists, which the EvbeRenEnvironment expiry
                // properties index without checking.
                if (_dsLicenseInfo.Expiration.Rows.Count == 0)
                {
                    // DateTime.MinValue formatted as "yyyy-MM-dd" gives "0001-01-01", which
                    // EvbeRenEnvironment parses back to DateTime.MinValue; 30 matches the period
                    // it reports for a null value.
                    _dsLicenseInfo.Expiration.AddExpirationRow(
                        DateTime.MinValue.ToString ("yyyy-MM-dd"), 
                        DateTime.MinValue.ToString("yyyy-MM-dd"), 
                        30
                    );
                }
            }
            return _dsLicenseInfo;
        }
        /// <summary>
        /// Needs ReadLicenseInfo to have loaded _dsLicenseInfo and EvbeRenEnvironment to be
        /// initialized, since the values are read back through its properties.
        /// </summary>
        public void WriteLicenseInfo()
        {
            // Copies back through EvbeRenEnvironment. This round-trips the same row and normalizes
            // the dates to "yyyy-MM-dd".
            _dsLicenseInfo.Expiration[0].ExpiryDate = EvbeRenEnvironment.Value.ExpiryDate.ToString("yyyy-MM-dd");
            _dsLicenseInfo.Expiration[0].LastExpiryDateWarning = EvbeRenEnvironment.Value.LastExpiryDateWarning.ToString("yyyy-MM-dd");
            _dsLicenseInfo.Expiration[0].ExpiryWarningPeriod = EvbeRenEnvironment.Value.ExpiryWarningPeriod;
            _dsLicenseInfo.WriteXml(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + @"EvbeRen" + Path.DirectorySeparatorChar + "LicenseInfo.xml", XmlWriteMode.IgnoreSchema);
        }

        #endregion

        #region Access to Recent ProjectList DataSet

        /// <summary>
        /// Re-read on every call, not cached. A missing file gives an empty list, and a parse error
        /// returns a fresh empty list without validation. Otherwise the list is reordered when
        /// needed, rows naming missing or repeated files are dropped, and the rest are committed.
        /// </summary>
        public ProjectList ReadRecentProjectList ()
        {
            string userSettingsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + @"EvbeRen\" + "900" + Path.DirectorySeparatorChar;
            string userSettingsFile = userSettingsPath + "ProjectList.xml";

            ProjectList dsProjectList = new ProjectList();

            try
            {
                if (File.Exists(userSettingsFile))
                    dsProjectList.ReadXml(userSettingsFile);
            }
            catch
            {
                // If any error occurs, we just return an empty project list
                return new ProjectList();
            }

            // Runs before RemoveInvalidProjects because it may replace the dataset passed by ref;
            // the pruning then works on the rebuilt table.
            ValidateProjectList(ref dsProjectList);
            RemoveInvalidProjects(ref dsProjectList);
            dsProjectList.AcceptChanges();
            return dsProjectList;
        }
        /// <summary>
        /// Acts only when the first row has a LastOpened later than DateTime.MinValue; no other row
        /// is tested. The rows are then sorted newest first and copied into a new ProjectList that
        /// replaces the caller's through ref. Each copy keeps only the first column, has LastOpened
        /// set to null, and only the newest is marked active. When the first row's date is null or
        /// the minimum, the list stays as it is.
        /// </summary>
        private void ValidateProjectList(ref ProjectList dsProjectList)
        {
            if (dsProjectList.Projects.Rows.Count > 0)
            {
                // If user upgrades from 2.0 to 2.1, New ProjectList contains a property LastOpened. It must be updated
                // for all rows and sorted descending to get a project list sorted after date
                if (!dsProjectList.Projects[0].IsLastOpenedNull() && dsProjectList.Projects[0].LastOpened > DateTime.MinValue)
                {
                    // Sort descending
                    string sortOrder = "LASTOPENED DESC";
                    // The empty filter selects all rows, which Select returns in the requested
                    // order.
                    DataRow[] selectedRows = dsProjectList.Projects.Select("", sortOrder);

                    // Create new table with correct sort order
                    dsProjectList = new ProjectList();
                    for (int i = 0; i < selectedRows.Length; i++)
                    {
                        // Add all fields, but MIN as 'LastOpened'
                        dsProjectList.Projects.AddProjectsRow((string)selectedRows[i][0], DateTime.MinValue, (i == 0));
                        
                        // Set LastOpened to NULL for all rows
                        dsProjectList.Projects[i].SetLastOpenedNull();
                    }
                    dsProjectList.AcceptChanges();
                }
            }
        }
        
        /// <summary>
        /// Builds a new list from the given paths in order and skips any whose file no longer
        /// exists. The first kept path is marked active, LastOpened is stored as null for every
        /// row, and ProjectList.xml is overwritten.
        /// </summary>
        public void WriteRecentProjectList (string[] projects)
        {
            ProjectList dsProjectList = new ProjectList();

            int projectListSize = 0;
            foreach (string f in projects)
            {

                if (File.Exists(f))
                {
                    dsProjectList.Projects.AddProjectsRow(f, DateTime.MinValue, false);
                    // projectListSize equals the number of rows added before this one, so it
                    // indexes the row just added.
                    dsProjectList.Projects[projectListSize].SetLastOpenedNull();

                    // The count is compared before it is incremented, so the loop breaks when the
                    // eleventh existing path has just been added (count 10 at the check): at most
                    // 11 rows are written.
                    if (projectListSize++ >= 10)
                        break;
                }
            }

            // Set first project as active
            if (dsProjectList.Projects.Rows.Count > 0)
                dsProjectList.Projects[0].IsActive = true;

            string userSettingsPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar + @"EvbeRen\" + "900";

            // Make sure the current user folder exists
            if (!Directory.Exists(userSettingsPath))
                Directory.CreateDirectory(userSettingsPath);

            dsProjectList.WriteXml(userSettingsPath + Path.DirectorySeparatorChar + "ProjectList.xml", XmlWriteMode.IgnoreSchema);

        }

        /// <summary>
        /// Walks the rows from last to first, so deleting row i never shifts rows still to be
        /// visited. Rows whose file is missing are deleted. Among rows naming the same file, the
        /// one nearest the end is seen first and kept, and earlier ones are deleted; names are
        /// compared as exact strings.
        /// </summary>
        private static void RemoveInvalidProjects (ref ProjectList dsProjectList)
        {
            // List to validate so each project is not an actual entry more than once
            Hashtable files = new Hashtable ();

            for (int i = dsProjectList.Projects.Rows.Count - 1; i >= 0; i--)
            {
                if (dsProjectList.Projects[i].RowState != DataRowState.Deleted)
                {
                    if (! File.Exists (dsProjectList.Projects[i].ProjectFileName))
                        dsProjectList.Projects[i].Delete ();
                    else
                        if (files.Contains(dsProjectList.Projects[i].ProjectFileName))
                            dsProjectList.Projects[i].Delete();
                        else 
                            files.Add (dsProjectList.Projects[i].ProjectFileName, dsProjectList.Projects[i].ProjectFileName);
                }
            }
            // Commits the deletions so the deleted rows leave the table.
            dsProjectList.AcceptChanges ();
        }

        #endregion

        #region Access to ProjectParameters DataSet

        /// <summary>
        /// A missing file throws FileNotFoundException, and a parse failure is rethrown as
        /// ApplicationException with only the original message. After loading, the first EvbeRen
        /// row's LicenseHolder is replaced in memory with the installation's Organization; it
        /// reaches the file only when WriteProjectParameters saves the dataset.
        /// </summary>
        public ProjectParameters ReadProjectParameters(string fileName)
        {
            if (!File.Exists(fileName))
                throw new FileNotFoundException ("ProjectParameters file '" + fileName + "' not found", fileName);

            ProjectParameters projectParameters = new ProjectParameters();
            try
            {
                projectParameters.ReadXml(fileName);
            }
            catch (Exception ex)
            {
                throw new ApplicationException ("Error when reading project file '" + fileName + "': " + ex.Message);
            }

            // Retrieve the licenseholder and save it in the project
            projectParameters.EvbeRen[0].LicenseHolder = EvbeRenEnvironment.Value.Organization; 

            return projectParameters;
        }

        /// <summary>
        /// Writes data only, without schema; any failure is rethrown as ApplicationException naming
        /// the file.
        /// </summary>
        public void WriteProjectParameters(ProjectParameters dsProjectParameters, string fileName)
        {
            try
            {
                dsProjectParameters.WriteXml(fileName, XmlWriteMode.IgnoreSchema);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error when writing project file '" + fileName + "': " + ex.Message);
            }
        }

        #endregion


        #region Access to LayoutList DataSet

        /// <summary>
        /// A missing file is not an error: the empty list is still validated, so layouts found on
        /// disk beside the project are picked up. Any failure in reading or validating is rethrown
        /// as ApplicationException.
        /// </summary>
        public LayoutList ReadLayoutList(string fileName)
        {
            LayoutList layoutList = new LayoutList();
            try
            {
                if (File.Exists(fileName))
                    layoutList.ReadXml(fileName);
                ValidateLayoutList(ref layoutList, fileName);
            }
            catch (Exception ex)
            {
                throw new ApplicationException ("Error when reading layout list '" + fileName + "': " + ex.Message);
            }
            return layoutList;
        }

        public void WriteLayoutList(LayoutList layoutList, string fileName)
        {
            try
            {
                layoutList.WriteXml(fileName, XmlWriteMode.IgnoreSchema);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error when writing layout list '" + fileName + "': " + ex.Message);
            }
        }

        /// <summary>
        /// Works in the folder FileNameUtil derives from the project file name. Scanning from the
        /// last row down, it deletes rows whose layout file or same-named subfolder is missing, and
        /// rows whose Name a row nearer the end already holds. It then adds a row for each *.lws
        /// file in that folder that has a companion directory and whose derived layout name isn't
        /// yet listed.
        /// </summary>
        private void ValidateLayoutList(ref LayoutList layoutList, string fileName)
        {
            // List to validate so each project is not an actual entry more than once
            Hashtable nameTaken = new Hashtable ();

            // Get LayoutFolder
            string folder = FileNameUtil.GetFolderPathFromPprojectFileName(fileName);

            for (int i = layoutList.Layout.Rows.Count - 1; i >= 0; i--)
            {
                if (layoutList.Layout[i].RowState != DataRowState.Deleted)
                {
                    if (!File.Exists(FileNameUtil.GetLayoutFileName(folder, layoutList.Layout[i].ShortName))
                        || !Directory.Exists(folder + Path.DirectorySeparatorChar + layoutList.Layout[i].ShortName))
                    {
                        layoutList.Layout[i].Delete();
                    }
                    else
                    {
                        // Repeats are keyed on Name, not on the ShortName used for the existence
                        // checks above.
                        if (nameTaken.Contains(layoutList.Layout[i].Name))
                            layoutList.Layout[i].Delete();
                        else 
                            nameTaken.Add (layoutList.Layout[i].Name, layoutList.Layout[i].Name);
                    }

                }
            }
          
            // Also check if we have an orphaned map - if any we add it to the table
            // (NB! Project is not created)
            string[] mapFileNames = Directory.GetFiles(folder, "*.lws");
            for (int i = 0; i < mapFileNames.GetLength (0); i++)
            {
                // Calculate layout name
                string layoutName = FileNameUtil.GetLayoutFromLayoutFileName(mapFileNames [i]);
                if (!nameTaken.Contains(layoutName))
                {
                    // The companion directory is the file path cut at its last dot, so a layout
                    // file ...\Site.lws needs a directory ...\Site; files without it are skipped.
                    if (Directory.Exists(mapFileNames[i].Substring(0, mapFileNames[i].LastIndexOf("."))))
                        layoutList.Layout.AddLayoutRow(
                            layoutName,
                            DateTime.MinValue,
                            Path.GetFileNameWithoutExtension(EvbeRenEnvironment.GetShortFileName(mapFileNames[i])),
                            EvbeRenEnvironment.GetShortFileName(mapFileNames[i]));
                }
            }

            // Commits deletions and additions so the returned list has no pending changes.
            layoutList.AcceptChanges();
        }


        /// <summary>
        /// Same missing-file and parse-error handling as ReadProjectParameters.
        /// </summary>
        public LayoutParameters ReadLayoutParameters(string fileName)
        {
            LayoutParameters layoutParameters = new LayoutParameters();
            if (!File.Exists(fileName))
                throw new FileNotFoundException ("LayoutParameters file '" + fileName + "' not found", fileName);
            try
            {
                // Set before ReadXml and left off, so data that breaks the dataset's constraints
                // loads instead of throwing and stays unchecked afterwards.
                layoutParameters.EnforceConstraints=false;
                layoutParameters.ReadXml(fileName);
            }
            catch (Exception ex)
            {
                throw new ApplicationException ("Error when reading layout file '" + fileName + "': " + ex.Message);
            }
            return layoutParameters;
        }

        /// <summary>
        /// Writes data only; failures become ApplicationException naming the layout file.
        /// </summary>
        public void WriteLayoutParameters(LayoutParameters layoutParameters, string fileName)
        {
            try
            {
                layoutParameters.WriteXml(fileName, XmlWriteMode.IgnoreSchema);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error when writing layout file '" + fileName + "': " + ex.Message);
            }
        }

        #endregion

    }
}
