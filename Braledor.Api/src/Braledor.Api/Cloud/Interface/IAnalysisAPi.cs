/*
 * Declares the operations on analysis results stored per member id and standard date: creating
 * them, reading accumulated data, activities, full results and meta records, deleting them, and a
 * few member and database queries. Most operations come in pairs. The blocking form returns the
 * RestSharp response. The asynchronous form takes a callback that receives the response and the
 * RestRequestAsyncHandle, and it returns that handle so the caller can abort the request.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Braledor.Api.Model;

using RestSharp;

namespace Braledor.Api
{
    /// <summary>Analysis Interface</summary>
    public interface IAnalysisApi
    {
        IRestResponse<object> Create(string id, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Create(string id, Dictionary<string, object> parameters, Action<IRestResponse<object>, RestRequestAsyncHandle> callback);
        Analysis GetSerialDataToAnalysis(Dictionary<string, object> parameters);
        bool UpdateMemberInfo(string memberId); // C# 에서는 필요없음       
        IRestResponse MemberUpdateMemberInfo(string id, Dictionary<string, object> parameters);

        IRestResponse<Accumulate> AccumulateData(string id, string date, bool IsRev3Protocol, Dictionary<string, object> parameters);
        RestRequestAsyncHandle AccumulateData(string id, string date, bool IsRev3Protocol, Dictionary<string, object> parameters, Action<IRestResponse<Accumulate>, RestRequestAsyncHandle> callback);
        IRestResponse<Activities> Activities(string id, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Activities(string id, Dictionary<string, object> parameters, Action<IRestResponse<Activities>, RestRequestAsyncHandle> callback);

        IRestResponse<Analysis> Find(string id, string stdDate);
        IRestResponse<Analysis> Find(string id, string stdDate, bool IsReload);
        RestRequestAsyncHandle Find(string id, string stdDate, Action<IRestResponse<Analysis>, RestRequestAsyncHandle> callback);

        IRestResponse<Meta> Meta(string id, string stdDate);
        RestRequestAsyncHandle Meta(string id, string stdDate, Action<IRestResponse<Meta>, RestRequestAsyncHandle> callback);
        /// <summary>
        /// The date-range form returns the deserialized list directly and hands the full response
        /// back through the out parameter, so callers can inspect the status code alongside the
        /// list.
        /// </summary>
        List<Meta> Meta(string id, string stdDate, string endDate, out IRestResponse<List<Meta>> response);
        RestRequestAsyncHandle Meta(string id, string stdDate, string endDate, Action<IRestResponse<List<Meta>>, RestRequestAsyncHandle> callback);

        IRestResponse Delete(string id, string stdDate);
        RestRequestAsyncHandle Delete(string id, string stdDate, Action<IRestResponse, RestRequestAsyncHandle> callback);

        IRestResponse UpdateUserActivity(string id, string stdDate, float UserOneWeekControl, float sUserExerciseCalory, float sUserActivityValue);

        int MeasureMemberCount();

        bool DatabaseConnectTry();
    }
}
