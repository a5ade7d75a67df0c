/*
 * Adds to the partial IMemberApi update operations by member id, in synchronous and callback
 * forms, and a callback-based delete.
 */
using Braledor.Api.Model;
using System;
using System.Collections.Generic;
using RestSharp;

namespace Braledor.Api
{
    public partial interface IMemberApi
    {
        IRestResponse Update(string id, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Update(string id, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback);


        RestRequestAsyncHandle Delete(string id, Action<IRestResponse, RestRequestAsyncHandle> callback);
    }
}
