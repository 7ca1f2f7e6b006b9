namespace Zentanex.Unity.Communication.Client
{
    using Contracts;
    using System;
    using System.Collections;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;

    //
    // 摘要:
    //     This is SocketClient.
    public class SocketClient : IDisposable
    {
        //
        // 摘要:
        //     This is clientSocket.
        private Socket clientSocket;

        //
        // 摘要:
        //     This is packageManager.
        private PackageManagerBase packageManager;

        //
        // 摘要:
        //     This is connectedCallback.
        private Action connectedCallback;

        //
        // 摘要:
        //     This is sendArgs.
        private SocketAsyncEventArgs sendArgs = new SocketAsyncEventArgs();

        //
        // 摘要:
        //     This is receiveArgs.
        private SocketAsyncEventArgs receiveArgs = new SocketAsyncEventArgs();

        //
        // 摘要:
        //     This is connectArgs.
        private SocketAsyncEventArgs connectArgs = new SocketAsyncEventArgs();

        //
        // 摘要:
        //     This is receiveBuffer.
        private byte[] receiveBuffer = new byte[1024];

        //
        // 摘要:
        //     This is waiteForConnectionSignal.
        private ManualResetEvent waiteForConnectionSignal = new ManualResetEvent(initialState: false);

        //
        // 摘要:
        //     This is messageQueue.
        private Queue messageQueue = new Queue();

        //
        // 摘要:
        //     Creates an instance of SocketClient.
        internal SocketClient()
        {
            packageManager = new ZentanexPackageManager();
            Init();
        }

        //
        // 摘要:
        //     Creates an instance of SocketClient.
        //
        // 参数:
        //   packageManagerType:
        //     PackageManager Type.
        internal SocketClient(Type packageManagerType)
        {
            // The type must derive from PackageManagerBase, or the cast throws. It also needs a
            // constructor CreateInstance can call without arguments.
            packageManager = (PackageManagerBase)Activator.CreateInstance(packageManagerType);
            Init();
        }

        //
        // 摘要:
        //     Triggered when the connection state changes.
        public event EventHandler ConnectionStateChanged;

        //
        // 摘要:
        //     Triggered when a new message has came.
        public event EventHandler<NewSocketMessageEventArgs> NewMessage;

        //
        // 摘要:
        //     Triggered when a socket error occured.
        public event EventHandler<SocketErrorEventArgs> SocketErrorOccured;

        //
        // 摘要:
        //     Gets the connected value.
        public bool Connected
        {
            get
            {
                // Connected is false when there is no socket.
                if (clientSocket == null)
                {
                    return false;
                }

                return clientSocket.Connected;
            }
        }

        //
        // 摘要:
        //     Gets Messages.
        public Queue Message
        {
            get
            {
                // This returns the live queue, not a copy, so dequeuing here takes messages away
                // from NewMessage.
                return messageQueue;
            }
        }

        //
        // 摘要:
        //     初始化
        private void Init()
        {
            clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            sendArgs.Completed += sendArg_Completed;
            // Queued messages are delivered only when CommunicationManager raises SceneUpdate.
            CommunicationManager.SceneUpdate += CommunicationManager_SceneUpdate;
        }

        //
        // 摘要:
        //     异步连接Socket服务器
        //
        // 参数:
        //   ip:
        //     Server IPAddress.
        //
        //   port:
        //     Server port.
        public void Connect(IPAddress ip, int port)
        {
            connectArgs.Completed += connectArgs_Completed;
            connectArgs.RemoteEndPoint = new IPEndPoint(ip, port);
            // ConnectAsync returns false when it completed at once; Completed is not raised then.
            if (!clientSocket.ConnectAsync(connectArgs))
            {
                connectArgs_Completed(clientSocket, connectArgs);
            }
        }

        //
        // 摘要:
        //     断开连接
        public void Disconnect()
        {
            clientSocket.Close();
        }

        private void connectArgs_Completed(object sender, SocketAsyncEventArgs e)
        {
            // ConnectionStateChanged is raised only on success. A failed connect goes to
            // SocketErrorOccured instead, and then the socket is closed.
            if (e.SocketError == SocketError.Success)
            {
                if (this.ConnectionStateChanged != null)
                {
                    this.ConnectionStateChanged(this, new EventArgs());
                }

                StartListen();
            }
            else
            {
                RaiseSocketError(e.SocketError);
                // After Close, Connected reports false.
                Disconnect();
            }
        }

        //
        // 摘要:
        //     处理队列中的所有信息
        private void CommunicationManager_SceneUpdate(object sender, EventArgs e)
        {
            // Messages are handed out from SceneUpdate rather than from the socket completion
            // callback. While NewMessage has no listener they stay queued and nothing is dropped.
            while (messageQueue.Count != 0 && this.NewMessage != null)
            {
                object message = messageQueue.Dequeue();
                NewSocketMessageEventArgs newSocketMessageEventArgs = new NewSocketMessageEventArgs();
                newSocketMessageEventArgs.Message = message;
                this.NewMessage(this, newSocketMessageEventArgs);
            }
        }

        //
        // 摘要:
        //     Start the listen task.
        private void StartListen()
        {
            // This handler enqueues every complete message, and SceneUpdate hands them to
            // listeners later.
            EventHandler<SocketAsyncEventArgs> received = null;
            received = delegate (object sender, SocketAsyncEventArgs e)
            {
                if (e.SocketError == SocketError.Success)
                {
                    // Each read may hold part of a message or several of them, so only the
                    // BytesTransferred bytes go to the package manager. A 300-byte read passes a
                    // count of 300, and the rest of the 1024-byte buffer is left over from earlier
                    // reads.
                    object[] array = packageManager.AddToQueue(e.Buffer, 0, e.BytesTransferred);
                    foreach (var messageObject in array)
                    {
                        messageQueue.Enqueue(messageObject);
                    }

                    // A read of 0 bytes means the server closed the connection.
                    if (clientSocket.Connected && e.BytesTransferred > 0)
                    {
                        // The same receiveArgs is re-armed, so only one receive is outstanding at
                        // a time and listening goes on until the socket closes. A receive that
                        // completes at once returns false and raises no Completed.
                        if (!clientSocket.ReceiveAsync(receiveArgs))
                        {
                            received(sender, receiveArgs);
                        }
                    }
                }
                else
                {
                    RaiseSocketError(e.SocketError);
                    Disconnect();
                }
            };
            receiveArgs.Completed += received;

            // Each read fills at most the 1024-byte receiveBuffer.
            receiveArgs.SetBuffer(receiveBuffer, 0, receiveBuffer.Length);
            if (!clientSocket.ReceiveAsync(receiveArgs))
            {
                received(clientSocket, receiveArgs);
            }
        }

        //
        // 摘要:
        //     Sends a message to the connected server.
        //
        // 参数:
        //   message:
        //     Message.
        public void SendMessage(IMessage message)
        {
            SendMessage(message.ToArray());
        }

        //
        // 摘要:
        //     Sends a buffer to the connected server.
        //
        // 参数:
        //   buffer:
        //     Buffer.
        public void SendMessage(byte[] buffer)
        {
            // Each send gets its own args: a send made before the last one completed would find
            // that one's args still in use.
            sendArgs = new SocketAsyncEventArgs();
            sendArgs.Completed += sendArg_Completed;
            sendArgs.SetBuffer(buffer, 0, buffer.Length);
            // When the socket is not connected, nothing is sent and no error is raised.
            if (clientSocket.Connected)
            {
                clientSocket.SendAsync(sendArgs);
            }
        }

        private void sendArg_Completed(object sender, SocketAsyncEventArgs e)
        {
            if (e.SocketError != SocketError.Success)
            {
                RaiseSocketError(e.SocketError);
                // Any failed send closes the whole connection, not just the one message.
                Disconnect();
            }
        }

        //
        // 摘要:
        //     Raises the SocketErrorOccured event.
        //
        // 参数:
        //   error:
        //     Socket Error.
        private void RaiseSocketError(SocketError error)
        {
            if (this.SocketErrorOccured != null)
            {
                SocketErrorEventArgs socketErrorEventArgs = new SocketErrorEventArgs();
                socketErrorEventArgs.SocketError = error;
                this.SocketErrorOccured(this, socketErrorEventArgs);
            }
        }

        public void Dispose()
        {
            // The socket is closed first, and the event args and queue are released after it.
            // SceneUpdate no longer reaches this client, whose queue is gone.
            CommunicationManager.SceneUpdate -= CommunicationManager_SceneUpdate;
            Disconnect();
            connectArgs.Dispose();
            sendArgs.Dispose();
            receiveArgs.Dispose();
            receiveBuffer = null;
            messageQueue.Clear();
            messageQueue = null;
            GC.Collect();
        }
    }
}
