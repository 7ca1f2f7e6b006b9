/*
 * Packs message buffers with GZip and unpacks them again, each call working on a whole array in
 * memory and returning a new one.
 */
namespace Zentanex.Unity.Communication.Client
{
    using System.IO;
    using System.IO.Compression;

    //
    // 摘要:
    //     GZip packing of message buffers.
    public static class ByteArrayExtensions
    {
        public static byte[] Zip(this byte[] data)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    zip.Write(data, 0, data.Length);
                }

                // Read only after the GZipStream is disposed, which writes its last block and the
                // GZip trailer; reading inside that using would give an incomplete stream.
                return output.ToArray();
            }
        }

        public static byte[] Unzip(this byte[] data)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream output = new MemoryStream())
            {
                zip.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
