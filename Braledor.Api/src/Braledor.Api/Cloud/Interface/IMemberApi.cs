using RestSharp;
using System;
using System.Collections.Generic;
using Braledor.Api.Model;

namespace Braledor.Api
{
    ///<summary>Member Rest Api Interface</summary>
    public partial interface IMemberApi
    {
        IRestResponse<Member> Find(string id);
        IRestResponse<Member> Find(string centerId, string id);  //소프트웨어 상황에 리스폰스 객체를 사용함. 

        IRestResponse<Member> ModifyFind(string Oldid, string Newid);

        IRestResponse<object> FindAvailableIdNumber(string centerId);
        /// <summary>
        /// Async form of Find(centerId, id). The result arrives through the callback, not the
        /// return value.
        /// </summary>
        RestRequestAsyncHandle Find(string centerId, string id, Action<IRestResponse<Member>, RestRequestAsyncHandle> callback);

        IRestResponse<Member> Create(string centerId, Dictionary<string, object> parameters);//소프트웨어 사용하지 않음. not used
        RestRequestAsyncHandle Create(string centerId, Dictionary<string, object> parameters, Action<IRestResponse<Member>, RestRequestAsyncHandle> callback);//소프트웨어 사용하지 않음. not used

        List<Member> List(string centerId, Dictionary<string, object> parameters);//소프트웨어 사용하지 않음. not used
        RestRequestAsyncHandle List(string centerId, Action<IRestResponse<List<Member>>, RestRequestAsyncHandle> callback);//소프트웨어 사용하지 않음. not used
        bool DatabaseConnectTry();
    }
}
