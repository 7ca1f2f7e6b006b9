/*
 * Direction of a stream operation: Compress is 0, Decompress is 1.
 */
namespace BestHTTP.Decompression.Zlib
{
    public enum CompressionMode
    {
        Compress = 0,
        Decompress = 1,
    }
}
