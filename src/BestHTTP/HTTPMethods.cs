namespace BestHTTP
{
    /// <summary>
    /// Supported HTTP methods.
    /// </summary>
    public enum HTTPMethods : byte
    {
        /// <summary>
        /// Backed by byte, so every value must fit in 0 to 255.
        /// </summary>
        Get = 0,
        Head = 1,
        Post = 2,
        Put = 3,
        Delete = 4,
        Patch = 5
    }
}
