/*
 * Maps memo operations onto the 'memo' resource, addressing each memo by id/stdDate. Find, Update
 * and Delete pass that as a path argument. Create appends it to ResourceName for one call and then
 * restores it.
 */
using RestSharp;
using System;
using System.Collections.Generic;

namespace Braledor.Api.Cloud
{
    ///<summary>Memo Rest API</summary>
    public class MemoRestApi : Resource, IMemoApi
    {
        public MemoRestApi(IRestClient client)
            : base(client)
        {
            ResourceName = "memo";
            // content is the only field declared for memo parameters.
            AccessableAttributes = new string[] { "content" };
        }

        public IRestResponse<object> Find(string id, string stdDate)
        {
            return Find<object>(id + "/" + stdDate);
        }

        public RestRequestAsyncHandle Find(string id, string stdDate, Action<IRestResponse<object>, RestRequestAsyncHandle> callback)
        {
            return Find<object>(id + "/" + stdDate, null, callback);
        }

        public IRestResponse<object> Create(string id, string stdDate, Dictionary<string, object> parameters)
        {
            var temp = ResourceName;
            // For id M1 and date D this targets 'memo/M1/D'. Restoring the name keeps later Find,
            // Update and Delete calls from gaining a doubled path.
            ResourceName += "/" + id + "/" + stdDate;
            var r = Create<object>(parameters);
            ResourceName = temp;
            return r;
        }

        public RestRequestAsyncHandle Create(string id, string stdDate, Dictionary<string, object> parameters, Action<IRestResponse<object>, RestRequestAsyncHandle> callback)
        {
            var temp = ResourceName;
            // Same swap for the callback form; the name is restored once the handle is returned.
            ResourceName += "/" + id + "/" + stdDate;
            var r = Create<object>(parameters, callback);
            ResourceName = temp;
            return r;
        }

        public IRestResponse Update(string id, string stdDate, Dictionary<string, object> parameters)
        {
            // Update and Delete use the same 'M1/D' path argument that Find reads.
            return Update(id + "/" + stdDate, parameters);
        }

        public RestRequestAsyncHandle Update(string id, string stdDate, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Update(id + "/" + stdDate, parameters, callback);
        }

        public IRestResponse Delete(string id, string stdDate)
        {
            return Delete(id + "/" + stdDate);
        }

        public RestRequestAsyncHandle Delete(string id, string stdDate, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Delete(id + "/" + stdDate, callback);
        }
    }
}
