/*
 * Configures the inherited FileNameEditor's open dialog for a single existing time history or
 * climatology file, starting in a climatology subfolder of the shared BaseEditor directory.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.IO;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// FileNameEditor for climatology files.
	/// Sets the OpenFileDialog properties
	/// </summary>
	public class ClimatologyFileNameEditor : BaseEditor
	{
		public ClimatologyFileNameEditor() : base() {}

		protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
		{
            openFileDialog.Title = "Select climatology file";
			openFileDialog.Filter = "All (*.tws,*.wws)|*.tws;*.wws|Time history files (*.tws)|*.tws|Climatology files (*.wws)|*.wws";
		    // With initialDirectory "D:\data" and a backslash separator this gives
		    // "D:\data\climatology".
		    openFileDialog.InitialDirectory =
		        initialDirectory + Path.DirectorySeparatorChar.ToString() + "climatology";
			openFileDialog.CheckFileExists = true;
			openFileDialog.Multiselect = false;
			openFileDialog.RestoreDirectory = true;
		}
	}
}
