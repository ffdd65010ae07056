/*
 * Reads terrain facts from a DTM log file: the X and Y ranges, the top height, and a minimum
 * height drawn from a distribution table near the end. GetDtmLogData loads the whole file through
 * ReadBuf and then walks it once with a single offset. The Y range line, the X range line, the
 * cfd_height_top line and the table header must therefore appear in that order. Failures are
 * rethrown as ApplicationException, with a step-specific message once the range and height lines
 * have been read.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using SystemFrameworks.DataObject;
using SystemFrameworks.Utils;

namespace SystemFrameworks.Utils
{
    public class FileParserDtmLog : FileParser
    {
        private const string MAX_HEIGHT = "max hoeyde";
        private const string RANGE_X = "UTM33 (x)";
        private const string RANGE_Y = "UTM33 (y)";

        private const string MAX_HEIGHT_CFD = "cfd_height_top";
        private const string RANGE_X_EDGE = "lengdegrad_rand";
        private const string RANGE_Y_EDGE = "breddegrad_rand";

        /// <summary>
        /// Holds the result; MinHeight and MaxHeight start at 1 until GetDtmLogData sets them.
        /// </summary>
        public class DtmLogData
        {
            public MinMax RangeX;
            public MinMax RangeY;
            public float MinHeight = 1;
            public float MaxHeight = 1;
        }

        /// <summary>
        /// Create a FileParserDtmLog object that is able to read the entire dtm.log file into memory. Throws an exception if file does not exist.
        /// </summary>
        /// <param name="fileName">Full file name of the dtm.log file</param>
        public FileParserDtmLog(string fileName) : base(fileName) {}

        public DtmLogData GetDtmLogData()
        {
            var dtmLogData = new DtmLogData();
            string errorMessage = "";

            try
            {
                // ReadBuf already retries the open; a failure here gets one more full attempt
                // after 500 ms.
                ReadBuf( (int) new FileInfo(FileName).Length);
            }
            catch
            {
                Thread.Sleep(500);

                try
                {
                    ReadBuf((int)new FileInfo(FileName).Length);
                }
                catch (Exception e)
                {
                    // errorMessage is still empty in this branch, so the ReadBuf message is always
                    // the one reported.
                    if (errorMessage.Length == 0)
                        errorMessage = e.Message;

                    throw new ApplicationException("Error occurred when reading the DTM log file '" + FileName + "': " + errorMessage);
                }
            }

            try
            {
                int offset = 0;
                // Read the data into strings in the dtm.log file
                dtmLogData.RangeY = GetMinMax(ref offset, RANGE_Y, RANGE_Y);
                dtmLogData.RangeX = GetMinMax(ref offset, RANGE_X, RANGE_X);
                dtmLogData.MaxHeight = GetMaxCfdHeight(ref offset, MAX_HEIGHT_CFD, MAX_HEIGHT_CFD);

                // From here on, errorMessage names the step that failed instead of the underlying
                // exception's text.
                errorMessage = "Could not find the line that starts with 'max hoeyde' at the top of the distribution table, near the end of the dtm.log file " + FileName;

                // Find the top of the height table
                var line = GetLine(ref offset);
                while (!line.Trim().StartsWith(MAX_HEIGHT))
                    line = GetLine(ref offset);

                errorMessage = "Error occurred while reading the first row in the distribution table, near the end of the dtm.log file " + FileName;

                double xMin = 0;
                double xMax = 0;

                double unused = 0;
                // We are interested in the smallest and largest value in the distribution table
                GetFloatNumbers(ref offset, "   ", ref unused, ref xMin, "max/min values, first line");
                GetFloatNumbers(ref offset, "   ", ref unused, ref xMax, "max/min values, second line");
                
                // Takes half the gap between the two kept values, rounded up: 10 and 35 give 12.5,
                // stored as 13.
                dtmLogData.MinHeight = Convert.ToSingle(Math.Ceiling((xMax - xMin) / 2));
            }
            catch (Exception e)
            {
                if (errorMessage.Length == 0)
                    errorMessage = e.Message;

                throw new ApplicationException("Error occurred when reading the DTM log file '" + FileName + "': " + errorMessage);
            }

            return dtmLogData;
        }

        /// <summary>
        /// Splits the first line that starts with start on whitespace and '=', then reads the last
        /// two tokens as min and max in en-US number format, so '.' is the decimal mark. "UTM33 (y)
        /// = 6500000 6600000" gives a range of 6500000 to 6600000.
        /// </summary>
        protected MinMax GetMinMax(ref int offset, string start, string lookingForText)
        {
            string line = GetLine(ref offset);
            while (!line.StartsWith(start))
                line = GetLine(ref offset).Trim();

            string[] delims = new string[] { " ", "\t", "\n", "\r", "=" };
            string[] parts = line.Split(delims, StringSplitOptions.RemoveEmptyEntries);

            if (parts.GetLength(0) < 2)
            {
                throw new ApplicationException("Found " + parts.GetLength(0) + " float values in the file '" + FileName + "' when looking for " + lookingForText + ". " +
                    "Should find two numbers.");
            }

            var part1 = parts[parts.Length - 2];
            var part2 = parts[parts.Length - 1];

            var en = new CultureInfo("en-US", false);
            var min = float.Parse(part1, en);
            var max = float.Parse(part2, en);

            return new MinMax(min, max);
        }

        /// <summary>
        /// Returns the last token of the first line that starts with start, parsed as en-US:
        /// "cfd_height_top = 3000" gives 3000.
        /// </summary>
        protected float GetMaxCfdHeight(ref int offset, string start, string lookingForText)
        {
            string line = GetLine(ref offset);
            while (!line.StartsWith(start))
                line = GetLine(ref offset).Trim();

            string[] delims = new string[] { " ", "\t", "\n", "\r", "=" };
            string[] parts = line.Split(delims, StringSplitOptions.RemoveEmptyEntries);

            if (parts.GetLength(0) < 2)
            {
                throw new ApplicationException("Found " + parts.GetLength(0) + " float value in the file '" + FileName + "' when looking for " + lookingForText + ". " +
                    "Should find one number.");
            }

            var height = parts[parts.Length - 1];            
            var en = new CultureInfo("en-US", false);
            return float.Parse(height, en);
        }
    }
}
