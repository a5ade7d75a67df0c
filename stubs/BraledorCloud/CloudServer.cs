// Stand-in for the Braledor cloud REST service behind BraledorRestClient (Braledor.Api Cloud/Rest), which can't be had here.
// HttpListener on 127.0.0.1; keeps centres, members, analyses and memos in memory as JSON objects holding the
// form fields as posted, and answers from them. POST center/login (centerId, centerPassword) sets a session
// cookie; any other call without it is refused with 401, except joining a new centre (POST center and its
// e-mail check GET center/email, which answers 200 while the address is free) and the software version check.
// A posted analysisData packet is read with Braledor.Api's RemoteAnalyzeProtocol (as AnalysisRemoteDbApi does), so analyses,
// metas, activities, entity history and the analyser's previous results carry the measured values; a memo is
// answered as plain text (204 when there is none), as MemoRemoteDbApi does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Newtonsoft.Json.Linq;

namespace BraledorCloud
{
    public class CloudServer
    {
        private const string SessionCookie = "BRALEDOR_SESSION";
        private static readonly string[] Resources = { "center", "member", "analysis", "entity", "memo", "software" };
        private readonly HttpListener _listener = new HttpListener();
        private readonly object _lock = new object();
        private readonly Dictionary<string, JObject> _centers = new Dictionary<string, JObject>();   // centerId -> centre
        private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();    // cookie -> centerId
        private readonly List<JObject> _members = new List<JObject>();
        private readonly Dictionary<string, JObject> _analyses = new Dictionary<string, JObject>();  // memberId/stdDate
        private readonly Dictionary<string, JObject> _memos = new Dictionary<string, JObject>();     // memberId/stdDate
        private readonly Dictionary<string, JObject> _software = new Dictionary<string, JObject>();  // os/id/region
        private long _nextId = 1;

        public string BaseUrl { get; }

        /// <param name="port">0 picks a free port</param>
        public CloudServer(int port)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            BaseUrl = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(BaseUrl);
        }

        /// <summary>Registers a centre; json holds at least centerId and centerPassword.</summary>
        public void AddCenter(string json)
        {
            var center = JObject.Parse(json);
            lock (_lock) _centers[(string)center["centerId"]] = center;
        }

        /// <summary>What software/{os}/{id}/{region}/version/ answers (software_name, version, version_text).</summary>
        public void AddSoftwareVersion(string os, string id, string region, string json)
        {
            lock (_lock) _software[os + "/" + id + "/" + region] = JObject.Parse(json);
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
            JObject form = ReadForm(req);
            string[] all = req.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            int r = Array.FindIndex(all, x => Resources.Contains(x));
            string[] s = r < 0 ? new string[0] : all[r..];
            string session = req.Cookies[SessionCookie]?.Value;
            string method = req.HttpMethod;
            int status;
            object answer = null;
            lock (_lock)
            {
                if (s.Length == 0)
                    status = 404;
                else if (s[0] == "center" && method == "POST" && s.Length == 2 && s[1] == "login")
                    status = Login(form, ctx.Response, out answer);
                else if (s[0] == "center" && method == "POST" && s.Length == 1)
                    status = JoinCenter(form, out answer);
                else if (s[0] == "center" && method == "GET" && s.Length == 2 && s[1] == "email")
                    status = _centers.Values.Any(c => (string)c["centerEmail"] == (string)form["centerEmail"]) ? 409 : 200; // 가입 전 이메일 중복 확인
                else if (s[0] == "software")
                    status = Software(s, out answer); // 업데이트 확인은 로그인 전에 한다 (RemoteDbApi.Software has no session)
                else if (session == null || !_sessions.TryGetValue(session, out var centerId))
                    status = 401;
                else if (s[0] == "center" && s.Length == 2 && s[1] == "logout")
                    status = _sessions.Remove(session) ? 200 : 401;
                else
                    status = s[0] switch
                    {
                        "center" => Center(method, s, form, centerId, out answer),
                        "member" => Member(method, s, form, centerId, out answer),
                        "analysis" => Analysis(method, s, form, out answer),
                        "entity" => Entity(s, out answer),
                        _ => Memo(method, s, form, out answer)
                    };
            }
            ctx.Response.StatusCode = status;
            if (answer != null)
            {
                ctx.Response.ContentType = answer is JToken ? "application/json" : "text/plain";
                var bytes = Encoding.UTF8.GetBytes(answer.ToString());
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            ctx.Response.Close();
        }

        /// <summary>Query string and body (form-urlencoded, or multipart where a file part keeps its file name).</summary>
        private static JObject ReadForm(HttpListenerRequest req)
        {
            var form = new JObject();
            foreach (string key in req.QueryString.AllKeys.Where(k => k != null)) form[key] = req.QueryString[key];
            var buffer = new MemoryStream();
            req.InputStream.CopyTo(buffer);
            string contentType = req.ContentType ?? string.Empty;
            if (contentType.StartsWith("multipart/form-data"))
            {
                string boundary = "--" + contentType.Substring(contentType.IndexOf("boundary=") + 9).Trim('"');
                foreach (string part in Encoding.Latin1.GetString(buffer.ToArray()).Split(boundary))
                {
                    int split = part.IndexOf("\r\n\r\n");
                    if (split < 0) continue;
                    string head = part.Substring(0, split);
                    var file = Regex.Match(head, "filename=\"([^\"]*)\"");
                    form[Regex.Match(head, "[; ]name=\"([^\"]*)\"").Groups[1].Value] = file.Success
                        ? file.Groups[1].Value
                        : Encoding.UTF8.GetString(Encoding.Latin1.GetBytes(part.Substring(split + 4).TrimEnd('\r', '\n')));
                }
            }
            else
            {
                var body = HttpUtility.ParseQueryString(Encoding.UTF8.GetString(buffer.ToArray()));
                foreach (string key in body.AllKeys.Where(k => k != null)) form[key] = body[key];
            }
            return form;
        }

        private static string Now() => DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

        private static JObject Public(JObject center)
        {
            var copy = (JObject)center.DeepClone();
            copy.Remove("centerPassword");
            return copy;
        }

        #region center
        private int Login(JObject form, HttpListenerResponse response, out object answer)
        {
            answer = null;
            if (!_centers.TryGetValue((string)form["centerId"] ?? string.Empty, out var center)
                || (string)center["centerPassword"] != (string)form["centerPassword"])
                return 401;
            string session = Guid.NewGuid().ToString("N");
            _sessions[session] = (string)center["centerId"];
            response.SetCookie(new Cookie(SessionCookie, session, "/"));
            answer = Public(center);
            return 200;
        }

        // 응답 내용은 로고 파일 이름 (없으면 빈 문자열)
        private int JoinCenter(JObject form, out object answer)
        {
            answer = null;
            string id = (string)form["centerId"];
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty((string)form["centerPassword"])) return 400;
            if (_centers.ContainsKey(id)) return 409;
            form["joinDate"] = form["updateDate"] = Now();
            _centers[id] = form;
            answer = Logo(id, form);
            return 200;
        }

        private static string Logo(string id, JObject form)
        {
            string src = (string)form["centerLogoImgSrc"];
            if (!string.IsNullOrEmpty(src)) form["centerLogoImg"] = id + Path.GetExtension(src);
            return (string)form["centerLogoImg"] ?? string.Empty;
        }

        private int Center(string method, string[] s, JObject form, string sessionCenter, out object answer)
        {
            answer = null;
            string id = s.Length > 2 || (s.Length == 2 && s[1] != "count") ? s[1] : sessionCenter;
            if (!_centers.TryGetValue(id, out var center)) return 404;
            var members = _members.Where(m => (string)m["centerId"] == id).ToList();
            if (s[^1] == "count")
            {
                answer = members.Count.ToString();
                return 200;
            }
            if (s.Length > 2 && s[2] == "groups")
            {
                answer = new JArray(members.Select(m => (string)m["groupName"]).Where(g => !string.IsNullOrEmpty(g)).Distinct());
                return 200;
            }
            if (s.Length > 2 && s[2] == "members")
            {
                string q = (string)form["q"];
                var found = members.Where(m => string.IsNullOrEmpty(q)
                    || ((string)m["name"] ?? string.Empty).Contains(q, StringComparison.OrdinalIgnoreCase)
                    || ((string)m["idNumber"] ?? string.Empty).Contains(q, StringComparison.OrdinalIgnoreCase)).ToList();
                string[] sort = ((string)form["sort"] ?? string.Empty).Split(',');
                if (sort[0].Length > 0)
                {
                    found = found.OrderBy(m => (string)m[sort[0]] ?? string.Empty, StringComparer.Ordinal).ToList();
                    if (sort.Length > 1 && sort[1].Equals("desc", StringComparison.OrdinalIgnoreCase)) found.Reverse();
                }
                int size = (int?)form["size"] ?? found.Count;
                var page = new JArray(found.Skip(((int?)form["page"] ?? 0) * size).Take(size));
                answer = s.Length > 3 && s[3] == "search" ? new JObject { ["totalCount"] = found.Count, ["members"] = page } : page;
                return 200;
            }
            if (method == "PUT" || method == "POST")
            {
                if (form["centerPasswordNew"] != null)
                {
                    if ((string)form["centerPassword"] != (string)center["centerPassword"]) return 400;
                    form["centerPassword"] = form["centerPasswordNew"];
                    form.Remove("centerPasswordNew");
                }
                Logo(id, form);
                form["updateDate"] = Now();
                center.Merge(form);
            }
            answer = Public(center);
            return 200;
        }
        #endregion

        #region member
        private JObject FindMember(string centerId, string id) => _members.FirstOrDefault(m =>
            (centerId == null || (string)m["centerId"] == centerId) && ((string)m["memberId"] == id || (string)m["idNumber"] == id));

        private int Member(string method, string[] s, JObject form, string sessionCenter, out object answer)
        {
            answer = null;
            if (s.Length < 2) return 404;
            if (method == "POST")
            {
                if (!_centers.ContainsKey(s[1])) return 404;
                form["id"] = _nextId;
                form["memberId"] = (_nextId++).ToString();
                form["centerId"] = s[1];
                form["joinDate"] = form["updateDate"] = Now();
                _members.Add(form);
                answer = form;
                return 200;
            }
            var member = FindMember(s.Length > 2 ? s[1] : sessionCenter, s[^1]);
            if (member == null) return 404;
            if (method == "PUT")
            {
                form["updateDate"] = Now();
                member.Merge(form);
            }
            else if (method == "DELETE")
            {
                string memberId = (string)member["memberId"];
                _members.Remove(member);
                foreach (var key in _analyses.Keys.Concat(_memos.Keys).Where(k => k.StartsWith(memberId + "/")).ToList())
                {
                    _analyses.Remove(key);
                    _memos.Remove(key);
                }
            }
            answer = member;
            return 200;
        }
        #endregion

        #region analysis, entity, memo, software
        private IEnumerable<JObject> AnalysesOf(string memberId, string from = "", string to = "\uffff") => _analyses.Values
            .Where(a => (string)a["MEMBERID"] == memberId
                && string.CompareOrdinal((string)a["STDDATE"], from) >= 0 && string.CompareOrdinal((string)a["STDDATE"], to) <= 0)
            .OrderBy(a => (string)a["STDDATE"], StringComparer.Ordinal);

        private int Analysis(string method, string[] s, JObject form, out object answer)
        {
            answer = null;
            if (s.Length == 3 && s[1] == "count")
                answer = AnalysesOf(s[2]).Count().ToString();
            else if (s.Length == 4 && s[1] == "meta")
                answer = _analyses.TryGetValue(s[2] + "/" + s[3], out var one) ? one : null;
            else if (s.Length == 5 && s[1] == "meta")
                answer = new JArray(AnalysesOf(s[2], s[3], s[4]));
            else if (s.Length == 4 && s[2] == "accumulation")
            {
                // 측정기에 보낼 이전 결과 : AnalysisRemoteDbApi.AccumulateData 와 같이 회원의 모든 측정, code(장비)의 프로토콜로
                var list = AnalysesOf(s[1]).Select(a => a.ToObject<Analysis>()).ToList();
                if (list.Count == 0) return 500;
                string protocol = RemoteAnalyzeProtocol.IsBCSeriesProtocolType((string)form["code"] ?? string.Empty);
                answer = JObject.FromObject(RemoteAnalyzeProtocol.GetPreviousMeasureResult(list, protocol.StartsWith("REV3") || protocol.StartsWith("REV4")));
            }
            else if (s.Length == 3 && s[2] == "activities")
            {
                var list = AnalysesOf(s[1]).Reverse().Select(a => new JObject
                {
                    ["memberId"] = a["MEMBERID"], ["stdDate"] = a["STDDATE"], ["analysisDate"] = a["AnalysisDate"], ["isKgLb"] = a["Member"]["isKgLb"],
                    ["weight"] = a["Weight"]["Value"], ["bodyFatMass"] = a["BodyFatMass"]["Value"], ["muscleMass"] = a["MuscleMass"]["Value"]
                });
                answer = new JObject { ["totalActivityCount"] = list.Count(), ["joinDate"] = FindMember(null, s[1])?["joinDate"], ["activityList"] = new JArray(list) };
            }
            else if (s.Length == 2 && method == "POST")
            {
                string std = (string)form["stdDate"], packet = (string)form["analysisData"] ?? string.Empty;
                if (string.IsNullOrEmpty(std)) return 400;
                var member = FindMember(null, s[1]);
                if (member == null) return 404;
                string protocol = RemoteAnalyzeProtocol.IsBCSeriesProtocolType(packet.Split(',')[0]);
                JObject analysis;
                try { analysis = JObject.Parse(new RemoteAnalyzeProtocol(protocol).ConvertToJsonString(packet, (string)form["isKgLb"] ?? (string)member["isKgLb"] ?? "0", protocol)); }
                catch (Exception) { return 400; } // 측정 데이터가 아님
                analysis["Id"] = _nextId++;
                analysis["MEMBERID"] = s[1]; // RestSharp 는 이름을 대소문자 구분 없이 읽는다 : Meta.MemberId/StdDate 도 이 값
                analysis["STDDATE"] = std;
                analysis["AnalysisDate"] = form["analysisDate"];
                analysis["IdNumber"] = member["idNumber"];
                analysis["Member"] = member.DeepClone();
                _analyses[s[1] + "/" + std] = analysis;
                answer = analysis;
            }
            else if (s.Length == 3 && _analyses.TryGetValue(s[1] + "/" + s[2], out var analysis))
            {
                if (method == "DELETE")
                {
                    _analyses.Remove(s[1] + "/" + s[2]);
                    _memos.Remove(s[1] + "/" + s[2]);
                }
                answer = analysis;
            }
            return answer == null ? 404 : 200;
        }

        // entity/{name}/{id}/{date} 또는 entity/{name}/{id}/{from}/{to}: 측정일과 그 항목 (Weight 면 Value, BoundaryStandard, ...)
        private int Entity(string[] s, out object answer)
        {
            answer = null;
            if (s.Length < 4) return 404;
            var list = AnalysesOf(s[2], s[3], s.Length > 4 ? s[4] : s[3]).Select(a =>
            {
                var entity = a.Properties().FirstOrDefault(p => p.Name.Equals(s[1], StringComparison.OrdinalIgnoreCase))?.Value.DeepClone() as JObject ?? new JObject();
                entity["STDDATE"] = a["STDDATE"];
                return entity;
            }).ToList();
            if (s.Length > 4) answer = new JArray(list);
            else answer = list.FirstOrDefault();
            return list.Count == 0 ? 204 : 200; // EntityRemoteDbApi 와 같이 기간에 측정이 없으면 NoContent
        }

        private int Memo(string method, string[] s, JObject form, out object answer)
        {
            answer = null;
            if (s.Length != 3) return 404;
            string key = s[1] + "/" + s[2];
            if (method == "POST")
                _memos[key] = new JObject { ["content"] = form["content"], ["memberId"] = s[1], ["stdDate"] = s[2] };
            else if (method == "PUT" && _memos.ContainsKey(key))
                _memos[key]["content"] = form["content"];
            if (!_memos.TryGetValue(key, out var memo)) return method == "GET" ? 204 : 404;
            if (method == "DELETE") _memos.Remove(key);
            answer = (string)memo["content"]; // Memo.xaml.cs 는 응답 내용을 그대로 메모로 보인다
            return 200;
        }

        // software/{os}/{id}/{region}/version/
        private int Software(string[] s, out object answer)
        {
            answer = null;
            if (s.Length != 5 || s[4] != "version") return 404;
            answer = _software.TryGetValue(s[1] + "/" + s[2] + "/" + s[3], out var v) ? v : null;
            return answer == null ? 204 : 200; // 등록된 버전이 없으면 NoContent : 버전 화면은 최신으로 본다
        }
        #endregion
    }

    public static class Program
    {
        /// <summary>BraledorCloud port [seed.json: {"centers": [{centerId, centerPassword, ...}], "software": {"os/id/region": {software_name, version, version_text}}}]</summary>
        public static void Main(string[] args)
        {
            var server = new CloudServer(int.Parse(args[0]));
            if (args.Length > 1)
            {
                var seed = JObject.Parse(File.ReadAllText(args[1]));
                foreach (var center in seed["centers"] ?? new JArray()) server.AddCenter(center.ToString());
                foreach (var p in ((JObject)seed["software"] ?? new JObject()).Properties())
                {
                    var k = p.Name.Split('/');
                    server.AddSoftwareVersion(k[0], k[1], k[2], p.Value.ToString());
                }
            }
            server.Start();
            Console.WriteLine("Braledor cloud stand-in listening on " + server.BaseUrl);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            stop.WaitOne();
            server.Stop();
        }
    }
}
