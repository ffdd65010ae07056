using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using SystemFrameworks.DataObject;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// FileNameEditor for object files.
	/// Sets the OpenFileDialog properties
	/// </summary>
	public class ObjectFileNameEditor : System.Windows.Forms.Design.FileNameEditor
	{
        /// <summary>
        /// Derives straight from FileNameEditor, so BaseEditor.InitialDirectory has no effect here;
        /// the start folder comes from EvbeRenEnvironment.
        /// </summary>
        protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
        {
            openFileDialog.Title = "Select object file";
            openFileDialog.Filter = "Object file (*.ows)|*.ows";
            openFileDialog.InitialDirectory = EvbeRenEnvironment.Value.ObjectsFolder;
            openFileDialog.CheckFileExists = true;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
        }
	}
}
