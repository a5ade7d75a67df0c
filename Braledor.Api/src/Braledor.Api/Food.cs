/*
 * Declares the contract for food data access. It covers lookups by class, kind and name codes;
 * create and delete calls that return RestSharp responses; whole-list backup and insert;
 * per-member daily menu storage; and a database connection check. Find comes in two forms: a
 * synchronous one that returns the list and hands back the raw response through an out parameter,
 * and an asynchronous one that takes a parameter dictionary and a callback paired with a
 * RestRequestAsyncHandle.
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
    public interface IFood
    {
        List<FoodList> Find(string FoodCode, out IRestResponse<List<Braledor.Api.Model.FoodList>> response);
        RestRequestAsyncHandle Find(string FoodCode, Dictionary<string, object> parameters, Action<IRestResponse<List<Braledor.Api.Model.FoodList>>, RestRequestAsyncHandle> callback);

        IRestResponse<object> Create(FoodList foodList);

        IRestResponse Delete(string sFoodClass, string sFoodKindNo, string sFoodNameNo);

        
        void InsertDefaultFood();

        List<string> GetFoodKindList(string sFoodClass);

        List<string> GetFoodNameList(string sFoodClass, string sFoodKindNo);

        /// <summary>
        /// Identifies one entry by the same three codes that Delete takes, so the two calls address
        /// entries the same way.
        /// </summary>
        FoodList GetFoodTotal(string sFoodClass, string sFoodKindNo, string sFoodNameNo);

        List<FoodList> GetFoodTotalList();

        List<FoodList> JapanFoodTotalListBackup();

        bool JapanFoodTotalListInsert(List<FoodList> foodLists);

        IRestResponse<object> UpdateFoodMenu(FoodMenu foodMenu);
        FoodMenu GetFoodMenu(string sMemberId, string sStdDate, int nDayIndex);
        void DeleteFoodMenu(string sMemberId, string sStdDate);
        void SaveDefFoodMenuList(List<FoodMenu> DefFoodMenu);
        bool DatabaseConnectTry();
    }

}
