/*
 * Prepares the inherited file name dialog to pick one existing blocking file (*.bws), starting in
 * the dtm subfolder of the shared BaseEditor directory.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.IO;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// FileNameEditor for blocking files.
	/// Sets the OpenFileDialog properties
	/// </summary>
	public class GridRefinementFileNameEditor : BaseEditor 
	{
		public GridRefinementFileNameEditor() : base() {}
		
		protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
		{
            openFileDialog.Title = "Select grid refinement file";
			openFileDialog.Filter = "Blocking files (*.bws)|*.bws";
		    // The same static initialDirectory feeds every BaseEditor subclass, so setting
		    // BaseEditor.InitialDirectory moves this start folder too.
		    openFileDialog.InitialDirectory = 
		        initialDirectory + Path.DirectorySeparatorChar.ToString() + "dtm";
			openFileDialog.CheckFileExists = true;
			openFileDialog.Multiselect = false;
			openFileDialog.RestoreDirectory = true;
		}
	}
}
