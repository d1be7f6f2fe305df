/*
 * The main window. When shown, it reads the published update info, downloads the package into the
 * temporary directory with a progress bar, checks its compressed and uncompressed hashes, backs up
 * the program, replaces the program's files with the package's and empties the temporary directory.
 * A failure is reported through Logger and shown in the status label, and the window stays open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

namespace AutoUpdater
{
    /// <summary>
    /// Window that runs the update in two steps. Updater_Shown fetches UpdateInfo.txt, clears the
    /// temporary directory and starts the download. Client_DownloadFileCompleted then checks the
    /// package, backs up the program and installs the new files. Both steps run on the UI thread,
    /// and WebClient raises its completion event there too. Any failure leaves the window open with
    /// the error message in statusLabel.
    /// </summary>
    internal class Updater : Form
    {
        private readonly ProgressBar progressBar = new ProgressBar { Dock = DockStyle.Top };
        /// <summary>
        /// Internal so the tests can read the result of a run.
        /// </summary>
        internal readonly Label statusLabel = new Label { Dock = DockStyle.Fill };
        /// <summary>
        /// Set in Updater_Shown and read back by the completion handler, so the handler opens the
        /// file the download wrote.
        /// </summary>
        private string packagePath;

        public Updater()
        {
            Text = "AutoUpdater";
            // WinForms docks the last-added control first, so the progress bar takes the top and
            // the label fills the rest.
            Controls.Add(statusLabel);
            Controls.Add(progressBar);
            Shown += Updater_Shown;
        }

        private void Updater_Shown(object sender, EventArgs e)
        {
            try
            {
                var client = new WebClient();
                // UpdateInfo.txt must hold three non-empty lines: the file name, then the
                // compressed hash, then the uncompressed hash. Blank entries are dropped, so CRLF
                // line ends cause no trouble. With fewer lines the indexing throws, and the catch
                // below reports it.
                string[] lines = client.DownloadString(Settings.UpdateUrl + "UpdateInfo.txt").Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                UpdateInfo.FileName = lines[0];
                UpdateInfo.CompressedHash = lines[1];
                UpdateInfo.UncompressedHash = lines[2];

                Directory.CreateDirectory(Settings.ProgramTemporaryDirectory);
                // CreateDirectory does nothing if the folder exists, and clearing it removes any
                // package left over from an earlier failed run.
                DirectoryHandler.ClearProtectedDirectories(Settings.ProgramTemporaryDirectory);

                statusLabel.Text = "Downloading " + UpdateInfo.FileName;
                packagePath = Path.Combine(Settings.ProgramTemporaryDirectory, UpdateInfo.FileName);
                // The handlers are attached before DownloadFileAsync, which returns at once. The
                // rest of the update happens in Client_DownloadFileCompleted.
                client.DownloadProgressChanged += Client_DownloadProgressChanged;
                client.DownloadFileCompleted += Client_DownloadFileCompleted;
                client.DownloadFileAsync(new Uri(Settings.UpdateUrl + UpdateInfo.FileName), packagePath);
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MethodBase.GetCurrentMethod());
                statusLabel.Text = ex.Message;
            }
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            // ProgressPercentage runs from 0 to 100, the default range of a ProgressBar.
            UpdateInfo.DownloadProgress = e.ProgressPercentage;
            progressBar.Value = UpdateInfo.DownloadProgress;
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            try
            {
                if (e.Error != null)
                {
                    // A failed download is thrown again, so it takes the same logging and status
                    // path as every later step.
                    throw e.Error;
                }
                byte[] compressed = File.ReadAllBytes(packagePath);
                // The compressed hash is checked before decompressing, so a damaged download is
                // never decompressed or installed.
                CheckHash(compressed, UpdateInfo.CompressedHash, "compressed");
                var stream = new MemoryStream();
                using (var gzip = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
                {
                    gzip.CopyTo(stream);
                }
                byte[] uncompressed = stream.ToArray();
                CheckHash(uncompressed, UpdateInfo.UncompressedHash, "uncompressed");
                // The package maps each relative path to that file's bytes, in the form
                // UpdatePublisher writes.
                var files = (Dictionary<string, byte[]>)Utility.Utility.Deserialize(uncompressed);

                Directory.CreateDirectory(Settings.ProgramBackupDirectory);
                // The backup is emptied first, so afterwards it holds only the version being
                // replaced.
                DirectoryHandler.ClearProtectedDirectories(Settings.ProgramBackupDirectory);
                foreach (string file in Directory.GetFiles(Settings.ProgramDirectory, "*", SearchOption.AllDirectories))
                {
                    if (!DirectoryHandler.IsProtectedDirectory(Path.GetDirectoryName(file)))
                    {
                        // The substring drops the program directory and one separator, e.g.
                        // C:\P\bin\a.dll becomes bin\a.dll.
                        WriteFile(Settings.ProgramBackupDirectory, file.Substring(Settings.ProgramDirectory.Length + 1), File.ReadAllBytes(file));
                    }
                }

                // The old files are removed only once all of them are in the backup, so files
                // missing from the package do not stay behind.
                DirectoryHandler.ClearNonProtectedDirectories(Settings.ProgramDirectory);
                foreach (KeyValuePair<string, byte[]> file in files)
                {
                    WriteFile(Settings.ProgramDirectory, file.Key, file.Value);
                }
                // The downloaded package is deleted but the temporary directory itself is kept.
                DirectoryHandler.ClearProtectedDirectories(Settings.ProgramTemporaryDirectory);

                statusLabel.Text = "The update is installed.";
                Close();
            }
            catch (Exception ex)
            {
                Logger.Log(ex, MethodBase.GetCurrentMethod());
                statusLabel.Text = ex.Message;
            }
        }

        private static void CheckHash(byte[] content, string expectedHash, string name)
        {
            // UpdatePublisher builds the expected value with the same HashValue call and Base64
            // encoding, so equal content gives equal strings.
            if (Convert.ToBase64String(Utility.Utility.HashValue(content, Utility.Utility.HashEnum.HashOnly)) != expectedHash)
            {
                // The message names which hash failed, and the test helper waits for the word
                // "match" in it.
                throw new InvalidDataException("The " + name + " hash of the update does not match.");
            }
        }

        private static void WriteFile(string directory, string relativePath, byte[] content)
        {
            string path = Path.Combine(directory, relativePath);
            // Relative paths can contain subfolders, so the parent folder is created before
            // writing.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, content);
        }
    }
}
