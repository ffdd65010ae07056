using System;
using System.IO;
using SystemFrameworks.Common;
using SystemFrameworks.DataObject;
using SystemFrameworks.DataSet;
using SystemFrameworks.Enums;
using SystemFrameworks.Interfaces;
using SystemFrameworks.Utils;

namespace SystemFrameworks.Example
{
    /// <summary>
    /// The part of the program's main window that starts the library, opens a project with its
    /// six modules and saves it.
    /// </summary>
    public class Caller
    {
        public ProjectParameters ProjectParameters { get; private set; }
        public LayoutParameters LayoutParameters { get; private set; }
        public ProjectProperties Project { get; private set; }

        /// <summary>
        /// Reads the installation and licence settings into the environment. The user settings
        /// folder is made first, as the installer does.
        /// </summary>
        public static void StartEnvironment()
        {
            Directory.CreateDirectory(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "EvbeRen", "900"));
            DataSet.Environment environment = DataSetStore.Value.ReadEnvironment();
            LicenseInfo licenseInfo = DataSetStore.Value.ReadLicenseInfo();
            EvbeRenEnvironment.Value.Initialize(environment, licenseInfo);
        }

        /// <summary>
        /// Opens the project file (.ws) with one of its layouts and creates the modules in the
        /// order their constructors need.
        /// </summary>
        public static Caller OpenProject(string projectFile, string layout, IUserMessageMonitor messages)
        {
            DataSetStore store = DataSetStore.Value;
            string folder = FileNameUtil.GetFolderPathFromPprojectFileName(projectFile);
            var caller = new Caller();
            caller.ProjectParameters = store.ReadProjectParameters(projectFile);
            LayoutList layoutList = store.ReadLayoutList(FileNameUtil.GetLayoutListNameXML(projectFile));
            if (layoutList.Layout.Select("Name = '" + layout.Replace("'", "''") + "'").Length == 0)
                throw new ApplicationException("The project has no layout '" + layout + "'.");
            caller.LayoutParameters = store.ReadLayoutParameters(FileNameUtil.GetLayoutFileName(folder, layout));

            // The project is of the current version (9.0.0 is 900): it was not upgraded from an older one.
            int version = int.Parse(EvbeRenEnvironment.Version.Replace(".", ""));
            ProjectProperties project = new ProjectProperties(caller.ProjectParameters.EvbeRen[0].LicenseHolder, "",
                layout, projectFile, true, ProjectType.WindEnergy, version);
            caller.Project = project;
            project.DTMProperties = new DTMProperties(caller.ProjectParameters, project,
                new FileParserGws(folder + Path.DirectorySeparatorChar + "dtm" + Path.DirectorySeparatorChar + "grid.gws"));
            project.WindFieldProperties = WindFieldPropertiesFactory.CreateWindFieldProperties(caller.ProjectParameters, project);
            project.ObjectsProperties = new ObjectsProperties(caller.LayoutParameters, project);
            project.ResultsProperties = new ResultsProperties(caller.LayoutParameters, project);
            project.WindResourcesProperties = new WindResourcesProperties(caller.LayoutParameters, project);
            project.EnergyProperties = new EnergyProperties(caller.LayoutParameters, project);
            foreach (ModuleProperties module in caller.Modules)
            {
                module.ModulePropertiesReplacementMonitor = project;
                module.SetUserNotifier(messages);
                module.ResetPropertyListSaved();
            }
            return caller;
        }

        /// <summary> The modules, read from their ProjectProperties slots. </summary>
        public ModuleProperties[] Modules
        {
            get
            {
                return new ModuleProperties[] { Project.DTMProperties, Project.WindFieldProperties, Project.ObjectsProperties,
                    Project.ResultsProperties, Project.WindResourcesProperties, Project.EnergyProperties };
            }
        }

        /// <summary>
        /// Saves every module into the project and layout DataSets and writes both files.
        /// </summary>
        public void Save()
        {
            Project.DTMProperties.SavingDataSet(ProjectParameters);
            Project.WindFieldProperties.SavingDataSet(ProjectParameters);
            Project.ObjectsProperties.SavingDataSet(LayoutParameters);
            Project.ResultsProperties.SavingDataSet(LayoutParameters);
            Project.WindResourcesProperties.SavingDataSet(LayoutParameters);
            Project.EnergyProperties.SavingDataSet(LayoutParameters);
            DataSetStore.Value.WriteProjectParameters(ProjectParameters, Project.ProjectFile);
            DataSetStore.Value.WriteLayoutParameters(LayoutParameters, Project.LayoutFile);
            foreach (ModuleProperties module in Modules)
                module.ResetPropertyListSaved();
        }
    }
}
