/*
 * Holds the environment and license datasets for the running program and exposes them as typed
 * settings, folder paths and license dates. The single instance, Value, has no data until
 * Initialize receives the datasets, such as those DataSetStore.ReadEnvironment and ReadLicenseInfo
 * return; properties that read rows depend on that. Setters of PhiFormat, FeedBackActivation and
 * ShowForestParametersMessageBox save the environment file at once through
 * DataSetStore.WriteEnvironment. The expiry setters only change the row, which is saved when
 * DataSetStore.WriteLicenseInfo reads it back. Folder paths derive from the user data folder,
 * created on demand, or from the installation folder.
 */
using System;
using System.IO;
using SystemFrameworks.DataSet;
using Environment = SystemFrameworks.DataSet.Environment;

namespace SystemFrameworks.DataObject
{
    /// <summary>
    /// This class stores general data (environment) for EvbeRen
    /// </summary>
    public sealed class EvbeRenEnvironment
    {
        [System.Runtime.InteropServices.DllImport("kernel32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        private static extern uint GetShortPathName(
            string lpszLongPath,
            [System.Runtime.InteropServices.Out] char[] lpszShortPath,
            int cchBuffer);

        /// <summary> Program version </summary>
        public static readonly string Version = "9.0.0";

        // Current Application Environment
        private Environment environment = null;
        /// <summary>
        /// Set by Initialize; the expiry properties index its Expiration[0], a row ReadLicenseInfo
        /// makes sure exists.
        /// </summary>
        private LicenseInfo licenseInfo = null;
        /// <summary>
        /// Held in memory only; this class stores it in neither dataset.
        /// </summary>
        private string _evberen3DViewerVersion = "";

        /// <summary> Current Application Environment </summary>
        public static readonly EvbeRenEnvironment Value = new EvbeRenEnvironment();

        #region Constructors

        private EvbeRenEnvironment()
        {
            try
            {
                // NOP
            }
            catch
            {
                environment = null;
                licenseInfo = null;
            }
        }

        /// <summary>
        /// The environment is assigned first, because reading UserDataFolder needs it and also
        /// expands the placeholder and creates that folder. The user data tree is then created
        /// where missing: Data, holding Climatology (with climatology and timehistory), Mesoscale,
        /// Objects (with Climatology and Power Curves) and Terrain. Only environment is checked for
        /// null; licenseInfo is stored as given.
        /// </summary>
        public void Initialize (Environment environment, LicenseInfo licenseInfo)
        {
            if (environment == null)
                throw new System.ArgumentNullException("environment", "Environment must not be null!");

            this.environment = environment;
            // Read through UserDataFolder, so a "[[MyDocuments]]" placeholder is expanded before the
            // subfolders are made.
            string userData = this.UserDataFolder;
            string userdataDataPath = userData + Path.DirectorySeparatorChar + "Data";
            string userdataDataClimatoloyPath = userdataDataPath + Path.DirectorySeparatorChar + "Climatology";
            string userdataDataClimatoloyPath_LForm = userdataDataClimatoloyPath + Path.DirectorySeparatorChar + "climatology";
            string userdataDataClimatoloyPath_LForm_th = userdataDataClimatoloyPath + Path.DirectorySeparatorChar + "timehistory";
            string userdataDataMesoscale = userdataDataPath + Path.DirectorySeparatorChar + "Mesoscale";
            string userdataDataObjects = userdataDataPath + Path.DirectorySeparatorChar + "Objects";
            string userdataDataObjectsClimatology = userdataDataObjects + Path.DirectorySeparatorChar + "Climatology";
            string userdataDataObjectsPowerCurves = userdataDataObjects + Path.DirectorySeparatorChar + "Power Curves";
            string userdataDataTerrain = userdataDataPath + Path.DirectorySeparatorChar + "Terrain";

            if (!Directory.Exists(userdataDataPath))
                Directory.CreateDirectory(userdataDataPath);
            if (!Directory.Exists(userdataDataClimatoloyPath))
                Directory.CreateDirectory(userdataDataClimatoloyPath);
            if (!Directory.Exists(userdataDataClimatoloyPath_LForm))
                Directory.CreateDirectory(userdataDataClimatoloyPath_LForm);
            if (!Directory.Exists(userdataDataClimatoloyPath_LForm_th))
                Directory.CreateDirectory(userdataDataClimatoloyPath_LForm_th);
            if (!Directory.Exists(userdataDataMesoscale))
                Directory.CreateDirectory(userdataDataMesoscale);
            if (!Directory.Exists(userdataDataObjects))
                Directory.CreateDirectory(userdataDataObjects);
            if (!Directory.Exists(userdataDataObjectsClimatology))
                Directory.CreateDirectory(userdataDataObjectsClimatology);
            if (!Directory.Exists(userdataDataObjectsPowerCurves))
                Directory.CreateDirectory(userdataDataObjectsPowerCurves);
            if (!Directory.Exists(userdataDataTerrain))
                Directory.CreateDirectory(userdataDataTerrain);

            this.licenseInfo = licenseInfo;
        }

        #endregion

        #region Properties

        public int PhiFormat
        {
            get
            {
                // Any failure, such as a missing row or a null column, which a typed row reports
                // by throwing, yields 0.
                try
                {
                    return this.environment.Installation[0].PhiFormat;
                }
                catch (Exception)
                {
                    //error handling
                    return 0;
                }
            }
            set
            {
                // Saves only on a real change, since each save rewrites the whole environment
                // file.
                if (this.environment.Installation[0].PhiFormat != value)
                {
                    this.environment.Installation[0].PhiFormat = value;
                    SystemFrameworks.Common.DataSetStore.Value.WriteEnvironment();
                }
            }
        }

        public int FeedBackActivation
        {
            get
            {
                // On failure 2 is stored and the environment file saved, so this getter can write
                // to disk.
                try
                {
                    return this.environment.Installation[0].FeedBackActivation;
                }
                catch (Exception)
                {
                    //error handling
				    this.environment.Installation[0].FeedBackActivation = 2;
                    SystemFrameworks.Common.DataSetStore.Value.WriteEnvironment();
				    return 2;
                }
            }
            set
            {
                if (this.environment.Installation[0].FeedBackActivation != value)
                {
                    this.environment.Installation[0].FeedBackActivation = value;
                    SystemFrameworks.Common.DataSetStore.Value.WriteEnvironment();
                }
            }
        }

        public bool ShowForestParametersMessageBox
        {
            get
            {
                // A failed read yields true.
                try
                {
                    return this.environment.Installation[0].ShowForestParametersMessageBox;
                }
                catch (Exception)
                {
                    //error handling
                    return true;
                }
            }
            set
            {
                if (this.environment.Installation[0].ShowForestParametersMessageBox != value)
                {
                    this.environment.Installation[0].ShowForestParametersMessageBox = value;
                    SystemFrameworks.Common.DataSetStore.Value.WriteEnvironment();
                }
            }
        }

        /// <summary>
        /// ReadProjectParameters copies this into each loaded project as its license holder.
        /// </summary>
        public string Organization
        {
            get { return (this.environment.Installation[0].Organization); }
        }
        public string User
        {
            get { return (this.environment.Installation[0].User); }
        }
        public DateTime DateTimeInstalled
        {
            get { return (this.environment.Installation[0].DateTimeInstalled); }
        }
        public string UserDataFolder
        {
            // Expands "[[MyDocuments]]" to the user's Personal folder and creates the result if
            // missing, so every read may touch the disk and the path exists when returned. For
            // example "[[MyDocuments]]\EvbeRen Projects" becomes the Personal folder followed by
            // "\EvbeRen Projects".
            get 
            {
                string userDataFolder = this.environment.Installation[0].UserDataFolder.Replace("[[MyDocuments]]", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));

                //make sure the directory exists. If not, create
                if (!Directory.Exists (userDataFolder))
                    System.IO.Directory.CreateDirectory (userDataFolder);

                return userDataFolder; 
            }
        }
        public string MesoscaleFolder
        {
            // The same Data\Mesoscale folder that Initialize creates under the user data folder.
            get { return (UserDataFolder + Path.DirectorySeparatorChar + "Data" + Path.DirectorySeparatorChar + "Mesoscale"); }
        }
        public string EvbeRenLogFolder
        {
            get { return UserDataFolder + @"\EvbeRen_Log"; }
        }
        public string EvbeRenTempFolder
        {
            // Combine adds a separator only when UserDataFolder lacks a trailing one.
            get { return System.IO.Path.Combine(this.UserDataFolder, "Temp"); }
        }
        public string EvbeRenFolder
        {
            // GetFolder removes one trailing backslash, so the properties below can append "\..."
            // without doubling it.
            get { return (this.GetFolder(environment.Installation[0].EvbeRenFolder)); }
        }
        public string EvbeRenDocumentationFolder
        {
            get { return (EvbeRenFolder + @"\Documentation"); }
        }
        public string EvbeRenProgramFolder
        {
            get { return (EvbeRenFolder + @"\Bin"); }
        }
          public string EvbeRenProjectTemplateFolder
        {
            get { return (EvbeRenFolder + @"\Data\Scenario"); }
        }
        public string EvbeRenToolsFolder
        {
            get { return (EvbeRenFolder + @"\Tools"); }
        }

        public string CFDProgramFolder
        {
            // EvbeRenFolder followed by \Bin\programs\phoenics.
            get { return (this.EvbeRenProgramFolder + @"\programs\phoenics"); }
        }

        public string ModuleParkOptimizationFolder
        {
            get { return GetFolder(environment.Installation[0].ModuleParkOptimizerFolder); }
        }
        public string ModuleRemoteSensingCorrectionToolFolder
        {
            get { return GetFolder(environment.Installation[0].ModuleRemoteSensingCorrectionToolFolder); }
        }

        /// <summary>
        /// Returns an empty string when no environment is loaded; otherwise strips one trailing
        /// backslash and passes the result through GetShortFileName. Example: "...\EvbeRen\"
        /// becomes "...\EvbeRen".
        /// </summary>
        private string GetFolder(string installationFolder)
        {
            string folder = string.Empty;
            if (environment != null)
            {
                folder = installationFolder;
                if (folder.EndsWith(@"\"))
                    folder = folder.Substring(0, folder.Length - 1);
                folder = GetShortFileName(folder);
            }
            return folder;
        }
        public string EvbeRenDataFolder
        {
            get { return (EvbeRenFolder + @"\Data"); }
        }
        /// <summary>
        /// Under the installation's Data folder, not the user data tree that Initialize builds.
        /// </summary>
        public string PowerCurveFolder
        {
            get { return (EvbeRenDataFolder + Path.DirectorySeparatorChar + "Objects" + Path.DirectorySeparatorChar + "Power Curve"); }
        }
        public string ClimatologyFolder
        {
            get { return (EvbeRenDataFolder + Path.DirectorySeparatorChar + "Objects" + Path.DirectorySeparatorChar + "Climatology"); }
        }
        public string ObjectsFolder
        {
            get { return (EvbeRenDataFolder + Path.DirectorySeparatorChar + "Objects"); }
        }
        public string DTMFolder
        {
            get { return (EvbeRenDataFolder + Path.DirectorySeparatorChar + "Terrain"); }
        }
        public string UtilityFolder
        {
            get { return (EvbeRenProgramFolder + Path.DirectorySeparatorChar + "Utility"); }
        }
    

        /// <summary>
        /// A null field, or text not exactly in "yyyy-MM-dd" form, yields DateTime.MinValue, the
        /// same value the default row's "0001-01-01" parses to. The setter keeps only year, month
        /// and day.
        /// </summary>
        public DateTime ExpiryDate
        {
            get
            {
                if (licenseInfo.Expiration[0].IsExpiryDateNull())
                {
                    return DateTime.MinValue;
                }

                try
                {
                    return DateTime.ParseExact(
                        licenseInfo.Expiration[0].ExpiryDate,
                        "yyyy-MM-dd",
                        System.Globalization.CultureInfo.CurrentCulture);
                }
                catch
                {
                    //Handle
                    return DateTime.MinValue;
                }
            }
            set { 
                licenseInfo.Expiration[0].ExpiryDate = value.ToString ("yyyy-MM-dd"); 
            }
        }
        /// <summary>
        /// Same null and parse handling as ExpiryDate.
        /// </summary>
        public DateTime LastExpiryDateWarning
        {
            get
            {
                if (licenseInfo.Expiration[0].IsLastExpiryDateWarningNull())
                {
                    return DateTime.MinValue;
                }

                try
                {
                    return DateTime.ParseExact(
                        licenseInfo.Expiration[0].LastExpiryDateWarning,
                        "yyyy-MM-dd",
                        System.Globalization.CultureInfo.CurrentCulture);
                }
                catch
                {
                    //Handle
                    return DateTime.MinValue;
                }
            }
            set { licenseInfo.Expiration[0].LastExpiryDateWarning = value.ToString("yyyy-MM-dd"); }
        }
        public int ExpiryWarningPeriod
        {
            get 
            {
                // A null period reads as 30, the value ReadLicenseInfo puts in a new row.
                if (licenseInfo.Expiration[0].IsExpiryWarningPeriodNull())
                    return 30;
                else
                    return licenseInfo.Expiration[0].ExpiryWarningPeriod; 
            }
            set { licenseInfo.Expiration[0].ExpiryWarningPeriod = value; }
        }

        public string Evberen3DViewerVersion
        {
            get { return _evberen3DViewerVersion; }
            set { _evberen3DViewerVersion = value; }
        }

        #endregion

        /// <summary>
        /// Returns the name unchanged; GetFolder and ValidateLayoutList pass paths through it.
        /// </summary>
        public static string GetShortFileName(string longname)
        {
            return longname;
        }

        /// <summary>
        /// Resolves the name to an absolute path with FileInfo; relative names resolve against the
        /// current directory.
        /// </summary>
        public static string GetLongFileName(string shortname)
        {
            System.IO.FileInfo lfi;
            lfi = new System.IO.FileInfo(shortname);

            return lfi.FullName;
        }


    }

}
