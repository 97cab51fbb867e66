// Stand-in for the game's AWS backend: the Lambda functions getScores, getScoresCharacter, scoreUpdate and validateToken
// (POST {prefix}invoke/{name}, JSON in and out, failures as {"errorMessage":...}) and the S3 file config.json (GET {prefix}s3/{key}).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace NinjaBackend
{
    public class BackendServer
    {
        // The characters the leaderboard knows.
        static readonly string[] Characters = { "Ninja", "Shino", "kunoichi", "hood", "samfi" };
        // Promo tokens and their rewards (costume id or orbs); DAILYOFFER answers the day's offer.
        static readonly string[] Tokens = { "KUNOICHI", "ORB500", "DAILYOFFER" };
        static readonly string[] Rewards = { "kunoichi", "orb_500", null };
        // The daily offers, one a day in turn.
        static readonly string[] DailyRewards = { "orb_300", "samfi", "orb_1000" };
        const string ConfigJson = "{\"version\":\"1.0.0\",\"param_int\":10,\"param_float\":0.5}";

        readonly Dictionary<(string character, string week), int> m_Scores = new Dictionary<(string, string), int>();
        readonly int[] m_TokenUses = new int[Tokens.Length];
        HttpListener m_Listener;

        public void Start(string prefix)
        {
            m_Listener = new HttpListener();
            m_Listener.Prefixes.Add(prefix);
            m_Listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = await m_Listener.GetContextAsync(); }
                catch (Exception) { return; } // stopped
                string[] path = context.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
                string kind = path.Length >= 2 ? path[path.Length - 2] : "";
                string body = new StreamReader(context.Request.InputStream).ReadToEnd();
                string reply = null;
                if (kind == "invoke" && context.Request.HttpMethod == "POST") reply = Invoke(path[path.Length - 1], body);
                else if (kind == "s3" && path[path.Length - 1] == "config.json") reply = ConfigJson;
                context.Response.StatusCode = reply == null ? 404 : 200;
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? Error("Not found: " + context.Request.Url.AbsolutePath));
                context.Response.ContentType = "application/json";
                try
                {
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception) { context.Response.Abort(); } // the client went away before reading its reply: serve the next
            }
        }

        string Invoke(string function, string payload)
        {
            JsonElement p;
            try { p = JsonDocument.Parse(payload).RootElement; }
            catch (JsonException) { return Error("Invalid JSON payload"); }
            DateTime now = DateTime.UtcNow;
            string week = ISOWeek.GetYear(now) + "-W" + ISOWeek.GetWeekOfYear(now).ToString("00");
            string character = Field(p, "character");
            bool known = Characters.Contains(character);
            switch (function)
            {
                case "getScores":
                    return JsonSerializer.Serialize(m_Scores.Where(s => s.Key.week == week)
                        .Select(s => new { character = s.Key.character, score = s.Value, week = week }));
                case "getScoresCharacter":
                    if (!known) return Error("Unknown character: " + character);
                    return JsonSerializer.Serialize(new { character = character, score = Best(character, week), week = week });
                case "scoreUpdate":
                    JsonElement s;
                    if (!known) return Error("Unknown character: " + character);
                    if (!p.TryGetProperty("score", out s) || s.ValueKind != JsonValueKind.Number) return Error("Missing score");
                    m_Scores[(character, week)] = Math.Max(Best(character, week), s.GetInt32());
                    return JsonSerializer.Serialize(new { score = m_Scores[(character, week)] });
                case "validateToken":
                    int t = Array.IndexOf(Tokens, Field(p, "token"));
                    if (t < 0) return Error("Invalid token");
                    string reward = Rewards[t] ?? "daily_" + now.ToString("yyyyMMdd") + "_" + DailyRewards[now.DayOfYear % DailyRewards.Length];
                    return JsonSerializer.Serialize(new { reward = reward, uses = ++m_TokenUses[t], token = t });
            }
            return Error("Unknown function: " + function);
        }

        int Best(string character, string week)
        {
            int best;
            return m_Scores.TryGetValue((character, week), out best) ? best : 0;
        }

        static string Field(JsonElement p, string name)
        {
            JsonElement v;
            return p.ValueKind == JsonValueKind.Object && p.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        }

        static string Error(string message)
        {
            return JsonSerializer.Serialize(new { errorMessage = message });
        }
    }
}
