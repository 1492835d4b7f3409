// Stand-in for the game's own web server: serves the links list the game loads at start (GET /.json, the file
// links.json beside this program) and takes the profile upload (POST .../IntegrationService/IntegrationService.svc/
// updateInfoDetails, kept per PlayFabId in profiles.json in the data folder). Any other path answers 404.
// The game reaches it through the setting WWW_SERVER=http://127.0.0.1:PORT.
//   dotnet run --project stubs/GameServer -- [--port 8787] [--data DIR]
// It stops on Ctrl+C, SIGTERM or when its standard input closes (unless that input is /dev/null).
using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Threading.Tasks;

public static class GameServer
{
    const string ProfilePath = "/IntegrationService/IntegrationService.svc/updateInfoDetails";
    static string s_data;
    static readonly object s_lock = new object();
    static HttpListener s_listener;

    /// <summary>Serves on 127.0.0.1:port with the profiles kept in dataDir, until Stop (tests run it in-process).</summary>
    public static void Start(int port, string dataDir)
    {
        s_data = Path.GetFullPath(dataDir);
        Directory.CreateDirectory(s_data);
        s_listener = new HttpListener();
        s_listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        s_listener.Start();
        _ = Serve(s_listener, CancellationToken.None);
    }

    public static void Stop() { s_listener.Close(); }

    static int Main(string[] args)
    {
        int port = 8787;
        s_data = Path.Combine(Path.GetTempPath(), "gameserver-data");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port") port = int.Parse(args[i + 1]);
            else if (args[i] == "--data") s_data = Path.GetFullPath(args[i + 1]);
            else { Console.Error.WriteLine("usage: GameServer [--port 8787] [--data DIR]"); return 2; }
        }
        try { Start(port, s_data); }
        catch (HttpListenerException ex) { Console.Error.WriteLine("cannot listen on port " + port + ": " + ex.Message); return 1; }

        var stop = new CancellationTokenSource();
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Cancel(); };
        using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Cancel(); });
        if (!IsDevNull()) new Thread(() => { while (Console.In.ReadLine() != null) { } stop.Cancel(); }) { IsBackground = true }.Start();

        Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/ (data: " + s_data + ")");
        stop.Token.WaitHandle.WaitOne();
        Stop();
        Console.WriteLine("GameServer stopped");
        return 0;
    }

    // Standard input that is /dev/null closes at once, so it does not count as a request to stop.
    static bool IsDevNull()
    {
        try { return new FileInfo("/proc/self/fd/0").LinkTarget == "/dev/null"; }
        catch (Exception) { return false; }
    }

    static async Task Serve(HttpListener listener, CancellationToken stop)
    {
        while (!stop.IsCancellationRequested)
        {
            HttpListenerContext context;
            try { context = await listener.GetContextAsync(); }
            catch (Exception) { return; }
            _ = Task.Run(() => Handle(context));
        }
    }

    static void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        int status;
        string body;
        try
        {
            string path = request.Url.AbsolutePath;
            if (path == "/.json")
                (status, body) = request.HttpMethod == "GET" ? (200, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "links.json"))) : (405, Error("use GET"));
            else if (path.EndsWith(ProfilePath, StringComparison.OrdinalIgnoreCase))
                (status, body) = request.HttpMethod == "POST" ? StoreProfile(request) : (405, Error("use POST"));
            else (status, body) = (404, Error("not found"));
        }
        catch (Exception ex) { (status, body) = (500, Error(ex.Message)); }

        Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " " + status);
        byte[] bytes = Encoding.UTF8.GetBytes(body);
        try
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
        catch (Exception) { }
    }

    // Keeps the latest profile of each player: profiles.json maps PlayFabId to the JSON the game posted.
    static (int, string) StoreProfile(HttpListenerRequest request)
    {
        string text;
        using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) text = reader.ReadToEnd();
        JsonObject profile;
        try { profile = JsonNode.Parse(text) as JsonObject; }
        catch (JsonException) { profile = null; }
        if (profile == null) return (400, Error("the body must be a JSON object"));
        string id = profile["PlayFabId"] is JsonValue v && v.TryGetValue(out string s) && s.Length > 0 ? s : "anonymous";
        lock (s_lock)
        {
            string file = Path.Combine(s_data, "profiles.json");
            var all = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
            all[id] = profile;
            File.WriteAllText(file, all.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
        return (200, new JsonObject { ["status"] = "ok", ["PlayFabId"] = id }.ToJsonString());
    }

    static string Error(string message) { return new JsonObject { ["error"] = message }.ToJsonString(); }
}
