/*
 * Declares software lookups by id: a general find, manual and download address queries, and an
 * asynchronous version query whose callback receives a typed SoftwareVersion response. The two
 * address queries share their first three arguments and differ in the last one, language versus
 * region.
 */
using Braledor.Api.Model;
using System;
using System.Collections.Generic;
using RestSharp;

namespace Braledor.Api
{
    public interface ISoftwareApi
    {
        IRestResponse Find(string id, Dictionary<string, object> parameters);
        RestRequestAsyncHandle Find(string id, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback);


        IRestResponse FindManualAddress(string id, string os, string version, string language);


        IRestResponse FindDownloadAddress(string id, string os, string version, string region);


        RestRequestAsyncHandle FindSoftwareVersion(string id, string os, string region, Action<IRestResponse<SoftwareVersion>, RestRequestAsyncHandle> callback);
    }
}
