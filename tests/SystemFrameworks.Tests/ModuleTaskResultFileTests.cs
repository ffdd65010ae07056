/*
 * Tests a per-task result file that records when a task starts, when it is asked to stop, and how
 * it ended, and that derives the task status from that record. If the program itself writes the
 * log, the LogTask methods append to it and the status follows each call. A log marked as written
 * externally, or any file type other than a log, is only read, and any LogTask call on it throws.
 * The tests rely on TempFolder for the folder and for Write, which creates a file with the given
 * text and returns its path.
 */
using System;
using System.IO;
using SystemFrameworks.DataObject;
using SystemFrameworks.Enums;
using Xunit;

namespace SystemFrameworks.Tests
{
    /// <summary> The result file of a module task: the log a running task writes and the status read back from it. </summary>
    public class ModuleTaskResultFileTests : TempFolder
    {
        /// <summary>
        /// With no text, returns only the path inside the temporary folder, so no file exists yet.
        /// With text, it writes the file first and returns the path that Write gives back.
        /// </summary>
        private string File(string name, string text = null)
        {
            return text == null ? Path.Combine(_folder, name) : Write(name, text);
        }

        [Fact]
        public void ARunningTaskLogsItsStartAndEndAndARestartBeginsANewLog()
        {
            // The final false marks the log as written by this program, so the LogTask calls are
            // allowed. Before anything is written the file is absent, so the status is NeedsToRun
            // and LastUpdated is DateTime.MinValue.
            var log = new ModuleTaskResultFile(File("task.log"), "Run", ModuleTaskResultFileType.Log, false);
            Assert.Equal((TaskStatus.NeedsToRun, DateTime.MinValue), (log.TaskStatus, log.LastUpdated));

            log.LogTaskStart();
            Assert.Equal(TaskStatus.Running, log.TaskStatus);
            // Announcing a kill leaves the task Running; only a stop line ends it.
            log.LogTaskKilling();
            Assert.Equal(TaskStatus.Running, log.TaskStatus);
            log.LogTaskError();
            Assert.Equal(TaskStatus.StoppedWithError, log.TaskStatus);
            // Each line except the status line begins with a nine-character label followed by more
            // text, so only the label is kept for comparison. An error stop writes both a stop
            // line and a separate status ERROR line.
            Assert.Equal(new[] { "start  : ", "killing: ", "stop   : ", "status : ERROR" },
                Array.ConvertAll(System.IO.File.ReadAllLines(log.FileName), l => l.StartsWith("status") ? l : l.Substring(0, 9)));

            // A second start begins a new log instead of appending: after the OK stop the file
            // holds three lines (start, stop, status), not seven.
            log.LogTaskStart();
            Assert.Equal(TaskStatus.Running, log.TaskStatus);
            log.LogTaskCompletedOK();
            Assert.Equal(TaskStatus.CompletedOK, log.TaskStatus);
            Assert.Equal(3, System.IO.File.ReadAllLines(log.FileName).Length);
            // LastUpdated is the file's last write time.
            Assert.Equal(System.IO.File.GetLastWriteTime(log.FileName), log.LastUpdated);
        }

        [Fact]
        public void ALogWrittenByAnExternalProgramIsReadUpToItsFirstStatus()
        {
            // Each call rewrites the same file name and reads it through a new object with the
            // external flag set, so only reading is exercised.
            Func<string, TaskStatus> status = text =>
                new ModuleTaskResultFile(File("external.log", text), "Run", ModuleTaskResultFileType.Log, true).TaskStatus;
            // A start line with no status line means Running; blank lines and other text after it
            // do not change that.
            Assert.Equal(TaskStatus.Running, status("start  : 1.1.2024\r\n\r\nstep 1\r\n"));
            // Reading stops at the first status line, so ERROR wins over a later OK.
            Assert.Equal(TaskStatus.StoppedWithError, status("start  : 1\r\nstatus : ERROR\r\nstatus : OK\r\n"));
            Assert.Equal(TaskStatus.CompletedOK, status("status : OK"));
            // Text with neither a start nor a status line counts as NeedsToRun, and so does an
            // empty file.
            Assert.Equal(TaskStatus.NeedsToRun, status("step 1\n"));
            Assert.Equal(TaskStatus.NeedsToRun, status(""));
        }

        [Fact]
        public void ResultFilesOtherThanLogsAreDoneWhenTheyExistAndRefuseEveryWrite()
        {
            // The HTML file contains an ERROR status line yet reads as CompletedOK: for non-log
            // types only the file's existence counts.
            var html = new ModuleTaskResultFile(File("report.html", "status : ERROR"), "Report", ModuleTaskResultFileType.HTML, false);
            var external = new ModuleTaskResultFile(File("external.log", "start  : 1\n"), "Run", ModuleTaskResultFileType.Log, true);
            Assert.Equal(TaskStatus.CompletedOK, html.TaskStatus);

            // Both refused writes throw ArgumentException and leave things as they were: the HTML
            // text is unchanged and the external log is still Running.
            Assert.Contains("because it is an HTML file", Assert.Throws<ArgumentException>(() => html.LogTaskStart()).Message);
            Assert.Contains("supposed to be created externally", Assert.Throws<ArgumentException>(() => external.LogTaskCompletedOK()).Message);
            Assert.Equal("status : ERROR", System.IO.File.ReadAllText(html.FileName));
            Assert.Equal(TaskStatus.Running, external.TaskStatus);
        }
    }
}
