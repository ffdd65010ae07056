/*
 * Builds culture-specific resource file names from the static Lang setting, and finds which
 * languages have a full set of resource files in the program folder. An empty Lang or "en" selects
 * the neutral files, so with Lang "de" the Gui property yields "gui.de.resources".
 * GetAvailableLanguages counts the *.resources files per language and keeps only the languages
 * whose count equals the neutral count. The result is stored in _languages and returned.
 */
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

        private static string[] _languages;
        /// <summary>
        /// Per-language file counts, rebuilt on every GetAvailableLanguages call; a file whose base
        /// name has no dot is counted under "en".
        /// </summary>
        private static readonly Hashtable ResourceFileCounts = new Hashtable();
        private Language()
            : base()
        {
        }

        public static string[] GetAvailableLanguages()
        {
            var directory = new DirectoryInfo(EvbeRenEnvironment.Value.EvbeRenFolder);
            string language = "en";
            ResourceFileCounts.Clear();
            ResourceFileCounts.Add(language, 0);
            foreach (FileInfo f in directory.GetFiles("*.resources"))
            {
                language = "en";
                String fileName = f.Name;
                int i = fileName.IndexOf(".resources");
                string baseName = fileName.Substring(0, i);
                i = baseName.IndexOf(".");
                if (i > 0)
                {
                    // The language is the text after the first dot of the base name, so "gui.de"
                    // gives "de"; "zh" is stored as "zh-CHS".
                    language = baseName.Substring(i + 1);
                    if (language == "zh") language += "-CHS";
                    if (!ResourceFileCounts.ContainsKey(language)) ResourceFileCounts.Add(language, 0);
                }
                ResourceFileCounts[language] = (int)ResourceFileCounts[language] + 1;

            }
            IDictionaryEnumerator enumerator = ResourceFileCounts.GetEnumerator();
            int languageCount = 0;
            while (enumerator.MoveNext())
            {
                // This first pass only sizes the array, and "en" always matches itself. Example:
                // three neutral files and two German ones give en=3 and de=2, so only "en" is
                // returned and a console note is written for "de".
                if ((int)ResourceFileCounts["en"] == (int)enumerator.Value) { languageCount++; }
            }

            int index = 0;
            enumerator.Reset();
            _languages = new string[languageCount];
            // Kept languages come out in Hashtable enumeration order, which is unspecified.
            while (enumerator.MoveNext())
            {
                if ((int)ResourceFileCounts["en"] != (int)enumerator.Value)
                    System.Console.WriteLine(@"Not all of the resource files are available for: " + enumerator.Key);
                else
                    _languages[index++] = (string)enumerator.Key;
            }
            return _languages;
        }
    }
}
