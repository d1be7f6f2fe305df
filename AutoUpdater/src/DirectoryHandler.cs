/*
 * Empties a directory tree in one of two ways: removing every file and subdirectory under a root,
 * or removing only those whose paths fall outside the program's temporary and backup directories.
 * Both public clearing methods first list all nested directories, then delete the files in each
 * directory, then delete the nested directories recursively, so the root is emptied but kept.
 * Protection is a case-insensitive prefix test on normalized full paths.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace AutoUpdater
{
    internal class DirectoryHandler
    {
        private static void ClearDirectory(string directory)
        {
            foreach (string file in Directory.GetFiles(directory))
            {
                File.Delete(file);
            }
        }

        public static void ClearProtectedDirectories(string directory)
        {
            // The list is taken before anything is deleted, and it holds every level of nesting,
            // not just direct children.
            List<string> directories = GetNestedDirectories(directory);
            ClearDirectory(directory);
            foreach (string protectedDirectory in directories)
            {
                ClearDirectory(protectedDirectory);
            }

            // Exists is checked because a recursive delete of a parent already removes its
            // children, which can appear later in the list.
            foreach (string protectedDirectory in directories)
            {
                if (Directory.Exists(protectedDirectory))
                {
                    Directory.Delete(protectedDirectory, true);
                }
            }
        }

        public static void ClearNonProtectedDirectories(string directory)
        {
            List<string> directories = GetNestedDirectories(directory);

            if (!IsProtectedDirectory(directory))
            {
                ClearDirectory(directory);
            }

            foreach (string nestedDirectory in directories)
            {
                if (!IsProtectedDirectory(nestedDirectory))
                {
                    ClearDirectory(nestedDirectory);
                }
            }

            // A directory that holds a protected directory is emptied above but not deleted.
            List<string> protectedDirectories = directories.FindAll(IsProtectedDirectory);
            foreach (string nestedDirectory in directories)
            {
                if (!protectedDirectories.Contains(nestedDirectory) && Directory.Exists(nestedDirectory) &&
                    !protectedDirectories.Exists(protectedDirectory => protectedDirectory.StartsWith(nestedDirectory + Path.DirectorySeparatorChar)))
                {
                    Directory.Delete(nestedDirectory, true);
                }
            }
        }

        private static List<string> GetNestedDirectories(string directory)
        {
            return new List<string>(Directory.GetDirectories(directory, "*", SearchOption.AllDirectories));
        }

        public static bool IsProtectedDirectory(string directory)
        {
            directory = NormalizeDirectoryName(directory) + Path.DirectorySeparatorChar;
            // Example: with a temporary directory of C:\App\Temp, the path c:\app\temp\x\
            // normalizes to C:\APP\TEMP\X\, which starts with C:\APP\TEMP\ and so counts as
            // protected; C:\APP\TEMPX\ does not.
            if (directory.StartsWith(NormalizeDirectoryName(Settings.ProgramTemporaryDirectory) + Path.DirectorySeparatorChar) ||
                directory.StartsWith(NormalizeDirectoryName(Settings.ProgramBackupDirectory) + Path.DirectorySeparatorChar))
            {
                return true;
            }
            return false;
        }

        public static string NormalizeDirectoryName(string value)
        {
            // Uppercasing makes the prefix comparison ignore case, and stripping trailing
            // backslashes makes C:\APP\ and C:\APP compare alike.
            value = value.ToUpper();
            while (value.EndsWith(@"\"))
            {
                value = value.Substring(0, value.Length - 1);
            }
            return Path.GetFullPath(value);
        }
    }
}
