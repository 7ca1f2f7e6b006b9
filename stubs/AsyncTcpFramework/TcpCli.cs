// Stands in for AsyncTcpFramework's TcpCli (missing from src/AsyncTcpFramework): a real TCP client
// that splits the received text into datagrams with its resolver; its events are raised on socket
// threads, as in the framework.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace AsyncTcpFramework
{
    public class TcpCli
    {
        readonly Coder coder;
        readonly Session session = new Session();
        TcpClient client;
        bool closing;

        /// <summary>
        /// The folder argument is taken for the framework's signature; nothing is stored there.
        /// </summary>
        public TcpCli(Coder coder, string folder)
        {
            this.coder = coder;
        }

        public DatagramResolver Resovlver { get; set; }

        public event NetEvent ConnectedServer;
        public event NetEvent DisConnectedServer;
        public event NetEvent ReceivedDatagram;

        /// <summary>
        /// Returns at once; ConnectedServer reports success or failure.
        /// </summary>
        public void Connect(string ip, int port)
        {
            client = new TcpClient();
            _ = Run(ip, port);
        }

        async Task Run(string ip, int port)
        {
            try
            {
                await client.ConnectAsync(ip, port);
            }
            catch (Exception)
            {
                session.TypeOfConnect = Session.ConnectType.Failure;
                ConnectedServer?.Invoke(this, new NetEventArgs(session));
                return;
            }
            session.TypeOfConnect = Session.ConnectType.Connect;
            ConnectedServer?.Invoke(this, new NetEventArgs(session));

            var decoder = coder.encoding.GetDecoder();
            var bytes = new byte[4096];
            var chars = new char[coder.encoding.GetMaxCharCount(bytes.Length)];
            string received = string.Empty;
            try
            {
                int count;
                while ((count = await client.GetStream().ReadAsync(bytes, 0, bytes.Length)) > 0)
                {
                    received += new string(chars, 0, decoder.GetChars(bytes, 0, count, chars, 0));
                    foreach (var datagram in Resovlver.Resolve(ref received))
                        ReceivedDatagram?.Invoke(this, new NetEventArgs(session));
                }
                session.TypeOfExit = Session.ExitType.NormalExit;
            }
            catch (Exception)
            {
                session.TypeOfExit = closing ? Session.ExitType.NormalExit : Session.ExitType.ExceptionExit;
            }
            DisConnectedServer?.Invoke(this, new NetEventArgs(session));
        }

        /// <summary>
        /// Throws IOException when there is no connection.
        /// </summary>
        public void SendText(string datagram)
        {
            if (client == null || !client.Connected)
                throw new IOException("not connected");
            var data = coder.encoding.GetBytes(datagram);
            lock (client)
                client.GetStream().Write(data, 0, data.Length);
        }

        public void Close()
        {
            closing = true;
            client?.Close();
        }
    }
}
