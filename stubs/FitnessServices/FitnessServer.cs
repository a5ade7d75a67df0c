// Stand-in for the eGym v1, eGym 2.0 and Dalrarel/Milon REST services, which can't be had here.
// HttpListener on 127.0.0.1; keeps members and what is posted in memory and answers finds from it.
// Checks the headers the clients send: eGym v1 "Basic <vendor id>", eGym 2.0 "Basic <vendor id>"
// for oauth/token and "Bearer <token>" after, Dalrarel "DALRAREL-API-KEY" (Milon: MILON-API-KEY).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FitnessServices
{
    public class FitnessServer
    {
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _vendorId;
        private readonly string _apiKey;
        private readonly object _lock = new object();
        private readonly Dictionary<string, JObject> _members = new Dictionary<string, JObject>();      // rfid / card -> member
        private readonly Dictionary<string, string> _tokens = new Dictionary<string, string>();         // access_token -> rfid
        private readonly Dictionary<string, List<JObject>> _uploads = new Dictionary<string, List<JObject>>(); // "rfid/kind" -> bodies

        public string BaseUrl { get; }

        /// <param name="port">0 picks a free port</param>
        public FitnessServer(int port, string vendorId, string apiKey)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            _vendorId = vendorId;
            _apiKey = apiKey;
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
        }

        /// <summary>Registers a member under its RFID (eGym) or card id (Dalrarel).</summary>
        public void AddMember(string rfid, string json)
        {
            lock (_lock) _members[rfid] = JObject.Parse(json);
        }

        /// <summary>What was posted for a member: kind is "bodydata" (eGym v1), the last path segment (eGym 2.0) or the type (Dalrarel).</summary>
        public IList<JObject> Uploads(string rfid, string kind)
        {
            lock (_lock) return _uploads.TryGetValue(rfid + "/" + kind, out var list) ? list.ToList() : new List<JObject>();
        }

        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext ctx;
                    try { ctx = await _listener.GetContextAsync(); }
                    catch (Exception) { break; }
                    _ = Task.Run(() => Handle(ctx));
                }
            });
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Handle(HttpListenerContext ctx)
        {
            var req = ctx.Request;
            string body = new StreamReader(req.InputStream).ReadToEnd();
            string[] seg = req.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string auth = req.Headers["Authorization"] ?? string.Empty;
            string apiKey = req.Headers["DALRAREL-API-KEY"] ?? req.Headers["MILON-API-KEY"];
            int status;
            JToken answer;
            lock (_lock)
            try
            {
                if (apiKey != null)
                    status = Dalrarel(apiKey, req.HttpMethod, seg, body, out answer);
                else if (auth.StartsWith("Bearer "))
                    status = EGym20(auth.Substring(7), req.HttpMethod, seg, body, out answer);
                else if (auth != "Basic " + _vendorId)
                    status = Answer(401, null, out answer);
                else if (seg.Length > 1 && seg[^2] == "oauth" && seg[^1] == "token")
                    status = Token(HttpUtility.ParseQueryString(body), out answer);
                else
                    status = EGym(req.HttpMethod, seg, req.QueryString["rfid"], body, out answer);
            }
            catch (JsonReaderException ex)
            {
                status = Answer(400, new JObject { ["error"] = "invalid JSON: " + ex.Message }, out answer);
            }
            ctx.Response.StatusCode = status;
            if (answer != null)
            {
                ctx.Response.ContentType = "application/json";
                var bytes = System.Text.Encoding.UTF8.GetBytes(answer.ToString());
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            ctx.Response.Close();
        }

        private static int Answer(int status, JToken body, out JToken answer)
        {
            answer = body;
            return status;
        }

        private void Upload(string rfid, string kind, string body)
        {
            string key = rfid + "/" + kind;
            if (!_uploads.ContainsKey(key)) _uploads[key] = new List<JObject>();
            _uploads[key].Add(JObject.Parse(body));
        }

        // eGym v1: GET {resource}/{id}?rfid=&rfidFormat=, POST {resource}/{id}?rfid=&rfidFormat= (member), POST {resource}/{id}/{userid}/bodydata/
        private int EGym(string method, string[] seg, string rfid, string body, out JToken answer)
        {
            if (method == "POST" && seg[^1] == "bodydata")
            {
                string userId = seg[^2];
                string key = _members.Keys.FirstOrDefault(k => k == userId || (string)_members[k]["userId"] == userId);
                if (key == null) return Answer(404, null, out answer);
                Upload(key, "bodydata", body);
                return Answer(200, null, out answer);
            }
            if (string.IsNullOrEmpty(rfid)) return Answer(400, new JObject { ["error"] = "rfid missing" }, out answer);
            if (method == "POST")
            {
                _members[rfid] = JObject.Parse(body);   // the posted member replaces the stored one
                return Answer(200, _members[rfid], out answer);
            }
            return _members.TryGetValue(rfid, out var found) ? Answer(200, found, out answer) : Answer(404, null, out answer);
        }

        // eGym 2.0: POST {resource}/oauth/token (form rfid, rfid_format, grant_type, serial_number, machine_type)
        private int Token(System.Collections.Specialized.NameValueCollection form, out JToken answer)
        {
            string rfid = form["rfid"];
            if (string.IsNullOrEmpty(form["grant_type"]) || string.IsNullOrEmpty(rfid)) return Answer(400, new JObject { ["error"] = "invalid_request" }, out answer);
            if (!_members.ContainsKey(rfid)) return Answer(404, null, out answer);
            string token = Guid.NewGuid().ToString("N");
            _tokens[token] = rfid;
            return Answer(200, new JObject
            {
                ["access_token"] = token,
                ["token_type"] = "bearer",
                ["expiration_time"] = DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds().ToString()
            }, out answer);
        }

        // eGym 2.0 with the token: GET {resource}/users (member), POST {resource}/{id} (analysis)
        private int EGym20(string token, string method, string[] seg, string body, out JToken answer)
        {
            if (!_tokens.TryGetValue(token, out var rfid)) return Answer(401, null, out answer);
            if (method == "GET") return Answer(200, _members[rfid], out answer);
            Upload(rfid, seg[^1], body);
            return Answer(200, null, out answer);
        }

        // Dalrarel: GET {resource}/t/{card}/user, PUT {resource}/t/{card}/{type}
        private int Dalrarel(string apiKey, string method, string[] seg, string body, out JToken answer)
        {
            if (apiKey != _apiKey) return Answer(401, null, out answer);
            if (seg.Length < 3 || seg[^3] != "t") return Answer(404, null, out answer);
            if (!_members.TryGetValue(seg[^2], out var member)) return Answer(404, null, out answer);
            if (method == "GET" && seg[^1] == "user") return Answer(200, member, out answer);
            if (method != "PUT") return Answer(405, null, out answer);
            Upload(seg[^2], seg[^1], body);
            return Answer(200, null, out answer);
        }
    }

    public static class Program
    {
        /// <summary>FitnessServices port [vendorId] [apiKey] [members.json: {"rfid or card": {member}, ...}]</summary>
        public static void Main(string[] args)
        {
            var server = new FitnessServer(int.Parse(args[0]), args.Length > 1 ? args[1] : "vendor", args.Length > 2 ? args[2] : "apikey");
            if (args.Length > 3)
                foreach (var p in JObject.Parse(File.ReadAllText(args[3])).Properties())
                    server.AddMember(p.Name, p.Value.ToString());
            server.Start();
            Console.WriteLine("eGym / eGym 2.0 / Dalrarel stand-in listening on " + server.BaseUrl);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
        }
    }
}
