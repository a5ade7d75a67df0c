/*
 * Stores and serves memo text for each member and standard-date key in a Firebird database, and
 * answers with REST-style response objects instead of making HTTP calls. Create, Update and Delete
 * first look up the member in rmem, filtered by the IsKgLb value held by the base class. They then
 * change the ammo table and copy the resulting memo text into rmem through LastMemoDataUpdate.
 * Find reads ammo directly, with no member check. Each callback overload runs its synchronous twin
 * on the calling thread, and only the delivery of the finished response to the callback happens on
 * a new thread.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using Braledor.Api.Model;
using RestSharp;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;

namespace Braledor.Api.RemoteDB
{
    internal class MemoRemoteDbApi : RemoteDbApiDbSet, IMemoApi
    {
        public const string CollectionName = "Memoes";
        /// <summary>
        /// The same connection is also handed to the base class. This class never opens or closes
        /// it, so it must be usable whenever these methods run.
        /// </summary>
        private readonly FbConnection _database;

        /// <summary>
        /// Forwards the connection and TmpIsKgLb to the base class along with false. The IsKgLb
        /// filter used in the member lookups below comes from there.
        /// </summary>
        public MemoRemoteDbApi(FbConnection database, string TmpIsKgLb)
            : base(database, TmpIsKgLb, false)
        {
            _database = database;
        }

        /// <summary>
        /// Returns OK with the first matching row's Content, or NoContent when no row matches. Any
        /// exception during the query also gives NoContent, because the catch leaves str null. A
        /// database NULL content becomes an empty string through DBNull.ToString, which yields OK
        /// with empty Content.
        /// </summary>
        public IRestResponse<object> Find(string id, string stdDate)
        {

            string str = null;
          
            using (FbCommand cmd_p = new FbCommand("SELECT ammo.\"Content\" from ammo where ammo.\"MemberId\" = @MEMBERID AND ammo.\"StdDate\" = @STDDATE", _database))
            {
                try
                {
                    // A null id or stdDate is sent as an empty string, so the query looks for rows
                    // keyed by empty strings instead of throwing.
                    cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                    cmd_p.Parameters.AddWithValue("@STDDATE", stdDate ?? string.Empty);
                    FbDataReader dr = cmd_p.ExecuteReader();
                    while (dr.Read())
                    {
                        str = dr[0].ToString();
                        // Only the first row is used. The query has no ORDER BY, so with duplicate
                        // keys the database's row order decides which content is returned.
                        break;
                    }
                    try { dr.Close(); } catch (Exception) { }
                }
                catch (Exception) { }
            }
            if(str == null)
            {
                return new RemoteResponse<object>()
                {
                    StatusCode = HttpStatusCode.NoContent
                };
            }
           
            return new RemoteResponse<object>()
            {
                StatusCode = HttpStatusCode.OK,
                Content = str,
            };
        }

        /// <summary>
        /// The lookup finishes before this returns. The new thread only invokes the callback with
        /// the already-built response, so the handle is never tied to a running request.
        /// </summary>
        public RestRequestAsyncHandle Find(string id, string stdDate, Action<IRestResponse<object>, RestRequestAsyncHandle> callback)
        {
            var response = Find(id,stdDate);
            var asyncHandle = new RestRequestAsyncHandle();
            var thread = new System.Threading.Thread(() =>
            {
                callback(response, asyncHandle);
            });
            thread.Start();
            return asyncHandle;
        }

        /// <summary>
        /// Checks the member, then requires a matching aany row, then inserts into ammo and mirrors
        /// the text into rmem. The member lookup and the insert are not wrapped in try, so their
        /// exceptions reach the caller.
        /// </summary>
        public IRestResponse<object> Create(string id, string stdDate, Dictionary<string, object> parameters)
        {

            RemoteDbMember member = new RemoteDbMember();
            using (FbCommand cmd_p = new FbCommand(" SELECT *  FROM rmem "+
                                                   " WHERE rmem.\"IsDel\" = 0 " +
                                                   " AND rmem.\"IsKgLb\" = @ISKGLB " +
                                                   " AND rmem.\"MemberId\" = @MEMBERID ", _database))
            {
                cmd_p.Parameters.AddWithValue("@ISKGLB", IsKgLb ?? string.Empty);
                cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                FbDataReader dr = cmd_p.ExecuteReader();
                while (dr.Read())
                {
                    member = MemberReaderToClass(dr);
                    break;
                }
            }

            // BadRequest is returned only if MemberReaderToClass produced null. When no row is
            // read, member keeps the fresh instance created above.
            if (member == null)
            {
                return new RemoteResponse<object>()
                {
                    StatusCode = HttpStatusCode.BadRequest
                };
            }
            long tmpNo = -1;
            // A non-deleted aany row for the same member and date must exist. Its Id serves only
            // as a presence check: tmpNo stays -1 when there is no row or the query throws, and
            // the check below then gives BadRequest.
            using (FbCommand cmd_p = new FbCommand(" SELECT aany.\"Id\" as Id " +
                                                   " FROM aany WHERE aany.\"IsDel\" = 0 " +
                                                   "  AND aany.\"MEMBERID\" = @MEMBERID " +
                                                   " AND aany.\"STDDATE\" = @STDDATE "
                                                   , _database))
            {
                try
                {
                    cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                    cmd_p.Parameters.AddWithValue("@STDDATE", stdDate ?? string.Empty);
                    FbDataReader dr = cmd_p.ExecuteReader();
                    while (dr.Read())
                    {
                        // The cast needs Id to come back as Int64. Any other type throws
                        // InvalidCastException, which the catch swallows, so the result is
                        // BadRequest.
                        tmpNo = (long)dr["Id"];
                        break;
                    }
                    try { dr.Close(); } catch (Exception) { }
                }
                catch (Exception) { }
            }

            if (tmpNo < 0)
            {
                return new RemoteResponse<object>()
                {
                    StatusCode = HttpStatusCode.BadRequest
                };
            }

            // parameters must hold a "content" key with a string value. A missing key throws
            // KeyNotFoundException out of Create.
            string str = (string)parameters["content"];
            using (FbCommand cmd_p = new FbCommand(" INSERT INTO ammo " +
                                                   " ( ammo.\"MemberId\"" +
                                                   ", ammo.\"StdDate\"" +
                                                   ", ammo.\"Content\")" +
                                                   "      VALUES " +
                                                   " (@MEMBERID " +
                                                   ", @STDDATE " +
                                                   ", @CONTENT) "
                                                   , _database))
            {
                cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                cmd_p.Parameters.AddWithValue("@STDDATE", stdDate ?? string.Empty);
                cmd_p.Parameters.AddWithValue("@CONTENT", str.Replace("'", "'"));
                cmd_p.ExecuteNonQuery();
            }
            // Runs only after the insert succeeded. Its own failures are only logged, so Create
            // still reports OK.
            LastMemoDataUpdate(id, stdDate, str);
            return new RemoteResponse<object>()
            {
                StatusCode = HttpStatusCode.OK
            }; ;
        }

        /// <summary>
        /// Same pattern as the Find wrapper: Create runs synchronously, and only the callback runs
        /// on the new thread.
        /// </summary>
        public RestRequestAsyncHandle Create(string id, string stdDate, Dictionary<string, object> parameters, Action<IRestResponse<object>, RestRequestAsyncHandle> callback)
        {
            var response = Create(id,stdDate, parameters);
            var asyncHandle = new RestRequestAsyncHandle();
            var thread = new System.Threading.Thread(() =>
            {
                callback(response, asyncHandle);
            });
            thread.Start();
            return asyncHandle;
        }

        /// <summary>
        /// Performs the same member check as Create, then overwrites Content in every ammo row with
        /// this member and date. Unlike Create, it needs no aany row.
        /// </summary>
        public IRestResponse Update(string id, string stdDate, Dictionary<string, object> parameters)
        {
            RemoteDbMember member = new RemoteDbMember();
            using (FbCommand cmd_p = new FbCommand(" SELECT *  FROM rmem "+
                                                   " WHERE rmem.\"IsDel\" = 0 " +
                                                   " AND rmem.\"IsKgLb\" = @ISKGLB " +
                                                   " AND rmem.\"MemberId\" = @MEMBERID ", _database))
            {
                cmd_p.Parameters.AddWithValue("@ISKGLB", IsKgLb ?? string.Empty);
                cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                FbDataReader dr = cmd_p.ExecuteReader();
                while (dr.Read())
                {
                    member = MemberReaderToClass(dr);
                    break;
                }
            }

            if (member == null)
            {
                return new RemoteResponse<object>() { StatusCode = HttpStatusCode.BadRequest };
            }

            try
            {
                using (FbCommand cmd_p = new FbCommand(" UPDATE ammo " +
                                                       " SET ammo.\"Content\" = @CONTENT " +
                                                       " WHERE ammo.\"MemberId\" = @MEMBERID " +
                                                       " AND ammo.\"StdDate\" = @STDDATE "
                                                       , _database))
                {
                    // A null content is stored as an empty string. LastMemoDataUpdate receives the
                    // raw null later and maps it to empty the same way.
                    cmd_p.Parameters.AddWithValue("@CONTENT", (string)parameters["content"] ?? string.Empty);
                    cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                    cmd_p.Parameters.AddWithValue("@STDDATE", stdDate ?? string.Empty);
                    // If no ammo row matches, zero rows change and the method still returns OK.
                    // Update never creates a memo.
                    cmd_p.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                // On a database error the rmem mirror is skipped and the caller gets
                // InternalServerError.
                Logger.Instance.WriteLogInfo("IRestResponse Update(", ex.ToString());
                return new RemoteResponse() { StatusCode = HttpStatusCode.InternalServerError };
            }

            LastMemoDataUpdate(id, stdDate, (string)parameters["content"]);
            return new RemoteResponse() { StatusCode = HttpStatusCode.OK};
        }

        /// <summary>
        /// Update has already completed by the time the thread starts. The callback sees the same
        /// response object that a direct call would return.
        /// </summary>
        public RestRequestAsyncHandle Update(string id, string stdDate, Dictionary<string, object> parameters, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            var response = Update(id,stdDate,parameters);
            var asyncHandle = new RestRequestAsyncHandle();
            var thread = new System.Threading.Thread(() =>
            {
                callback(response, asyncHandle);
            });
            thread.Start();
            return asyncHandle;
        }

        /// <summary>
        /// Performs the same member check, then removes all ammo rows for the member and date.
        /// Deleting zero rows still returns OK.
        /// </summary>
        public IRestResponse Delete(string id, string stdDate)
        {
            RemoteDbMember member = new RemoteDbMember();
            using (FbCommand cmd_p = new FbCommand(" SELECT *  FROM rmem "+
                                                   " WHERE rmem.\"IsDel\" = 0 " +
                                                   " AND rmem.\"IsKgLb\" = @ISKGLB " +
                                                   " AND rmem.\"MemberId\" = @MEMBERID ", _database))
            {
                cmd_p.Parameters.AddWithValue("@ISKGLB", IsKgLb ?? string.Empty);
                cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                FbDataReader dr = cmd_p.ExecuteReader();
                while (dr.Read())
                {
                    member = MemberReaderToClass(dr);
                    break;
                }
            }

            if (member == null)
            {
                return new RemoteResponse<object>()
                {
                    StatusCode = HttpStatusCode.BadRequest
                };
            }

            using (FbCommand cmd_p = new FbCommand(" DELETE FROM ammo "+
                                                   " WHERE ammo.\"MemberId\" = @MEMBERID  " +
                                                   " AND ammo.\"StdDate\" = @STDDATE "
                                                   , _database))
            {
                cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                cmd_p.Parameters.AddWithValue("@STDDATE", stdDate ?? string.Empty);
                cmd_p.ExecuteNonQuery();
            }
            // Passing an empty string clears the mirrored text in rmem, so it matches the
            // now-missing memo.
            LastMemoDataUpdate(id, stdDate, string.Empty);
            return new RemoteResponse() { StatusCode = HttpStatusCode.OK };
        }

        /// <summary>
        /// Delete executes on the caller's thread. Only the callback is moved to a new thread.
        /// </summary>
        public RestRequestAsyncHandle Delete(string id, string stdDate, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
           var response = Delete(id,stdDate);
            var asyncHandle = new RestRequestAsyncHandle();
            var thread = new System.Threading.Thread(() =>
            {
                callback(response, asyncHandle);
            });
            thread.Start();
            return asyncHandle;
        }

        /// <summary>
        /// Writes the latest memo text into the rmem row whose SDATE_VALUE equals the first 14
        /// characters of stdDate. Every exception is logged and swallowed, so callers report
        /// success even when the mirror fails.
        /// </summary>
        private void LastMemoDataUpdate(string id, string stdDate, string sContent)
        {
            try
            {
                using (FbCommand cmd_p = new FbCommand(" UPDATE rmem " +
                                                        " SET rmem.\"CONTENT\" = @CONTENT " +
                                                        " WHERE rmem.\"MemberId\" = @MEMBERID " +
                                                        " AND rmem.\"SDATE_VALUE\" = @STDDATE "
                                                        , _database))
                {
                    cmd_p.Parameters.AddWithValue("@CONTENT", sContent ?? string.Empty);
                    cmd_p.Parameters.AddWithValue("@MEMBERID", id ?? string.Empty);
                    // ammo is keyed by the full stdDate, but rmem is keyed by only its first 14
                    // characters. For example, a 20-character stdDate matches the rmem row holding
                    // its first 14 characters. A null stdDate or one shorter than 14 characters
                    // throws here, and the catch below logs it.
                    cmd_p.Parameters.AddWithValue("@STDDATE", stdDate.Substring(0, 14));
                    cmd_p.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("LastMemoDataUpdate(string id, string stdDate, string sContent)", ex.ToString());
            }

        }

    }
}
