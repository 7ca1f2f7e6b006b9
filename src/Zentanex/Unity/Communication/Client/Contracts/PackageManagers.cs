using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Zentanex.Unity.Communication.Client.Models;

namespace Zentanex.Unity.Communication.Client.Contracts
{
    /// <summary>
    /// Cuts the byte stream of one connection into messages. Reads may end anywhere, so the bytes
    /// of an unfinished message stay in Received until a later read completes it.
    /// </summary>
    public abstract class PackageManagerBase
    {
        protected readonly List<byte> Received = new List<byte>();

        /// <summary>
        /// Adds the bytes of one read and returns every message now complete, in order. A read of
        /// 0 bytes means the other side closed the connection.
        /// </summary>
        public object[] AddToQueue(byte[] buffer, int offset, int count)
        {
            for (int i = 0; i < count; i++)
            {
                Received.Add(buffer[offset + i]);
            }
            List<object> messages = new List<object>();
            object message;
            while ((message = TakeMessage(count == 0)) != null)
            {
                messages.Add(message);
            }
            return messages.ToArray();
        }

        /// <summary>
        /// Removes the first complete message from Received and returns it, or returns null while
        /// it is still incomplete.
        /// </summary>
        protected abstract object TakeMessage(bool closed);

        protected int IndexOf(string text, int start)
        {
            byte[] pattern = Encoding.ASCII.GetBytes(text);
            for (int i = start; i + pattern.Length <= Received.Count; i++)
            {
                int j = 0;
                while (j < pattern.Length && Received[i + j] == pattern[j])
                {
                    j++;
                }
                if (j == pattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }
    }

    /// <summary>
    /// Zentanex framing: each message is an Int32 length (little-endian) followed by that many
    /// bytes, handed on as a byte[].
    /// </summary>
    public class ZentanexPackageManager : PackageManagerBase
    {
        protected override object TakeMessage(bool closed)
        {
            if (Received.Count < 4)
            {
                return null;
            }
            int length = BitConverter.ToInt32(Received.GetRange(0, 4).ToArray(), 0);
            if (Received.Count - 4 < length)
            {
                return null;
            }
            byte[] message = Received.GetRange(4, length).ToArray();
            Received.RemoveRange(0, 4 + length);
            return message;
        }
    }

    /// <summary>
    /// Reads HTTP/1.1 responses into HttpResponse. The body ends after Content-Length bytes, after
    /// the last chunk of a chunked body, or, with neither, when the server closes the connection.
    /// </summary>
    public class HttpPackageManager : PackageManagerBase
    {
        protected override object TakeMessage(bool closed)
        {
            int headEnd = IndexOf("\r\n\r\n", 0);
            if (headEnd < 0)
            {
                return null;
            }
            string[] lines = Encoding.ASCII.GetString(Received.GetRange(0, headEnd).ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.None);
            Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                {
                    headers[lines[i].Substring(0, colon).Trim()] = lines[i].Substring(colon + 1).Trim();
                }
            }

            int bodyStart = headEnd + 4;
            int end;
            List<byte> body = new List<byte>();
            string value;
            bool chunked = headers.TryGetValue("Transfer-Encoding", out value) && value.ToLower().Contains("chunked");
            if (chunked)
            {
                end = ReadChunks(bodyStart, body);
            }
            else if (headers.TryGetValue("Content-Length", out value))
            {
                int length = int.Parse(value);
                end = Received.Count - bodyStart < length ? -1 : bodyStart + length;
            }
            else
            {
                end = closed ? Received.Count : -1;
            }
            if (end < 0)
            {
                return null;
            }
            if (!chunked)
            {
                body.AddRange(Received.GetRange(bodyStart, end - bodyStart));
            }
            Received.RemoveRange(0, end);

            HttpResponse response = new HttpResponse();
            response.responseLine = lines[0];
            response.status = int.Parse(lines[0].Split(' ')[1]);
            response.Headers = headers;
            response.Data = body.ToArray();
            return response;
        }

        /// <summary>
        /// Each chunk is a hexadecimal size line, that many bytes and a line break; a size of 0
        /// ends the body. Returns the index after the body, or -1 while chunks are missing.
        /// </summary>
        private int ReadChunks(int position, List<byte> body)
        {
            while (true)
            {
                int lineEnd = IndexOf("\r\n", position);
                if (lineEnd < 0)
                {
                    return -1;
                }
                string sizeText = Encoding.ASCII.GetString(Received.GetRange(position, lineEnd - position).ToArray()).Split(';')[0].Trim();
                int size = int.Parse(sizeText, NumberStyles.HexNumber);
                position = lineEnd + 2;
                if (size == 0)
                {
                    int trailerEnd = IndexOf("\r\n", position);
                    return trailerEnd < 0 ? -1 : trailerEnd + 2;
                }
                if (Received.Count < position + size + 2)
                {
                    return -1;
                }
                body.AddRange(Received.GetRange(position, size));
                position += size + 2;
            }
        }
    }
}
