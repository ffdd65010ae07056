/*
 * Describes one result file of a module task and, for log files, writes and reads the status lines
 * that record a run. LogTaskStart truncates the file and writes a start line, while the kill, OK
 * and error calls append. Writing is refused for HTML files and for files marked as created
 * externally. TaskStatus reads the file back: a missing file needs to run, an existing file of
 * another type counts as completed, and a log is scanned for its start and status lines.
 */
using System;
using System.IO;
using SystemFrameworks.Enums;
using SystemFrameworks.Utils;

namespace SystemFrameworks.DataObject
{
    public class ModuleTaskResultFile
    {
        private readonly String _fileName;
        private readonly ModuleTaskResultFileType _fileType;
        private readonly String _resultName;
        private readonly bool _createdExternally;

        /// <summary>
        /// These are fixed line prefixes. The reader matches them with StartsWith, so writer and
        /// reader must use the same text, padding included.
        /// </summary>
        private struct StatusLine
        {
            public const String START = "start  : ";
            public const String STOP = "stop   : ";
            public const String KILL = "killing: ";
            public const String OK = "status : OK";
            public const String ERROR = "status : ERROR";
        }

        public ModuleTaskResultFile(String fileName, String resultName, ModuleTaskResultFileType fileType, bool createdExternally)
        {
            _fileName = fileName;
            _resultName = resultName;
            _fileType = fileType;
            _createdExternally = createdExternally;
        }

        public void LogTaskStart()
        {
            WriteLogFile(StatusLine.START, null, true);
        }

        public void LogTaskKilling()
        {
            WriteLogFile(StatusLine.KILL, null, false);
        }

        public void LogTaskCompletedOK()
        {
            WriteLogFile(StatusLine.STOP, StatusLine.OK, false);
        }

        public void LogTaskError()
        {
            WriteLogFile(StatusLine.STOP, StatusLine.ERROR, false);

        }

        /// <summary>
        /// Appends unless clearFile is set, writing the prefix and the current time in the current
        /// culture, then the status line if one is given. Example after a start and an OK: a "start
        /// : " line, a "stop   : " line and "status : OK".
        /// </summary>
        private void WriteLogFile(String text, String statusline, bool clearFile)
        {
            ValidatePermission();
            StreamWriter sw = new StreamWriter(_fileName, !clearFile);
            sw.WriteLine(text + DateTime.Now);
            if (!String.IsNullOrEmpty(statusline)) sw.WriteLine(statusline);
            sw.Close();
        }

        /// <summary>
        /// Called before any write, so a refused file is never opened.
        /// </summary>
        private void ValidatePermission()
        {
            if (_createdExternally)
            {
                throw new ArgumentException("Can not write resultfile '" + _fileName + "' because it is supposed to be created externally.");
            }
            if (_fileType == ModuleTaskResultFileType.HTML)
            {
                throw new ArgumentException("Can not write resultfile '" + _fileName + "' because it is an HTML file.");
            }
        }

        public String ResultName
        {
            get { return _resultName; }
        }

        public String FileName
        {
            get { return _fileName; }
        }

        public ModuleTaskResultFileType FileType
        {
            get { return _fileType; }
        }

        public bool CreatedExternally
        {
            get { return _createdExternally; }
        }

        public TaskStatus TaskStatus
        {
            get
            {
                if (!File.Exists(_fileName))
                    return TaskStatus.NeedsToRun;
                if (FileType != ModuleTaskResultFileType.Log)
                {
                    return TaskStatus.CompletedOK;
                }
                // A start line sets started, and the first OK or ERROR line decides the status and
                // ends the scan. Started without a status line means Running, so a log holding
                // only start and kill lines reads as Running. No start and no status leaves
                // NeedsToRun.
                TaskStatus status = TaskStatus.NeedsToRun;
                bool started = false;
                FileInfo fi = new FileInfo(_fileName);
                int bufferLength;
                // The file length is clamped to the int range before it is passed to ReadBuf.
                if (fi.Length > Int32.MaxValue) bufferLength = Int32.MaxValue;
                else bufferLength = (int)fi.Length;
                FileParser fp = new FileParser(_fileName);
                int delta = 0;
                // An EndOfStreamException from reading is treated like reaching the end, and the
                // same Running rule is applied.
                try
                {
                    fp.ReadBuf(bufferLength);
                    String line = fp.GetLine(ref delta);
                    while (line != null)
                    {
                        if (line.StartsWith(StatusLine.START))
                        {
                            started = true;
                        }
                        else
                        {

                            if (line.StartsWith(StatusLine.OK))
                            {
                                status = TaskStatus.CompletedOK;
                                break;
                            }
                            if (line.StartsWith(StatusLine.ERROR))
                            {
                                status = TaskStatus.StoppedWithError;
                                break;
                            }
                        }   
                        line = fp.GetLine(ref delta);
                    }

                    if (started && status == TaskStatus.NeedsToRun)
                        status = TaskStatus.Running;

                }
                catch (EndOfStreamException)
                {
                    // EOF achieved, but still Running!
                    if (started && status == TaskStatus.NeedsToRun)
                        status = TaskStatus.Running;
                }
                return status;
            }
        }

        public DateTime LastUpdated
        {
            get
            {
                // Returns MinValue when the file is missing.
                if (File.Exists(_fileName))
                    return File.GetLastWriteTime(_fileName);
                else
                    return DateTime.MinValue;
            }
        }
    }
}
