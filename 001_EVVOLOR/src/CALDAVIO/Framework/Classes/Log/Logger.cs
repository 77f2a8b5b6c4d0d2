/*
 * Keeps one process-wide logger that appends timestamped, levelled lines to a per-day file under
 * the user's application-data folder. It can also echo messages to the console in colour. The
 * private constructor runs once through the static instance. It creates the folder, creates the
 * day's file with a header if the file is new, prunes old log files and writes a start line. Every
 * public method funnels into Write, which reopens the file in append mode on each call and
 * swallows any error, so a logging failure never reaches the caller.
 */
using System;
using System.IO;
using System.Globalization;

namespace CALDAVIO.Framework.Classes.Log
{
    internal sealed class Logger
    {
        private static string sAddonTitle = "CydaRel";
        /// <summary>
        /// Age limit, in days, used when pruning; it is compared with each file's creation time.
        /// </summary>
        private static int iDaysToKeep = 30;
        private static string logFileFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) +
                    Path.DirectorySeparatorChar + sAddonTitle + Path.DirectorySeparatorChar;
        private static string logFilePath;
        /// <summary>
        /// Built when the type is first used. It must stay below the path fields, because static
        /// initializers run in textual order; placed higher, it would hand the constructor a null
        /// title and folder.
        /// </summary>
        private static readonly Logger instance = new Logger();

        public static Logger GetInstance
        {
            get
            {
                return instance;
            }

        }

        private Logger()
        {
            try
            {
                if (!Directory.Exists(logFileFolderPath))
                {
                    Directory.CreateDirectory(logFileFolderPath);
                }

                logFilePath = logFileFolderPath + Path.DirectorySeparatorChar + GenerateLogFileName();
                if (!File.Exists(logFilePath))
                {
                    // File.Create returns an open stream, and closing it releases the handle
                    // before WriteAllText opens the file again.
                    File.Create(logFilePath).Close();

                    string line = "\r\n------------- " + sAddonTitle + " Log File -------------\r\n\r\n";

                    File.WriteAllText(logFilePath, line);

                    // Pruning runs only when the day's file is first created, so a second start on
                    // the same day skips it.
                    DeleteOldFiles();
                }
                // Adds a blank line between the entries of separate runs in the same day's file.
                File.AppendAllText(logFilePath, "\r\n");
                Write("Program Started.", LogLevel.INFO);
            }
            catch
            {
                
            }
        }

        public string GetLogsFolder()
        {
            return logFileFolderPath;
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the singleton, so the closing line is not
        /// tied to any call.
        /// </summary>
        ~Logger()
        {
            Write("Program Closed.", LogLevel.INFO);
        }

        private void DeleteOldFiles() 
        {
            string[] filePaths = Directory.GetFiles(logFileFolderPath);
            foreach (string filePath in filePaths)
            {
                var creation = File.GetCreationTime(filePath);
                string filename = System.IO.Path.GetFileName(filePath);

                try
                {
                    // Deletes only files created more than 30 days ago whose names start with the
                    // log prefix, compared case-insensitively. Each delete has its own try block,
                    // so one file that cannot be deleted does not stop the rest.
                    if (creation < DateTime.Now.Subtract(TimeSpan.FromDays(iDaysToKeep)) && filename.StartsWith(sAddonTitle + "_LogFile_", true, new CultureInfo("en-US")))
                    {
                        File.Delete(filePath);
                    }
                }
                catch
                {
                }

            }
        }

        private string GenerateLogFileName() 
        {
            string fileName = "";

            try
            {
                DateTime date = DateTime.Now; 
                // Month and day are not zero-padded, so month 3 and day 5 give a name containing
                // _LogFile_3-5-.
                fileName = sAddonTitle + "_LogFile_" +
                            date.Date.Month.ToString() + "-" +
                            date.Date.Day.ToString() + "-" +
                            date.Date.Year.ToString() + ".log";
            }
            catch
            {
            }

            return fileName;
        }

        /// <summary>
        /// Write the given message to the log file  
        /// </summary>
        private void Write(string text, LogLevel level)
        {
            try
            {
                // Turns bare newlines into CRLF to match the line endings used in the file.
                string message = text.Replace("\n", "\r\n");

                DateTime date = DateTime.Now;
                string sLevel = "[-" + level.ToString() + "-]: ";

                // The finished line reads [short date long time]:, a tab, then [-LEVEL-]: and the
                // message, with dates in the current culture's formats.
                string dateTime = "[" + date.ToShortDateString()
                    + " " + date.ToLongTimeString() + "]:\t";

                // Opens the file in append mode on every call. If logFilePath was never set, this
                // throws and the catch drops the message.
                StreamWriter sw = new StreamWriter(logFilePath, true);

                sw.WriteLine(dateTime + sLevel + message);
                sw.Close();
            }
            catch
            {
            }
        }

        public void Log(string text)
        {
            Write(text, LogLevel.INFO);
        }

        public void Log(string text, LogLevel level)
        {
            Write(text, level);
        }

        public void LogAndPrompt(string text, LogLevel level)
        {
            Write(text, level);

            // WARNING prints in yellow, and ERROR and FATAL print in red. DEBUG and INFO print in
            // the console's current colour, with no reset.
            switch (level)
            {
                case LogLevel.WARNING:
                    SetHeadingColor();
                    Console.WriteLine(text);
                    Console.ResetColor();
                    break;
                case LogLevel.ERROR:
                case LogLevel.FATAL:
                    SetErrorColor();
                    Console.WriteLine(text);
                    Console.ResetColor();
                    break;
                default:
                    Console.WriteLine(text);
                    break;
            }
        }

        /// <summary>
        /// Writes to the console first and then to the file, always at INFO level.
        /// </summary>
        public void PrintLine(string text)
        {
            Console.WriteLine(text);
            Write(text, LogLevel.INFO);
        }

        /// <summary>
        /// Resets the colour only after both writes, so the file write happens while the colour is
        /// still yellow.
        /// </summary>
        public void WriteHeading(string text)
        {
            SetHeadingColor();
            Console.WriteLine(text);
            Write(text, LogLevel.INFO);
            Console.ResetColor();
        }

        private void SetHeadingColor()
        {
            Console.ForegroundColor = ConsoleColor.Yellow;
        }

        private void SetErrorColor()
        {
            Console.ForegroundColor = ConsoleColor.Red;
        }
    }
    internal enum LogLevel
    {
        DEBUG,
        INFO,
        WARNING,
        ERROR,
        FATAL
    }
}
