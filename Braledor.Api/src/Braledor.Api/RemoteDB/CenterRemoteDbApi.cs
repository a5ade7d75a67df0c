/*
 * Answers the center API locally instead of over HTTP. The single center account lives as indented
 * JSON in a file under the given app-data folder. Member counts, group names and member searches
 * are read from the Firebird database through the connection passed in. Each operation has a
 * synchronous form returning a RemoteResponse whose HTTP status code reports the outcome. It also
 * has a callback form that runs the synchronous form first and then hands the finished response to
 * the callback on a new thread. Find also routes requests, choosing center lookup, e-mail
 * duplicate check or member search from the id text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Braledor.Api.Model;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using RestSharp;

namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// 로컬 센터 정보 : 센터 계정은 localAppDataPath 의 center.json 하나, 회원/그룹/건수는 DB(RMEM, AANY)에서 조회한다.
    /// </summary>
    internal class CenterRemoteDbApi : ICenterApi
    {
        public const string CenterFileName = "center.json";

        public event UpdateEventHandler UpdateHandler;

        /// <summary>
        /// Commands run on this connection as given; nothing in this class opens or closes it.
        /// </summary>
        private readonly FbConnection _database;
        private readonly string _centerFilePath;
        private readonly string _isKgLb;

        // 회원 검색 정렬 항목 -> RMEM 컬럼
        private static readonly Dictionary<string, string> SortColumns = new Dictionary<string, string>
        {
            { "idNumber", "IdNumber" }, { "groupName", "GroupName" }, { "name", "Name" }, { "birthday", "Birthday" },
            { "sex", "Sex" }, { "height", "Height" }, { "weight", "Weight" }, { "goalWeight", "GoalWeight" }, { "stdDate", "SDATE_VALUE" }
        };

        public CenterRemoteDbApi(FbConnection database, string localAppDataPath, string TmpIsKgLb)
        {
            _database = database;
            // A null folder yields the bare file name, which resolves against the current
            // directory.
            _centerFilePath = Path.Combine(localAppDataPath ?? string.Empty, CenterFileName);
            _isKgLb = TmpIsKgLb;
        }

        public void StopProcess()
        {
        }

        #region [[ 센터 계정 ]]
        private Center ReadCenter()
        {
            // A missing file yields null, which every caller here treats as no center registered.
            // Malformed JSON makes the deserializer throw.
            return File.Exists(_centerFilePath) ? JsonConvert.DeserializeObject<Center>(File.ReadAllText(_centerFilePath)) : null;
        }

        private void WriteCenter(Center center)
        {
            // The whole file is rewritten on every save, so the center object passed in must
            // already carry every field to keep.
            File.WriteAllText(_centerFilePath, JsonConvert.SerializeObject(center, Formatting.Indented));
        }

        /// <summary>센터 계정 삭제 (전체 데이터 삭제시)</summary>
        public void DropCenter()
        {
            if (File.Exists(_centerFilePath))
            {
                File.Delete(_centerFilePath);
            }
        }

        private static bool IsCenterId(Center center, string id)
        {
            // The id comparison ignores case, and a null center never matches.
            return center != null && string.Equals(center.CenterId, id, StringComparison.OrdinalIgnoreCase);
        }

        public IRestResponse SignIn(string id, string password)
        {
            Logger.Instance.WriteLogInfo("=> API", "CenterRemoteDbApi SignIn");
            Center center = ReadCenter();
            // OK requires both checks: the id matches ignoring case, and the password matches with
            // exact ordinal equality. So "Center1" signs in as "center1", but a password that
            // differs only in case gets Unauthorized. No center file also gives Unauthorized.
            return new RemoteResponse
            {
                StatusCode = IsCenterId(center, id) && center.CenterPassword == password ? HttpStatusCode.OK : HttpStatusCode.Unauthorized
            };
        }

        public RestRequestAsyncHandle SignIn(string id, string password, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Callback(SignIn(id, password), callback);
        }

        public IRestResponse SignOut()
        {
            // No session state is kept, so sign-out always reports OK.
            return new RemoteResponse { StatusCode = HttpStatusCode.OK };
        }

        public RestRequestAsyncHandle SignOut(Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Callback(SignOut(), callback);
        }

        public IRestResponse<Center> Find(string id)
        {
            return Find(id, null);
        }

        /// <summary>
        /// "" : 등록된 센터, "email" : centerEmail 사용 가능(OK)/중복(Conflict), "{센터}/members/search" : 회원 검색, 그 외 : 센터 아이디
        /// </summary>
        public IRestResponse<Center> Find(string id, Dictionary<string, object> parameters)
        {
            id = id ?? string.Empty;
            // The search route is chosen before the center file is read, so member search works
            // even with no center registered.
            if (id.EndsWith("/members/search"))
            {
                return SearchMembers(parameters ?? new Dictionary<string, object>());
            }

            Center center = ReadCenter();
            if (id.Equals("email"))
            {
                // Any value stored under centerEmail must be a string or the cast throws. A
                // missing key compares against the empty string.
                string email = parameters != null && parameters.ContainsKey("centerEmail") ? (string)parameters["centerEmail"] : string.Empty;
                bool isDuplicate = center != null && string.Equals(center.CenterEmail, email, StringComparison.OrdinalIgnoreCase);
                return new RemoteResponse<Center> { StatusCode = isDuplicate ? HttpStatusCode.Conflict : HttpStatusCode.OK };
            }

            // An empty id returns the registered center regardless of its id. Any other id must
            // match, and a mismatch or missing file gives NoContent.
            if (center != null && (id.Length == 0 || IsCenterId(center, id)))
            {
                return new RemoteResponse<Center> { StatusCode = HttpStatusCode.OK, Data = center, Content = JsonConvert.SerializeObject(center) };
            }
            return new RemoteResponse<Center> { StatusCode = HttpStatusCode.NoContent };
        }

        public RestRequestAsyncHandle Find(string id, Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback)
        {
            return Callback(Find(id, parameters), callback);
        }

        /// <summary>센터 등록 (기존 센터를 대신함). Content = 로고 파일 이름</summary>
        public IRestResponse<Center> Create(Dictionary<string, object> parameters)
        {
            Logger.Instance.WriteLogInfo("=> API", "CenterRemoteDbApi Create");
            string now = DateTime.Now.ToString("yyyyMMddHHmmss");
            // Create always starts from a fresh Center, replacing any existing one. Fields absent
            // from parameters stay null; only JoinDate and UpdateDate are stamped.
            var center = new Center { JoinDate = now };
            SetCenter(center, parameters);
            WriteCenter(center);

            return new RemoteResponse<Center>
            {
                StatusCode = HttpStatusCode.OK,
                Data = center,
                Content = string.IsNullOrEmpty(center.CenterLogoImgSrc) ? string.Empty : Path.GetFileName(center.CenterLogoImgSrc)
            };
        }

        public RestRequestAsyncHandle Create(Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback)
        {
            return Callback(Create(parameters), callback);
        }

        /// <summary>센터 정보 변경, "resetPassword" 는 centerPasswordNew 로 비밀번호 변경</summary>
        public IRestResponse Update(string id, Dictionary<string, object> parameters, Method method = Method.PUT)
        {
            return UpdateCenter(id, parameters);
        }

        public RestRequestAsyncHandle Update(string id, Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback, Method method = Method.PUT)
        {
            return Callback(UpdateCenter(id, parameters), callback);
        }

        private RemoteResponse<Center> UpdateCenter(string id, Dictionary<string, object> parameters)
        {
            Logger.Instance.WriteLogInfo("=> API", "CenterRemoteDbApi Update : " + id);
            Center center = ReadCenter();
            // The "resetPassword" id skips the id match but still requires a registered center.
            if (center == null || !(id == "resetPassword" || IsCenterId(center, id)))
            {
                return new RemoteResponse<Center> { StatusCode = HttpStatusCode.NotFound };
            }

            // 규칙(6자 이상)에 맞지 않는 새 비밀번호는 거절하고 기존 비밀번호를 유지한다
            if (parameters.ContainsKey("centerPasswordNew") && ((parameters["centerPasswordNew"] as string)?.Length ?? 0) < 6)
            {
                return new RemoteResponse<Center> { StatusCode = HttpStatusCode.BadRequest };
            }

            SetCenter(center, parameters);
            // This runs after SetCenter, so centerPasswordNew overrides any centerPassword sent in
            // the same request.
            if (parameters.ContainsKey("centerPasswordNew"))
            {
                center.CenterPassword = (string)parameters["centerPasswordNew"];
            }
            WriteCenter(center);
            return new RemoteResponse<Center> { StatusCode = HttpStatusCode.OK, Data = center };
        }

        private static void SetCenter(Center center, Dictionary<string, object> parameters)
        {
            // When a key is present, its value is cast to string, so a null value clears the field
            // and a non-string value throws. When the key is absent, the current value is kept.
            string Get(string key, string value) => parameters.ContainsKey(key) ? (string)parameters[key] : value;

            center.CenterId = Get("centerId", center.CenterId);
            center.CenterPassword = Get("centerPassword", center.CenterPassword);
            center.CenterName = Get("centerName", center.CenterName);
            center.CenterAddress = Get("centerAddress", center.CenterAddress);
            center.CenterAddressEtc = Get("centerAddressEtc", center.CenterAddressEtc);
            center.CenterPhone = Get("centerPhone", center.CenterPhone);
            center.CenterEmail = Get("centerEmail", center.CenterEmail);
            center.CenterLogoImgSrc = Get("centerLogoImgSrc", center.CenterLogoImgSrc);
            center.CenterEgymURL = Get("centerEgymURL", center.CenterEgymURL);
            center.CenterBasicAuth = Get("centerBasicAuth", center.CenterBasicAuth);
            // UpdateDate is re-stamped on every SetCenter, both on create and on update.
            center.UpdateDate = DateTime.Now.ToString("yyyyMMddHHmmss");
        }
        #endregion

        #region [[ 회원 / 측정 건수, 그룹, 회원 검색 ]]
        /// <summary>path "members" : 회원 수, 그 외 : 측정 건수</summary>
        public int Count(string id, string path)
        {
            // Only the member count is filtered by IsKgLb; the analysis count covers every
            // non-deleted AANY row.
            string query = "members".Equals(path)
                ? " SELECT count(*) FROM rmem WHERE rmem.\"IsDel\" = 0 AND rmem.\"IsKgLb\" = @IsKgLb "
                : " SELECT count(*) FROM aany WHERE aany.\"IsDel\" = 0 ";
            return ExecuteCount(query, null);
        }

        public RestRequestAsyncHandle Count(string id, string path, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Callback(new RemoteResponse { StatusCode = HttpStatusCode.OK, Content = Count(id, path).ToString() }, callback);
        }

        public int SearchCount(string id, string path, Dictionary<string, object> parameters)
        {
            // The total uses the same condition as SearchMembers and ignores size and page. So it
            // reports all matches, for example 45 even when a page shows 20.
            return ExecuteCount(" SELECT count(*) FROM rmem WHERE " + SearchCondition, GetQuery(parameters));
        }

        public int GetAnaysisCount(string memberId)
        {
            using (var command = new FbCommand(" SELECT count(*) FROM aany WHERE aany.\"IsDel\" = 0 AND aany.\"MEMBERID\" = @MemberId ", _database))
            {
                // A null memberId is bound as an empty string.
                command.Parameters.AddWithValue("@MemberId", memberId ?? string.Empty);
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>회원 분류(그룹) 이름 목록 (JSON 배열)</summary>
        public IRestResponse Groups(string id)
        {
            var groups = new List<string>();
            // Group names are distinct and non-empty; NULL names also drop out, since NULL <> ''
            // is not true. This query does not filter by IsKgLb.
            using (var command = new FbCommand(" SELECT DISTINCT rmem.\"GroupName\" FROM rmem WHERE rmem.\"IsDel\" = 0 AND rmem.\"GroupName\" <> '' ", _database))
            using (FbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    groups.Add(reader[0].ToString());
                }
            }
            return new RemoteResponse { StatusCode = HttpStatusCode.OK, ContentType = "application/json", Content = JsonConvert.SerializeObject(groups) };
        }

        public RestRequestAsyncHandle Groups(string id, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Callback(Groups(id), callback);
        }

        private const string SearchCondition =
            " rmem.\"IsDel\" = 0 AND rmem.\"IsKgLb\" = @IsKgLb AND (rmem.\"IdNumber\" CONTAINING @q OR rmem.\"Name\" CONTAINING @q " +
            " OR rmem.\"Phone\" CONTAINING @q OR rmem.\"GroupName\" CONTAINING @q) ";

        private static string GetQuery(Dictionary<string, object> parameters)
        {
            // A missing q key, a null parameters map or a null value all give an empty string.
            return parameters != null && parameters.ContainsKey("q") ? parameters["q"]?.ToString() ?? string.Empty : string.Empty;
        }

        private int ExecuteCount(string query, string q)
        {
            using (var command = new FbCommand(query, _database))
            {
                // @IsKgLb is bound only when the query text uses it. @q is bound only for search
                // counts, where a non-null q is passed.
                if (query.Contains("@IsKgLb")) command.Parameters.AddWithValue("@IsKgLb", _isKgLb ?? string.Empty);
                if (q != null) command.Parameters.AddWithValue("@q", q);
                return Convert.ToInt32(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// 회원 검색 (q, size, page, sort="항목,desc|inc") : Content = {"totalCount":n,"members":[...]}
        /// </summary>
        private IRestResponse<Center> SearchMembers(Dictionary<string, object> parameters)
        {
            Logger.Instance.WriteLogInfo("=> API", "CenterRemoteDbApi SearchMembers");
            string q = GetQuery(parameters);
            // A size of 0 or a missing size turns paging off. Pages are zero-based: size 20, page
            // 2 gives FIRST 20 SKIP 40.
            int size = parameters.ContainsKey("size") ? Convert.ToInt32(parameters["size"]) : 0;
            int page = parameters.ContainsKey("page") ? Convert.ToInt32(parameters["page"]) : 0;
            // Examples: "name,inc" gives Name ASC, "weight" gives Weight DESC and "foo,inc" gives
            // SDATE_VALUE ASC. Any direction other than exactly "inc" sorts descending.
            string[] sort = (parameters.ContainsKey("sort") ? parameters["sort"]?.ToString() ?? string.Empty : string.Empty).Split(',');
            string column = SortColumns.ContainsKey(sort[0]) ? SortColumns[sort[0]] : "SDATE_VALUE";
            string direction = sort.Length > 1 && sort[1].Equals("inc") ? "ASC" : "DESC";

            // Size and page are ints, so only digits are concatenated here, and the column comes
            // from SortColumns. AnalysisCount is a per-row subquery counting that member's
            // non-deleted AANY rows.
            string query = " SELECT " + (size > 0 ? "FIRST " + size + " SKIP " + (size * page) : string.Empty) + " rmem.*, " +
                           " (SELECT count(*) FROM aany WHERE aany.\"MEMBERID\" = rmem.\"MemberId\" AND aany.\"IsDel\" = 0) AS \"AnalysisCount\" " +
                           " FROM rmem WHERE " + SearchCondition +
                           " ORDER BY rmem.\"" + column + "\" " + direction;

            var members = new List<Member>();
            using (var command = new FbCommand(query, _database))
            {
                command.Parameters.AddWithValue("@IsKgLb", _isKgLb ?? string.Empty);
                command.Parameters.AddWithValue("@q", q);
                using (FbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        members.Add(ReadMember(reader));
                    }
                }
            }

            // The response's Data stays null. Callers get the page and the unpaged total only as
            // the JSON text in Content.
            string content = JsonConvert.SerializeObject(new { totalCount = SearchCount(string.Empty, string.Empty, parameters), members });
            return new RemoteResponse<Center> { StatusCode = HttpStatusCode.OK, ContentType = "application/json", Content = content };
        }

        private static Member ReadMember(FbDataReader reader)
        {
            // The direct (decimal) casts need non-null numeric columns; a NULL value arrives as
            // DBNull and makes the cast throw InvalidCastException.
            var member = new Member
            {
                MemberId = reader["MemberId"].ToString(),
                IdNumber = reader["IdNumber"].ToString(),
                Name = reader["Name"].ToString(),
                Birthday = reader["Birthday"].ToString(),
                Sex = reader["Sex"].ToString(),
                Height = (decimal)reader["Height"],
                GroupName = reader["GroupName"].ToString(),
                Email = reader["Email"].ToString(),
                Phone = reader["Phone"].ToString(),
                StandardWeight = (decimal)reader["StandardWeight"],
                Weight = (decimal)reader["Weight"],
                GoalWeight = (decimal)reader["GoalWeight"],
                GoalDate = reader["GoalDate"].ToString(),
                Priority = reader["Priority"].ToString(),
                JoinDate = reader["JoinDate"].ToString(),
                UpdateDate = reader["UpdateDate"].ToString(),
                PlayerGroup = reader["PlayerGroup"].ToString(),
                PlayerNumber = reader["PlayerNumber"].ToString(),
                PlayerPosition = reader["PlayerPosition"].ToString(),
                IsKgLb = reader["IsKgLb"].ToString()
            };

            // 최근 측정 정보 (RMEM 에 저장된 마지막 측정값)
            if (!string.IsNullOrEmpty(reader["SDATE_VALUE"].ToString()))
            {
                member.RecentActivity = new RecentActivity
                {
                    MemberId = member.MemberId,
                    StdDate = reader["SDATE_VALUE"].ToString(),
                    ShortMemo = reader["CONTENT"].ToString(),
                    SkeletalMuscleMass = (decimal)reader["SMM_VALUE"],
                    MuscleMass = (decimal)reader["SLM_VALUE"],
                    LeanBodyMass = (decimal)reader["LBM_VALUE"],
                    TotalBodyWater = (decimal)reader["TBW_VALUE"],
                    WeightRecommend = (decimal)reader["WEIGHT_RECOM"],
                    AnalysisCount = Convert.ToDecimal(reader["AnalysisCount"]),
                    IsKgLb = member.IsKgLb
                };
            }
            return member;
        }
        #endregion

        /// <summary>
        /// The response is fully built before the thread starts, and the callback runs on that new
        /// thread. UI code inside the callback must marshal back to its own thread.
        /// </summary>
        private static RestRequestAsyncHandle Callback<T>(T response, Action<T, RestRequestAsyncHandle> callback)
        {
            var asyncHandle = new RestRequestAsyncHandle();
            new Thread(() => callback(response, asyncHandle)).Start();
            return asyncHandle;
        }
    }
}
