namespace BestHTTP.Forms
{
    /// <summary>
    /// Describes the form's preferred serialization type.
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// It's decided by the form implementation, its a suggestion.
        /// </summary>
        Automatic,

        /// <summary>
        /// Each field is urlencoded and added to the body. 
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// The body is encoded and written byte-by-byte. It's the more expensive in terms of processing and memory as UrlEncoded, but supports binary data because no additional encoding is used.
        /// </summary>
        Multipart,

        /// <summary>
        /// It's mostly the same as Multipart, just the file uploads are handled slightly differently.
        /// <remarks>It will be deprecated soon!</remarks>
        /// </summary>
        Unity
    }
}
