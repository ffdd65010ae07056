using System;
using System.Text;
using System.Collections;
using System.IO;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// This class is used to parse a WindsSimFolder\output\windfield_log.dat file.
    /// This file is a general result file for all the calcuations, that is
    /// past and currently running calculations.
    /// and we need to retrieve the sectors used by all the calculation in order to propose
    /// a coherent list of these sectors for the monitoring points.
    /// </summary>
    public class FileParserWindFieldLog:FileParser 
    {
        #region Constructors
        /// <summary>
        /// Constructs a file parser that can read the windfield_log.dat file.
        /// </summary>
        /// <param name="fileName">The name of the file to be read.</param>
        public FileParserWindFieldLog(string fileName)
            : base(fileName)
        {
        }      
        #endregion

        #region Public methods

        /// <summary>
        /// get the set of sectors specified in the windfield log file
        /// Parse the file, get all the sectors.
        /// Keep only the sorted unique values for sectors
        /// </summary>
        /// <returns>array of strings containing the sorted list of sectors in the windfield_log file</returns>
        public string[] GetSectors()
        {
            StringBuilder sbSectors = new StringBuilder(100);

            StreamReader reader = null;
            Hashtable ht=new Hashtable();
            try
            {
                reader = new StreamReader(FileName, true);
                // The first line is a header and is discarded.
                string line = reader.ReadLine();
                line=reader.ReadLine();

                // Reading stops at the first empty line or end of file.
                while (!string.IsNullOrEmpty(line))
                {
                    string[] saLineItems = line.Split(' ');

                    // parsing the values between <seconds from time_t (00:00:00 UTC, 1 January 1970)>
                    // and <end e.g. 20070620_191032></end>
                    if (saLineItems[2].Length == 3 && !ht.Contains(saLineItems[2]))
                    {
                        sbSectors.Append(saLineItems[2]);
                        sbSectors.Append(";");
                        ht.Add(saLineItems[2], saLineItems[2]);
                    }

                    line = reader.ReadLine();
                }

                // Drops the trailing ";"; with no sectors the result is a single empty string
                // rather than an empty array.
                if (sbSectors.Length > 1) sbSectors.Length = sbSectors.Length - 1;
                return sbSectors.ToString().Split(';');

            }
            finally
            {
                if (reader != null) reader.Close();
                ht.Clear();
            }
        }
        #endregion
    }
}
