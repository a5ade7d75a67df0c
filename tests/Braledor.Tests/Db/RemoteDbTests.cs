/*
 * Runs RemoteDbApi against a real Firebird database. DbFixture creates that database once per test
 * class in a fresh folder and deletes the folder afterwards. Because the class shares one
 * database, each test that makes members uses its own id numbers (101, 201 to 204, 301, 401, 501,
 * 601). Members, REV3 packets, memos, food tables, dump and restore, and centre accounts are
 * written and read back. Where the API refuses a request, the test checks the status it answers
 * with: NotFound, NoContent, Found, BadRequest, Unauthorized or InternalServerError. The
 * collection attribute keeps these tests from running at the same time as the protocol tests that
 * touch the same static state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Newtonsoft.Json.Linq;
using RestSharp;
using Xunit;

namespace Braledor.Tests
{
    /// <summary>
    /// A fresh database for a test class, made by the program's own ConnectTryDatabase (from BRALEDORDB.sql)
    /// in a folder under BRALEDOR_DB_DIR that the Firebird server (user firebird) may write.
    /// </summary>
    public sealed class DbFixture : IDisposable
    {
        /// <summary>
        /// Holds the database and the dump files written by the restore test; Dispose removes the
        /// folder with everything in it.
        /// </summary>
        public readonly string Folder;
        public readonly RemoteDbApi Api;

        public DbFixture()
        {
            // The name is "db-" plus 32 hex digits from the Guid. It goes under BRALEDOR_DB_DIR,
            // or under /tmp/braledor-db when that variable is unset.
            Folder = Path.Combine(Environment.GetEnvironmentVariable("BRALEDOR_DB_DIR") ?? "/tmp/braledor-db", "db-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            // Lets a database server that runs under another account create and write the database
            // file in this folder.
            File.SetUnixFileMode(Folder, (UnixFileMode)0x1FF); // 0777
            Api = new RemoteDbApi("127.0.0.1", Folder, "0");
            // ConnectTryDatabase is the step that builds the database. If it returns false, the
            // fixture fails with this message and every test in the class fails with it.
            Assert.True(Api.ConnectTryDatabase(), "no database: is the Firebird server running (bash .ci/firebird.sh)?");
        }

        public void Dispose()
        {
            // the database file is not dropped through the server: its folder goes
            Api.CloseDatabase();
            Directory.Delete(Folder, true);
        }
    }

    // RemoteDbApi.DeviceVersion and gGLOBAL_VAR are static: these tests run one after another with the protocol tests.
    [Collection("Braledor.Api static state")]
    public class RemoteDbTests : IClassFixture<DbFixture>
    {
        /// <summary>
        /// There is one fixture for the whole class, so rows written by one test are still present
        /// in the tests that follow.
        /// </summary>
        private readonly DbFixture _db;
        private RemoteDbApi Api => _db.Api;

        public RemoteDbTests(DbFixture db) => _db = db;

        /// <summary>A REV3 result packet in config.xml's field order; unnamed fields are "0" (RemoteAnalyzeProtocolTests.Packet).</summary>
        private static string Packet(string date, string weight) =>
            RemoteAnalyzeProtocolTests.Packet("REV3", new Dictionary<string, string>
                {
                    ["machine_code"] = "Mg", ["ap_version"] = "KR0102", ["received_date"] = date.Substring(2), ["sex"] = "2", ["age"] = "35",
                    ["height"] = "1625", ["weight_value"] = weight, ["machine_mode"] = "000010",
                });

        /// <summary>
        /// The full member record the program sends. The phone ends with the idNumber, so "101"
        /// gives "010-1234-101", and the weight is preset to 58.3.
        /// </summary>
        private static Dictionary<string, object> MemberParameters(string idNumber, string name) =>
            new Dictionary<string, object>
            {
                ["idNumber"] = idNumber, ["name"] = name, ["birthday"] = "19880116", ["sex"] = "1", ["height"] = 162.5m,
                ["groupName"] = "A반", ["email"] = "", ["phone"] = "010-1234-" + idNumber, ["weight"] = 58.3m, ["goalWeight"] = 55m,
                ["goalDate"] = "", ["priority"] = "0", ["isKgLb"] = "0", ["user_activity"] = 1, ["ACCESSIONNUMBER"] = "",
                ["neis_hakyunyear"] = "", ["neis_gwajungname"] = "", ["neis_gyeyualname"] = "", ["neis_hakyun"] = "",
                ["neis_hakgwaname"] = "", ["neis_banname"] = "", ["neis_bancode"] = "", ["neis_hakbunnumber"] = "",
            };

        private string NewMember(string idNumber, string name = "김하나")
        {
            // An empty string is passed as the centre id. The returned MemberId is assigned by the
            // API and differs from the idNumber.
            IRestResponse<Member> response = Api.Member.Create(string.Empty, MemberParameters(idNumber, name));
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return response.Data.MemberId;
        }

        /// <summary>
        /// The response is returned unasserted so that tests can check refusals. stdDate is
        /// analysisDate + "00", and printFormat is sent as null.
        /// </summary>
        private IRestResponse<object> Measure(string memberId, string analysisDate, string weight) =>
            Api.Analysis.Create(memberId, new Dictionary<string, object>
            {
                ["analysisData"] = Packet(analysisDate, weight), ["stdDate"] = analysisDate + "00", ["analysisDate"] = analysisDate, ["printFormat"] = null,
            });

        /// <summary>
        /// Same blocking pattern as the cloud tests' Wait, except the call hands back a handle. The
        /// test fails if no response arrives within 10000 ms.
        /// </summary>
        private static IRestResponse Wait(Func<Action<IRestResponse, RestRequestAsyncHandle>, RestRequestAsyncHandle> call)
        {
            var done = new TaskCompletionSource<IRestResponse>();
            call((response, handle) => done.SetResult(response));
            Assert.True(done.Task.Wait(10000));
            return done.Task.Result;
        }

        [Fact]
        public void MemberIsCreatedFoundUpdatedSearchedAndDeleted()
        {
            string memberId = NewMember("101");

            Assert.Equal("김하나", Api.Member.Find(memberId).Data.Name);
            // An empty first argument makes Find look the member up by idNumber; "101" leads to
            // the same MemberId.
            Assert.Equal(memberId, Api.Member.Find(string.Empty, "101").Data.MemberId);

            Assert.Equal(HttpStatusCode.OK, Api.Member.Update(memberId, new Dictionary<string, object> { ["name"] = "박두리", ["height"] = 170.5m }).StatusCode);
            Member updated = Api.Member.Find(memberId).Data;
            Assert.Equal("박두리", updated.Name);
            Assert.Equal(170.5m, updated.Height);

            // Search goes through Center.Find, using a path and query parameters. Its JSON body
            // has totalCount and a members array, and "두리" matches only the updated name.
            var search = JObject.Parse(Api.Center.Find("center/members/search", new Dictionary<string, object> { ["q"] = "두리", ["size"] = 10, ["page"] = 0, ["sort"] = "name,inc" }).Content);
            Assert.Equal(1, (int)search["totalCount"]);
            Assert.Equal(memberId, (string)search["members"][0]["MemberId"]);

            Assert.Equal(HttpStatusCode.OK, Wait(callback => Api.Member.Delete(memberId, callback)).StatusCode);
            // After Delete, Find answers NoContent for the removed member.
            Assert.Equal(HttpStatusCode.NoContent, Api.Member.Find(memberId).StatusCode);
        }

        [Fact]
        public void DuplicateMemberNumberAndUnknownMemberAreRefused()
        {
            string memberId = NewMember("201");
            NewMember("202");

            // Create answers NotFound for a number in use; ModifyFind says Found when the new number is another member's
            var duplicate = new Dictionary<string, object> { ["idNumber"] = "201" };
            Assert.Equal(HttpStatusCode.NotFound, Api.Member.Create(string.Empty, duplicate).StatusCode);
            Assert.Equal(HttpStatusCode.Found, Api.Member.ModifyFind("201", "202").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Api.Member.ModifyFind("201", "203").StatusCode);
            // Changing the idNumber to another member's number is refused with NotFound.
            Assert.Equal(HttpStatusCode.NotFound, Api.Member.Update(memberId, new Dictionary<string, object> { ["idNumber"] = "202" }).StatusCode);

            // For an unknown member, Find answers NoContent, while Update, Delete and Measure all
            // answer NotFound.
            Assert.Equal(HttpStatusCode.NoContent, Api.Member.Find("unknown").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Api.Member.Update("unknown", new Dictionary<string, object> { ["name"] = "x" }).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Wait(callback => Api.Member.Delete("unknown", callback)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, Measure("unknown", "202401151030", "0583").StatusCode);

            // a name too long for its column is not saved and not answered OK
            Assert.NotEqual(HttpStatusCode.OK, Api.Member.Create(string.Empty, MemberParameters("204", new string('가', 51))).StatusCode);
        }

        [Fact]
        public void MeasurementPacketIsSavedAndReadBack()
        {
            string memberId = NewMember("301");

            // The weight field "0583" is stored as 58.3.
            Assert.Equal(HttpStatusCode.OK, Measure(memberId, "202401151030", "0583").StatusCode);
            // the same measurement twice is refused
            Assert.Equal(HttpStatusCode.InternalServerError, Measure(memberId, "202401151030", "0583").StatusCode);

            // The key "20240115103000" is "202401151030" + "00", as built by Measure.
            Analysis analysis = Api.Analysis.Find(memberId, "20240115103000").Data;
            Assert.Equal("KR0102", analysis.Machine.ApVersion);
            Assert.Equal(58.3m, analysis.Weight.Value);
            Assert.Equal(162.5m, analysis.Height);
            // IdNumber and Member.Name are joined in from the member record "301".
            Assert.Equal("301", analysis.IdNumber);
            Assert.Equal("김하나", analysis.Member.Name);
            Assert.Equal(58.3m, Api.Member.Find(memberId).Data.Weight);

            Meta meta = Api.Analysis.Meta(memberId, "20240115103000").Data;
            Assert.Equal("202401151030", meta.AnalysisDate);
            // Age comes from the packet's "age" field, "35".
            Assert.Equal(35, meta.Age);
        }

        [Fact]
        public void WeightHistoryCoversTheDateRange()
        {
            string memberId = NewMember("401");
            Measure(memberId, "202401011030", "0600");
            Measure(memberId, "202402011030", "0590");
            Measure(memberId, "202403011030", "0580");

            // The range 20240115 to 20240315 leaves out the January 1 measurement, so only
            // February ("0590", 59.0) and March ("0580", 58.0) come back, oldest first.
            List<Entity> history = Api.Entity.Find("Weight", memberId, "20240115000000", "20240315000000", null, out var response);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(new[] { 59.0m, 58.0m }, history.Cast<Weight>().Select(w => w.Value));
            Assert.Equal("20240201103000", history[0].STDDATE);
        }

        [Fact]
        public void MemoIsCreatedFoundUpdatedAndDeleted()
        {
            string memberId = NewMember("501");
            Measure(memberId, "202401151030", "0583");
            const string stdDate = "20240115103000";

            // Hangul content must come back unchanged through the database.
            Assert.Equal(HttpStatusCode.OK, Api.Memo.Create(memberId, stdDate, new Dictionary<string, object> { ["content"] = "운동 주 3회" }).StatusCode);
            Assert.Equal("운동 주 3회", Api.Memo.Find(memberId, stdDate).Content);

            // The results of Update and Delete are not asserted; each change is checked through
            // the Find that follows.
            Api.Memo.Update(memberId, stdDate, new Dictionary<string, object> { ["content"] = "食事に注意" });
            Assert.Equal("食事に注意", Api.Memo.Find(memberId, stdDate).Content);

            Api.Memo.Delete(memberId, stdDate);
            Assert.Equal(HttpStatusCode.NoContent, Api.Memo.Find(memberId, stdDate).StatusCode);
        }

        [Fact]
        public void JapaneseFoodIsUpsertedFoundAndPlannedForADay()
        {
            var rice = new FoodList { FoodClass = "9", FoodKindNo = "01", FoodKind = "米類", FoodNameNo = "001", FoodName = "白がゆ", FoodStuff = "ご飯", Staple = 1, Calory = 142, Protein = 2.4m };
            Assert.Equal(HttpStatusCode.OK, Api.Food.Create(rice).StatusCode);
            // This item has the same class, kind number and name number as the rice, so it
            // replaces the rice. That is why Find("9") returns one item and GetFoodTotal reports
            // 170.
            Api.Food.Create(new FoodList { FoodClass = "9", FoodKindNo = "01", FoodKind = "米類", FoodNameNo = "001", FoodName = "おにぎり", FoodStuff = "ご飯", Staple = 1, Calory = 170, Protein = 2.7m });

            List<FoodList> found = Api.Food.Find("9", out var response);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("おにぎり", Assert.Single(found).FoodName);
            // The lookup is keyed by class, kind number and name number.
            Assert.Equal(170, Api.Food.GetFoodTotal("9", "01", "001").Calory);

            // "m9" is not created through Member.Create here. Menu rows are keyed by member id,
            // stdDate and day index.
            Api.Food.UpdateFoodMenu(new FoodMenu { F_MemberId = "m9", F_StdDate = "20240115103000", F_DayIndex = 2, m_Staple = "9-01-001", F_Comment = "朝" });
            // The same key is written a second time, so the stored comment becomes the later one.
            Api.Food.UpdateFoodMenu(new FoodMenu { F_MemberId = "m9", F_StdDate = "20240115103000", F_DayIndex = 2, m_Staple = "9-01-001", F_Comment = "昼" });
            Assert.Equal("昼", Api.Food.GetFoodMenu("m9", "20240115103000", 2).F_Comment);
            // Day 3 was never written, and the answer is null rather than an empty menu.
            Assert.Null(Api.Food.GetFoodMenu("m9", "20240115103000", 3));
        }

        [Fact]
        public void KoreanFoodIsCreatedAndFound()
        {
            // u_totCalory is stored and read back as a string. Find takes the member id and
            // stddate.
            Api.FoodKor.Create(new FoodKorUserData { u_memberid = "k1", u_stddate = "20240115103000", u_data = "밥,김치", u_totCalory = "1850" });

            List<FoodKorUserData> found = Api.FoodKor.Find("k1", "20240115103000", out var response);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("밥,김치", Assert.Single(found).u_data);
            Assert.Equal("1850", found[0].u_totCalory);
        }

        [Fact]
        public void DumpIsRestoredIntoAnEmptiedDatabase()
        {
            // The dump holds a member, a measurement, a memo and a food menu, so the restore is
            // checked on each of these tables.
            string memberId = NewMember("601", "이복원");
            Measure(memberId, "202401151030", "0583");
            Api.Memo.Create(memberId, "20240115103000", new Dictionary<string, object> { ["content"] = "백업" });
            Api.Food.UpdateFoodMenu(new FoodMenu { F_MemberId = memberId, F_StdDate = "20240115103000", F_DayIndex = 1, m_Staple = "9-01-001", F_Comment = "식단" });
            string dump = Path.Combine(_db.Folder, "dump.dmp");

            // 0 is the value asserted as a successful dump.
            Assert.Equal(0, Api.Util.Dump(dump));
            // This empties the database that the other tests in this class also use; the NoContent
            // that follows shows the member is gone.
            Api.DropAllCollection();
            Assert.Equal(HttpStatusCode.NoContent, Api.Member.Find(memberId).StatusCode);

            // as SettingDataManagerView: dump_1.dmp with IsRemove, then dump_2.dmp, ... added to it
            for (int i = 1; File.Exists(dump.Replace(".dmp", "_" + i + ".dmp")); i++)
            {
                // Replace turns "dump.dmp" into "dump_1.dmp", then "dump_2.dmp", and so on; only
                // the first file is restored with true. The loop stops at the first missing
                // number, so if no dump_1.dmp was written nothing is restored and the reads below
                // fail.
                Assert.Equal(0, Api.Util.Restore(dump.Replace(".dmp", "_" + i + ".dmp"), i == 1));
            }
            Assert.Equal("이복원", Api.Member.Find(memberId).Data.Name);
            Assert.Equal(58.3m, Api.Analysis.Find(memberId, "20240115103000").Data.Weight.Value);
            Assert.Equal("백업", Api.Memo.Find(memberId, "20240115103000").Content);
            Assert.Equal("식단", Api.Food.GetFoodMenu(memberId, "20240115103000", 1).F_Comment);
        }

        [Fact]
        public void CentreSignsInOnlyWithItsPassword()
        {
            // The sign-ins below depend on this centre's id and password.
            Api.Center.Create(new Dictionary<string, object> { ["centerId"] = "gym01", ["centerPassword"] = "pw-1", ["centerName"] = "브랄레도르" });

            Assert.Equal(HttpStatusCode.OK, Api.Center.SignIn("gym01", "pw-1").StatusCode);
            Assert.Equal(HttpStatusCode.Unauthorized, Api.Center.SignIn("gym01", "wrong").StatusCode);

            // ResetPasswordView 는 규칙에 맞지 않는 새 비밀번호를 null 로 보낸다
            Assert.Equal(HttpStatusCode.BadRequest, Api.Center.Update("resetPassword", new Dictionary<string, object> { ["centerPasswordNew"] = null }).StatusCode);
            // The refused reset leaves the old password working.
            Assert.Equal(HttpStatusCode.OK, Api.Center.SignIn("gym01", "pw-1").StatusCode);
            // The reset names no centre id; the sign-in with "pw-2222" that follows shows gym01's
            // password changed.
            Assert.Equal(HttpStatusCode.OK, Api.Center.Update("resetPassword", new Dictionary<string, object> { ["centerPasswordNew"] = "pw-2222" }).StatusCode);
            Assert.Equal(HttpStatusCode.OK, Api.Center.SignIn("gym01", "pw-2222").StatusCode);
        }

        [Fact]
        public void CentreProfileEditKeepsTheServiceAddressAndKey()
        {
            Api.Center.Create(new Dictionary<string, object> { ["centerId"] = "gym01", ["centerPassword"] = "pw-1", ["centerName"] = "브랄레도르" });

            // CenterViewEgym 이 Center.Update 에 넘기는 값 : 다시 로그인하면 Center.Find 가 읽는다
            Api.Center.Update("gym01", new Dictionary<string, object> { ["centerId"] = "gym01", ["centerName"] = "짐", ["centerEgymURL"] = "http://127.0.0.1:5080/", ["centerBasicAuth"] = "key-1" });
            // This update leaves out the service URL and the key, yet Find still returns both, so
            // fields missing from an update keep their stored values.
            Api.Center.Update("gym01", new Dictionary<string, object> { ["centerId"] = "gym01", ["centerName"] = "짐2" });

            var center = Api.Center.Find("gym01").Data;
            Assert.Equal(("짐2", "http://127.0.0.1:5080/", "key-1"), (center.CenterName, center.CenterEgymURL, center.CenterBasicAuth));
        }
    }
}
