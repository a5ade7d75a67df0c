/*
 * Reads and writes rows of the Firebird table "FoodKorUser", where each row is keyed by a member
 * id and a standard date, through one FbConnection passed in at construction and shared by every
 * command. Find runs a parameterized SELECT, turns the rows into FoodKorUserData with the
 * inherited FoodKorUserDataReaderToClassList, and reports the outcome through a RemoteResponse
 * whose StatusCode is OK, NotFound or NoContent. The callback overload of Find runs that same
 * query on the caller's thread and passes the result to the callback on a new thread. Create,
 * Update and Delete each run one command and return OK once it finishes, and they send null fields
 * as empty strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using Braledor.Api.Model;
using RestSharp;
using System.Net;
using System.Threading;

namespace Braledor.Api.RemoteDB
{
    class FoodKoreaRemoteDbApi:RemoteDbApiDbSet, IFoodKorea
    {
        /// <summary>
        /// The connection is shared by every command built in this class, so the caller must open
        /// it before any method runs.
        /// </summary>
        private FbConnection _database;
        public const string CollectionName = "FoodKorUser";

        /// <summary>
        /// Gates Find only: when false, Find answers NoContent without touching the database.
        /// Create, Update and Delete do not read it.
        /// </summary>
        bool IsConnect = true;

        /// <summary>
        /// Hands the connection and TmpIsKgLb to the base class with false, and also keeps its own
        /// reference to the connection for the SQL commands below.
        /// </summary>
        public FoodKoreaRemoteDbApi(FbConnection database, string TmpIsKgLb) : base(database, TmpIsKgLb, false)
        {
            this._database = database;
        }

        public List<FoodKorUserData> Find(string MemberId, string StdDate, out IRestResponse<List<FoodKorUserData>> response)
        {
            // When IsConnect is false, response.Data is left unset and the caller gets a fresh
            // empty list.
            if (!IsConnect)
            {
                response = new RemoteResponse<List<FoodKorUserData>>
                {
                    StatusCode = HttpStatusCode.NoContent
                };

                return new List<FoodKorUserData>();
            }

            List<FoodKorUserData> foodKorUserDatas = new List<FoodKorUserData>();

            using (var firebirdSqlCommand = new FbCommand(@" SELECT * FROM ""FoodKorUser""
  WHERE ""FoodKorUser"".""u_memberid"" = @U_MEMBERID
    AND ""FoodKorUser"".""u_stddate"" = @U_STDDATE
    ORDER BY ""FoodKorUser"".""u_stddate"" DESC ", _database))
            {
                // A null argument becomes an empty string, so Find(null, null) looks for rows
                // whose member id and date are empty strings rather than matching nothing or
                // everything.
                firebirdSqlCommand.Parameters.AddWithValue("@U_MEMBERID", MemberId ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_STDDATE", StdDate ?? string.Empty);
                var EngReader = firebirdSqlCommand.ExecuteReader();
                // Mapping the column values to properties happens in the base class; only the
                // reader is handed over.
                foodKorUserDatas = this.FoodKorUserDataReaderToClassList(EngReader);
            }

            // With no matching rows, the response reports NotFound and its Data is the empty query
            // list, while the caller gets a different new empty list.
            if (!foodKorUserDatas.Any())
            {
                response = new RemoteResponse<List<FoodKorUserData>>
                {
                    StatusCode = HttpStatusCode.NotFound,
                    Data = foodKorUserDatas
                };

                return new List<FoodKorUserData>();
            }

            try
            {
                // On success the response's Data and the return value are the same list instance,
                // so a change made through one is seen through the other.
                response = new RemoteResponse<List<FoodKorUserData>>
                {
                    StatusCode = HttpStatusCode.OK,
                    Data = foodKorUserDatas,
                    Content = ""
                };
            }
            catch
            {
                response = new RemoteResponse<List<FoodKorUserData>>
                {
                    StatusCode = HttpStatusCode.NoContent,
                    Data = foodKorUserDatas
                };
            }
            return foodKorUserDatas;
        }

        /// <summary>
        /// The query is already done, and response filled, before the new thread starts, so the
        /// callback never waits on the database. Because the thread is started before the return,
        /// the callback can run before the caller receives the handle. The handle passed to the
        /// callback is the same one returned here.
        /// </summary>
        public RestRequestAsyncHandle Find(string MemberId, string StdDate, Dictionary<string, object> parameters, Action<IRestResponse<List<FoodKorUserData>>, RestRequestAsyncHandle> callback)
        {
            IRestResponse<List<FoodKorUserData>> response;
            this.Find(MemberId, StdDate, out response);
            RestRequestAsyncHandle handle = new RestRequestAsyncHandle();

            // A Thread created this way is a foreground thread by default, so a long-running
            // callback keeps the process alive until it finishes.
            Thread newThread = new Thread(delegate () { callback(response, handle); });
            newThread.Start();
            return handle;
        }

        public IRestResponse<object> Create(FoodKorUserData foodKorUserDataAdd)
        {
            // The insert writes all fifteen columns, and each @ placeholder must have a matching
            // AddWithValue below. It does not check whether a row with the same member id and date
            // already exists; that depends on the table's own constraints.
            using (var firebirdSqlCommand = new FbCommand(@" INSERT INTO ""FoodKorUser"" 
  ( ""FoodKorUser"".""u_memberid"",
    ""FoodKorUser"".""u_stddate"",
    ""FoodKorUser"".""u_data"",
    ""FoodKorUser"".""u_subCalory"",
    ""FoodKorUser"".""u_totCalory"",
    ""FoodKorUser"".""u_foodCal"",
    ""FoodKorUser"".""u_actionValue"",
    ""FoodKorUser"".""u_dayNeedCal"",
    ""FoodKorUser"".""u_targetCtrl"",
    ""FoodKorUser"".""u_targetTerm"",
    ""FoodKorUser"".""u_exercise"",
    ""FoodKorUser"".""u_food"",
    ""FoodKorUser"".""u_targetCal"",
    ""FoodKorUser"".""u_action"",
    ""FoodKorUser"".""u_ctrlCalory"")
   VALUES 
  (@U_MEMBERID , 
   @U_STDDATE , 
   @U_DATA , 
   @U_SUBCALORY , 
   @U_TOTCALORY , 
   @U_FOODCAL , 
   @U_ACTIONVALUE , 
   @U_DAYNEEDCAL , 
   @U_TARGETCTRL , 
   @U_TARGETTERM , 
   @U_EXERCISE , 
   @U_FOOD , 
   @U_TARGETCAL , 
   @U_ACTION , 
   @U_CTRLCALORY) ", _database))
            {
                // Null properties are stored as empty strings, so a later Find returns "" rather
                // than null for those fields.
                firebirdSqlCommand.Parameters.AddWithValue("@U_MEMBERID", foodKorUserDataAdd.u_memberid ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_STDDATE", foodKorUserDataAdd.u_stddate ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_DATA", foodKorUserDataAdd.u_data ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_SUBCALORY", foodKorUserDataAdd.u_subCalory ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_TOTCALORY", foodKorUserDataAdd.u_totCalory ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_FOODCAL", foodKorUserDataAdd.u_foodCal ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_ACTIONVALUE", foodKorUserDataAdd.u_actionValue ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_DAYNEEDCAL", foodKorUserDataAdd.u_dayNeedCal ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_TARGETCTRL", foodKorUserDataAdd.u_targetCtrl ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_TARGETTERM", foodKorUserDataAdd.u_targetTerm ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_EXERCISE", foodKorUserDataAdd.u_exercise ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_FOOD", foodKorUserDataAdd.u_food ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_TARGETCAL", foodKorUserDataAdd.u_targetCal ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_ACTION", foodKorUserDataAdd.u_action ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_CTRLCALORY", foodKorUserDataAdd.u_ctrlCalory ?? string.Empty);
                // Any exception from the insert propagates to the caller, so the OK below is
                // reached only after ExecuteNonQuery returns.
                firebirdSqlCommand.ExecuteNonQuery();
            }

            return new RemoteResponse<object>
            {
                StatusCode = HttpStatusCode.OK
            };
        }

        public IRestResponse<object> Update(FoodKorUserData foodKorUserDataAdd)
        {
            // The member id and date appear only in the WHERE clause, so this method cannot change
            // a row's key. All thirteen other columns are overwritten, and a null property clears
            // its column to an empty string.
            using (var firebirdSqlCommand = new FbCommand(@" UPDATE ""FoodKorUser"" SET
   ""FoodKorUser"".""u_data"" = @U_DATA,
    ""FoodKorUser"".""u_subCalory"" = @U_SUBCALORY,
    ""FoodKorUser"".""u_totCalory"" = @U_TOTCALORY,
    ""FoodKorUser"".""u_foodCal"" = @U_FOODCAL,
    ""FoodKorUser"".""u_actionValue"" = @U_ACTIONVALUE,
    ""FoodKorUser"".""u_dayNeedCal"" = @U_DAYNEEDCAL,
    ""FoodKorUser"".""u_targetCtrl"" = @U_TARGETCTRL,
    ""FoodKorUser"".""u_targetTerm"" = @U_TARGETTERM,
    ""FoodKorUser"".""u_exercise"" = @U_EXERCISE,
    ""FoodKorUser"".""u_food"" = @U_FOOD,
    ""FoodKorUser"".""u_targetCal"" = @U_TARGETCAL,
    ""FoodKorUser"".""u_action"" = @U_ACTION,
    ""FoodKorUser"".""u_ctrlCalory"" = @U_CTRLCALORY
  WHERE
   ""FoodKorUser"".""u_memberid"" = @U_MEMBERID AND
   ""FoodKorUser"".""u_stddate"" = @U_STDDATE ", _database))
            {
                firebirdSqlCommand.Parameters.AddWithValue("@U_MEMBERID", foodKorUserDataAdd.u_memberid ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_STDDATE", foodKorUserDataAdd.u_stddate ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_DATA", foodKorUserDataAdd.u_data ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_SUBCALORY", foodKorUserDataAdd.u_subCalory ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_TOTCALORY", foodKorUserDataAdd.u_totCalory ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_FOODCAL", foodKorUserDataAdd.u_foodCal ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_ACTIONVALUE", foodKorUserDataAdd.u_actionValue ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_DAYNEEDCAL", foodKorUserDataAdd.u_dayNeedCal ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_TARGETCTRL", foodKorUserDataAdd.u_targetCtrl ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_TARGETTERM", foodKorUserDataAdd.u_targetTerm ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_EXERCISE", foodKorUserDataAdd.u_exercise ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_FOOD", foodKorUserDataAdd.u_food ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_TARGETCAL", foodKorUserDataAdd.u_targetCal ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_ACTION", foodKorUserDataAdd.u_action ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_CTRLCALORY", foodKorUserDataAdd.u_ctrlCalory ?? string.Empty);
                // The affected-row count is not read. For example, updating a member id and date
                // with no stored row changes nothing and still returns OK.
                firebirdSqlCommand.ExecuteNonQuery();
            }

            return new RemoteResponse<object>
            {
                StatusCode = HttpStatusCode.OK
            };
        }

        public IRestResponse Delete(string MemberId, string StdDate)
        {
            // Removes every row with this member id and date. Null arguments become empty strings,
            // as in Find.
            using (var firebirdSqlCommand = new FbCommand(@" DELETE FROM ""FoodKorUser""
  WHERE   
   ""FoodKorUser"".""u_memberid"" = @U_MEMBERID AND
   ""FoodKorUser"".""u_stddate"" = @U_STDDATE ", _database))
            {
                firebirdSqlCommand.Parameters.AddWithValue("@U_MEMBERID", MemberId ?? string.Empty);
                firebirdSqlCommand.Parameters.AddWithValue("@U_STDDATE", StdDate ?? string.Empty);
                firebirdSqlCommand.ExecuteNonQuery();
            }

            // OK comes back whether zero or several rows were deleted, since ExecuteNonQuery's
            // count is not read.
            return new RemoteResponse<object>
            {
                StatusCode = HttpStatusCode.OK
            };
        }
    }
}
