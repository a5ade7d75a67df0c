/*
 * Looks up software files and versions under the 'software' resource and delegates to the
 * inherited Find helpers. Each path is built from the os, id, version and region or language
 * values. The class has no access modifier, so it is internal to this assembly.
 */
using Braledor.Api.Model;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Braledor.Api.Cloud
{
    class SoftwareRestApi : Resource, ISoftwareApi
    {
        public SoftwareRestApi(IRestClient client)
            : base(client)
        {
            ResourceName = "software";
        }

        public IRestResponse Find(string id, Dictionary<string, object> parameters)
        {
            // Calls base.Find explicitly, because an unqualified Find(id, parameters) would bind
            // to this same method and recurse.
            return base.Find(id, parameters);
        }

        public RestRequestAsyncHandle Find(string id, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            return base.Find(id, parameters, callback);
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="id">h/m 구분</param>
        /// <param name="os">os 정보(ios/android)</param>
        /// <param name="version">버전</param>
        /// <param name="language">대상언어</param>
        /// <returns>바이너리 파일</returns>
        public IRestResponse FindManualAddress(string id, string os, string version, string language)
        {
            // For os 'ios', id 'h', version V and language L the path argument is
            // 'manual/ios/h/V/L'.
            return Find("manual/" + os + "/" + id + "/" + version + "/" + language, null);
        }

        /// <summary>
        /// Find
        /// </summary>
        /// <param name="id">h/m 구분</param>
        /// <param name="os">os 정보(ios/android)</param>
        /// <param name="version">버전</param>
        /// <param name="region">국가코드</param>
        /// <returns>바이너리 파일</returns>
        public IRestResponse FindDownloadAddress(string id, string os, string version, string region)
        {
            // Download paths put os first and end with a slash, giving 'ios/h/V/R/' for region R.
            return Find(os + "/" + id + "/" + version + "/" + region + "/", null);
        }

        public RestRequestAsyncHandle FindSoftwareVersion(string id, string os, string region, Action<IRestResponse<SoftwareVersion>, RestRequestAsyncHandle> callback)
        {
            // The version path skips the version segment and ends in 'version/', giving
            // 'ios/h/R/version/'.
            return Find<SoftwareVersion>(os + "/" + id + "/" + region + "/version/", null, callback);
        }
    }
}
