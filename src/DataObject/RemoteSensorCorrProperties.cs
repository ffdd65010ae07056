/*
 * Holds the settings of a remote sensing correction module for editing in a PropertyGrid:
 * measurement and output height levels, beam angles, sector count, position, and the input and
 * output data file names. The constructor stores the project folder in a static field and in
 * ProjectData. The file-name editors and StringListConverter build the climatology folder path
 * from that value, so the most recently constructed instance sets it for all of them. LoadDefault
 * fills the fields and then applies any DefaultValue attributes through the property setters.
 * Giving a data file name that includes a folder copies the file into climatology, raises
 * ShowInfoBoxEvent and keeps only the bare file name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.IO;
using SystemFrameworks.Editor;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;

namespace SystemFrameworks.DataObject
{
    public class RemoteSensingCorrectionProperties : ModuleProperties
    {
        /// <summary>
        /// Null until LoadDefault or the setter assigns a list; NoOfLevels reports zero while it is
        /// null.
        /// </summary>
        private List<Heights> _measurmentHeights;
        /// <summary>
        /// Output levels for the time series; HeightCollectionEditor2 refuses to add a sixth item.
        /// </summary>
        private List<Heights> _timeSerieHeights;
        private float _elevationAngle;
        private float _turningAngle;
        private string _rawDataFileName;
        private string _meanDataFileName;
        private string _correctedDataFileName;
        private CoordinateSystemDefinition.CoordinateSystem _coord;
        private double _xPos;
        private double _yPos;
        private int _numberOfSectors;
        /// <summary>
        /// Static, so every instance and the nested StringListConverter share it; each constructor
        /// call overwrites it with its own project folder.
        /// </summary>
        private static string _projectPath;
        private static float _availability;
        private static float _minimumCnr;
        /// <summary>
        /// Supplies the project file path and the DTM settings passed to the coordinate
        /// translation.
        /// </summary>
        private readonly ProjectProperties _projectProperties;
        private const string FilesCat = "Files";
        private const string LevelsCat = "Levels";
        private const string AnglesCat = "Angles";
        private const string PositionCat = "Position";
        private const string WindfieldCat = "Windfield";
        private const string OutputCat = "Output";
        private const string DataFilteringCat = "DataFiltering";

        /// <summary>
        /// Raised by ExtractDataFile after a copy, carrying the translated notice that names the
        /// file and the target folder.
        /// </summary>
        public event EventHandler<ShowInfoBoxEventArgs> ShowInfoBoxEvent;

        public RemoteSensingCorrectionProperties(ProjectProperties projectProperties)
        {
            _projectProperties = projectProperties;
            _projectPath = Path.GetDirectoryName(_projectProperties.ProjectFile);
            // The file-name editors read the folder from ProjectData rather than from this
            // instance.
            ProjectData.ProjectPath = _projectPath;
        }

        /// <summary>
        /// Returns true when value lies in the closed range [min, max]. Otherwise it shows an error
        /// box and returns false, and the caller keeps its old field value. For example 95 against
        /// [0, 90] is refused, while 0 and 90 both pass.
        /// </summary>
        private static bool ValidateValue(float value, float min, float max)
        {
            if (value < min || value > max)
            {
                MessageBox.Show("Invalid value! It is outside of the allowed range: [" + min + ", " + max + "]!", "Error");
                return false;
            }
            return true;
        }

        #region Properties
        #region Levels
        [StatefulProperty]
        [Description ("NoOfLevelsDesc")]
        [Category (LevelsCat)]
        public int NoOfLevels
        {
            get
            {
                // Counts the measurement levels, giving 0 when the list is null.
                if (_measurmentHeights != null) return _measurmentHeights.Count;
                else return 0;
            }
        }

        [Editor (typeof (HeightCollectionEditor), typeof (UITypeEditor))]
        [Browsable (true)]
        [Description ("MeasurmentHeightsDesc")]
        [Category (LevelsCat)]
        public List<Heights> MeasurmentHeights
        {
            get
            {
                return _measurmentHeights;
            }
            set
            {
                _measurmentHeights = value;
            }
        }
        #endregion

        #region Angle
        [Browsable (true)]
        [Description ("ElevationAngleDesc")]
        [Category (AnglesCat)]
        public float ElevationAngle
        {
            get { return _elevationAngle; }
            set
            {
                // Outside [0, 90] the setter returns early, so the previous angle stays.
                if (!ValidateValue(value, 0, 90)) return;
                _elevationAngle = value;
            }
        }

        [Browsable (true)]
        [Description ("TurningAngleDesc")]
        [Category (AnglesCat)]
        public float TurningAngle
        {
            get
            {
                return _turningAngle;
            }
            set
            {
                // Both 0 and 360 are accepted because the check is inclusive.
                if (!ValidateValue(value, 0.0F, 360.0F)) return;
                _turningAngle = value;
            }
        }
        #endregion

        #region Windfield

        [Browsable(true)]
        [Description ("NumberOfSectorsDesc")]
        [Category (WindfieldCat)]
        public int NumberOfSectors
        {
            // Unlike the angles, this value is stored without a range check.
            get { return _numberOfSectors; }
            set { _numberOfSectors = value; }
        }
        #endregion

        #region Position
        [TypeConverter (typeof (CoordinateSystemEnumConverter))]
        [StatefulProperty]
        [Description ("ObjectProperties.CoordinateSystem")]
        [Category (PositionCat)]
        public virtual CoordinateSystemDefinition.CoordinateSystem CoordinateSystem
        {
            get
            {
                return _coord;
            }
            set
            {
                // Translation runs only when the coordinate system actually changes. The setter
                // never assigns _coord itself: it passes _coord by reference together with both
                // positions and the target system, so any change to the stored system or
                // coordinates is made by that call.
                if (value != _coord)
                {
                    CoordSysUtility.TranslateCoordinates(ref _xPos, ref _yPos, ref _coord, value, ObjectType.WECS, _projectProperties.DTMProperties);
                }
            }
        }

        [StatefulProperty]
        [Description ("XPosDesc")]
        [Category (PositionCat)]
        [DefaultValue (0.0f)]
        public virtual double XPos
        {
            get { return _xPos; }
            set { _xPos = value; }
        }

        [StatefulProperty]
        [Description ("YPosDesc")]
        [Category (PositionCat)]
        [DefaultValue (0.0f)]
        public virtual double YPos
        {
            get { return _yPos; }
            set { _yPos = value; }
        }
        #endregion

        #region Files

        [StatefulProperty]
        [Editor (typeof (RawDataFileNameEditor), typeof (UITypeEditor))]
        [Category (FilesCat)]
        public string RawDataFileName
        {
            get { return _rawDataFileName; }
            // Goes through ExtractDataFile, so a full path is reduced to its file name after any
            // copy into climatology, and a failed import stores an empty name.
            set { _rawDataFileName = ExtractDataFile (value); }
        }

        /// <summary>
        /// LoadDefault applies this default through the setter; because it has no folder part, it
        /// is stored unchanged and nothing is copied.
        /// </summary>
        [DefaultValue ("mean_data.sta")]
        [StatefulProperty]
        [Editor (typeof (MeanDataFileNameEditor), typeof (UITypeEditor))]
        [Category (FilesCat)]
        [Browsable(false)]
        public string MeanDataFileName
        {
            get
            {
                return _meanDataFileName;
            }
            set
            {
                _meanDataFileName = ExtractDataFile(value);
            }
        }

        /// <summary>
        /// Returns only the file name of value. When value has a folder other than the project's
        /// climatology folder, the file is first copied there. For example, a file chosen from
        /// another folder is copied into the climatology folder and only its name is returned,
        /// while a bare name such as mean_data.sta is returned as is.
        /// </summary>
        private string ExtractDataFile (string value)
        {
            string file = string.Empty;
            try
            {
                // remove carriage return
                string source = value.Replace("\r", "");
                string fileName = Path.GetFileName (source);
                string sourcePath = Path.GetDirectoryName (source);

                // A bare file name has an empty directory part, so it skips the copy.
                if (sourcePath != null && (sourcePath.Length > 0))
                {
                    // File.Copy below needs this folder to exist; if it does not, the exception is
                    // caught and an empty name is returned.
                    var targetPath = _projectPath + Path.DirectorySeparatorChar + "climatology";
                    // Full paths compared without regard to case, so the climatology folder
                    // written with other case or separators is not taken for elsewhere.
                    if (!string.Equals(Path.GetFullPath(sourcePath), Path.GetFullPath(targetPath), StringComparison.OrdinalIgnoreCase))
                    {
                        // Overwrites any file of the same name already in climatology, since
                        // overwrite is true.
                        File.Copy(source, targetPath + Path.DirectorySeparatorChar + fileName, true);

                        Resource.Translate("DialogImportDataFile");
                        // The notice is raised only after the copy succeeds.
                        RaiseInfoBoxEvent(Resource.Translate("CopyFileMessage1") + " " + fileName + " " + Resource.Translate("CopyFileMessage2") + " " + targetPath);
                    }
                }
                // Also reached for bare names and for files already in climatology, in which case
                // nothing is copied.
                file = fileName;
            }
            catch (Exception ex)
            {
                // Any failure, including a null value reaching Replace or a failed copy, shows the
                // message and leaves file empty.
                MessageBox.Show(ex.Message);
            }
            return file;
        }

        private void RaiseInfoBoxEvent (string message)
        {
            // With no subscribers, the message is dropped.
            if (ShowInfoBoxEvent != null)
                ShowInfoBoxEvent (this, new ShowInfoBoxEventArgs (message));

        }
        #endregion

        #region Output
        [Editor (typeof (HeightCollectionEditor2), typeof (UITypeEditor))]
        [Browsable (true)]
        [Description ("ATimeSerieHeightsDesc")]
        [Category (OutputCat)]
        public List<Heights> ATimeSerieHeights
        {
            get
            {
                return _timeSerieHeights;
            }
            set
            {
                // A null list throws here before anything is stored. The warning appears once for
                // each matching level, and the list is stored either way.
                foreach (var height in value)
                {
                    if (height.Height == 1)
                        ShowUserMessage("Warning", "Must use the same height levels as in ...");
                }

                _timeSerieHeights = value;
            }
        }

        [Description ("CorrectedDataFileNameDesc")]
        [Category (OutputCat)]
        public string CorrectedDataFileName
        {
            get
            {
                return _correctedDataFileName;
            }
            set
            {
                // Strips carriage returns; a null value throws NullReferenceException.
                _correctedDataFileName = value.Replace ("\r", "");
            }
        }
        #endregion
        
        #endregion

        #region Load default

        public void LoadDefault ()
        {
            // Replaces any existing lists with new ones, so earlier edits to the levels are lost.
            _measurmentHeights = new List<Heights>
            {
                new Heights(40),
                new Heights(54),
                new Heights(78),
                new Heights(100),
                new Heights(120),
                new Heights(140),
                new Heights(160),
                new Heights(180),
                new Heights(200)
            };

            _timeSerieHeights = new List<Heights>
            {
                new Heights(40),
                new Heights(54),
                new Heights(78)
            };
            // These fields are written directly and skip ValidateValue; both values lie within
            // their allowed ranges.
            _elevationAngle = 27.72f;
            _turningAngle = 0;
            _numberOfSectors = 12;
            // Assigned directly, bypassing the CoordinateSystem setter, so no coordinate
            // translation runs.
            _coord = CoordinateSystemDefinition.CoordinateSystem.Local;
            _correctedDataFileName = "output.dat";

            // GetProperties returns public properties, inherited ones included. Each property
            // carrying a DefaultValue attribute is set through its setter after the field
            // assignments above, so such a default overrides a field value. In this class that
            // covers MeanDataFileName, XPos and YPos.
            PropertyInfo[] pi = GetType().GetProperties();
            foreach (var property in pi)
            {
                var attributes = property.GetCustomAttributes(typeof(DefaultValueAttribute), false);
                if (attributes.Length != 0)
                {
                    var attrib = (DefaultValueAttribute)attributes[0];
                    property.SetValue(this, attrib.Value, null);
                }
            }
        }

        #endregion Load default

        #region Internal class

        /// <summary>
        /// Offers the file names in the climatology folder, followed by a translated import entry,
        /// as an exclusive drop-down, so only these entries can be picked.
        /// </summary>
        public class StringListConverter : TypeConverter
        {
            public override bool GetStandardValuesSupported (ITypeDescriptorContext context)
            {
                return true;
            }

            public override bool GetStandardValuesExclusive (ITypeDescriptorContext context)
            {
                return true;
            }

            public override StandardValuesCollection GetStandardValues (ITypeDescriptorContext context)
            {
                // Uses the static project folder of the most recently constructed instance;
                // GetFiles throws when the folder does not exist.
                DirectoryInfo di = new DirectoryInfo (_projectPath + Path.DirectorySeparatorChar + "climatology");
                FileInfo[] fi = di.GetFiles ("*.*");
                List<string> items = new List<string> ();
                foreach (var f in fi)
                {
                    items.Add (f.Name);
                }
                items.Add (Resource.Translate ("ImportFile"));
                return new StandardValuesCollection (items);
            }
        }
        #endregion Internal class
    }

    /// <summary>
    /// Static class ensuring the project path is known to type converters.
    /// </summary>
    internal static class ProjectData
    {
        /// <summary>
        /// Empty until a RemoteSensingCorrectionProperties constructor assigns the project folder.
        /// </summary>
        private static string _projectPath = "";

        public static string ProjectPath
        {
            get
            {
                return _projectPath;
            }
            set
            {
                _projectPath = value;
            }
        }
    }

    /// <summary>
    /// Sets up the open dialog for RawDataFileName; the chosen path then passes through that
    /// property's setter, which imports the file.
    /// </summary>
    public class RawDataFileNameEditor : FileNameEditor
    {
        protected override void InitializeDialog (OpenFileDialog openFileDialog)
        {
            openFileDialog.Title = Resource.Translate ("DialogImportDataFile");
            openFileDialog.Filter = "Raw data files(*.sta)|*.sta|All files (*.*)|*.*";
            var initialFolder = ProjectData.ProjectPath;
            var directory = initialFolder + Path.DirectorySeparatorChar + "climatology";
            // Opens in climatology when that folder exists, otherwise in the project folder.
            openFileDialog.InitialDirectory = Directory.Exists (directory) ?
                directory :
                initialFolder;
            // Only a single file that already exists can be chosen.
            openFileDialog.CheckFileExists = true;
            openFileDialog.Multiselect = false;
            // Restores the process's current directory after the dialog closes.
            openFileDialog.RestoreDirectory = true;
        }
    }

    /// <summary>
    /// Same dialog setup as RawDataFileNameEditor, differing only in the filter label.
    /// </summary>
    public class MeanDataFileNameEditor : FileNameEditor
    {
        protected override void InitializeDialog (OpenFileDialog openFileDialog)
        {
            openFileDialog.Title = Resource.Translate ("DialogImportDataFile");
            openFileDialog.Filter = "Mean data files (*.sta)|*.sta|All files (*.*)|*.*";
            var initialFolder = ProjectData.ProjectPath;
            var directory = initialFolder + Path.DirectorySeparatorChar + "climatology";
            openFileDialog.InitialDirectory = Directory.Exists (directory) ?
                directory :
                initialFolder;
            openFileDialog.CheckFileExists = true;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
        }
    }

    /// <summary>
    /// Collection editor for ATimeSerieHeights that restyles the property grids in its form and
    /// limits the list to five levels.
    /// </summary>
    public class HeightCollectionEditor2 : CollectionEditor
    {
        public HeightCollectionEditor2 (Type type) : base(type) { }

        protected override CollectionForm CreateCollectionForm ()
        {
            CollectionForm form = base.CreateCollectionForm ();

            // Styling runs once the form is shown.
            form.Shown += (e, f) =>
            {
                ShowDescription (form);
            };
            return form;
        }

        /// <summary>
        /// Walks the whole control tree depth first and styles every PropertyGrid it finds: help
        /// pane shown, toolbar hidden, properties in declaration order.
        /// </summary>
        private static void ShowDescription (Control control)
        {
            PropertyGrid propertyGrid = control as PropertyGrid;
            if (propertyGrid != null)
            {
                propertyGrid.HelpVisible = true;
                propertyGrid.ToolbarVisible = false;
                propertyGrid.BackColor = System.Drawing.SystemColors.Window;
                propertyGrid.CommandsBackColor = System.Drawing.SystemColors.Window;
                propertyGrid.CommandsForeColor = System.Drawing.Color.FromArgb (51, 51, 51);
                propertyGrid.HelpBackColor = System.Drawing.SystemColors.Window;
                propertyGrid.HelpForeColor = System.Drawing.Color.FromArgb (51, 51, 51);
                propertyGrid.LineColor = System.Drawing.Color.WhiteSmoke;
                propertyGrid.PropertySort = System.Windows.Forms.PropertySort.NoSort;
                propertyGrid.TabIndex = 2;
                propertyGrid.ViewForeColor = System.Drawing.Color.FromArgb (51, 51, 51);
            }

            foreach (Control child in control.Controls)
            {
                ShowDescription (child);
            }
        }

        protected override object CreateInstance (Type itemType)
        {
            // Counts the items already in the edited list. A new level is refused once there are
            // five, and returning null adds no item.
            var size = GetItems (Context.PropertyDescriptor.GetValue (Context.Instance)).Length;
            // For example, with five levels already present size is 5 and the add is refused; with
            // four, a fifth level is created.
            if (size >= 5)
            {
                MessageBox.Show ("Maximum number of levels is " + 5, "Invalid input");
                return null;
            }

            return base.CreateInstance (itemType);
        }
    }

    // ShowInfoBoxEventArgs class
    public class ShowInfoBoxEventArgs : EventArgs
    {
        /// <summary>
        /// Message is fixed at construction because its setter is private.
        /// </summary>
        public ShowInfoBoxEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }
    }
}
