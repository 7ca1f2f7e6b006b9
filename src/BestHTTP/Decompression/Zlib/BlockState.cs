namespace BestHTTP.Decompression.Zlib
{
    /// <summary>
    /// Describes the result of a compression operation.
    /// </summary>
    internal enum BlockState
    {
        /// <summary>
        /// NeedMore is 0, so a default value reads as NeedMore.
        /// </summary>
        NeedMore,

        BlockDone,

        FinishStarted,

        FinishDone
    }
}
