/*
 * Looks up an object's sea-level height in an objects log by scanning lines of the form key =
 * value.
 */
using System;
using System.Globalization;
using System.IO;

namespace SystemFrameworks.Utils
{
    public class FileParserObjectsLog
    {
        protected FileParserObjectsLog() { }

        /// <summary>
        /// Returns true once an ID_text line matches IDText, with zPos set to the most recent z
        /// (sea) value seen before it, so each object's z line must come before its ID_text line.
        /// Returns false when no match is found or any line fails to parse; zPos is then -1 or the
        /// last z read. The file is opened before the try block, so a missing file throws.
        /// </summary>
        public static bool ReadHeightFromObjectLog(string logFile, string IDText, out double zPos)
        {
            StreamReader SR = new StreamReader(logFile, true);

            string line = null;
            zPos = -1;
            try
            {
                line = SR.ReadLine();
                while (line != null)
                {
                    if (line.StartsWith("z (sea)"))
                    {
                        string[] splittedZ = line.Split('=');
                        zPos = double.Parse(splittedZ[1], CultureInfo.InvariantCulture);
                    }
                    // The path from root object and down must correspond with the IDText for the object
                    else if (line.StartsWith("ID_text"))
                    {
                        string[] splitted = line.Split('=');
                        if (splitted[1].Trim() == IDText)
                        {
                            SR.Close();
                            return true;
                        }
                    }

                    line = SR.ReadLine();
                }

                SR.Close();
                return false;
            }
            catch (Exception)
            {
                SR.Close();
                return false;
            }
        }
    }
}
