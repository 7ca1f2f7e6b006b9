using System;

namespace BestHTTP
{
    /// <summary>
    /// OnBeforeRedirectionFunction can be used to filter redirections. Return true to let the plugin redirect to the given uri or false to stop the redirection. The response objects holds more informations for the decision.
    /// </summary>
    /// <param name="originalRequest">The original request</param>
    /// <param name="response">The response</param>
    /// <param name="redirectUri">The new uri</param>
    /// <returns>You should return true if you agree to redirect to the new address, otherwise return false.</returns>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}
