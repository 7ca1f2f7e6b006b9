/*
 * Serves one client connection: process reads the request line and headers byte by byte, keeps the
 * URL in http_url and passes GET, or POST with a body of Content-Length bytes, to HttpServer. The
 * handlers receive this processor, so they can read http_url and reply through writeSuccess and
 * the shared writer. Any failure while parsing answers 400, and in every case the writer is
 * flushed and the socket closed.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

namespace Assets.Scripts.Rpc {
    /// <summary>
    /// Handles one client connection of HttpServer on its own thread: reads the request line and
    /// headers, hands GET and POST to the server (POST with its body) and closes the connection.
    /// </summary>
    public class HttpProcessor {
        private TcpClient socket;
        private HttpServer srv;
        private Stream inputStream;
        private StreamWriter outputStream;

        public string http_url;

        public HttpProcessor(TcpClient s, HttpServer srv) {
            this.socket = s;
            this.srv = srv;
        }

        public void process() {
            inputStream = new BufferedStream(socket.GetStream());
            outputStream = new StreamWriter(socket.GetStream());
            try {
                // "GET /?x=... HTTP/1.1"
                string[] tokens = readLine().Split(' ');
                // A line that doesn't split into exactly three parts goes to the 400 reply; at end
                // of stream readLine gives "", which splits into one part.
                if (tokens.Length != 3) {
                    throw new Exception("invalid http request line");
                }
                string http_method = tokens[0].ToUpper();
                http_url = tokens[1];
                int contentLength = 0;
                string line;
                // Headers end at the first empty line, and an end of stream also reads as empty.
                while (!string.IsNullOrEmpty(line = readLine())) {
                    int separator = line.IndexOf(':');
                    if (separator > 0 && line.Substring(0, separator).Trim().ToLower() == "content-length") {
                        // A value that isn't an int throws into the 400 reply; with no such header
                        // the length stays 0 and the body is empty.
                        contentLength = int.Parse(line.Substring(separator + 1).Trim());
                    }
                }
                if (http_method == "GET") {
                    srv.handleGETRequest(this);
                } else if (http_method == "POST") {
                    byte[] body = new byte[contentLength];
                    int read = 0;
                    while (read < contentLength) {
                        int count = inputStream.Read(body, read, contentLength - read);
                        // If the stream ends early, the handler gets only the bytes read, e.g. 7
                        // of a declared 10.
                        if (count == 0) {
                            break;
                        }
                        read += count;
                    }
                    srv.handlePOSTRequest(this, new StreamReader(new MemoryStream(body, 0, read)));
                }
            } catch (Exception e) {
                Debug.Log("HttpProcessor: " + e.Message);
                outputStream.Write("HTTP/1.0 400 Bad Request\r\nConnection: close\r\n\r\n");
            }
            // Reached after a handled request and after the 400 reply alike, so either reply is
            // sent before the socket closes.
            outputStream.Flush();
            socket.Close();
        }

        /// <summary>
        /// Reads one header line byte by byte, so the body stays unread in the stream.
        /// </summary>
        private string readLine() {
            StringBuilder data = new StringBuilder();
            int next;
            while ((next = inputStream.ReadByte()) != -1 && next != '\n') {
                if (next != '\r') {
                    data.Append((char)next);
                }
            }
            return data.ToString();
        }

        public void writeSuccess() {
            outputStream.Write("HTTP/1.0 200 OK\r\nContent-Type: text/html\r\nConnection: close\r\n\r\n");
        }
    }
}
