/*
 * Builds the cloud implementation of BraledorApi: one RestSharp client for the given base URL
 * feeds six resource objects, and sign-in and sign-out are delegated to the center resource.
 */
using Braledor.Api.Model;
using RestSharp;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Windows;

namespace Braledor.Api.Cloud
{
    /// <summary>Rest Client Class</summary>
    public class BraledorRestClient : BraledorApi
    {
        internal const string BaseUrl = "https://api.braledor.example";//live center

        public BraledorRestClient(string baseUrl = BaseUrl)
        {
            // All resources share this one client and its CookieContainer. Cookies the server sets
            // on a response, such as a session from sign-in, are therefore sent on later requests
            // made through any resource.
            var client = new RestSharp.RestClient(baseUrl)
            {
                CookieContainer = new System.Net.CookieContainer()
            };
            Center = new CenterRestApi(client);
            Member = new MemberRestApi(client);
            Entity = new EntityRestApi(client);
            Analysis = new AnalysisRestApi(client);
            Memo = new MemoRestApi(client);
            Software = new SoftwareRestApi(client);

        }

        public override void SignIn(string id, string password, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            // Sign-in is handled by the center resource, and the callback receives its raw
            // response.
            Center.SignIn(id, password, callback);
        }

        public override void SignOut(Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            Center.SignOut(callback);
        }

        public override bool CreateUser(string sId, string sPwd)
        {
            return false;
        }

        public override void DropUser(string sId)
        {

        }

        public override IList<object[]> SearchAccountList()
        {
            return new List<object[]>();
        }

        public override void CloseDatabase()
        {

        }

        public override bool ConnectTryDatabase()
        {
            return false;
        }
    }
}
