using System.IO;

namespace SystemFrameworks.Exceptions
{
    /// <summary>
    /// Specific exceptions.
    /// </summary>
    public class FileExistsException : System.IO.IOException
    {

        #region Members

        FileInfo fi = null;

        #endregion

        #region Constructor

        public FileExistsException(string fileName)
            : base()
        {
            // Only the path is stored; the file need not exist when the exception is created.
            fi = new FileInfo(fileName);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the full file info class containing all directories stat etc.
        /// from this class.
        /// </summary>
        public FileInfo FileInfo
        {
            get
            {
                return this.fi;
            }
        }

        #endregion
    }
}
