using System;
using System.IO;
using SystemFrameworks.DataSet;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Class used to read data from a power curve file (pwc).
    /// </summary>
    public class FileParserPWC
    {
       
        /// <summary>
        /// Parser used only to read data from a power curve file (pwc).
        /// </summary>
        protected FileParserPWC()
        {
        }             

        #region Static Methods

        /// <summary>
        /// Finds the hub height of the given power curve file. If no value exists, 80 is returned.
        /// </summary>
        /// <param name="pwcFile">The power curve file to find the hub height of.</param>
        /// <returns>The hub height.</returns>
        public static int GetHubHeight(string pwcFile)
        {
            // Encoding is detected from a byte order mark if there is one.
            StreamReader reader = new StreamReader(pwcFile, true);
            string line = null;
            try
            {
                line = reader.ReadLine();
                while (line != null)
                {
                    // Only the first line starting with "hub height" is used; the text is
                    // case-sensitive.
                    if (line.StartsWith("hub height"))
                    {
                        string[] lineBits = line.Split(new char[] { ':' });
                        if (lineBits.Length != 2)
                            throw new ApplicationException(
                                "Expected only one ':' on the hub height line "
                                + "in the power curve file '" + pwcFile + "'");
                        // Throws FormatException for a non-integer value, e.g. "hub height: 80.5".
                        return int.Parse(lineBits[1].Trim());
                    }
                    line = reader.ReadLine();
                }
                // Falls back to 80 when no hub height line is found.
                return 80;
            }
            catch (Exception) { throw; }
            finally
            {
                if (reader != null) reader.Close();
            }
        }
        #endregion
    }
}
