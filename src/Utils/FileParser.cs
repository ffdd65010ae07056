/*
 * Base for line-oriented readers of text files. ReadBuf loads the file's bytes into a buffer, and
 * GetLine and the Get* helpers walk that buffer through a caller-held offset that each call
 * advances. Each helper skips lines until one begins with a given prefix and then parses what
 * follows the first colon, so values must be requested in the order they appear in the file.
 * ReadBuf must run before any read, since the helpers only see the buffer it fills.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using SystemFrameworks.DataObject;

namespace SystemFrameworks.Utils
{
    public class FileParser
    {
        /// <summary>
        /// Raw file bytes from the last ReadBuf; GetLine turns each byte into one char.
        /// </summary>
        private byte[] _buf;
        protected string FileName = "";

        /// <summary>
        /// Only records the name and checks that the file exists; nothing is read until ReadBuf is
        /// called.
        /// </summary>
        public FileParser(string fileName)
        {
            FileName = fileName;

            if (!File.Exists(fileName))
                throw new ApplicationException("File '" + fileName + "' does not exist");
        }

        public void ReadBuf()
        {
            int len = (int)new FileInfo(FileName).Length;
            ReadBuf(len);
        }

        /// <summary>
        /// Allocates a buffer of len bytes. Bytes past len are not loaded, and if the file is
        /// shorter, the tail of the buffer stays zero.
        /// </summary>
        public void ReadBuf(int len)
        {            
            FileStream fileStream = null;
            _buf = new byte[len];

            // Try fifteen times in order to get around the IO excpetion.
            int counter = 0;
            // Makes up to 15 attempts with a 2 second pause after each failure, roughly 30 seconds
            // in all. One last open then runs outside the loop, and that attempt's exception is
            // the one reported.
            while (fileStream == null && counter < 15)
            {
                try
                {
                    fileStream = File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                }
                catch (Exception)
                {
                    // Probably IO exception because file is in use, sleep for two seconds
                    Thread.Sleep(2000);
                }
                counter++;
            }

            try
            {
                if (fileStream == null)
                    fileStream = File.Open(FileName, FileMode.Open, FileAccess.Read, FileShare.Read);

                fileStream.Read(_buf, 0, len);
                fileStream.Flush();
                fileStream.Close();
                fileStream = null;
            }
            catch (Exception except)
            {
                try
                {
                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream = null;
                    }
                }
                catch { }

                // Any open or read failure reaches the caller as an ApplicationException that
                // carries the file name and the original message.
                throw new ApplicationException("Error occurred with the file '" + FileName + "': " + except.Message);
            }
        }

        /// <summary>
        /// Returns the text from offset up to the next CR or LF and moves offset past the whole run
        /// of CR/LF bytes, so blank lines are skipped and never returned. For the bytes
        /// "ab\r\n\r\ncd" starting at 0, it returns "ab" and leaves offset at 6. Once offset
        /// reaches the buffer or file length, it throws EndOfStreamException, which ends the prefix
        /// searches below when the prefix is absent.
        /// </summary>
        public string GetLine(ref int offset)
        {
            if (offset >= new FileInfo(FileName).Length || offset >= _buf.Length)
                throw new EndOfStreamException();

            string line = "";
            while (offset < _buf.GetLength(0) && _buf[offset] != 10 && _buf[offset] != 13)
            {
                line += Convert.ToChar(_buf[offset++]);
            }

            while (offset < _buf.GetLength(0) && (_buf[offset] == 10 || _buf[offset] == 13))
            {
                offset++;
            }

            return line;
        }

        protected void GetFloatNumbers(ref int offset, string start, ref double num1, ref double num2, string lookingForText)
        {
            char[] sep = {' '};

            string line = GetLine(ref offset);
            // The first line is tested exactly as read; later lines are trimmed before the prefix
            // test.
            while (!line.StartsWith(start))
                line = GetLine(ref offset).Trim();

            // Without a colon, IndexOf gives -1, so the whole line is kept. Splitting at the first
            // space gives at most two parts: ": 100.5 200" yields 100.5 and 200.
            line = line.Substring(line.IndexOf(":") + 1).Trim();
            string[] parts = line.Trim().Split(sep, 2);

            if (parts.GetLength(0) != 2)
            {
                throw new ApplicationException("Found " + parts.GetLength(0) + " float values in the file '" + FileName + "' when looking for " + lookingForText + ". Should find two numbers.");
    
            }

            // Uses the invariant culture and allows only a decimal point and a leading sign, so
            // exponents or thousands separators make Parse throw FormatException.
            num1 = Double.Parse(parts[0].Trim(), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
            num2 = Double.Parse(parts[1].Trim(), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
        }

        protected void GetIntNumbers(ref int offset, string start, ref int num1, ref int num2, string lookingForText)
        {
            char[] sep = { ' ' };

            string line = GetLine(ref offset);
            while (!line.StartsWith(start))
                line = GetLine(ref offset).Trim();

            line = line.Substring(line.IndexOf(":") + 1).Trim();
            string[] parts = line.Trim().Split(sep, 2);

            if (parts.GetLength(0) != 2)
            {
                throw new ApplicationException("Found " + parts.GetLength(0) + " int values in the file '" + FileName + "' when looking for " + lookingForText + ". Should find two numbers.");
            }

            num1 = Convert.ToInt32(parts[0].Trim());
            num2 = Convert.ToInt32(parts[1].Trim());
        }

        protected void GetIntNumber(ref int offset, string start, ref int num1)
        {
            string line = GetLine(ref offset);

            // The original coordinate system is written "coord", in later versions it has changed to "co-ord"
            if (start.StartsWith("coord"))
            {
                while (!line.StartsWith("co-ord") && !line.StartsWith("coord"))
                    line = GetLine(ref offset).Trim();
            }
            else
            {
                while (!line.StartsWith(start))
                    line = GetLine(ref offset).Trim();
            }
            line = line.Substring(line.IndexOf(":") + 1).Trim();
            // Convert.ToInt32 throws FormatException when the text after the colon is not an
            // integer.
            num1 = Convert.ToInt32(line);
        }

        protected void GetFloatNumber(ref int offset, string start, ref double num1)
        {
            string line = GetLine(ref offset);

            // The original coordinate system is written "coord", in later versions it has changed to "co-ord"
            if (start.StartsWith("coord"))
            {
                while (!line.StartsWith("co-ord") && !line.StartsWith("coord"))
                    line = GetLine(ref offset).Trim();
            }
            else
            {
                while (!line.StartsWith(start))
                    line = GetLine(ref offset).Trim();
            }

            line = line.Substring(line.IndexOf(":") + 1).Trim();

            // Unlike GetFloatNumbers, no leading sign is allowed, so a negative value throws
            // FormatException.
            num1 = Double.Parse(line.Trim(), NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the trimmed text after the first colon of the first line that begins with start.
        /// </summary>
        protected string GetString(ref int offset, string start)
        {
            string line = GetLine(ref offset);
            while (!line.StartsWith(start))
                line = GetLine(ref offset).Trim();

            line = line.Substring(line.IndexOf(":") + 1).Trim();
            return line;
        }

    }
}
