/*
 * Serves as the base for REST resource classes. It holds the client, the connection identifiers
 * and two whitelists of attribute names. Its helpers copy only whitelisted entries from a
 * parameter dictionary into a request, add authorization headers, and pass execution on to the
 * client. Both whitelists start empty, so the parameter helpers add nothing until a subclass
 * assigns them.
 */
using System;
using System.Collections.Generic;
using RestSharp;
using Newtonsoft.Json;

namespace Braledor.eGym20
{

    public class Resource
    {
        #region Properties

        public string vendorGymIdentifier { get; set; }
        public string grant_type { get; set; }
        public string serial_number { get; set; }
        public string machine_type { get; set; }

        public string sResourceName { get; set; }

        public IRestClient Client { get; set; }
        protected string[] CreatetableAttributes;
        protected string[] AccessableAttributes;
        #endregion

        #region Constructors
        public Resource(IRestClient client)
        {
            Client = client;
            CreatetableAttributes = new string[0];
            AccessableAttributes = new string[0];
        }
        #endregion

        #region Helpers
        protected virtual void AddCreatableParameters(RestRequest request, Dictionary<string, object> parameters)
        {
            // The loop runs over the whitelist, not the dictionary, so unlisted keys are dropped
            // and each listed key is added at most once.
            foreach (var param in CreatetableAttributes)
            {
                if (parameters.ContainsKey(param))
                {
                    request.AddParameter(param, parameters[param]);
                }
            }
        }

        protected virtual void AddAccessableParameters(RestRequest request, Dictionary<string, object> parameters)
        {
            foreach (var param in AccessableAttributes)
            {
                if (parameters.ContainsKey(param))
                {
                    request.AddParameter(param, parameters[param]);
                }
            }
        }

        protected virtual void AddTokenHeaders(RestRequest request)
        {
            request.AddHeader("Content-Type", "application/x-www-form-urlencoded");
            // The identifier follows "Basic " as is; no encoding is applied here, so it must
            // already be in the form the server expects.
            request.AddHeader("Authorization", "Basic " +  vendorGymIdentifier);
        }

        protected virtual void AddHeaders(RestRequest request, string Token)
        {
            // The token is used exactly as given; a null token yields "Bearer " alone.
            request.AddHeader("Authorization", "Bearer " + Token);
        }

        protected IRestResponse Execute(IRestRequest request)
        {
            return Client.Execute(request);
        }

        /// <summary>
        /// The typed overloads have the client deserialize the response body into T, which is why T
        /// needs a parameterless constructor.
        /// </summary>
        protected IRestResponse<T> Execute<T>(IRestRequest request) where T : new()
        {
            return Client.Execute<T>(request);
        }

        protected RestRequestAsyncHandle ExecuteAsync(IRestRequest request, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return Client.ExecuteAsync(request, callback);
        }

        protected RestRequestAsyncHandle ExecuteAsync<T>(IRestRequest request, Action<IRestResponse<T>, RestRequestAsyncHandle> callback) where T : new()
        {
            return Client.ExecuteAsync<T>(request, callback);
        }

        protected void CheckResponse(IRestResponse response)
        {

        }
        #endregion
    }
}
