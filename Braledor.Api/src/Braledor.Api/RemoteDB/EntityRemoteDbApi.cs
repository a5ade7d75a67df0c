/*
 * Reads one kind of body-composition measurement for one member over a time range directly from a
 * Firebird database and returns the rows as Entity objects wrapped in REST-style responses. Every
 * public Find overload ends up in the list Find. That method retries GetEntityList while it throws
 * InvalidOperationException, then turns the resulting list into an OK or NoContent response.
 * GetEntityList matches the entity name case-insensitively, builds the SQL for that measurement
 * and runs it through GetFbReader with the member id bound as @MEMBERID. It then copies each row
 * into the matching model class, zeroing Value for some machine-code and version-tag combinations.
 * The callback overloads do all database work on the calling thread and move only the callback
 * onto a new thread; the only state shared between calls is the connection kept in _database.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;
using Braledor.Api.Model;
using Newtonsoft.Json;
using RestSharp;
using FirebirdSql.Data.FirebirdClient;

namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// Answers IEntityApi calls with local SQL queries; no HTTP request is made by any method here,
    /// and results are packed into RemoteResponse objects so callers read StatusCode, Data and
    /// Content as they would from a RestSharp response.
    /// </summary>
    class EntityRemoteDbApi : RemoteDbApiDbSet, IEntityApi
    {
        /// <summary>
        /// Passes the connection and TmpIsKgLb to the base with false as the third argument, then
        /// keeps its own reference to the same connection for the query methods of this class.
        /// </summary>
        public EntityRemoteDbApi(FbConnection database, string TmpIsKgLb)
            : base(database, TmpIsKgLb, false)
        {
            _database = database;
        }

        /// <summary>
        /// Source of the connection string for every query; GetEntityList reads only its
        /// ConnectionString, and GetFbReader opens a separate FbConnection from it each time, so
        /// this instance itself is neither opened nor closed by the methods shown here.
        /// </summary>
        private FbConnection _database;

        /// <summary>
        /// Single-entity lookup built on the range Find by passing date as both start and end. Both
        /// bounds therefore become the same 12-digit literal in the SQL, so only analyses stamped
        /// in that minute can match.
        /// </summary>
        public IRestResponse<Entity> Find(string entityName, string id, string date, Dictionary<string, object> parameters)
        {
            IRestResponse<List<Entity>> listResponse;
            // result is never null here: the list Find always returns a list, which is empty when
            // nothing matched, the name was unknown, or every retry failed.
            List<Entity> result = Find(entityName, id, date, date, parameters, out listResponse);

            // Only the first row produced by the reader is returned; with several analyses in that
            // minute the rest are dropped. With no rows, Data stays null and the status is the
            // NoContent copied from the list response.
            return new RemoteResponse<Entity>
            {
                StatusCode = listResponse.StatusCode,
                Data = result.Count > 0 ? result[0] : null
            };
        }

        /// <summary>
        /// Callback form of the single lookup. The query, including all retries, runs synchronously
        /// on the calling thread before any thread is created, so this call blocks for the whole
        /// database round trip; only the callback invocation is moved to another thread.
        /// </summary>
        public RestRequestAsyncHandle Find(string entityName, string id, string date, Dictionary<string, object> parameters, Action<IRestResponse<Entity>, RestRequestAsyncHandle> callback)
        {
            // response is fully built before the thread starts, so the callback never races with
            // the query.
            var response = Find(entityName, id, date, parameters);
            // A freshly constructed handle with no request behind it; the same instance is both
            // returned and passed to the callback, so callers can pair the two.
            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();

            // A Thread created this way is a foreground thread by default, so the process cannot
            // exit until the callback returns. An exception left unhandled inside the callback
            // ends the process under .NET's default policy, so the callback must catch its own
            // errors.
            new Thread(() =>
            {
                callback(response, asyncHandle);
            }).Start();

            return asyncHandle;
        }

        /// <summary>
        /// Core lookup behind every Find overload. It retries GetEntityList while that method
        /// throws InvalidOperationException, at most REQUEST_NUM attempts, then derives response
        /// from the list it ends with: NoContent with no Data for an empty list, otherwise OK with
        /// the list as Data and its JSON as Content.
        /// </summary>
        public List<Entity> Find( string entityName, string id, string stdDateStr, string endDateStr, Dictionary<string, object> parameters, out IRestResponse<List<Entity>> response)
        {
            // entityName must not be null: calling ToString on it here throws
            // NullReferenceException before the retry loop starts, and that exception leaves Find
            // uncaught.
            Logger.Instance.WriteLogInfo("=> API", "EntityRemoteDbApi Find : " + entityName.ToString());

            // Attempt counter; the value 999 doubles as a success marker so the check after the
            // loop can tell a success from running out of attempts.
            int nIndex = 0;
            // Starts empty so that a run in which every attempt throws still returns an empty list
            // and yields NoContent rather than null.
            List<Entity> result = new List<Entity>();
            do
            {
                try
                {
                    // GetEntityList handles every other exception itself and returns an empty list
                    // for it. So only InvalidOperationException reaches the catch below and causes
                    // another attempt; a malformed date string, for example, ends the loop at once
                    // with no rows and no retry.
                    result = GetEntityList(entityName, id, stdDateStr, endDateStr);
                    // Jumping to 999 ends the do-while at once, provided REQUEST_NUM is not above
                    // 999.
                    nIndex = 999;
                }
                catch (System.InvalidOperationException ex)
                {
                    // fuSleep receives REQUEST_SLEEP and the caught exception before the next
                    // attempt. result keeps its previous value because GetEntityList threw instead
                    // of returning a list.
                    fuSleep(REQUEST_SLEEP, ex);
                    // Example: with REQUEST_NUM of 3, three failures move nIndex to 1, 2 and 3,
                    // and the loop stops after the third attempt with result still empty.
                    nIndex++;
                }
            } while (nIndex < REQUEST_NUM);

            // True only when every attempt threw. A success leaves nIndex at 999, which fails the
            // second condition, so nothing is logged.
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("public List<Entity> Find ==>", "nIndex > over");
            }

            // An empty list covers cases the response cannot tell apart: no matching rows, an
            // entity name that matches no branch, exhausted retries, and an error that
            // GetEntityList logged and swallowed.
            if (result.Count == 0)
            {
                // Data and Content are left unset for NoContent, so callers must check StatusCode
                // before reading Data.
                response = new RemoteResponse<List<Entity>>
                {
                    StatusCode = System.Net.HttpStatusCode.NoContent
                };
            }
            else
            {
                // Content is the Newtonsoft serialization of the same list, so callers that parse
                // Content rather than Data see the same rows; the runtime element types are the
                // Entity subclasses chosen in GetEntityList.
                response = new RemoteResponse<List<Entity>>
                {
                    StatusCode = System.Net.HttpStatusCode.OK,
                    Data = result,
                    Content = JsonConvert.SerializeObject(result),
                };
            }
            // The same list instance is also the response's Data when it is non-empty, so changes
            // to one show in the other.
            return result;
        }

        /// <summary>
        /// Callback form of the range lookup. Like the single-entity variant, it blocks the calling
        /// thread for the whole query and its retries, and only the callback runs on a new thread.
        /// </summary>
        public RestRequestAsyncHandle Find(string entityName, string id, string date, string endDate, Dictionary<string, object> parameters, Action<IRestResponse<List<Entity>>, RestRequestAsyncHandle> callback)
        {
            IRestResponse<List<Entity>> response;
            // The returned list is not kept here; the callback gets the rows through
            // response.Data, which is null when nothing matched.
            Find(entityName, id, date, endDate, parameters, out response);
            // Same pattern as the single lookup: a new unlinked handle that is returned and also
            // handed to the callback.
            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();
            
            // One new foreground thread per call; many calls in quick succession each create their
            // own thread.
            new Thread(() =>
            {
                callback(response, asyncHandle);
            }).Start();

            return asyncHandle;
        }

        private FbDataReader GetFbReader(string sQuery, string connectionString, string memberId)
        {
            int nIndex = 0;
            // Worked count: each failure increments nIndex before the check, so failures 1 through
            // 10 retry and the 11th failure breaks out, for 11 executions in total.
            int nMaxCount = 10;
            // Stays null unless ExecuteReader succeeds, and null is what the caller receives after
            // the method gives up.
            FbDataReader dataReader = null;

            // The first Open sits outside the try, so a failure to connect at all is not retried
            // here. It propagates to GetEntityList, where an InvalidOperationException is passed
            // on for Find's retry and any other type becomes an empty result.
            FbConnection conn = new FbConnection(connectionString);
            conn.Open();

            while (true)
            {
                try
                {
                    // A new command per attempt, bound to the connection object that the catch
                    // block closes and reopens between attempts.
                    FbCommand command = new FbCommand(sQuery, conn);
                    // A null memberId is bound as an empty string, so the MEMBERID filter then
                    // compares against the empty string instead of receiving a null parameter.
                    command.Parameters.AddWithValue("@MEMBERID", memberId ?? string.Empty);

                    dataReader = command.ExecuteReader(System.Data.CommandBehavior.CloseConnection); // reader 를 닫으면 연결도 닫는다
                    // Leaves the loop right after the first successful ExecuteReader, with the
                    // connection still open for the reader.
                    break;
                }
                catch (Exception ex)
                {
                    // Close and reopen reset the connection before the next attempt. An exception
                    // thrown by the reopen is not caught inside this loop and leaves the method.
                    conn.Close();
                    // Uses a fixed 300 as the first argument, unlike the REQUEST_SLEEP that Find's
                    // outer retry passes.
                    fuSleep(300, ex);
                    conn.Open();
                    nIndex++;
                    if (nIndex > nMaxCount)
                    {
                        // Only the final exception is logged, together with the attempt count;
                        // earlier ones are seen only by fuSleep.
                        Logger.Instance.WriteLogInfo("GetEntityList GetFbReader()", "nIndex > nMaxCount=" + nIndex.ToString() + " : " + ex.ToString());
                        // Giving up leaves dataReader null. The caller's first Read on it then
                        // throws NullReferenceException, which GetEntityList's general catch turns
                        // into an empty result.
                        break;
                    }
                    // Retries restart at the top of the while with a new command on the reopened
                    // connection.
                    continue;
                }
            }

            return dataReader;
        }

        /// <summary>
        /// Runs the query for one measurement type over a date range and maps each row to its model
        /// class. Both range strings must match yyyyMMddHHmmss exactly, and bounds given in reverse
        /// order are swapped. A name that matches no branch falls through every else-if and returns
        /// an empty list. InvalidOperationException is logged and rethrown as a new one so Find can
        /// retry; any other exception is logged and yields an empty list.
        /// </summary>
        private List<Entity> GetEntityList(string entityName, string id, string stdDateStr, string endDateStr) 
        {
            // Replaced by a new empty list in both catch blocks, so rows read before a failure are
            // never returned to the caller.
            List<Entity> result = new List<Entity>();
            // Holds whichever branch's SQL was built; it stays empty when the name matches no
            // branch, and then no query runs.
            string sQuery = string.Empty;

            try
            {
                // ParseExact accepts only fourteen digits in this pattern. A shorter string, a
                // separator or a null argument throws, and the general catch below turns that into
                // an empty list. AssumeLocal only sets the value's Kind and does not change the
                // digits later written into the SQL.
                DateTime stdDate = DateTime.ParseExact(stdDateStr, "yyyyMMddHHmmss", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);
                DateTime endDate = DateTime.ParseExact(endDateStr, "yyyyMMddHHmmss", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);
                // Swapping keeps the range filter non-empty when a caller passes the bounds
                // backwards; equal bounds are left as they are.
                if (stdDate > endDate)
                {
                    DateTime tmpDate = endDate;
                    endDate = stdDate;
                    stdDate = tmpDate;
                }

                //model Weight
                if (entityName.ToLowerInvariant().Equals("Weight".ToLowerInvariant()))
                {
                    // Weight branch, reached for any casing of the name because both sides are
                    // lowered with the invariant culture. It logs the entity name with a
                    // millisecond timestamp before building the query.
                    Logger.Instance.WriteLogInfo("=> API", "EntityRemoteDbApi Find : " + entityName.ToString() + " : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));

                        // Every branch uses the same shape: a derived table aany_temp keeps
                        // non-deleted aany rows for one member with AnalysisDate between the
                        // bounds, then inner-joins one measurement table on its Id. Analyses
                        // without a matching row are therefore left out. Both bounds are written
                        // in as quoted 12-digit yyyyMMddHHmm literals, so the seconds of the
                        // inputs are dropped, and only the member id is a parameter.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  awgt.\"Value\" as \"Value\"," +
                                 "  awgt.\"ControlValue\" as \"ControlValue\"," +
                                 "  awgt.\"WeightRecommend\" as \"WeightRecommend\"," +
                                 "  awgt.\"Grade\" as \"Grade\"," +
                                 "  awgt.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  awgt.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  awgt.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  awgt.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  awgt.\"BoundaryStandard\" as \"BoundaryStandard\"" +


                         " FROM" +
                         " (" +
                         "(" +
	                     "    SELECT aany.\"Weight_Id\"" + 
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" "+  
                         " , aany.\"STDDATE\" as \"STDDATE\"" +  
		                 "    FROM aany" +  
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +  
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join awgt on \"aany_temp\".\"Weight_Id\" = awgt.\"Id\") ";

                    // id becomes @MEMBERID inside GetFbReader, which opens its own connection from
                    // _database's connection string for this one query.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    // Each column is unboxed with a direct cast, which works only when the
                    // provider returns exactly that CLR type. A NULL (DBNull) or a column of
                    // another numeric type throws InvalidCastException, and the general catch then
                    // discards every row read so far.
                    while (reader.Read())
					{
						// STDDATE is taken as text through ToString, so a NULL there becomes an
						// empty string instead of throwing; all other Weight fields except Grade
						// are read as decimal.
						result.Add(new Weight
                        {
                            STDDATE = reader["STDDATE"].ToString(),
                            Value = (decimal)reader["Value"],
                            ControlValue = (decimal)reader["ControlValue"],
                            WeightRecommend = (decimal)reader["WeightRecommend"],
                            Grade = (int)reader["Grade"],
                            BoundaryMin = (decimal)reader["BoundaryMin"],
                            BoundaryMax = (decimal)reader["BoundaryMax"],
                            BoundaryLow = (decimal)reader["BoundaryLow"],
                            BoundaryTop = (decimal)reader["BoundaryTop"],
                            BoundaryStandard = (decimal)reader["BoundaryStandard"]
                        });
					}
                    // Closing the reader also releases the connection GetFbReader opened. Errors
                    // from Close are swallowed, so the rows already collected are still returned.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model BodyFatMass
                else if (entityName.ToLowerInvariant().Equals("BodyFatMass".ToLowerInvariant()))
				{
                        // BodyFatMass branch against ambf. It reads the whole-body value and
                        // boundaries plus left and right arm, left and right leg and trunk values,
                        // each segment with its own five boundaries, all as decimal except the
                        // four int columns.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  ambf.\"Value\" as \"Value\"," +
                                 "  ambf.\"ControlValue\" as \"ControlValue\"," +
                                 "  ambf.\"Grade\" as \"Grade\"," +
                                 "  ambf.\"ControlStep\" as \"ControlStep\"," +
                                 "  ambf.\"PracticalTop\" as \"PracticalTop\"," +
                                 "  ambf.\"PracticalUnder\" as \"PracticalUnder\"," +
                                 "  ambf.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  ambf.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  ambf.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  ambf.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  ambf.\"BoundaryStandard\" as \"BoundaryStandard\"," +
                                 "  ambf.\"ArmLeftValue\" as \"ArmLeftValue\"," +
                                 "  ambf.\"ArmRightValue\" as \"ArmRightValue\"," +
                                 "  ambf.\"ArmBoundaryMin\" as \"ArmBoundaryMin\"," +
                                 "  ambf.\"ArmBoundaryMax\" as \"ArmBoundaryMax\"," +
                                 "  ambf.\"ArmBoundaryLow\" as \"ArmBoundaryLow\"," +
                                 "  ambf.\"ArmBoundaryTop\" as \"ArmBoundaryTop\"," +
                                 "  ambf.\"ArmBoundaryStandard\" as \"ArmBoundaryStandard\"," +
                                 "  ambf.\"LegLeftValue\" as \"LegLeftValue\"," +
                                 "  ambf.\"LegRightValue\" as \"LegRightValue\"," +
                                 "  ambf.\"LegBoundaryMin\" as \"LegBoundaryMin\"," +
                                 "  ambf.\"LegBoundaryMax\" as \"LegBoundaryMax\"," +
                                 "  ambf.\"LegBoundaryLow\" as \"LegBoundaryLow\"," +
                                 "  ambf.\"LegBoundaryTop\" as \"LegBoundaryTop\"," +
                                 "  ambf.\"LegBoundaryStandard\" as \"LegBoundaryStandard\"," +
                                 "  ambf.\"TrunkValue\" as \"TrunkValue\"," +
                                 "  ambf.\"TrunkBoundaryMin\" as \"TrunkBoundaryMin\"," +
                                 "  ambf.\"TrunkBoundaryMax\" as \"TrunkBoundaryMax\"," +
                                 "  ambf.\"TrunkBoundaryLow\" as \"TrunkBoundaryLow\"," +
                                 "  ambf.\"TrunkBoundaryTop\" as \"TrunkBoundaryTop\"," +
                                 "  ambf.\"TrunkBoundaryStandard\" as \"TrunkBoundaryStandard\"" +

                         " FROM" +
                         " (" +
                         "(" +
	                     "    SELECT aany.\"BodyFatMass_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join ambf on \"aany_temp\".\"BodyFatMass_Id\" = ambf.\"Id\") ";

                    // Same GetFbReader call as every branch; only the SQL text and the row mapping
                    // differ between branches.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    while (reader.Read())
					{
						// The indexer names must equal the aliases in the SELECT list above;
						// renaming one side alone makes the indexer throw, and the general catch
						// turns that into an empty result. ControlStep, PracticalTop and
						// PracticalUnder are unboxed as int, so those ambf columns must come back
						// as int.
						result.Add(new BodyFatMass
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = (decimal)reader["Value"],
							ControlValue = (decimal)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							ControlStep = (int)reader["ControlStep"],
							PracticalTop = (int)reader["PracticalTop"],
							PracticalUnder = (int)reader["PracticalUnder"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"],
							ArmLeftValue = (decimal)reader["ArmLeftValue"],
							ArmRightValue = (decimal)reader["ArmRightValue"],
							ArmBoundaryMin = (decimal)reader["ArmBoundaryMin"],
							ArmBoundaryMax = (decimal)reader["ArmBoundaryMax"],
							ArmBoundaryLow = (decimal)reader["ArmBoundaryLow"],
							ArmBoundaryTop = (decimal)reader["ArmBoundaryTop"],
							ArmBoundaryStandard = (decimal)reader["ArmBoundaryStandard"],
							LegLeftValue = (decimal)reader["LegLeftValue"],
							LegRightValue = (decimal)reader["LegRightValue"],
							LegBoundaryMin = (decimal)reader["LegBoundaryMin"],
							LegBoundaryMax = (decimal)reader["LegBoundaryMax"],
							LegBoundaryLow = (decimal)reader["LegBoundaryLow"],
							LegBoundaryTop = (decimal)reader["LegBoundaryTop"],
							LegBoundaryStandard = (decimal)reader["LegBoundaryStandard"],
							TrunkValue = (decimal)reader["TrunkValue"],
							TrunkBoundaryMin = (decimal)reader["TrunkBoundaryMin"],
							TrunkBoundaryMax = (decimal)reader["TrunkBoundaryMax"],
							TrunkBoundaryLow = (decimal)reader["TrunkBoundaryLow"],
							TrunkBoundaryTop = (decimal)reader["TrunkBoundaryTop"],
							TrunkBoundaryStandard = (decimal)reader["TrunkBoundaryStandard"]
						});
					}
                    // Close releases this query's connection; close errors are ignored so the
                    // mapped rows survive.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model MuscleMass
                else if (entityName.ToLowerInvariant().Equals("MuscleMass".ToLowerInvariant()))
				{
                        // MuscleMass branch against aslm, joined through aany's MuscleMass_Id. It
                        // has the same segment layout as BodyFatMass but no ControlStep or
                        // Practical columns.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  aslm.\"Value\" as \"Value\"," +
                                 "  aslm.\"ControlValue\" as \"ControlValue\"," +
                                 "  aslm.\"Grade\" as \"Grade\"," +
                                 "  aslm.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  aslm.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  aslm.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  aslm.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  aslm.\"BoundaryStandard\" as \"BoundaryStandard\"," +
                                 "  aslm.\"ArmLeftValue\" as \"ArmLeftValue\"," +
                                 "  aslm.\"ArmRightValue\" as \"ArmRightValue\"," +
                                 "  aslm.\"ArmBoundaryMin\" as \"ArmBoundaryMin\"," +
                                 "  aslm.\"ArmBoundaryMax\" as \"ArmBoundaryMax\"," +
                                 "  aslm.\"ArmBoundaryLow\" as \"ArmBoundaryLow\"," +
                                 "  aslm.\"ArmBoundaryTop\" as \"ArmBoundaryTop\"," +
                                 "  aslm.\"ArmBoundaryStandard\" as \"ArmBoundaryStandard\"," +
                                 "  aslm.\"LegLeftValue\" as \"LegLeftValue\"," +
                                 "  aslm.\"LegRightValue\" as \"LegRightValue\"," +
                                 "  aslm.\"LegBoundaryMin\" as \"LegBoundaryMin\"," +
                                 "  aslm.\"LegBoundaryMax\" as \"LegBoundaryMax\"," +
                                 "  aslm.\"LegBoundaryLow\" as \"LegBoundaryLow\"," +
                                 "  aslm.\"LegBoundaryTop\" as \"LegBoundaryTop\"," +
                                 "  aslm.\"LegBoundaryStandard\" as \"LegBoundaryStandard\"," +
                                 "  aslm.\"TrunkValue\" as \"TrunkValue\"," +
                                 "  aslm.\"TrunkBoundaryMin\" as \"TrunkBoundaryMin\"," +
                                 "  aslm.\"TrunkBoundaryMax\" as \"TrunkBoundaryMax\"," +
                                 "  aslm.\"TrunkBoundaryLow\" as \"TrunkBoundaryLow\"," +
                                 "  aslm.\"TrunkBoundaryTop\" as \"TrunkBoundaryTop\"," +
                                 "  aslm.\"TrunkBoundaryStandard\" as \"TrunkBoundaryStandard\"" +
                         " FROM" +
                         " (" +
                         "(" +
	                     "    SELECT aany.\"MuscleMass_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join aslm on \"aany_temp\".\"MuscleMass_Id\" = aslm.\"Id\") ";

                    // Runs this branch's SQL with id bound as @MEMBERID, on a connection separate
                    // from the one the other branches would use.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    while (reader.Read())
					{
						// Grade is the only int column read for this type; every other numeric
						// field, ControlValue included, is unboxed as decimal.
						result.Add(new MuscleMass
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = (decimal)reader["Value"],
							ControlValue = (decimal)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"],
							ArmLeftValue = (decimal)reader["ArmLeftValue"],
							ArmRightValue = (decimal)reader["ArmRightValue"],
							ArmBoundaryMin = (decimal)reader["ArmBoundaryMin"],
							ArmBoundaryMax = (decimal)reader["ArmBoundaryMax"],
							ArmBoundaryLow = (decimal)reader["ArmBoundaryLow"],
							ArmBoundaryTop = (decimal)reader["ArmBoundaryTop"],
							ArmBoundaryStandard = (decimal)reader["ArmBoundaryStandard"],
							LegLeftValue = (decimal)reader["LegLeftValue"],
							LegRightValue = (decimal)reader["LegRightValue"],
							LegBoundaryMin = (decimal)reader["LegBoundaryMin"],
							LegBoundaryMax = (decimal)reader["LegBoundaryMax"],
							LegBoundaryLow = (decimal)reader["LegBoundaryLow"],
							LegBoundaryTop = (decimal)reader["LegBoundaryTop"],
							LegBoundaryStandard = (decimal)reader["LegBoundaryStandard"],
							TrunkValue = (decimal)reader["TrunkValue"],
							TrunkBoundaryMin = (decimal)reader["TrunkBoundaryMin"],
							TrunkBoundaryMax = (decimal)reader["TrunkBoundaryMax"],
							TrunkBoundaryLow = (decimal)reader["TrunkBoundaryLow"],
							TrunkBoundaryTop = (decimal)reader["TrunkBoundaryTop"],
							TrunkBoundaryStandard = (decimal)reader["TrunkBoundaryStandard"]
						});
					}
                    // Releases the reader and its connection before the list is returned.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model BodyFatRate
                else if (entityName.ToLowerInvariant().Equals("BodyFatRate".ToLowerInvariant()))
				{
                        // BodyFatRate branch against apbf, joined through BodyFatRate_Id. Unlike
                        // Weight, ControlValue is unboxed as int here, and TopmaxLimit is an extra
                        // decimal column.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  apbf.\"Value\" as \"Value\"," +
                                 "  apbf.\"ControlValue\" as \"ControlValue\"," +
                                 "  apbf.\"Grade\" as \"Grade\"," +
                                 "  apbf.\"TopmaxLimit\" as \"TopmaxLimit\"," +
                                 "  apbf.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  apbf.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  apbf.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  apbf.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  apbf.\"BoundaryStandard\" as \"BoundaryStandard\"" +

                         " FROM" +
                         " (" +
                         "(" +
	                     "    SELECT aany.\"BodyFatRate_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join apbf on \"aany_temp\".\"BodyFatRate_Id\" = apbf.\"Id\") ";

                    // Query execution and member binding are the same as in the branches above.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    while (reader.Read())
					{
						// Whole-body fields only; this query selects no arm, leg or trunk columns
						// for apbf.
						result.Add(new BodyFatRate
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = (decimal)reader["Value"],
							ControlValue = (int)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							TopmaxLimit = (decimal)reader["TopmaxLimit"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"]
						});
					}
                    // Reader close also closes the per-query connection; a failure there is
                    // ignored.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model VisceralFatArea
                else if (entityName.ToLowerInvariant().Equals("VisceralFatArea".ToLowerInvariant()))
				{
                        // VisceralFatArea branch. Besides avfa it joins amac through aany's
                        // Machine_Id to read MachineCode, ApVersion and IsKgLb for each row. An
                        // analysis whose Machine_Id has no amac row is dropped by the second inner
                        // join, even when an avfa row exists.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  avfa.\"Value\" as \"Value\"," +
                                 "  avfa.\"ControlValue\" as \"ControlValue\"," +
                                 "  avfa.\"Grade\" as \"Grade\"," +
                                 "  avfa.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  avfa.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  avfa.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  avfa.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  avfa.\"BoundaryStandard\" as \"BoundaryStandard\"," +
                                 "  amac.\"IsKgLb\" as \"IsKgLb\"," +
                                 "  amac.\"ApVersion\" as \"ApVersion\"," +
                                 "  amac.\"MachineCode\" as \"MachineCode\"" +

                         " FROM" +
                         " ((" +
                         "(" +
	                     "    SELECT aany.\"VisFatArea_Id\""  +   "         , aany.\"Machine_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join avfa on \"aany_temp\".\"VisFatArea_Id\" = avfa.\"Id\")" +
                            "  inner join amac on \"aany_temp\".\"Machine_Id\" = amac.\"Id\") ";

                    // Each row now carries the machine columns next to the measurement columns,
                    // all read from the same reader.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    // Per-row working values, overwritten on every Read and never carried from one
                    // row to the next.
                    string tmpMachineCode, tmpApVersion, strTag;
                    int tmpIsKgLb;
                    decimal convResult;

                    while (reader.Read())
					{
                        // A NULL MachineCode or ApVersion becomes an empty string through
                        // ToString, which sends the row down the default paths below rather than
                        // raising an error.
                        tmpMachineCode = reader["MachineCode"].ToString();
                        tmpApVersion = reader["ApVersion"].ToString();
                        // IsKgLb is unboxed as int on every row, so a NULL or non-int value there
                        // ends the whole read through the general catch.
                        tmpIsKgLb = (int)reader["IsKgLb"];

                        // strTag is the first two characters of ApVersion. Anything shorter,
                        // including the empty string from a NULL, falls back to "EN". For example,
                        // an ApVersion starting with JP gives "JP", and a one-character ApVersion
                        // gives "EN".
                        if (tmpApVersion.Length >= 2)
                            strTag = tmpApVersion.Substring(0, 2);
                        else
                            strTag = "EN";
                        // Default before the machine-code checks; every path below assigns it
                        // again.
                        convResult = decimal.Zero;

                        // Value is reported as zero only when MachineCode is exactly "Ma" or "Mf"
                        // (ordinal, case-sensitive comparison) and the tag is "JP". Every other
                        // combination, including an unknown or empty machine code, reads the
                        // stored Value.
                        if (tmpMachineCode.Equals("Ma"))
                        {
                            // Example: MachineCode "Ma" with an ApVersion starting with JP gives
                            // zero; the same machine with tag "EN" gives the stored value.
                            if (strTag.Equals("JP"))
                                convResult = decimal.Zero;
                            else convResult = (decimal)reader["Value"];
                        }
                        else if (tmpMachineCode.Equals("Mf"))
                        {
                            // Same outcome as the "Ma" branch: zero for tag "JP", the stored Value
                            // otherwise.
                            if (strTag.Equals("JP"))
                                convResult = decimal.Zero;
                            else convResult = (decimal)reader["Value"];
                        }
                        else convResult = (decimal)reader["Value"];

                        // convResult replaces the stored Value, while ControlValue, Grade and the
                        // boundaries are copied unchanged even when the value was zeroed.
                        // ControlValue is unboxed as int for this type.
                        result.Add(new VisceralFatArea
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = convResult,
							ControlValue = (int)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"]
						});
					}
                    // Closing here ends both the reader and the connection it owns.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model WaistHipRatio
                else if (entityName.ToLowerInvariant().Equals("WaistHipRatio".ToLowerInvariant()))
				{
                        // WaistHipRatio branch against awhr, joined through WaistHipRatio_Id.
                        // Level and Type are extra int columns, and ControlValue is read as int.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  awhr.\"Value\" as \"Value\"," +
                                 "  awhr.\"ControlValue\" as \"ControlValue\"," +
                                 "  awhr.\"Grade\" as \"Grade\"," +
                                 "  awhr.\"Level\" as \"Level\"," +
                                 "  awhr.\"Type\" as \"Type\"," +
                                 "  awhr.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  awhr.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  awhr.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  awhr.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  awhr.\"BoundaryStandard\" as \"BoundaryStandard\"" +

                         " FROM" +
                         " (" +
                         "(" +
	                     "    SELECT aany.\"WaistHipRatio_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join awhr on \"aany_temp\".\"WaistHipRatio_Id\" = awhr.\"Id\") ";

                    // Executes with id as @MEMBERID; a null id is bound as an empty string by
                    // GetFbReader.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    while (reader.Read())
					{
						// Four int fields per row here (ControlValue, Grade, Level, Type); a NULL
						// in any of them ends the read through the general catch.
						result.Add(new WaistHipRatio
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = (decimal)reader["Value"],
							ControlValue = (int)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							Level = (int)reader["Level"],
							Type = (int)reader["Type"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"]
						});
					}
                    // Close errors are swallowed so the list built above is kept.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model VisceralFatRatio
                else if (entityName.ToLowerInvariant().Equals("VisceralFatRatio".ToLowerInvariant()))
				{
                        // VisceralFatRatio branch against avsr, joined through aany's
                        // VisFatRatio_Id. It reads the same whole-body fields as BodyFatRate minus
                        // TopmaxLimit and applies no machine-code rule.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  avsr.\"Value\" as \"Value\"," +
                                 "  avsr.\"ControlValue\" as \"ControlValue\"," +
                                 "  avsr.\"Grade\" as \"Grade\"," +
                                 "  avsr.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  avsr.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  avsr.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  avsr.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  avsr.\"BoundaryStandard\" as \"BoundaryStandard\"" +

                         " FROM" +
                         " (" +
                         "(" +
	                     "    SELECT aany.\"VisFatRatio_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join avsr on \"aany_temp\".\"VisFatRatio_Id\" = avsr.\"Id\") ";

                    // Same per-query connection and parameter binding as the other branches.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    while (reader.Read())
					{
						// ControlValue and Grade are int; Value and the five boundaries are
						// decimal.
						result.Add(new VisceralFatRatio
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = (decimal)reader["Value"],
							ControlValue = (int)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"]
						});
					}

                    // Releases the reader and, with it, the connection opened for this branch.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model TotalBodyWater
                else if (entityName.ToLowerInvariant().Equals("TotalBodyWater".ToLowerInvariant()))
				{
                        // TotalBodyWater branch. It joins amac like VisceralFatArea but selects
                        // only MachineCode from it, so the join still drops analyses whose
                        // Machine_Id has no amac row.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  atbw.\"Value\" as \"Value\"," +                                 
                                 "  atbw.\"ControlValue\" as \"ControlValue\"," +
                                 "  atbw.\"Grade\" as \"Grade\"," +
                                 "  atbw.\"PracticalTop\" as \"PracticalTop\"," +
                                 "  atbw.\"PracticalUnder\" as \"PracticalUnder\"," +
                                 "  atbw.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  atbw.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  atbw.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  atbw.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  atbw.\"BoundaryStandard\" as \"BoundaryStandard\"," +
                                 "  atbw.\"ArmLeftValue\" as \"ArmLeftValue\"," +
                                 "  atbw.\"ArmRightValue\" as \"ArmRightValue\"," +
                                 "  atbw.\"ArmBoundaryMin\" as \"ArmBoundaryMin\"," +
                                 "  atbw.\"ArmBoundaryMax\" as \"ArmBoundaryMax\"," +
                                 "  atbw.\"ArmBoundaryLow\" as \"ArmBoundaryLow\"," +
                                 "  atbw.\"ArmBoundaryTop\" as \"ArmBoundaryTop\"," +
                                 "  atbw.\"ArmBoundaryStandard\" as \"ArmBoundaryStandard\"," +
                                 "  atbw.\"LegLeftValue\" as \"LegLeftValue\"," +
                                 "  atbw.\"LegRightValue\" as \"LegRightValue\"," +
                                 "  atbw.\"LegBoundaryMin\" as \"LegBoundaryMin\"," +
                                 "  atbw.\"LegBoundaryMax\" as \"LegBoundaryMax\"," +
                                 "  atbw.\"LegBoundaryLow\" as \"LegBoundaryLow\"," +
                                 "  atbw.\"LegBoundaryTop\" as \"LegBoundaryTop\"," +
                                 "  atbw.\"LegBoundaryStandard\" as \"LegBoundaryStandard\"," +
                                 "  atbw.\"TrunkValue\" as \"TrunkValue\"," +
                                 "  atbw.\"TrunkBoundaryMin\" as \"TrunkBoundaryMin\"," +
                                 "  atbw.\"TrunkBoundaryMax\" as \"TrunkBoundaryMax\"," +
                                 "  atbw.\"TrunkBoundaryLow\" as \"TrunkBoundaryLow\"," +
                                 "  atbw.\"TrunkBoundaryTop\" as \"TrunkBoundaryTop\"," +
                                 "  atbw.\"TrunkBoundaryStandard\" as \"TrunkBoundaryStandard\"," +
                                 "  amac.\"MachineCode\" as \"MachineCode\"" +
                         " FROM" +
                         " ((" +
                         "(" +
	                     "    SELECT aany.\"TotBodyWater_Id\"" + 
                         "         , aany.\"Machine_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join atbw on \"aany_temp\".\"TotBodyWater_Id\" = atbw.\"Id\")" +
                            "  inner join amac on \"aany_temp\".\"Machine_Id\" = amac.\"Id\") ";

                    // The reader returns the full segment layout plus MachineCode for each matched
                    // analysis.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    // Holds the value copied into each row; for this type no machine or tag rule
                    // changes it.
                    decimal convResult;
                    while (reader.Read())
					{
                        // Value is taken as stored for every machine code.
                        convResult = (decimal)reader["Value"];

                        // PracticalTop and PracticalUnder are unboxed as int as in BodyFatMass,
                        // but ControlValue here is int rather than the decimal read for
                        // BodyFatMass.
                        result.Add(new TotalBodyWater
                        {
                            STDDATE = reader["STDDATE"].ToString(),
                            Value = convResult,
                            ControlValue = (int)reader["ControlValue"],
                            Grade = (int)reader["Grade"],
                            PracticalTop = (int)reader["PracticalTop"],
                            PracticalUnder = (int)reader["PracticalUnder"],
                            BoundaryMin = (decimal)reader["BoundaryMin"],
                            BoundaryMax = (decimal)reader["BoundaryMax"],
                            BoundaryLow = (decimal)reader["BoundaryLow"],
                            BoundaryTop = (decimal)reader["BoundaryTop"],
                            BoundaryStandard = (decimal)reader["BoundaryStandard"],
                            ArmLeftValue = (decimal)reader["ArmLeftValue"],
                            ArmRightValue = (decimal)reader["ArmRightValue"],
                            ArmBoundaryMin = (decimal)reader["ArmBoundaryMin"],
                            ArmBoundaryMax = (decimal)reader["ArmBoundaryMax"],
                            ArmBoundaryLow = (decimal)reader["ArmBoundaryLow"],
                            ArmBoundaryTop = (decimal)reader["ArmBoundaryTop"],
                            ArmBoundaryStandard = (decimal)reader["ArmBoundaryStandard"],
                            LegLeftValue = (decimal)reader["LegLeftValue"],
                            LegRightValue = (decimal)reader["LegRightValue"],
                            LegBoundaryMin = (decimal)reader["LegBoundaryMin"],
                            LegBoundaryMax = (decimal)reader["LegBoundaryMax"],
                            LegBoundaryLow = (decimal)reader["LegBoundaryLow"],
                            LegBoundaryTop = (decimal)reader["LegBoundaryTop"],
                            LegBoundaryStandard = (decimal)reader["LegBoundaryStandard"],
                            TrunkValue = (decimal)reader["TrunkValue"],
                            TrunkBoundaryMin = (decimal)reader["TrunkBoundaryMin"],
                            TrunkBoundaryMax = (decimal)reader["TrunkBoundaryMax"],
                            TrunkBoundaryLow = (decimal)reader["TrunkBoundaryLow"],
                            TrunkBoundaryTop = (decimal)reader["TrunkBoundaryTop"],
                            TrunkBoundaryStandard = (decimal)reader["TrunkBoundaryStandard"]
                        });
					}

                    // Reader close also closes the per-query connection; close errors do not
                    // discard the rows.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model Edema
                else if (entityName.ToLowerInvariant().Equals("Edema".ToLowerInvariant()))
				{
                        // Edema branch against aedm joined to amac. Its field set differs from the
                        // other segment types: GradeLow and GradeTop are extra int columns, and
                        // the segment part has only the five arm, leg and trunk values, with no
                        // per-segment boundaries.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  aedm.\"Value\" as \"Value\"," +
                                 "  aedm.\"ControlValue\" as \"ControlValue\"," +
                                 "  aedm.\"Grade\" as \"Grade\"," +
                                 "  aedm.\"GradeLow\" as \"GradeLow\"," +
                                 "  aedm.\"GradeTop\" as \"GradeTop\"," +
                                 "  aedm.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  aedm.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  aedm.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  aedm.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  aedm.\"BoundaryStandard\" as \"BoundaryStandard\"," +
                                 "  aedm.\"ArmLeftValue\" as \"ArmLeftValue\"," +
                                 "  aedm.\"ArmRightValue\" as \"ArmRightValue\"," +
                                 "  aedm.\"LegLeftValue\" as \"LegLeftValue\"," +
                                 "  aedm.\"LegRightValue\" as \"LegRightValue\"," +
                                 "  aedm.\"TrunkValue\" as \"TrunkValue\"," +
                                 "  amac.\"IsKgLb\" as \"IsKgLb\"," +
                                 "  amac.\"ApVersion\" as \"ApVersion\"," +
                                 "  amac.\"MachineCode\" as \"MachineCode\"" +

                         " FROM" +
                         " ((" +
                         "(" +
	                     "    SELECT aany.\"Edema_Id\"" + "         , aany.\"Machine_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join aedm on \"aany_temp\".\"Edema_Id\" = aedm.\"Id\")" +
                            "  inner join amac on \"aany_temp\".\"Machine_Id\" = amac.\"Id\") ";

                    // One reader per call supplies both the aedm values and the amac machine
                    // columns.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    // Working values reassigned on every row before the decision table below uses
                    // them.
                    string tmpMachineCode, tmpApVersion, strTag;
                    int tmpIsKgLb;
                    decimal convResult;

                    while (reader.Read())
					{
                        // NULL machine columns read as empty strings, so such a row reaches the
                        // last else and keeps its stored value.
                        tmpMachineCode = reader["MachineCode"].ToString();
                        tmpApVersion = reader["ApVersion"].ToString();
                        // Unboxed as int for every row; a NULL or non-int IsKgLb ends the read via
                        // the general catch.
                        tmpIsKgLb = (int)reader["IsKgLb"];

                        // Same tag derivation as VisceralFatArea: two leading characters of
                        // ApVersion, or "EN" when it is shorter.
                        if (tmpApVersion.Length >= 2)
                            strTag = tmpApVersion.Substring(0, 2);
                        else strTag = "EN";

                        // Reset per row so no zero or value leaks from the previous row.
                        convResult = decimal.Zero;

                        // Decision table for Value: "Ma" is always zero; "Mf" and "Mh" are zero
                        // only with tag "JP"; "Mg" is zero with "JP" and reads Value for "RU" and
                        // every other tag; any other machine code reads Value.
                        if (tmpMachineCode.Equals("Ma"))
                        {
                            //반환 0
                            convResult = decimal.Zero;
                        }
                        else if (tmpMachineCode.Equals("Mf"))
                        {
                            // Example: MachineCode "Mf" with ApVersion starting JP yields zero,
                            // while the same machine with tag "EN" keeps the stored Value.
                            if (strTag.Equals("JP"))
                            {
                                //반환 0
                                convResult = decimal.Zero;
                            }
                            else convResult = (decimal)reader["Value"];
                        }
                        else if (tmpMachineCode.Equals("Mg"))
                        {
                            // "Mg" has three tag cases, but only "JP" changes the outcome.
                            if (strTag.Equals("JP"))
                            {
                                //반환 0
                                convResult = decimal.Zero;
                            }
                            else if (strTag.Equals("RU"))
                            {
                                // Reads the stored value, the same result as any other non-JP tag
                                // on "Mg".
                                convResult = (decimal)reader["Value"];
                            }
                            else convResult = (decimal)reader["Value"];
                        }
                        else if (tmpMachineCode.Equals("Mh"))
                        {
                            // "Mh" follows the same rule as "Mf": zero for "JP", the stored Value
                            // otherwise.
                            if (strTag.Equals("JP"))
                            {
                                //반환 0
                                convResult = decimal.Zero;
                            }
                            else convResult = (decimal)reader["Value"];
                        }
                        else convResult = (decimal)reader["Value"];

                        // GradeLow and GradeTop are unboxed as int alongside ControlValue and
                        // Grade; the segment values are copied as stored even when the whole-body
                        // Value was set to zero.
                        result.Add(new Edema
                        {
                            STDDATE = reader["STDDATE"].ToString(),
                            Value = convResult,
                            ControlValue = (int)reader["ControlValue"],
                            Grade = (int)reader["Grade"],
                            GradeLow = (int)reader["GradeLow"],
                            GradeTop = (int)reader["GradeTop"],
                            BoundaryMin = (decimal)reader["BoundaryMin"],
                            BoundaryMax = (decimal)reader["BoundaryMax"],
                            BoundaryLow = (decimal)reader["BoundaryLow"],
                            BoundaryTop = (decimal)reader["BoundaryTop"],
                            BoundaryStandard = (decimal)reader["BoundaryStandard"],
                            ArmLeftValue = (decimal)reader["ArmLeftValue"],
                            ArmRightValue = (decimal)reader["ArmRightValue"],
                            LegLeftValue = (decimal)reader["LegLeftValue"],
                            LegRightValue = (decimal)reader["LegRightValue"],
                            TrunkValue = (decimal)reader["TrunkValue"]
                        });
					}
                    // Reader and connection are closed together; errors here are ignored.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model BodyMassIndex
                else if (entityName.ToLowerInvariant().Equals("BodyMassIndex".ToLowerInvariant()))
				{
                        // BodyMassIndex branch against abmi, joined through aany's BodyMassIdx_Id.
                        // It has the same field set as BodyFatRate, with TopmaxLimit as decimal
                        // and ControlValue as int.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  abmi.\"Value\" as \"Value\"," +
                                 "  abmi.\"ControlValue\" as \"ControlValue\"," +
                                 "  abmi.\"Grade\" as \"Grade\"," +
                                 "  abmi.\"TopmaxLimit\" as \"TopmaxLimit\"," +
                                 "  abmi.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  abmi.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  abmi.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  abmi.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  abmi.\"BoundaryStandard\" as \"BoundaryStandard\"" +

                         " FROM" +
                         " (" +
                         "(" +
	                     "    SELECT aany.\"BodyMassIdx_Id\""+  "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" + 
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join abmi on \"aany_temp\".\"BodyMassIdx_Id\" = abmi.\"Id\") ";

                    // Executes the abmi query for this member and range.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    while (reader.Read())
					{
						// No machine columns are selected for this type, so Value is copied as
						// stored.
						result.Add(new BodyMassIndex
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = (decimal)reader["Value"],
							ControlValue = (int)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							TopmaxLimit = (decimal)reader["TopmaxLimit"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"]
						});
					}
                    // Closes the reader and the connection it owns; close errors are ignored.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model IntraCellularWater
                else if (entityName.ToLowerInvariant().Equals("IntraCellularWater".ToLowerInvariant()))
				{
                        // IntraCellularWater branch: aicw joined to amac for the machine columns,
                        // with the full arm, leg and trunk field set and its boundaries.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  aicw.\"Value\" as \"Value\"," +
                                 "  aicw.\"ControlValue\" as \"ControlValue\"," +
                                 "  aicw.\"Grade\" as \"Grade\"," +
                                 "  aicw.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  aicw.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  aicw.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  aicw.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  aicw.\"BoundaryStandard\" as \"BoundaryStandard\"," +
                                 "  aicw.\"ArmLeftValue\" as \"ArmLeftValue\"," +
                                 "  aicw.\"ArmRightValue\" as \"ArmRightValue\"," +
                                 "  aicw.\"ArmBoundaryMin\" as \"ArmBoundaryMin\"," +
                                 "  aicw.\"ArmBoundaryMax\" as \"ArmBoundaryMax\"," +
                                 "  aicw.\"ArmBoundaryLow\" as \"ArmBoundaryLow\"," +
                                 "  aicw.\"ArmBoundaryTop\" as \"ArmBoundaryTop\"," +
                                 "  aicw.\"ArmBoundaryStandard\" as \"ArmBoundaryStandard\"," +
                                 "  aicw.\"LegLeftValue\" as \"LegLeftValue\"," +
                                 "  aicw.\"LegRightValue\" as \"LegRightValue\"," +
                                 "  aicw.\"LegBoundaryMin\" as \"LegBoundaryMin\"," +
                                 "  aicw.\"LegBoundaryMax\" as \"LegBoundaryMax\"," +
                                 "  aicw.\"LegBoundaryLow\" as \"LegBoundaryLow\"," +
                                 "  aicw.\"LegBoundaryTop\" as \"LegBoundaryTop\"," +
                                 "  aicw.\"LegBoundaryStandard\" as \"LegBoundaryStandard\"," +
                                 "  aicw.\"TrunkValue\" as \"TrunkValue\"," +
                                 "  aicw.\"TrunkBoundaryMin\" as \"TrunkBoundaryMin\"," +
                                 "  aicw.\"TrunkBoundaryMax\" as \"TrunkBoundaryMax\"," +
                                 "  aicw.\"TrunkBoundaryLow\" as \"TrunkBoundaryLow\"," +
                                 "  aicw.\"TrunkBoundaryTop\" as \"TrunkBoundaryTop\"," +
                                 "  aicw.\"TrunkBoundaryStandard\" as \"TrunkBoundaryStandard\"," +
                                 "  amac.\"IsKgLb\" as \"IsKgLb\"," +
                                 "  amac.\"ApVersion\" as \"ApVersion\"," +
                                 "  amac.\"MachineCode\" as \"MachineCode\"" +

                         " FROM" +
                         " ((" +
                         "(" +
	                     "    SELECT aany.\"IntCellWater_Id\""+ "         , aany.\"Machine_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" + 
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join aicw on \"aany_temp\".\"IntCellWater_Id\" = aicw.\"Id\")" +
                            "  inner join amac on \"aany_temp\".\"Machine_Id\" = amac.\"Id\") ";

                    // The reader carries the segment columns plus IsKgLb, ApVersion and
                    // MachineCode for each matched analysis.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    // Per-row values, reassigned on every Read.
                    string tmpMachineCode, tmpApVersion, strTag;
                    int tmpIsKgLb;
                    decimal convResult;
                    while (reader.Read())
					{
                        tmpMachineCode = reader["MachineCode"].ToString();
                        tmpApVersion = reader["ApVersion"].ToString();
                        // Unboxed as int on every row; a NULL or non-int value ends the whole read
                        // through the general catch.
                        tmpIsKgLb = (int)reader["IsKgLb"];

                        // The tag is derived as in the other machine-aware branches, but here the
                        // outcome depends only on the machine code.
                        if (tmpApVersion.Length >= 2)
                            strTag = tmpApVersion.Substring(0, 2);
                        else strTag = "EN";

                        // Reset per row before the machine-code test assigns the final value.
                        convResult = decimal.Zero;

                        // Rows from machine "Ma" or "Mf" always report zero, whatever the tag. All
                        // other machine codes, including an empty one from a NULL, keep the stored
                        // Value.
                        if (tmpMachineCode.Equals("Ma"))
                        {
                            //반환 0
                            convResult = decimal.Zero;
                        }
                        else if (tmpMachineCode.Equals("Mf"))
                        {
                            //반환 0
                            convResult = decimal.Zero;
                        }
                        else convResult = (decimal)reader["Value"];

                        // Segment values and all boundaries are copied as stored even when the
                        // whole-body Value was zeroed; ControlValue is int for this type.
                        result.Add(new IntraCellularWater
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = convResult,
							ControlValue = (int)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"],
							ArmLeftValue = (decimal)reader["ArmLeftValue"],
							ArmRightValue = (decimal)reader["ArmRightValue"],
							ArmBoundaryMin = (decimal)reader["ArmBoundaryMin"],
							ArmBoundaryMax = (decimal)reader["ArmBoundaryMax"],
							ArmBoundaryLow = (decimal)reader["ArmBoundaryLow"],
							ArmBoundaryTop = (decimal)reader["ArmBoundaryTop"],
							ArmBoundaryStandard = (decimal)reader["ArmBoundaryStandard"],
							LegLeftValue = (decimal)reader["LegLeftValue"],
							LegRightValue = (decimal)reader["LegRightValue"],
							LegBoundaryMin = (decimal)reader["LegBoundaryMin"],
							LegBoundaryMax = (decimal)reader["LegBoundaryMax"],
							LegBoundaryLow = (decimal)reader["LegBoundaryLow"],
							LegBoundaryTop = (decimal)reader["LegBoundaryTop"],
							LegBoundaryStandard = (decimal)reader["LegBoundaryStandard"],
							TrunkValue = (decimal)reader["TrunkValue"],
							TrunkBoundaryMin = (decimal)reader["TrunkBoundaryMin"],
							TrunkBoundaryMax = (decimal)reader["TrunkBoundaryMax"],
							TrunkBoundaryLow = (decimal)reader["TrunkBoundaryLow"],
							TrunkBoundaryTop = (decimal)reader["TrunkBoundaryTop"],
							TrunkBoundaryStandard = (decimal)reader["TrunkBoundaryStandard"]
						});
					}
                    // Releases the reader and its connection before the result is returned.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }

				//model ExtraCellularWater
                else if (entityName.ToLowerInvariant().Equals("ExtraCellularWater".ToLowerInvariant()))
				{
                        // ExtraCellularWater branch: aecw joined to amac through aany's
                        // ExtCellWater_Id and Machine_Id, with the same columns as
                        // IntraCellularWater.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  aecw.\"Value\" as \"Value\"," +
                                 "  aecw.\"ControlValue\" as \"ControlValue\"," +
                                 "  aecw.\"Grade\" as \"Grade\"," +
                                 "  aecw.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  aecw.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  aecw.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  aecw.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  aecw.\"BoundaryStandard\" as \"BoundaryStandard\"," +
                                 "  aecw.\"ArmLeftValue\" as \"ArmLeftValue\"," +
                                 "  aecw.\"ArmRightValue\" as \"ArmRightValue\"," +
                                 "  aecw.\"ArmBoundaryMin\" as \"ArmBoundaryMin\"," +
                                 "  aecw.\"ArmBoundaryMax\" as \"ArmBoundaryMax\"," +
                                 "  aecw.\"ArmBoundaryLow\" as \"ArmBoundaryLow\"," +
                                 "  aecw.\"ArmBoundaryTop\" as \"ArmBoundaryTop\"," +
                                 "  aecw.\"ArmBoundaryStandard\" as \"ArmBoundaryStandard\"," +
                                 "  aecw.\"LegLeftValue\" as \"LegLeftValue\"," +
                                 "  aecw.\"LegRightValue\" as \"LegRightValue\"," +
                                 "  aecw.\"LegBoundaryMin\" as \"LegBoundaryMin\"," +
                                 "  aecw.\"LegBoundaryMax\" as \"LegBoundaryMax\"," +
                                 "  aecw.\"LegBoundaryLow\" as \"LegBoundaryLow\"," +
                                 "  aecw.\"LegBoundaryTop\" as \"LegBoundaryTop\"," +
                                 "  aecw.\"LegBoundaryStandard\" as \"LegBoundaryStandard\"," +
                                 "  aecw.\"TrunkValue\" as \"TrunkValue\"," +
                                 "  aecw.\"TrunkBoundaryMin\" as \"TrunkBoundaryMin\"," +
                                 "  aecw.\"TrunkBoundaryMax\" as \"TrunkBoundaryMax\"," +
                                 "  aecw.\"TrunkBoundaryLow\" as \"TrunkBoundaryLow\"," +
                                 "  aecw.\"TrunkBoundaryTop\" as \"TrunkBoundaryTop\"," +
                                 "  aecw.\"TrunkBoundaryStandard\" as \"TrunkBoundaryStandard\"," +
                                 "  amac.\"IsKgLb\" as \"IsKgLb\"," +
                                 "  amac.\"ApVersion\" as \"ApVersion\"," +
                                 "  amac.\"MachineCode\" as \"MachineCode\"" +

                         " FROM" +
                         " ((" +
                         "(" +
	                     "    SELECT aany.\"ExtCellWater_Id\"" + "         , aany.\"Machine_Id\"" +
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +
                         " , aany.\"STDDATE\" as \"STDDATE\"" +
		                 "    FROM aany" +
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join aecw on \"aany_temp\".\"ExtCellWater_Id\" = aecw.\"Id\")" +
                            "  inner join amac on \"aany_temp\".\"Machine_Id\" = amac.\"Id\") ";

                    // Same execution path as every branch, with id bound as @MEMBERID.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    // Working values overwritten on each row.
                    string tmpMachineCode, tmpApVersion, strTag;
                    int tmpIsKgLb;
                    decimal convResult;
                    while (reader.Read())
					{
                        tmpMachineCode = reader["MachineCode"].ToString();
                        tmpApVersion = reader["ApVersion"].ToString();
                        // Unboxed as int for each row, like the other branches that read IsKgLb.
                        tmpIsKgLb= (int)reader["IsKgLb"];

                        // Two leading ApVersion characters, or "EN" for a shorter or NULL version
                        // string.
                        if (tmpApVersion.Length >= 2)
                            strTag = tmpApVersion.Substring(0, 2);
                        else strTag = "EN";

                        convResult = decimal.Zero;

                        // Same rule as IntraCellularWater: "Ma" and "Mf" give zero regardless of
                        // tag; every other code keeps the stored Value.
                        if (tmpMachineCode.Equals("Ma"))
                        {
                            //반환 0
                            convResult = decimal.Zero;
                        }
                        else if (tmpMachineCode.Equals("Mf"))
                        {
                            //반환 0
                            convResult = decimal.Zero;
                        }
                        else convResult = (decimal)reader["Value"];

                        // convResult stands in for the stored Value; the remaining columns map
                        // one-to-one to the SELECT aliases.
                        result.Add(new ExtraCellularWater
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = convResult ,
							ControlValue = (int)reader["ControlValue"],
							Grade = (int)reader["Grade"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"],
							ArmLeftValue = (decimal)reader["ArmLeftValue"],
							ArmRightValue = (decimal)reader["ArmRightValue"],
							ArmBoundaryMin = (decimal)reader["ArmBoundaryMin"],
							ArmBoundaryMax = (decimal)reader["ArmBoundaryMax"],
							ArmBoundaryLow = (decimal)reader["ArmBoundaryLow"],
							ArmBoundaryTop = (decimal)reader["ArmBoundaryTop"],
							ArmBoundaryStandard = (decimal)reader["ArmBoundaryStandard"],
							LegLeftValue = (decimal)reader["LegLeftValue"],
							LegRightValue = (decimal)reader["LegRightValue"],
							LegBoundaryMin = (decimal)reader["LegBoundaryMin"],
							LegBoundaryMax = (decimal)reader["LegBoundaryMax"],
							LegBoundaryLow = (decimal)reader["LegBoundaryLow"],
							LegBoundaryTop = (decimal)reader["LegBoundaryTop"],
							LegBoundaryStandard = (decimal)reader["LegBoundaryStandard"],
							TrunkValue = (decimal)reader["TrunkValue"],
							TrunkBoundaryMin = (decimal)reader["TrunkBoundaryMin"],
							TrunkBoundaryMax = (decimal)reader["TrunkBoundaryMax"],
							TrunkBoundaryLow = (decimal)reader["TrunkBoundaryLow"],
							TrunkBoundaryTop = (decimal)reader["TrunkBoundaryTop"],
							TrunkBoundaryStandard = (decimal)reader["TrunkBoundaryStandard"]
						});
					}
                    // Close errors are swallowed so the list is still returned.
                    try
                    {
                        reader.Close();
                    }
                    catch { }

                    // This branch logs after its rows are read, whereas the Weight and
                    // TotalBodyWaterLeanBodyMass branches log before their query.
                    Logger.Instance.WriteLogInfo("=> API", "EntityRemoteDbApi Find : " + entityName.ToString() + " : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                }

                //model TotalBodyWaterLeanBodyMass
                else if (entityName.ToLowerInvariant().Equals("TotalBodyWaterLeanBodyMass".ToLowerInvariant()))
				{
                    // Logs the entity name with a millisecond timestamp before the query runs.
                    Logger.Instance.WriteLogInfo("=> API", "EntityRemoteDbApi Find : " + entityName.ToString() + " : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));

                        // Joins atlbm through TbwLbm_Id and selects only Value and the five
                        // Boundary columns; this type has no Grade or ControlValue in the query.
                        sQuery = " SELECT  \"aany_temp\".\"MEMBERID\" as \"MEMBERID\"," +
                                 "  \"aany_temp\".\"STDDATE\"as \"STDDATE\"," +
                                 "  atlbm.\"Value\" as \"Value\"," +
                                 "  atlbm.\"BoundaryMin\" as \"BoundaryMin\"," +
                                 "  atlbm.\"BoundaryMax\" as \"BoundaryMax\"," +
                                 "  atlbm.\"BoundaryLow\" as \"BoundaryLow\"," +
                                 "  atlbm.\"BoundaryTop\" as \"BoundaryTop\"," +
                                 "  atlbm.\"BoundaryStandard\" as \"BoundaryStandard\"" +
                                 
                         " FROM" +
                         " (" +
                         "(" +
	                     "    SELECT aany.\"TbwLbm_Id\"" +  
                         "         , aany.\"MEMBERID\" as \"MEMBERID\" " +  
                         " , aany.\"STDDATE\" as \"STDDATE\"" +  
		                 "    FROM aany" +  
		                    "    WHERE aany.\"IsDel\" = 0" +
		                    "        AND aany.\"AnalysisDate\" >= '" + string.Format("{0:yyyyMMddHHmm}", stdDate) + "'" +  
		                    "       AND aany.\"AnalysisDate\" <= '" + string.Format("{0:yyyyMMddHHmm}", endDate) + "'" +
		                    "       AND aany.\"MEMBERID\" = @MEMBERID" +
	                     "    ORDER BY aany.\"AnalysisDate\" ASC" +
                         "  ) as \"aany_temp\"" +
                        "  inner join atlbm on \"aany_temp\".\"TbwLbm_Id\" = atlbm.\"Id\") ";

                    // Runs the atlbm query with id as @MEMBERID on its own connection.
                    FbDataReader reader = GetFbReader(sQuery, _database.ConnectionString, id);

                    while (reader.Read())
					{
						// Every numeric field here is decimal; a NULL in any of them throws and
						// discards the list through the general catch.
						result.Add(new TotalBodyWaterLeanBodyMass
						{
							STDDATE = reader["STDDATE"].ToString(),
							Value = (decimal)reader["Value"],
							BoundaryMin = (decimal)reader["BoundaryMin"],
							BoundaryMax = (decimal)reader["BoundaryMax"],
							BoundaryLow = (decimal)reader["BoundaryLow"],
							BoundaryTop = (decimal)reader["BoundaryTop"],
							BoundaryStandard = (decimal)reader["BoundaryStandard"]
						});
					}
                    // Closing the reader also closes its connection; a failing Close does not
                    // discard the rows.
                    try
                    {
                        reader.Close();
                    }
                    catch { }
                }
            }
            catch (InvalidOperationException ex)
            {
                // Rows already added are dropped, so Find never sees a partial list.
                result = new List<Entity>();
                // The original exception is logged here because the one thrown next carries no
                // message or inner exception.
                Logger.Instance.WriteLogInfo("GetEntityList throw new InvalidOperationException()", ex.ToString());
                // A new InvalidOperationException is what Find's retry loop catches; throwing it
                // is how this method triggers another attempt.
                throw new InvalidOperationException();
            }
            catch (Exception ex)
            {
                // Any other failure, such as a bad date format, a failed cast, a missing column or
                // a null reader, ends with an empty list. Find reports that as NoContent without
                // retrying.
                result = new List<Entity>();
                Logger.Instance.WriteLogInfo("GetEntityList(string entityName, string id, string stdDateStr, string endDateStr)", ex.ToString());
            }
            // Holds the mapped rows for the matched branch, or an empty list for an unknown name
            // or a swallowed error.
            return result;
        }
	}
}
