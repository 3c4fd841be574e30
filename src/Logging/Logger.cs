using System;
using System.IO;

namespace IXSALIA.Logging
{
    /// <summary>
    /// Appends time-stamped lines to a log file in the system temp folder.
    /// </summary>
    public static class Logger
    {
        private static readonly string LogFilePath = Path.Combine(Path.GetTempPath(), "DataExport.log");

        public static void AddToLog(string message)
        {
            try
            {
                File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
            }
            catch
            {
                // Called from catch blocks, so a log that cannot be written must not throw again.
            }
        }

        public static void AddExceptionToLog(Exception exception)
        {
            AddToLog(exception.ToString());
        }
    }
}
