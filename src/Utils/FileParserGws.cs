/*
 * Reads and rewrites the header of a GWS terrain file. LoadValues parses, in file order, the node
 * counts, the coordinate system code, the X and Y extents and, if present, the datum, projection,
 * zone and EPSG code. The extent properties and ValidateX/ValidateY then serve these cached values
 * after checking that the file still exists. The Datum, ProjectionSystem, Zone and EPSGCode
 * setters mark the object changed only when the value differs, and WriteValues rewrites those four
 * header lines only after such a change, leaving the height data that follows untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SystemFrameworks.Enums;

namespace SystemFrameworks.Utils
{
    public class FileParserGws : FileParser
    {
        // Constants
        private const string COORDSYS = "coord";
        private const string NODES = "#nodes nxp nyp";
        private const string XLINE = "ext. xmin xmax";
        private const string YLINE = "ext. ymin ymax";

        private int _coordsys;
        private int _nodesX;
        private int _nodesY;
        private double _xMax;
        private double _xMin;
        private double _yMax;
        private double _yMin;

        private string _projectionSystem;
        private string _datum;
        private int _zone;
        private string _EPSGcode;

        /// <summary>
        /// Set by the four setters on a real change and cleared by a successful LoadValues;
        /// WriteValues does nothing while it is false.
        /// </summary>
        private bool _hasChanges = false;

        public FileParserGws(string fileNameGws) : base(fileNameGws)
        {
            // The constructor only clears values; nothing is read until LoadValues is called.
            ClearValues();
        }

        public void LoadValues()
        {
            if (! File.Exists(FileName))
                throw new ApplicationException("File '" + FileName + "' does not exist");

            ClearValues();
            string errorMessage = "";

            try
            {
                // Only the first 1000 bytes are loaded, so every header value must lie within
                // them. In a shorter file, a search that runs past the end stops with
                // EndOfStreamException at the file's real length.
                ReadBuf(1000);
                int offset = 0;

                // The following two lines contain integers
                errorMessage = "Could not read integer values for _nodesX and _nodesY";
                GetIntNumbers(ref offset, NODES, ref _nodesX, ref _nodesY, "");

                errorMessage = "Could not read integer value for coordinate system.";
                GetIntNumber(ref offset, COORDSYS, ref _coordsys);

                // Now only floats
                errorMessage = "Could not read float values for _xMin and _xMax.";
                GetFloatNumbers(ref offset, XLINE, ref _xMin, ref _xMax, "");

                errorMessage = "Could not read float values for _yMin and _yMax.";
                GetFloatNumbers(ref offset, YLINE, ref _yMin, ref _yMax, "");

                // The four coordinate entries are optional and must appear in this order. If one
                // is missing, the entries read before it keep their new values and the rest keep
                // whatever they held before.
                try
                {
                    _datum             = GetString(ref offset, "Horizontal datum");
                    _projectionSystem  = GetString(ref offset, "Projection");
                    GetIntNumber(ref offset, "Zone", ref _zone);
                    _EPSGcode          = GetString(ref offset, "EPSG code");
                }
                catch (Exception)
                {
                    // The additional values are not present in the GWS file. Leave the additional values empty.
                }
            }
            catch (Exception ex)
            {
                if (errorMessage.Length == 0)
                    errorMessage = ex.Message;

                // Extents and coordinate system are zeroed before the error is raised. The message
                // reports the step recorded in errorMessage rather than the underlying exception.
                ClearValues();
                throw new ApplicationException("Error occurred with the GWS file '" + FileName + "': \n\n" + errorMessage + "\n\n\n\n.");
            }

            // New values have just been read, so there are no changes present
            _hasChanges = false;
        }

        public void WriteValues()
        {
            if (!_hasChanges)
                return;

            if (!File.Exists(FileName))
                throw new ApplicationException("File '" + FileName + "' does not exist");

            try
            {
                // Read text
                var fileWithLinesRemoved = File.ReadAllLines(FileName);
                // Splits the file at the first line starting with HEIGHT or Source terrain. Lines
                // before it are the header to rebuild; that line and everything after it are
                // copied back unchanged. With no such line, the whole file counts as header. An
                // empty file makes Last() throw InvalidOperationException, which is reported as
                // ApplicationException.
                var returnFile = fileWithLinesRemoved.TakeWhile(f => !f.StartsWith("HEIGHT") && !f.StartsWith("Source terrain")).ToList();

                // Remove trailing empty row, it will be added later
                if (string.IsNullOrWhiteSpace(returnFile.Last()))
                    returnFile.RemoveAt(returnFile.Count - 1);

                // Get rid of any coordinate lines
                returnFile.RemoveAll(h => h.Contains("Horizontal datum"));
                // The filter uses Contains, not StartsWith, so any header line holding these words
                // anywhere is dropped before the four lines are appended again.
                returnFile.RemoveAll(h => h.Contains("Projection"));
                returnFile.RemoveAll(h => h.Contains("Zone"));
                returnFile.RemoveAll(h => h.Contains("EPSG code"));

                // Re-adds the four entries with the labels and colon that GetString and
                // GetIntNumber search for, followed by one blank separator line.
                returnFile.Add("Horizontal datum   : " + _datum);
                returnFile.Add("Projection         : " + _projectionSystem);
                returnFile.Add("Zone               : " + _zone);
                returnFile.Add("EPSG code          : " + _EPSGcode);
                returnFile.Add("");

                var linesForHeight = fileWithLinesRemoved.SkipWhile(f => !f.StartsWith("HEIGHT") && !f.StartsWith("Source terrain")).ToList();
                returnFile.AddRange(linesForHeight);

                // Write everything back to the same file
                File.WriteAllLines(FileName, returnFile);
            }
            catch (Exception ex)
            {
                throw new ApplicationException("Error occurred with the GWS file '" + FileName + "': \n\n" + ex.Message + "\n\n\n\n.");
            }
        }

        /// <summary>
        /// Sets all values for the GWS files to zero
        /// </summary>
        private void ClearValues()
        {
            // Only the extents and coordinate system are reset; node counts, zone, datum,
            // projection and EPSG code keep their earlier values.
            _xMax = 0;
            _xMin = 0;
            _yMax = 0;
            _yMin = 0;
            _coordsys = 0;
  
        }

        /// <summary>
        /// Clamps x into the loaded extent: with 0..5000, -20 becomes 0 and 6000 becomes 5000.
        /// Before a successful LoadValues both bounds are 0, so any x returns 0. Throws if the file
        /// no longer exists.
        /// </summary>
        public double ValidateX(double x)
        {
            CheckFileExists();

            if (x < _xMin)
                x = _xMin;
            if (x > _xMax)
                x = _xMax;

            return x;
        }

        public double ValidateY(double y)
        {
            CheckFileExists();

            if (y < _yMin)
                y = _yMin;
            if (y > _yMax)
                y = _yMax;

            return y;
        }

        public double XMin 
        {
            get { 
                    CheckFileExists();
                    return _xMin; 
                }
        }

        public double XMax
        {
            get
            {
                CheckFileExists();
                return _xMax;
            }
        }

        public double YMin
        {
            get
            {
                CheckFileExists();
                return _yMin;
            }
        }

        public double YMax
        {
            get
            {
                CheckFileExists();
                return _yMax;
            }
        }

        /// <summary>
        /// Unlike the extent getters, this getter does not check that the file exists.
        /// </summary>
        public int Coordsys
        {
            get
            {
                return _coordsys;
            }
        }

        /// <summary>
        /// Returns DateTime.MinValue instead of throwing when the file is absent.
        /// </summary>
        public DateTime LastWriteTime
        {
            get
            {
                if (File.Exists(FileName))
                    return File.GetLastWriteTime(FileName);

                return DateTime.MinValue;
            }
        }

        public bool GwsFileExists
        {
            get { return File.Exists(FileName); }
        }

        public string GwsFileName
        {
            get { return FileName; }
        }

        /// <summary>
        /// Kept as the string read from or written to the file. The setter compares string forms,
        /// so assigning the current value does not mark a change.
        /// </summary>
        public ProjectionSystemEnum ProjectionSystem
        {
            get { 
                    CheckFileExists();
                    return _projectionSystem.ToEnum<ProjectionSystemEnum>(); 
                }

            set {
                    if (_projectionSystem != value.ToEnumString())
                    {
                        _projectionSystem = value.ToEnumString();
                        _hasChanges = true;
                    }
                }
        }

        public int Zone
        {
            get { 
                    CheckFileExists();
                    return _zone; 
                }
            set {
                    if (_zone != value)
                    {
                        _zone = value;
                        _hasChanges = true;
                    }
                }
        }

        public DatumEnum Datum
        {
            get 
            {
                CheckFileExists();
                return _datum.ToEnum<DatumEnum>();
            }
            set 
            {
                if (_datum != value.ToEnumString())
                {
                    _datum = value.ToEnumString();
                    _hasChanges = true;
                }
            }
        }

        public string EPSGCode
        {
            get 
            {
                CheckFileExists();
                return _EPSGcode;
            }
            set 
            {
                if (_EPSGcode != value)
                {
                    _EPSGcode = value;
                    _hasChanges = true;
                }
            }
        }

        /// <summary>
        /// Guard used by the getters, so a deleted file is reported instead of cached values being
        /// returned.
        /// </summary>
        private void CheckFileExists()
        {
            if (!GwsFileExists)
                throw new ApplicationException("File '" + FileName + "' does not exist. Use the tools menu in order to create a valid GWS file.");
        }
    }
}
