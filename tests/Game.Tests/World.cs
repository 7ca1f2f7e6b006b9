using System;
using System.IO;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ServersStandIn;
using UnityStandIn;
using Xunit;

// The program keeps its state in statics (VirtualCCHelper, the player's world), so tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh player world for each test: no objects, an empty data folder.</summary>
public static class World
{
    public static string Data { get; private set; }

    /// <summary>This test process's folder: each process has its own, so test runs at once keep their data.</summary>
    static readonly string root = Path.Combine(Path.GetTempPath(), "GameTests", Environment.ProcessId.ToString());

    /// <summary>A fresh world; a restart keeps the data folder (the servers' data with it), as a new run over it does.</summary>
    public static void Reset(bool restart = false)
    {
        // Requests of the previous test still on their way come back, and their callbacks run, in
        // that test's world, not in the next one.
        for (int quiet = 0, i = 0; quiet < 4 && i < 200; i++)
        {
            int served = Servers.Served;
            Host.Tick(1f / 30f);
            Thread.Sleep(15);
            quiet = Servers.Busy == 0 && Servers.Served == served ? quiet + 1 : 0;
        }
        Servers.TestAnswer = null;
        Host.Reset();
        // The data folders of earlier runs that have ended go at this run's first reset.
        if (Data == null)
        {
            foreach (var folder in Directory.Exists(Path.GetDirectoryName(root)) ? Directory.GetDirectories(Path.GetDirectoryName(root)) : new string[0])
                if (!int.TryParse(Path.GetFileName(folder), out int process) || process == Environment.ProcessId || !Running(process)) Directory.Delete(folder, true);
        }
        if (!restart || Data == null) Data = Path.Combine(root, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Data);
        Host.DataFolder = Data;
        // The program's servers, started as the player starts them, on this test's data folder.
        Servers.Start(Path.Combine(Data, "Servers"));
    }

    static bool Running(int process)
    {
        try
        {
            using (Process.GetProcessById(process)) return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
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
/// The servers' stand-in as the tests meet it: its folder seeded as a user would and read for what it
/// kept, and, in test code alone, a server fault or a paid account in place of its own answer.
/// </summary>
public static class Site
{
    /// <summary>A path in the servers' folder.</summary>
    public static string File(params string[] path) => Servers.PathOf(path);

    /// <summary>Writes the file in the servers' folder (bytes or text as they are, anything else as JSON).</summary>
    public static void Put(object content, params string[] path)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(File(path)));
        System.IO.File.WriteAllBytes(File(path), content as byte[] ?? System.Text.Encoding.UTF8.GetBytes(content as string ?? JToken.FromObject(content).ToString()));
    }

    /// <summary>A platform account, as registering leaves it (the id is also its user-centre id), with any fields added.</summary>
    public static void Account(string phone, int id = 1, string token = "token", object more = null)
    {
        var account = JObject.FromObject(new { id, phone, name = phone, password = "secret", api_token = token, ucenter_id = id.ToString(), factory_register = (object)null, account_agency_registers = new object[0] });
        if (more != null) account.Merge(JObject.FromObject(more), new JsonMergeSettings { MergeNullValueHandling = MergeNullValueHandling.Merge });
        Put(account, "platform", "accounts", phone + ".json");
    }

    /// <summary>The records the servers keep in the folder at path (platform/orders, cc/host/path/designs, ...).</summary>
    public static Table Kept(params string[] path) => new Table(path);

    /// <summary>The requests the servers had, of the method, whose address starts with url (the servers' log).</summary>
    public static string[] Asked(string method, string url = "http://")
    {
        string log = File("requests.log");
        return System.IO.File.Exists(log) ? System.IO.File.ReadAllLines(log).Where(l => l.StartsWith(method + " " + url)).ToArray() : new string[0];
    }

    /// <summary>Test code only: the requests for which answers get this reply instead of the servers' own.</summary>
    public static void Fault(Func<Request, bool> which, int status, string body = "") =>
        Answer((request, own) => which(request) ? new Reply(status, body) : own());

    /// <summary>
    /// Test code only: logins are answered as paid (is_stoped 0), to run what lies behind the account
    /// check; the servers' stand-in answers every account unpaid.
    /// </summary>
    public static void Paid() => Answer((request, own) =>
    {
        var reply = own();
        if (request.Path == "/api/account/login") reply.Text = reply.Text.Replace("\"is_stoped\":1", "\"is_stoped\":0");
        return reply;
    });

    static void Answer(Func<Request, Func<Reply>, Reply> answer)
    {
        var before = Servers.TestAnswer;
        Servers.TestAnswer = before == null ? answer : (request, own) => answer(request, () => before(request, own));
    }
}
