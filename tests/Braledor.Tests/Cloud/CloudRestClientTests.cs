using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Braledor.Api;
using Braledor.Api.Cloud;
using Braledor.Api.Model;
using BraledorCloud;
using RestSharp;
using Xunit;

namespace Braledor.Tests
{
    /// <summary>BraledorRestClient (007 Cloud/Rest) against the cloud stand-in started here.</summary>
    public class CloudRestClientTests : IDisposable
    {
        private const string CenterId = "center1";
        private readonly CloudServer _server = new CloudServer(0);
        private readonly BraledorApi _client;

        public CloudRestClientTests()
        {
            _server.AddCenter("{ centerId: 'center1', centerPassword: 'pw1', centerName: 'Gym One' }");
            _server.Start();
            _client = new BraledorRestClient(_server.BaseUrl);
        }

        public void Dispose() => _server.Stop();

        private static T Wait<T>(Action<Action<T, RestRequestAsyncHandle>> call)
        {
            var done = new TaskCompletionSource<T>();
            call((r, h) => done.SetResult(r));
            Assert.True(done.Task.Wait(10000));
            return done.Task.Result;
        }

        private void SignIn() => Assert.Equal(HttpStatusCode.OK, Wait<IRestResponse>(cb => _client.SignIn(CenterId, "pw1", cb)).StatusCode);

        private string NewMember(string name)
        {
            var member = _client.Member.Create(CenterId, new Dictionary<string, object> { ["idNumber"] = "ID-" + name, ["name"] = name, ["sex"] = "M", ["height"] = 180m });
            Assert.Equal(HttpStatusCode.OK, member.StatusCode);
            return member.Data.MemberId;
        }

        private void Measure(string memberId, string stdDate) =>
            Assert.Equal(HttpStatusCode.OK, _client.Analysis.Create(memberId, new Dictionary<string, object> { ["analysisData"] = "RAW", ["analysisDate"] = stdDate + " 10:00:00", ["stdDate"] = stdDate, ["isKgLb"] = "1" }).StatusCode);

        [Fact]
        public void SignIn_OpensSession_WrongPasswordRefused()
        {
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
            Assert.Equal(HttpStatusCode.OK, _client.Member.Update(id, new Dictionary<string, object> { ["name"] = "Lee", ["weight"] = 72.5m, ["email"] = string.Empty }).StatusCode);
            var found = _client.Member.Find(CenterId, id).Data;
            Assert.Equal("Lee", found.Name);
            Assert.Equal(72.5m, found.Weight);

            Assert.Equal(HttpStatusCode.OK, Wait<IRestResponse>(cb => _client.Member.Delete(id, cb)).StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _client.Member.Find(CenterId, id).StatusCode);
        }

        [Fact]
        public void Analysis_FindAndMeta()
        {
            SignIn();
            string id = NewMember("Park");
            Measure(id, "20240105");
            Measure(id, "20240210");

            Assert.Equal("20240105", _client.Analysis.Find(id, "20240105").Data.STDDATE);
            Assert.Equal("20240210 10:00:00", _client.Analysis.Meta(id, "20240210").Data.AnalysisDate);
            var metas = _client.Analysis.Meta(id, "20240101", "20240131", out var response);
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal("20240105", Assert.Single(metas).StdDate);
        }

        [Fact]
        public void Entity_History()
        {
            SignIn();
            string id = NewMember("Choi");
            Measure(id, "20240301");
            Measure(id, "20240401");

            var history = _client.Entity.Find("weight", id, "20240101", "20241231", null, out var response);

            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Equal(new[] { "20240301", "20240401" }, history.ConvertAll(e => e.STDDATE));
        }

        [Fact]
        public void Memo_CreateFindUpdateDelete()
        {
            SignIn();
            string id = NewMember("Jung");
            Measure(id, "20240501");

            Assert.Equal(HttpStatusCode.OK, _client.Memo.Create(id, "20240501", new Dictionary<string, object> { ["content"] = "first" }).StatusCode);
            Assert.Contains("first", _client.Memo.Find(id, "20240501").Content);
            Assert.Equal(HttpStatusCode.OK, _client.Memo.Update(id, "20240501", new Dictionary<string, object> { ["content"] = "second" }).StatusCode);
            Assert.Contains("second", _client.Memo.Find(id, "20240501").Content);
            Assert.Equal(HttpStatusCode.OK, _client.Memo.Delete(id, "20240501").StatusCode);
            Assert.Equal(HttpStatusCode.NotFound, _client.Memo.Find(id, "20240501").StatusCode);
        }

        [Fact]
        public void Software_Version_BeforeSignIn()
        {
            _server.AddSoftwareVersion("1", "braledorLocal", "US", "{ software_name: 'Braledor Manager', version: '12', version_text: '1.2.0.0' }");

            var version = Wait<IRestResponse<SoftwareVersion>>(cb => _client.Software.FindSoftwareVersion("braledorLocal", "1", "US", cb));

            Assert.Equal(HttpStatusCode.OK, version.StatusCode);
            Assert.Equal("1.2.0.0", version.Data.VersionText);
        }
    }
}
