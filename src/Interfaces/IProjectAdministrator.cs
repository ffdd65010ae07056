/*
 * Contract for the project and layout store. It lists, opens, adds, removes, saves, renames and
 * backs up projects and layouts. GetActiveProject returns the open project as an IProject.
 */
namespace SystemFrameworks.Interfaces
{
    public interface IProjectAdministrator
    {
        //Administration of editor updates
        void InitializeEnvironment();
        void ResetProjectList();

        /// <summary>
        /// excludeCurrent lets the caller leave the active project out of the returned list.
        /// </summary>
        string[] GetProjectList(bool excludeCurrent);

        string[] GetLayoutList();
        bool ProjectExists(string projectfilename);
        /// <summary>
        /// The two flags match the states that IProject.HasRunningTasks and HasChanges report for
        /// the project being replaced.
        /// </summary>
        void OpenProject(string projectFileName
            , bool killRunningTasks, bool discardChanges);
        void AddProject(string projectfilename
            , string layout, string fileNameGWS, string customerName);
        
        void RemoveActiveProject(bool killRunningTasks
            , bool discardChanges);
        void RemoveProjectFile(string path); 

        void OpenLayout(string layout, bool killRunningTasks, bool discardChanges);
        void AddLayout(string layout);
        void RemoveLayout(string layout);

        void SaveActiveProject();

        //Only rename current layout. Change current layout to a new layout name.
        void RenameActiveLayout(string newname);

        IProject GetActiveProject();

        string[] GetLayoutTextureFiles();

        void BackupProject(string projectFileName, bool overWrite);

        void WriteLanguage(string s);
    }
}
