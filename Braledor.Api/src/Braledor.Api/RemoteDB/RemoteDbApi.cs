/*
 * Opens a Firebird database file on a given host and passes one shared FbConnection to every
 * RemoteDB sub-API, so they all run over the same connection once ConnectTryDatabase has opened
 * it. The connection string is built from the host, the data folder and environment variables. If
 * opening fails with the I/O error, the database is created from an embedded SQL script and opened
 * again. Sign-in and sign-out go through the center API, update checks go through a REST client,
 * and Firebird user accounts are created, dropped and listed with direct SQL on the shared
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Braledor.Api.Cloud;
using FirebirdSql.Data.FirebirdClient;
using FirebirdSql.Data.Isql;
using RestSharp;

namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// 로컬(원격) Firebird DB 에 접속하여 각 API 를 RemoteDB 클래스로 처리한다.
    /// 호스트는 dataSource (설정 RemoteDatabaseIP), DB 파일은 localAppDataPath\BRALEDORDB.FDB,
    /// 계정/포트는 환경변수 BRALEDOR_DB_USER, BRALEDOR_DB_PASSWORD, BRALEDOR_DB_PORT (기본 SYSDBA / masterkey / 3050).
    /// 업데이트 확인(Software) 서버 주소는 환경변수 BRALEDOR_CLOUD_URL (기본 BraledorRestClient.BaseUrl).
    /// </summary>
    public class RemoteDbApi : BraledorApi
    {
        /// <summary>
        /// Combined with localAppDataPath to give the database path; for example, a folder
        /// D:\Braledor gives D:\Braledor\BRALEDORDB.FDB.
        /// </summary>
        public const string DatabaseFileName = "BRALEDORDB.FDB";

        /// <summary>연결된 장비 버전 (예: BC380_AP_1_0)</summary>
        public static string DeviceVersion = string.Empty;

        /// <summary>라이브러리 정의 오류 표시 (비어 있으면 정상)</summary>
        public static readonly string DEFINE = string.Empty;

        /// <summary>
        /// Built but not opened in the constructor and shared by every sub-API, so CloseDatabase
        /// affects all of them at once.
        /// </summary>
        private readonly FbConnection _database;
        /// <summary>
        /// Kept as concrete types because DropAllCollection calls DropCenter and DropAllCollections
        /// through these fields.
        /// </summary>
        private readonly CenterRemoteDbApi _center;
        private readonly UtilRemoteDbApi _util;

        public RemoteDbApi(string dataSource, string localAppDataPath, string unit)
        {
            _database = new FbConnection(GetConnectionString(dataSource, localAppDataPath));

            Center = _center = new CenterRemoteDbApi(_database, localAppDataPath, unit);
            Member = new MemberRemoteDbApi(_database, unit);
            Analysis = new AnalysisRemoteDbApi(_database, unit);
            Entity = new EntityRemoteDbApi(_database, unit);
            Memo = new MemoRemoteDbApi(_database, unit);
            Food = new FoodRemoteDbApi(_database, unit);
            FoodKor = new FoodKoreaRemoteDbApi(_database, unit);
            Util = _util = new UtilRemoteDbApi(_database, unit);
            // When BRALEDOR_CLOUD_URL is set it replaces the default base URL; only an unset
            // variable falls back.
            Software = new SoftwareRestApi(new RestClient(Environment.GetEnvironmentVariable("BRALEDOR_CLOUD_URL") ?? BraledorRestClient.BaseUrl));
        }

        /// <summary>
        /// A non-numeric BRALEDOR_DB_PORT makes int.Parse throw, and the constructor does not catch
        /// it. With no variables set and dataSource "localhost", the string points at
        /// localhost:3050 with UTF8 charset and SQL dialect 3.
        /// </summary>
        public static string GetConnectionString(string dataSource, string localAppDataPath)
        {
            return new FbConnectionStringBuilder
            {
                DataSource = dataSource,
                Port = int.Parse(Environment.GetEnvironmentVariable("BRALEDOR_DB_PORT") ?? "3050"),
                Database = Path.Combine(localAppDataPath, DatabaseFileName),
                UserID = Environment.GetEnvironmentVariable("BRALEDOR_DB_USER") ?? "SYSDBA",
                Password = Environment.GetEnvironmentVariable("BRALEDOR_DB_PASSWORD") ?? "masterkey",
                Charset = "UTF8",
                Dialect = 3
            }.ToString();
        }

        public override bool ConnectTryDatabase()
        {
            try
            {
                // The connection is opened only when it is not already open, so repeated calls
                // reuse the live connection and just re-run the member check.
                if (_database.State != ConnectionState.Open)
                {
                    try
                    {
                        _database.Open();
                    }
                    catch (FbException ex) when (ex.ErrorCode == 335544344) // I/O error : DB 파일이 없으면 스키마 스크립트로 새로 만든다.
                    {
                        // Creates the file and schema, then retries Open once. A failure in either
                        // step lands in the outer catch and yields false.
                        CreateDatabase(_database.ConnectionString);
                        _database.Open();
                    }
                }
                // The final result comes from the member API's own check on the now-open
                // connection.
                return Member.DatabaseConnectTry();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("ConnectTryDatabase", ex.ToString());
                return false;
            }
        }

        /// <summary>DB 파일을 만들고 BRALEDORDB.sql (임베디드 리소스) 로 테이블을 만든다.</summary>
        private static void CreateDatabase(string connectionString)
        {
            Logger.Instance.WriteLogInfo("CreateDatabase", new FbConnectionStringBuilder(connectionString).Database);
            // Uses a page size of 16384, forced writes on and overwrite off, so an existing file
            // is not replaced.
            FbConnection.CreateDatabase(connectionString, 16384, true, false);
            // If the resource BRALEDORDB.sql is absent, the null stream makes the StreamReader
            // constructor throw. The script runs on a separate connection that is disposed
            // afterwards, which leaves _database for the caller to open.
            using (var reader = new StreamReader(typeof(RemoteDbApi).Assembly.GetManifestResourceStream("BRALEDORDB.sql")))
            using (var connection = new FbConnection(connectionString))
            {
                var script = new FbScript(reader.ReadToEnd());
                // Parse splits the text into statements before they are appended to the batch.
                script.Parse();
                connection.Open();
                var batch = new FbBatchExecution(connection);
                batch.AppendSqlStatements(script);
                batch.Execute();
            }
        }

        public override void CloseDatabase()
        {
            _database.Close();
            // Clearing the pool drops the pooled physical connections, so the server attachment is
            // released rather than returned to the pool.
            FbConnection.ClearPool(_database);
        }

        public override void SignIn(string id, string password, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            Center.SignIn(id, password, callback);
        }

        public override void SignOut(Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            Center.SignOut(callback);
        }

        /// <summary>센터 계정과 모든 회원/측정/메모 데이터를 삭제한다.</summary>
        public void DropAllCollection()
        {
            // The util drop runs before the center drop.
            _util.DropAllCollections();
            _center.DropCenter();
        }

        #region DB 계정 (Firebird 사용자)
        /// <summary>
        /// A name must start with an ASCII letter and continue with letters, digits or underscores.
        /// Because the name is pasted into the SQL unquoted, statements are built only from names
        /// of this form.
        /// </summary>
        private static readonly Regex UserNamePattern = new Regex("^[A-Za-z][A-Za-z0-9_]*$");

        public override bool CreateUser(string sId, string sPwd)
        {
            // A null id becomes an empty string, which fails the pattern, so the method returns
            // false without touching the database.
            if (!UserNamePattern.IsMatch(sId ?? string.Empty))
            {
                return false;
            }
            try
            {
                // Single quotes in the password are doubled for the SQL literal, so ab'c is sent
                // as 'ab''c'. A null password becomes an empty literal.
                using (var command = new FbCommand("CREATE USER " + sId + " PASSWORD '" + (sPwd ?? string.Empty).Replace("'", "''") + "'", _database))
                {
                    command.ExecuteNonQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("CreateUser", ex.ToString());
                return false;
            }
        }

        public override void DropUser(string sId)
        {
            if (!UserNamePattern.IsMatch(sId ?? string.Empty))
            {
                return;
            }
            try
            {
                // Errors such as an unknown user are logged and swallowed, and the caller gets no
                // result.
                using (var command = new FbCommand("DROP USER " + sId, _database))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("DropUser", ex.ToString());
            }
        }

        public override IList<object[]> SearchAccountList()
        {
            var rows = new List<object[]>();
            // Reads Firebird's SEC$USERS table. TRIM strips trailing blanks from the names, and
            // ORDER BY 1 sorts by that single column. There is no try/catch here, so a closed
            // connection or a query error reaches the caller.
            using (var command = new FbCommand("SELECT TRIM(SEC$USER_NAME) FROM SEC$USERS ORDER BY 1", _database))
            using (FbDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Each row is an array sized to the column count, which is one element for
                    // this query.
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }
        #endregion
    }
}
