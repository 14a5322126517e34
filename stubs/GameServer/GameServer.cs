// Stand-in for the game's web service (changepwd.php, showuserdata.php) and for google.com, on the loopback.
// It answers for any host, so that http_proxy=http://127.0.0.1:PORT points the scripts' URLs at it.
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

public static class GameServer
{
    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
        Start(port, Path.Combine(AppContext.BaseDirectory, "players.json"));
        Console.WriteLine($"Game server stand-in on port {port}; set http_proxy=http://127.0.0.1:{port}");
        Thread.Sleep(Timeout.Infinite);
    }

    public static HttpListener Start(int port, string playersFile)
    {
        JsonArray players = JsonNode.Parse(File.ReadAllText(playersFile)).AsArray();
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add($"http://*:{port}/");
        listener.Start();
        Task.Run(async () =>
        {
            while (listener.IsListening)
                Answer(await listener.GetContextAsync(), players);
        });
        return listener;
    }

    static void Answer(HttpListenerContext context, JsonArray players)
    {
        var query = context.Request.QueryString;
        JsonNode player = players.FirstOrDefault(p => p["id"].ToString() == query["uid"]);
        string page = context.Request.Url.AbsolutePath, body = null;
        if (context.Request.Url.Host == "google.com")
            body = "<html itemscope itemtype=\"http://schema.org/WebPage\"></html>";
        else if (page.EndsWith("/changepwd.php"))
        {
            bool known = player != null && player["password"].ToString() == query["pwd"];
            if (known)
                player["password"] = query["newpwd"];
            body = known ? "true" : "false";
        }
        else if (page.EndsWith("/showuserdata.php"))
            body = player?["spins"].ToJsonString() ?? "false";
        context.Response.StatusCode = body == null ? 404 : 200;
        byte[] bytes = Encoding.UTF8.GetBytes(body ?? "Not Found");
        context.Response.OutputStream.Write(bytes);
        context.Response.Close();
    }
}
