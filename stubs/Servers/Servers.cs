// Stands in for the business's servers that the program talks to: the account and order platform,
// the factories' CC servers, the register service and the online counter, the order intake, the
// colour cards, the object store and the DXF storage. One small HTTP server on a free loopback port
// is set as the process's HTTP proxy (HttpClient.DefaultProxy), so the code keeps the addresses it
// names and every plain-HTTP request reaches this server with its full address; tunnels (https) are
// refused, so nothing reaches another host. It keeps what it is sent as plain files in its folder
// (<player data>/Servers/, see the README), so what one run sends the next run finds. This file
// listens and hands each request to the server of its host: Platform.cs, Factory.cs, Stores.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ServersStandIn
{
    public static class Servers
    {
        static readonly object gate = new object();
        static TcpListener listener;

        /// <summary>The folder the servers keep their data in.</summary>
        public static string Folder { get; private set; }

        /// <summary>Requests being answered, and requests answered since the start.</summary>
        public static int Busy, Served;

        /// <summary>
        /// For tests only, and set by test code alone: sees each request with the servers' own answer
        /// (call it to have it) and gives the reply, so a test can put a server fault or a refusal in
        /// its place.
        /// </summary>
        public static Func<Request, Func<Reply>, Reply> TestAnswer;

        /// <summary>The servers by host (and port when not 80); any other host on port 8089 is a factory's CC server.</summary>
        static readonly Dictionary<string, Func<Request, Reply>> hosts = new Dictionary<string, Func<Request, Reply>>
        {
            ["op-api.example"] = Platform.Answer,
            ["op-api-test.example"] = Platform.Answer,
            ["api-host.example:8001"] = Platform.GetUser,
            ["api-host.example:8002"] = Platform.GetUser,
            ["fc.example"] = Stores.Intake,
            ["fc-test.example"] = Stores.Intake,
            ["pdc.example"] = Stores.ColourCards,
            ["pdc-test.example"] = Stores.ColourCards,
            ["files.example"] = Stores.Objects,
            ["mobileccsolratro.oss-cn-qingdao.aliyuncs.com"] = Stores.Objects,
            ["storage.example"] = Stores.Dxf,
        };

        /// <summary>
        /// Keeps the data in folder from now on. The first call starts the server and points the
        /// process's HTTP at it.
        /// </summary>
        public static void Start(string folder)
        {
            lock (gate)
            {
                Folder = folder;
                Directory.CreateDirectory(folder);
                if (listener != null) return;
                listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                System.Net.Http.HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
                new Thread(Accept) { IsBackground = true, Name = "Servers" }.Start();
            }
        }

        static void Accept()
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            try
            {
                var stream = client.GetStream();
                for (var request = Request.Read(stream); request != null; request = Request.Read(stream))
                {
                    Interlocked.Increment(ref Busy);
                    try
                    {
                        Reply reply;
                        lock (gate)
                        {
                            try
                            {
                                reply = TestAnswer != null ? TestAnswer(request, () => Answer(request)) : Answer(request);
                            }
                            catch (Exception e)
                            {
                                // What the stand-in can't read is a server error, as on a real server.
                                reply = new Reply(500, JsonConvert.SerializeObject(e.Message));
                            }
                            File.AppendAllText(Path.Combine(Folder, "requests.log"), request.Method + " " + request.Url + " " + reply.Status + "\n");
                        }
                        reply.Write(stream, request.Method != "HEAD");
                        Interlocked.Increment(ref Served);
                    }
                    finally
                    {
                        Interlocked.Decrement(ref Busy);
                    }
                    if (request.Method == "CONNECT") return;
                }
            }
            catch (Exception)
            {
                // A closed connection, or a request that can't be read, ends this connection only.
            }
        }

        static Reply Answer(Request request)
        {
            if (request.Method == "CONNECT" || request.Url == null) return new Reply(405, "no tunnels: only plain HTTP is served here");
            if (hosts.TryGetValue(request.Url.IsDefaultPort ? request.Url.Host : request.Url.Authority, out var server)) return server(request);
            return request.Url.Port == 8089 ? Factory.Answer(request) : new Reply(404, "no such host here: " + request.Url.Host);
        }

        /// <summary>The path under the servers' folder.</summary>
        public static string PathOf(params string[] parts) => Path.Combine(new[] { Folder }.Concat(parts).ToArray());

        public static string Now => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
    }

    /// <summary>A request as the server read it (Url is the full address the program named).</summary>
    public class Request
    {
        public string Method;
        public Uri Url;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        Dictionary<string, string> form;

        public string Text => Encoding.UTF8.GetString(Body);

        public string Path => Uri.UnescapeDataString(Url.AbsolutePath);

        /// <summary>A query parameter, unescaped, or null.</summary>
        public string Query(string name) => Url.Query.TrimStart('?').Split('&').Where(p => p.StartsWith(name + "="))
            .Select(p => Uri.UnescapeDataString(p.Substring(name.Length + 1))).FirstOrDefault();

        /// <summary>A field of the multipart form body, or null.</summary>
        public string Field(string name)
        {
            if (form == null)
            {
                form = new Dictionary<string, string>();
                Headers.TryGetValue("Content-Type", out var type);
                int at = type?.IndexOf("boundary=") ?? -1;
                if (at >= 0)
                {
                    string boundary = "--" + type.Substring(at + 9).Trim('"');
                    foreach (var part in Text.Split(boundary).Skip(1))
                    {
                        int head = part.IndexOf("\r\n\r\n");
                        int named = part.IndexOf("name=");
                        if (head < 0 || named < 0 || named > head) continue;
                        string key = part.Substring(named + 5).Split(';', '\r')[0].Trim('"');
                        form[key] = part.Substring(head + 4, part.Length - head - 6);
                    }
                }
            }
            return form.TryGetValue(name, out var value) ? value : null;
        }

        /// <summary>The next request on the connection, or null when it is closed.</summary>
        internal static Request Read(Stream stream)
        {
            string line = ReadLine(stream);
            if (string.IsNullOrEmpty(line)) return null;
            var parts = line.Split(' ');
            var request = new Request { Method = parts[0] };
            Uri.TryCreate(parts[1], UriKind.Absolute, out request.Url);
            for (string h = ReadLine(stream); !string.IsNullOrEmpty(h); h = ReadLine(stream))
            {
                int colon = h.IndexOf(':');
                if (colon > 0) request.Headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
            }
            if (request.Headers.TryGetValue("Content-Length", out var length))
            {
                request.Body = new byte[int.Parse(length)];
                for (int read = 0, n = 1; read < request.Body.Length && n > 0; read += n)
                    n = stream.Read(request.Body, read, request.Body.Length - read);
            }
            return request;
        }

        static string ReadLine(Stream stream)
        {
            var line = new List<byte>();
            for (int b = stream.ReadByte(); b >= 0; b = stream.ReadByte())
            {
                if (b == '\n') return Encoding.UTF8.GetString(line.ToArray()).TrimEnd('\r');
                line.Add((byte)b);
            }
            return line.Count > 0 ? Encoding.UTF8.GetString(line.ToArray()) : null;
        }
    }

    /// <summary>A reply: a status and a body (JSON unless said otherwise).</summary>
    public class Reply
    {
        public int Status;
        public byte[] Body;
        public string ContentType = "application/json; charset=utf-8";

        public Reply(int status, string text) : this(status, Encoding.UTF8.GetBytes(text)) { }

        public Reply(int status, byte[] body)
        {
            Status = status;
            Body = body;
        }

        public string Text
        {
            get => Encoding.UTF8.GetString(Body);
            set => Body = Encoding.UTF8.GetBytes(value);
        }

        /// <summary>200 with the value as JSON.</summary>
        public static Reply Json(object value) => new Reply(200, JsonConvert.SerializeObject(value));

        internal void Write(Stream stream, bool withBody)
        {
            var head = "HTTP/1.1 " + Status + " " + (HttpStatusCode)Status + "\r\nContent-Type: " + ContentType + "\r\nContent-Length: " + Body.Length + "\r\n\r\n";
            stream.Write(Encoding.ASCII.GetBytes(head));
            if (withBody) stream.Write(Body);
        }
    }

    /// <summary>Records kept as one JSON file each, named by their number, in a folder under the servers' folder.</summary>
    public class Table
    {
        readonly string folder;

        public Table(params string[] path)
        {
            folder = Servers.PathOf(path);
        }

        public IEnumerable<JObject> All => Directory.Exists(folder)
            ? Directory.GetFiles(folder, "*.json").Select(f => JObject.Parse(File.ReadAllText(f))).OrderBy(r => (int)r["id"])
            : Enumerable.Empty<JObject>();

        public JObject Find(int id) => File.Exists(FileOf(id)) ? JObject.Parse(File.ReadAllText(FileOf(id))) : null;

        /// <summary>Keeps the record under its id; a record without one gets the next number.</summary>
        public JObject Keep(JObject record)
        {
            if ((int?)record["id"] == null || (int)record["id"] <= 0) record["id"] = All.Select(r => (int)r["id"]).DefaultIfEmpty(0).Max() + 1;
            Directory.CreateDirectory(folder);
            // Written whole, then put in place, so a reader never finds half a record.
            File.WriteAllText(FileOf((int)record["id"]) + ".part", record.ToString());
            File.Move(FileOf((int)record["id"]) + ".part", FileOf((int)record["id"]), true);
            return record;
        }

        public bool Delete(int id)
        {
            if (!File.Exists(FileOf(id))) return false;
            File.Delete(FileOf(id));
            return true;
        }

        string FileOf(int id) => Path.Combine(folder, id + ".json");
    }
}
