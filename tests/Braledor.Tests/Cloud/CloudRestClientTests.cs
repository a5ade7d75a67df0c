/*
 * Runs BraledorRestClient end to end against an in-process CloudServer. xUnit builds a new
 * instance for each test, so every test gets its own server holding the one centre added in the
 * constructor. A test signs in, then creates members, posts REV3 analyser packets built by
 * RemoteAnalyzeProtocolTests.Packet, and checks status codes and parsed values. Packet fields such
 * as weight, height, fat and muscle come back divided by ten ("0600" as 60.0), while
 * basal_metabolic_rate "1720" stays 1720. Wait turns the callback-style client calls into blocking
 * ones; the other calls return their response directly.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Braledor.Api;
using Braledor.Api.Cloud;
using Braledor.Api.Model;
using BraledorCloud;
using RestSharp;
using RestSharp.Serialization.Json;
using Xunit;

namespace Braledor.Tests
{
    /// <summary>BraledorRestClient (Braledor.Api Cloud/Rest) against the cloud stand-in started here.</summary>
    // the stand-in reads packets with RemoteAnalyzeProtocol, which uses RemoteDbApi.DeviceVersion and gGLOBAL_VAR (static)
    [Collection("Braledor.Api static state")]
    public class CloudRestClientTests : IDisposable
    {
        /// <summary>
        /// Must equal the centerId in the JSON given to AddCenter, or SignIn and every
        /// centre-scoped call would miss the centre.
        /// </summary>
        private const string CenterId = "center1";
        /// <summary>
        /// Dispose stops this server after each test, so no member or measurement outlives the test
        /// that made it.
        /// </summary>
        private readonly CloudServer _server = new CloudServer(0);
        private readonly BraledorApi _client;

        public CloudRestClientTests()
        {
            _server.AddCenter("{ centerId: 'center1', centerPassword: 'pw1', centerName: 'Gym One' }");
            // The client is built only after Start, so it takes BaseUrl from the running server.
            _server.Start();
            _client = new BraledorRestClient(_server.BaseUrl);
        }

        public void Dispose() => _server.Stop();

        /// <summary>
        /// The callback completes a TaskCompletionSource with the response and ignores the handle.
        /// The test then blocks for up to 10000 ms, so a callback that never fires fails the Assert
        /// instead of hanging the run.
        /// </summary>
        private static T Wait<T>(Action<Action<T, RestRequestAsyncHandle>> call)
        {
            var done = new TaskCompletionSource<T>();
            call((r, h) => done.SetResult(r));
            Assert.True(done.Task.Wait(10000));
            return done.Task.Result;
        }

        /// <summary>
        /// Opens the session that the later member, analysis and memo calls use; any status other
        /// than OK fails the calling test at once.
        /// </summary>
        private void SignIn() => Assert.Equal(HttpStatusCode.OK, Wait<IRestResponse>(cb => _client.SignIn(CenterId, "pw1", cb)).StatusCode);

        private string NewMember(string name)
        {
            // The idNumber is derived from the name, e.g. "Park" gives "ID-Park", which the
            // analysis test reads back as IdNumber.
            var member = _client.Member.Create(CenterId, new Dictionary<string, object> { ["idNumber"] = "ID-" + name, ["name"] = name, ["sex"] = "M", ["height"] = 180m });
            Assert.Equal(HttpStatusCode.OK, member.StatusCode);
            return member.Data.MemberId;
        }

        /// <summary>As the program posts a measurement: the analyser's REV3 packet, analysisDate yyyyMMddHHmm, stdDate + "00".</summary>
        private void Measure(string memberId, string analysisDate, string weight = "0583") =>
            Assert.Equal(HttpStatusCode.OK, _client.Analysis.Create(memberId, new Dictionary<string, object>
            {
                ["analysisData"] = RemoteAnalyzeProtocolTests.Packet("REV3", new Dictionary<string, string>
                {
                    ["machine_code"] = "Mg", ["ap_version"] = "KR0102", ["received_date"] = analysisDate.Substring(2), ["sex"] = "1", ["age"] = "35",
                    ["height"] = "1805", ["weight_value"] = weight, ["weight_boundary_standard"] = "0720", ["body_fat_rate_value"] = "0215",
                    ["body_fat_mass_value"] = "0170", ["muscle_mass_value"] = "0580", ["basal_metabolic_rate"] = "1720", ["fat"] = "0215",
                }),
                ["analysisDate"] = analysisDate, ["stdDate"] = analysisDate + "00",
            }).StatusCode);

        [Fact]
        public void SignIn_OpensSession_WrongPasswordRefused()
        {
            // The wrong password is tried first and must get 401 before the real sign-in.
            // Center.Find then returns the centerName that was given to AddCenter.
            Assert.Equal(HttpStatusCode.Unauthorized, Wait<IRestResponse>(cb => _client.SignIn(CenterId, "wrong", cb)).StatusCode);

            SignIn();

            Assert.Equal("Gym One", _client.Center.Find(CenterId).Data.CenterName);
        }

        [Fact]
        public void Member_CreateFindUpdateDelete()
        {
            SignIn();
            string id = NewMember("Kim");

            Assert.Equal("Kim", _client.Member.Find(CenterId, id).Data.Name);
            // An empty email is sent along with the new name and the decimal weight. The Find that
            // follows shows that the name and the weight both changed.
            Assert.Equal(HttpStatusCode.OK, _client.Member.Update(id, new Dictionary<string, object> { ["name"] = "Lee", ["weight"] = 72.5m, ["email"] = string.Empty }).StatusCode);
            var found = _client.Member.Find(CenterId, id).Data;
            Assert.Equal("Lee", found.Name);
            Assert.Equal(72.5m, found.Weight);

            // Delete only takes a callback, hence Wait. After it, Find answers NotFound for the
            // removed member.
            Assert.Equal(HttpStatusCode.OK, Wait<IRestResponse>(cb => _client.Member.Delete(id, cb)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _client.Member.Find(CenterId, id).StatusCode);
        }

        [Fact]
        public void Analysis_FindMetaActivitiesAndAccumulation_CarryTheMeasuredValues()
        {
            SignIn();
            string id = NewMember("Park");
            // The two measurements are a month apart. Because stdDate is analysisDate + "00",
            // "202401051000" is stored under "20240105100000".
            Measure(id, "202401051000", "0600");
            Measure(id, "202402101000", "0590");

            Analysis analysis = _client.Analysis.Find(id, "20240105100000").Data;
            Assert.Equal((id, "20240105100000", "ID-Park"), (analysis.MEMBERID, analysis.STDDATE, analysis.IdNumber));
            // Scaled packet values: height "1805" gives 180.5, weight "0600" gives 60.0, and
            // weight_boundary_standard "0720" gives 72.0.
            Assert.Equal((180.5m, 60.0m, 72.0m, 1720), (analysis.Height, analysis.Weight.Value, analysis.Weight.BoundaryStandard, analysis.BasalMetabolicRate));

            Meta meta = _client.Analysis.Meta(id, "20240210100000").Data;
            Assert.Equal(("202402101000", 180.5m, 21.5m, 1720), (meta.AnalysisDate, meta.Height, meta.Fat, meta.BasalMetabolicRate));
            // The range 20240101 to 20240131 covers only the January measurement, so exactly one
            // Meta comes back.
            var metas = _client.Analysis.Meta(id, "20240101000000", "20240131000000", out var response);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("20240105100000", Assert.Single(metas).StdDate);

            // Both measurements of this member are counted.
            Assert.Equal(2, _client.Center.GetAnaysisCount(id));

            // ActivityList[0] is the February measurement. Its weight "0590" becomes 59.0, body
            // fat mass "0170" becomes 17.0 and muscle "0580" becomes 58.0.
            Activity latest = _client.Analysis.Activities(id, null).Data.ActivityList[0];
            Assert.Equal(("20240210100000", 59.0m, 17.0m, 58.0m), (latest.StdDate, latest.Weight, latest.BodyFatMass, latest.MuscleMass));

            // the analyser's previous results (HomeProcess): count, then the newest first: fat rate, muscle, weight x10
            Accumulate accumulate = _client.Analysis.AccumulateData(id, "202403010000", true, new Dictionary<string, object> { ["code"] = "Mg" }).Data;
            // The two measurements share the same fat rate and muscle, so only the weight "0590"
            // shows that the February one came first.
            Assert.StartsWith("2" + "0215" + "0580" + "0590", accumulate.Accumulation);
        }

        [Fact]
        public void Entity_History()
        {
            SignIn();
            string id = NewMember("Choi");
            Measure(id, "202403011000", "0600");
            Measure(id, "202404011000", "0590");

            // A range over all of 2024 returns both weights, oldest first.
            var history = _client.Entity.Find("Weight", id, "20240101000000", "20241231000000", null, out var response);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(new[] { "20240301100000", "20240401100000" }, history.ConvertAll(e => e.STDDATE));
            // as SearchControl reads it
            List<Weight> weights = new JsonDeserializer().Deserialize<List<Weight>>(response);
            // The raw body, read as a list of Weight, yields value and boundary for each entry:
            // 60.0/72.0, then 59.0/72.0.
            Assert.Equal(new[] { (60.0m, 72.0m), (59.0m, 72.0m) }, weights.ConvertAll(w => (w.Value, w.BoundaryStandard)));
            // The same response variable is reused. A year with no measurements answers NoContent
            // rather than OK with an empty list.
            _client.Entity.Find("Weight", id, "20230101000000", "20231231000000", null, out response);
            Assert.Equal(HttpStatusCode.NoContent, response.StatusCode);
        }

        [Fact]
        public void Memo_CreateFindUpdateDelete()
        {
            SignIn();
            string id = NewMember("Jung");
            Measure(id, "202405011000");
            // Equals "202405011000" + "00", the stdDate the measurement above was stored under;
            // the memo is keyed by member and that stdDate.
            const string stdDate = "20240501100000";

            Assert.Equal(HttpStatusCode.OK, _client.Memo.Create(id, stdDate, new Dictionary<string, object> { ["content"] = "first" }).StatusCode);
            Assert.Equal("first", _client.Memo.Find(id, stdDate).Content);   // plain text, as Memo.xaml.cs shows it
            Assert.Equal(HttpStatusCode.OK, _client.Memo.Update(id, stdDate, new Dictionary<string, object> { ["content"] = "second" }).StatusCode);
            Assert.Equal("second", _client.Memo.Find(id, stdDate).Content);
            Assert.Equal(HttpStatusCode.OK, _client.Memo.Delete(id, stdDate).StatusCode);
            // Once the memo is deleted, Find answers NoContent, not NotFound.
            Assert.Equal(HttpStatusCode.NoContent, _client.Memo.Find(id, stdDate).StatusCode);
        }

        [Fact]
        public void Software_Version_BeforeSignIn()
        {
            // The version is registered and then looked up without any SignIn, so this call needs
            // no session.
            _server.AddSoftwareVersion("1", "braledorLocal", "US", "{ software_name: 'Braledor Manager', version: '12', version_text: '1.2.0.0' }");

            var version = Wait<IRestResponse<SoftwareVersion>>(cb => _client.Software.FindSoftwareVersion("braledorLocal", "1", "US", cb));

            Assert.Equal(HttpStatusCode.OK, version.StatusCode);
            // VersionText is filled from the version_text field of the registered JSON.
            Assert.Equal("1.2.0.0", version.Data.VersionText);
        }
    }
}
