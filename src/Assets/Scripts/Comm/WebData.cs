using System;
using System.Collections.Generic;
using BestHTTP.WebSocket;

namespace Assets.Scripts.Comm
{
    /// <summary>
    /// State of the WebSocket test panel: the address, the text to send, the log text and the
    /// messages received, queued for the main thread.
    /// </summary>
    public class WebData
    {
        public string Address = "ws://localhost:8080/";
        public string MsgToSend = "Hello World!";
        public string Text = string.Empty;
        public WebSocket WebSocket;
        public Queue<WebMessage> MsgQueue = new Queue<WebMessage>();

        public void OpenWebSocket()
        {
            WebSocket = new WebSocket(new Uri(Address));
            WebSocket.OnMessage += (ws, message) =>
            {
                lock (MsgQueue)
                {
                    MsgQueue.Enqueue(new WebMessage { message = message });
                }
            };
            WebSocket.Open();
        }
    }

    [Serializable]
    public class WebMessage
    {
        public string message;
    }
}
