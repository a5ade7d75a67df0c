/*
 * Declares the center-side operations: signing in and out, reading, creating and updating center
 * records, and counting and listing related items. Changes are announced through UpdateHandler. As
 * in the other resource interfaces, blocking calls return the RestSharp response and callback
 * overloads return the RestRequestAsyncHandle of the started request.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Braledor.Api.Model;

using RestSharp;

namespace Braledor.Api
{
    /// <summary>
    /// 센터 정보 인터페이스
    /// </summary>
    public interface ICenterApi
    {
        event UpdateEventHandler UpdateHandler;

        void StopProcess();
        IRestResponse SignIn(string id, string password);
        RestRequestAsyncHandle SignIn(string id, string password, Action<IRestResponse, RestRequestAsyncHandle> callback);

        IRestResponse SignOut();
        RestRequestAsyncHandle SignOut(Action<IRestResponse, RestRequestAsyncHandle> callback);

        IRestResponse<Center> Find(string id);
        IRestResponse<Center> Find(string id, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Find(string id, Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback);

        IRestResponse<Center> Create(Dictionary<string, object> parameters);
        RestRequestAsyncHandle Create(Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback);
        /// <summary>
        /// Update sends with PUT unless the caller passes another RestSharp Method, for example
        /// PATCH for a partial change.
        /// </summary>
        IRestResponse Update(string id, Dictionary<string, object> parameters, Method method = Method.PUT);
        RestRequestAsyncHandle Update(string id, Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback, Method method = Method.PUT);

        /// <summary>
        /// Count and SearchCount return a plain int. The callback form of Count hands over the raw
        /// response instead, leaving the caller to read the number from it.
        /// </summary>
        int Count(string id, string path);
        int SearchCount(string id, string path, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Count(string id, string path, Action<IRestResponse, RestRequestAsyncHandle> callback);
        IRestResponse Groups(string id);
        RestRequestAsyncHandle Groups(string id, Action<IRestResponse, RestRequestAsyncHandle> callback);
        int GetAnaysisCount(string memberId);

    }
}
