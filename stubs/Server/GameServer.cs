// Stand-in for the game's server: a small HTTP server on a loopback port that answers each path the
// game's WWWHelper builds, from accounts, sessions and matches held in memory. Costs and success
// rates come from the game's own tables in Resources/Data. Receipts are never valid here.
// Run on its own: dotnet run --project stubs/Server -- [--port N] [state.json]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Server : IDisposable
    {
        // The game's WWWHelper.STATUS_CODE values that this server answers with.
        const int success = 100, no_sess_value = 150, dup_id = 3000, no_matched_user = 3001, dup_name = 3003,
            already_registed_old_id = 3004, cant_found_pvp_enermy = 4000, not_enough_gold = 5000,
            lack_of_parameters = -1000, not_valid_item = -6000, not_passed_iap_validation = -7000;
        static readonly string[] monsterIds = { "treeman1", "treeman2", "treeman3", "archer", "sword", "magic1", "magic2", "magic3", "troll1", "troll2" };
        static readonly string[] counters = monsterIds.Concat(new[] { "hp_stone", "mp_stone", "mprecover_stone", "att_stone",
            "gold_stone", "dex_stone", "fireball", "fireball2", "giantfireball", "rageblast", "score", "rate_flag", "is_guest", "exp" }).ToArray();

        readonly List<JObject> accounts = new List<JObject>();
        readonly List<JObject> matches = new List<JObject>();
        readonly Dictionary<string, int> sessions = new Dictionary<string, int>();
        readonly Dictionary<string, Func<Request, Reply>> routes;
        readonly HttpListener listener = new HttpListener();
        readonly System.Random rng = new System.Random();
        int nextMNo = 1;

        /// <summary>The address the game sends to, ending in "/v1/".</summary>
        public string Url { get; private set; }

        class Request
        {
            public Dictionary<string, string> p;
            public JObject account;
            public string sid;
            public string this[string key] { get { string v; return p.TryGetValue(key, out v) ? v : null; } }
        }
        class Reply
        {
            public int status = success;
            public JToken recv = new JObject();
            public string cookie;
        }

        public Server(string stateFile = null, int port = 0)
        {
            if (stateFile != null)
            {
                var state = JObject.Parse(File.ReadAllText(stateFile));
                foreach (JObject a in state["accounts"] ?? new JArray()) accounts.Add(NewAccount(a));
                foreach (JObject m in state["matches"] ?? new JArray()) matches.Add(m);
                nextMNo = accounts.Select(a => (int)a["m_no"]).DefaultIfEmpty(0).Max() + 1;
            }
            routes = new Dictionary<string, Func<Request, Reply>>
            {
                { "", r => Record(r.account) }, { "login", Login }, { "login_guest", LoginGuest }, { "enroll", Enroll },
                { "logout", Logout }, { "print_session", PrintSession }, { "check_old_login", CheckOldLogin },
                { "enroll_old_login", EnrollOldLogin }, { "change_name", ChangeName }, { "enforce", Enforce },
                { "stage", SaveStage }, { "dice", r => AddGold(r, Num(r["gold_delta"])) },
                { "ad", r => AddGold(r, 50 * (int)r.account["level"]) }, { "rate", Rate },
                { "monsters", r => SaveLineUp(r, "monsters") }, { "pvp/monsters", r => SaveLineUp(r, "pvp_monsters") },
                { "pvp/seek", Seek }, { "pvp/seek_revenge", SeekRevenge }, { "pvp/add", AddMatch },
                { "pvp/history", History }, { "pvp/rank", Rank },
                { "purchase_015", r => new Reply { status = not_passed_iap_validation } },
            };
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Url = "http://127.0.0.1:" + port + "/v1/";
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            int port = 0;
            string state = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--port") port = int.Parse(args[++i]);
                else state = args[i];
            }
            var server = new Server(state, port);
            Console.WriteLine("Game server stand-in listening on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Dispose() { listener.Close(); }

        void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                try { Handle(ctx); } catch (Exception e) { Console.Error.WriteLine(e); }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            path = path.StartsWith("/v1/") ? path.Substring(4) : path.Trim('/');
            var p = new Dictionary<string, string>();
            var query = HttpUtility.ParseQueryString(ctx.Request.Url.Query);
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            var form = HttpUtility.ParseQueryString(body);
            foreach (var bag in new[] { query, form })
                foreach (string key in bag.AllKeys.Where(k => k != null)) p[key] = bag[key];
            string cookie = ctx.Request.Headers["Cookie"] ?? "";
            string sid = cookie.Split(';').Select(c => c.Trim()).Where(c => c.StartsWith("mf_id=")).Select(c => c.Substring(6)).FirstOrDefault() ?? "";

            Reply reply;
            lock (accounts)
            {
                int mNo;
                var req = new Request { p = p, sid = sid };
                if (sessions.TryGetValue(sid, out mNo)) req.account = accounts.FirstOrDefault(a => (int)a["m_no"] == mNo);
                Func<Request, Reply> route;
                if (!routes.TryGetValue(path, out route)) reply = new Reply { status = lack_of_parameters };
                else if (req.account == null && !new[] { "login", "login_guest", "print_session", "check_old_login", "enroll_old_login", "purchase_015" }.Contains(path))
                    reply = new Reply { status = no_sess_value };
                else reply = route(req);
            }
            var json = new JObject { ["status"] = reply.status, ["recv"] = reply.recv };
            if (reply.cookie != null) ctx.Response.Headers.Add("Set-Cookie", "mf_id=" + reply.cookie + "; Path=/");
            byte[] bytes = Encoding.UTF8.GetBytes(json.ToString(Formatting.None));
            ctx.Response.ContentType = "application/json";
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }

        // ---- accounts ----
        JObject NewAccount(JObject from)
        {
            var a = new JObject
            {
                ["m_no"] = nextMNo++, ["id"] = "", ["name"] = "guest", ["os"] = "aos", ["lang"] = "English", ["app_ver"] = "v1",
                ["gold"] = 1000, ["level"] = 1, ["open_stage"] = 1, ["pvp_ladder"] = 1000,
                ["monsters"] = new JArray("treeman1"), ["pvp_monsters"] = new JArray(),
            };
            foreach (string c in counters) a[c] = 0;
            a["treeman1"] = 1;
            foreach (var prop in from.Properties()) a[prop.Name] = prop.Value;
            foreach (string list in new[] { "monsters", "pvp_monsters" })
                if (a[list].Type == JTokenType.String) a[list] = JArray.Parse((string)a[list]);
            return a;
        }

        // The record that MFJsonParser.parseUserInfo reads: line-ups are JSON arrays inside strings.
        static Reply Record(JObject a)
        {
            var rec = (JObject)a.DeepClone();
            rec.Remove("pw");
            rec["monsters"] = a["monsters"].ToString(Formatting.None);
            rec["pvp_monsters"] = a["pvp_monsters"].ToString(Formatting.None);
            return new Reply { recv = rec };
        }
        JObject Find(string key, string value) { return accounts.FirstOrDefault(a => (string)a[key] == value); }
        Reply SignIn(JObject a)
        {
            string sid = Guid.NewGuid().ToString("N");
            sessions[sid] = (int)a["m_no"];
            Reply r = Record(a);
            r.cookie = sid;
            return r;
        }
        static float Num(string s) { float v; return float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0f; }

        Reply Login(Request r)
        {
            var a = accounts.FirstOrDefault(x => (string)x["id"] == r["id"] && (string)x["pw"] == r["pw"] && r["pw"] != null);
            return a == null ? new Reply { status = no_matched_user } : SignIn(a);
        }
        Reply LoginGuest(Request r)
        {
            var a = NewAccount(new JObject { ["pw"] = r["pw"] ?? "", ["is_guest"] = 1, ["os"] = r["os"] ?? "aos", ["lang"] = r["lang"] ?? "English" });
            a["id"] = "guest" + a["m_no"];
            accounts.Add(a);
            return SignIn(a);
        }
        Reply Enroll(Request r)
        {
            if (r["id"] == null || r["pw"] == null || r["name"] == null) return new Reply { status = lack_of_parameters };
            if (Find("id", r["id"]) != null) return new Reply { status = dup_id };
            JObject a = r.account;
            if ((int)a["is_guest"] != 1)
            {
                a = NewAccount(new JObject());
                accounts.Add(a);
            }
            a["id"] = r["id"]; a["pw"] = r["pw"]; a["name"] = r["name"]; a["is_guest"] = 0;
            return Record(a);
        }
        Reply Logout(Request r)
        {
            sessions.Remove(r.sid);
            if ((int)r.account["is_guest"] == 1) accounts.Remove(r.account);
            return new Reply { cookie = "" };
        }
        Reply PrintSession(Request r)
        {
            return r.account == null ? new Reply { status = no_sess_value } : new Reply { recv = new JObject { ["session_id"] = r.sid } };
        }
        JObject OldAccount(Request r) { return accounts.FirstOrDefault(a => a["m_no"].ToString() == r["m_no"] && (string)a["id"] == r["m_id"]); }
        Reply CheckOldLogin(Request r)
        {
            var a = OldAccount(r);
            return new Reply { status = a == null ? no_matched_user : a["pw"] != null ? already_registed_old_id : success };
        }
        Reply EnrollOldLogin(Request r)
        {
            var a = OldAccount(r);
            if (a == null) return new Reply { status = no_matched_user };
            if (a["pw"] != null) return new Reply { status = already_registed_old_id };
            if (string.IsNullOrEmpty(r["pw"])) return new Reply { status = lack_of_parameters };
            a["pw"] = r["pw"]; a["os"] = r["os"] ?? a["os"]; a["lang"] = r["lang"] ?? a["lang"];
            return SignIn(a);
        }
        Reply ChangeName(Request r)
        {
            if (string.IsNullOrEmpty(r["name"])) return new Reply { status = lack_of_parameters };
            if (accounts.Any(a => a != r.account && (string)a["name"] == r["name"])) return new Reply { status = dup_name };
            r.account["name"] = r["name"];
            return new Reply();
        }

        // ---- wealth and progress ----
        static JArray Table(string name)
        {
            return JArray.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Data", name + ".json")));
        }
        Reply Enforce(Request r)
        {
            string id = r["id"] ?? "";
            JObject a = r.account;
            if (!counters.Contains(id)) return new Reply { status = lack_of_parameters };
            int level = (int)a[id], cost, percent;
            JToken row;
            switch (r["type"])
            {
                case "MONSTER":
                    row = Table("monster").FirstOrDefault(m => (string)m["id"] == id && (int)m["level"] == Math.Max(level, 1));
                    if (row == null || level >= (int)row["max_level"]) return new Reply { status = not_valid_item };
                    cost = level == 0 ? (int)row["open_gold"] : (int)row["user_levelup_gold"];
                    percent = level == 0 ? 100 : (int)row["user_levelup_percentage"];
                    break;
                case "SKILL":
                case "STONE":
                    row = Table(r["type"] == "SKILL" ? "skill_gold" : "stone_gold").FirstOrDefault(g => (int)g["level"] == level);
                    if (row == null || row[id] == null || (r["type"] == "SKILL" && level == 0)) return new Reply { status = not_valid_item };
                    cost = (int)row[id];
                    percent = (int)row["levelup_success_percentage"];
                    break;
                default:
                    return new Reply { status = lack_of_parameters };
            }
            if ((float)a["gold"] < cost) return new Reply { status = not_enough_gold };
            a["gold"] = (float)a["gold"] - cost;
            bool up = rng.Next(100) < percent;
            if (up) a[id] = level + 1;
            return new Reply { recv = new JObject { ["gold"] = a["gold"], ["need_gold"] = cost, ["is_levelup"] = up, ["percent"] = percent, [id] = a[id] } };
        }
        Reply SaveStage(Request r)
        {
            if (r["gold"] == null || r["level"] == null || r["exp"] == null || r["stage"] == null) return new Reply { status = lack_of_parameters };
            JObject a = r.account;
            a["gold"] = Num(r["gold"]); a["level"] = (int)Num(r["level"]); a["exp"] = Num(r["exp"]);
            a["open_stage"] = Math.Max((int)a["open_stage"], (int)Num(r["stage"]));
            return new Reply();
        }
        static Reply AddGold(Request r, float delta)
        {
            r.account["gold"] = (float)r.account["gold"] + delta;
            return new Reply { recv = new JObject { ["gold"] = r.account["gold"], ["gold_delta"] = delta } };
        }
        static Reply Rate(Request r)
        {
            r.account["rate_flag"] = (int)Num(r["rate_flag"]);
            return new Reply { recv = new JObject { ["rate_flag"] = r.account["rate_flag"] } };
        }
        static Reply SaveLineUp(Request r, string key)
        {
            JArray list;
            try { list = JArray.Parse(r["monsters"] ?? ""); } catch (JsonException) { return new Reply { status = lack_of_parameters }; }
            if (list.Any(m => !monsterIds.Contains((string)m))) return new Reply { status = not_valid_item };
            r.account[key] = list;
            return new Reply();
        }

        // ---- PVP ----
        Reply Seek(Request r)
        {
            var rivals = accounts.Where(a => a != r.account && ((JArray)a["pvp_monsters"]).Count > 0).ToList();
            return rivals.Count == 0 ? new Reply { status = cant_found_pvp_enermy } : Record(rivals[rng.Next(rivals.Count)]);
        }
        Reply SeekRevenge(Request r)
        {
            var a = accounts.FirstOrDefault(x => x["m_no"].ToString() == r["m_no_pvp"]);
            return a == null ? new Reply { status = cant_found_pvp_enermy } : Record(a);
        }
        static string LineUp(JObject a)
        {
            return new JArray(a["pvp_monsters"].Select(m => new JObject { ["name"] = m, ["level"] = a[(string)m] })).ToString(Formatting.None);
        }
        Reply AddMatch(Request r)
        {
            JObject me = r.account, rival = accounts.FirstOrDefault(x => x["m_no"].ToString() == r["m_no_pvp"]);
            if (rival == null || r["win_flag"] == null) return new Reply { status = cant_found_pvp_enermy };
            bool won = r["win_flag"] == "1";
            int win = (int)Num(r["win"]), lose = (int)Num(r["lose"]);
            me["pvp_ladder"] = Math.Max(0, (int)me["pvp_ladder"] + (won ? 10 : -10));
            rival["pvp_ladder"] = Math.Max(0, (int)rival["pvp_ladder"] + (won ? -10 : 10));
            if (r["revenge_flag"] == "1")
                foreach (var m in matches.Where(m => (int)m["m_no"] == (int)me["m_no"] && (int)m["pvp_m_no"] == (int)rival["m_no"])) m["revenge_flag"] = 0;
            string when = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            matches.Add(new JObject { ["m_no"] = me["m_no"], ["pvp_m_no"] = rival["m_no"], ["win_flag"] = won ? 1 : 0, ["revenge_flag"] = 0,
                ["win"] = win, ["lose"] = lose, ["reg_datetime"] = when, ["monsters"] = LineUp(me), ["pvp_monsters"] = LineUp(rival) });
            matches.Add(new JObject { ["m_no"] = rival["m_no"], ["pvp_m_no"] = me["m_no"], ["win_flag"] = won ? 0 : 1, ["revenge_flag"] = won ? 1 : 0,
                ["win"] = lose, ["lose"] = win, ["reg_datetime"] = when, ["monsters"] = LineUp(rival), ["pvp_monsters"] = LineUp(me) });
            return new Reply();
        }
        Reply History(Request r)
        {
            var list = new JArray();
            foreach (var m in matches.Where(m => (int)m["m_no"] == (int)r.account["m_no"]).Reverse())
            {
                var rival = accounts.FirstOrDefault(a => (int)a["m_no"] == (int)m["pvp_m_no"]);
                var rec = (JObject)m.DeepClone();
                rec["ladder"] = r.account["pvp_ladder"];
                rec["pvp_name"] = rival == null ? "" : rival["name"];
                rec["pvp_ladder"] = rival == null ? 0 : rival["pvp_ladder"];
                list.Add(rec);
            }
            return new Reply { recv = list };
        }
        Reply Rank(Request r)
        {
            var rank = new JArray(accounts.OrderByDescending(a => (int)a["pvp_ladder"]).Take(50)
                .Select(a => new JObject { ["name"] = a["name"], ["ladder"] = a["pvp_ladder"], ["monsters"] = LineUp(a) }));
            DateTime now = DateTime.UtcNow, monday = now.Date.AddDays(7 - ((int)now.DayOfWeek + 6) % 7);
            return new Reply { recv = new JObject { ["rank"] = rank, ["left_sec"] = (int)(monday - now).TotalSeconds } };
        }
    }
}
