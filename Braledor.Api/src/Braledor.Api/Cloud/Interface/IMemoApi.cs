/*
 * Declares create, read, update and delete for the memo attached to one id on one standard date.
 * Each comes in a blocking form and in a callback form that returns the request handle so the
 * request can be aborted.
 */
using System;
using System.Collections.Generic;

using RestSharp;

namespace Braledor.Api
{
    /// <summary>Memo Rest Api Interface</summary>
    public interface IMemoApi
    {
        /// <summary>
        /// Find and Create are typed as object, so the memo body is not deserialized into a model
        /// class by these signatures.
        /// </summary>
        IRestResponse<object> Find(string id, string stdDate);
        RestRequestAsyncHandle Find(string id, string stdDate, Action<IRestResponse<object>, RestRequestAsyncHandle> callback);

        IRestResponse<object> Create(string id, string stdDate, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Create(string id, string stdDate, Dictionary<string, object> parameters, Action<IRestResponse<object>, RestRequestAsyncHandle> callback);

        IRestResponse Update(string id, string stdDate, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Update(string id, string stdDate, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback);

        IRestResponse Delete(string id, string stdDate);
        RestRequestAsyncHandle Delete(string id, string stdDate, Action<IRestResponse, RestRequestAsyncHandle> callback);
    }
}
