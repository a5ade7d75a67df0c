/*
 * Sends member lookups and data updates to per-card endpoints under the resource name, using the
 * client and helpers inherited from Resource. Each method builds a new request, adds the API key
 * headers and executes it synchronously. The update methods PUT a JSON body to a path whose last
 * segment is sType, while Find GETs the member record.
 */
using Braledor.Dalrarel.Model;
using RestSharp;


namespace Braledor.Dalrarel
{
  public class DalrarelRestApi : Resource
  {
    /*Konstructor*/
    public DalrarelRestApi(IRestClient client, string sResourceName, string vendorGymIdentifier, string vendorDeviceIdentifier) : base(client)
    {
       this.vendorGymIdentifier = vendorGymIdentifier;
       this.vendorDeviceIdentifier = vendorDeviceIdentifier;
       this.sResourceName = sResourceName;
    }
    public IRestResponse<DalrarelModelMember> Find(string cardidid, string apikey)
    {
        // The path is the resource name, "/t/", the card id and "/user"; for example resource
        // "api" and card "123" give "api/t/123/user". The Data of the returned response holds the
        // deserialized member.
        var request = new RestRequest(this.sResourceName + "/t/" + cardidid + "/user", Method.GET);
        request.RequestFormat = DataFormat.Json;
        request.Parameters.Clear();
        AddHeaders(request, apikey);
        IRestResponse<DalrarelModelMember> oRestResponse = Execute<DalrarelModelMember>(request);
        return oRestResponse;
    }
    
    public IRestResponse UpdateMemberData(string cardidid, string apikey, DalrarelModelMemberData memberWeight, string sType)
    {
        // The last path segment comes from sType, so one method serves several kinds of data; for
        // example card "123" and sType "weight" give the resource name followed by
        // "/t/123/weight".
        var request = new RestRequest(sResourceName + "/t/" + cardidid + "/" + sType, Method.PUT);
        request.RequestFormat = DataFormat.Json;
        request.Parameters.Clear();
        AddHeaders(request, apikey);
        // The body of this request is written by JsonNetSerializer, so zero and null fields are
        // sent rather than dropped.
        request.JsonSerializer = new JsonNetSerializer();
        request.AddJsonBody(memberWeight);

        var response = Execute(request);

        return response;
    }

    public IRestResponse UpdateHistoricData(string cardidid, string apikey, DalrarelModelHistoric memberHistoric, string sType)
    {
        var request = new RestRequest(sResourceName + "/t/" + cardidid + "/" + sType, Method.PUT);
        request.RequestFormat = DataFormat.Json;
        request.Parameters.Clear();
        AddHeaders(request, apikey);
        request.JsonSerializer = new JsonNetSerializer();
        request.AddJsonBody(memberHistoric);

        var response = Execute(request);

        return response;
    }

    public IRestResponse UpdateSelfcontainedData(string cardidid, string apikey, DalrarelModelSelfcontained memberSelfcontained, string sType)
    {
        var request = new RestRequest(sResourceName + "/t/" + cardidid + "/" + sType, Method.PUT);
        request.RequestFormat = DataFormat.Json;
        request.Parameters.Clear();
        AddHeaders(request, apikey);
        request.JsonSerializer = new JsonNetSerializer();
        request.AddJsonBody(memberSelfcontained);

        var response = Execute(request);

        return response;
    }

    public IRestResponse UpdateSelfcontainedTextData(string cardidid, string apikey, DalrarelModelTextSelfcontained memberSelfcontained, string sType)
    {
        var request = new RestRequest(sResourceName + "/t/" + cardidid + "/" + sType, Method.PUT);
        request.RequestFormat = DataFormat.Json;
        request.Parameters.Clear();
        AddHeaders(request, apikey);
        request.JsonSerializer = new JsonNetSerializer();
        request.AddJsonBody(memberSelfcontained);

        var response = Execute(request);

        return response;
    }
  }
}
