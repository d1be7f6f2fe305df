/*
 * Checks Logger.Log through the line the monitor Service appends to ApplicationMonitor.log beside
 * its assembly. Each test counts the lines before it acts, so older lines in the shared file do
 * not matter. The monitor id in Settings decides whether a line is written.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ApplicationMonitorLibrary;
using AutoUpdater;
using Xunit;

namespace Tests
{
    public class LoggerTests
    {
        public static string[] MonitorLog()
        {
            string log = Path.Combine(Path.GetDirectoryName(typeof(Service).Assembly.Location), "ApplicationMonitor.log");
            // Without a log file yet there are no lines, so the counts start at zero.
            return File.Exists(log) ? File.ReadAllLines(log) : new string[0];
        }

        [Fact]
        public void LogRecordsTheMessageAndTheCallingMethod()
        {
            Settings.ApplicationMonitorId = "7";
            int before = MonitorLog().Length;
            try
            {
                throw new InvalidOperationException("The job broke.");
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MethodBase.GetCurrentMethod());
            }
            // Single requires that exactly one line was added by this log call.
            string line = MonitorLog().Skip(before).Single();
            Assert.Contains("The job broke.", line);
            Assert.Contains(nameof(LogRecordsTheMessageAndTheCallingMethod), line);
        }

        [Fact]
        public void LogWithAMonitorIdThatDoesNotParseNeitherThrowsNorRecords()
        {
            // An id that is not a number must neither throw nor write a line.
            Settings.ApplicationMonitorId = "seven";
            int before = MonitorLog().Length;
            Logger.Log(new InvalidOperationException("The job broke."), MethodBase.GetCurrentMethod());
            Assert.Equal(before, MonitorLog().Length);
        }
    }
}
