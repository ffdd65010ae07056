/*
 * Derives folder, project and layout file names by slicing strings around the last platform
 * directory separator, appending or stripping the .ws and .lws suffixes, and adding the fixed
 * LayoutList.xml name.
 */
using System.IO;

namespace SystemFrameworks.Utils
{
    public class FileNameUtil
    {
        protected FileNameUtil() { }

        public static string GetFolderPathFromPprojectFileName(string projectFileName)
        {
            // For "C:\p\site.ws" on Windows this gives "C:\p". A name with no separator makes
            // LastIndexOf return -1 and Substring throw ArgumentOutOfRangeException.
            return projectFileName.Substring(0, projectFileName.LastIndexOf(Path.DirectorySeparatorChar));
        }

        public static string GetProjectFileNameWithoutSuffix(string projectFileName)
        {
            // Every ".ws" in the file name is removed, not just a trailing one.
            return projectFileName.Substring(projectFileName.LastIndexOf(Path.DirectorySeparatorChar) + 1).Replace(".ws", "");
        }

        public static string GetLayoutListNameXML(string projectFileName)
        {
            string projectPath = projectFileName.Substring(0, projectFileName.LastIndexOf(Path.DirectorySeparatorChar));
            return projectPath + Path.DirectorySeparatorChar + "LayoutList.xml";
        }

        public static string GetLayoutFileName(string projectPath, string layout)
        {
            return projectPath + Path.DirectorySeparatorChar + layout + ".lws";
        }

        public static string GetLayoutFromLayoutFileName(string fileName)
        {
            string layout = fileName.Substring(fileName.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            // Cuts at the first ".lws", so "dir\Site.lws" gives "Site". A name without ".lws"
            // makes Substring throw ArgumentOutOfRangeException.
            layout = layout.Substring(0, layout.IndexOf(".lws"));
            return layout;
        }
    }
}
