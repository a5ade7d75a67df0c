/*
 * Builds a RestSharp client for the base URL with its own cookie container and wraps it in a
 * DalrarelRestApi that keeps the resource name and vendor identifiers.
 */
using Braledor.Dalrarel.Model;
using RestSharp;
using System;
using System.Net;

namespace Braledor.Dalrarel
{
  public class DalrarelApi
  {
    DalrarelRestApi _DalrarelRestApi;

    public DalrarelRestApi DalrarelRestApi
    {
      get { return _DalrarelRestApi; }
      set { _DalrarelRestApi = value; }
    }

    public DalrarelApi(string sBaseUrl, string sResourceName, string vendorGymIdentifier, string vendorDeviceIdentifier)
    { 
         try
        {
            var client = new RestClient(sBaseUrl)
            {
                CookieContainer= new System.Net.CookieContainer()
            };
            _DalrarelRestApi = new DalrarelRestApi(client, sResourceName, vendorGymIdentifier, vendorDeviceIdentifier);
         
        }
        catch(Exception)
        {
            // Any exception during construction leaves the property null rather than propagating,
            // so callers must check DalrarelRestApi for null.
            _DalrarelRestApi = null;
        }
    }
  }
}
