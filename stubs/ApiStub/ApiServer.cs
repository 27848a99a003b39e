// Stand-in for the YouTube Data API v3 (search, videos) and the Spotify Web API search: a small HTTP
// server on loopback whose every answer is computed from catalog.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace ApiStub
{
    /// <summary>
    /// This stub reads only q and id and ignores the key, part, type, limit and maxResults
    /// parameters and any authorization header, so it answers every request and returns every match
    /// on one page; the real Spotify and YouTube APIs require an access token or API key and page
    /// their results.
    /// </summary>
    public class ApiServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly JObject catalog = JObject.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "catalog.json")));

        /// <param name="prefix">Address to serve, such as "http://127.0.0.1:8090/".</param>
        public ApiServer(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Task.Run(Serve);
        }

        public static void Main(string[] args)
        {
            using var server = new ApiServer(args[0]);
            Console.WriteLine("Serving on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                JToken answer = Answer(context.Request);
                context.Response.StatusCode = answer == null ? 404 : 200;
                byte[] body = Encoding.UTF8.GetBytes(answer?.ToString() ?? "");
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        JToken Answer(HttpListenerRequest request)
        {
            string query = request.QueryString["q"] ?? "";
            IEnumerable<JToken> youtube = catalog["youtube"];
            switch (request.Url.AbsolutePath)
            {
                case "/v1/search":
                    var tracks = catalog["tracks"].Where(t => HoldsEveryWord(
                        t["name"] + " " + string.Join(" ", t["artists"].Select(a => a["name"])) + " " + t["album"]["name"], query)).ToList();
                    return new JObject { ["tracks"] = new JObject { ["total"] = tracks.Count, ["items"] = new JArray(tracks) } };
                case "/youtube/v3/search":
                    return Items(youtube.Where(e => HoldsEveryWord((string)e["title"], query)).Select(e => new JObject
                    {
                        // "youtube#video" gives "videoId", "youtube#channel" "channelId", and so on.
                        ["id"] = new JObject { ["kind"] = e["kind"], [((string)e["kind"]).Substring("youtube#".Length) + "Id"] = e["id"] },
                        ["snippet"] = new JObject { ["title"] = e["title"] },
                    }));
                case "/youtube/v3/videos":
                    return Items((request.QueryString["id"] ?? "").Split(',')
                        .Select(id => youtube.FirstOrDefault(e => (string)e["kind"] == "youtube#video" && (string)e["id"] == id))
                        .Where(e => e != null)
                        .Select(e => new JObject { ["id"] = e["id"], ["contentDetails"] = new JObject { ["duration"] = e["duration"] } }));
            }
            return null;
        }

        static JObject Items(IEnumerable<JObject> items) => new JObject { ["items"] = new JArray(items) };

        // A lone "-", as in "artist - track", is no word.
        static bool HoldsEveryWord(string text, string query) =>
            query.Split(' ', StringSplitOptions.RemoveEmptyEntries).Where(w => w != "-")
                .All(w => text.Contains(w, StringComparison.OrdinalIgnoreCase));

        public void Dispose() => listener.Close();
    }
}
