using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using SystemFrameworks.DataObject;

namespace SystemFrameworks.Editor
{
    /// <summary>
    /// This class inherit the common behavior for the different editor classes:
    /// it overrides the default constructor and holds the initial directory
    /// </summary>
    public class BaseEditor : System.Windows.Forms.Design.FileNameEditor
    {
        /// <summary>
        /// Static, so one value is shared by every editor derived from BaseEditor. Setting it once
        /// moves all of their start folders.
        /// </summary>
        protected static string initialDirectory = "";

        public BaseEditor() : base() { }

        public static string InitialDirectory
        {
            get { return initialDirectory; }
            set { initialDirectory = value; }
        }
    }
}
