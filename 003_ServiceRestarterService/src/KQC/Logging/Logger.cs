/*
 * Keeps a single shared logger that appends timestamped lines to one file per day and removes old
 * files. Initialize must be called first. It sets the folder under the common application data
 * folder, the number of days to keep and console echoing, then creates the folder and deletes
 * stale files. Each Write appends under a lock, and the first line written to a new day's file
 * starts another cleanup.
 */
using System;
using System.IO;

namespace KQC.Logging
{
    /// <summary>
    /// Writes one log file per day into a folder under the common application data folder and
    /// deletes the files older than the days to keep.
    /// </summary>
    public sealed class Logger
    {
        private static readonly string sLogFilePrefix = "LogFile_";
        private static readonly Logger instance = new Logger();
        private readonly object writeLock = new object();
        private string logFileFolderPath;
        private int iDaysToKeep;
        private bool bWriteToConsole;

        public static Logger Instance
        {
            get
            {
                return instance;
            }
        }

        private Logger()
        {
        }

        /// <summary>
        /// Until this runs, the folder path is null. Write's file step then fails inside its catch,
        /// and console output, which is off by default, is the only thing that could appear.
        /// </summary>
        public void Initialize(string folder, int daysToKeep, bool writeToConsole)
        {
            logFileFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), folder);
            iDaysToKeep = daysToKeep;
            bWriteToConsole = writeToConsole;

            if (!Directory.Exists(logFileFolderPath))
            {
                Directory.CreateDirectory(logFileFolderPath);
            }

            DeleteOldFiles();
        }

        private void DeleteOldFiles()
        {
            foreach (string filePath in Directory.GetFiles(logFileFolderPath, sLogFilePrefix + "*.log"))
            {
                try
                {
                    // A file is removed when it was last written before now minus the days to
                    // keep. With 7 days, a file last written 8 days ago is deleted, while one from
                    // 6 days ago stays.
                    if (File.GetLastWriteTime(filePath) < DateTime.Now.Subtract(TimeSpan.FromDays(iDaysToKeep)))
                    {
                        File.Delete(filePath);
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Write the given message to the log file of the day
        /// </summary>
        private void Write(string text, LogLevel level)
        {
            DateTime date = DateTime.Now;
            string line = "[" + date.ToString("yyyy-MM-dd HH:mm:ss") + "] [" + level.ToString() + "] " + text;

            lock (writeLock)
            {
                try
                {
                    string logFilePath = Path.Combine(logFileFolderPath, sLogFilePrefix + date.ToString("yyyy-MM-dd") + ".log");
                    // This is checked before appending, because AppendAllText creates the file. A
                    // missing file means the day has changed, so cleanup runs about once per day.
                    bool isNewFile = !File.Exists(logFilePath);

                    File.AppendAllText(logFilePath, line + Environment.NewLine);

                    if (isNewFile)
                    {
                        DeleteOldFiles();
                    }
                }
                catch
                {
                }
            }

            if (bWriteToConsole)
            {
                Console.WriteLine(line);
            }
        }

        public void Log(string text)
        {
            Write(text, LogLevel.Info);
        }

        public void Log(string text, LogLevel level)
        {
            Write(text, level);
        }
    }

    public enum LogLevel
    {
        Info,
        Error
    }
}
