/*
 * Prepares the inherited file dialog to pick one existing bitmap or RGB texture file, starting in
 * the dtm subfolder of the shared BaseEditor directory.
 */
using System.Windows.Forms;
using System.Drawing.Design;
using System.Windows.Forms.Design;

using System.IO;

namespace SystemFrameworks.Editor
{
	/// <summary>
	/// Summary description for TextureFileNameEditor.
	/// </summary>
	public class TextureFileNameEditor : BaseEditor 
	{
		public TextureFileNameEditor() : base() {}

		protected override void InitializeDialog(System.Windows.Forms.OpenFileDialog openFileDialog)
		{
			openFileDialog.Title = "Select texture file";
			// Two filter entries, one per format, so the user switches between them rather than
			// seeing both at once.
			openFileDialog.Filter = "Bitmap files (*.bmp)|*.bmp|RGB files (*.rgb)|*.rgb;";
		    openFileDialog.InitialDirectory =
		        initialDirectory + Path.DirectorySeparatorChar.ToString() + "dtm";
			openFileDialog.CheckFileExists = true;
			openFileDialog.Multiselect = false;
			openFileDialog.RestoreDirectory = true;
		}
	}
}
