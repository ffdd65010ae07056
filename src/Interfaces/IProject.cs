/*
 * Operations on one project: read its properties, clear its wind database, change its layout
 * texture file, check and kill running tasks, detect changes, update data sets and write a report.
 */
using SystemFrameworks.DataObject;
 

namespace SystemFrameworks.Interfaces
{
    public interface IProject
    {     
        ProjectProperties GetProjectProperties();

        void ClearWindDatabase();
        void ChangeLayoutTextureFile(string textureFile);

        bool HasRunningTasks();
        void KillTasks();
        bool HasChanges();

        void UpdateDataSet(DataSet.ProjectParameters projectParameters, DataSet.LayoutParameters layoutParameters);

        string WriteReport();
    }
}
