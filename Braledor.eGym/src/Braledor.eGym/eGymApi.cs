/*
 * Builds the entry point to the API. It creates a RestClient for the base URL with a cookie
 * container, so cookies persist across that client's requests. It then wraps the client in an
 * eGymRestApi set up with the resource path and the vendor identifiers.
 */
using System;
using RestSharp;
using Braledor.eGym.Model;
using RestSharp.Authenticators;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net;

namespace Braledor.eGym
{
    public class eGymApi
    {
        private eGymRestApi _eGymRestApi;

        public eGymRestApi eGymRestApi
        {
            get
            {
                return _eGymRestApi;
            }
            set
            {
                _eGymRestApi = value;
            }
        }

        public eGymApi(string sBaseUrl, string sResourceName, string vendorGymIdentifier, string vendorDeviceIdentifier)
        {
            try
            {
                RestClient restClient = new RestClient(sBaseUrl);
                restClient.CookieContainer = new System.Net.CookieContainer(); // enable cookies
                _eGymRestApi = new eGymRestApi(restClient, sResourceName, vendorGymIdentifier, vendorDeviceIdentifier);
            }
            catch (Exception ex)
            {
                // If construction throws, the exception is not passed on and this property stays
                // null, so callers must check it before use.
                _eGymRestApi = null;
                
            }
        }
    }
}
