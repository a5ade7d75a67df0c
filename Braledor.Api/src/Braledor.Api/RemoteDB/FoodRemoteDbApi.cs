/*
 * Serves a food catalogue and per-member food menus from a Firebird database, using two access
 * paths over one FbConnection. Hand-written parameterized FbCommand SQL handles lookups, deletes
 * and the bulk replace of the whole catalogue. The inherited FoodList and FoodMenu sets, with
 * SaveChanges, handle single-record upserts and seeding. Results come back as RemoteResponse
 * objects, so callers see the same IRestResponse shape a REST call would produce. Foods are keyed
 * by the string triple FoodClass, FoodKindNo, FoodNameNo, and menus by member id, date and day
 * index. After a failed DatabaseConnectTry probe, the guarded methods stop querying and return
 * empty results.
 */
using Braledor.Api.Model;
using FirebirdSql.Data.FirebirdClient;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Data;
using System.Threading;

namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// Implements IFood on top of RemoteDbApiDbSet. The FoodList and FoodMenu sets, SaveChanges,
    /// Entry, fuSleep, REQUEST_SLEEP, REQUEST_NUM and the reader-mapping helpers are not declared
    /// in this class and come with the base. The class itself adds only the raw SQL paths and the
    /// connection flag.
    /// </summary>
    internal class FoodRemoteDbApi : RemoteDbApiDbSet, IFood
    {
        /// <summary>
        /// The same connection object handed to the base constructor. Every FbCommand in this class
        /// runs on it. Only JapanFoodTotalListInsert attaches an explicit transaction; the other
        /// commands are created without one.
        /// </summary>
        private FbConnection _database;
        /// <summary>
        /// Same text as the quoted table name "FoodList" that every SQL statement in this class
        /// addresses.
        /// </summary>
        public const string CollectionName = "FoodList";
        /// <summary>
        /// Starts true and is set to false only by DatabaseConnectTry when its probe fails. Nothing
        /// in this class sets it back, so one failed probe makes the guarded readers return empty
        /// or null for the rest of the instance's life. Find, GetFoodKindList, GetFoodNameList,
        /// GetFoodTotal, GetFoodTotalList, JapanFoodTotalListBackup, GetFoodMenu, DeleteFoodMenu
        /// and InsertDefaultFood check it. Create, Delete, UpdateFoodMenu, SaveDefFoodMenuList and
        /// JapanFoodTotalListInsert do not.
        /// </summary>
        private bool IsConnect = true;
        /// <summary>
        /// Passes the connection, TmpIsKgLb and a false flag straight to the base. It then keeps
        /// its own reference to the connection for the raw SQL paths below.
        /// </summary>
        public FoodRemoteDbApi(FbConnection database, string TmpIsKgLb) : base(database, TmpIsKgLb, false)
        {
            _database = database;
        }

        /// <summary>
        /// Returns every food of one class, ordered by kind number and then name number, and
        /// reports the outcome through the out response. The status is NoContent when disconnected,
        /// NotFound when the class has no rows, and OK otherwise. The query is not wrapped in a
        /// try. A database error therefore leaves as an exception, and the caller must not rely on
        /// the out value in that case.
        /// </summary>
        public List<FoodList> Find(string FoodCode, out IRestResponse<List<FoodList>> response)
        {
            // Disconnected instance: no SQL is sent, and the caller gets an empty list with
            // NoContent and no Data.
            if (!IsConnect)
            {
                response = new RemoteResponse<List<FoodList>>()
                {
                    StatusCode = HttpStatusCode.NoContent
                };
                return new List<FoodList>();
            }

            var foodListEnum = new List<FoodList>();

            // Quoted identifiers make Firebird match table and column names case-sensitively, so
            // these spellings must equal the schema exactly. The ORDER BY works on the number
            // strings. These sort in numeric order only because they are zero-padded, as the
            // seeded keys are ("01" before "02" before "10").
            using (FbCommand From = new FbCommand(" SELECT * FROM \"FoodList\" " +
                    " WHERE \"FoodList\".\"FoodClass\" = @FoodClass " +
                    " ORDER BY \"FoodList\".\"FoodKindNo\", \"FoodList\".\"FoodNameNo\" ASC ", _database))
            {
                // A null class code is sent as an empty string instead of NULL. It then matches
                // rows whose FoodClass is literally empty, where an equality test against NULL
                // would match no row.
                From.Parameters.AddWithValue("@FoodClass", FoodCode ?? string.Empty);
                // The open reader is handed to the list-mapping helper while the command is still
                // alive inside the using block. The helper's list replaces the empty list created
                // above.
                FbDataReader reader = From.ExecuteReader();
                foodListEnum = FoodListReaderToClassList(reader);
            }
            // No rows for this class. The response carries the empty mapped list in Data, while
            // the method returns a separate new empty list, so the two are different objects.
            if (!foodListEnum.Any())
            {
                response = new RemoteResponse<List<FoodList>>()
                {
                    StatusCode = HttpStatusCode.NotFound,
                    Data = foodListEnum
                };
                return new List<FoodList>();
            }
            // On the normal path the very list instance that is returned is also placed in
            // response.Data, with an empty Content string.
            try
            {
                response = new RemoteResponse<List<FoodList>>()
                {
                    StatusCode = HttpStatusCode.OK,
                    Data = foodListEnum,
                    Content = ""
                };
            }
            catch
            {
                response = new RemoteResponse<List<FoodList>>()
                {
                    StatusCode = HttpStatusCode.NoContent,
                    Data = foodListEnum
                };
            }
            return foodListEnum;
        }

        /// <summary>
        /// Callback-style overload. The query runs synchronously on the caller's thread through the
        /// out overload above, before this method returns. Only the callback invocation moves to a
        /// new thread, and it receives the already filled response. The returned
        /// RestRequestAsyncHandle is freshly constructed and is not tied to any request made here.
        /// </summary>
        public RestRequestAsyncHandle Find(string FoodCode, Dictionary<string, object> parameters, Action<IRestResponse<List<FoodList>>, RestRequestAsyncHandle> callback)
        {
            IRestResponse<List<FoodList>> response = null;
            // The response is completely filled by this call before the thread delegate captures
            // it, so the callback never sees a half-built response.
            Find(FoodCode, out response);
            var asyncHandle = new RestRequestAsyncHandle();

            // A dedicated Thread runs the callback rather than a pool task. Nothing here catches
            // an exception thrown by the callback. The callback may start before or after the
            // caller receives the handle.
            Thread thread = new Thread(delegate ()
            {
                callback.Invoke(response, asyncHandle);
            });
            thread.Start();
            return asyncHandle;
        }

        /// <summary>
        /// Upserts one food by its (FoodClass, FoodKindNo, FoodNameNo) key through the inherited
        /// FoodList set. When no row matches, it inserts the caller's object. Otherwise it copies
        /// every descriptive and nutrient field onto the tracked entity. The response is always OK,
        /// and Data holds the saved Id, or -1 when the update branch failed and was logged. A
        /// failure while inserting is not caught and propagates to the caller.
        /// </summary>
        public IRestResponse<Object> Create(FoodList foodListAdd)
        {
            // Counts failed lookup attempts. The value 999 marks success and ends the do-while,
            // provided REQUEST_NUM does not exceed 999.
            int nIndex = 0;
            // Stays -1 only if the update branch throws before the Id is read. The insert branch
            // either sets it or throws out of the method.
            int nSaveId = -1;
            FoodList foodlist = null;
            // Retry loop around the key lookup. With REQUEST_NUM = 3, three straight failures
            // leave nIndex at 3 and foodlist null, while a success on any try jumps nIndex to 999.
            // Being a do-while, it makes at least one attempt even when REQUEST_NUM is 0 or
            // negative.
            do
            {
                try
                {
                    // FirstOrDefault takes a single match. If several rows carry the same key
                    // triple, only the first one returned is updated, and the rest are left as
                    // they were.
                    foodlist = FoodList.Where(x =>
                        x.FoodClass == foodListAdd.FoodClass &&
                        x.FoodKindNo == foodListAdd.FoodKindNo &&
                        x.FoodNameNo == foodListAdd.FoodNameNo).FirstOrDefault();
                    nIndex = 999;
                }
                catch (Exception ex)
                {
                    // Waits through fuSleep, passing REQUEST_SLEEP and the exception, before the
                    // next attempt. The exception is not rethrown, so the only trace of repeated
                    // failure is the log entry below.
                    fuSleep(REQUEST_SLEEP, ex);
                    nIndex = nIndex + 1;
                }

            } while (nIndex < REQUEST_NUM);

            // True only when every attempt failed. For example, REQUEST_NUM 3 leaves nIndex 3,
            // which is at least 3 and below 999. This only logs, so execution goes on into the
            // insert branch because foodlist is still null.
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("Create(FoodList foodListAdd)", "nIndex > over");
            }
            // Null means either that no row has this key or that every lookup attempt failed. Both
            // cases take the insert path.
            if (foodlist == null)
            {
                // The caller's own object is added. After SaveChanges, whatever value it then
                // holds in Id is cast to int and returned as the saved id.
                FoodList.Add(foodListAdd);
                SaveChanges();
                nSaveId = (int)foodListAdd.Id;
            }
            else
            {
                // Update branch. Id and the three key fields are not touched. Every other field
                // listed is copied, so a field added to FoodList later must be added here, and to
                // the INSERT in JapanFoodTotalListInsert, to be written by these paths.
                try
                {
                    foodlist.FoodKind = foodListAdd.FoodKind;
                    foodlist.FoodName = foodListAdd.FoodName;
                    foodlist.FoodStuff = foodListAdd.FoodStuff;
                    foodlist.Staple = foodListAdd.Staple;
                    foodlist.SideDish1 = foodListAdd.SideDish1;
                    foodlist.SideDish2 = foodListAdd.SideDish2;
                    foodlist.Milk = foodListAdd.Milk;
                    foodlist.Fruit = foodListAdd.Fruit;
                    foodlist.Calory = foodListAdd.Calory;
                    foodlist.Protein = foodListAdd.Protein;
                    foodlist.Fat = foodListAdd.Fat;
                    foodlist.Carbohydrate = foodListAdd.Carbohydrate;
                    foodlist.Cholesterol = foodListAdd.Cholesterol;
                    foodlist.Calcium = foodListAdd.Calcium;
                    foodlist.Iron = foodListAdd.Iron;
                    foodlist.Kalium = foodListAdd.Kalium;
                    foodlist.VitaminsA = foodListAdd.VitaminsA;
                    foodlist.VitaminsB1 = foodListAdd.VitaminsB1;
                    foodlist.VitaminsB2 = foodListAdd.VitaminsB2;
                    foodlist.VitaminsC = foodListAdd.VitaminsC;
                    foodlist.Salt = foodListAdd.Salt;
                    foodlist.VegetableFiber = foodListAdd.VegetableFiber;
                    // Persists the changes on the tracked entity. Any failure here is logged,
                    // nSaveId stays -1, and the response is still OK.
                    SaveChanges();
                    nSaveId = (int)foodlist.Id;
                }
                catch (Exception e)
                {
                    Logger.Instance.WriteLogInfo("Create(FoodList foodListAdd)", e.ToString());
                }
            }
            // OK on every path that reaches this return. Callers must test Data for -1 to detect a
            // failed update.
            return new RemoteResponse<object>(){StatusCode = HttpStatusCode.OK, Data = nSaveId};
        }

        /// <summary>
        /// Removes every row holding the exact key triple through raw SQL and answers OK. The same
        /// response comes back whether zero, one or several rows matched. A database error is not
        /// caught and leaves as an exception.
        /// </summary>
        public IRestResponse Delete(string sFoodClass, string sFoodKindNo, string sFoodNameNo)
        {
            GetFoodTotal(sFoodClass, sFoodKindNo, sFoodNameNo);
            using (FbCommand dec = new FbCommand(" DELETE FROM \"FoodList\" " +
                " where \"FoodList\".\"FoodClass\" = @FoodClass " +
                " AND \"FoodList\".\"FoodKindNo\" = @FoodKindNo " +
                " AND \"FoodList\".\"FoodNameNo\" = @FoodNameNo", _database))
            {
                // Null key parts become empty strings. A null argument therefore targets rows
                // whose key column is empty; it does not widen the delete to every value.
                dec.Parameters.AddWithValue("@FoodClass", sFoodClass ?? string.Empty);
                dec.Parameters.AddWithValue("@FoodKindNo", sFoodKindNo ?? string.Empty);
                dec.Parameters.AddWithValue("@FoodNameNo", sFoodNameNo ?? string.Empty);
                // The returned row count is not inspected, so the response cannot tell a removed
                // row from a key that never existed.
                dec.ExecuteNonQuery();
            }

            IRestResponse response = new RemoteResponse
            {
                StatusCode = HttpStatusCode.OK,
            };

            return response;
        }

        /// <summary>
        /// Builds the text list behind a kind picker for one food class. It holds one "NN.
        /// KindName" line per distinct kind found, followed by bare two-digit numbers that pad the
        /// list up to 99 entries. A disconnected instance returns an empty list with no padding at
        /// all.
        /// </summary>
        public List<string> GetFoodKindList(string sFoodClass)
        {
            if (!IsConnect)
            {
                return new List<string>();
            }
            var foodKindList = new List<string>();

            // The SELECT has no DISTINCT, so one row comes back per food, not per kind. For
            // example, class "1" seeded with 15 foods in kind 01 yields 15 identical "01. …" lines
            // here, and Distinct below collapses them.
            using (FbCommand fromCmd = new FbCommand(
                " SELECT  " +
                " \"FoodList\".\"FoodKindNo\" as \"FoodKindNo\",  " +
                " \"FoodList\".\"FoodKind\" as \"FoodKind\"  " +
                " FROM \"FoodList\"  where \"FoodList\".\"FoodClass\" = @FoodClass order by \"FoodKindNo\" asc", _database))
            {
                fromCmd.Parameters.AddWithValue("@FoodClass", sFoodClass ?? string.Empty);
                FbDataReader reader = fromCmd.ExecuteReader();
                // A row whose columns cannot be read is skipped by the empty catch, so the list
                // may hold fewer lines than rows returned. The loop keeps going after such a row.
                while (reader.Read())
                {
                    try
                    {
                        // The line is the kind number, then ". ", then the kind name. The SQL
                        // ordering by FoodKindNo therefore also orders the lines by their leading
                        // number.
                        foodKindList.Add(reader["FoodKindNo"].ToString() + ". " + reader["FoodKind"].ToString());
                    }
                    catch
                    { }
                }
                // Closes the reader before the using block disposes the command. An error raised
                // while closing is ignored.
                try
                {
                    reader.Close();
                }
                catch
                { }
            }

            // Distinct compares whole lines with ordinal string equality and keeps first-seen
            // order, so the SQL order survives. A kind number stored with two different kind names
            // produces two lines with the same number.
            foodKindList = foodKindList.Distinct().ToList();
            // Padding starts at Count + 1 and is formatted with two digits. For class "1" as
            // seeded, the kinds are 01–04, so Count is 4 and "05" through "99" are appended, 99
            // entries in all. The first pad number follows the count, not the highest kind number
            // read. With 99 or more distinct kinds, nothing is added.
            for (int i = foodKindList.Count + 1; i < 100; i++)
            {
                foodKindList.Add(String.Format("{0:00}", i));
            }
            return foodKindList;
        }

        /// <summary>
        /// Same scheme as GetFoodKindList, one level down. It returns one "NNN. FoodName" line per
        /// distinct food in the given class and kind, then bare three-digit numbers that pad the
        /// list to 199 entries. A disconnected instance returns an empty list.
        /// </summary>
        public List<string> GetFoodNameList(string sFoodClass, string sFoodKindNo)
        {
            if (!IsConnect)
            {
                return new List<string>();
            }
            var foodNameList = new List<string>();

            // Filters on both class and kind number, ordered by the zero-padded name number. Null
            // arguments are sent as empty strings.
            using (FbCommand fromCmd = new FbCommand(
                " SELECT  " +
                " \"FoodList\".\"FoodNameNo\" as \"FoodNameNo\",  " +
                " \"FoodList\".\"FoodName\" as \"FoodName\"  " +
                " FROM \"FoodList\"  where \"FoodList\".\"FoodClass\" = @FoodClass AND \"FoodList\".\"FoodKindNo\" = @FoodKindNo order by \"FoodNameNo\" asc", _database))
            {
                fromCmd.Parameters.AddWithValue("@FoodClass", sFoodClass ?? string.Empty);
                fromCmd.Parameters.AddWithValue("@FoodKindNo", sFoodKindNo ?? string.Empty);
                FbDataReader reader = fromCmd.ExecuteReader();
                while (reader.Read())
                {
                    // A row that fails to read is skipped by the empty catch, so later rows still
                    // appear.
                    try
                    {
                        // Each line is the name number, then ". ", then the food name, for example
                        // "001. " followed by the name of the first food in the kind.
                        foodNameList.Add(reader["FoodNameNo"].ToString() + ". " + reader["FoodName"].ToString());
                    }
                    catch
                    { }
                }
                // The reader is closed before the command is disposed, and a failure on close is
                // ignored.
                try
                {
                    reader.Close();
                }
                catch
                { }
            }

            // Removes repeated identical lines while keeping the name-number order from the SQL.
            // Lines differing only in FoodName stay separate even if they share a number.
            foodNameList = foodNameList.Distinct().ToList();
            // Padding continues from Count + 1 in three digits. For class "1", kind "01" as
            // seeded, there are 15 foods, so "016" to "199" are appended, 199 entries in all. With
            // 199 or more distinct lines, nothing is added.
            for (int i = foodNameList.Count + 1; i < 200; i++)
            {
                foodNameList.Add(String.Format("{0:000}", i));
            }
            return foodNameList;
        }
        /// <summary>
        /// Fetches the one food with the exact key triple. It never returns null. A disconnected
        /// instance, an unmatched key and an all-empty key each yield a new FoodList with default
        /// field values. Callers therefore test a field such as FoodName, not null, to see whether
        /// anything was found.
        /// </summary>
        public FoodList GetFoodTotal(string sFoodClass, string sFoodKindNo, string sFoodNameNo)
        {
            if (!IsConnect)
            {
                // Disconnected: returns a default FoodList without querying, the same shape as a
                // miss.
                return new FoodList();
            }
            FoodList foodSearch = new FoodList();

            using (FbCommand From = new FbCommand(" SELECT * FROM \"FoodList\" " +
                    " WHERE \"FoodList\".\"FoodClass\" = @FoodClass " +
                    " AND \"FoodList\".\"FoodKindNo\" = @FoodKindNo " +
                    " AND \"FoodList\".\"FoodNameNo\" = @FoodNameNo ", _database))
            {
                // Null parts of the key are sent as empty strings, so they match only rows with
                // empty key columns.
                From.Parameters.AddWithValue("@FoodClass", sFoodClass ?? string.Empty);
                From.Parameters.AddWithValue("@FoodKindNo", sFoodKindNo ?? string.Empty);
                From.Parameters.AddWithValue("@FoodNameNo", sFoodNameNo ?? string.Empty);
                FbDataReader reader = From.ExecuteReader();
                // The break limits this loop to at most one Read. It behaves as a single if on
                // Read, and if several rows share the key, only the first is mapped.
                while (reader.Read())
                {
                    // Maps the current row into a FoodList that replaces the default object
                    // created above.
                    foodSearch = FoodListReaderToClass(reader);
                    break;
                }
            }
            return foodSearch;
        }

        /// <summary>
        /// Returns every food in the table ordered by kind number and then name number. FoodClass
        /// is not part of the ordering, so foods of different classes sharing a kind number come
        /// out interleaved. A disconnected instance returns an empty list.
        /// </summary>
        public List<FoodList> GetFoodTotalList()
        {
            if (!IsConnect)
            {
                return new List<FoodList>();
            }
            var foodListEnum = new List<FoodList>();

            // Unfiltered SELECT *, so the whole table is read into memory in one list. The cost
            // grows with the number of catalogue rows.
            using (FbCommand From = new FbCommand(" SELECT * FROM \"FoodList\"  ORDER BY \"FoodList\".\"FoodKindNo\", \"FoodList\".\"FoodNameNo\" ASC ", _database))
            {
                FbDataReader reader = From.ExecuteReader();
                foodListEnum = FoodListReaderToClassList(reader);
            }
            return foodListEnum;
        }

        /// <summary>
        /// Same full-table read as GetFoodTotalList, but ordered by class first, so rows come out
        /// grouped class by class. SELECT * includes the Id column. The list is therefore in the
        /// shape JapanFoodTotalListInsert writes back, with Id supplied explicitly. A disconnected
        /// instance returns an empty list.
        /// </summary>
        public List<FoodList> JapanFoodTotalListBackup()
        {
            if (!IsConnect)
            {
                return new List<FoodList>();
            }
            var foodListEnum = new List<FoodList>();

            // The ORDER BY on FoodClass, FoodKindNo and FoodNameNo follows the same three columns
            // as the lookup key.
            using (FbCommand From = new FbCommand(" SELECT * FROM \"FoodList\"  ORDER BY \"FoodList\".\"FoodClass\",\"FoodList\".\"FoodKindNo\", \"FoodList\".\"FoodNameNo\" ASC ", _database))
            {
                FbDataReader reader = From.ExecuteReader();
                foodListEnum = FoodListReaderToClassList(reader);
            }
            return foodListEnum;
        }

        /// <summary>
        /// Replaces the whole FoodList table with the given list inside one Serializable
        /// transaction: delete every row, insert each item with its own Id, then commit. It returns
        /// true only after the commit. Any exception rolls everything back, leaving the previous
        /// table contents, and returns false. An empty list commits an empty table and returns
        /// true. A null list throws on Count inside the try, so it rolls back and returns false.
        /// </summary>
        public bool JapanFoodTotalListInsert(List<FoodList> foodLists)
        {
            bool bOk = false;
            // BeginTransaction runs before the try. A failure to start the transaction is
            // therefore thrown to the caller instead of being turned into false.
            FbTransaction transaction = _database.BeginTransaction(IsolationLevel.Serializable);
            try
            {
                // The DELETE and every INSERT below are created with the same transaction. Other
                // readers see the table switch from old contents to new contents at the commit,
                // not row by row.
                using (FbCommand from = new FbCommand(" DELETE FROM \"FoodList\" ", _database, transaction))
                {
                    from.ExecuteNonQuery();
                }

                // One INSERT per item, in list order. If the item at index 49 of 100 fails, the
                // rollback also undoes the DELETE and the 49 inserts before it.
                for (int i = 0; i < foodLists.Count; i++)
                {
                    // The column list and the VALUES list must stay in the same order and count,
                    // 26 each. A FoodList field missing from both is not carried through a backup
                    // and restore made with this method.
                    using (FbCommand from = new FbCommand(
                       "INSERT INTO \"FoodList\" " +
                       "(\"FoodList\".\"Id\"," +
                       "\"FoodList\".\"FoodClass\"," +
                       "\"FoodList\".\"FoodKindNo\"," +
                       "\"FoodList\".\"FoodKind\"," +
                       "\"FoodList\".\"FoodNameNo\"," +
                       "\"FoodList\".\"FoodName\"," +
                       "\"FoodList\".\"FoodStuff\"," +
                       "\"FoodList\".\"Staple\"," +
                       "\"FoodList\".\"SideDish1\"," +
                       "\"FoodList\".\"SideDish2\"," +
                       "\"FoodList\".\"Milk\"," +
                       "\"FoodList\".\"Fruit\"," +
                       "\"FoodList\".\"Calory\"," +
                       "\"FoodList\".\"Protein\"," +
                       "\"FoodList\".\"Fat\"," +
                       "\"FoodList\".\"Carbohydrate\"," +
                       "\"FoodList\".\"Cholesterol\"," +
                       "\"FoodList\".\"Calcium\"," +
                       "\"FoodList\".\"Iron\"," +
                       "\"FoodList\".\"Kalium\"," +
                       "\"FoodList\".\"VitaminsA\"," +
                       "\"FoodList\".\"VitaminsB1\"," +
                       "\"FoodList\".\"VitaminsB2\"," +
                       "\"FoodList\".\"VitaminsC\"," +
                       "\"FoodList\".\"Salt\"," +
                       "\"FoodList\".\"VegetableFiber\") " +
                       "VALUES (" +
                       "@Id,@FoodClass,@FoodKindNo,@FoodKind,@FoodNameNo,@FoodName,@FoodStuff," +
                       "@Staple,@SideDish1,@SideDish2,@Milk,@Fruit,@Calory,@Protein,@Fat," +
                       "@Carbohydrate,@Cholesterol,@Calcium,@Iron,@Kalium,@VitaminsA,@VitaminsB1," +
                       "@VitaminsB2,@VitaminsC,@Salt,@VegetableFiber)", _database, transaction))
                    {
                        // The item's own Id is supplied as a value, so a list read by
                        // JapanFoodTotalListBackup goes back with the Ids it was read with.
                        from.Parameters.AddWithValue("@Id", foodLists[i].Id);
                        // String fields get an empty string in place of null. The numeric fields
                        // below are passed as they are.
                        from.Parameters.AddWithValue("@FoodClass", foodLists[i].FoodClass ?? string.Empty);
                        from.Parameters.AddWithValue("@FoodKindNo", foodLists[i].FoodKindNo ?? string.Empty);
                        from.Parameters.AddWithValue("@FoodKind", foodLists[i].FoodKind ?? string.Empty);
                        from.Parameters.AddWithValue("@FoodNameNo", foodLists[i].FoodNameNo ?? string.Empty);
                        from.Parameters.AddWithValue("@FoodName", foodLists[i].FoodName ?? string.Empty);
                        from.Parameters.AddWithValue("@FoodStuff", foodLists[i].FoodStuff ?? string.Empty);
                        // The numeric parameters are bound with AddWithValue, so each database
                        // parameter type follows the CLR type of the property.
                        from.Parameters.AddWithValue("@Staple", foodLists[i].Staple);
                        from.Parameters.AddWithValue("@SideDish1", foodLists[i].SideDish1);
                        from.Parameters.AddWithValue("@SideDish2", foodLists[i].SideDish2);
                        from.Parameters.AddWithValue("@Milk", foodLists[i].Milk);
                        from.Parameters.AddWithValue("@Fruit", foodLists[i].Fruit);
                        from.Parameters.AddWithValue("@Calory", foodLists[i].Calory);
                        from.Parameters.AddWithValue("@Protein", foodLists[i].Protein);
                        from.Parameters.AddWithValue("@Fat", foodLists[i].Fat);
                        from.Parameters.AddWithValue("@Carbohydrate", foodLists[i].Carbohydrate);
                        from.Parameters.AddWithValue("@Cholesterol", foodLists[i].Cholesterol);
                        from.Parameters.AddWithValue("@Calcium", foodLists[i].Calcium);
                        from.Parameters.AddWithValue("@Iron", foodLists[i].Iron);
                        from.Parameters.AddWithValue("@Kalium", foodLists[i].Kalium);
                        from.Parameters.AddWithValue("@VitaminsA", foodLists[i].VitaminsA);
                        from.Parameters.AddWithValue("@VitaminsB1", foodLists[i].VitaminsB1);
                        from.Parameters.AddWithValue("@VitaminsB2", foodLists[i].VitaminsB2);
                        from.Parameters.AddWithValue("@VitaminsC", foodLists[i].VitaminsC);
                        from.Parameters.AddWithValue("@Salt", foodLists[i].Salt);
                        from.Parameters.AddWithValue("@VegetableFiber", foodLists[i].VegetableFiber);
                        from.ExecuteNonQuery();
                    }
                }
                // Making the DELETE and the inserts durable together happens only here. bOk
                // becomes true only after this line succeeds.
                transaction.Commit();
                bOk = true;
            }
            catch (Exception ex)
            {
                // Restores the table as it was before the call. The exception text goes only to
                // Console output, not to Logger as elsewhere in this class, and the caller sees
                // only false.
                transaction.Rollback();
                bOk = false;
                Console.Write(ex.ToString());
            }
            // Reached on both the committed path and the rolled-back path, so the transaction is
            // disposed before the result is returned.
            transaction.Dispose();
            transaction = null;
            return bOk;
        }
        /// <summary>
        /// Upserts a member's menu for one date and day index through the inherited FoodMenu set.
        /// Add or update failures are logged and answered with InternalServerError; otherwise the
        /// status is OK. The lookup itself sits outside both try blocks, so an error there
        /// propagates to the caller. Data is never set in the response.
        /// </summary>
        public IRestResponse<Object> UpdateFoodMenu(FoodMenu foodMenu)
        {
            // Matches on all three of F_MemberId, F_StdDate and F_DayIndex. If several rows match,
            // only the first returned is updated.
            FoodMenu findFoodMenu = FoodMenu.Where(x =>
                        x.F_MemberId == foodMenu.F_MemberId &&
                        x.F_StdDate == foodMenu.F_StdDate &&
                        x.F_DayIndex == foodMenu.F_DayIndex).FirstOrDefault();
            HttpStatusCode statusCode = HttpStatusCode.OK;
            if (findFoodMenu == null)
            {
                try
                {
                    // The caller's object is added as it is and then written by SaveChanges.
                    FoodMenu.Add(foodMenu);
                    SaveChanges();
                }
                catch (Exception e)
                {
                    Logger.Instance.WriteLogInfo("UpdateFoodMenu(FoodMenu foodMenu) add", e.ToString());
                    statusCode = HttpStatusCode.InternalServerError;
                }
            }
            else
            {
                try
                {
                    // Reload refreshes the tracked entity from the database before the copy. Any
                    // unsaved change the context held for this entity is discarded, and the
                    // caller's values are then written over the freshly loaded row.
                    Entry(findFoodMenu).Reload();
                    // The three key fields get values equal to those just matched, so the row
                    // keeps its key.
                    findFoodMenu.F_MemberId = foodMenu.F_MemberId;
                    findFoodMenu.F_StdDate = foodMenu.F_StdDate;
                    findFoodMenu.F_DayIndex = foodMenu.F_DayIndex;
                    // The m_, l_ and d_ fields are copied in three groups of the same five names,
                    // Staple, SideDish1, SideDish2, Milk and Fruit, followed by F_Comment. A new
                    // FoodMenu field must be added here to be updated.
                    findFoodMenu.m_Staple = foodMenu.m_Staple;
                    findFoodMenu.m_SideDish1 = foodMenu.m_SideDish1;
                    findFoodMenu.m_SideDish2 = foodMenu.m_SideDish2;
                    findFoodMenu.m_Milk = foodMenu.m_Milk;
                    findFoodMenu.m_Fruit = foodMenu.m_Fruit;
                    findFoodMenu.l_Staple = foodMenu.l_Staple;
                    findFoodMenu.l_SideDish1 = foodMenu.l_SideDish1;
                    findFoodMenu.l_SideDish2 = foodMenu.l_SideDish2;
                    findFoodMenu.l_Milk = foodMenu.l_Milk;
                    findFoodMenu.l_Fruit = foodMenu.l_Fruit;
                    findFoodMenu.d_Staple = foodMenu.d_Staple;
                    findFoodMenu.d_SideDish1 = foodMenu.d_SideDish1;
                    findFoodMenu.d_SideDish2 = foodMenu.d_SideDish2;
                    findFoodMenu.d_Milk = foodMenu.d_Milk;
                    findFoodMenu.d_Fruit = foodMenu.d_Fruit;
                    findFoodMenu.F_Comment = foodMenu.F_Comment;
                    // On failure the error is logged and the status becomes InternalServerError.
                    // The entity stays modified in the context with the caller's values.
                    SaveChanges();
                }
                catch (Exception e)
                {
                    Logger.Instance.WriteLogInfo("UpdateFoodMenu(FoodMenu foodMenu) update", e.ToString());
                    statusCode = HttpStatusCode.InternalServerError;
                }
            }
            return new RemoteResponse<object>
            {
                StatusCode = statusCode,
            };
        }

        /// <summary>
        /// Returns the menu row for a member, date and day index, or null when disconnected or when
        /// no row matches. GetFoodTotal, by contrast, returns an empty object for a miss, so
        /// callers of this method must test for null.
        /// </summary>
        public FoodMenu GetFoodMenu(string sMemberId, string sStdDate, int nDayIndex)
        {
            if (!IsConnect)
            {
                return null;
            }
            FoodMenu foodMenu = null;
            using (FbCommand From = new FbCommand(" SELECT * FROM \"FoodMenu\" " +
                    " WHERE \"FoodMenu\".\"F_MemberId\" = @MemberId AND \"FoodMenu\".\"F_StdDate\" = @StdDate AND \"FoodMenu\".\"F_DayIndex\" = @DayIndex", _database))
            {
                From.Parameters.AddWithValue("@MemberId", sMemberId ?? string.Empty);
                From.Parameters.AddWithValue("@StdDate", sStdDate ?? string.Empty);
                // The day index is bound as an int. The member id and date are bound as strings,
                // with null turned into an empty string.
                From.Parameters.AddWithValue("@DayIndex", nDayIndex);
                FbDataReader reader = From.ExecuteReader();
                // The break stops after the first row, so only one menu is returned even if
                // several rows share the three values.
                while (reader.Read())
                {
                    foodMenu = FoodMenuReaderToClass(reader);
                    break;
                }
            }
            return foodMenu;
        }

        /// <summary>
        /// Deletes every day-index row of one member and date through raw SQL. A disconnected
        /// instance, or a member id or date that is blank after trimming, deletes nothing. A null
        /// argument throws NullReferenceException at Trim, because nulls are not mapped to empty
        /// strings in this method.
        /// </summary>
        public void DeleteFoodMenu(string sMemberId, string sStdDate)
        {
            if (!IsConnect)
            {
                return;
            }
            // Blank keys return early, so an all-space date such as "  " never reaches the DELETE
            // and cannot match rows with an empty key.
            if (sMemberId.Trim().Equals(string.Empty) || sStdDate.Trim().Equals(string.Empty))
            {
                return;
            }
            using (FbCommand dec = new FbCommand(" DELETE FROM \"FoodMenu\" " +
                    " WHERE \"FoodMenu\".\"F_MemberId\" = @MemberId AND \"FoodMenu\".\"F_StdDate\" = @StdDate", _database))
            {
                // The untrimmed values are sent. " A1" and "A1" therefore address different rows
                // even though the blank check above trims.
                dec.Parameters.AddWithValue("@MemberId", sMemberId);
                dec.Parameters.AddWithValue("@StdDate", sStdDate);
                // No day-index filter: all day indexes stored under this member and date are
                // removed together.
                dec.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Adds all given menus and writes them with one SaveChanges call. Unlike UpdateFoodMenu,
        /// it does not look for an existing row with the same member, date and day index. Any
        /// exception, including the one from a null list, is logged and swallowed, so callers
        /// cannot tell whether anything was stored.
        /// </summary>
        public void SaveDefFoodMenuList(List<FoodMenu> DefFoodMenu)
        {
            try
            {
                for (int n = 0; n < DefFoodMenu.Count; n++)
                {
                    // Each item is only staged in the set here. Nothing reaches the database until
                    // the SaveChanges after the loop.
                    FoodMenu.Add(DefFoodMenu[n]);
                }
                SaveChanges();
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLogInfo("SaveDefFoodMenuList", e.ToString());
            }
        }
        /// <summary>
        /// Probes the database by loading the whole FoodList set once. On success it returns true
        /// and leaves IsConnect as it was. On failure it waits through fuSleep, clears IsConnect
        /// and returns false, after which the guarded methods stop querying.
        /// </summary>
        public bool DatabaseConnectTry()
        {
            bool bOk = true;
            var foodListEnum = new List<FoodList>();
            int nIndex = 0;
            // The condition nIndex < 1 allows exactly one attempt. Success sets nIndex to 999 and
            // failure sets it to 1; both end the loop, so REQUEST_NUM plays no part here.
            do
            {
                try
                {
                    // The list is only a probe. Loading it forces a real query against the table,
                    // and its cost grows with the number of catalogue rows.
                    foodListEnum = FoodList.ToList();
                    nIndex = 999;
                }
                catch (Exception ex)
                {
                    fuSleep(REQUEST_SLEEP, ex);
                    nIndex = nIndex + 1;
                }

            } while (nIndex < 1);

            // Only the failure value 1 passes this test; the success value 999 does not.
            if (nIndex >= 1 && nIndex < 999)
            {
                // From here on, every IsConnect-guarded method returns empty, null or does nothing
                // for this instance.
                IsConnect = false;
                bOk = false;
                Logger.Instance.WriteLogInfo("FoodList DatabaseConnectTry", "nIndex > over");
            }

            return bOk;
        }

        /// <summary>
        /// Seeds the catalogue by staging one new FoodList per hard-coded entry in the inherited
        /// set, then saving them with a single SaveChanges at the end. No entry sets Id, and no
        /// existing key is checked. Each call therefore stages the whole set again. A disconnected
        /// instance returns without staging anything.
        /// </summary>
        public void InsertDefaultFood()
        {
            if (!IsConnect)
            {
                return;
            }
            // One variable is reused, but a new FoodList is created before each entry. Every Add
            // therefore receives a distinct object, not the same instance.
            FoodList foodList = null;
            foodList = new FoodList();
            // Key parts are strings: FoodClass has one digit, FoodKindNo two and FoodNameNo three,
            // all zero-padded. The widths match the "{0:00}" and "{0:000}" padding in
            // GetFoodKindList and GetFoodNameList and keep text ordering equal to numeric
            // ordering. Class "1", kind "01" holds 15 entries, 001 to 015.
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            // FoodKind is repeated on every entry of a kind. GetFoodKindList runs Distinct over
            // "FoodKindNo. FoodKind" lines, so a kind's name must be spelled identically on all
            // its entries to appear once in the picker.
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "001";
            // FoodName becomes the text after "001. " in GetFoodNameList lines. FoodStuff is not
            // part of those lines and is returned only through the SELECT * reads.
            foodList.FoodName = "白がゆ";
            foodList.FoodStuff = "ご飯";
            // Staple through Fruit are the five columns whose names FoodMenu repeats under its m_,
            // l_ and d_ prefixes. This entry has Staple 1 and the other four 0.
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            // Protein receives decimal literals such as 2.4m here and bare whole numbers such as
            // 13 on other entries. Both compile because int converts implicitly to decimal.
            foodList.Calory = 142;
            foodList.Protein = 2.4m;
            foodList.Fat = 0.4m;
            foodList.Carbohydrate = 30.8m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 2;
            foodList.Iron = 0.3m;
            foodList.Kalium = 35;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.03m;
            foodList.VitaminsB2 = 0.010m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0;
            foodList.VegetableFiber = 0.2m;
            // Add only stages the entity. It is written by the SaveChanges at the end of this
            // method, together with all the others.
            FoodList.Add(foodList);
            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            // Within a kind, FoodNameNo runs 001, 002, 003 and so on without gaps. The triple with
            // FoodClass and FoodKindNo is the key that Create, Delete and GetFoodTotal use.
            foodList.FoodNameNo = "002";
            foodList.FoodName = "ご飯・Ｓ（茶碗軽く１杯分）";
            foodList.FoodStuff = "ご飯";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 168;
            foodList.Protein = 2.5m;
            foodList.Fat = 0.3m;
            foodList.Carbohydrate = 37.1m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 3;
            foodList.Iron = 0.1m;
            foodList.Kalium = 29;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.010m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0;
            foodList.VegetableFiber = 0.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "おにぎり（1個分）";
            foodList.FoodStuff = "ご飯";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 170;
            foodList.Protein = 2.7m;
            foodList.Fat = 0.3m;
            foodList.Carbohydrate = 37.5m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 6;
            foodList.Iron = 0.2m;
            foodList.Kalium = 50;
            foodList.VitaminsA = 23;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.02m;
            foodList.VitaminsC = 1;
            foodList.Salt = 0.7m;
            foodList.VegetableFiber = 0.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "ご飯・Ｍ（茶碗１杯分）";
            foodList.FoodStuff = "ご飯";
            // Staple 1.5m is the only fractional Staple value in this seed. It compiles only
            // because Staple is decimal-typed: neither an int nor a double property accepts a
            // decimal literal without a cast.
            foodList.Staple = 1.5m;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 252;
            foodList.Protein = 3.8m;
            foodList.Fat = 0.5m;
            foodList.Carbohydrate = 55.7m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 5;
            foodList.Iron = 0.2m;
            foodList.Kalium = 44;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.03m;
            foodList.VitaminsB2 = 0.02m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0;
            foodList.VegetableFiber = 0.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "005";
            foodList.FoodName = "ご飯・Ｌ（茶碗大盛り１杯分）";
            foodList.FoodStuff = "ご飯";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 336;
            foodList.Protein = 5.0m;
            foodList.Fat = 0.6m;
            foodList.Carbohydrate = 74.2m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 6;
            foodList.Iron = 0.2m;
            foodList.Kalium = 58;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.04m;
            foodList.VitaminsB2 = 0.02m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0;
            foodList.VegetableFiber = 0.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "006";
            foodList.FoodName = "エビピラフ";
            // FoodStuff holds one free-text string even when it lists several ingredients, as
            // here. No query in this class filters on it.
            foodList.FoodStuff = "ご飯、タマネギ、マッシュルーム、エビ";
            // Staple, SideDish1 and SideDish2 are set independently on each entry. Here all three
            // are nonzero on a class "1" food, so FoodClass does not decide which of the five
            // columns are used.
            foodList.Staple = 2;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 475;
            foodList.Protein = 13;
            foodList.Fat = 9.2m;
            foodList.Carbohydrate = 81.3m;
            foodList.Cholesterol = 72;
            foodList.Calcium = 32;
            foodList.Iron = 1.4m;
            foodList.Kalium = 245;
            foodList.VitaminsA = 57;
            foodList.VitaminsB1 = 0.12m;
            foodList.VitaminsB2 = 0.09m;
            foodList.VitaminsC = 4;
            foodList.Salt = 2.2m;
            foodList.VegetableFiber = 1.9m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "007";
            foodList.FoodName = "すし（にぎり）";
            foodList.FoodStuff = "ご飯、まぐろ、イカ、エビ、卵等";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 501;
            foodList.Protein = 21.6m;
            foodList.Fat = 6;
            foodList.Carbohydrate = 85.2m;
            foodList.Cholesterol = 154;
            foodList.Calcium = 38;
            foodList.Iron = 1.7m;
            foodList.Kalium = 336;
            foodList.VitaminsA = 168;
            foodList.VitaminsB1 = 0.16m;
            foodList.VitaminsB2 = 0.18m;
            foodList.VitaminsC = 1;
            foodList.Salt = 3.7m;
            foodList.VegetableFiber = 0.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "008";
            foodList.FoodName = "親子丼";
            foodList.FoodStuff = "ご飯、タマネギ、鶏肉、卵";
            foodList.Staple = 2;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 511;
            foodList.Protein = 20.3m;
            foodList.Fat = 6.4m;
            foodList.Carbohydrate = 88.5m;
            foodList.Cholesterol = 232;
            foodList.Calcium = 53;
            foodList.Iron = 1.6m;
            foodList.Kalium = 455;
            foodList.VitaminsA = 93;
            foodList.VitaminsB1 = 0.14m;
            foodList.VitaminsB2 = 0.33m;
            foodList.VitaminsC = 8;
            foodList.Salt = 2.5m;
            foodList.VegetableFiber = 2.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "009";
            foodList.FoodName = "天丼";
            foodList.FoodStuff = "ご飯、エビ";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 555;
            foodList.Protein = 16.1m;
            foodList.Fat = 8;
            foodList.Carbohydrate = 96.8m;
            foodList.Cholesterol = 90;
            foodList.Calcium = 34;
            foodList.Iron = 0.9m;
            foodList.Kalium = 336;
            foodList.VitaminsA = 20;
            foodList.VitaminsB1 = 0.09m;
            foodList.VitaminsB2 = 0.13m;
            foodList.VitaminsC = 1;
            foodList.Salt = 3.7m;
            foodList.VegetableFiber = 1.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "010";
            foodList.FoodName = "ビビンバ";
            foodList.FoodStuff = "ご飯、ほうれん草、大根、ぜんまい、牛肉、卵";
            foodList.Staple = 2;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 623;
            foodList.Protein = 22.3m;
            foodList.Fat = 19.6m;
            foodList.Carbohydrate = 86.4m;
            foodList.Cholesterol = 121;
            foodList.Calcium = 175;
            foodList.Iron = 4.3m;
            foodList.Kalium = 815;
            foodList.VitaminsA = 426;
            foodList.VitaminsB1 = 0.22m;
            foodList.VitaminsB2 = 0.39m;
            foodList.VitaminsC = 26;
            foodList.Salt = 3;
            foodList.VegetableFiber = 4.8m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "011";
            foodList.FoodName = "うな重";
            foodList.FoodStuff = "ご飯、うなぎ";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 633;
            foodList.Protein = 24.6m;
            foodList.Fat = 17.4m;
            foodList.Carbohydrate = 88.6m;
            foodList.Cholesterol = 184;
            foodList.Calcium = 131;
            foodList.Iron = 1.1m;
            foodList.Kalium = 358;
            foodList.VitaminsA = 1200;
            foodList.VitaminsB1 = 0.65m;
            foodList.VitaminsB2 = 0.64m;
            foodList.VitaminsC = 0;
            foodList.Salt = 3.2m;
            foodList.VegetableFiber = 0.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "012";
            foodList.FoodName = "チキンライス";
            foodList.FoodStuff = "ご飯、鶏肉";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 652;
            foodList.Protein = 14.1m;
            foodList.Fat = 24.5m;
            foodList.Carbohydrate = 88.1m;
            foodList.Cholesterol = 52;
            foodList.Calcium = 29;
            foodList.Iron = 1.6m;
            foodList.Kalium = 421;
            foodList.VitaminsA = 116;
            foodList.VitaminsB1 = 0.18m;
            foodList.VitaminsB2 = 0.13m;
            foodList.VitaminsC = 11;
            foodList.Salt = 3.2m;
            foodList.VegetableFiber = 2.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "013";
            foodList.FoodName = "チャーハン";
            foodList.FoodStuff = "ご飯、にんじん、しいたけ、ピーマン、ハム、卵";
            foodList.Staple = 2;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 696;
            foodList.Protein = 16.4m;
            foodList.Fat = 31.1m;
            foodList.Carbohydrate = 82.5m;
            foodList.Cholesterol = 219;
            foodList.Calcium = 51;
            foodList.Iron = 2.2m;
            foodList.Kalium = 340;
            foodList.VitaminsA = 424;
            foodList.VitaminsB1 = 0.25m;
            foodList.VitaminsB2 = 0.32m;
            foodList.VitaminsC = 24;
            foodList.Salt = 2.6m;
            foodList.VegetableFiber = 2.2m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "014";
            foodList.FoodName = "カレーライス";
            foodList.FoodStuff = "ご飯、じゃが芋、玉ねぎ、にんじん、豚肉";
            foodList.Staple = 2;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 761;
            foodList.Protein = 21.6m;
            foodList.Fat = 24.9m;
            foodList.Carbohydrate = 108.2m;
            foodList.Cholesterol = 45;
            foodList.Calcium = 58;
            foodList.Iron = 2.1m;
            foodList.Kalium = 841;
            foodList.VitaminsA = 430;
            foodList.VitaminsB1 = 0.72m;
            foodList.VitaminsB2 = 0.21m;
            foodList.VitaminsC = 30;
            foodList.Salt = 3.7m;
            foodList.VegetableFiber = 4.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "米類（めし）";
            foodList.FoodNameNo = "015";
            foodList.FoodName = "カツ丼";
            foodList.FoodStuff = "ご飯、タマネギ、豚肉";
            foodList.Staple = 2;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 865;
            foodList.Protein = 34.1m;
            foodList.Fat = 32.5m;
            foodList.Carbohydrate = 97.9m;
            foodList.Cholesterol = 314;
            foodList.Calcium = 64;
            foodList.Iron = 2.6m;
            foodList.Kalium = 637;
            foodList.VitaminsA = 110;
            foodList.VitaminsB1 = 0.91m;
            foodList.VitaminsB2 = 0.53m;
            foodList.VitaminsC = 7;
            foodList.Salt = 3.6m;
            foodList.VegetableFiber = 2.5m;
            FoodList.Add(foodList);

            // Kind "02" of class "1" holds 11 entries, 001 to 011. Numbering restarts at 001 in
            // every kind, so FoodNameNo alone identifies nothing without class and kind.
            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "食パン（6枚切り）";
            foodList.FoodStuff = "パン";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 158;
            foodList.Protein = 5.6m;
            foodList.Fat = 2.6m;
            foodList.Carbohydrate = 28;
            foodList.Cholesterol = 0;
            foodList.Calcium = 17;
            foodList.Iron = 0.4m;
            foodList.Kalium = 58;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.04m;
            foodList.VitaminsB2 = 0.02m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0.8m;
            foodList.VegetableFiber = 1.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "ぶどうパン";
            foodList.FoodStuff = "パン";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 215;
            foodList.Protein = 6.6m;
            foodList.Fat = 2.8m;
            foodList.Carbohydrate = 40.9m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 26;
            foodList.Iron = 0.7m;
            foodList.Kalium = 168;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.09m;
            foodList.VitaminsB2 = 0.04m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0.8m;
            foodList.VegetableFiber = 1.8m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "トースト（6枚切り）";
            foodList.FoodStuff = "パン";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 218;
            foodList.Protein = 5.6m;
            foodList.Fat = 9.1m;
            foodList.Carbohydrate = 28;
            foodList.Cholesterol = 17;
            foodList.Calcium = 19;
            foodList.Iron = 0.4m;
            foodList.Kalium = 60;
            foodList.VitaminsA = 42;
            foodList.VitaminsB1 = 0.04m;
            foodList.VitaminsB2 = 0.03m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0.9m;
            foodList.VegetableFiber = 1.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "食パン（4枚切り）";
            foodList.FoodStuff = "パン";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 238;
            foodList.Protein = 8.4m;
            foodList.Fat = 4.0m;
            foodList.Carbohydrate = 42;
            foodList.Cholesterol = 0;
            foodList.Calcium = 26;
            foodList.Iron = 0.5m;
            foodList.Kalium = 87;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.04m;
            foodList.VitaminsC = 0;
            foodList.Salt = 1.2m;
            foodList.VegetableFiber = 2.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "005";
            foodList.FoodName = "ロールパン（2個）";
            foodList.FoodStuff = "パン";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 190;
            foodList.Protein = 8.1m;
            foodList.Fat = 7.2m;
            foodList.Carbohydrate = 38.9m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 35;
            foodList.Iron = 0.6m;
            foodList.Kalium = 88;
            foodList.VitaminsA = 2;
            foodList.VitaminsB1 = 0.08m;
            foodList.VitaminsB2 = 0.05m;
            foodList.VitaminsC = 0;
            foodList.Salt = 1;
            foodList.VegetableFiber = 1.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "006";
            foodList.FoodName = "調理パン";
            foodList.FoodStuff = "パン";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 283;
            foodList.Protein = 5.8m;
            foodList.Fat = 14.8m;
            foodList.Carbohydrate = 31.5m;
            foodList.Cholesterol = 27;
            foodList.Calcium = 26;
            foodList.Iron = 0.8m;
            foodList.Kalium = 74;
            foodList.VitaminsA = 20;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.07m;
            foodList.VitaminsC = 0;
            foodList.Salt = 1.2m;
            foodList.VegetableFiber = 1.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "007";
            foodList.FoodName = "トースト（4枚切り）";
            foodList.FoodStuff = "パン";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 297;
            foodList.Protein = 8.4m;
            foodList.Fat = 10.4m;
            foodList.Carbohydrate = 42;
            foodList.Cholesterol = 17;
            foodList.Calcium = 27;
            foodList.Iron = 0.5m;
            foodList.Kalium = 90;
            foodList.VitaminsA = 42;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.04m;
            foodList.VitaminsC = 0;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 2.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "008";
            foodList.FoodName = "ピザトースト";
            foodList.FoodStuff = "パン、チーズ";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            // Milk is nonzero on this class "1" entry, and 4 is the largest Milk value in the
            // seed. The five columns are filled per dish regardless of class.
            foodList.Milk = 4;
            foodList.Fruit = 0;
            foodList.Calory = 335;
            foodList.Protein = 17.8m;
            foodList.Fat = 13.7m;
            foodList.Carbohydrate = 34.6m;
            foodList.Cholesterol = 34;
            foodList.Calcium = 390;
            foodList.Iron = 1.1m;
            foodList.Kalium = 308;
            foodList.VitaminsA = 119;
            foodList.VitaminsB1 = 0.2m;
            foodList.VitaminsB2 = 0.24m;
            foodList.VitaminsC = 17;
            foodList.Salt = 2.1m;
            foodList.VegetableFiber = 2.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "009";
            foodList.FoodName = "クロワッサン（2個）";
            foodList.FoodStuff = "パン";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 358;
            foodList.Protein = 7.1m;
            foodList.Fat = 24.1m;
            foodList.Carbohydrate = 39.5m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 19;
            foodList.Iron = 0.5m;
            foodList.Kalium = 81;
            foodList.VitaminsA = 10;
            foodList.VitaminsB1 = 0.07m;
            foodList.VitaminsB2 = 0.03m;
            foodList.VitaminsC = 0;
            foodList.Salt = 1.1m;
            foodList.VegetableFiber = 1.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "010";
            foodList.FoodName = "ハンバーガー";
            foodList.FoodStuff = "パン、合挽き肉";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 503;
            foodList.Protein = 20.7m;
            foodList.Fat = 27.7m;
            foodList.Carbohydrate = 40.5m;
            foodList.Cholesterol = 96;
            foodList.Calcium = 56;
            foodList.Iron = 2.2m;
            foodList.Kalium = 472;
            foodList.VitaminsA = 92;
            foodList.VitaminsB1 = 0.34m;
            foodList.VitaminsB2 = 0.26m;
            foodList.VitaminsC = 7;
            foodList.Salt = 2.5m;
            foodList.VegetableFiber = 2.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "パン類";
            foodList.FoodNameNo = "011";
            foodList.FoodName = "ミックスサンドイッチ";
            foodList.FoodStuff = "パン、キュウリ、レタス、ハム、卵、チーズ";
            foodList.Staple = 1;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 1;
            foodList.Milk = 1;
            foodList.Fruit = 0;
            foodList.Calory = 545;
            foodList.Protein = 20.8m;
            foodList.Fat = 28.7m;
            foodList.Carbohydrate = 49.6m;
            foodList.Cholesterol = 166;
            foodList.Calcium = 186;
            foodList.Iron = 1.6m;
            foodList.Kalium = 279;
            foodList.VitaminsA = 186;
            foodList.VitaminsB1 = 0.22m;
            foodList.VitaminsB2 = 0.29m;
            foodList.VitaminsC = 15;
            foodList.Salt = 3.2m;
            foodList.VegetableFiber = 2.9m;
            FoodList.Add(foodList);

            // Kind "03" of class "1" holds 9 entries, 001 to 009. GetFoodNameList("1", "03")
            // yields those 9 lines, then "010" to "199".
            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "かけうどん";
            foodList.FoodStuff = "うどん";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 404;
            foodList.Protein = 13.4m;
            foodList.Fat = 1.4m;
            foodList.Carbohydrate = 78.4m;
            foodList.Cholesterol = 3;
            foodList.Calcium = 41;
            foodList.Iron = 1.2m;
            foodList.Kalium = 361;
            foodList.VitaminsA = 6;
            foodList.VitaminsB1 = 0.11m;
            foodList.VitaminsB2 = 0.12m;
            foodList.VitaminsC = 1;
            foodList.Salt = 5.6m;
            foodList.VegetableFiber = 2.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "ラーメン";
            foodList.FoodStuff = "中華麺";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 426;
            foodList.Protein = 20.4m;
            foodList.Fat = 4.8m;
            foodList.Carbohydrate = 70.1m;
            foodList.Cholesterol = 105;
            foodList.Calcium = 80;
            foodList.Iron = 3.7m;
            foodList.Kalium = 588;
            foodList.VitaminsA = 108;
            foodList.VitaminsB1 = 0.14m;
            foodList.VitaminsB2 = 0.55m;
            foodList.VitaminsC = 5;
            foodList.Salt = 3.6m;
            foodList.VegetableFiber = 3.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "チャーシューメン";
            foodList.FoodStuff = "中華麺、メンマ、青菜、豚肉";
            foodList.Staple = 2;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 431;
            foodList.Protein = 22.5m;
            foodList.Fat = 4;
            foodList.Carbohydrate = 72.8m;
            foodList.Cholesterol = 15;
            foodList.Calcium = 102;
            foodList.Iron = 1.6m;
            foodList.Kalium = 751;
            foodList.VitaminsA = 102;
            foodList.VitaminsB1 = 0.9m;
            foodList.VitaminsB2 = 0.26m;
            foodList.VitaminsC = 14;
            foodList.Salt = 5.5m;
            foodList.VegetableFiber = 4.2m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "ざるそば";
            foodList.FoodStuff = "そば";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 432;
            foodList.Protein = 16;
            foodList.Fat = 3.1m;
            foodList.Carbohydrate = 85.3m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 35;
            foodList.Iron = 2.7m;
            foodList.Kalium = 191;
            foodList.VitaminsA = 14;
            foodList.VitaminsB1 = 0.17m;
            foodList.VitaminsB2 = 0.09m;
            foodList.VitaminsC = 1;
            foodList.Salt = 3.2m;
            foodList.VegetableFiber = 6.2m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "005";
            foodList.FoodName = "マカロニグラタン";
            foodList.FoodStuff = "マカロニ、牛乳、チーズ";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            // Another class "1" entry with a nonzero Milk value; here the Staple value is 1 while
            // most entries in this kind use 2.
            foodList.Milk = 2;
            foodList.Fruit = 0;
            foodList.Calory = 450;
            foodList.Protein = 17.6m;
            foodList.Fat = 18.3m;
            foodList.Carbohydrate = 50.8m;
            foodList.Cholesterol = 46;
            foodList.Calcium = 217;
            foodList.Iron = 1.3m;
            foodList.Kalium = 404;
            foodList.VitaminsA = 116;
            foodList.VitaminsB1 = 0.28m;
            foodList.VitaminsB2 = 0.32m;
            foodList.VitaminsC = 12;
            foodList.Salt = 2.5m;
            foodList.VegetableFiber = 2.2m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "006";
            foodList.FoodName = "スパゲッティ（ナポリタン）";
            foodList.FoodStuff = "スパゲッティ、タマネギ、にんじん、マッシュルーム、ピーマン";
            foodList.Staple = 2;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 518;
            foodList.Protein = 18.6m;
            foodList.Fat = 9.8m;
            foodList.Carbohydrate = 85.3m;
            foodList.Cholesterol = 11;
            foodList.Calcium = 66;
            foodList.Iron = 2.1m;
            foodList.Kalium = 486;
            foodList.VitaminsA = 319;
            foodList.VitaminsB1 = 0.35m;
            foodList.VitaminsB2 = 0.18m;
            foodList.VitaminsC = 26;
            foodList.Salt = 2.2m;
            foodList.VegetableFiber = 5.2m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "007";
            foodList.FoodName = "焼きそば";
            foodList.FoodStuff = "中華麺、キャベツ、タマネギ、にんじん、ピーマン、豚肉";
            foodList.Staple = 1;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 539;
            foodList.Protein = 18.6m;
            foodList.Fat = 17.2m;
            foodList.Carbohydrate = 74.8m;
            foodList.Cholesterol = 27;
            foodList.Calcium = 84;
            foodList.Iron = 2.2m;
            foodList.Kalium = 617;
            foodList.VitaminsA = 326;
            foodList.VitaminsB1 = 0.46m;
            foodList.VitaminsB2 = 0.16m;
            foodList.VitaminsC = 44;
            foodList.Salt = 1.8m;
            foodList.VegetableFiber = 6.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "008";
            foodList.FoodName = "天ぷらうどん";
            foodList.FoodStuff = "うどん、エビ";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 638;
            foodList.Protein = 21.8m;
            foodList.Fat = 18.6m;
            foodList.Carbohydrate = 88.6m;
            foodList.Cholesterol = 106;
            foodList.Calcium = 56;
            foodList.Iron = 1.4m;
            foodList.Kalium = 472;
            foodList.VitaminsA = 23;
            foodList.VitaminsB1 = 0.14m;
            foodList.VitaminsB2 = 0.17m;
            foodList.VitaminsC = 2;
            foodList.Salt = 4.9m;
            foodList.VegetableFiber = 3;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "めん類";
            foodList.FoodNameNo = "009";
            foodList.FoodName = "天津麺";
            foodList.FoodStuff = "中華麺、卵";
            foodList.Staple = 2;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 680;
            foodList.Protein = 31.7m;
            foodList.Fat = 24.7m;
            foodList.Carbohydrate = 76.5m;
            foodList.Cholesterol = 423;
            foodList.Calcium = 120;
            foodList.Iron = 5.1m;
            foodList.Kalium = 745;
            foodList.VitaminsA = 174;
            foodList.VitaminsB1 = 0.28m;
            foodList.VitaminsB2 = 0.95m;
            foodList.VitaminsC = 9;
            foodList.Salt = 4.6m;
            foodList.VegetableFiber = 5.4m;
            FoodList.Add(foodList);

            // Kind "04" holds the last 2 entries of class "1". Class "1" therefore has four kinds,
            // and GetFoodKindList("1") yields "01." to "04." lines followed by "05" to "99".
            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "04";
            foodList.FoodKind = "その他穀物食品";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "たこ焼き";
            foodList.FoodStuff = "小麦粉、たこ、卵";
            foodList.Staple = 1;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 324;
            foodList.Protein = 11.9m;
            foodList.Fat = 8.7m;
            foodList.Carbohydrate = 46.5m;
            foodList.Cholesterol = 137;
            foodList.Calcium = 43;
            foodList.Iron = 1.9m;
            foodList.Kalium = 215;
            foodList.VitaminsA = 74;
            foodList.VitaminsB1 = 0.11m;
            foodList.VitaminsB2 = 0.17m;
            foodList.VitaminsC = 1;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 1.9m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "1";
            foodList.FoodKindNo = "04";
            foodList.FoodKind = "その他穀物食品";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "お好み焼き";
            foodList.FoodStuff = "小麦粉、キャベツ、山芋、豚肉、イカ、さくらエビ";
            foodList.Staple = 1;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 547;
            foodList.Protein = 25.1m;
            foodList.Fat = 25.4m;
            foodList.Carbohydrate = 50.1m;
            foodList.Cholesterol = 340;
            foodList.Calcium = 116;
            foodList.Iron = 2.4m;
            foodList.Kalium = 581;
            foodList.VitaminsA = 105;
            foodList.VitaminsB1 = 0.34m;
            foodList.VitaminsB2 = 0.34m;
            foodList.VitaminsC = 20;
            foodList.Salt = 2.3m;
            foodList.VegetableFiber = 2.8m;
            FoodList.Add(foodList);

            // Class "2" starts here. Kind "01" holds 24 entries, 001 to 024, the largest kind in
            // the seed, so GetFoodNameList("2", "01") pads from "025". Its entries set only
            // SideDish1 among the five columns, with value 1 or 2.
            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "冷やしトマト";
            foodList.FoodStuff = "トマト";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 19;
            foodList.Protein = 0.7m;
            foodList.Fat = 0.1m;
            foodList.Carbohydrate = 4.7m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 7;
            foodList.Iron = 0.2m;
            foodList.Kalium = 210;
            foodList.VitaminsA = 90;
            foodList.VitaminsB1 = 0.05m;
            foodList.VitaminsB2 = 0.02m;
            foodList.VitaminsC = 15;
            foodList.Salt = 0.3m;
            foodList.VegetableFiber = 1;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "ほうれん草のお浸し";
            foodList.FoodStuff = "ほうれん草";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 22;
            foodList.Protein = 2.8m;
            foodList.Fat = 0.4m;
            foodList.Carbohydrate = 2.9m;
            foodList.Cholesterol = 2;
            foodList.Calcium = 41;
            foodList.Iron = 1.8m;
            foodList.Kalium = 576;
            foodList.VitaminsA = 560;
            foodList.VitaminsB1 = 0.09m;
            foodList.VitaminsB2 = 0.17m;
            foodList.VitaminsC = 28;
            foodList.Salt = 0.6m;
            foodList.VegetableFiber = 2.2m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "にんじんのバター煮";
            foodList.FoodStuff = "にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 72;
            foodList.Protein = 0.5m;
            foodList.Fat = 3.3m;
            foodList.Carbohydrate = 10.7m;
            foodList.Cholesterol = 8;
            foodList.Calcium = 21;
            foodList.Iron = 0.2m;
            foodList.Kalium = 212;
            foodList.VitaminsA = 1001;
            foodList.VitaminsB1 = 0.03m;
            foodList.VitaminsB2 = 0.03m;
            foodList.VitaminsC = 3;
            foodList.Salt = 0.5m;
            foodList.VegetableFiber = 1.9m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "春菊のごまあえ";
            foodList.FoodStuff = "春菊";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 80;
            foodList.Protein = 3.9m;
            foodList.Fat = 4.4m;
            foodList.Carbohydrate = 8.2m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 194;
            foodList.Iron = 2.2m;
            foodList.Kalium = 423;
            foodList.VitaminsA = 600;
            foodList.VitaminsB1 = 0.16m;
            foodList.VitaminsB2 = 0.16m;
            foodList.VitaminsC = 15;
            foodList.Salt = 1;
            foodList.VegetableFiber = 3.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "005";
            foodList.FoodName = "茹でブロッコリー";
            foodList.FoodStuff = "ブロッコリー";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 93;
            foodList.Protein = 3.7m;
            foodList.Fat = 7.6m;
            foodList.Carbohydrate = 4.3m;
            foodList.Cholesterol = 15;
            foodList.Calcium = 33;
            foodList.Iron = 0.9m;
            foodList.Kalium = 291;
            foodList.VitaminsA = 110;
            foodList.VitaminsB1 = 0.12m;
            foodList.VitaminsB2 = 0.17m;
            foodList.VitaminsC = 96;
            foodList.Salt = 0.3m;
            foodList.VegetableFiber = 3.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "006";
            foodList.FoodName = "小松菜の炒め煮";
            foodList.FoodStuff = "小松菜、切り干し大根";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 100;
            foodList.Protein = 1.6m;
            foodList.Fat = 6.2m;
            foodList.Carbohydrate = 10.1m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 147;
            foodList.Iron = 2.5m;
            foodList.Kalium = 585;
            foodList.VitaminsA = 312;
            foodList.VitaminsB1 = 0.08m;
            foodList.VitaminsB2 = 0.1m;
            foodList.VitaminsC = 24;
            foodList.Salt = 1.2m;
            foodList.VegetableFiber = 2.8m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "007";
            foodList.FoodName = "かぼちゃの煮物";
            foodList.FoodStuff = "かぼちゃ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 124;
            foodList.Protein = 2.2m;
            foodList.Fat = 0.3m;
            foodList.Carbohydrate = 28.5m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 19;
            foodList.Iron = 0.5m;
            foodList.Kalium = 598;
            foodList.VitaminsA = 660;
            foodList.VitaminsB1 = 0.07m;
            foodList.VitaminsB2 = 0.09m;
            foodList.VitaminsC = 43;
            foodList.Salt = 1;
            foodList.VegetableFiber = 3.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "008";
            foodList.FoodName = "ほうれん草の中国風炒め物";
            foodList.FoodStuff = "ほうれん草、もやし、たけのこ";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 212;
            foodList.Protein = 4.9m;
            foodList.Fat = 17.1m;
            foodList.Carbohydrate = 8.9m;
            foodList.Cholesterol = 63;
            foodList.Calcium = 53;
            foodList.Iron = 2;
            foodList.Kalium = 600;
            foodList.VitaminsA = 513;
            foodList.VitaminsB1 = 0.11m;
            foodList.VitaminsB2 = 0.25m;
            foodList.VitaminsC = 29;
            foodList.Salt = 1.4m;
            foodList.VegetableFiber = 3;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "009";
            foodList.FoodName = "根菜の汁";
            foodList.FoodStuff = "大根、ごぼう、しいたけ、にんじん、ねぎ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 24;
            foodList.Protein = 1.3m;
            foodList.Fat = 0.1m;
            foodList.Carbohydrate = 5.5m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 23;
            foodList.Iron = 0.2m;
            foodList.Kalium = 286;
            foodList.VitaminsA = 140;
            foodList.VitaminsB1 = 0.04m;
            foodList.VitaminsB2 = 0.05m;
            foodList.VitaminsC = 7;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 1.8m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "010";
            foodList.FoodName = "きゅうりのもろみ添え";
            foodList.FoodStuff = "キュウリ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 29;
            foodList.Protein = 2.2m;
            foodList.Fat = 0.9m;
            foodList.Carbohydrate = 3.6m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 33;
            foodList.Iron = 0.8m;
            foodList.Kalium = 234;
            foodList.VitaminsA = 44;
            foodList.VitaminsB1 = 0.03m;
            foodList.VitaminsB2 = 0.03m;
            foodList.VitaminsC = 11;
            foodList.Salt = 0.9m;
            foodList.VegetableFiber = 1.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "011";
            foodList.FoodName = "きゅうりとわかめの酢の物";
            foodList.FoodStuff = "キュウリ、わかめ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 31;
            foodList.Protein = 3.3m;
            foodList.Fat = 0.3m;
            foodList.Carbohydrate = 5.1m;
            foodList.Cholesterol = 24;
            foodList.Calcium = 67;
            foodList.Iron = 0.3m;
            foodList.Kalium = 186;
            foodList.VitaminsA = 92;
            foodList.VitaminsB1 = 0.04m;
            foodList.VitaminsB2 = 0.04m;
            foodList.VitaminsC = 8;
            foodList.Salt = 1.0m;
            foodList.VegetableFiber = 2;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "012";
            foodList.FoodName = "キャベツのサラダ";
            foodList.FoodStuff = "キャベツ、キュウリ、にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 53;
            foodList.Protein = 0.7m;
            foodList.Fat = 4.3m;
            foodList.Carbohydrate = 3.4m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 21;
            foodList.Iron = 0.2m;
            foodList.Kalium = 114;
            foodList.VitaminsA = 79;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.02m;
            foodList.VitaminsC = 18;
            foodList.Salt = 0.3m;
            foodList.VegetableFiber = 1.0m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "013";
            foodList.FoodName = "レタスときゅうりのサラダ";
            foodList.FoodStuff = "レタス、トマト、キュウリ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 53;
            foodList.Protein = 0.7m;
            foodList.Fat = 4.3m;
            foodList.Carbohydrate = 3.6m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 15;
            foodList.Iron = 0.2m;
            foodList.Kalium = 174;
            foodList.VitaminsA = 53;
            foodList.VitaminsB1 = 0.04m;
            foodList.VitaminsB2 = 0.02m;
            foodList.VitaminsC = 10;
            foodList.Salt = 0.3m;
            foodList.VegetableFiber = 0.9m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "014";
            foodList.FoodName = "野菜スープ";
            foodList.FoodStuff = "キャベツ、タマネギ、にんじん、さやえんどう、セロリ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 62;
            foodList.Protein = 2.8m;
            foodList.Fat = 3.6m;
            foodList.Carbohydrate = 5.2m;
            foodList.Cholesterol = 9;
            foodList.Calcium = 32;
            foodList.Iron = 0.4m;
            foodList.Kalium = 314;
            foodList.VitaminsA = 170;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.1m;
            foodList.VitaminsC = 18;
            foodList.Salt = 1.1m;
            foodList.VegetableFiber = 1.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "015";
            foodList.FoodName = "枝豆";
            foodList.FoodStuff = "枝豆";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 67;
            foodList.Protein = 5.8m;
            foodList.Fat = 3.1m;
            foodList.Carbohydrate = 4.5m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 38;
            foodList.Iron = 1.3m;
            foodList.Kalium = 245;
            foodList.VitaminsA = 24;
            foodList.VitaminsB1 = 0.12m;
            foodList.VitaminsB2 = 0.07m;
            foodList.VitaminsC = 8;
            foodList.Salt = 0.3m;
            foodList.VegetableFiber = 2.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "016";
            foodList.FoodName = "なます";
            foodList.FoodStuff = "大根、にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 94;
            foodList.Protein = 4.2m;
            foodList.Fat = 5.5m;
            foodList.Carbohydrate = 6.1m;
            foodList.Cholesterol = 13;
            foodList.Calcium = 22;
            foodList.Iron = 0.4m;
            foodList.Kalium = 242;
            foodList.VitaminsA = 283;
            foodList.VitaminsB1 = 0.05m;
            foodList.VitaminsB2 = 0.07m;
            foodList.VitaminsC = 7;
            foodList.Salt = 1.5m;
            foodList.VegetableFiber = 1.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "017";
            foodList.FoodName = "きんぴらごぼう";
            foodList.FoodStuff = "ごぼう、にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 101;
            foodList.Protein = 1.7m;
            foodList.Fat = 4.6m;
            foodList.Carbohydrate = 13.1m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 44;
            foodList.Iron = 0.6m;
            foodList.Kalium = 247;
            foodList.VitaminsA = 149;
            foodList.VitaminsB1 = 0.05m;
            foodList.VitaminsB2 = 0.04m;
            foodList.VitaminsC = 2;
            foodList.Salt = 0.6m;
            foodList.VegetableFiber = 3.9m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "018";
            foodList.FoodName = "切り干し大根の煮物";
            foodList.FoodStuff = "切り干し大根、しいたけ、にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 115;
            foodList.Protein = 4.2m;
            foodList.Fat = 2;
            foodList.Carbohydrate = 20.2m;
            foodList.Cholesterol = 2;
            foodList.Calcium = 104;
            foodList.Iron = 2.1m;
            foodList.Kalium = 634;
            foodList.VitaminsA = 140;
            foodList.VitaminsB1 = 0.08m;
            foodList.VitaminsB2 = 0.11m;
            foodList.VitaminsC = 3;
            foodList.Salt = 1.4m;
            foodList.VegetableFiber = 4.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "019";
            foodList.FoodName = "コーンスープ";
            foodList.FoodStuff = "スイートコーン、タマネギ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 133;
            foodList.Protein = 4.5m;
            foodList.Fat = 4.8m;
            foodList.Carbohydrate = 18.1m;
            foodList.Cholesterol = 13;
            foodList.Calcium = 72;
            foodList.Iron = 0.5m;
            foodList.Kalium = 323;
            foodList.VitaminsA = 53;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.17m;
            foodList.VitaminsC = 5;
            foodList.Salt = 1.6m;
            foodList.VegetableFiber = 1.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "020";
            foodList.FoodName = "野菜の煮しめ";
            foodList.FoodStuff = "里芋、しいたけ、たけのこ、にんじん、れんこん、こんにゃく、ごぼう等";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 134;
            foodList.Protein = 7.8m;
            foodList.Fat = 2.8m;
            foodList.Carbohydrate = 20.5m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 92;
            foodList.Iron = 1.4m;
            foodList.Kalium = 766;
            foodList.VitaminsA = 215;
            foodList.VitaminsB1 = 0.12m;
            foodList.VitaminsB2 = 0.11m;
            foodList.VitaminsC = 16;
            foodList.Salt = 2.3m;
            foodList.VegetableFiber = 4.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "021";
            foodList.FoodName = "もやしにら炒め";
            foodList.FoodStuff = "もやし、にら、にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 193;
            foodList.Protein = 4.4m;
            foodList.Fat = 17;
            foodList.Carbohydrate = 3.3m;
            foodList.Cholesterol = 14;
            foodList.Calcium = 14;
            foodList.Iron = 0.4m;
            foodList.Kalium = 170;
            foodList.VitaminsA = 131;
            foodList.VitaminsB1 = 0.15m;
            foodList.VitaminsB2 = 0.08m;
            foodList.VitaminsC = 9;
            foodList.Salt = 1;
            foodList.VegetableFiber = 1.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "022";
            foodList.FoodName = "なすのしぎやき";
            foodList.FoodStuff = "なす、ピーマン";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 207;
            foodList.Protein = 3.2m;
            foodList.Fat = 13.9m;
            foodList.Carbohydrate = 17.1m;
            foodList.Cholesterol = 1;
            foodList.Calcium = 39;
            foodList.Iron = 1;
            foodList.Kalium = 337;
            foodList.VitaminsA = 37;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.07m;
            foodList.VitaminsC = 27;
            foodList.Salt = 1.8m;
            foodList.VegetableFiber = 3.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "023";
            foodList.FoodName = "キャベツの炒め物";
            foodList.FoodStuff = "キャベツ、玉ねぎ、しいたけ、にんじん、ピーマン";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 213;
            foodList.Protein = 5.2m;
            foodList.Fat = 17.3m;
            foodList.Carbohydrate = 10.3m;
            foodList.Cholesterol = 14;
            foodList.Calcium = 55;
            foodList.Iron = 0.6m;
            foodList.Kalium = 403;
            foodList.VitaminsA = 227;
            foodList.VitaminsB1 = 0.18m;
            foodList.VitaminsB2 = 0.11m;
            foodList.VitaminsC = 54;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 3.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "野菜";
            foodList.FoodNameNo = "024";
            foodList.FoodName = "野菜の天ぷら";
            foodList.FoodStuff = "かぼちゃ、さつま芋、大根、ししとうがらし、なす、れんこん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 234;
            foodList.Protein = 4.1m;
            foodList.Fat = 11.4m;
            foodList.Carbohydrate = 26.9m;
            foodList.Cholesterol = 42;
            foodList.Calcium = 30;
            foodList.Iron = 0.8m;
            foodList.Kalium = 373;
            foodList.VitaminsA = 158;
            foodList.VitaminsB1 = 0.09m;
            foodList.VitaminsB2 = 0.1m;
            foodList.VitaminsC = 26;
            foodList.Salt = 0.9m;
            foodList.VegetableFiber = 2.5m;
            FoodList.Add(foodList);

            // Kind "02" of class "2" holds 7 entries, 001 to 007. Each entry carries this kind's
            // name text identically.
            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "いも類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "じゃが芋のみそ汁";
            foodList.FoodStuff = "じゃが芋、タマネギ、わかめ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 74;
            foodList.Protein = 3.5m;
            foodList.Fat = 0.9m;
            foodList.Carbohydrate = 13.7m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 37;
            foodList.Iron = 0.8m;
            foodList.Kalium = 353;
            foodList.VitaminsA = 20;
            foodList.VitaminsB1 = 0.07m;
            foodList.VitaminsB2 = 0.05m;
            foodList.VitaminsC = 19;
            foodList.Salt = 1.8m;
            foodList.VegetableFiber = 2;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "いも類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "里芋の煮物";
            foodList.FoodStuff = "里芋、しいたけ、にんじん、さやいんげん";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 118;
            foodList.Protein = 3.3m;
            foodList.Fat = 0.3m;
            foodList.Carbohydrate = 24.5m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 21;
            foodList.Iron = 0.7m;
            foodList.Kalium = 778;
            foodList.VitaminsA = 147;
            foodList.VitaminsB1 = 0.1m;
            foodList.VitaminsB2 = 0.08m;
            foodList.VitaminsC = 8;
            foodList.Salt = 1.4m;
            foodList.VegetableFiber = 3;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "いも類";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "ポテトフライ";
            foodList.FoodStuff = "じゃが芋";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 122;
            foodList.Protein = 1.6m;
            foodList.Fat = 5.1m;
            foodList.Carbohydrate = 17.6m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 3;
            foodList.Iron = 0.4m;
            foodList.Kalium = 410;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.09m;
            foodList.VitaminsB2 = 0.03m;
            foodList.VitaminsC = 35;
            foodList.Salt = 0.6m;
            foodList.VegetableFiber = 1.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "いも類";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "ふかし芋";
            foodList.FoodStuff = "さつま芋";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 131;
            foodList.Protein = 1.2m;
            foodList.Fat = 0.2m;
            foodList.Carbohydrate = 31.2m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 47;
            foodList.Iron = 0.6m;
            foodList.Kalium = 490;
            foodList.VitaminsA = 5;
            foodList.VitaminsB1 = 0.1m;
            foodList.VitaminsB2 = 0.03m;
            foodList.VitaminsC = 20;
            foodList.Salt = 0;
            foodList.VegetableFiber = 3.8m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "いも類";
            foodList.FoodNameNo = "005";
            foodList.FoodName = "ポテトサラダ";
            foodList.FoodStuff = "じゃが芋、キュウリ、にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 169;
            foodList.Protein = 4.6m;
            foodList.Fat = 11.8m;
            foodList.Carbohydrate = 11.3m;
            foodList.Cholesterol = 31;
            foodList.Calcium = 14;
            foodList.Iron = 0.7m;
            foodList.Kalium = 306;
            foodList.VitaminsA = 159;
            foodList.VitaminsB1 = 0.17m;
            foodList.VitaminsB2 = 0.08m;
            foodList.VitaminsC = 29;
            foodList.Salt = 1;
            foodList.VegetableFiber = 1.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "いも類";
            foodList.FoodNameNo = "006";
            foodList.FoodName = "じゃが芋の煮物";
            foodList.FoodStuff = "じゃが芋、タマネギ、にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 172;
            foodList.Protein = 6.5m;
            foodList.Fat = 4;
            foodList.Carbohydrate = 26.1m;
            foodList.Cholesterol = 13;
            foodList.Calcium = 14;
            foodList.Iron = 0.7m;
            foodList.Kalium = 575;
            foodList.VitaminsA = 213;
            foodList.VitaminsB1 = 0.26m;
            foodList.VitaminsB2 = 0.1m;
            foodList.VitaminsC = 38;
            foodList.Salt = 1.7m;
            foodList.VegetableFiber = 2.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "いも類";
            foodList.FoodNameNo = "007";
            foodList.FoodName = "コロッケ";
            foodList.FoodStuff = "じゃが芋、タマネギ";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 312;
            foodList.Protein = 7.9m;
            foodList.Fat = 18.4m;
            foodList.Carbohydrate = 28.2m;
            foodList.Cholesterol = 45;
            foodList.Calcium = 24;
            foodList.Iron = 1;
            foodList.Kalium = 568;
            foodList.VitaminsA = 15;
            foodList.VitaminsB1 = 0.25m;
            foodList.VitaminsB2 = 0.12m;
            foodList.VitaminsC = 47;
            foodList.Salt = 1.2m;
            foodList.VegetableFiber = 2.3m;
            FoodList.Add(foodList);

            // Kind "03" of class "2" holds a single entry. GetFoodNameList("2", "03") gives one
            // "001. …" line followed by "002" to "199".
            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "大豆以外の豆類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "うずら豆の含め煮";
            foodList.FoodStuff = "えんどう豆";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 109;
            foodList.Protein = 4.3m;
            foodList.Fat = 0.5m;
            foodList.Carbohydrate = 22;
            foodList.Cholesterol = 0;
            foodList.Calcium = 13;
            foodList.Iron = 1;
            foodList.Kalium = 174;
            foodList.VitaminsA = 1;
            foodList.VitaminsB1 = 0.14m;
            foodList.VitaminsB2 = 0.03m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0.1m;
            foodList.VegetableFiber = 3.5m;
            FoodList.Add(foodList);

            // Kind "04" of class "2" also holds a single entry, so its picker list pads from "002"
            // as well.
            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "04";
            foodList.FoodKind = "きのこ類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "きのこのバター炒め";
            foodList.FoodStuff = "えのきたけ、しいたけ、しめじ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 73;
            foodList.Protein = 2;
            foodList.Fat = 6.7m;
            foodList.Carbohydrate = 4.2m;
            foodList.Cholesterol = 17;
            foodList.Calcium = 2;
            foodList.Iron = 0.6m;
            foodList.Kalium = 232;
            foodList.VitaminsA = 42;
            foodList.VitaminsB1 = 0.11m;
            foodList.VitaminsB2 = 0.22m;
            foodList.VitaminsC = 3;
            foodList.Salt = 0.3m;
            foodList.VegetableFiber = 2.7m;
            FoodList.Add(foodList);

            // Kind "05" holds the last 2 entries of class "2". Class "2" thus has five kinds, and
            // GetFoodKindList("2") pads from "06" to "99".
            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "05";
            foodList.FoodKind = "海藻類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "海藻とツナのサラダ";
            foodList.FoodStuff = "とさかのり、キュウリ、わかめ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 67;
            foodList.Protein = 4.7m;
            foodList.Fat = 4.5m;
            foodList.Carbohydrate = 3.7m;
            foodList.Cholesterol = 9;
            foodList.Calcium = 67;
            foodList.Iron = 0.6m;
            foodList.Kalium = 161;
            foodList.VitaminsA = 60;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.04m;
            foodList.VitaminsC = 3;
            foodList.Salt = 1;
            foodList.VegetableFiber = 2.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "2";
            foodList.FoodKindNo = "05";
            foodList.FoodKind = "海藻類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "ひじきの煮物";
            foodList.FoodStuff = "ひじき、にんじん";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 95;
            foodList.Protein = 3;
            foodList.Fat = 4.5m;
            foodList.Carbohydrate = 12.5m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 168;
            foodList.Iron = 5.9m;
            foodList.Kalium = 522;
            foodList.VitaminsA = 335;
            foodList.VitaminsB1 = 0.05m;
            foodList.VitaminsB2 = 0.13m;
            foodList.VitaminsC = 1;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 4.9m;
            FoodList.Add(foodList);

            // Class "3" starts here. Kind "01" holds 13 entries, 001 to 013, most of them with a
            // nonzero SideDish2.
            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "ウィンナーのソテー";
            foodList.FoodStuff = "ウィンナー";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 183;
            foodList.Protein = 6.2m;
            foodList.Fat = 15.9m;
            foodList.Carbohydrate = 3.8m;
            foodList.Cholesterol = 26;
            foodList.Calcium = 6;
            foodList.Iron = 0.5m;
            foodList.Kalium = 138;
            foodList.VitaminsA = 17;
            foodList.VitaminsB1 = 0.13m;
            foodList.VitaminsB2 = 0.07m;
            foodList.VitaminsC = 16;
            foodList.Salt = 1.1m;
            foodList.VegetableFiber = 0.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "焼きとり";
            foodList.FoodStuff = "鶏肉";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 205;
            foodList.Protein = 13.1m;
            foodList.Fat = 10.5m;
            foodList.Carbohydrate = 9.2m;
            foodList.Cholesterol = 74;
            foodList.Calcium = 16;
            foodList.Iron = 0.5m;
            foodList.Kalium = 293;
            foodList.VitaminsA = 30;
            foodList.VitaminsB1 = 0.07m;
            foodList.VitaminsB2 = 0.16m;
            foodList.VitaminsC = 6;
            foodList.Salt = 1.4m;
            foodList.VegetableFiber = 0.7m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "ロールキャベツ";
            foodList.FoodStuff = "豚肉、ベーコン、キャベツ、タマネギ";
            foodList.Staple = 0;
            foodList.SideDish1 = 3;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 239;
            foodList.Protein = 15.8m;
            foodList.Fat = 9.9m;
            foodList.Carbohydrate = 22.8m;
            foodList.Cholesterol = 75;
            foodList.Calcium = 99;
            foodList.Iron = 1.6m;
            foodList.Kalium = 843;
            foodList.VitaminsA = 53;
            foodList.VitaminsB1 = 0.42m;
            foodList.VitaminsB2 = 0.3m;
            foodList.VitaminsC = 70;
            foodList.Salt = 2.2m;
            foodList.VegetableFiber = 4.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "鶏肉のから揚げ";
            foodList.FoodStuff = "鶏肉";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 298;
            foodList.Protein = 17.5m;
            foodList.Fat = 20.2m;
            foodList.Carbohydrate = 7.5m;
            foodList.Cholesterol = 98;
            foodList.Calcium = 16;
            foodList.Iron = 0.8m;
            foodList.Kalium = 342;
            foodList.VitaminsA = 63;
            foodList.VitaminsB1 = 0.09m;
            foodList.VitaminsB2 = 0.2m;
            foodList.VitaminsC = 6;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 0.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "005";
            foodList.FoodName = "ギョーザ";
            foodList.FoodStuff = "豚肉、キャベツ";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 345;
            foodList.Protein = 14.7m;
            foodList.Fat = 15.9m;
            foodList.Carbohydrate = 33.1m;
            foodList.Cholesterol = 38;
            foodList.Calcium = 64;
            foodList.Iron = 1.4m;
            foodList.Kalium = 435;
            foodList.VitaminsA = 26;
            foodList.VitaminsB1 = 0.39m;
            foodList.VitaminsB2 = 0.17m;
            foodList.VitaminsC = 44;
            foodList.Salt = 1.7m;
            foodList.VegetableFiber = 2.9m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "006";
            foodList.FoodName = "豚肉のしょうが焼き";
            foodList.FoodStuff = "豚肉";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 345;
            foodList.Protein = 18.3m;
            foodList.Fat = 25.3m;
            foodList.Carbohydrate = 6.4m;
            foodList.Cholesterol = 69;
            foodList.Calcium = 21;
            foodList.Iron = 0.9m;
            foodList.Kalium = 415;
            foodList.VitaminsA = 8;
            foodList.VitaminsB1 = 0.65m;
            foodList.VitaminsB2 = 0.26m;
            foodList.VitaminsC = 14;
            foodList.Salt = 1.4m;
            foodList.VegetableFiber = 0.7m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "007";
            foodList.FoodName = "肉じゃが";
            foodList.FoodStuff = "牛肉、じゃが芋、しらたき、タマネギ";
            foodList.Staple = 0;
            foodList.SideDish1 = 3;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 352;
            foodList.Protein = 12.2m;
            foodList.Fat = 18.3m;
            foodList.Carbohydrate = 34.3m;
            foodList.Cholesterol = 37;
            foodList.Calcium = 50;
            foodList.Iron = 1.4m;
            foodList.Kalium = 684;
            foodList.VitaminsA = 5;
            foodList.VitaminsB1 = 0.16m;
            foodList.VitaminsB2 = 0.17m;
            foodList.VitaminsC = 42;
            foodList.Salt = 2.2m;
            foodList.VegetableFiber = 3.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "008";
            foodList.FoodName = "トンカツ";
            foodList.FoodStuff = "豚肉";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 352;
            foodList.Protein = 20.8m;
            foodList.Fat = 21.7m;
            foodList.Carbohydrate = 15.8m;
            foodList.Cholesterol = 112;
            foodList.Calcium = 46;
            foodList.Iron = 1.1m;
            foodList.Kalium = 435;
            foodList.VitaminsA = 45;
            foodList.VitaminsB1 = 0.65m;
            foodList.VitaminsB2 = 0.22m;
            foodList.VitaminsC = 18;
            foodList.Salt = 1.8m;
            foodList.VegetableFiber = 1.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "009";
            foodList.FoodName = "クリームシチュー";
            foodList.FoodStuff = "鶏肉、じゃが芋、タマネギ、にんじん、ブロッコリー、マッシュルーム、牛乳";
            foodList.Staple = 0;
            foodList.SideDish1 = 3;
            foodList.SideDish2 = 2;
            foodList.Milk = 1;
            foodList.Fruit = 0;
            foodList.Calory = 382;
            foodList.Protein = 19.8m;
            foodList.Fat = 19.8m;
            foodList.Carbohydrate = 30.8m;
            foodList.Cholesterol = 99;
            foodList.Calcium = 157;
            foodList.Iron = 1.2m;
            foodList.Kalium = 872;
            foodList.VitaminsA = 694;
            foodList.VitaminsB1 = 0.23m;
            foodList.VitaminsB2 = 0.44m;
            foodList.VitaminsC = 56;
            foodList.Salt = 1.5m;
            foodList.VegetableFiber = 4.6m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "010";
            foodList.FoodName = "ビーフステーキ";
            foodList.FoodStuff = "牛肉";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            // SideDish2 5 is the largest SideDish2 value in the seed. No range check is applied to
            // these columns anywhere in this class.
            foodList.SideDish2 = 5;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 399;
            foodList.Protein = 29.4m;
            foodList.Fat = 28.4m;
            foodList.Carbohydrate = 2.8m;
            foodList.Cholesterol = 106;
            foodList.Calcium = 23;
            foodList.Iron = 4.0m;
            foodList.Kalium = 625;
            foodList.VitaminsA = 73;
            foodList.VitaminsB1 = 0.16m;
            foodList.VitaminsB2 = 0.4m;
            foodList.VitaminsC = 8;
            foodList.Salt = 1.4m;
            foodList.VegetableFiber = 0.9m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "011";
            foodList.FoodName = "ハンバーグ";
            foodList.FoodStuff = "牛肉、豚肉、タマネギ、レタス";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 405;
            foodList.Protein = 23.1m;
            foodList.Fat = 25.7m;
            foodList.Carbohydrate = 17.3m;
            foodList.Cholesterol = 143;
            foodList.Calcium = 35;
            foodList.Iron = 2.6m;
            foodList.Kalium = 503;
            foodList.VitaminsA = 69;
            foodList.VitaminsB1 = 0.35m;
            foodList.VitaminsB2 = 0.29m;
            foodList.VitaminsC = 6;
            foodList.Salt = 2.4m;
            foodList.VegetableFiber = 1.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "012";
            foodList.FoodName = "酢豚";
            foodList.FoodStuff = "豚肉、タマネギ、にんじん、たけのこ、ピーマン";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 644;
            foodList.Protein = 21.5m;
            foodList.Fat = 43.2m;
            foodList.Carbohydrate = 38.7m;
            foodList.Cholesterol = 104;
            foodList.Calcium = 38;
            foodList.Iron = 1.4m;
            foodList.Kalium = 744;
            foodList.VitaminsA = 384;
            foodList.VitaminsB1 = 0.77m;
            foodList.VitaminsB2 = 0.37m;
            foodList.VitaminsC = 17;
            foodList.Salt = 2.7m;
            foodList.VegetableFiber = 3;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "肉類";
            foodList.FoodNameNo = "013";
            foodList.FoodName = "すき焼き";
            foodList.FoodStuff = "牛肉、卵、豆腐、しらたき、春菊、しいたけ、ねぎ";
            foodList.Staple = 0;
            foodList.SideDish1 = 2;
            foodList.SideDish2 = 4;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 668;
            foodList.Protein = 28.2m;
            foodList.Fat = 44.3m;
            foodList.Carbohydrate = 30.9m;
            foodList.Cholesterol = 298;
            foodList.Calcium = 197;
            foodList.Iron = 3.8m;
            foodList.Kalium = 652;
            foodList.VitaminsA = 303;
            foodList.VitaminsB1 = 0.2m;
            foodList.VitaminsB2 = 0.54m;
            foodList.VitaminsC = 11;
            foodList.Salt = 3.8m;
            foodList.VegetableFiber = 4.7m;
            FoodList.Add(foodList);

            // Kind "02" of class "3" holds 12 entries, 001 to 012.
            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "さしみ";
            foodList.FoodStuff = "まぐろ、イカ";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 76;
            foodList.Protein = 14.2m;
            foodList.Fat = 0.8m;
            foodList.Carbohydrate = 2.4m;
            foodList.Cholesterol = 62;
            foodList.Calcium = 17;
            foodList.Iron = 0.7m;
            foodList.Kalium = 296;
            foodList.VitaminsA = 52;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.05m;
            foodList.VitaminsC = 5;
            foodList.Salt = 1.1m;
            foodList.VegetableFiber = 0.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "干物";
            foodList.FoodStuff = "かます";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 79;
            foodList.Protein = 9.6m;
            foodList.Fat = 3.6m;
            foodList.Carbohydrate = 1.3m;
            foodList.Cholesterol = 29;
            foodList.Calcium = 27;
            foodList.Iron = 0.2m;
            foodList.Kalium = 229;
            foodList.VitaminsA = 6;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.07m;
            foodList.VitaminsC = 3;
            foodList.Salt = 1.1m;
            foodList.VegetableFiber = 0.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "たたき";
            foodList.FoodStuff = "かつお";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 96;
            foodList.Protein = 19;
            foodList.Fat = 0.4m;
            foodList.Carbohydrate = 3.2m;
            foodList.Cholesterol = 42;
            foodList.Calcium = 20;
            foodList.Iron = 1.5m;
            foodList.Kalium = 426;
            foodList.VitaminsA = 25;
            foodList.VitaminsB1 = 0.11m;
            foodList.VitaminsB2 = 0.14m;
            foodList.VitaminsC = 5;
            foodList.Salt = 0.8m;
            foodList.VegetableFiber = 0.8m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "さけの塩焼き";
            foodList.FoodStuff = "さけ";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 119;
            foodList.Protein = 13.4m;
            foodList.Fat = 6.7m;
            foodList.Carbohydrate = 0.1m;
            foodList.Cholesterol = 38;
            foodList.Calcium = 10;
            foodList.Iron = 0.2m;
            foodList.Kalium = 192;
            foodList.VitaminsA = 14;
            foodList.VitaminsB1 = 0.08m;
            foodList.VitaminsB2 = 0.09m;
            foodList.VitaminsC = 1;
            foodList.Salt = 1.1m;
            // VegetableFiber is set to an explicit 0 rather than left unset. Every field is
            // assigned on every entry, so no entry relies on FoodList's defaults.
            foodList.VegetableFiber = 0;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "005";
            foodList.FoodName = "魚のムニエル";
            foodList.FoodStuff = "さけ";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 3;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 192;
            foodList.Protein = 17.3m;
            foodList.Fat = 11;
            foodList.Carbohydrate = 5.2m;
            foodList.Cholesterol = 62;
            foodList.Calcium = 27;
            foodList.Iron = 0.8m;
            foodList.Kalium = 376;
            foodList.VitaminsA = 109;
            foodList.VitaminsB1 = 0.16m;
            foodList.VitaminsB2 = 0.21m;
            foodList.VitaminsC = 40;
            foodList.Salt = 1;
            foodList.VegetableFiber = 1.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "006";
            foodList.FoodName = "煮魚";
            foodList.FoodStuff = "さば";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 205;
            foodList.Protein = 14.5m;
            foodList.Fat = 8.1m;
            foodList.Carbohydrate = 10.9m;
            foodList.Cholesterol = 38;
            foodList.Calcium = 29;
            foodList.Iron = 1.4m;
            foodList.Kalium = 266;
            foodList.VitaminsA = 14;
            foodList.VitaminsB1 = 0.1m;
            foodList.VitaminsB2 = 0.18m;
            foodList.VitaminsC = 0;
            foodList.Salt = 2.5m;
            foodList.VegetableFiber = 0.8m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "007";
            foodList.FoodName = "さんまの塩焼き";
            foodList.FoodStuff = "さんま";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 211;
            foodList.Protein = 12.4m;
            foodList.Fat = 16;
            foodList.Carbohydrate = 2.1m;
            foodList.Cholesterol = 43;
            foodList.Calcium = 31;
            foodList.Iron = 1;
            foodList.Kalium = 236;
            foodList.VitaminsA = 8;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.18m;
            foodList.VitaminsC = 6;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 0.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "008";
            foodList.FoodName = "魚の照り焼き";
            foodList.FoodStuff = "ぶり";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 218;
            foodList.Protein = 15.7m;
            foodList.Fat = 12.3m;
            foodList.Carbohydrate = 5.9m;
            foodList.Cholesterol = 50;
            foodList.Calcium = 9;
            foodList.Iron = 1.1m;
            foodList.Kalium = 327;
            foodList.VitaminsA = 63;
            foodList.VitaminsB1 = 0.17m;
            foodList.VitaminsB2 = 0.27m;
            foodList.VitaminsC = 3;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 0.2m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "009";
            foodList.FoodName = "南蛮漬け";
            foodList.FoodStuff = "あじ";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 229;
            foodList.Protein = 15.6m;
            foodList.Fat = 12.6m;
            foodList.Carbohydrate = 11.7m;
            foodList.Cholesterol = 54;
            foodList.Calcium = 29;
            foodList.Iron = 0.7m;
            foodList.Kalium = 353;
            foodList.VitaminsA = 154;
            foodList.VitaminsB1 = 0.09m;
            foodList.VitaminsB2 = 0.16m;
            foodList.VitaminsC = 9;
            foodList.Salt = 1.6m;
            foodList.VegetableFiber = 0.8m;
            FoodList.Add(foodList);

            // This entry sits in kind "02" of class "3" yet has SideDish1 4. The five columns
            // describe the dish itself, not its kind.
            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "010";
            foodList.FoodName = "おでん";
            foodList.FoodStuff = "豆腐、さつま揚げ、ちくわ、大根、こんにゃく、里芋、ふき、ごぼう";
            foodList.Staple = 0;
            foodList.SideDish1 = 4;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 236;
            foodList.Protein = 16.8m;
            foodList.Fat = 5.7m;
            foodList.Carbohydrate = 30.5m;
            foodList.Cholesterol = 14;
            foodList.Calcium = 236;
            foodList.Iron = 2.3m;
            foodList.Kalium = 1258;
            foodList.VitaminsA = 8;
            foodList.VitaminsB1 = 0.21m;
            foodList.VitaminsB2 = 0.17m;
            foodList.VitaminsC = 15;
            foodList.Salt = 3.8m;
            foodList.VegetableFiber = 6.1m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "011";
            foodList.FoodName = "魚のフライ";
            foodList.FoodStuff = "たら";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 247;
            foodList.Protein = 15.6m;
            foodList.Fat = 15.1m;
            foodList.Carbohydrate = 11.4m;
            foodList.Cholesterol = 120;
            foodList.Calcium = 46;
            foodList.Iron = 1;
            foodList.Kalium = 389;
            foodList.VitaminsA = 93;
            foodList.VitaminsB1 = 0.14m;
            foodList.VitaminsB2 = 0.2m;
            foodList.VitaminsC = 36;
            foodList.Salt = 1.1m;
            foodList.VegetableFiber = 1.8m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "02";
            foodList.FoodKind = "魚類";
            foodList.FoodNameNo = "012";
            foodList.FoodName = "天ぷら（盛り合わせ）";
            foodList.FoodStuff = "きす、イカ、エビ、大根、さつま芋、にんじん、しいたけ、ししとうがらし";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 405;
            foodList.Protein = 18.8m;
            foodList.Fat = 20.1m;
            foodList.Carbohydrate = 29.6m;
            foodList.Cholesterol = 157;
            foodList.Calcium = 58;
            foodList.Iron = 0.9m;
            foodList.Kalium = 600;
            foodList.VitaminsA = 314;
            foodList.VitaminsB1 = 0.14m;
            foodList.VitaminsB2 = 0.16m;
            foodList.VitaminsC = 18;
            foodList.Salt = 1.4m;
            foodList.VegetableFiber = 2.7m;
            FoodList.Add(foodList);

            // Kind "03" of class "3" holds 4 entries, 001 to 004.
            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "卵類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "茶碗蒸し";
            foodList.FoodStuff = "卵、鶏肉、かまぼこ";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 69;
            foodList.Protein = 7.3m;
            foodList.Fat = 2.9m;
            foodList.Carbohydrate = 2.6m;
            foodList.Cholesterol = 113;
            foodList.Calcium = 18;
            foodList.Iron = 0.6m;
            foodList.Kalium = 169;
            foodList.VitaminsA = 42;
            foodList.VitaminsB1 = 0.05m;
            foodList.VitaminsB2 = 0.15m;
            foodList.VitaminsC = 2;
            foodList.Salt = 1.3m;
            foodList.VegetableFiber = 0.4m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "卵類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "目玉焼き";
            foodList.FoodStuff = "卵";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 112;
            foodList.Protein = 6.2m;
            foodList.Fat = 9.2m;
            foodList.Carbohydrate = 0.2m;
            foodList.Cholesterol = 210;
            foodList.Calcium = 26;
            foodList.Iron = 0.9m;
            foodList.Kalium = 65;
            foodList.VitaminsA = 75;
            foodList.VitaminsB1 = 0.03m;
            foodList.VitaminsB2 = 0.22m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0.5m;
            foodList.VegetableFiber = 0;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "卵類";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "卵焼き";
            foodList.FoodStuff = "卵";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 150;
            foodList.Protein = 9.5m;
            foodList.Fat = 8.8m;
            foodList.Carbohydrate = 6;
            foodList.Cholesterol = 315;
            foodList.Calcium = 45;
            foodList.Iron = 1.4m;
            foodList.Kalium = 178;
            foodList.VitaminsA = 113;
            foodList.VitaminsB1 = 0.05m;
            foodList.VitaminsB2 = 0.33m;
            foodList.VitaminsC = 3;
            foodList.Salt = 1;
            foodList.VegetableFiber = 0.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "03";
            foodList.FoodKind = "卵類";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "スクランブルエッグ（オムレツ）";
            foodList.FoodStuff = "卵";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 218;
            foodList.Protein = 12.3m;
            foodList.Fat = 17.5m;
            foodList.Carbohydrate = 0.3m;
            foodList.Cholesterol = 428;
            foodList.Calcium = 52;
            foodList.Iron = 1.8m;
            foodList.Kalium = 131;
            foodList.VitaminsA = 171;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.43m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0.8m;
            foodList.VegetableFiber = 0;
            FoodList.Add(foodList);

            // Kind "04" holds the last 4 entries of class "3". Class "3" has four kinds, so its
            // kind list pads from "05".
            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "04";
            foodList.FoodKind = "大豆・大豆製品";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "冷奴";
            foodList.FoodStuff = "豆腐";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 95;
            foodList.Protein = 8.7m;
            foodList.Fat = 4.6m;
            foodList.Carbohydrate = 4.2m;
            foodList.Cholesterol = 2;
            foodList.Calcium = 72;
            foodList.Iron = 1.5m;
            foodList.Kalium = 286;
            foodList.VitaminsA = 19;
            foodList.VitaminsB1 = 0.16m;
            foodList.VitaminsB2 = 0.08m;
            foodList.VitaminsC = 2;
            foodList.Salt = 0.9m;
            foodList.VegetableFiber = 0.7m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "04";
            foodList.FoodKind = "大豆・大豆製品";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "納豆";
            foodList.FoodStuff = "納豆";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 1;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 107;
            foodList.Protein = 8.6m;
            foodList.Fat = 5.2m;
            foodList.Carbohydrate = 7;
            foodList.Cholesterol = 0;
            foodList.Calcium = 52;
            foodList.Iron = 1.8m;
            foodList.Kalium = 361;
            foodList.VitaminsA = 19;
            foodList.VitaminsB1 = 0.04m;
            foodList.VitaminsB2 = 0.29m;
            foodList.VitaminsC = 2;
            foodList.Salt = 0.7m;
            foodList.VegetableFiber = 3.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "04";
            foodList.FoodKind = "大豆・大豆製品";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "がんもどきの煮物";
            foodList.FoodStuff = "がんもどき、大根、にんじん、春菊";
            foodList.Staple = 0;
            foodList.SideDish1 = 1;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 176;
            foodList.Protein = 10.4m;
            foodList.Fat = 10.8m;
            foodList.Carbohydrate = 9.9m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 196;
            foodList.Iron = 2.5m;
            foodList.Kalium = 369;
            foodList.VitaminsA = 355;
            foodList.VitaminsB1 = 0.06m;
            foodList.VitaminsB2 = 0.07m;
            foodList.VitaminsC = 8;
            foodList.Salt = 1.5m;
            foodList.VegetableFiber = 2.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "3";
            foodList.FoodKindNo = "04";
            foodList.FoodKind = "大豆・大豆製品";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "麻婆豆腐";
            foodList.FoodStuff = "豚肉、豆腐";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 2;
            foodList.Milk = 0;
            foodList.Fruit = 0;
            foodList.Calory = 230;
            foodList.Protein = 16.7m;
            foodList.Fat = 13.4m;
            foodList.Carbohydrate = 9.6m;
            foodList.Cholesterol = 19;
            foodList.Calcium = 194;
            foodList.Iron = 2;
            foodList.Kalium = 450;
            foodList.VitaminsA = 4;
            foodList.VitaminsB1 = 0.42m;
            foodList.VitaminsB2 = 0.15m;
            foodList.VitaminsC = 1;
            foodList.Salt = 2.1m;
            foodList.VegetableFiber = 1;
            FoodList.Add(foodList);

            // Class "4" has one kind, "01", with 3 entries. Each of them sets only Milk among the
            // five columns.
            foodList = new FoodList();
            foodList.FoodClass = "4";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "乳類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "ヨーグルト";
            foodList.FoodStuff = "ヨーグルト";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 1;
            foodList.Fruit = 0;
            foodList.Calory = 56;
            foodList.Protein = 3.6m;
            foodList.Fat = 0.2m;
            foodList.Carbohydrate = 9.9m;
            foodList.Cholesterol = 3;
            foodList.Calcium = 100;
            foodList.Iron = 0.1m;
            foodList.Kalium = 125;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.12m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0.2m;
            foodList.VegetableFiber = 0;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "4";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "乳類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "プロセスチーズ（スライスチーズ）";
            foodList.FoodStuff = "チーズ";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 1;
            foodList.Fruit = 0;
            foodList.Calory = 68;
            foodList.Protein = 4.5m;
            foodList.Fat = 5.2m;
            foodList.Carbohydrate = 0.3m;
            foodList.Cholesterol = 16;
            foodList.Calcium = 126;
            foodList.Iron = 0.1m;
            foodList.Kalium = 12;
            foodList.VitaminsA = 56;
            foodList.VitaminsB1 = 0.010m;
            foodList.VitaminsB2 = 0.08m;
            foodList.VitaminsC = 0;
            foodList.Salt = 0.6m;
            foodList.VegetableFiber = 0;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "4";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "乳類";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "牛乳";
            foodList.FoodStuff = "牛乳";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            // Milk 2 on this entry against 1 on the other two entries of class "4". The values are
            // per dish, not a per-class constant.
            foodList.Milk = 2;
            foodList.Fruit = 0;
            foodList.Calory = 134;
            foodList.Protein = 6.6m;
            foodList.Fat = 7.6m;
            foodList.Carbohydrate = 9.6m;
            foodList.Cholesterol = 24;
            foodList.Calcium = 220;
            foodList.Iron = 0;
            foodList.Kalium = 300;
            foodList.VitaminsA = 78;
            foodList.VitaminsB1 = 0.08m;
            foodList.VitaminsB2 = 0.3m;
            foodList.VitaminsC = 2;
            foodList.Salt = 0.2m;
            foodList.VegetableFiber = 0;
            FoodList.Add(foodList);

            // Class "5" has one kind, "01", with 6 entries, 001 to 006. Each of them sets Fruit 1
            // and the other four columns to 0.
            foodList = new FoodList();
            foodList.FoodClass = "5";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "果実類";
            foodList.FoodNameNo = "001";
            foodList.FoodName = "桃";
            foodList.FoodStuff = "桃";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 1;
            foodList.Calory = 40;
            foodList.Protein = 0.6m;
            foodList.Fat = 0.1m;
            foodList.Carbohydrate = 10.2m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 4;
            foodList.Iron = 0.1m;
            foodList.Kalium = 180;
            foodList.VitaminsA = 1;
            foodList.VitaminsB1 = 0.01m;
            foodList.VitaminsB2 = 0.01m;
            foodList.VitaminsC = 8;
            foodList.Salt = 0;
            foodList.VegetableFiber = 1.3m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "5";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "果実類";
            foodList.FoodNameNo = "002";
            foodList.FoodName = "みかん";
            foodList.FoodStuff = "みかん";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 1;
            foodList.Calory = 46;
            foodList.Protein = 0.7m;
            foodList.Fat = 0.1m;
            foodList.Carbohydrate = 12;
            foodList.Cholesterol = 0;
            foodList.Calcium = 21;
            foodList.Iron = 0.2m;
            foodList.Kalium = 150;
            foodList.VitaminsA = 170;
            foodList.VitaminsB1 = 0.1m;
            foodList.VitaminsB2 = 0.03m;
            foodList.VitaminsC = 32;
            foodList.Salt = 0;
            foodList.VegetableFiber = 1;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "5";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "果実類";
            foodList.FoodNameNo = "003";
            foodList.FoodName = "りんご";
            foodList.FoodStuff = "りんご";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 1;
            foodList.Calory = 54;
            foodList.Protein = 0.2m;
            foodList.Fat = 0.1m;
            foodList.Carbohydrate = 14.6m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 3;
            foodList.Iron = 0;
            foodList.Kalium = 110;
            foodList.VitaminsA = 3;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.01m;
            foodList.VitaminsC = 4;
            foodList.Salt = 0;
            foodList.VegetableFiber = 1.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "5";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "果実類";
            foodList.FoodNameNo = "004";
            foodList.FoodName = "梨";
            foodList.FoodStuff = "梨";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 1;
            foodList.Calory = 54;
            foodList.Protein = 0.3m;
            foodList.Fat = 0.1m;
            foodList.Carbohydrate = 14.4m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 5;
            foodList.Iron = 0.1m;
            foodList.Kalium = 140;
            foodList.VitaminsA = 0;
            foodList.VitaminsB1 = 0.02m;
            foodList.VitaminsB2 = 0.01m;
            foodList.VitaminsC = 3;
            foodList.Salt = 0;
            foodList.VegetableFiber = 1.9m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "5";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "果実類";
            foodList.FoodNameNo = "005";
            foodList.FoodName = "ぶどう";
            foodList.FoodStuff = "ぶどう";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 1;
            foodList.Calory = 59;
            foodList.Protein = 0.4m;
            foodList.Fat = 0.1m;
            foodList.Carbohydrate = 15.7m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 6;
            foodList.Iron = 0.1m;
            foodList.Kalium = 130;
            foodList.VitaminsA = 3;
            foodList.VitaminsB1 = 0.04m;
            foodList.VitaminsB2 = 0.01m;
            foodList.VitaminsC = 2;
            foodList.Salt = 0;
            foodList.VegetableFiber = 0.5m;
            FoodList.Add(foodList);

            foodList = new FoodList();
            foodList.FoodClass = "5";
            foodList.FoodKindNo = "01";
            foodList.FoodKind = "果実類";
            foodList.FoodNameNo = "006";
            foodList.FoodName = "かき";
            foodList.FoodStuff = "かき";
            foodList.Staple = 0;
            foodList.SideDish1 = 0;
            foodList.SideDish2 = 0;
            foodList.Milk = 0;
            foodList.Fruit = 1;
            foodList.Calory = 60;
            foodList.Protein = 0.4m;
            foodList.Fat = 0.2m;
            foodList.Carbohydrate = 15.9m;
            foodList.Cholesterol = 0;
            foodList.Calcium = 9;
            foodList.Iron = 0.2m;
            foodList.Kalium = 170;
            foodList.VitaminsA = 70;
            foodList.VitaminsB1 = 0.03m;
            foodList.VitaminsB2 = 0.02m;
            foodList.VitaminsC = 70;
            foodList.Salt = 0;
            foodList.VegetableFiber = 1.6m;
            FoodList.Add(foodList);

            FoodList.Add(foodList);
            // The single SaveChanges writes everything staged above. It is not wrapped in a try,
            // so a failure leaves the method as an exception and reaches the caller.
            SaveChanges();
        }
    }
}
