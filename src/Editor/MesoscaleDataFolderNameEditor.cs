/*
 * Folder editor whose dialog shows a prompt and opens on the folder currently stored in the edited
 * property.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;


namespace SystemFrameworks.Editor
{
	/// <summary>
	/// Summary description for MesoscaleDataFolderNameEditor.
	/// </summary>
    public class MesoscaleDataFolderNameEditor : BaseFolderEditor 
	{
		public MesoscaleDataFolderNameEditor() : base() {}

	    public override void InitialiseDialog(FolderBrowserDialog folderBrowserDialog, string initialPath)
	    {
            folderBrowserDialog.Description = "Select folder for the initialisation data:";
            // initialPath is the property value that BaseFolderEditor.EditValue passes in.
            folderBrowserDialog.SelectedPath = initialPath;            
	    }
	}
}
