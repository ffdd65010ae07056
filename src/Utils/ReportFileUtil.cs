using System;
using System.IO;

namespace SystemFrameworks.Utils
{
    /// <summary>
    /// Several utility methods for Html report files, file names and so forth.
    /// </summary>
    public class ReportFileUtil
    {
        /// <summary>
        /// Constructor used by no one
        /// </summary>
        protected ReportFileUtil()
		{
		}

		/// <summary>
		/// Writes a frameSet file. One single frame set file (report) is currently being used for
		/// each result type (WECS, WECS wake separtately) for each module that is selected.
		/// E.g.: _frameSetWecs_WindDevelopmentReport.html
		/// </summary>
		/// <param name="path">Path to write to.</param>
		/// <param name="url">The url to link to.</param>
		public static void WriteFrameSetFile(string path, string url)
		{
			// Open the file and if not fail with a simple log file
			if (!File.Exists(url))
				url = "no_results.html";

			StreamWriter writer = null;
			try
			{
				writer = File.CreateText(path);
				writer.WriteLine("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.0 Frameset//EN\">" +
					"<html><head>" +
					"<TITLE>Frameset Template</TITLE>" +
					"<meta http-equiv=\"content-type\" content=\"text/html; charset=UTF-8\">" +
					"</head>" +
					"<frameset rows=\"*\">");
				// The url is inserted into the src attribute as given, without HTML encoding.
				writer.WriteLine("<frame MARGINWIDTH=\"0\" MARGINHEIGHT=\"10\" name=\"main\" src=\"" + url + "\">");
				writer.WriteLine("<noframes><p>This page requires frames, but your browser does not support them.</p></noframes>" +
					"</frameset>" +
					"</html>");
			}
			catch
			{
				throw;
			}
			finally
			{
				// The writer is closed even when writing fails, so the file is released.
				if (writer != null) writer.Close();
				writer = null;
			}
		}

        /// <summary>
        /// Finds a report file name given the module name and a prefix.
        /// </summary>
        /// <param name="directory">The directory to look in.</param>
        /// <param name="moduleName">The name of the application module.</param>
        /// <param name="prefix">The prefix of the module.</param>
        /// <returns>The report file name.</returns>
        public static string GetReportFileName(string directory, string moduleName, string prefix)
        {
            // Ensures exactly one separator: "C:\out" with prefix "Wecs" and module "Rep" gives
            // "C:\out\_frameset" + "Wecs" + "_Rep.html".
            if (!directory.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                directory = directory + Path.DirectorySeparatorChar;
            }

            string file = directory + "_frameset" + prefix + "_" + moduleName + ".html";
            return file;
        }

        /// <summary>
        ///  Rename given files
        /// </summary>
        /// <param name="directoryPath">Path to directory with files to rename</param>
        /// <param name="searchPattern">Search pattern</param>
        /// <param name="search">String to search for in the file name</param>
        /// <param name="replace">Replace string with this</param>
        public static void RenameFiles(string directoryPath, string searchPattern, string search, string replace)
        {
            string[] files = Directory.GetFiles(directoryPath, searchPattern);

            for (int i = 0; i < files.GetLength(0); i++)
            {
                try
                {
                    // Replaces every occurrence in the file name only; the directory stays.
                    string copy = Path.Combine(Path.GetDirectoryName(files[i]), Path.GetFileName(files[i]).Replace(search, replace));
                    if (!copy.Equals(files[i]))
                    {
                        // Copy then delete acts as a rename that overwrites an existing target; a
                        // file that fails either step is skipped silently and the rest continue.
                        File.Copy(files[i], copy, true);
                        File.Delete(files[i]);
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
