/*
 * Checks the DirectoryHandler clearing methods on real folders under the system temp path.
 * ClearNonProtectedDirectories is tested with the temporary and backup directories set through the
 * static Settings, which it consults to decide what to keep. Expected files are compared as sorted
 * relative paths.
 */
using System.IO;
using System.Linq;
using AutoUpdater;
using Xunit;

namespace Tests
{
    public class DirectoryHandlerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own fresh folder.
        /// </summary>
        private readonly string root = TestFolders.New();

        [Fact]
        public void ClearProtectedDirectoriesEmptiesANestedTreeAndKeepsItsRoot()
        {
            TestFolders.Write(root, "a.txt", "b/c.txt", "b/d/e/f.txt");
            DirectoryHandler.ClearProtectedDirectories(root);
            // The root's entries are gone, and the call to GetFileSystemEntries only succeeds
            // because the root itself still exists.
            Assert.Empty(Directory.GetFileSystemEntries(root));
        }

        [Fact]
        public void ClearNonProtectedDirectoriesKeepsTheTemporaryAndBackupDirectories()
        {
            Settings.ProgramTemporaryDirectory = Path.Combine(root, "Temp");
            Settings.ProgramBackupDirectory = Path.Combine(root, "Backup");
            TestFolders.Write(root, "a.txt", "b/c.txt", "b/d/e.txt", "Temp/f.txt", "Backup/g/h.txt");
            DirectoryHandler.ClearNonProtectedDirectories(root);
            Assert.Equal(new[] { "Backup/g/h.txt", "Temp/f.txt" }, TestFolders.List(root));
            // Checks the folders as well as the files: b is removed entirely, not just emptied.
            Assert.Equal(new[] { Path.Combine(root, "Backup"), Path.Combine(root, "Temp") }, Directory.GetDirectories(root).OrderBy(d => d));
        }

        [Fact]
        public void ClearNonProtectedDirectoriesKeepsATemporaryDirectoryNestedInAnUnprotectedOne()
        {
            Settings.ProgramTemporaryDirectory = Path.Combine(root, "b", "d", "Temp");
            Settings.ProgramBackupDirectory = Path.Combine(root, "Backup");
            TestFolders.Write(root, "a.txt", "b/c.txt", "b/d/e.txt", "b/d/Temp/f.txt", "b/x/g.txt");
            DirectoryHandler.ClearNonProtectedDirectories(root);
            // Only b/d/Temp/f.txt survives, so files beside a protected folder and in sibling
            // folders such as b/x are removed.
            Assert.Equal(new[] { "b/d/Temp/f.txt" }, TestFolders.List(root));
        }
    }
}
