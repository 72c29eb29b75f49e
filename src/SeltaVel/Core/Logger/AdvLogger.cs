using System;
using System.IO;

namespace SeltaVel.Core.Logger
{
    public enum LogOptions
    {
        None = 0,
        /// <summary>
        /// Sends the line to the log file instead of the console.
        /// </summary>
        File = 1,
    }

    /// <summary>
    /// Writes log lines to the console, or to SeltaVel.log beside the program when asked.
    /// </summary>
    public static class AdvLogger
    {
        private static readonly object _fileLock = new object();

        private static string LogFilePath => Path.Combine(AppContext.BaseDirectory, "SeltaVel.log");

        public static void LogInfo(string text)
        {
            Console.WriteLine("[Info] " + text);
        }

        public static void LogError(string text)
        {
            Console.Error.WriteLine("[Error] " + text);
        }

        public static void LogEvent(string text)
        {
            LogEvent(text, LogOptions.None);
        }

        public static void LogEvent(string text, LogOptions options)
        {
            var line = "[Event] " + text;
            if (options == LogOptions.File)
            {
                lock (_fileLock)
                {
                    File.AppendAllText(LogFilePath, $"{DateTime.UtcNow:O} {line}{Environment.NewLine}");
                }
            }
            else
            {
                Console.WriteLine(line);
            }
        }

        public static void LogException(string text, Exception exception)
        {
            Console.Error.WriteLine("[Exception] " + text + ": " + exception);
        }
    }
}
