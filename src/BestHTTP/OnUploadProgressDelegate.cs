namespace BestHTTP
{
    /// <summary>
    /// It's called repeatedly while the plugin is sending data to the remote server to periodically inform about the state of the upload.
    /// </summary>
    /// <param name="originalRequest">The coresponding request</param>
    /// <param name="uploaded">How many bytes already uploaded</param>
    /// <param name="uploadLength">The length of the sending content</param>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
