namespace BestHTTP
{
    /// <summary>
    /// It's called repeatedly while the plugin is receiving data from the remote server to periodically inform about the state of the download
    /// </summary>
    /// <param name="originalRequest">The corresponding request</param>
    /// <param name="downloaded">How many bytes already downloaded</param>
    /// <param name="downloadLength">The length of the content</param>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
}
