/*
 * Builds a RestClient for the base URL with its own cookie container and wraps it in an
 * eGym20RestApi, which is exposed through a settable property. Any exception during construction
 * is swallowed and leaves the property null, so callers must check it before use.
 */
using System;
using RestSharp;
using System.Net;

namespace Braledor.eGym20
{
    public class eGym20Api
    {
        private eGym20RestApi _eGymRestApi;

        public eGym20RestApi eGymRestApi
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

        public eGym20Api(string sBaseUrl, string sResourceName, string vendorGymIdentifier, string grant_type, String serial_number, string machine_type)
        {
            try
            {
                var client = new RestClient(sBaseUrl)
                {
                    CookieContainer = new CookieContainer()
                };
                _eGymRestApi = new eGym20RestApi(client, sResourceName, vendorGymIdentifier, grant_type, serial_number, machine_type);
            }
            catch (Exception)
            {
                _eGymRestApi = null;
            }
        }
    }
}
