namespace BestHTTP.Decompression.Zlib
{
    /// <summary>See the ZLIB.NET Documentation for the original description of these values.</summary>
    public enum FlushType
    {
        /// <summary>
        /// Only None is pinned; Partial to Finish become 1 to 4.
        /// </summary>
        None = 0,
        Partial,
        Sync,
        Full,
        Finish
    }
}
