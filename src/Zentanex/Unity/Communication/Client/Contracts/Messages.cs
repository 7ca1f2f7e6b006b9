using System;
using System.Net.Sockets;

namespace Zentanex.Unity.Communication.Client.Contracts
{
    /// <summary>
    /// A message SocketClient can send: ToArray gives the bytes that go on the wire.
    /// </summary>
    public interface IMessage
    {
        byte[] ToArray();
    }

    /// <summary>
    /// A reply type HttpResponse.GetData can build: FillData reads the response body into it.
    /// </summary>
    public interface IResponseMessage
    {
        void FillData(byte[] data);
    }

    /// <summary>
    /// What HttpClient hands to the caller's callback: the body as text or as an XML document.
    /// </summary>
    public enum HttpResponseTypes
    {
        String,
        Xml
    }

    public enum WebRequestMethods
    {
        Get,
        Post
    }

    public class SocketErrorEventArgs : EventArgs
    {
        public SocketError SocketError { get; set; }
    }

    /// <summary>
    /// Message is whatever the socket's package manager built from the received bytes.
    /// </summary>
    public class NewSocketMessageEventArgs : EventArgs
    {
        public object Message { get; set; }
    }
}
