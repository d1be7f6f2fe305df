/*
 * Stores details of one update package as static string and integer properties, so every caller in
 * the process reads and writes the same single copy, and the setters assign values without
 * checking them.
 */
namespace AutoUpdater
{
    internal class UpdateInfo
    {
        private static string _uncompressedHash;
        private static string _compressedHash;
        private static string _fileName;

        public static string UncompressedHash
        {
            get { return _uncompressedHash; }
            set { _uncompressedHash = value; }
        }

        public static string CompressedHash
        {
            get { return _compressedHash; }
            set { _compressedHash = value; }
        }

        public static string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public static int DownloadProgress { get; set; }
    }
}
