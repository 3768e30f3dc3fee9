// Stand-in for the game's server: an HTTP server on 127.0.0.1 answering the endpoints that
// SQLManager calls, keeping players, achievements, scores and account links in memory and in a
// JSON file in the data folder. Rows are joined by "||" and fields by "``"; row 0 is a header.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer : IDisposable
{
    const string Rows = "||", Fields = "``";

    public class Player
    {
        public bool Premium { get; set; }
        public int Score { get; set; }
        public SortedDictionary<int, string[]> Achievements { get; set; } = new SortedDictionary<int, string[]>();
        public SortedDictionary<int, int> Scores { get; set; } = new SortedDictionary<int, int>();
    }

    public class Data
    {
        public Dictionary<string, Player> Players { get; set; } = new Dictionary<string, Player>();
        public List<string> Order { get; set; } = new List<string>();
        public Dictionary<string, string> Links { get; set; } = new Dictionary<string, string>();
    }

    readonly HttpListener listener = new HttpListener();
    readonly string file;
    readonly object gate = new object();
    readonly Data data;

    /// <summary>The address that SQLManager.baseUrl takes, ending in a slash.</summary>
    public string BaseUrl { get; }

    public GameServer(string dataFolder)
    {
        Directory.CreateDirectory(dataFolder);
        file = Path.Combine(dataFolder, "server.json");
        data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file)) : new Data();
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseUrl = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(BaseUrl);
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try { context = listener.GetContext(); }
            catch (Exception) { return; }
            string body;
            int status = 200;
            lock (gate) body = Answer(context.Request.Url.AbsolutePath.Trim('/'), context.Request.QueryString, ref status);
            var bytes = Encoding.UTF8.GetBytes(body);
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    Player Get(string name)
    {
        if (!data.Players.TryGetValue(name, out var p))
        {
            data.Players[name] = p = new Player();
            data.Order.Add(name);
        }
        return p;
    }

    static string Join(IEnumerable<string> rows) => string.Join(Rows, rows);

    string Answer(string endpoint, System.Collections.Specialized.NameValueCollection q, ref int status)
    {
        string name = q["playername"];
        Player known = name != null && data.Players.TryGetValue(name, out var p) ? p : null;
        switch (endpoint)
        {
            case "GetNameList.php":
                return Join(new[] { "name" }.Concat(data.Order));
            case "GetLeaderboard.php":
                return Join(new[] { "name" + Fields + "score" }.Concat(data.Order.OrderByDescending(n => data.Players[n].Score).Select(n => n + Fields + data.Players[n].Score)));
            case "GetPlayer.php":
                return Join(new[] { "premium" + Fields + "score" }.Concat(known == null ? new string[0] : new[] { (known.Premium ? "true" : "false") + Fields + known.Score }));
            case "GetAchievement.php":
                return Join(new[] { "id" + Fields + "value" + Fields + "completed" }.Concat(known == null ? new string[0] : known.Achievements.Select(a => a.Key + Fields + a.Value[0] + Fields + a.Value[1])));
            case "GetLinkAccount.php":
                var linked = data.Links.TryGetValue(q["userid"] ?? string.Empty, out var linkedName);
                return Join(linked ? new[] { "1", linkedName } : new[] { "0" });
            case "GetScore.php":
                var scores = known == null ? new string[0] : known.Scores.Select(s => s.Key + Fields + s.Value).ToArray();
                return Join(new[] { scores.Length.ToString() }.Concat(scores));
            case "SendPlayer.php":
                Get(name).Premium = q["premium"] == "true";
                Get(name).Score = int.Parse(q["score"]);
                break;
            case "SendPremium.php":
                Get(name).Premium = q["premium"] == "true";
                break;
            case "SendLeaderboard.php":
                Get(name).Score = int.Parse(q["score"]);
                break;
            case "SendAchievement.php":
                Get(name).Achievements[int.Parse(q["id"])] = new[] { q["value"], q["completed"] };
                break;
            case "SendLinkAccount.php":
                data.Links[q["userid"]] = name;
                break;
            case "SendScore.php":
                if (q["id"] != null) Get(name).Scores[int.Parse(q["id"])] = int.Parse(q["score"]);
                break;
            default:
                status = 404;
                return "Not Found";
        }
        File.WriteAllText(file, JsonSerializer.Serialize(data));
        return "ok";
    }

    public void Dispose()
    {
        listener.Stop();
        listener.Close();
    }
}
