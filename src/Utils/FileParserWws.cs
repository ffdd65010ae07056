using System;
using System.Threading;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Class used to read data from a Weibull wind speed file (.wws).
    /// </summary>
    public class FileParserWws : FileParser
    {
        #region Constructors
        /// <summary>
        /// Constructs a file parser that can read the given WWS file.
        /// </summary>
        /// <param name="fileNameWws">The name of the WWS file.</param>
        public FileParserWws(string fileNameWws)
            : base(fileNameWws)
        {
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Loads and returns basic data stored in the file.
        /// </summary>
        /// <returns>The loaded data.</returns>
        public WwsData GetWwsData(bool isTws)
        {
            var wwsData = new WwsData();

            string error = "";
            try
            {
                // Reads only the start of the file, enough for the header fields; the read is
                // retried once after a pause.
                ReadBuf(1000);
            }
            catch
            {
                Thread.Sleep(500);
                try
                {
                    ReadBuf(1000);
                }
                catch (Exception exc)
                {
                    if (error.Length == 0)
                        error = exc.Message;
                    if (isTws)
                        throw new ApplicationException(
                        "Error occurred when reading the TWS file '" + FileName + "': " + error);
                    throw new ApplicationException(
                    "Error occurred when reading the WWS file '" + FileName + "': " + error);
                }
            }
            try
            {
                int offset = 0;

                // Each step sets its own message before reading, so a failure reports which field
                // was missing rather than the raw exception.
                error = "Could not find float values X and Y for site position.";
                GetFloatNumbers(ref offset, "site position",
                    ref wwsData.XPos, ref wwsData.YPos, " site position");

                error = "Could not find integer value for coordinate system.";
                GetIntNumber(ref offset, "coord", ref wwsData.Coordsys);

                error = "Could not find float value for height.";
                GetFloatNumber(ref offset, "measurement height", ref wwsData.ZPos);

                // The wws file can be derived from windkit, in which case we should not add the two fields
                if (!isTws)
                {

                    // Sector and bin counts are optional; if either is missing, the fields keep
                    // their defaults of 0.
                    try
                    {
                        error = "Could not find integer value for number of sectors.";
                        GetIntNumber(ref offset, "number of sectors", ref wwsData.SectorCount);

                        error = "Could not find float value for number of bins.";
                        GetFloatNumber(ref offset, "number of bins", ref wwsData.BinCount);
                    }
                    catch { }

                }

            }
            catch (Exception exc)
            {
                if (error.Length == 0)
                    error = exc.Message;
                // Reported as a WWS file error even when isTws is set.
                throw new ApplicationException(
                    "Error occurred when reading the WWS file '" + FileName + "': " + error);
            }

            return wwsData;
        }
        #endregion

        #region Public subclasses
        /// <summary>
        /// Class that contains the actual data read from the WWS file.
        /// </summary>
        public class WwsData
        {
            public double XPos;
            public double YPos;
            public int Coordsys;
            public double ZPos;
            public int SectorCount;
            public double BinCount;
        }
        #endregion
    }
}
