/*
 * Base class for REST resources that holds the client, the vendor identifiers, the resource path
 * and two whitelists of parameter names. A subclass sets a whitelist and calls the matching
 * Add...Parameters method to copy only the listed keys from the caller's dictionary into the
 * request. It then adds headers and passes the request to the Execute wrappers, which delegate to
 * the shared IRestClient.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Braledor.eGym.Model;
using RestSharp;
using RestSharp.Authenticators;

namespace Braledor.eGym
{
    public class Resource
    {
        /// <summary>
        /// Both lists start empty, so the Add...Parameters methods add nothing until a subclass
        /// fills them.
        /// </summary>
        protected string[] CreatetableAttributes;

        protected string[] AccessableAttributes;

        public string vendorGymIdentifier { get; set; }
        public string vendorDeviceIdentifier { get; set; }
        public string sResourceName { get; set; }

        public IRestClient Client { get; set; }

        public Resource(IRestClient client)
        {
            Client = client;
            CreatetableAttributes = new string[] { };
            AccessableAttributes = new string[] { };
        }

        protected virtual void AddCreatableParameters(RestRequest request, Dictionary<string, object> parameters)
        {
            foreach (string s in CreatetableAttributes)
            {
                if (parameters.ContainsKey(s))
                {
                    request.AddParameter(s, parameters[s]);

                }
            }
        }

        protected virtual void AddAccessableParameters(RestRequest request, Dictionary<string, object> parameters)
        {
            // Dictionary keys that are not in the list are dropped without notice. For example,
            // with the list {"rfid","rfidFormat"} and the keys rfid and name, only rfid is added.
            foreach (string s in AccessableAttributes)
            {
                if (parameters.ContainsKey(s))
                {
                    request.AddParameter(s, parameters[s]);

                }
            }
        }


        protected virtual void AddHeaders(RestRequest request, string totp)
        {
            // The gym identifier is placed after "Basic " exactly as given, without further
            // encoding.
            request.AddHeader("Authorization", "Basic " + vendorGymIdentifier);
            request.AddHeader("Content-Type", "application/json");
            request.AddHeader("Accepts-Encoding", "gzip");
        }

        protected IRestResponse Execute(IRestRequest request)
        {
            return Client.Execute(request);
        }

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
            return Client.ExecuteAsync(request, callback);
        }

        protected void CheckResponse(IRestResponse response)
        {
        }
    }
}
