// Stands in for BestHTTP's WebSocket: a text WebSocket client over System.Net.WebSockets.ClientWebSocket.
// Callbacks resume on the caller's synchronization context, when it has one.
using System;
using System.Net.WebSockets;
using System.Text;
using System.Threading;

namespace BestHTTP.WebSocket
{
    public class WebSocket
    {
        readonly Uri uri;
        readonly ClientWebSocket socket = new ClientWebSocket();

        public Action<WebSocket, string> OnMessage;

        public WebSocket(Uri uri)
        {
            this.uri = uri;
        }

        public bool IsOpen
        {
            get { return socket.State == WebSocketState.Open; }
        }

        /// <summary>
        /// Connects, then reads text messages until the socket closes.
        /// </summary>
        public async void Open()
        {
            try
            {
                await socket.ConnectAsync(uri, CancellationToken.None);
                var buffer = new byte[8192];
                var text = new StringBuilder();
                while (IsOpen)
                {
                    WebSocketReceiveResult result = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
                    if (result.MessageType == WebSocketMessageType.Close)
                        break;
                    // Binary frames are also decoded as UTF-8 and passed to OnMessage, while
                    // BestHTTP hands binary frames to OnBinary.
                    text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                    if (result.EndOfMessage)
                    {
                        OnMessage?.Invoke(this, text.ToString());
                        text.Clear();
                    }
                }
            }
            catch (Exception e)
            {
                // Errors only reach the Unity log here, while BestHTTP reports them through the
                // socket's OnError callback.
                UnityEngine.Debug.LogError("WebSocket " + uri + ": " + e.Message);
            }
        }

        public void Send(string message)
        {
            socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None);
        }

        public void Close()
        {
            Close(1000, string.Empty);
        }

        public void Close(UInt16 code, string message)
        {
            if (IsOpen)
                socket.CloseOutputAsync((WebSocketCloseStatus)code, message, CancellationToken.None);
        }
    }
}
