namespace BestHTTP
{
    /// <summary>
    /// OnRequestFinishedFunction is called when the plugin successfully finished to process the request. In this state the request is processed with no error and we have a response from the server.
    /// </summary>
    /// <param name="originalRequest">
    /// It's the corresponding request. After this callback is called the plugin not process it further. 
    /// If this function was its last callback, the plugin already removed all of it's reference. (so you don't have to call request.Dispose() manually)
    /// </param>
    /// <param name="response">Response from the server. It will be null when there are any errors. You will find the received headers, data etc in this parameter.</param>
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
