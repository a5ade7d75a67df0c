/*
 * Declares lookups of named entity records for one id, either on a single date or over a range
 * from date to endDate, each with optional parameters and in blocking and callback forms.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

using RestSharp;
using Braledor.Api.Model;

namespace Braledor.Api
{
    /// <summary>API interface</summary>
    public interface IEntityApi
    {
        IRestResponse<Entity> Find(string entityName, string id, string date, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Find(string entityName, string id, string date, Dictionary<string, object> parameters, Action<IRestResponse<Entity>, RestRequestAsyncHandle> callback);
        /// <summary>
        /// The range lookup returns the list and passes the response out for status checks.
        /// </summary>
        List<Entity> Find(string entityName, string id, string date, string endDate, Dictionary<string, object> parameters, out IRestResponse<List<Entity>> response);
        RestRequestAsyncHandle Find(string entityName, string id, string date, string endDate, Dictionary<string, object> parameters, Action<IRestResponse<List<Entity>>, RestRequestAsyncHandle> callback);
    }
}
