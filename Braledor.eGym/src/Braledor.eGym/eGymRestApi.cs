using System.Collections.Generic;
using Braledor.eGym.Model;
using RestSharp;

namespace Braledor.eGym
{
    /// <summary>
    /// eGym REST-API
    /// </summary>
    public class eGymRestApi : Resource
    {

        /// <summary>
        /// sResourceName becomes the first path segment of every request URL, and
        /// vendorGymIdentifier becomes the Authorization header value.
        /// </summary>
        public eGymRestApi(IRestClient client, string sResourceName, string vendorGymIdentifier, string vendorDeviceIdentifier) : base(client)
        {
            this.vendorGymIdentifier = vendorGymIdentifier;
            this.vendorDeviceIdentifier = vendorDeviceIdentifier;
            this.sResourceName = sResourceName;
        }

        #region Synchronous API Methods
        /// <summary>
        /// no access 
        /// </summary>
        /// <returns>eGymModelTotp</returns>
        public IRestResponse<eGymModelTotp> TotpFind(string id)
        {
            return null;
        }


        /// <summary>
        /// Reads all available information about the member
        /// </summary>
        /// <param name="id">ID of the member. This is either the ID that the vendorGym finds on the dataCarrier or the userId</param>
        /// <returns>eGymModelMember</returns>
        public IRestResponse<eGymModelMember> Find(string id, string Totp, Dictionary<string, object> parameters)
        {
            // id is joined into the path as is, so it must already be URL-safe.
            var request = new RestRequest(sResourceName + '/' + id, Method.GET);
            request.RequestFormat = DataFormat.Json;

            request.Parameters.Clear();
            // This assignment persists on the instance, so later calls see this list too. Only
            // rfid and rfidFormat are forwarded. On a GET, RestSharp sends them as query-string
            // parameters.
            AccessableAttributes = new string[] { "rfid", "rfidFormat" };
            AddAccessableParameters(request, parameters);
            AddHeaders(request, Totp);

            return Execute<eGymModelMember>(request);
        }

        /// <param name="id">ID of the member. This is either the ID that the vendorGym finds on the dataCarrier or the userId</param>
        public IRestResponse UpdateMember(string id, string Totp, Dictionary<string, object> parameters, eGymModelMember member)
        {
            // parameters must hold "rfid" and "rfidFormat", or the indexer throws
            // KeyNotFoundException. The values are not URL-encoded. With sResourceName "members",
            // id "42", rfid "A1" and format "HEX", the resource is
            // "members/42?rfid=A1&rfidFormat=HEX".
            var request = new RestRequest(sResourceName + '/' + id + "?rfid=" + parameters["rfid"] + "&rfidFormat=" + parameters["rfidFormat"] , Method.POST);
            request.RequestFormat = DataFormat.Json;

            AddHeaders(request, Totp);

            // The serializer is assigned before AddJsonBody, because the body is serialised when
            // it is added.
            request.JsonSerializer = new JsonNetSerializer();
            request.AddJsonBody(member);
            
            return Execute(request);
        }

        /// <param name="id">ID of the member. This is either the ID that the vendorGym finds on the dataCarrier or the userId</param>
        public IRestResponse UpdateAnalysis(string id, string Totp, Dictionary<string, object> parameters, eGymModelAnalysis analysis)
        {
            // parameters must hold "userid". With "members", id "42" and userid "7", the resource
            // is "members/42/7/bodydata/", trailing slash included.
            var request = new RestRequest(sResourceName + '/' + id + '/' + parameters["userid"] + "/bodydata/", Method.POST);
            request.RequestFormat = DataFormat.Json;

            request.Parameters.Clear();
            AddHeaders(request, Totp);

            // As in UpdateMember, the serializer has to be set before the body is added.
            request.JsonSerializer = new JsonNetSerializer();
            request.AddJsonBody(analysis);

            return Execute(request);
        }
    }

    #endregion
}
