/*
 * Implements the analysis operations over a RestSharp client by turning each call into a path
 * under the 'analysis' resource and delegating to helpers inherited from Resource. Reads and
 * deletes pass segments such as id/stdDate or meta/id/stdDate as a path argument. Create takes no
 * path, so it appends the id to ResourceName for one call and then restores it. Count is
 * overridden to send its own GET and parse the body as an integer.
 */
using System;
using System.Collections.Generic;
using Braledor.Api.Model;
using RestSharp;
using Newtonsoft.Json.Linq;


namespace Braledor.Api.Cloud
{
    ///<summary>Analysis Rest API</summary>
    public class AnalysisRestApi : Resource, IAnalysisApi
    {
        public AnalysisRestApi(IRestClient client)
            : base(client)
        {
            ResourceName = "analysis";
            // Analysis field names this resource declares for its parameters.
            this.AccessableAttributes = new string[] { "analysisData", "analysisDate", "code", "block", "page", "timeZone", "stdDate", "isKgLb" };
        }

        public IRestResponse<object> Create(string id, Dictionary<string, object> parameters)
        {
            // Create takes no path, so the id is appended for this call, targeting 'analysis/M1'
            // for id M1. The name must be restored because this object serves every later analysis
            // call, which would otherwise carry the extra segment.
            string temp = ResourceName;
            ResourceName += "/" + id;
            var r = Create<object>(parameters);
            ResourceName = temp;
            return r;
        }

        public RestRequestAsyncHandle Create(string id, Dictionary<string, object> parameters, Action<IRestResponse<object>, RestRequestAsyncHandle> callback)
        {
            // The name is restored once the asynchronous call returns its handle, not when the
            // callback runs.
            string temp = ResourceName;
            ResourceName += "/" + id;
            var r = Create<object>(parameters, callback);
            ResourceName = temp;
            return r;
        }

        public Analysis GetSerialDataToAnalysis(Dictionary<string, object> parameters)
        {
            return null;
        }

        public bool UpdateMemberInfo(string memberId)  // C# 에서는 필요없음
        {
            return false;
        }

        public IRestResponse MemberUpdateMemberInfo(string id, Dictionary<string, object> parameters)
        {
            return null;
        }

        public IRestResponse<Accumulate> AccumulateData(string id, string date, bool IsRev3Protocol, Dictionary<string, object> parameters)
        {
            // For id M1 and date D the path argument is 'M1/accumulation/D', with parameters
            // passed on to Find.
            return Find<Accumulate>(id + "/accumulation/" + date, parameters);
        }

        public RestRequestAsyncHandle AccumulateData(string id, string date, bool IsRev3Protocol, Dictionary<string, object> parameters, Action<IRestResponse<Accumulate>, RestRequestAsyncHandle> callback)
        {
            return Find<Accumulate>(id + "/accumulation/" + date, parameters, callback);
        }

        public IRestResponse<Activities> Activities(string id, Dictionary<string, object> parameters)
        {
            return Find<Activities>(id + "/activities", parameters);
        }

        public RestRequestAsyncHandle Activities(string id, Dictionary<string, object> parameters, Action<IRestResponse<Activities>, RestRequestAsyncHandle> callback)
        {
            return Find<Activities>(id + "/activities", parameters, callback);
        }

        public IRestResponse<Analysis> Find(string id, string stdDate)
        {
            // The path argument is id/stdDate, for example 'M1/D'; Delete below uses the same
            // path.
            return Find<Analysis>(id + "/" + stdDate);
        }

        public IRestResponse<Analysis> Find(string id, string stdDate, bool IsReload) // C# 에서는 필요없음
        {
            return Find<Analysis>(id + "/" + stdDate);
        }

        public RestRequestAsyncHandle Find(string id, string stdDate, Action<IRestResponse<Analysis>, RestRequestAsyncHandle> callback)
        {
            return Find<Analysis>(id + "/" + stdDate, null, callback);
        }

        public IRestResponse<Meta> Meta(string id, string stdDate)
        {
            // Meta records sit under a meta/ prefix, so meta for M1 on D is read from 'meta/M1/D'.
            return Find<Meta>("meta/" + id + "/" + stdDate);
        }

        public RestRequestAsyncHandle Meta(string id, string stdDate, Action<IRestResponse<Meta>, RestRequestAsyncHandle> callback)
        {
            return Find<Meta>("meta/" + id + "/" + stdDate, null, callback);
        }

        /// <summary>
        /// 어제로 기간 검색
        /// </summary>
        /// <param name="id"></param>
        /// <param name="stdDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public List<Meta> Meta(string id, string stdDate, string endDate, out IRestResponse<List<Meta>> response)
        {
            // The range form adds the end date, giving 'meta/M1/D1/D2', and uses List; the
            // response comes back through the out parameter.
            return List<Meta>("meta/" + id + "/" + stdDate + "/" + endDate, null, out response);
        }

        public RestRequestAsyncHandle Meta(string id, string stdDate, string endDate, Action<IRestResponse<List<Meta>>, RestRequestAsyncHandle> callback)
        {
            return List<Meta>("meta/" + id + "/" + stdDate + "/" + endDate, null, callback);
        }

        public IRestResponse Delete(string id, string stdDate)
        {
            return Delete(id + "/" + stdDate);
        }

        public RestRequestAsyncHandle Delete(string id, string stdDate, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Delete(id + "/" + stdDate, callback);
        }

        #region 아직 서버에서 지원하지 않는 부분.
        public IRestResponse UpdateUserActivity(string id, string stdDate, float UserOneWeekControl, float sUserExerciseCalory, float sUserActivityValue)
        {
            return null;
        }
        #endregion

        public override int Count(string id)
        {
            // Count builds its own request for the fixed count segment, giving 'analysis/count/M1'
            // for id M1.
            var request = new RestRequest(ResourceName + "/count/" + id, Method.GET);
            var r = Execute(request);
            // Any non-OK status is reported as 0.
            if (r.StatusCode != System.Net.HttpStatusCode.OK)
                return 0;

            // On OK the body must be a bare integer; int.Parse throws FormatException otherwise,
            // including for an empty body.
            return int.Parse(r.Content);
        }

        public int MeasureMemberCount()
        {
            return 9;
        }

        public bool DatabaseConnectTry()
        {
            return false;
        }
    }
}
