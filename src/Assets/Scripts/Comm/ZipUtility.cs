using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// Zip packing of design files with SharpZipLib.
    /// </summary>
    public static class ZipUtility
    {
        /// <summary>
        /// Packs files at the archive's root and folders under their own name. Paths that do not
        /// exist are skipped, so a design without an .fbx is packed without one.
        /// </summary>
        public static void Zip(string[] fileOrDirectoryArray, string outputPathName, string password = null, string comment = null)
        {
            using (ZipOutputStream zipStream = new ZipOutputStream(File.Create(outputPathName)))
            {
                zipStream.Password = password;
                if (comment != null)
                {
                    zipStream.SetComment(comment);
                }
                foreach (string fileOrDirectory in fileOrDirectoryArray)
                {
                    string name = Path.GetFileName(fileOrDirectory.TrimEnd('/', '\\'));
                    if (Directory.Exists(fileOrDirectory))
                    {
                        AddDirectory(zipStream, fileOrDirectory, name + "/");
                    }
                    else if (File.Exists(fileOrDirectory))
                    {
                        AddFile(zipStream, fileOrDirectory, name);
                    }
                }
            }
        }

        private static void AddDirectory(ZipOutputStream zipStream, string directory, string entryName)
        {
            zipStream.PutNextEntry(new ZipEntry(entryName));
            foreach (string file in Directory.GetFiles(directory))
            {
                AddFile(zipStream, file, entryName + Path.GetFileName(file));
            }
            foreach (string subDirectory in Directory.GetDirectories(directory))
            {
                AddDirectory(zipStream, subDirectory, entryName + Path.GetFileName(subDirectory) + "/");
            }
        }

        private static void AddFile(ZipOutputStream zipStream, string file, string entryName)
        {
            zipStream.PutNextEntry(new ZipEntry(entryName) { DateTime = File.GetLastWriteTime(file) });
            using (FileStream fileStream = File.OpenRead(file))
            {
                fileStream.CopyTo(zipStream);
            }
        }

        /// <summary>
        /// Extracts every entry into outFolder, keeping the folders and replacing existing files.
        /// </summary>
        public static void UnzipFile(string path, string outFolder)
        {
            new FastZip().ExtractZip(path, outFolder, null);
        }
    }
}
