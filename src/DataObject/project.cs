/*
 * Holds the settings of one project: paths derived from the project file and layout name, a
 * per-instance working folder, six module-properties objects, and user settings kept as XML beside
 * the project file. The main constructor creates and fills the working folder, and Dispose or the
 * finalizer deletes it, so the folder lives as long as the object does. Module objects are swapped
 * in place through ModulePropertiesWasReplaced, matched by reference. Alongside it sit a range
 * event argument, float and integer range types, a most-recent-first list of project files, and a
 * singleton key-to-text table loaded from a .resources file chosen by language.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Collections;
using SystemFrameworks.Utils;
using System.ComponentModel;
using SystemFrameworks.Interfaces;
using SystemFrameworks.Enums;
using SystemFrameworks.DataSet;

namespace SystemFrameworks.DataObject
{
	/// <summary>
	/// Project-level settings plus references to each module's properties, and the notification
	/// target used when one module object replaces another.
	/// </summary>
	public class ProjectProperties : ModuleProperties, IDisposable, IModulePropertiesReplacementMonitor
	{
		private const string PROJECTPROPERTIES = "ProjectProperties";
		private const string MODULEPROPERTIES = "ModuleProperties";

		private string projectFolder = "";
		private string projectFile = "";
		private string licenseholder = "";
		/// <summary>
		/// Stays -1 only on instances built with the parameterless constructor; every other
		/// constructor sets it from its argument.
		/// </summary>
		private int upgradedFromVersion = -1;
		private string customer = "";
		private string projectName = "";
		private string layoutName = "";
		private string workingFolder = "";
		private string layoutTextureFile = "";
		private bool isActive = true;
		private ProjectType type = ProjectType.WindEnergy;
		
		// contained module properties
		private DTMProperties dtmProperties = null;
		private ObjectsProperties objectsProperties = null;
		private WindFieldProperties windFieldProperties = null;
		private ResultsProperties resultsProperties = null;
		private WindResourcesProperties windResourcesProperties = null;
		private EnergyProperties energyProperties = null;

		// reference to monitor
		private IModulePropertiesMonitor monitor = null;
		// user settings
		private UserSettings settings = null;


		/// <summary>
		/// Chains to the main constructor, which creates the working folder and copies files into
		/// it, then stores the monitor.
		/// </summary>
		public ProjectProperties(string licenseholder, string customer, string layoutName, string projectFile, bool active, 
			ProjectType type, IModulePropertiesMonitor monitor, string workingFolder, 
			int upgradedFromVersion)
			: this(licenseholder, customer, layoutName, projectFile, active, type, workingFolder, upgradedFromVersion)
		{
			this.monitor = monitor;
		}

		public ProjectProperties(string licenseholder, string customer, string layoutName, string projectFile, bool active, 
			ProjectType type, IModulePropertiesMonitor monitor, int upgradedFromVersion)
			: this(licenseholder, customer, layoutName, projectFile, active, type, "", upgradedFromVersion)
		{
			this.monitor = monitor;
		}

		/// <summary>
		/// Main constructor: derives the folder and project name from the project file path,
		/// records that file's last write time as the saved time, prepares the working folder and
		/// copies the environment and license files into it. An empty or null working folder means
		/// a fresh one; a given folder is reused and created only if absent.
		/// </summary>
		public ProjectProperties(string licenseholder, string customer, string layoutName, string projectFile, bool active, 
			ProjectType type, string workingFolder, int upgradedFromVersion)
		{
			projectFolder = FileNameUtil.GetFolderPathFromPprojectFileName(projectFile);
			this.projectFile = projectFile;
			this.licenseholder = licenseholder;
			this.customer = customer;
			this.upgradedFromVersion = upgradedFromVersion;
			this.projectName = FileNameUtil.GetProjectFileNameWithoutSuffix(projectFile);
			this.layoutName = layoutName;
			this.isActive = active;
			this.type = type;

			SetSavedDateTime(File.GetLastWriteTime(ProjectFile));

			if (workingFolder == null || workingFolder.Length == 0)
			{
				// The working folder is the temp folder plus a new unique id and the project name,
				// e.g. temp "C:\T", id 3f2a... and name "Site" give "C:\T\3f2a..._Site", so two
				// instances made at the same moment do not share it. If that folder already exists
				// it is wiped first, so every new instance starts with an empty folder.
				this.workingFolder = EvbeRenEnvironment.Value.EvbeRenTempFolder + System.IO.Path.DirectorySeparatorChar + 
					Guid.NewGuid().ToString("N") + "_" + this.ProjectName;

				if (Directory.Exists(this.workingFolder))
				{
					Directory.Delete(this.workingFolder, true);
				}
			}
			else
				this.workingFolder = workingFolder;

			// Needed in both cases: a fresh folder was either never there or was just deleted, and
			// a passed-in folder may not exist yet.
			if (!Directory.Exists(this.workingFolder))
				Directory.CreateDirectory(this.workingFolder);

			// copy the environment file as well...
			string source = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + Path.DirectorySeparatorChar
				+ "EvbeRen" + Path.DirectorySeparatorChar + "900" + Path.DirectorySeparatorChar
				+ "Environment.xml";
			string target = this.workingFolder + Path.DirectorySeparatorChar + "Environment.xml";
			// Overwrites any copy already in the working folder; the copy throws if the source
			// file does not exist.
			File.Copy(source, target, true);
			
			// copy the license file
			string licensesource = EvbeRenEnvironment.Value.EvbeRenFolder + Path.DirectorySeparatorChar + "sntlconfig.xml";
			// The license file is optional, so a missing one is skipped rather than failing
			// construction.
			if (File.Exists(licensesource))
			{
				string licensetarget = this.workingFolder + Path.DirectorySeparatorChar + "sntlconfig.xml"; 
				File.Copy(licensesource, licensetarget, true);
			}
		}

		public ProjectProperties(string licenseholder, string customer, string layoutName, string projectFile, bool active, ProjectType type, int upgradeversion)
			: this(licenseholder, customer, layoutName, projectFile, active, type, "", upgradeversion)
		{
		}

		#region IDispose and destructor
		/// <summary>
		/// Leaves every field at its default, so the working folder is empty and Dispose has no
		/// folder to delete.
		/// </summary>
		public ProjectProperties()
		{}

		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// Deletes the whole working folder and marks the project inactive. It runs from both
		/// Dispose and the finalizer, and errors from the delete are caught so neither path throws.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				// currently no managed objects to be handled here
			}

			try
			{
				if (Directory.Exists(this.workingFolder))
				{
					Directory.Delete(this.workingFolder, true);
				}
			}
			catch (Exception e)
			{
				string hest = e.Message;
			}
			this.isActive = false;
		}
		~ProjectProperties()
		{
			Dispose(false);
		}
		#endregion


		/// <summary>
		/// The clone gets the same working folder path, so the constructor reuses that folder
		/// instead of making a new one, and disposing either instance deletes it for both.
		/// </summary>
		public ProjectProperties Clone()
		{		
			return new ProjectProperties(licenseholder, customer, layoutName, ProjectFile, Active, type, monitor, workingFolder, upgradedFromVersion);
		}

		/// <summary>
		/// Two projects count as equal when license holder, customer, project name and layout
		/// match; folder, file, type and active state are not compared.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is ProjectProperties)
			{
				ProjectProperties p = (ProjectProperties)obj;
				if (licenseholder == p.LicenseHolder &&
					customer == p.Customer &&
					projectName == p.ProjectName &&
					layoutName == p.Layout)
					return true;
				else
					return false;
			}
			else
				return base.Equals (obj);
		}

		/// <summary>
		/// Only the stored name changes; every path derived from the layout name, such as
		/// LayoutFile and the report folders, follows it on the next read.
		/// </summary>
		public void RenameLayout(string layoutName)
		{
			this.layoutName = layoutName;
		}



		// Project properties
		[CategoryAttribute("ProjectProperties")]
		public string LicenseHolder
		{
			get {return licenseholder;}
		}

		[CategoryAttribute("ProjectProperties")]
		public int UpgradedFromVersion
		{
			get {return upgradedFromVersion;}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("CustomerDesc")]
		public string Customer
		{
			get {return customer;}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("ProjectNameDesc")]
		public string ProjectName
		{
			get {return projectName;}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("LayoutDesc")]
		public string Layout
		{
			get {return layoutName;}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("FolderDesc")]
		public string Folder
		{
			get {return projectFolder;}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("ProjectFileDesc")]
		public string ProjectFile
		{
			get {return projectFile;}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("LayoutFolderDesc"),
		Browsable(false)]
		public string LayoutFolder
		{
			// Strips the last ".lws", matched case-insensitively, from LayoutFile: folder "C:\P"
			// with layout "L1" gives "C:\P\L1.lws", then "C:\P\L1".
			get 
			{
				string lf = LayoutFile;
				lf = lf.Substring(0, lf.LastIndexOf(".lws", StringComparison.CurrentCultureIgnoreCase));
				return lf;
			}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("LayoutFileDesc")]
		public string LayoutFile
		{
			get {return Folder + System.IO.Path.DirectorySeparatorChar + layoutName + ".lws";}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("LayoutListFileDesc"),
		Browsable(false)]
		public string LayoutListFile
		{
			get {return Folder + System.IO.Path.DirectorySeparatorChar + "LayoutList.xml";}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("LayoutTextureFileDesc"),
		Browsable(false)]
		public string LayoutTextureFile
		{
			get {return layoutTextureFile; }
		}

		/// <summary>
		/// Keeps only the file name, which must exist under LayoutFolder\texture. Null or blank
		/// input clears the texture; a missing file throws and leaves the current value unchanged.
		/// </summary>
		public void SetNewLayoutTextureFile(string fileName)
		{
			if(fileName == null || fileName.Trim().Length == 0)
			{
				layoutTextureFile = "";
				return;
			}

			fileName = fileName.Trim();
			// A separator at index 0 is not stripped; otherwise "a\b\t.png" becomes "t.png".
			if (fileName.IndexOf(Path.DirectorySeparatorChar) > 0)
				fileName = fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);

			// With layout folder "C:\P\L1" and "t.png" the checked path is
			// "C:\P\L1\texture\t.png".
			string texturefilepath = this.LayoutFolder + System.IO.Path.DirectorySeparatorChar + "texture" +
				System.IO.Path.DirectorySeparatorChar + fileName;

			// Throw exception if file not found
			if (!File.Exists(texturefilepath))
				throw new FileNotFoundException("File not found", fileName);

			layoutTextureFile = fileName;
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("SurfacesFileDesc")]
		public string SurfacesFile
		{
			get {return Folder + System.IO.Path.DirectorySeparatorChar + "Surfaces.lws";}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("ActiveDesc"),
		Browsable(false)]
		public bool Active
		{
			get {return isActive;}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("CreatedDesc")]
		public DateTime Created
		{
			get {return File.GetCreationTime(ProjectFile);}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("ModifiedDesc")]
		public DateTime Modified
		{
			// Returns the later of the project file and layout file write times. A missing file
			// reports a very early time, so the other file's time wins.
			get 
			{
				DateTime projDate = File.GetLastWriteTime(ProjectFile);
				DateTime layoutDate = File.GetLastWriteTime(LayoutFile);
				if (projDate > layoutDate)
					return projDate;
				else
					return layoutDate;
			}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("OpenedDesc")]
		public DateTime Opened
		{
			get {return File.GetLastAccessTime(ProjectFile);}
		}

		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("ProjectTypeDesc"),
		Browsable(false)]
		public ProjectType Type
		{
			get  {return type;}
		}


		// Module properties
		[CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("WorkingFolderDesc")]
		public string WorkingFolder
		{
			get {return workingFolder;}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("ReportFolderDesc")]
		public  string ReportFolder
		{
			// Report folders sit under a per-layout subfolder of the project folder, e.g.
			// "C:\P\L1\report".
			get {return this.Folder + Path.DirectorySeparatorChar + this.layoutName + Path.DirectorySeparatorChar + "report";}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties"),
		DescriptionAttribute("ReportExportFolderDesc")]
		public  string ReportExportFolder
		{
			get {return this.Folder + Path.DirectorySeparatorChar + this.layoutName + Path.DirectorySeparatorChar + "report_export";}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties")]
		public string ReportFigsFolder
		{
			get {return this.Folder + Path.DirectorySeparatorChar + this.layoutName + Path.DirectorySeparatorChar + "report" + 
				     Path.DirectorySeparatorChar + "figs";}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties")]
		public DTMProperties DTMProperties
		{
			get {return dtmProperties;}
			set {dtmProperties = value;}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties")]
		public ObjectsProperties ObjectsProperties
		{
			get {return objectsProperties;}
			set {objectsProperties = value;}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties")]
		public WindFieldProperties WindFieldProperties
		{
			get {return windFieldProperties;}
			set {windFieldProperties = value;}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties")]
		public ResultsProperties ResultsProperties
		{
			get {return resultsProperties;}
			set {resultsProperties = value;}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties")]
		public WindResourcesProperties WindResourcesProperties
		{
			get {return windResourcesProperties;}
			set {windResourcesProperties = value;}
		}

		[Browsable(false),
		CategoryAttribute("ProjectProperties")]
		public EnergyProperties EnergyProperties
		{
			get {return energyProperties;}
			set {energyProperties = value;}
		}

		[Browsable(true),
		CategoryAttribute("ModuleProperties")]
		public string TerrainHashCode
		{
			// Each hash property shows the last-run, saved and current hash codes of one module,
			// or "" when that module is not set.
			get {
				return GetHashCodeString(dtmProperties);
			}
		}

		[Browsable(true),
		CategoryAttribute("ModuleProperties")]
		public string WindFieldsHashCode
		{
			get {return GetHashCodeString(windFieldProperties);}
		}

		[Browsable(true),
		CategoryAttribute("ModuleProperties")]
		public string ObjectsHashCode
		{
			get {return GetHashCodeString(objectsProperties);}
		}

		[Browsable(true),
		CategoryAttribute("ModuleProperties")]
		public string ResultsHashCode
		{
			get {return GetHashCodeString(resultsProperties);}
		}

		[Browsable(true),
		CategoryAttribute("ModuleProperties")]
		public string WindResourcesHashCode
		{
			get {return GetHashCodeString(windResourcesProperties);}
		}

		[Browsable(true),
		CategoryAttribute("ModuleProperties")]
		public string EnergyHashCode
		{
			get {return GetHashCodeString(energyProperties);}
		}

		private string GetHashCodeString(ModuleProperties mp)
		{
			// A module not assigned yet has no hash codes to show.
			if (mp == null)
				return "";
			return "Last run: " + mp.GetHashCodeLastRun() +
				"; Saved: " + mp.GetHashCodeSaved() +
				"; Current: " + mp.GetHashCodeCurrent();
		}

		/// <summary>
		/// Loaded once and cached in the settings field: read from UserSettings.xml in the project
		/// folder if present, otherwise built fresh. A fresh object is not written to disk until
		/// SaveUserSettings is called.
		/// </summary>
		public UserSettings UserSettings
		{
			get
			{
                if (settings != null)
                    return settings;

                if (File.Exists(Path.Combine(projectFolder, "UserSettings.xml")))
				{
					// When project are loaded from checkpointfiles, the settingsfile is not yet created
					XmlSerializer reader = new XmlSerializer(typeof(UserSettings));
                    using (StreamReader inputReader = new StreamReader(Path.Combine(projectFolder, "UserSettings.xml")))
                    {
                        settings = (UserSettings)reader.Deserialize(inputReader);
                    }

					// Settings files without global settings deserialize with a null
					// GlobalSettings, which is replaced so callers can use it without a null
					// check.
					if (settings.GlobalSettings == null)
						settings.GlobalSettings = new GlobalSettings();
				}
                else
                {
                    settings = new UserSettings();
                    settings.GUI = new GUI();
                    settings.GlobalSettings = new GlobalSettings();
				}
				return settings;
			}
		}
		
		/// <summary>
		/// Sets the green flag for one module on the given settings, or on the cached project
		/// settings when none are given, then saves that same object. Unlisted module names return
		/// false without saving anything.
		/// </summary>
		public bool SetGreenModuleSettings(ModuleNameEnum moduleName, bool state, UserSettings settings = null)
		{
            UserSettings s = settings ?? this.UserSettings;

            switch (moduleName)
			{
				case ModuleNameEnum.DTM:
					s.GUI.TerrainSetGreen = state;
					break;
				case ModuleNameEnum.Objects:
					s.GUI.ObjectsSetGreen = state;
					break;
				case ModuleNameEnum.WindField:
					s.GUI.WindFieldsSetGreen = state;
					break;
				case ModuleNameEnum.WindResources:
					s.GUI.WindResourcesSetGreen = state;
					break;
				case ModuleNameEnum.Energy:
					s.GUI.EnergySetGreen = state;
					break;
				case ModuleNameEnum.NormalisedResults:
					s.GUI.ResultsSetGreen = state;
					break;
				default:
					return false;
			}
			// Passing the caller's argument, possibly null, makes SaveUserSettings fall back to
			// the cached settings, which is the object s changed when no argument was given.
			return SaveUserSettings(settings);
		}

		/// <summary>
		/// Writes the given settings, or else the cached ones, over UserSettings.xml. Returns false
		/// when neither exists or when serializing or writing throws.
		/// </summary>
		public bool SaveUserSettings(UserSettings settings = null)
		{
			try
			{
				if (settings == null && this.settings == null)
					return false;

				XmlSerializer reader = new XmlSerializer(typeof(UserSettings));
                using (StreamWriter inputReader = new StreamWriter(Path.Combine(projectFolder, "UserSettings.xml")))
                {
                    reader.Serialize(inputReader, settings ?? this.settings);
                }
			}
			catch (Exception)
			{
				return false;
			}
			return true;
		}
		
		#region IModulePropertiesReplacementMonitor Members
		/// <summary>
		/// Finds which module slot holds oldMP by reference, checking the slots in the order shown,
		/// and stores newMP there. newMP must be the slot's type, or the cast throws; an oldMP held
		/// by no slot raises ArgumentException.
		/// </summary>
		public void ModulePropertiesWasReplaced(ModuleProperties oldMP, ModuleProperties newMP)
		{
			if (newMP == null)
				throw new ArgumentNullException("newMP", "ProjectProperties.ModulePropertiesWasReplaced");
			if (oldMP == null)
				throw new ArgumentNullException("oldMP", "ProjectProperties.ModulePropertiesWasReplaced");
			if (oldMP == dtmProperties)
				dtmProperties = (DTMProperties)newMP;
			else if (oldMP == windFieldProperties)
				windFieldProperties = (WindFieldProperties)newMP;
			else if (oldMP == objectsProperties)
				objectsProperties = (ObjectsProperties)newMP;
			else if (oldMP == resultsProperties)
				resultsProperties = (ResultsProperties)newMP;
			else if (oldMP == windResourcesProperties)
				windResourcesProperties = (WindResourcesProperties)newMP;
			else if (oldMP == energyProperties)
				energyProperties = (EnergyProperties)newMP;
			else
				throw new ArgumentException("Trying to replace a ModuleProperties object that was not found in the ProjectProperties object: " + oldMP.GetType());
		}
		#endregion
	}

	/// <summary>
	/// Event data carrying a changed range as an untyped object.
	/// </summary>
	public class RangeChanged : EventArgs
	{
		private object o;
		public RangeChanged(object o)
		{
			this.o = o;
		}

		public object Range
		{
			get{return o;}
		}
	}

	/// <summary>
	/// A double range kept in order, From &lt;= To, that calls a notification delegate after each
	/// accepted change.
	/// </summary>
	[TypeConverter(typeof(SystemFrameworks.Editor.RangeConverter)), Browsable(true)]
	public class FloatRange : GlobalizedObject
	{
		public delegate void PropertyChangeDelegate();

		private PropertyChangeDelegate propertyChangeDelegate = null;
		private double from = 0;
		private double to = 0;

		public FloatRange(double from, double to, PropertyChangeDelegate propertyChangeDelegate)
		{
			this.from = from;
			this.to = to;
			this.propertyChangeDelegate = propertyChangeDelegate;
		}

		public void SetPropertyChangeDelegate(PropertyChangeDelegate propertyChangeDelegate)
		{
			this.propertyChangeDelegate = propertyChangeDelegate;
		}

		/// <summary>
		/// The clone shares the same delegate, so changes to either copy notify the same handler.
		/// </summary>
		public FloatRange Clone()
		{
			return new FloatRange(from, to, propertyChangeDelegate);
		}

		public double From
		{
			get {return from;}
			// A value above To is ignored silently and no notification is sent; From = 3 with To =
			// 5 is kept, From = 6 is dropped.
			set
			{
				if (value <= to)
				{
					from = value;
					// The delegate is called without a null check, so one must be set before
					// either bound is assigned.
					propertyChangeDelegate();
				}
			}
		}

		public double To
		{
			get {return to;}
			set
			{
				// The mirror rule of From: a value below From is ignored without notification.
				if (value>=from)
				{
					to = value;
					propertyChangeDelegate();
				}
			}
		}

		public override bool Equals(object obj)
		{
			if (obj is FloatRange)
			{
				return (((FloatRange)obj).From == this.from) && (((FloatRange)obj).To == this.to);
			}
			return base.Equals (obj);
		}

		/// <summary>
		/// Formats as "from; to", e.g. "1; 5".
		/// </summary>
		public override string ToString()
		{
			return from + "; " + to;
		}
	}

	/// <summary>
	/// An integer range with no ordering check or change notification; From may be set above To.
	/// </summary>
	[TypeConverter(typeof(SystemFrameworks.Editor.RangeConverter))]
	public class IntRange
	{
		private int from = 0;
		private int to = 0;

		public IntRange(int from, int to)
		{
			this.from = from;
			this.to = to;
		}

		public int From
		{
			get {return from;}
			set {from = value;}
		}

		public int To
		{
			get {return to;}
			set {to = value;}
		}
	}

	/// <summary>
	/// Project file names kept most recent first; index 0 is the active project.
	/// </summary>
	public class RecentProjects
	{
		private ArrayList projects;

		/// <summary>
		/// Keeps the row order of the dataset and stores each name as its long file name.
		/// </summary>
		public RecentProjects(ProjectList dsProjectList)
		{
			projects = new ArrayList();

			// read project files from dataset
			// dataset was sorted explicitly before calling this function
			foreach (ProjectList.ProjectsRow row in dsProjectList.Projects.Rows)
			{
				projects.Add(EvbeRenEnvironment.GetLongFileName(row.ProjectFileName));
			}

		}

		/// <summary>
		/// Returns null for an empty list. With excludeCurrent the first entry is removed only for
		/// the copy and put back in the finally block, so the stored list keeps its length.
		/// </summary>
		public string[] GetProjectList(bool excludeCurrent)
		{
			if (projects.Count == 0)
				return null;

			string actProject = EvbeRenEnvironment.GetLongFileName(GetActiveProject());
			try
			{
				if (excludeCurrent)
					projects.RemoveAt(0);

				return (string[])projects.ToArray(typeof(string));
			}
			catch
			{
				throw;
			}
			finally
			{
				if (excludeCurrent)
					// reinstate
					projects.Insert(0, actProject);
			}
		}

		public string GetActiveProject()
		{
			if (projects.Count>0)
				return (string)projects[0];
			else
				return null;
		}

		/// <summary>
		/// Moves a known project to the front, stored as its long file name; a name not in the list
		/// is inserted at the front as given. Already-active names leave the list unchanged.
		/// </summary>
		public void SetActiveProject(string projectFileName)
		{
			int index = GetIndexOfProject(projectFileName);
			if (index == 0)
				return;
			if (index <0)
				projects.Insert(0, projectFileName);
			else
			{
				projects.RemoveAt(index);
				projects.Insert(0, EvbeRenEnvironment.GetLongFileName(projectFileName));
			}
		}

		public bool IsProjectInList(string projectFileName)
		{
			return GetIndexOfProject(projectFileName)>=0;
		}

		/// <summary>
		/// Compares trimmed, lower-cased names, so "C:\P\A.prj " matches "c:\p\a.prj". Returns the
		/// first match or -1.
		/// </summary>
		protected int GetIndexOfProject(string projectFileName)
		{
			for (int i=0;i<projects.Count; i++)
			{
				if(((string)projects[i]).ToLower().Trim().Equals(projectFileName.Trim().ToLower()))
					return i;
			}
			return -1; 
		}

		/// <summary>
		/// Removes every matching entry; the index is stepped back after each removal so the
		/// element that moves into slot i is still checked.
		/// </summary>
		public void RemoveProject(string projectFileName)
		{
			for (int i=0;i<projects.Count; i++)
			{
				if(((string)projects[i]).ToLower().Trim().Equals(projectFileName.Trim().ToLower()))
					projects.RemoveAt(i--); 
			}
		}

		public bool IsActiveProject(string projectFileName)
		{
			return GetIndexOfProject(projectFileName) == 0;
		}

		/// <summary>
		/// Replaces the name at the found position only when that position is greater than zero;
		/// the new name is stored as given.
		/// </summary>
		public void RenameProject(string oldProjectFile, string newProjectFile)
		{
			int index = GetIndexOfProject(oldProjectFile);
			if (index > 0)
				projects[index] = newProjectFile;
		}
	}

	/// <summary>
	/// Singleton key-to-text table loaded from a .resources file, with a reverse table from text
	/// back to key.
	/// </summary>
	public class Resource : Hashtable
	{
		private string _resourceFile = "";
		/// <summary>
		/// Holds the first key seen for each value; later keys with the same text are not added.
		/// </summary>
		public Hashtable reverse = new Hashtable();
		/// <summary>
		/// The static initializer runs the constructor, which loads the resources and also sets
		/// this field.
		/// </summary>
		private static Resource thisOne = new Resource();
		protected Resource() 
		{
            try
            {
                // The base path has no extension; ReadResources appends the language part and
                // ".resources".
                _resourceFile = EvbeRenEnvironment.Value.EvbeRenFolder + "\\gui";
            }
            catch (Exception)
            {
                // If the environment cannot supply the program folder, the current directory is
                // used as the base path instead.
                _resourceFile = System.Environment.CurrentDirectory;
            }
			ReadResources();
			Resource.thisOne = this;
		}

		/// <summary>
		/// Switches to a new base path and reloads at once.
		/// </summary>
		public void ReadResources(string s)
		{
			_resourceFile = s;
			ReadResources();
		}

		/// <summary>
		/// Reads "&lt;base&gt;.resources" for English and "&lt;base&gt;.&lt;lang&gt;.resources"
		/// otherwise, e.g. "gui.de.resources". Both tables are cleared only after the reader opens,
		/// so a missing file leaves the old entries. Any error is rethrown as ApplicationException
		/// with the original message.
		/// </summary>
		public void ReadResources()
		{
			try
			{
				System.Resources.IResourceReader reader;
				string resource = Language.Lang;
				if (resource == "en")
				{
					reader = new System.Resources.ResourceReader(_resourceFile + ".resources");
				}
				else
				{
					reader = new System.Resources.ResourceReader(_resourceFile + "." + resource + ".resources");
				}
				System.Collections.IDictionaryEnumerator enumerator = reader.GetEnumerator ();
				this.Clear();
				reverse.Clear();
				while (enumerator.MoveNext())
				{
					Add(enumerator.Key, enumerator.Value);
					if (!reverse.Contains(enumerator.Value))
						reverse.Add(enumerator.Value, enumerator.Key);
				}
				reader.Close();
			} 
			catch (Exception e) 
			{
				throw new ApplicationException("System error: " + e.Message);
			}
		}

		public static Resource Get()
		{
			return Resource.thisOne;
		}

		/// <summary>
		/// Returns null for an unknown key; a value that is not a string makes the cast throw.
		/// </summary>
		public static string Translate(object key)
		{
			return (string)Resource.Get()[key];
		}
	}
}
