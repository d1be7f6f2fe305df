/*
 * The program's settings, read from the appSettings of AutoUpdater.exe.config; each can be set anew.
 */
using System.Configuration;

namespace AutoUpdater
{
    /// <summary>
    /// Each property reads its appSettings key once, when Settings is first used, and a missing key
    /// leaves it null. A later set replaces the value for the whole process, and the tests rely on
    /// that to point the updater at their own folders.
    /// </summary>
    internal class Settings
    {
        public static string ProgramDirectory { get; set; } = ConfigurationManager.AppSettings["ProgramDirectory"];
        public static string ProgramTemporaryDirectory { get; set; } = ConfigurationManager.AppSettings["ProgramTemporaryDirectory"];
        public static string ProgramBackupDirectory { get; set; } = ConfigurationManager.AppSettings["ProgramBackupDirectory"];
        /// <summary>
        /// Updater adds file names straight onto this value, so it must end with a slash.
        /// </summary>
        public static string UpdateUrl { get; set; } = ConfigurationManager.AppSettings["UpdateUrl"];
        public static string ApplicationMonitorId { get; set; } = ConfigurationManager.AppSettings["ApplicationMonitorId"];
        public static string ApplicationMonitorKey { get; set; } = ConfigurationManager.AppSettings["ApplicationMonitorKey"];
    }
}
