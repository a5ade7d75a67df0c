using Braledor.Api.Model;
using Braledor.core;
using System;
using System.Collections.Generic;
using RestSharp;

namespace Braledor.Api
{
    public interface IMemberApi
    {
        IRestResponse<Member> Find(string memberId);
        IRestResponse<Member> Find(string centerId, string id);
        IRestResponse<Member> ModifyFind(string Oldid, string Newid);
        IRestResponse<object> FindAvailableIdNumber(string centerId);

        IRestResponse<Member> Create(string centerId, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Create(string centerId, Dictionary<string, object> parameters, Action<IRestResponse<Member>, RestRequestAsyncHandle> callback);


        IRestResponse Update(string id, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Update(string id, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback);


        RestRequestAsyncHandle Delete(string id, Action<IRestResponse, RestRequestAsyncHandle> callback);


        List<Member> List(string centerId, Dictionary<string, object> prameters);


        RestRequestAsyncHandle List(string centerId, Action<IRestResponse<List<Member>>, RestRequestAsyncHandle> callback);

        bool DatabaseConnectTry();
    }
}
