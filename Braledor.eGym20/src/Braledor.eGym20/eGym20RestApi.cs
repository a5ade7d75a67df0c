/*
 * Provides three calls built on the base helpers: getting a token with form parameters and Basic
 * authorization, reading a member, and posting an analysis as JSON. The last two send a Bearer
 * token. Each request targets sResourceName joined to the id by a slash. The constructor also
 * changes process-wide ServicePointManager settings, and these affect every HTTP connection in the
 * application.
 */
using System.Collections.Generic;
using RestSharp;
using Braledor.eGym20.Model;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Net;

namespace Braledor.eGym20
{
    public class eGym20RestApi : Resource
    {
        #region Constructors
        public eGym20RestApi(IRestClient client, string sResourceName, string vendorGymIdentifier, string grant_type, string serial_number, string machine_type) : base(client)
        {
            this.sResourceName = sResourceName;
            this.vendorGymIdentifier = vendorGymIdentifier;
            this.grant_type = grant_type;
            this.serial_number = serial_number;
            this.machine_type = machine_type;
            
            ServicePointManager.Expect100Continue = true;
            // The callback accepts a certificate only when the platform reports no policy errors.
            // It replaces any callback set elsewhere in the process.
            ServicePointManager.ServerCertificateValidationCallback = 
                delegate (
                    object s, 
                    X509Certificate certificate, 
                    X509Chain chain, 
                    SslPolicyErrors sslPolicyErrors
                ) { return sslPolicyErrors == SslPolicyErrors.None; };

            // The assignment replaces the protocol set, leaving TLS 1.2 as the only protocol
            // enabled.
            System.Net.ServicePointManager.SecurityProtocol =
              SecurityProtocolType.Tls12;
        }
        #endregion

        #region Methods
        // Get-Token
        public IRestResponse<eGym20ModelToken> TokenFind(string id, Dictionary<string, object> parameters)
        {
            var request = new RestRequest(this.sResourceName + "/" + id, Method.POST);
            request.RequestFormat = DataFormat.Json;
            request.Parameters.Clear();

            // The whitelist is set on each call; any other keys the caller passes are not sent.
            AccessableAttributes = new[]
            {"rfid", "rfid_format", "grant_type", "serial_number", "machine_type"};

            parameters = new Dictionary<string, object>(parameters); // 호출한 쪽의 사전은 그대로 둔다
            // Add throws ArgumentException if the caller's dictionary already holds one of these
            // keys, because the copy keeps them.
            parameters.Add("grant_type", this.grant_type);
            parameters.Add("serial_number", this.serial_number);
            parameters.Add("machine_type", this.machine_type);

            AddAccessableParameters(request, parameters);
            AddTokenHeaders(request);

            return Execute<eGym20ModelToken>(request);
        }

        // Get - Member 
        public IRestResponse<eGym20ModelMember> Find(string id, string Token)
        {
            var request = new RestRequest(this.sResourceName + "/" + id, Method.GET);
            request.RequestFormat = DataFormat.Json;
            request.Parameters.Clear();

            AddHeaders(request, Token);

            return Execute<eGym20ModelMember>(request);
        }

        public IRestResponse UpdateAnalysis(string id, string Token, eGym20ModelAnalysis analysis)
        {
            var request = new RestRequest(this.sResourceName + "/" + id, Method.POST);
            request.RequestFormat = DataFormat.Json;
            request.Parameters.Clear();

            AddHeaders(request, Token);

            // This serializer writes null and default-valued fields, so every analysis property
            // appears in the body.
            request.JsonSerializer = new JsonNetSerializer();
            request.AddJsonBody(analysis);

            return Execute(request);
        }
        #endregion
    }
}
