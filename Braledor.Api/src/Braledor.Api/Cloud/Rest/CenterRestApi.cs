/*
 * Wraps the "center" REST endpoints on a RestSharp client: sign-in and sign-out, lookup, creation,
 * update, counts and group listing. Each operation has a blocking form that returns the response
 * and an async form that passes the response and request handle to a callback. Most calls build a
 * path from ResourceName plus an id and an optional sub-path, then delegate to the inherited
 * Resource helpers. The parameter override reshapes the caller's dictionary before the inherited
 * parameter step runs, so the logo path is sent as a file upload instead of a form field.
 */
using Braledor.Api.Model;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Braledor.Api.Cloud
{
    ///<summary>Center Rest API</summary>
    public class CenterRestApi : Resource, ICenterApi
    {
        public event UpdateEventHandler UpdateHandler;

        public CenterRestApi(IRestClient client)
            : base(client)
        {
            // Every path built in this class starts with this value, e.g. "center/login" or
            // "center/{id}".
            ResourceName = "center";
            // centerLogoImgSrc is listed here, yet the override below removes that key before the
            // inherited parameter step sees it and attaches it as a file instead.
            AccessableAttributes = new string[] { "centerId", "centerPassword", "centerPasswordNew", "centerName", "centerAddress", "centerAddressEtc", "centerPhone", "centerEmail", "centerLogoImgSrc", "hwKey", "size", "page", "q", "sort" };
        }

        public void StopProcess()
        {
        }

        public IRestResponse SignIn(string id, string password)
        {
            // Credentials go as request parameters of a POST, not in the path.
            var request = new RestRequest(ResourceName + "/login", Method.POST);
            request.AddParameter("centerId", id);
            request.AddParameter("centerPassword", password);
            return Execute(request);
        }

        public RestRequestAsyncHandle SignIn(string id, string password, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            var request = new RestRequest(ResourceName + "/login", Method.POST);
            request.AddParameter("centerId", id);
            request.AddParameter("centerPassword", password);
            return ExecuteAsync(request, callback);
        }

        public IRestResponse SignOut()
        {
            // No method is given, so RestSharp's default GET is used.
            var request = new RestRequest(ResourceName + "/logout");
            return Execute(request);
        }

        public RestRequestAsyncHandle SignOut(Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            var request = new RestRequest(ResourceName + "/logout");
            return ExecuteAsync(request, callback);
        }

        public IRestResponse<Center> Find(string id)
        {
            return Find<Center>(id);
        }

        public IRestResponse<Center> Find(string id, Dictionary<string, object> parameters)
        {
            return Find<Center>(id, parameters);
        }

        public RestRequestAsyncHandle Find(string id, Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback)
        {
            return Find<Center>(id, parameters, callback);
        }

        public IRestResponse<Center> Create(Dictionary<string, object> parameters)
        {
            return Create<Center>(parameters);
        }

        public RestRequestAsyncHandle Create(Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback)
        {
            return Create<Center>(parameters, callback);
        }

        public IRestResponse Update(string id, Dictionary<string, object> parameters, Method method = Method.PUT)
        {
            // For id "abc" the request targets "center/abc", using PUT unless the caller passes
            // another method.
            var request = new RestRequest(ResourceName + "/" + id, method);
            AddAccessableParameters(request, parameters);

            return Execute(request);
        }

        public RestRequestAsyncHandle Update(string id, Dictionary<string, object> parameters, Action<IRestResponse<Center>, RestRequestAsyncHandle> callback, Method method = Method.PUT)
        {
            var request = new RestRequest(ResourceName + "/" + id, method);
            AddAccessableParameters(request, parameters);

            // Unlike the blocking overload, which returns an untyped response, the async form
            // deserializes the body as Center.
            return ExecuteAsync<Center>(request, callback);
        }

        public int Count(string id, string path)
        {
            // Count("abc", "members") passes "abc/members" to the inherited Count.
            return Count(id + "/" + path);
        }

        public int SearchCount(string id, string path, Dictionary<string, object> parameters)
        {
            return 0;
        }


        public RestRequestAsyncHandle Count(string id, string path, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Count(id + "/" + path, callback);
        }

        public IRestResponse Groups(string id)
        {
            // Groups reuses the untyped Find with the "groups" sub-path and no parameters.
            return Find(id + "/groups", null);
        }

        public RestRequestAsyncHandle Groups(string id, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            // The lambda only adapts the callback's delegate type for the inherited Find.
            return Find(id + "/groups", null, (r, h) => callback(r, h));
        }

        protected override void AddAccessableParameters(RestRequest request, Dictionary<string, object> parameters) //상속받은 클래스 C# 에서는 필요없는 Bytes 형변환이 있음. 추가해줌.
        {
            string strPath = string.Empty;
            // The key is removed from the caller's own dictionary, so the caller sees it gone
            // after the call returns.
            if (parameters.ContainsKey("centerLogoImgSrc"))
            {
                strPath = (string)parameters["centerLogoImgSrc"];
                parameters.Remove("centerLogoImgSrc");
            }
            // An empty or null centerAddressEtc is dropped rather than sent. A non-string value
            // makes the cast throw.
            if (parameters.ContainsKey("centerAddressEtc") && string.IsNullOrEmpty((string)parameters["centerAddressEtc"]))
            {
                parameters.Remove("centerAddressEtc");
            }

            base.AddAccessableParameters(request, parameters);

            // The file is attached only after the other parameters are added, and only when a
            // non-empty path was given.
            if (!string.IsNullOrEmpty(strPath))
            {
                request.AddFile("centerLogoImgSrc", strPath);
            }
        }

        public int GetAnaysisCount(string memberId)
        {
            // Each call creates a new AnalysisRestApi on the same client and returns its count for
            // the member.
            return new AnalysisRestApi(Client).Count(memberId);
        }


    }
}
