/*
 * Declares create, find, update and delete operations on FoodKorUserData records, keyed by a
 * member id and a standard date. Find has two forms: a synchronous one that exposes its response
 * through an out parameter, and an asynchronous one that adds a parameter dictionary and a
 * callback returning a RestRequestAsyncHandle.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using System.Data.SqlClient;
using System.Windows.Documents;
using log4net;
using Braledor.Api.Model;
using System.Windows;
using System.IO.Compression;
using System.Security;
using Microsoft.Win32.SafeHandles;
using System.Runtime.CompilerServices;
using System.Dynamic;

namespace Braledor.Api
{
    public interface IFoodKorea
    {
        List<FoodKorUserData> Find(string MemberId, string StdDate, out IRestResponse<List<FoodKorUserData>> response);
        RestRequestAsyncHandle Find(string MemberId, string StdDate, Dictionary<string, object> parameters, Action<IRestResponse<List<FoodKorUserData>>, RestRequestAsyncHandle> callback);

        IRestResponse<object> Create(FoodKorUserData FoodKorUserData);

        IRestResponse<object> Update(FoodKorUserData FoodKorUserData);
        
        IRestResponse Delete(string MemberId, string StdDate);
    }

}
