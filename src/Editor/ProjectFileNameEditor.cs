/*
 * Prepares the inherited file dialog to pick one existing project file (*.ws).
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using SystemFrameworks.DataObject;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// Summary description for ProjectFileNameEditor.
	/// </summary>
	public class ProjectFileNameEditor :BaseEditor 
	{
		public ProjectFileNameEditor() : base() {}

		protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
		{
			openFileDialog.Title = "Select project file";
			openFileDialog.Filter = "Project files (*.ws)|*.ws";
			// Although derived from BaseEditor, it does not use the inherited initialDirectory and
			// starts in EvbeRenEnvironment's user data folder.
			openFileDialog.InitialDirectory = EvbeRenEnvironment.Value.UserDataFolder;
			openFileDialog.CheckFileExists = true;
			openFileDialog.Multiselect = false;
			// RestoreDirectory puts the process's current directory back after the dialog closes.
			openFileDialog.RestoreDirectory = true;
		}
	}
}
