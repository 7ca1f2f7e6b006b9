using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityStandIn;
using Xunit;

// The program keeps its state in statics (VirtualCCHelper, the player's world), so tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player world for each test: no objects, an empty data folder.</summary>
public static class World
{
    public static string Data { get; private set; }

    public static void Reset()
    {
        FakeWeb.Start();
        // Requests of the previous test still on their way come back, and their callbacks run, in
        // that test's world, not in the next one.
        for (int quiet = 0, i = 0; quiet < 3 && i < 200; i++)
        {
            int served = FakeWeb.Served;
            Host.Tick(1f / 30f);
            Thread.Sleep(10);
            quiet = FakeWeb.Busy == 0 && FakeWeb.Served == served ? quiet + 1 : 0;
        }
        FakeWeb.Clear();
        Host.Reset();
        // The data folders of an earlier run go at this run's first reset.
        string root = Path.Combine(Path.GetTempPath(), "GameTests");
        if (Data == null && Directory.Exists(root)) Directory.Delete(root, true);
        Data = Path.Combine(root, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        Host.DataFolder = Data;
    }

    /// <summary>Runs player frames.</summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Tick(1f / 30f);
        }
    }

    /// <summary>Runs frames until the condition holds (work off the main thread gets time between frames).</summary>
    public static bool Until(Func<bool> condition, int maxFrames = 300)
    {
        for (int i = 0; i < maxFrames; i++)
        {
            if (condition()) return true;
            Host.Tick(1f / 30f);
            Thread.Sleep(5);
        }
        return condition();
    }
}

/// <summary>
/// Stands in for the program's servers in tests: a local HTTP server set as the process's proxy,
/// so every request the program sends by HTTP reaches it with its full address. Each test sets
/// Reply; Requests records what arrived.
/// </summary>
public static class FakeWeb
{
    public class Request
    {
        public string Method;
        public string Url;
        public Dictionary<string, string> Headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public byte[] Body = new byte[0];
        public string Text => Encoding.UTF8.GetString(Body);
    }

    public static readonly List<Request> Requests = new List<Request>();
    public static Func<Request, (int status, string body)> Reply = r => (404, "");
    public static int Busy, Served;
    static TcpListener listener;

    public static void Clear()
    {
        lock (Requests)
        {
            Requests.Clear();
            Reply = r => (404, "");
        }
    }

    public static void Start()
    {
        lock (Requests)
        {
            if (listener != null) return;
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            System.Net.Http.HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
            new Thread(Accept) { IsBackground = true }.Start();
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
            while (true)
            {
                var request = Read(stream);
                // No tunnels (https): only plain HTTP reaches this server.
                if (request == null || request.Method == "CONNECT") return;
                Interlocked.Increment(ref Busy);
                try
                {
                    (int status, string body) answer;
                    lock (Requests)
                    {
                        Requests.Add(request);
                        answer = Reply(request);
                    }
                    var bytes = Encoding.UTF8.GetBytes(answer.body ?? "");
                    var head = $"HTTP/1.1 {answer.status} X\r\nContent-Type: application/json\r\nContent-Length: {bytes.Length}\r\n\r\n";
                    stream.Write(Encoding.ASCII.GetBytes(head));
                    if (request.Method != "HEAD") stream.Write(bytes);
                    Interlocked.Increment(ref Served);
                }
                finally
                {
                    Interlocked.Decrement(ref Busy);
                }
            }
        }
        catch (Exception)
        {
            // A broken connection or a failing reply ends this connection only.
        }
    }

    static Request Read(Stream stream)
    {
        string line = ReadLine(stream);
        if (string.IsNullOrEmpty(line)) return null;
        var parts = line.Split(' ');
        var request = new Request { Method = parts[0], Url = parts[1] };
        for (string h = ReadLine(stream); !string.IsNullOrEmpty(h); h = ReadLine(stream))
        {
            int colon = h.IndexOf(':');
            if (colon < 0) return null;
            request.Headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
        }
        if (request.Headers.TryGetValue("Content-Length", out var length))
        {
            request.Body = new byte[int.Parse(length)];
            for (int read = 0; read < request.Body.Length;)
            {
                read += stream.Read(request.Body, read, request.Body.Length - read);
            }
        }
        return request;
    }

    static string ReadLine(Stream stream)
    {
        var line = new StringBuilder();
        for (int b = stream.ReadByte(); b >= 0; b = stream.ReadByte())
        {
            if (b == '\n') return line.ToString().TrimEnd('\r');
            line.Append((char)b);
        }
        return line.Length > 0 ? line.ToString() : null;
    }
}
