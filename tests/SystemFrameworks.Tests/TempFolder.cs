using System;
using System.IO;

namespace SystemFrameworks.Tests
{
    /// <summary> A temporary folder for the small input files of one test, removed after it. </summary>
    public abstract class TempFolder : IDisposable
    {
        protected readonly string _folder = Path.Combine(Path.GetTempPath(), "systemframeworks-" + Guid.NewGuid().ToString("N"));

        protected TempFolder()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        protected string Write(string name, string text)
        {
            string file = Path.Combine(_folder, name);
            File.WriteAllText(file, text);
            return file;
        }
    }
}
