/*
 * Stand-in for the update server: UpdatePublisher <programFolder> <updateFolder> <fileName> writes
 * every file under programFolder, keyed by relative path, serialized and GZip-compressed, into
 * updateFolder/fileName, and the file name, compressed and uncompressed hashes into
 * updateFolder/UpdateInfo.txt. The update folder is then the updater's UpdateUrl.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UpdatePublisher
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            string programFolder = Path.GetFullPath(args[0]);
            var files = new Dictionary<string, byte[]>();
            foreach (string file in Directory.GetFiles(programFolder, "*", SearchOption.AllDirectories))
            {
                files.Add(file.Substring(programFolder.Length + 1), File.ReadAllBytes(file));
            }
            byte[] uncompressed = Utility.Utility.Serialize(files);
            var compressed = new MemoryStream();
            using (var gzip = new GZipStream(compressed, CompressionMode.Compress))
            {
                gzip.Write(uncompressed, 0, uncompressed.Length);
            }

            Directory.CreateDirectory(args[1]);
            File.WriteAllBytes(Path.Combine(args[1], args[2]), compressed.ToArray());
            File.WriteAllLines(Path.Combine(args[1], "UpdateInfo.txt"), new[] { args[2], Hash(compressed.ToArray()), Hash(uncompressed) });
        }

        private static string Hash(byte[] content)
        {
            return Convert.ToBase64String(Utility.Utility.HashValue(content, Utility.Utility.HashEnum.HashOnly));
        }
    }
}
