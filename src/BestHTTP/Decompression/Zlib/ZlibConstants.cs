namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Window bits of 15 give a 2^15 = 32768-byte window, and the default uses that maximum. Error
    /// codes are negative, and -1 and -4 have no constant here. The default buffer of 16384 bytes
    /// is 16 times the 1024-byte minimum.
    /// </summary>
    public static class ZlibConstants
    {
        /// <summary>
        /// The maximum number of window bits for the Deflate algorithm.
        /// </summary>
        public const int WindowBitsMax = 15;

        /// <summary>
        /// The default number of window bits for the Deflate algorithm.
        /// </summary>
        public const int WindowBitsDefault = WindowBitsMax;

        /// <summary> Indicates everything is A-OK.</summary>
        public const int Z_OK = 0;

        /// <summary> Indicates that the last operation reached the end of the stream.</summary>
        public const int Z_STREAM_END = 1;

        /// <summary> The operation ended in need of a dictionary.</summary>
        public const int Z_NEED_DICT = 2;

        /// <summary> There was an error with the stream - not enough data, not open and readable, etc.</summary>
        public const int Z_STREAM_ERROR = -2;

        /// <summary> There was an error with the data - not enough data, bad data, etc.</summary>
        public const int Z_DATA_ERROR = -3;

        /// <summary> There was an error with the working buffer.</summary>
        public const int Z_BUF_ERROR = -5;

        /// <summary> The size of the working buffer used in the ZlibCodec class.  Defaults to 16k.</summary>
        public const int WorkingBufferSizeDefault = 16384;

        /// <summary> The minimum size of the working buffer used in the ZlibCodec class.  Currently it is 1024 bytes.</summary>
        public const int WorkingBufferSizeMin = 1024;
    }
}
