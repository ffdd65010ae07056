using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// FileNameEditor for powercurve files .pws.
	/// Sets the OpenFileDialog properties
	/// </summary>
	public class PowerCurveFileNameEditor : System.Windows.Forms.Design.FileNameEditor
	{
		public PowerCurveFileNameEditor() : base() {}
		
		
		protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
		{
			openFileDialog.Title = "Select power curve";
			openFileDialog.Filter = "Power curves (*.pws)|*.pws";
			// Derives straight from FileNameEditor, so the start folder comes from
			// EvbeRenEnvironment and not from BaseEditor.InitialDirectory.
			openFileDialog.InitialDirectory = SystemFrameworks.DataObject.EvbeRenEnvironment.Value.PowerCurveFolder;
			openFileDialog.CheckFileExists = true;
			openFileDialog.Multiselect = false;
			openFileDialog.RestoreDirectory = true;
		}
	}
}
