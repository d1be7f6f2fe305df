using System;
using System.IO;
using System.Linq;
using Xunit;

// The tests set the static Settings, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    internal static class TestFolders
    {
        public static string New()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        }

        // Writes each file under root, its own relative path as its content.
        public static void Write(string root, params string[] files)
        {
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(root, file)));
                File.WriteAllText(Path.Combine(root, file), file);
            }
        }

        public static string[] List(string root)
        {
            return Directory.GetFiles(root, "*", SearchOption.AllDirectories)
                .Select(file => file.Substring(root.Length + 1)).OrderBy(file => file, StringComparer.Ordinal).ToArray();
        }
    }
}
