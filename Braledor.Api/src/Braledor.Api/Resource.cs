using System;
using System.Collections.Generic;
using RestSharp;

namespace Braledor.Api
{
    /// <summary>
    /// API resourse
    /// </summary>
    public class Resource
    {
        /// <summary>
        /// Resource name(URL)
        /// </summary>
        protected string ResourceName;
        /// <summary>
        /// Post or Put parameters
        /// </summary>
        protected string[] CreatetableAttributes;
        /// <summary>
        /// Enable parameters
        /// </summary>
        protected string[] AccessableAttributes;

        /// <summary>
        /// IRest client
        /// </summary>
        public IRestClient Client { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="client"></param>
        public Resource(IRestClient client)
        {
            Client = client;
            // Both lists start empty, so until a subclass fills them the filtering helpers add
            // nothing and every key passed to Find, Create or Update is dropped.
            CreatetableAttributes = new string[] {};
            AccessableAttributes = new string[] {};
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="id">Resource id</param>
        /// <param name="parameters">parameters</param>
        /// <returns></returns>
        protected virtual IRestResponse Find(string id, Dictionary<string, object> parameters)
        {
            // ResourceName must be set by the subclass first; if it is still null, C#
            // concatenation treats it as empty and the path becomes "/" + id, e.g. "/42".
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id);
            // Only keys named in AccessableAttributes are sent, and a null dictionary sends no
            // parameters at all.
            if (parameters != null)
            {
                AddAccessableParameters(restRequest, parameters);
            }
            return Execute(restRequest);
        }

        /// <summary>
        /// Find(Asynchronous)
        /// </summary>
        /// <param name="id">Resource id</param>
        /// <param name="parameters">parameters</param>
        /// <param name="callback"></param>
        /// <returns></returns>
        protected virtual RestRequestAsyncHandle Find(string id, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id);
            if (parameters != null)
            {
                AddAccessableParameters(restRequest, parameters);
            }
            return ExecuteAsync(restRequest, callback);
        }

        /// <summary>
        /// Find(Deserialize the response)
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="id">Resource id</param>
        /// <param name="parameters">parameters</param>
        /// <returns></returns>
        protected virtual IRestResponse<T> Find<T>(string id, Dictionary<string, object> parameters) where T : new()
        {
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id);
            if (parameters != null)
            {
                AddAccessableParameters(restRequest, parameters);
            }
            return Execute<T>(restRequest);
        }

        /// <summary>
        /// Find(Deserialize the response)
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="id">Resource id</param>
        /// <returns></returns>
        protected virtual IRestResponse<T> Find<T>(string id) where T : new()
        {
            // Passing null skips the parameter step, so the request carries only the id in its
            // path.
            return Find<T>(id, null);
        }

        /// <summary>
        /// Find(Asynchronous)
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="id">Resource id</param>
        /// <param name="parameters">parameters</param>
        /// <param name="callback"></param>
        /// <returns></returns>
        protected virtual RestRequestAsyncHandle Find<T>(string id, Dictionary<string, object> parameters, Action<IRestResponse<T>, RestRequestAsyncHandle> callback) where T : new()
        {
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id);
            if (parameters != null)
            {
                AddAccessableParameters(restRequest, parameters);
            }
            return ExecuteAsync(restRequest, callback);
        }

        /// <summary>
        /// List
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="url">URL</param>
        /// <param name="parameters">parameters</param>
        /// <param name="response"></param>
        /// <returns>object</returns>
        protected virtual List<T> List<T>(string url, Dictionary<string, object> parameters, out IRestResponse<List<T>> response) where T : new()
        {
            // A null or empty url leaves the path as ResourceName alone. Otherwise the slash is
            // added here, e.g. ResourceName "items" and url "active" give "items/active". A url
            // that already starts with "/" would produce a double slash.
            if (!String.IsNullOrEmpty(url))
            {
                url = "/" + url;   //頭のスラッシュを付ける
            }

            RestRequest restRequest = new RestRequest(ResourceName + url);
            if (parameters != null)
            {
                // Unlike Find, Create and Update, List sends every key as given, without checking
                // it against AccessableAttributes.
                foreach (KeyValuePair<string, object> item in parameters)
                {
                    restRequest.AddParameter(item.Key, item.Value);
                }
            }

            // The full response goes out through the out parameter so the caller can inspect
            // status and errors. The return value is only the deserialized Data.
            response = Execute<List<T>>(restRequest);
            return response.Data;
        }

        /// <summary>
        /// List(Asynchronous)
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="url">URL</param>
        /// <param name="parameters">parameters</param>
        /// <param name="callback"></param>
        /// <returns></returns>
        protected virtual RestRequestAsyncHandle List<T>(string url, Dictionary<string, object> parameters, Action<IRestResponse<List<T>>, RestRequestAsyncHandle> callback) where T : new()
        {
            if (!String.IsNullOrEmpty(url))
            {
                url = "/" + url;   //頭のスラッシュを付ける
            }

            RestRequest restRequest = new RestRequest(ResourceName + url);
            if (parameters != null)
            {
                // As in the synchronous List, all keys are sent unfiltered.
                foreach (KeyValuePair<string, object> item in parameters)
                {
                    restRequest.AddParameter(item.Key, item.Value);
                }
            }

            return ExecuteAsync<List<T>>(restRequest, callback);
        }

        /// <summary>
        /// Create
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="parameters">parameters</param>
        /// <returns>object</returns>
        protected virtual IRestResponse<T> Create<T>(Dictionary<string, object> parameters) where T : new()
        {
            RestRequest restRequest = new RestRequest(ResourceName, Method.POST);
            // Creatable keys are added first, then accessable ones. A key listed in both arrays is
            // therefore added to the request twice. parameters must not be null here, because the
            // helpers call ContainsKey on it.
            AddCreatableParameters(restRequest, parameters);
            AddAccessableParameters(restRequest, parameters);
            return Execute<T>(restRequest);
        }

        /// <summary>
        /// Create(Asynchronous)
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="parameters">parameters</param>
        /// <param name="callback"></param>
        /// <returns></returns>
        protected virtual RestRequestAsyncHandle Create<T>(Dictionary<string, object> parameters, Action<IRestResponse<T>, RestRequestAsyncHandle> callback) where T : new()
        {
            RestRequest restRequest = new RestRequest(ResourceName, Method.POST);
            AddCreatableParameters(restRequest, parameters);
            AddAccessableParameters(restRequest, parameters);
            return ExecuteAsync(restRequest, callback);
        }

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="id">Resource id</param>
        /// <param name="parameters">parameters</param>
        /// <returns></returns>
        public virtual IRestResponse Update(string id, Dictionary<string, object> parameters)
        {
            // Only AccessableAttributes keys are sent on PUT; keys listed only in
            // CreatetableAttributes are ignored. parameters must not be null.
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id, Method.PUT);
            AddAccessableParameters(restRequest, parameters);
            return Execute(restRequest);
        }

        /// <summary>
        /// Update(Asynchronous)
        /// </summary>
        /// <param name="id">Resource id</param>
        /// <param name="parameters">parameters</param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public virtual RestRequestAsyncHandle Update(string id, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id, Method.PUT);
            AddAccessableParameters(restRequest, parameters);
            return ExecuteAsync(restRequest, callback);
        }

        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual IRestResponse Delete(string id)
        {
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id, Method.DELETE);
            return Execute(restRequest);
        }

        /// <summary>
        /// Delete(Asynchronous)
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public virtual RestRequestAsyncHandle Delete(string id, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id, Method.DELETE);
            return ExecuteAsync(restRequest, callback);
        }


        /// <summary>
        /// Count
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public virtual int Count(string id)
        {
            // The path is ResourceName/id/count, e.g. "items/7/count".
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id + "/count", Method.GET);
            // The body is parsed whatever the response status. A body that is not a plain integer
            // throws FormatException, a null body throws ArgumentNullException, and a value
            // outside the int range throws OverflowException.
            return int.Parse(Execute(restRequest).Content);
        }


        /// <summary>
        /// Count(Asynchronous)
        /// </summary>
        /// <param name="id"></param>
        /// <param name="callback"></param>
        /// <returns></returns>
        public virtual RestRequestAsyncHandle Count(string id, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            RestRequest restRequest = new RestRequest(ResourceName + "/" + id + "/count", Method.GET);
            // The callback receives the raw response, so the caller must parse the count from
            // Content itself.
            return ExecuteAsync(restRequest, callback);
        }

        /// <summary>
        /// Add Post/Put Parameters
        /// </summary>
        /// <param name="request"></param>
        /// <param name="parameters"></param>
        protected virtual void AddCreatableParameters(RestRequest request, Dictionary<string, object> parameters)
        {
            // The loop walks the whitelist rather than the dictionary. Parameters are therefore
            // added in whitelist order, and any dictionary key not in the whitelist is silently
            // dropped.
            foreach (string key in CreatetableAttributes)
            {
                // Matching uses the dictionary's own key comparer, which is case-sensitive unless
                // the caller built the dictionary with another comparer.
                if (parameters.ContainsKey(key))
                {
                    request.AddParameter(key, parameters[key]);
                }
            }
        }

        /// <summary>
        /// Add Enable Parameters
        /// </summary>
        /// <param name="request"></param>
        /// <param name="parameters"></param>
        protected virtual void AddAccessableParameters(RestRequest request, Dictionary<string, object> parameters)
        {
            // This follows the same rules as AddCreatableParameters: whitelist order, unknown keys
            // dropped, and a null dictionary throws.
            foreach (string key in AccessableAttributes)
            {
                if (parameters.ContainsKey(key))
                {
                    request.AddParameter(key, parameters[key]);
                }
            }
        }

        /// <summary>
        /// Execute the request
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        protected IRestResponse Execute(IRestRequest request)
        {
            return Client.Execute(request);   // Responseを受け取る
        }

        /// <summary>
        /// Execute the request.Deserialize the response
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        protected IRestResponse<T> Execute<T>(IRestRequest request) where T : new()
        {
            return Client.Execute<T>(request);   // Deserialize the response
        }

        /// <summary>
        /// Executing Asynchronous
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        protected RestRequestAsyncHandle ExecuteAsync(IRestRequest request, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            // Find, Update, Delete and Count pass their callbacks through here unchanged. The
            // returned handle belongs to RestSharp and can be used to abort the request.
            return Client.ExecuteAsync(request, callback);
        }

        /// <summary>
        /// Executing Asynchronous
        /// </summary>
        /// <typeparam name="T">Return objcet type</typeparam>
        /// <param name="request"></param>
        /// <returns></returns>
        protected RestRequestAsyncHandle ExecuteAsync<T>(IRestRequest request, Action<IRestResponse<T>, RestRequestAsyncHandle> callback) where T : new()
        {
            return Client.ExecuteAsync<T>(request, callback);   // Deserialize the response
        }

        /// <summary>
        /// Check the response.
        /// </summary>
        /// <param name="response"></param>
        protected void CheckResponse(IRestResponse response)
        {

        }
    }
}
