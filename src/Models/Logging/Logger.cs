using System;
using System.IO;

namespace GarraTix.Models.Logging
{
    /// <summary>
    /// Writes log lines; File appends a time-stamped line to GarraTix/GarraTix.log in the user's
    /// local application data folder.
    /// </summary>
    public static class Logger
    {
        public enum LogTarget
        {
            File
        }

        public static void Log(LogTarget target, string message)
        {
            switch (target)
            {
                case LogTarget.File:
                    string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GarraTix");
                    Directory.CreateDirectory(folder);
                    File.AppendAllText(Path.Combine(folder, "GarraTix.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message + Environment.NewLine);
                    break;
            }
        }
    }
}
