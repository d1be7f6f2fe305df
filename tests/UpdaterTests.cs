/*
 * Runs the Updater window end to end against a package built by UpdatePublisher. Each test gets a
 * program folder with old files and leftovers in Temp and Backup, and a separate update folder.
 * The constructor publishes new files into that update folder and points Settings at it. The tests
 * then compare the resulting file list and the status text.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AutoUpdater;
using Xunit;

namespace Tests
{
    public class UpdaterTests
    {
        private readonly string program = TestFolders.New();
        private readonly string update = TestFolders.New();

        public UpdaterTests()
        {
            Settings.ProgramDirectory = program;
            Settings.ProgramTemporaryDirectory = Path.Combine(program, "Temp");
            Settings.ProgramBackupDirectory = Path.Combine(program, "Backup");
            // A file URI with a trailing slash lets WebClient read UpdateInfo.txt and the package
            // straight from the update folder.
            Settings.UpdateUrl = new Uri(update).AbsoluteUri + "/";
            Settings.ApplicationMonitorId = "1";
            // The leftovers in Temp and Backup show whether each protected folder gets cleared.
            TestFolders.Write(program, "old.txt", "bin/old.dll", "Temp/stale.tmp", "Backup/previous.txt");
            string newFiles = TestFolders.New();
            TestFolders.Write(newFiles, "new.txt", "bin/new.dll");
            UpdatePublisher.Program.Main(new[] { newFiles, update, "Package.gz" });
        }

        // Runs the window as Program.Main does; closes it once it shows a hash mismatch, or after 30 seconds.
        private static string RunUpdater()
        {
            var updater = new Updater();
            int ticks = 0;
            // The WinForms timer ticks on the UI thread every 100 ms, so 300 ticks is about 30
            // seconds. A successful run closes the window itself; a hash failure leaves it open
            // for the timer to close.
            using (var timer = new Timer { Interval = 100, Enabled = true })
            {
                timer.Tick += (sender, e) =>
                {
                    if (updater.statusLabel.Text.Contains("match") || ++ticks > 300)
                    {
                        updater.Close();
                    }
                };
                Application.Run(updater);
            }
            // The label can still be read after Application.Run returns for the closed window.
            return updater.statusLabel.Text;
        }

        [Fact]
        public void UpdaterBacksUpAndInstallsThePublishedPackage()
        {
            Assert.Equal("The update is installed.", RunUpdater());
            // The old files now exist only under Backup, and both stale.tmp and previous.txt are
            // gone.
            Assert.Equal(new[] { "Backup/bin/old.dll", "Backup/old.txt", "bin/new.dll", "new.txt" }, TestFolders.List(program));
            Assert.True(Directory.Exists(Settings.ProgramTemporaryDirectory));
        }

        [Fact]
        public void UpdaterWithAWrongCompressedHashChangesNothingAndReportsIt()
        {
            string updateInfo = Path.Combine(update, "UpdateInfo.txt");
            string[] lines = File.ReadAllLines(updateInfo);
            // Any value other than the package's real hash makes the compressed check fail.
            lines[1] = Convert.ToBase64String(new byte[16]);
            File.WriteAllLines(updateInfo, lines);
            int before = LoggerTests.MonitorLog().Length;

            Assert.Equal("The compressed hash of the update does not match.", RunUpdater());
            // The backup and program files are untouched. The package stays in Temp, because Temp
            // is emptied before the download and again only on success.
            Assert.Equal(new[] { "Backup/previous.txt", "Temp/Package.gz", "bin/old.dll", "old.txt" }, TestFolders.List(program));
            Assert.Contains("The compressed hash", LoggerTests.MonitorLog().Skip(before).Single());
        }
    }
}
