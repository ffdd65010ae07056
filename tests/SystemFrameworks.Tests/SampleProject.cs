using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SystemFrameworks.DataObject;
using SystemFrameworks.Example;
using SystemFrameworks.Interfaces;

// The library keeps process-wide state (environment, resources, static forest limits), so the
// tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SystemFrameworks.Tests
{
    /// <summary>
    /// A fresh copy of the sample project of example/, opened as the program's main window opens
    /// it (Caller). The user's settings live under a temporary folder of this test run.
    /// </summary>
    public sealed class SampleProject : IDisposable
    {
        public static readonly string TestRoot = Path.Combine(Path.GetTempPath(), "systemframeworks-tests-" + Process.GetCurrentProcess().Id);
        private static bool started;

        public SampleProject()
        {
            StartEnvironment();
            Folder = Path.Combine(TestRoot, "projects", Guid.NewGuid().ToString("N"));
            Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleProject"), Folder);
        }

        public string Folder { get; private set; }
        public string ProjectFile { get { return Path.Combine(Folder, "Sample.ws"); } }
        public string LayoutFile { get { return Path.Combine(Folder, "Layout1.lws"); } }
        public List<string> Messages { get; } = new List<string>();
        public Caller Caller { get; private set; }
        public ProjectProperties Project { get { return Caller.Project; } }

        /// <summary> Starts the environment once per test run, with the settings in TestRoot. </summary>
        public static void StartEnvironment()
        {
            if (started)
                return;
            System.Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(TestRoot, "config"));
            Caller.StartEnvironment();
            started = true;
        }

        /// <summary> Opens (or, after a save, reopens) the project with its Layout1 layout. </summary>
        public SampleProject Open()
        {
            if (Caller != null)
                Caller.Project.Dispose();
            Caller = Caller.OpenProject(ProjectFile, "Layout1", new Recorder(Messages));
            return this;
        }

        public string File(params string[] path)
        {
            return Path.Combine(Folder, Path.Combine(path));
        }

        public void Dispose()
        {
            if (Caller != null)
                Caller.Project.Dispose();
            Directory.Delete(Folder, true);
        }

        private static void Copy(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                System.IO.File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string folder in Directory.GetDirectories(from))
                Copy(folder, Path.Combine(to, Path.GetFileName(folder)));
        }

        /// <summary> The console of the tests: keeps every message as "heading: message". </summary>
        public class Recorder : IUserMessageMonitor
        {
            private readonly List<string> messages;

            public Recorder(List<string> messages)
            {
                this.messages = messages;
            }

            public void ShowMessage(string heading, string message)
            {
                messages.Add(heading + ": " + message);
            }

            public void ShowMessage(string heading, string message, string url)
            {
                messages.Add(heading + ": " + message + " (" + url + ")");
            }
        }
    }

    /// <summary>
    /// Answers the modal message boxes that the code under test opens, as a user clicking them
    /// away would, and keeps their texts.
    /// </summary>
    public sealed class MessageBoxes : IDisposable
    {
        private readonly Thread watcher;
        private readonly HashSet<Form> answered = new HashSet<Form>();
        private volatile bool stopped;

        public MessageBoxes()
        {
            watcher = new Thread(Watch) { IsBackground = true };
            watcher.Start();
        }

        public List<string> Texts { get; } = new List<string>();

        private void Watch()
        {
            while (!stopped)
            {
                Thread.Sleep(50);
                foreach (Form form in OpenForms())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text == null || !form.IsHandleCreated || !answered.Add(form))
                        continue;
                    lock (Texts)
                        Texts.Add((string)text.GetValue(form));
                    form.BeginInvoke(new Action(form.Close));
                }
            }
        }

        /// <summary> The forms open now; none while the list changes under another thread. </summary>
        public static List<Form> OpenForms()
        {
            try
            {
                return Application.OpenForms.OfType<Form>().ToList();
            }
            catch (InvalidOperationException)
            {
                return new List<Form>();
            }
        }

        public void Dispose()
        {
            stopped = true;
            watcher.Join();
        }
    }
}
