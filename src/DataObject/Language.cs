using System;
using System.Collections;
using System.IO;

namespace SystemFrameworks.DataObject
{
    public class Language : ModuleProperties
    {
        public static string Lang
        {
            get;
            set;
        }

        public static string Gui
        {
            get
            {
                // An empty or "en" language maps to the unsuffixed file, so "gui.resources" is the
                // English set and "gui.de.resources" the German one.
                return (string.IsNullOrEmpty(Lang) || Lang == "en") ? "gui.resources" : "gui." + Lang + ".resources";
            }
        }

        public static string Report
        {
            get
            {
                return (string.IsNullOrEmpty(Lang) || Lang == "en") ? "report.resources" : "report." + Lang + ".resources";
            }
        }
        
        public static string Description
        {
            get
            {
                return (string.IsNullOrEmpty(Lang) || Lang == "en") ? "description.resources" : "description." + Lang + ".resources";
            }
        }

        private static string[] _ls;
        private static readonly Hashtable Ll = new Hashtable();
        private Language()
            : base()
        {
        }

        /// <summary>
        /// A language is listed only if it has as many resource files as English does; with gui,
        /// report and description present for English, "de" needs all three.
        /// </summary>
        public static string[] GetAvailableLanguages()
        {
            var director = new DirectoryInfo(EvbeRenEnvironment.Value.EvbeRenFolder);
            string l = "en";
            Ll.Clear();
            Ll.Add(l, 0);
            foreach (FileInfo f in director.GetFiles("*.resources"))
            {
                // Files with no language part, such as "gui.resources", are counted under "en".
                l = "en";
                String s = f.Name;
                int i = s.IndexOf(".resources");
                string s1 = s.Substring(0, i);
                i = s1.IndexOf(".");
                if (i > 0)
                {
                    l = s1.Substring(i + 1);
                    // The "zh" suffix is reported as "zh-CHS", so the returned code differs from
                    // the file-name part.
                    if (l == "zh") l += "-CHS";
                    if (!Ll.ContainsKey(l)) Ll.Add(l, 0);
                }
                Ll[l] = (int)Ll[l] + 1;

            }
            IDictionaryEnumerator enumerator = Ll.GetEnumerator();
            int j = 0;
            while (enumerator.MoveNext())
            {
                // The first pass sizes the result array; the second pass must apply the same
                // equality test or the array is under- or over-filled.
                if ((int)Ll["en"] == (int)enumerator.Value) { j++; }
            }

            int i1 = 0;
            enumerator.Reset();
            _ls = new string[j];
            while (enumerator.MoveNext())
            {
                if ((int)Ll["en"] != (int)enumerator.Value)
                    System.Console.WriteLine(@"Not all of the resource files are available for: " + enumerator.Key);
                else
                    _ls[i1++] = (string)enumerator.Key;
            }
            return _ls;
        }
    }
}
