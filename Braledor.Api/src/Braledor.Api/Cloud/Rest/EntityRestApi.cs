/*
 * Maps entity lookups onto paths under the 'entity' resource and delegates to the inherited Find
 * and List helpers. A single record uses entityName/id/date and a range uses
 * entityName/id/date/endDate.
 */
using RestSharp;
using Braledor.Api.Model;
using System;
using System.Collections.Generic;

namespace Braledor.Api.Cloud
{
    ///<summary>Body Balance Entity Rest API</summary>
    public class EntityRestApi : Resource, IEntityApi
    {
        public EntityRestApi(IRestClient client)
            : base(client)
        {
            ResourceName = "entity";
        }

        public IRestResponse<Entity> Find(string entityName, string id, string date, Dictionary<string, object> parameters)
        {
            // For entity E, id M1 and date D the path argument is 'E/M1/D'; parameters go to Find
            // unchanged.
            return Find<Entity>(entityName + "/" + id + "/" + date, parameters);
        }

        public RestRequestAsyncHandle Find(string entityName, string id, string date, Dictionary<string, object> parameters, Action<IRestResponse<Entity>, RestRequestAsyncHandle> callback)
        {
            return Find<Entity>(entityName + "/" + id + "/" + date, parameters, callback);
        }

        public List<Entity> Find(string entityName, string id, string date, string endDate, Dictionary<string, object> parameters, out IRestResponse<List<Entity>> response)
        {
            // The range form appends endDate, giving 'E/M1/D1/D2', and uses List, returning the
            // collection and passing the response out.
            return List<Entity>(entityName + "/" + id + "/" + date + "/" + endDate, parameters, out response);
        }

        public RestRequestAsyncHandle Find(string entityName, string id, string date, string endDate, Dictionary<string, object> parameters, Action<IRestResponse<List<Entity>>, RestRequestAsyncHandle> callback)
        {
            return List<Entity>(entityName + "/" + id + "/" + date + "/" + endDate, parameters, callback);
        }
    }
}
