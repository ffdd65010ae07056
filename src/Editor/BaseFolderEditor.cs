/*
 * Edits a folder path in a property grid through a modal folder browser: EditValue opens the
 * dialog, lets the derived class prepare it through InitialiseDialog and returns the chosen path,
 * or the old value if the user cancels.
 */
using System;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.Design;


namespace SystemFrameworks.Editor
{
    /// <summary>
    /// This class inherit the common behavior for the different folder editor classes:
    /// it overrides the default constructor and holds the initial directory
    /// </summary>
    public class BaseFolderEditor : System.Drawing.Design.UITypeEditor
    {
        /// <summary>
        /// Static, so one value is shared by all derived folder editors.
        /// </summary>
        protected static string initialDirectory = "";

        public BaseFolderEditor() : base() { }

        public static string InitialDirectory
        {
            get { return initialDirectory; }
            set { initialDirectory = value; }
        }

        public virtual void InitialiseDialog(FolderBrowserDialog folderBrowserDialog, string initialPath) { }

        public override  UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // Modal makes the grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                // The value is cast to string, so a property value of any other type throws
                // InvalidCastException here.
                InitialiseDialog(dialog, (string) value);

                if (dialog.ShowDialog() == DialogResult.OK)            
                {
                    return dialog.SelectedPath;
                }
                else
                {
                    return value;
                }
            }
        }
    }
}
