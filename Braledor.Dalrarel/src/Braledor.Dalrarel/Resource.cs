/*
 * Base for REST resources: it holds the RestSharp client, the resource name and vendor
 * identifiers, and gives subclasses helpers that add headers and parameters and run requests.
 * Execute and ExecuteAsync pass requests straight to Client, so Client must be set before any
 * call.
 */
using RestSharp;
using System;
using System.Collections.Generic;
using System.Text;


namespace Braledor.Dalrarel
{
  public class Resource
  {
    /* Variablen*/
    public string vendorGymIdentifier { get; set; }
    public string vendorDeviceIdentifier { get; set; }
    public string sResourceName { get; set; }
    /// <summary>
    /// Both attribute lists start empty in the constructor, so the parameter helpers add nothing
    /// unless a subclass fills them.
    /// </summary>
    protected string[] CreatetableAttributes;
    protected string[] AccessableAttributes;
    public IRestClient Client { get; set; }

    /* Konstructor */
    public Resource(IRestClient client)
    {
      this.Client = client;
      this.CreatetableAttributes  = new string[] { };
      this.AccessableAttributes = new string[] { };
    }
    #region Access attributes setter
    /// <summary>
    /// Copies only the parameters whose names are listed in CreatetableAttributes; dictionary keys
    /// that are not listed are skipped, and listed names missing from the dictionary add nothing.
    /// </summary>
    protected virtual void AddCreatableParameters(RestRequest request, Dictionary<string, Object> parameters)
    {
      foreach (var prop in CreatetableAttributes)
      {
        if (parameters.ContainsKey(prop))
        {
          request.AddParameter(prop, parameters[prop]);
        }
      }
    }
    protected virtual void AddAccessableParameters(RestRequest request, Dictionary<string, Object> parameters)
    {
      foreach (var prop in AccessableAttributes)
      {
        if (parameters.ContainsKey(prop))
        {
          request.AddParameter(prop, parameters[prop]);
        }
      }
    }
    #endregion
    protected virtual void AddHeaders(RestRequest request, string apikey)
    {
      // Every request carries the API key in the DALRAREL-API-KEY header and declares a JSON
      // content type.
      request.AddHeader("DALRAREL-API-KEY", apikey);
      request.AddHeader("Content-Type", "application/json");
    }

    #region Execution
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
      return Client.ExecuteAsync<T>(request, callback);
    }
    #endregion
    #region Check Response
    protected void CheckResponse(IRestResponse response)
    {
    }
    #endregion
  }
}
