using System;
using System.Collections.Generic;
using System.IO;
using SystemFrameworks.DataSet;
using System.Collections;
using System.Threading;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Class used to read and write to OWS files, used to save a site layout, 
    /// including position, type and visual representation of all the objects in a project.
    /// </summary>
    public class FileParserOws : FileParser
    {
        #region Members

        /// <summary>
        /// Version assumed when the header has no "EvbeRen version" line; it selects which optional
        /// columns ImportObject reads for each object.
        /// </summary>
        private int _version = 440;

        /// <summary>
        /// True when the column-title line lists the longitude, latitude, hasl and hubheight
        /// columns that WriteOwsFile writes; ImportObject then reads past them.
        /// </summary>
        private bool _longLatColumns;

        #endregion
        #region Constructor
        /// <summary>
        /// Constructs a file parser that can read the given OWS file.
        /// </summary>
        /// <param name="fileName">The name of the file to be read.</param>
        public FileParserOws(string fileName)
            : base(fileName)
		{
		}
		#endregion

        #region Public Methods
        /// <summary>
        /// Loads and returns the objects stored in the file.
        /// </summary>
        /// <returns>The loaded objects.</returns>
        public LayoutParameters LoadObjects()
        {
            string exceptionMessage = "";
            try
            {
                // Reading is retried once after a short pause, so a file still held open by
                // another process gets a second chance before failing.
                ReadBuf();
            }
            catch
            {
                Thread.Sleep(500);
                try
                {
                    ReadBuf();
                }
                catch (Exception exc)
                {
                    if (exceptionMessage.Length == 0)
                        exceptionMessage = exc.Message;
                    // Only the second failure is reported; the first exception is discarded
                    // without its message.
                    throw new ApplicationException(
                        "Error occurred when reading the OWS file '" + FileName + "': "
                        + exceptionMessage);
                }
            }

            LayoutParameters layoutParameters = null;
            try
            {
                int offset = 0;
                // Scans past the header so that offset sits just after the column-title line; the
                // version found there must be set before any object is parsed.
                string line = GetHeaderLine(ref offset);
                _longLatColumns = line.Contains(" longitude ");
                // No support for import of version 999, the development version of OWS. 
                // Files saved while using development version should not be part of any releases.
                if (_version == Int32.Parse("999"))
                    throw new ApplicationException("Does not support version " + _version);

                layoutParameters = new LayoutParameters();
                // Every imported object row links to this single parent row, which is always at
                // index 0.
                layoutParameters.Objects.AddObjectsRow(DateTime.Now, Int32.MinValue);
                // ImportObject ends the loop by throwing EndOfStreamException at the first line
                // that is not an indented object line or at end of input, so an empty object
                // section yields a layout with no object rows.
                while (true)
                {
                    ImportObject(layoutParameters, ref offset);
                }
            }
            catch (EndOfStreamException)
            {
            }
            catch (Exception exc)
            {
                if (exceptionMessage.Length == 0)
                    exceptionMessage = exc.Message;
                throw new ApplicationException(
                    "Error occurred when reading the OWS file '" + FileName + "': "
                    + exceptionMessage);
            }
            return layoutParameters;
		}
        #endregion

        #region Private Methods & Functions
        private string GetHeaderLine(ref int offset)
        {
            string currLine;
            try
            {
                currLine = GetLine(ref offset);
                // The column-title line is recognised by its exact padded prefix, as written by
                // WriteOwsFile; a change in spacing would make the whole file invalid.
                while (!currLine.StartsWith("object_point       :"))
                {
                    // Matched case-insensitively, so "EvbeRen version" as written by WriteOwsFile
                    // is found.
                    if (currLine.ToLower().StartsWith("evberen version"))
                        SetVersionNumber(currLine);
                    currLine = GetLine(ref offset);
                }
            }
            catch (EndOfStreamException)
            {
                throw new ApplicationException("Invalid format: The file " + FileName +
                    " does not contain an OBJECTS POINT section.");
            }
            return currLine;
        }

        private void SetVersionNumber(string line)
        {
            string[] lineBits = line.Split(new char[] { ':' });
            // The line must hold exactly one colon; "EvbeRen version : 480" gives 480.
            if (lineBits.Length != 2)
                throw new ApplicationException("Expected only one colon on first line of OWS file");
            try
            {
                _version = Int32.Parse(lineBits[1].Trim());
            }
            catch
            {
                throw new ApplicationException("Error when parsing version number of file; should find an integer after the colon: " + line);
            }
        }

        private void ImportObject(LayoutParameters layoutParameters, ref int offset)
        {
            // Skip to the next object declaration
            string currLine = GetLine(ref offset);
            // Comment lines starting with "#" and blank lines are skipped between objects.
            while (currLine.StartsWith("#") || currLine.Trim().Length == 0)
                currLine = GetLine(ref offset);

            // Object lines begin with 19 spaces because WriteOwsFile pads the empty first column
            // to 19 characters; any other line ends the object section.
            if (!currLine.StartsWith("                   "))
                throw new EndOfStreamException();
            currLine = currLine.Trim();
            // Only halves runs of spaces; the remaining empty fields from Split are skipped by
            // GetItem.
            currLine = currLine.Replace("  ", " ");
            string[] items = currLine.Split();
            float rotorRadius = 0;

            int itemsOffset = 0;
            Int32 objectType = Convert.ToInt32(GetItem(items, ref itemsOffset, "type"));
            String objectName = GetItem(items, ref itemsOffset, "name");
            Int32 coord = Convert.ToInt32(GetItem(items, ref itemsOffset, "coord"));
            // The dot is swapped for the current culture's decimal separator so files written with
            // "." parse on machines that use ","; the second Replace has no further effect.
            Double xpos = Convert.ToDouble(GetItem(items, ref itemsOffset, "x-pos").Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
            Double ypos = Convert.ToDouble(GetItem(items, ref itemsOffset, "y-pos").Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
            // A file written by WriteOwsFile has longitude, latitude and hasl here; they are not kept.
            if (_longLatColumns)
            {
                GetItem(items, ref itemsOffset, "longitude");
                GetItem(items, ref itemsOffset, "latitude");
                GetItem(items, ref itemsOffset, "hasl");
            }
            Double zpos = Convert.ToDouble(GetItem(items, ref itemsOffset, "z-pos").Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));

            // No support for import of version 999, the development version of OWS. 
            // Files saved while using development version should not be part of any releases.
            if (_version == Int32.Parse("999"))
            {
                throw new ApplicationException("No support for import of version " + _version);
            }

            // A file written by WriteOwsFile has hubheight after the z position; it is not kept, as
            // a turbine's height is its z position.
            if (_longLatColumns)
                GetItem(items, ref itemsOffset, "hubheight");

            // From version 460 a rotor value follows the z position; older files do not have this
            // column.
            if (_version >= 460)
            {
                string rotorItem = GetItem(items, ref itemsOffset, "rotor");
                rotorRadius = Convert.ToSingle(rotorItem.Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
            }

            String visualization = GetItem(items, ref itemsOffset, "visualization");
            String additionalInformation = objectName;

            // OLD FORMAT: object_point param: ID_html
            if (_version < 450)
            {
                // Before 450 each object line carries extra ID_html and, further on, active and
                // external_dir columns; the name is then replaced by the ID_html value as
                // additional information.
                additionalInformation = GetItem(items, ref itemsOffset, "ID_html");
            }

            Int32 visible = Convert.ToInt32(GetItem(items, ref itemsOffset, "visible"));
            // From 450 on there is no separate active column, so it copies visible.
            int active = visible;
            //OLD FORMAT: object_point param: active
            if (_version < 450)
            {
                active = Convert.ToInt32(GetItem(items, ref itemsOffset, "active"));
            }

            String wecsClimFileName = "none";
            // Only these object types carry a climate file column; for the others it stays "none".
            if (objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.MetMastWecs
                || objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.Wecs
                || objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.MetMastDwarf
                || objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.Wecm)
            {
                wecsClimFileName = GetItem(items, ref itemsOffset, ".pws/.wws");
            }
            if (_version < 450)
            {
                GetItem(items, ref itemsOffset, "external_dir");
            }

            Double objectHeight = 0;
            int turbineHeight = 0;
            int rotationSpeed = 0;
            int facingWindDirection = 0;
            float numberOfBins = 50;
            int numberOfSectors = 12;
            float cutoutSpeed = 0;

            if (objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.Wecs)
            {
                // For a turbine the z position is also kept as its object height.
                objectHeight = zpos;
                if (_version >= 460)
                {
                    // The rotor value read above is stored as the turbine height, truncated to an
                    // integer.
                    turbineHeight = (int)rotorRadius;
                }
                else
                {
                    // For files older than 460 a turbine height of 60 is used only when the
                    // rotor_diameter column is absent; if present it is consumed and the height
                    // stays 0.
                    try
                    {
                        GetItem(items, ref itemsOffset, "rotor_diameter");
                    }
                    catch (Exception)
                    {
                        turbineHeight = 60;
                    }
                }
            }
            int isTwsFile = 0;


            // Import of objects having version 4.8.0 or later 
            if (_version >= 480)
            {
                // The columns from istws onward exist only from version 480, in this fixed order.
                isTwsFile = Convert.ToInt32(GetItem(items, ref itemsOffset, "istws"));
                float dNumberOfSectors = Convert.ToSingle(GetItem(items, ref itemsOffset, "numberofsectors").Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
                float dNumberOfBins = Convert.ToSingle(GetItem(items, ref itemsOffset, "numberofbins").Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator).Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
				// Sector and bin counts are applied only to these types; all others keep 12
				// sectors and 50 bins, though the columns are still consumed.
				if (objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.MetMastWecs || objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.MetMastDwarf || objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.Wecm)
                {
                    numberOfBins = dNumberOfBins;
                    numberOfSectors = (int)dNumberOfSectors;
                }
                try
                {
                    // A missing or non-integer rotation speed falls back to 10 for turbines and 25
                    // for other objects, as for files older than 480.
                    rotationSpeed = Convert.ToInt32(GetItem(items, ref itemsOffset, "rot.speed").Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
                }
                catch (Exception)
                {
                    rotationSpeed = objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.Wecs ? 10 : 25;
                }
                try
                {
                    facingWindDirection = Convert.ToInt32(GetItem(items, ref itemsOffset, "facingwinddir").Replace(".", System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator));
                }
                catch (Exception)
                {
                    // A missing or unparsable facing direction defaults to 180.
                    facingWindDirection = 180;
                }
            }
            // Import of objects created before version 4.8.0; insert default values.
            else
            {
                rotationSpeed = objectType == (int)LayoutParameters.ObjectPointRow.ObjectTypeEnum.Wecs ? 10 : 25;
                facingWindDirection = 180;
            }


            // Like visible, active is true only when it equals 1.
            layoutParameters.ObjectPoint.AddObjectPointRow(DateTime.Now,
                objectType, objectName, coord, xpos, ypos, zpos, visualization,
                additionalInformation, visible == 1, active == 1,
                wecsClimFileName, "none", objectHeight, turbineHeight, rotationSpeed,
                facingWindDirection, numberOfSectors, numberOfBins, cutoutSpeed,
                isTwsFile == 1, Int32.MinValue, layoutParameters.Objects[0]);
        }

        /// <summary>
        /// Skips empty entries left by splitting on repeated spaces and advances index past the
        /// value returned; throws once the columns run out.
        /// </summary>
        private String GetItem(string[] items, ref int index, string paramName)
        {
            while (index < items.GetLength(0) && items[index].Length == 0)
                index++;
            if (index >= items.GetLength(0))
                throw new ApplicationException(
                    "Invalid format: No value found for parameter '" + paramName
                    + "' in file '" + FileName + "'.");
            return items[index++];
        }
        #endregion
        #region Static Methods

        /// <summary>
        /// Writes the given layout parameters to the given file.
        /// </summary>
        /// <param name="objectLogname">The name of the object log file
        /// - used for getting the height above sea level of the objects.</param>
        /// <param name="layoutParameters">The parameters to be written.</param>
        /// <param name="zone">The UTM zone.</param>
        /// <param name="version">The current version.</param>
        /// <param name="filename">The file to write to.</param>
		public static void WriteOwsFile(string objectLogname,
            LayoutParameters layoutParameters, int zone, 
            string version, string filename)
		{
            List<string> lines = new List<string>();
            // Fixed-width columns: 19 for the label and 3 for the colon, matching what
            // GetHeaderLine and ImportObject expect on reading.
            lines.Add(string.Format("{0,-19}{1, -3}{2, -13}", "EvbeRen version", ":", version));
            lines.Add(string.Format("{0,-19}{1, -3}{2, -13}", "Zone", ":", zone));
            // This title line must start with "object_point" padded to 19 characters so
            // GetHeaderLine recognises it; its column order must match what ImportObject reads.
            lines.Add(string.Format("{0,-19}{1, -3}{2, -13}{3,-31}{4,-13}{5,-23}{6,-23}{7,-23}{8,-23}{9,-13}{10,-13}{11,-13}{12,-13}{13,-31}{14,-13}{15,-31}{16,-13}{17,-16}{18,-13}{19,-13}{20}",
                "object_point", ":", "type", "name", "coord", "x-pos", "y-pos", "longitude", "latitude", "hasl", "z-pos", "hubheight", "rotor", "visualisation", "visible", ".pws/.wws", "istws", "numberofsectors", "numberofbins", "rot.speed", "facingwinddir"));

			foreach (LayoutParameters.ObjectPointRow row in layoutParameters.ObjectPoint.Rows)
            {
				double longitude;
				double latitude;
                // A negative zone marks the southern hemisphere; its absolute value is the UTM
                // zone number.
                string sense = (zone < 0) ? "S" : "N";
				CoordSysUtility.ConvertToLongLat(Math.Abs(zone), sense, row.Xpos, row.Ypos, out longitude, out latitude);

                double height;
                // When the log lookup fails and the returned height is not negative, the height is
                // written as 0.
                if (!FileParserObjectsLog.ReadHeightFromObjectLog(objectLogname, row.IDText, out height) && height >= 0)
                    height = 0;

                // Turbines are written with their z-pos like other objects; reading takes it as a
                // turbine's height.
                double zpos = row.Zpos;
                // The first column is an empty string padded to 19 spaces, which marks an object
                // line when reading.
                lines.Add(string.Format("{0,-19}{1, -3}{2, -13}{3,-31}{4,-13}{5,-23}{6,-23}{7,-23}{8,-23}{9,-13}{10,-13}{11,-13}{12,-13}{13,-31}{14,-13}{15,-31}{16,-13}{17,-16}{18,-13}{19,-13}{20}",
                    string.Empty, " ", row.Type, row.IDText, row.Coord,
                    row.Xpos, row.Ypos, longitude, latitude, height, 
					zpos, row.HubHeight, row.RotorDiameter,
					row.ObjectFileName, row.IsVisible ? 1 : 0, 
					row.WecsClimFileName, row.IsTwsFile ? 1 : 0, 
					row.NumberofSectors, row.NumberofBins, row.RotationSpeed, 
                    row.FacingWindDirection));
				}

			File.WriteAllLines(filename, lines);
        }


        /// <summary>
        /// Checks if the given set of layout parameters contains any duplicate objects,
        /// that is, if there is any duplicate names.
        /// </summary>
        /// <param name="lp">The layout parameters to check.</param>
        /// <returns>True if there exists duplicate names, false if not.</returns>
        public static bool ContainingDuplicates(LayoutParameters lp)
        {
            // Compares names exactly and case-sensitively via Hashtable key equality.
            Hashtable names = new Hashtable();
            ArrayList duplicates = new ArrayList();

            // Add the names to the hash table and put all duplicates in an ArrayList
            foreach (LayoutParameters.ObjectPointRow row in lp.ObjectPoint.Rows)
            {
                if (names.Contains(row["IDText"]))
                    duplicates.Add(row);
                else
                    names.Add(row["IDText"], string.Empty);
            }

            // True as soon as any name occurs twice or more; an empty layout gives false.
            return duplicates.Count != 0 ? true : false;
        }
        #endregion        
    }
}
