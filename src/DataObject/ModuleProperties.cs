/*
 * Abstract base for a module's settings that tracks edits by comparing text snapshots of its
 * stateful properties. A snapshot is an array of name/value items read through the property
 * descriptors matched by StatefulPropertyAttribute. Current and saved states are turned into
 * "<item>name=value</item>" text and compared by hash code, and a separate last-run hash lets
 * callers ask whether a run is out of date. Saved and changed timestamps are kept, and module,
 * properties and user message monitors are notified when set. CheckValidity demands that
 * SetSavedDateTime has run before any change is stamped or saved.
 */
using System;
using System.Text;
using System.IO;
using System.Globalization;
using System.ComponentModel;
using System.Collections;

using SystemFrameworks.DataSet;
using SystemFrameworks.Interfaces;
using SystemFrameworks.Editor;

namespace SystemFrameworks.DataObject
{
    public abstract class ModuleProperties : GlobalizedObject
    {
        protected ProjectProperties projectProperties = null;
        private DateTime changed = DateTime.MinValue;
        private IModuleMonitor moduleMonitor = null;
        private IUserMessageMonitor userMessageMonitor = null;
        private IModulePropertiesMonitor modulePropertiesMonitor = null;
        private IModulePropertiesReplacementMonitor modulePropertiesReplacementMonitor = null;
        protected DateTime saved = DateTime.MinValue;
        private ModulePropertyItem[] modulePropertyListSaved = null;
        /// <summary>
        /// When hashCodeLastRun holds this value, the next GetHashCodeLastRun replaces it with the
        /// saved-snapshot hash, so the module reads as run for its saved state.
        /// </summary>
        public const int HASHCODELASTRUN_UPGRADEVALUE = -2147483647;
        /// <summary>
        /// Starts at int.MinValue, not the special value above, so a new object reports changes
        /// since last run unless a hash is set.
        /// </summary>
        private int hashCodeLastRun = int.MinValue;
        private bool foundNullParametersOnInit = false;
        protected ModuleProperties()
            : base()
        {
        }
        ~ModuleProperties()
        {
            projectProperties = null;
        }

        /// <summary>
        /// Takes a first snapshot if none exists, so a first call right after creation compares the
        /// object with itself and returns false. Both hashes are also written to the console.
        /// </summary>
        public virtual bool HasChanges()
        {
            if (modulePropertyListSaved == null) ResetPropertyListSaved();
            Console.WriteLine(GetHashCodeCurrent());
            Console.WriteLine(GetHashCodeSaved());
            return !(GetHashCodeCurrent() == GetHashCodeSaved());
        }

        /// <summary>
        /// Uses the same lazy snapshot, but compares the current hash with the last-run hash
        /// instead of the saved one.
        /// </summary>
        public virtual bool HasChangesSinceLastRun()
        {
            if (modulePropertyListSaved == null) ResetPropertyListSaved();
            int current = GetHashCodeCurrent();
            int last = GetHashCodeLastRun();
            string s = ToString();
            return !(current == last);
        }

        public PropertyDescriptorCollection GetStatefulPropertyDescriptors()
        {
            StatefulPropertyAttribute statefulFilter = new StatefulPropertyAttribute();
            return GetProperties(new Attribute[] { statefulFilter });
        }

        public ModulePropertyItem[] GetOriginalModulePropertyList()
        {
            if (modulePropertyListSaved == null) ResetPropertyListSaved();
            return modulePropertyListSaved;
        }

        public virtual void ResetPropertyListSaved()
        {
            ResetPropertyListSaved(this);
        }

        /// <summary>
        /// Descriptors come from this object while values are read from mp, so mp must expose the
        /// same stateful properties.
        /// </summary>
        public virtual void ResetPropertyListSaved(ModuleProperties mp)
        {
            modulePropertyListSaved = GetModulePropertyListCurrent(mp);
        }

        /// <summary>
        /// Produces one item per stateful descriptor, in descriptor order; values not cloned below
        /// are stored as they are.
        /// </summary>
        protected ModulePropertyItem[] GetModulePropertyListCurrent(ModuleProperties mp)
        {
            PropertyDescriptorCollection pdc = GetStatefulPropertyDescriptors();
            ModulePropertyItem[] modulePropertyList = new ModulePropertyItem[pdc.Count];
            int i = 0;
            foreach (PropertyDescriptor pd in pdc)
            {
                object o = pd.GetValue(mp);
                // Range and projection objects are cloned so that later edits to the live object do
                // not alter the saved snapshot.
                if (o is FloatRange) o = ((FloatRange)o).Clone();
                if (o is MinMax) o = ((MinMax)o).Clone();
                if (o is WakeRotorDiameterRange) o = ((WakeRotorDiameterRange)o).Clone();
                if (o is IeffWindRange) o = ((IeffWindRange)o).Clone();
                if (o is Projection) o = ((Projection)o).Clone();
                modulePropertyList[i++] = new ModulePropertyItem(pd.Name, o);
            }
            return modulePropertyList;
        }



        protected void SetChangedDateTime()
        {
            SetChangedDateTime(DateTime.Now);
        }

        protected void SetChangedDateTime(DateTime changed)
        {
            SetChangedDateTime(changed, true);
        }

        /// <summary>
        /// CheckValidity(false) runs first and throws when no saved time exists. The timestamp is
        /// stored in both branches; only the monitor call depends on a monitor being set and on
        /// notifyModuleMonitor being true.
        /// </summary>
        protected void SetChangedDateTime(DateTime changed, bool notifyModuleMonitor)
        {
            CheckValidity(false);
            if (moduleMonitor != null & notifyModuleMonitor)
            {
                this.changed = changed;
                moduleMonitor.ModulePropertiesChanged(this);
            }
            else
                this.changed = changed;
        }

        public DateTime GetChangedDateTime()
        {
            return changed;
        }

        /// <summary>
        /// A changed time of MinValue means the object was never stamped, so the first save also
        /// counts as the last change.
        /// </summary>
        protected void SetSavedDateTime(DateTime when)
        {
            saved = when;
            if (changed == DateTime.MinValue)
            {
                changed = when;
            }

        }

        /// <summary>
        /// Order matters: the validity check runs, then the subclass writes into the data set, then
        /// the saved time is stamped. Because CheckValidity throws while saved is MinValue,
        /// SetSavedDateTime must already have run once.
        /// </summary>
        public void SavingDataSet(ProjectParameters projectParameters)
        {
            CheckValidity(true);
            UpdateDataSet(projectParameters);
            SetSavedDateTime(DateTime.Now);
        }

        public virtual void SavingDataSet(LayoutParameters layoutParameters)
        {
            CheckValidity(true);
            UpdateDataSet(layoutParameters);
            SetSavedDateTime(DateTime.Now);
        }

        public virtual bool IsValid()
        {
            return true;
        }

        public virtual void CheckValidity(bool isSaving)
        {
            if (saved == DateTime.MinValue)
                throw new ApplicationException("The method SetSavedDateTime(DateTime when) must be called as the first operation on this class");
        }

        public virtual bool AllowToRun()
        {
            return true;
        }

        protected virtual void UpdateDataSet(ProjectParameters projectParameters)
        { }
        protected virtual void UpdateDataSet(LayoutParameters layoutParameters)
        { }

        /// <summary>
        /// The base returns null, not an empty array, so callers get null when a subclass adds no
        /// states.
        /// </summary>
        public virtual Enums.ModulePropertiesState[] GetModulePropertiesInvalidStates(String callingModule)
        {
            return null;
        }

        [Browsable(false)]
        public IModulePropertiesReplacementMonitor ModulePropertiesReplacementMonitor
        {
            get { return modulePropertiesReplacementMonitor; }
            set { modulePropertiesReplacementMonitor = value; }
        }
        public void SetModuleMonitor(IModuleMonitor moduleMonitor)
        {
            this.moduleMonitor = moduleMonitor;
        }

        public IModuleMonitor GetModuleMonitor()
        {
            return moduleMonitor;
        }

        public virtual void SetModulePropertiesMonitor(IModulePropertiesMonitor modulePropertiesMonitor)
        {
            this.modulePropertiesMonitor = modulePropertiesMonitor;
        }

        public IModulePropertiesMonitor GetModulePropertiesMonitor()
        {
            return modulePropertiesMonitor;
        }

        /// <summary>
        /// Stamps the current time first, which also notifies the module monitor, then tells the
        /// properties monitor.
        /// </summary>
        protected void NotifyPropertiesChangedProgramatically()
        {
            SetChangedDateTime();
            if (modulePropertiesMonitor != null)
                modulePropertiesMonitor.PropertiesChangedProgramatically();
        }

        /// <summary>
        /// For a collection the notifier is passed to every item, and items that are collections
        /// pass it on again, so it reaches the whole tree.
        /// </summary>
        public void SetUserNotifier(IUserMessageMonitor userMessageMonitor)
        {
            this.userMessageMonitor = userMessageMonitor;
            if (this is ModulePropertiesCollection)
            {
                ModulePropertiesCollection mpc = (ModulePropertiesCollection)this;
                for (int i = 0; i < mpc.GetCount(); i++)
                {
                    mpc.GetItem(i).SetUserNotifier(userMessageMonitor);
                }
            }
        }

        public IUserMessageMonitor GetUserNotifier()
        {
            return userMessageMonitor;
        }

        protected void ShowUserMessage(String heading, String message)
        {
            if (userMessageMonitor != null)
            {
                userMessageMonitor.ShowMessage(heading, message);
            }
        }

        protected void ShowUserMessage(String heading, String message, String url)
        {
            if (userMessageMonitor != null)
            {
                userMessageMonitor.ShowMessage(heading, message, url);
            }
        }

        protected IUserMessageMonitor GetUserMessageMonitor()
        {
            return userMessageMonitor;
        }

        /// <summary>
        /// Resolves the special value lazily at first read, using the saved snapshot hash.
        /// </summary>
        public int GetHashCodeLastRun()
        {
            if (hashCodeLastRun == HASHCODELASTRUN_UPGRADEVALUE) hashCodeLastRun = GetHashCodeSaved();
            return hashCodeLastRun;
        }

        public void SetHashCodeLastRun(int code)
        {
            hashCodeLastRun = code;
        }

        /// <summary>
        /// Records the saved hash as last run only when there are no unsaved changes; otherwise it
        /// returns false and leaves the stored value alone.
        /// </summary>
        public bool SetHashCodeLastRun()
        {
            int current = GetHashCodeCurrent();
            int saved = GetHashCodeSaved();
            if (!(current == saved))
                return false;
            hashCodeLastRun = saved;
            return true;
        }


        public virtual int GetHashCodeSaved()
        {
            if (modulePropertyListSaved == null) ResetPropertyListSaved();
            return GetHashCode(modulePropertyListSaved);
        }

        /// <summary>
        /// String hash of ToString(), which reads the live property values through a fresh
        /// snapshot.
        /// </summary>
        public virtual int GetHashCodeCurrent()
        {
            return ToString().GetHashCode();
        }

        private int GetHashCode(ModulePropertyItem[] modulePropertyList)
        {
            return ToString(modulePropertyList).GetHashCode();
        }
        [Browsable(false)]
        public bool FoundNullParametersOnInit
        {
            get { return foundNullParametersOnInit; }
            set { foundNullParametersOnInit = value; }
        }


        public virtual string ToStringSaved()
        {
            if (modulePropertyListSaved == null) ResetPropertyListSaved();
            return ToString(modulePropertyListSaved);
        }

        /// <summary>
        /// Each item becomes "&lt;item&gt;name=value&lt;/item&gt;". A float is written with the
        /// invariant culture, so 2.5f gives "2.5". Any other value uses its own ToString under the
        /// current culture, and a null value writes nothing between "=" and the closing tag.
        /// </summary>
        protected String ToString(ModulePropertyItem[] modulePropertyList)
        {
            StringBuilder sb = new StringBuilder(5000);
            foreach (ModulePropertyItem mi in modulePropertyList)
            {
                sb.Append("<item>");
                sb.Append(mi.name);
                sb.Append("=");
                if (mi.val != null && mi.val.GetType().ToString() == "System.Single")
                {
                    var floatVal = (float)mi.val;
                    sb.Append(floatVal.ToString(CultureInfo.InvariantCulture));
                }
                else
                    sb.Append(mi.val);
                sb.Append("</item>");
            }
            return sb.ToString();
        }

        public override String ToString()
        {
            return ToString(GetModulePropertyListCurrent(this));
        }

        public ProjectProperties GetProjectProperties()
        {
            return this.projectProperties;
        }

        public static String GetFileNameNoFolder(String path)
        {
            return GetFileNameNoFolder(path, false);
        }

        /// <summary>
        /// Trims, keeps the text after the last directory separator (the whole string if there is
        /// none) and trims again. Example on Windows: "C:\data\site a.txt" gives "site a.txt",
        /// which throws unless spaces are allowed.
        /// </summary>
        public static String GetFileNameNoFolder(String path, bool allowSpaceInFileName)
        {
            path = path.Trim();
            if (path.Length == 0) return "";

            path = path.Substring(path.LastIndexOf(System.IO.Path.DirectorySeparatorChar.ToString()) + 1).Trim();
            if (!allowSpaceInFileName && path.IndexOf(" ") > -1) throw new ApplicationException("File name must not contain spaces! Please rename the file, for example replacing all spaces with '_'!");

            return path;
        }

        public static String GetFileNameNoFolderOrSuffix(String path)
        {
            return GetFileNameNoFolderOrSuffix(path, false);
        }

        /// <summary>
        /// Like GetFileNameNoFolder, but also cuts from the last dot: "C:\data\site.v2.txt" gives
        /// "site.v2", and a name without a dot is kept whole.
        /// </summary>
        public static String GetFileNameNoFolderOrSuffix(String path, bool allowSpaceInFileName)
        {
            path = path.Trim();
            if (path.Length == 0) return "";

            path = path.Substring(path.LastIndexOf(System.IO.Path.DirectorySeparatorChar.ToString()) + 1).Trim();

            if (path.LastIndexOf(".") >= 0) path = path.Substring(0, path.LastIndexOf(".")).Trim();
            if (!allowSpaceInFileName && path.IndexOf(" ") > -1)
                throw new ApplicationException("File name must not contain spaces! Please rename the file, for example replacing all spaces with '_'!");
            return path;
        }

        public static String GetFileNameNoFolderOrSuffix(String path, String folder, String suffix)
        {
            return GetFileNameNoFolderOrSuffix(path, folder, suffix, false);
        }

        /// <summary>
        /// Requires the file to lie directly in folder and to exist. Example: for path
        /// "C:\wind\Site1.WTG", folder "C:\wind" and suffix "wtg", the folder and suffix become
        /// "C:\wind\" and ".wtg". The folder prefix is removed case-insensitively and the text from
        /// the last ".wtg" match is cut, leaving "Site1". The file "C:\wind\Site1.wtg" must then
        /// exist.
        /// </summary>
        public static String GetFileNameNoFolderOrSuffix(String path, String folder, String suffix, bool allowSpaceInFileName)
        {
            String fileName = path.Trim();
            if (!suffix.StartsWith(".")) suffix = "." + suffix;
            if (fileName.Length == 0) return "";
            if (!folder.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                folder = folder + System.IO.Path.DirectorySeparatorChar.ToString();

            if (fileName.ToLower().StartsWith(folder.ToLower()))
                fileName = fileName.Substring(folder.Length);

            // A separator still present after the prefix removal, past the first character, means
            // a subfolder or another folder, so the call throws.
            if (fileName.IndexOf(Path.DirectorySeparatorChar) > 0)
                throw new ApplicationException("File '" + path + "' is not located in folder '" + folder + "'");

            if (fileName.ToLower().LastIndexOf(suffix.ToLower()) >= 0)
                fileName = fileName.Substring(0, fileName.ToLower().LastIndexOf(suffix.ToLower()));

            if (!allowSpaceInFileName && fileName.Trim().IndexOf(" ") > -1)
                throw new ApplicationException("File name must not contain spaces! Please rename the file, for example replacing all spaces with '_'!");
            if (!File.Exists(folder + fileName + suffix))
                throw new FileNotFoundException("This file does not exist", folder + fileName + suffix);
            return fileName.Trim();
        }



        /// <summary>
        /// Both '.' and ',' become the current culture's decimal separator, so either is accepted
        /// as the decimal mark, and the normalized text is handed back through ref. Items are split
        /// on ';' and each must convert, otherwise an ArgumentException is thrown. An empty text
        /// yields one empty item and therefore throws. Example under a comma culture: "1.5; 2,5"
        /// gives 1.5 and 2.5.
        /// </summary>
        protected static float[] GetFloatArray(ref String text)
        {
            text = text.Replace(".", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);
            text = text.Replace(",", NumberFormatInfo.CurrentInfo.NumberDecimalSeparator);

            char[] delimiters = { ';' };
            text = text.Trim();
            String[] items = text.Split(delimiters);
            float[] result = new float[items.GetLength(0)];
            int i = 0;
            foreach (String item in items)
            {
                try
                {
                    result[i] = (float)Convert.ToDecimal(item.Trim());
                }
                catch
                {
                    throw new ArgumentException("Invalid format; should be a list of numbers separated by ';'");
                }
                i++;
            }
            return result;
        }

        /// <summary>
        /// Keeps, in candidate order, each candidate that equals some required item as text.
        /// Matching is exact, so "90.0" does not match "90". Example: "0;90;180;270" against
        /// "90;270;45" gives "90;270".
        /// </summary>
        protected static String RemoveNumbersNotFound(String candidateNumbers, String requiredNumbers)
        {
            char[] delimiters = { ';' };
            String[] candidateItems = candidateNumbers.Split(delimiters);
            String[] requiredItems = requiredNumbers.Split(delimiters);
            String result = "";
            String delimiter = "";
            for (int i = 0; i < candidateItems.GetLength(0); i++)
            {
                for (int j = 0; j < requiredItems.GetLength(0); j++)
                {
                    if (candidateItems[i].Equals(requiredItems[j]))
                    {
                        result = result + delimiter + candidateItems[i];
                        delimiter = ";";
                        break;
                    }
                }
            }
            return result;
        }

        protected String GetSortedSectorsString(double[] sectors)
        {
            return GetSortedSectorsString(sectors, 10000);
        }

        /// <summary>
        /// Sorts the caller's array in place, then joins the values within 0..maxValue with ';'.
        /// Example with maxValue 10000: {270, -10, 90, 20000} becomes {-10, 90, 270, 20000} and
        /// yields "90;270". A null array yields an empty string.
        /// </summary>
        protected String GetSortedSectorsString(double[] sectors, int maxValue)
        {
            String result = "";
            if (sectors != null)
            {
                ArrayList sortedSectors = new ArrayList(sectors);
                sortedSectors.Sort();
                sortedSectors.CopyTo(sectors);
                String delimiter = "";
                for (int i = 0; i < sectors.GetLength(0); i++)
                {
                    if (sectors[i] >= 0 && sectors[i] <= maxValue)
                    {
                        result = result + delimiter + sectors[i];
                        delimiter = ";";
                    }
                }
            }
            return result;
        }

        protected String GetSortedSectorsString(int[] sectors)
        {
            return GetSortedSectorsString(sectors, 10000);
        }

        /// <summary>
        /// Integer version with the same in-place sort and 0..maxValue filter.
        /// </summary>
        protected String GetSortedSectorsString(int[] sectors, int maxValue)
        {
            String result = "";
            if (sectors != null)
            {
                ArrayList sortedSectors = new ArrayList(sectors);
                sortedSectors.Sort();
                sortedSectors.CopyTo(sectors);
                String delimiter = "";
                for (int i = 0; i < sectors.GetLength(0); i++)
                {
                    if (sectors[i] >= 0 && !(sectors[i] > maxValue))
                    {
                        result = result + delimiter + sectors[i];
                        delimiter = ";";
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Lists the start angles of numberOfSectors equal sectors around 360 degrees, with
        /// fractional starts cut to whole degrees. Example: 4 gives "0;90;180;270", and 7 gives a
        /// width of about 51.43 and "0;51;102;154;205;257;308". With 0 the width is infinite, the
        /// loop does not run and an empty string is returned.
        /// </summary>
        public string BuildSectorString(int numberOfSectors)
        {
            float sectorWidth = 360.0f / numberOfSectors;
            string userInput = "";
            for (int i = 0; i < numberOfSectors; i++)
            {
                float number = sectorWidth * i;
                if (HasFraction(number))
                {
                    number = (int)number;
                }
                userInput = userInput + number + ";";
            }
            userInput = userInput.TrimEnd(new char[] { ';' });
            return userInput;
        }

        /// <summary>
        /// Decides by text: the number is formatted in the current culture, '.' is replaced by ',',
        /// and the second ','-separated part is parsed; a nonzero part means a fraction. Example:
        /// 51.42857 becomes "51,42857", whose part 42857 gives true.
        /// </summary>
        public bool HasFraction(float number)
        {
            string s = number.ToString().Replace(".", ",");

            if (s.Contains(","))
            {
                double fraction = Convert.ToDouble(s.Split(",".ToCharArray())[1]);

                if (fraction == 0)
                    return false;
                else
                    return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Name/value pair for one snapshot entry; val may be a clone made when the snapshot was
        /// taken.
        /// </summary>
        public class ModulePropertyItem
        {
            public String name;
            public Object val;

            public ModulePropertyItem(String name, Object val)
            {
                this.name = name;
                this.val = val;
            }
        }
    }
}
