/*
 * Exports the remote Firebird data to numbered JSON batch files, restores such a file back into
 * the database, and formats measurement records as separator-joined rows for export. Dump counts
 * rows first, then pages members, memos and analyses through queries, with one worker thread per
 * page that is joined at once, and writes each page to its own file; a last file holds all food
 * menus. Restore reads one file and passes it to WriteAllDatas, which can wipe the tables, queue
 * entities on the base class's sets and call SaveChanges. NeisData and MeasureDataListData each
 * read one 20000-row page of analyses and return an array with a header on page 1. The _IsStop
 * flag, set by StopProcess, and the UpdateHandler progress event are shared by all of these
 * operations.
 */
using Braledor.Api.Model;
using Braledor.Api.Properties;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// Mixes two routes to the same Firebird connection: the base class's entity sets and
    /// SaveChanges for restore, and raw FbCommand queries on _database for counting, paging,
    /// exporting and deleting.
    /// </summary>
    public class UtilRemoteDbApi : RemoteDbApiDbSet, IUtilApi
    {
        /// <summary>
        /// Receives progress values. Dump and Restore send percentages, with Dump's batch steps
        /// running from 20 to 100 through GetPercent, while NeisData and MeasureDataListData send a
        /// running row position. It is raised only on the calling thread, never from inside the
        /// worker lambdas.
        /// </summary>
        public event UpdateEventHandlerUtil UpdateHandler;
        /// <summary>
        /// Text that GetRawDatas returns on any failure or stop; success is an empty string, and
        /// Dump turns this value into 1.
        /// </summary>
        private const string ROLLBACK = "ROLLBACK";
        /// <summary>
        /// Stop flag for cooperative cancelling. Every long operation clears it when it begins and
        /// polls it between batches or rows, so a StopProcess call made before an operation starts
        /// has no effect on that operation.
        /// </summary>
        private bool _IsStop;
        /// <summary>
        /// The same connection that the constructor passes to the base class. Every raw command in
        /// this class runs on it.
        /// </summary>
        private readonly FbConnection _database;

        /// <summary>
        /// Only raises the flag; the running operation returns at its next check, with ROLLBACK
        /// text from GetRawDatas, an empty array from the row exports, or 1 from WriteAllDatas.
        /// </summary>
        public void StopProcess()
        {
            _IsStop = true;
        }

        /// <summary>
        /// Hands the connection and TmpIsKgLb to the base class with false as the third argument.
        /// No query runs until a method is called.
        /// </summary>
        public UtilRemoteDbApi(FbConnection database, string TmpIsKgLb) : base(database, TmpIsKgLb, false)
        {
            _database = database;
        }

        /// <summary>
        /// Returns 1 when the export failed or was stopped and 0 on success. Batch files written
        /// before the failure or stop are not removed.
        /// </summary>
        public int Dump(string dumpPath)
        {
            if (this.GetRawDatas(dumpPath).Equals(ROLLBACK))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Overwrites the file when IsNew is true and appends otherwise. GetRawDatas always passes
        /// true, so each numbered file holds exactly one JSON object.
        /// </summary>
        private void SaveData(string dumpPath, string rawText, bool IsNew)
        {
            using (StreamWriter sw = new StreamWriter(dumpPath, !IsNew))
            {
                sw.Write(rawText);
            }
        }

        /// <summary>
        /// Wraps JSON that is already serialized as the value of a single property, so Members with
        /// a list text produces an object whose only key is Members. WriteRawValue copies sText
        /// unchecked, so the file parses on restore only if sText is itself valid JSON.
        /// </summary>
        private string ConvertData(string sTitle, string sText)
        {
            StringBuilder sb = new StringBuilder();
            using (TextWriter tw = new StringWriter(sb))
            using (JsonWriter jw = new JsonTextWriter(tw))
            {
                jw.WriteStartObject();
                jw.WritePropertyName(sTitle);
                jw.WriteRawValue(sText);
                jw.WriteEnd();
            }
            return sb.ToString();
        }

        /// <summary>
        /// Runs the dump in sections: members, memos, analyses, then food menus. Each page of rows
        /// goes to its own file named from dumpPath plus an index that keeps rising across
        /// sections. It returns ROLLBACK at the first failed count, failed batch or stop, and an
        /// empty string after the food-menu file is written.
        /// </summary>
        private string GetRawDatas(string dumpPath)
        {
            int nProgressCount = 0;
            _IsStop = false;
            // Rows per batch file: members and memos go 10000 at a time, analyses 2000. Changing
            // these changes both the number of files and the progress total computed below.
            int nMemberUnit = 10000;
            int nMemoUnit = 10000;
            int nAnalysisUnit = 2000;
            // Never set to false, so every write overwrites its file. Separate files come from the
            // file index, not from appending.
            bool IsNewFile = true;
            // Captured by the worker lambdas, which set it on any exception. An exception thrown
            // on a worker thread cannot be caught by this method's own code, so the flag is read
            // after each Join instead.
            bool IsFailed = false;
            //전체 측정 데이터와 회원 데이터를 불러온다.
            int nTotalMeasureCount = GetTotalMeasureCount();
            int nTotalMemberCount = GetTotalMemberCount();
            int nTotalMemoCount = GetTotalMemoCount();
            if (nTotalMeasureCount < 0 || nTotalMemberCount < 0 || nTotalMemoCount < 0) { return UtilRemoteDbApi.ROLLBACK; }
            //진행률 계산
            string sQuery = string.Empty;
            // Each section counts one more page than the integer quotient. With 25000 members,
            // 3000 measurements and 500 memos this is (2+1)+(1+1)+(0+1) = 6. Every term adds at
            // least 1, so the total is never below 3 and GetPercent never divides by zero.
            nProgressCount = (nTotalMemberCount / nMemberUnit + 1) + (nTotalMeasureCount / nAnalysisUnit + 1) + (nTotalMemoCount / nMemoUnit + 1);
            // Sends a run of zero progress values before the first batch; with no handler attached
            // the loop has no effect.
            for (var i = 0; i < 5000; i++)
            {
                UpdateHandler?.Invoke(0);
            }

            // A stop requested while the counts ran ends the dump before any file exists.
            if (_IsStop) { return UtilRemoteDbApi.ROLLBACK; }
            //기록지에 스트림이 한번에 들어갈 수 없도록 처리 해서 파일에 Write 한다.

            //회원 정보를 불러온다.
            int nFileIndex = 1; //배치 파일 인덱스
            // jsonsb is shared with the worker lambdas and replaced in each batch. The file index
            // starts at 1, so for backup.dmp the files are backup_1.dmp, backup_2.dmp and so on,
            // across every section in the order members, memos, analyses, food menus.
            string jsonsb = string.Empty;
            // Steps the SKIP offset by the batch size. With 25000 live members the loop runs for
            // offsets 0, 10000 and 20000, giving batches of 10000, 10000 and 5000 rows.
            for (int nMemberPage = 0; nMemberPage < nTotalMemberCount; nMemberPage += nMemberUnit)
            {
                List<RemoteDbMember> member_temp = new List<RemoteDbMember>();
                // FIRST 20000 is only a placeholder that is replaced below. Page 0 gets FIRST
                // 10000 with no SKIP, and later pages add SKIP equal to the offset, for example
                // FIRST 10000 SKIP 20000. Only rows with IsDel 0 are read, the same rows that
                // GetTotalMemberCount counts.
                sQuery = @" SELECT FIRST 20000 * FROM rmem WHERE rmem.""IsDel"" = 0 ";
                if (nMemberPage == 0)
                {
                    sQuery = sQuery.Replace("FIRST 20000", "FIRST " + nMemberUnit.ToString());
                }
                else
                {
                    sQuery = sQuery.Replace("FIRST 20000", "FIRST " + nMemberUnit.ToString() + " SKIP " + nMemberPage.ToString());
                }
                // The query runs on a new thread that is joined right away, so batches still run
                // one after another. The lambda reads sQuery, nFileIndex and IsNewFile when it
                // runs, and it sees this batch's values because Join returns before the loop
                // changes them.
                Thread memberThread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                    using(var command = new FbCommand(sQuery, _database))
                    {
                        FbDataReader reader = command.ExecuteReader();
                        try
                        {
                            // MemberReaderToClassList comes from the base class and turns the
                            // whole page into entities. Any exception it throws goes unchanged to
                            // the outer catch, which logs it and flags the batch as failed.
                            member_temp = MemberReaderToClassList(reader);
                        }
                        catch { throw; }
                        // Errors from closing are ignored, since every row has already been read.
                        try { reader.Close(); }
                        catch { }
                    }
                    jsonsb = JsonConvert.SerializeObject(member_temp, Newtonsoft.Json.Formatting.Indented);
                    // Replace acts on every occurrence of .dmp in the path, not only the
                    // extension. The file carries the Members key, which WriteAllDatas reads back.
                    SaveData(dumpPath.Replace(".dmp", "_" + nFileIndex.ToString() + ".dmp"), ConvertData("Members", jsonsb), IsNewFile);
                    }
                    catch (Exception ex) { Logger.Instance.WriteLogInfo("GetRawDatas_Members", ex.ToString()); IsFailed = true; }
                }));
                memberThread.Start();
                memberThread.Join();
                // Ends at the first failed batch. Files from earlier batches stay as written, and
                // later sections are not attempted.
                if (IsFailed) { return UtilRemoteDbApi.ROLLBACK; }
                nFileIndex++; // UpdateHandler 가 없어도 다음 파일로
                // The index is incremented before reporting, so the first batch reports
                // GetPercent(total, 2). With a total of 6 that is 2/6*80+20 = 46.67, truncated to
                // 46.
                UpdateHandler?.Invoke(GetPercent(nProgressCount, nFileIndex));
                // A stop is honoured only between batches, so a batch that has started always
                // finishes writing its file.
                if (_IsStop) { return UtilRemoteDbApi.ROLLBACK; }
            }


            //메모 데이터를 불러온다.
            jsonsb = string.Empty;
            // Pages the same way as members but over every ammo row with no IsDel filter, which
            // matches how GetTotalMemoCount counts.
            for (int nMemoPage = 0; nMemoPage < nTotalMemoCount; nMemoPage += nMemoUnit)
            {
                List<RemoteDbMemo> memo_temp = new List<RemoteDbMemo>();
                sQuery = @" SELECT FIRST 20000 * FROM ammo ";
                if (nMemoPage == 0)
                {
                    sQuery = sQuery.Replace("FIRST 20000", "FIRST " + nMemoUnit.ToString());
                }
                else
                {
                    sQuery = sQuery.Replace("FIRST 20000", "FIRST " + nMemoUnit.ToString() + " SKIP " + nMemoPage.ToString());
                }

                Thread memoThread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                    using (var command = new FbCommand(sQuery, _database))
                    {
                        FbDataReader reader = command.ExecuteReader();
                        // Each row is mapped by hand. Id must come back as a 64-bit integer for
                        // the cast to work, and a failed cast ends the batch through the outer
                        // catch. The other three columns go through ToString, so a database NULL
                        // becomes an empty string.
                        while (reader.Read())
                        {
                            try
                            {
                                memo_temp.Add(new RemoteDbMemo()
                                {
                                    Id = (long)reader["Id"],
                                    MemberId = reader["MemberId"].ToString(),
                                    StdDate = reader["StdDate"].ToString(),
                                    Content = reader["Content"].ToString()
                                });
                            }
                            catch { throw; }
                        }
                        try { reader.Close(); }
                        catch { }
                    }
                    jsonsb = JsonConvert.SerializeObject(memo_temp, Newtonsoft.Json.Formatting.Indented);
                    // Memoes is the key that WriteAllDatas looks up, so the spelling must match on
                    // both sides.
                    SaveData(dumpPath.Replace(".dmp", "_" + nFileIndex.ToString() + ".dmp"), ConvertData("Memoes", jsonsb), IsNewFile);
                    }
                    catch (Exception ex) { Logger.Instance.WriteLogInfo("GetRawDatas_Memoes", ex.ToString()); IsFailed = true; }
                }));
                memoThread.Start();
                memoThread.Join();
                if (IsFailed) { return UtilRemoteDbApi.ROLLBACK; }
                nFileIndex++; // UpdateHandler 가 없어도 다음 파일로
                UpdateHandler?.Invoke(GetPercent(nProgressCount, nFileIndex));
                if (_IsStop) { return UtilRemoteDbApi.ROLLBACK; }
            }
            #region comment
            jsonsb = string.Empty;//EMS불포함
            // The number of pages comes from the aany count, while the rows come from the resource
            // query, so paging covers that query's rows only as far as the count reaches. Each
            // page is 2000 rows.
            for (int nMeasurePage = 0; nMeasurePage < nTotalMeasureCount; nMeasurePage += nAnalysisUnit)
            {
                List<Analysis> analysis_temp = new List<Analysis>();
                // The template's placeholders are filled in before paging: member id and date both
                // become %, and the ordering becomes DESC.
                sQuery = Resources.measure_ALGO60;
                sQuery = sQuery.Replace("#MEMBERID#", "%");
                sQuery = sQuery.Replace("#STDDATE#", "%");
                sQuery = sQuery.Replace("#ORDERBY#", "DESC");
                if (nMeasurePage == 0)
                {
                    // The paging Replace calls only work if the template holds the exact text
                    // FIRST 20000. Otherwise nothing changes and every page runs the same query.
                    sQuery = sQuery.Replace("FIRST 20000", "FIRST " + nAnalysisUnit.ToString());
                }
                else
                {
                    sQuery = sQuery.Replace("FIRST 20000", "FIRST " + nAnalysisUnit.ToString() + " SKIP " + nMeasurePage.ToString());
                }
                Thread analysisThread = new Thread(new ThreadStart(() =>
                {
                    try
                    {
                    using (var command = new FbCommand(sQuery, _database))
                    {
                        FbDataReader reader = command.ExecuteReader();

                        try
                        {
                            // AnalysisReaderToClassList, from the base class, builds the analyses
                            // for the whole page. An exception from it fails the batch through the
                            // outer catch.
                            analysis_temp = AnalysisReaderToClassList(reader);
                        }
                        catch { throw; }
                        try { reader.Close(); }
                        catch { }
                    }
                    jsonsb = JsonConvert.SerializeObject(analysis_temp, Newtonsoft.Json.Formatting.Indented);
                    // Analysises must match the key that WriteAllDatas reads back.
                    SaveData(dumpPath.Replace(".dmp", "_" + nFileIndex.ToString() + ".dmp"), ConvertData("Analysises", jsonsb), IsNewFile);
                    }
                    catch (Exception ex) { Logger.Instance.WriteLogInfo("GetRawDatas_Analysises", ex.ToString()); IsFailed = true; }
                }));
                analysisThread.Start();
                analysisThread.Join();
                if (IsFailed) { return UtilRemoteDbApi.ROLLBACK; }
                nFileIndex++; // UpdateHandler 가 없어도 다음 파일로
                UpdateHandler?.Invoke(GetPercent(nProgressCount, nFileIndex));
                if (_IsStop) { return UtilRemoteDbApi.ROLLBACK; }
            }
            #endregion
            //식단 데이터 (DropAllCollections 가 지우는 FoodMenu) 도 복원할 수 있도록 쓴다.
            try
            {
                // FoodMenu here is the base class's set, read in full and written as the last file
                // at the current index. The file is written even when the set is empty, so every
                // successful dump ends with a FoodMenus file. This step sends no progress value.
                jsonsb = JsonConvert.SerializeObject(FoodMenu.ToList(), Newtonsoft.Json.Formatting.Indented);
                SaveData(dumpPath.Replace(".dmp", "_" + nFileIndex.ToString() + ".dmp"), ConvertData("FoodMenus", jsonsb), IsNewFile);
            }
            catch (Exception ex) { Logger.Instance.WriteLogInfo("GetRawDatas_FoodMenus", ex.ToString()); return UtilRemoteDbApi.ROLLBACK; }
            // An empty string tells Dump that the export succeeded.
            return string.Empty;
        }

        /// <summary>
        /// Counts measurement rows with IsDel 0 and reads only the first column of the first row.
        /// It returns -1 if the command or the int parse throws, and 0 if no row comes back.
        /// </summary>
        private int GetTotalMeasureCount()
        {
            int nRet = 0;
            using (FbCommand command = new FbCommand(@"SELECT count(*) FROM aany WHERE aany.""IsDel"" = 0 ", _database))
            {
                try
                {
                    FbDataReader reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        nRet = int.Parse(reader[0].ToString());
                        break;
                    }
                    try { reader.Close(); }
                    catch { }
                }
                catch { nRet = -1; }
            }
            return nRet;
        }

        private int GetTotalMemberCount()
        {
            int nRet = 0;
            // Same pattern for members with IsDel 0. This count sets how many member pages the
            // dump reads.
            using (FbCommand command = new FbCommand(@"SELECT count(*) FROM rmem WHERE rmem.""IsDel"" = 0 ", _database))
            {
                try
                {
                    var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        nRet = int.Parse(reader[0].ToString());
                        break;
                    }
                    try { reader.Close(); }
                    catch { }
                }
                catch { nRet = -1; }
            }
            return nRet;
        }

        private int GetTotalMemoCount()
        {
            int nRet = 0;
            // Counts every memo row with no deleted filter, matching the memo paging query in
            // GetRawDatas.
            using (FbCommand command = new FbCommand(@"SELECT count(*) FROM ammo ", _database))
            {
                try
                {
                    var reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        nRet = int.Parse(reader[0].ToString());
                        break;
                    }
                    try { reader.Close(); }
                    catch { }
                }
                catch { nRet = -1; }
            }
            return nRet;
        }

        /// <summary>
        /// csv폼에 맞게 반환한다.
        /// </summary>
        /// <param name="nPage"></param>
        /// <param name="nSchoolType"></param>
        /// <returns></returns>
        public string[] NeisData(int nPage, int nSchoolType, int nDataRtpe)
        {
            // Builds one page of up to 20000 rows from the measurement query, with fields joined
            // by ';'. Page 1 gets a 20001-slot array with a header at index 0; other pages get
            // 20000 slots. Slots after the last row stay null, so callers have to skip nulls. It
            // returns an empty array if the query fails or a stop is seen.
            string[] sRet = new string[0];
            int nIndex = 0;
            _IsStop = false;
            char sep = ';';
            FbDataReader reader;
            bool IsFailed = false;
            List<Analysis> analysises = new List<Analysis>();
            string sQuery = Resources.measure_ALGO60;
            sQuery = sQuery.Replace("#MEMBERID#", "%");
            sQuery = sQuery.Replace("#STDDATE#", "%");
            sQuery = sQuery.Replace("#ORDERBY#", "DESC");

            // Pages 0 and 1 both read the first 20000 rows. Page n above 1 skips 20000*(n-1), so
            // page 3 skips 40000. A negative page leaves the placeholder as it is, so it also
            // reads the first 20000.
            if (nPage == 0)
            {
                sQuery = sQuery.Replace("FIRST 20000", "FIRST " + 20000.ToString());
            }
            else if (nPage > 0)
            {
                sQuery = sQuery.Replace("FIRST 20000", "FIRST " + 20000.ToString() + " SKIP " + (20000 * (nPage - 1)).ToString());
            }
            // Only page 1 sends the run of zero progress values. Later pages go on from the
            // running position.
            if (nPage == 1)
            {
                for (var i = 0; i < 5000; i++)
                {
                    UpdateHandler?.Invoke(0);
                }
            }
            // Runs the query on a worker thread joined at once, as in the dump. A failure is
            // logged inside the lambda and shows up only through IsFailed.
            Thread analysisThread = new Thread(new ThreadStart(() =>
            {
                try
                {
                using (var command = new FbCommand(sQuery, _database))
                {
                    reader = command.ExecuteReader();
                    analysises = AnalysisReaderToClassList(reader);
                    try { reader.Close(); }
                    catch { }
                }
                }
                catch (Exception ex) { Logger.Instance.WriteLogInfo("NeisData", ex.ToString()); IsFailed = true; }
            }));
            analysisThread.Start();
            analysisThread.Join();
            // A failed query returns an empty array, the same value a stop returns.
            if (IsFailed) { return new string[0]; }

            string sTemp = string.Empty;

            // The header depends on nSchoolType: 0, 1 and 2 give 8, 10 and 12 cells, matching the
            // row layouts below. Any other value writes no header, and the first data row then
            // goes in slot 0 of a 20001-slot array.
            if (nPage == 1)
            {
                sRet = new string[20001];
                nIndex = 0;
                if (nSchoolType == 0)
                {
                    // The fourth cell holds two labels joined by a tab, so split on ';' this
                    // header has eight cells, the same as the type-0 rows, which carry no number
                    // field.
                    sRet[nIndex++] = @"학년도" + sep + @"학년" + sep + @"반명" + sep + "반코드\t번호" + sep + @"이름" + sep + @"키(cm)" + sep + @"몸무게(kg)" + sep + @"체지방률(%fat)";
                }
                else if (nSchoolType == 1)
                {
                    sRet[nIndex++] = @"학년도" + sep + @"과정명" + sep + @"학년" + sep + @"반명" + sep + @"반코드" + sep + @"번호" + sep + @"이름" + sep + @"키(cm)" + sep + @"몸무게(kg)" + sep + @"체지방률(%fat)";
                }
                else if (nSchoolType == 2)
                {
                    sRet[nIndex++] = @"학년도" + sep + @"과정명" + sep + @"계열명" + sep + @"학년" + sep + @"학과명" + sep + @"반명" + sep + @"반코드" + sep + @"번호" + sep + @"이름" + sep + @"키(cm)" + sep + @"몸무게(kg)" + sep + @"체지방률(%fat)";
                }
            }
            else
            {
                sRet = new string[20000];
                nIndex = 0;
            }

            // Each analysis must have a loaded Member and non-null Weight and BodyFatRate, since
            // they are dereferenced directly. For an nSchoolType outside 0 to 2 the row stays an
            // empty string but still takes a slot.
            foreach (Analysis analysis in analysises)
            {
                sTemp = string.Empty;
                if (nSchoolType == 0)
                {
                    sTemp = analysis.Member.neis_hakyunyear + sep +
                                    analysis.Member.neis_hakyun + sep +
                                    analysis.Member.neis_banname + sep +
                                    analysis.Member.neis_bancode + sep +
                                    analysis.Member.Name + sep +
                                    analysis.Height + sep +
                                    analysis.Weight.Value + sep +
                                    analysis.BodyFatRate.Value;
                }
                else if (nSchoolType == 1)
                {
                    sTemp = analysis.Member.neis_hakyunyear + sep +
                                    analysis.Member.neis_gwajungname + sep +
                                    analysis.Member.neis_hakyun + sep +
                                    analysis.Member.neis_banname + sep +
                                    analysis.Member.neis_bancode + sep +
                                    analysis.Member.neis_hakbunnumber + sep +
                                    analysis.Member.Name + sep +
                                    analysis.Height + sep +
                                    analysis.Weight.Value + sep +
                                    analysis.BodyFatRate.Value;
                }
                if (nSchoolType == 2)
                {
                    sTemp = analysis.Member.neis_hakyunyear + sep +
                                    analysis.Member.neis_gwajungname + sep +
                                    analysis.Member.neis_gyeyualname + sep +
                                    analysis.Member.neis_hakyun + sep +
                                    analysis.Member.neis_hakgwaname + sep +
                                    analysis.Member.neis_banname + sep +
                                    analysis.Member.neis_bancode + sep +
                                    analysis.Member.neis_hakbunnumber + sep +
                                    analysis.Member.Name + sep +
                                    analysis.Height + sep +
                                    analysis.Weight.Value + sep +
                                    analysis.BodyFatRate.Value;
                }

                sRet[nIndex++] = sTemp;
                // Reports the row's position across all pages. The fifth row of page 3 reports
                // 40005. On page 1 the header slot makes the first row report 2, and on page 0 the
                // values are negative, starting at -19999.
                UpdateHandler?.Invoke(20000 * (nPage - 1) + nIndex);

                // A stop throws away the whole page and returns an empty array, not the rows built
                // so far.
                if (_IsStop) { return new string[0]; }
            }
            return sRet;
        }

        /// <summary>
        /// csv폼에 맞게 반환한다.
        /// </summary>
        /// <param name="nPage"></param>
        /// <param name="separator"></param>
        /// <returns></returns>
        public string[] MeasureDataListData(int nPage, string sTitle, string sJapanTitle, string separator,
            List<string> lstBodyTypeAdult, List<string> lstBodyTypeKide,
            List<string> lstBodyTypeSmart, List<string> lstBodyTypeXSP, List<string> lstBodyTypeX7, List<string> lstBodyTypeI3,
            List<string> lstBodyTypeI3Kide, List<string> lstBodyType12Adult, List<string> lstBodyType12Kide)
        {
            // Pages and lays out the array as NeisData does, but builds each row with
            // GetMeasureDataSave using the caller's separator and body-type lists. The query runs
            // on the calling thread with no catch, so a database error reaches the caller instead
            // of giving an empty array.
            string[] sRet = new string[0];
            int nIndex = 0;
            bool IsEMS = false;
            _IsStop = false;
            List<Analysis> analysises = new List<Analysis>();
            string sQuery = Resources.measure_ALGO60;
            sQuery = sQuery.Replace("#MEMBERID#", "%");
            sQuery = sQuery.Replace("#STDDATE#", "%");
            sQuery = sQuery.Replace("#ORDERBY#", "DESC");

            if (nPage == 0)
            {
                sQuery = sQuery.Replace("FIRST 20000", "FIRST " + 20000.ToString());
            }
            else if (nPage > 0)
            {
                sQuery = sQuery.Replace("FIRST 20000", "FIRST " + 20000.ToString() + " SKIP " + (20000 * (nPage - 1)).ToString());
            }
            if (nPage == 1)
            {
                for (var i = 0; i < 5000; i++)
                {
                    UpdateHandler?.Invoke(0);
                }
            }
            using (FbCommand command = new FbCommand(sQuery, _database))
            {
                FbDataReader reader = command.ExecuteReader();
                analysises = AnalysisReaderToClassList(reader);
                // Set to true whenever the query succeeds. As a result page 1 always gets
                // sJapanTitle as its header and every row gets the three extra SMI columns.
                IsEMS = true;
                try { reader.Close(); }
                catch { }
            }

            string sTemp = string.Empty;

            if (nPage == 1)
            {
                sRet = new string[20001];
                nIndex = 0;
                if (IsEMS)
                {
                    sRet[nIndex++] = sJapanTitle;
                }
                else
                {
                    sRet[nIndex++] = sTitle;
                }
            }
            else
            {
                sRet = new string[20000];
                nIndex = 0;
            }
            foreach (Analysis analysis in analysises)
            {
                sTemp = string.Empty;
                // The body-type lists are passed through unchanged. GetMeasureDataSave indexes
                // them by FatType or by the last digit of KikoFatXy, so each list must be long
                // enough for those indexes.
                sTemp = GetMeasureDataSave(analysis, separator.ToString(),
                lstBodyTypeAdult, lstBodyTypeKide, lstBodyTypeSmart, lstBodyTypeXSP, lstBodyTypeX7, lstBodyTypeI3,
                lstBodyTypeI3Kide, lstBodyType12Adult, lstBodyType12Kide, IsEMS);

                // Progress is counted as in NeisData, including the header offset on page 1.
                sRet[nIndex++] = sTemp;
                UpdateHandler?.Invoke(20000 * (nPage - 1) + nIndex);

                if (_IsStop) { return new string[0]; }
            }
            return sRet;
        }

        /// <summary>
        /// Reads one file in full and writes it to the database. Each file from Dump holds only one
        /// of the four keys, so a full dump takes one call per numbered file. If reading fails, the
        /// error is logged and the empty text goes on to WriteAllDatas, whose parse then fails and
        /// returns -1.
        /// </summary>
        public int Restore(string dumpPath, bool IsRemove = true)
        {
            String jsonText = String.Empty;
            try
            {
                using (StreamReader fs = new StreamReader(dumpPath))
                {
                    jsonText = fs.ReadToEnd();
                }
            }
            catch (Exception ex) { Logger.Instance.WriteLogInfo("Restore", ex.ToString()); }
            return this.WriteAllDatas(jsonText, IsRemove);
        }

        /// <summary>
        /// Dump 파일 하나({"Members"|"Memoes"|"Analysises"|"FoodMenus": [...]})를 DB 에 쓴다.
        /// IsRemove 이면 기존 데이터를 먼저 지운다. 0 성공, 1 중지, -1 실패
        /// </summary>
        private int WriteAllDatas(string jsonText, bool IsRemove)
        {
            // Progress moves through 10, 20, 50 and 100. A missing key gives an empty list, so a
            // file holding only Memoes restores only memos. Any exception from parsing, conversion
            // or SaveChanges is logged and returns -1.
            _IsStop = false;
            try
            {
                var dump = Newtonsoft.Json.Linq.JObject.Parse(jsonText);
                UpdateHandler?.Invoke(10);
                // Every call with IsRemove true clears all four kinds of data, including rows that
                // earlier Restore calls wrote.
                if (IsRemove)
                {
                    DropAllCollections();
                }
                UpdateHandler?.Invoke(20);

                // Entities are only added to the base class's sets here. Nothing is written to the
                // database until SaveChanges runs.
                foreach (RemoteDbMember member in dump["Members"]?.ToObject<List<RemoteDbMember>>() ?? new List<RemoteDbMember>())
                {
                    RemoteDbMember.Add(member);
                }
                foreach (RemoteDbMemo memo in dump["Memoes"]?.ToObject<List<RemoteDbMemo>>() ?? new List<RemoteDbMemo>())
                {
                    RemoteMemo.Add(memo);
                }
                foreach (Analysis analysis in dump["Analysises"]?.ToObject<List<Analysis>>() ?? new List<Analysis>())
                {
                    Analysis.Add(analysis);
                }
                foreach (FoodMenu foodMenu in dump["FoodMenus"]?.ToObject<List<FoodMenu>>() ?? new List<FoodMenu>())
                {
                    FoodMenu.Add(foodMenu);
                }
                // The stop flag is checked once, after every entity is queued and before saving.
                // Stopping here saves nothing from this file, though DropAllCollections, if
                // called, has already run its deletes.
                if (_IsStop) { return 1; }

                UpdateHandler?.Invoke(50);
                SaveChanges();
                UpdateHandler?.Invoke(100);
                return 0;
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("WriteAllDatas", ex.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Deletes every memo, every row of each table named in analysis_real_table from the base
        /// class, every member including those with IsDel set, and every FoodMenu row, in that
        /// order. Each delete has its own try, so a failure is logged and the next table is still
        /// cleared. The caller gets no sign of failure.
        /// </summary>
        public void DropAllCollections()
        {
            try
            {
                using (FbCommand command = new FbCommand(@" DELETE FROM ammo ", _database))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex) { Logger.Instance.WriteLogInfo("DropAllCollections_ammo", ex.ToString()); }

            for (int i = 0; i < analysis_real_table.Length; i++)
            {
                try
                {
                    using (FbCommand command = new FbCommand(@" DELETE FROM " + analysis_real_table[i], _database))
                    {
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception ex) { Logger.Instance.WriteLogInfo("DropAllCollections_analysis_real_table", ex.ToString()); }
            }

            try
            {
                using (FbCommand command = new FbCommand(@" DELETE FROM rmem ", _database))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex) { Logger.Instance.WriteLogInfo("DropAllCollections_rmem", ex.ToString()); }

            try
            {
                using (FbCommand command = new FbCommand(@" DELETE FROM ""FoodMenu"" ", _database))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex) { Logger.Instance.WriteLogInfo("DropAllCollections_FoodMenu", ex.ToString()); }
        }

        /// <summary>
        /// Maps nValue out of nTotalCount onto the range 20 to 100. For example, 2 of 6 gives
        /// 2/6*80+20 = 46.67, truncated to 46. Values past the total are held at 100.
        /// </summary>
        private int GetPercent(int nTotalCount, int nValue)
        {
            int nRet = (int)(((float)nValue / (float)nTotalCount * 80.0f) + 20);
            if (nRet >= 100) { return 100; }
            return nRet;
        }

        /// <summary>
        /// Builds one export row. The trailing numbers mark column positions, and every field, the
        /// last one included, ends with sSpec. IsAddSMI adds three columns near the end, so rows
        /// built with and without it do not line up.
        /// </summary>
        private string GetMeasureDataSave(Analysis analysis, string sSpec,
            List<string> lstBodyTypeAdult, List<string> lstBodyTypeKide,
            List<string> lstBodyTypeSmart, List<string> lstBodyTypeXSP, List<string> lstBodyTypeX7, List<string> lstBodyTypeI3,
            List<string> lstBodyTypeI3Kide, List<string> lstBodyType12Adult, List<string> lstBodyType12Kide, bool IsAddSMI)
        {
            string sRet = string.Empty;
            int nApVersion = 0;
            // Takes the two characters at positions 4 and 5 of ApVersion, so AB0104 gives 4. A
            // shorter or non-numeric version gives 0, which selects the base body-type lists
            // below.
            try { nApVersion = int.Parse(analysis.Machine.ApVersion.Substring(4, 2)); }
            catch (Exception) { nApVersion = 0; }
            sRet = sRet + analysis.Member.Name + sSpec; //0
            sRet = sRet + analysis.Member.IdNumber + sSpec;//1
            // AnalysisDate must have at least 12 characters in yyyyMMddHHmm order. It is written
            // as yyyy-MM-dd and HH:mm:00, and a shorter value makes Substring throw out of this
            // method.
            sRet = sRet + analysis.AnalysisDate.Substring(0, 4) + "-" + analysis.AnalysisDate.Substring(4, 2) + "-" + analysis.AnalysisDate.Substring(6, 2) + sSpec;//2
            sRet = sRet + analysis.AnalysisDate.Substring(8, 2) + ":" + analysis.AnalysisDate.Substring(10, 2) + ":00" + sSpec;//3
            sRet = sRet + analysis.Height + sSpec;//4
            sRet = sRet + analysis.Weight.Value + sSpec;//5
            sRet = sRet + analysis.Age + sSpec;//6
            sRet = sRet + analysis.Member.Sex + sSpec;//7
            sRet = sRet + analysis.Member.Phone + sSpec;//8
            sRet = sRet + analysis.Weight.BoundaryLow + sSpec;//9
            sRet = sRet + analysis.Weight.BoundaryTop + sSpec;//10
            sRet = sRet + analysis.Weight.BoundaryStandard + sSpec;//11
            sRet = sRet + analysis.LeanBodyMass.Value + sSpec;//12
            sRet = sRet + analysis.LeanBodyMass.BoundaryLow + sSpec;//13
            sRet = sRet + analysis.LeanBodyMass.BoundaryTop + sSpec;//14
            sRet = sRet + analysis.MuscleMass.Value + sSpec;//15
            sRet = sRet + analysis.MuscleMass.BoundaryLow + sSpec;//16
            sRet = sRet + analysis.MuscleMass.BoundaryTop + sSpec;//17
            sRet = sRet + analysis.TotBodyWater.Value + sSpec;//18
            sRet = sRet + analysis.TotBodyWater.BoundaryLow + sSpec;//19
            sRet = sRet + analysis.TotBodyWater.BoundaryTop + sSpec;//20
            sRet = sRet + analysis.Protein.Value + sSpec;//21
            sRet = sRet + analysis.Protein.BoundaryLow + sSpec;//22
            sRet = sRet + analysis.Protein.BoundaryTop + sSpec;//23
            // Only an ApVersion whose text after the first two characters is exactly 0104, such as
            // AB0104, takes the MINERAL2 columns. An ApVersion shorter than two characters throws
            // here, because this Substring is not inside a try like the parse above.
            if (analysis.Machine.ApVersion.Substring(2).Equals("0104"))
            {
                sRet = sRet + analysis.MINERAL2 + sSpec;//24
                sRet = sRet + analysis.MINERAL2_LOW + sSpec;//25
                sRet = sRet + analysis.MINERAL2_HIG + sSpec;//26
            }
            else
            {
                sRet = sRet + analysis.Mineral.Value + sSpec; //24
                sRet = sRet + analysis.Mineral.BoundaryLow + sSpec; //25
                sRet = sRet + analysis.Mineral.BoundaryTop + sSpec; //26
            }
            sRet = sRet + analysis.BodyFatMass.Value + sSpec;//27
            sRet = sRet + analysis.BodyFatMass.BoundaryLow + sSpec;//28
            sRet = sRet + analysis.BodyFatMass.BoundaryTop + sSpec;//29
            sRet = sRet + analysis.SkelMusMass.Value + sSpec; //30
            sRet = sRet + analysis.SkelMusMass.BoundaryLow + sSpec;//31
            sRet = sRet + analysis.SkelMusMass.BoundaryTop + sSpec;//32
            sRet = sRet + analysis.BodyMassIdx.Value + sSpec;//33
            sRet = sRet + analysis.BodyMassIdx.BoundaryLow + sSpec;//34
            sRet = sRet + analysis.BodyMassIdx.BoundaryTop + sSpec;//35
            sRet = sRet + analysis.BodyFatRate.Value + sSpec;//36
            sRet = sRet + analysis.BodyFatRate.BoundaryLow + sSpec;//37
            sRet = sRet + analysis.BodyFatRate.BoundaryTop + sSpec;//38
            sRet = sRet + analysis.WaistHipRatio.Value + sSpec;//39
            sRet = sRet + analysis.WaistHipRatio.BoundaryLow + sSpec;//40
            sRet = sRet + analysis.WaistHipRatio.BoundaryTop + sSpec;//41
            sRet = sRet + analysis.WaistHipRatio.Level + sSpec;//42
            sRet = sRet + analysis.VisFatArea.Value + sSpec;//43
            sRet = sRet + analysis.VisFatArea.BoundaryLow + sSpec;//44
            sRet = sRet + analysis.VisFatArea.BoundaryTop + sSpec;//45
            // Left and right arm share one pair of boundaries, and so do left and right leg, so
            // columns 47-48 repeat as 50-51 and 53-54 repeat as 56-57. The fat-mass block below
            // does the same.
            sRet = sRet + analysis.MuscleMass.ArmLeftValue + sSpec;//46
            sRet = sRet + analysis.MuscleMass.ArmBoundaryLow + sSpec;//47
            sRet = sRet + analysis.MuscleMass.ArmBoundaryTop + sSpec;//48
            sRet = sRet + analysis.MuscleMass.ArmRightValue + sSpec;//49
            sRet = sRet + analysis.MuscleMass.ArmBoundaryLow + sSpec;//50
            sRet = sRet + analysis.MuscleMass.ArmBoundaryTop + sSpec;//51
            sRet = sRet + analysis.MuscleMass.LegLeftValue + sSpec;//52
            sRet = sRet + analysis.MuscleMass.LegBoundaryLow + sSpec;//53
            sRet = sRet + analysis.MuscleMass.LegBoundaryTop + sSpec;//54
            sRet = sRet + analysis.MuscleMass.LegRightValue + sSpec;//55
            sRet = sRet + analysis.MuscleMass.LegBoundaryLow + sSpec;//56
            sRet = sRet + analysis.MuscleMass.LegBoundaryTop + sSpec;//57
            sRet = sRet + analysis.MuscleMass.TrunkValue + sSpec;//58
            sRet = sRet + analysis.MuscleMass.TrunkBoundaryLow + sSpec;//59
            sRet = sRet + analysis.MuscleMass.TrunkBoundaryTop + sSpec;//60
            sRet = sRet + analysis.BodyFatMass.ArmLeftValue + sSpec;//61
            sRet = sRet + analysis.BodyFatMass.ArmBoundaryLow + sSpec;//62
            sRet = sRet + analysis.BodyFatMass.ArmBoundaryTop + sSpec;//63
            sRet = sRet + analysis.BodyFatMass.ArmRightValue + sSpec;//64
            sRet = sRet + analysis.BodyFatMass.ArmBoundaryLow + sSpec;//65
            sRet = sRet + analysis.BodyFatMass.ArmBoundaryTop + sSpec;//66
            sRet = sRet + analysis.BodyFatMass.LegLeftValue + sSpec;//67
            sRet = sRet + analysis.BodyFatMass.LegBoundaryLow + sSpec;//68
            sRet = sRet + analysis.BodyFatMass.LegBoundaryTop + sSpec;//69
            sRet = sRet + analysis.BodyFatMass.LegRightValue + sSpec;//70
            sRet = sRet + analysis.BodyFatMass.LegBoundaryLow + sSpec;//71
            sRet = sRet + analysis.BodyFatMass.LegBoundaryTop + sSpec;//72
            sRet = sRet + analysis.BodyFatMass.TrunkValue + sSpec;//73
            sRet = sRet + analysis.BodyFatMass.TrunkBoundaryLow + sSpec;//74
            sRet = sRet + analysis.BodyFatMass.TrunkBoundaryTop + sSpec;//75

            //체형
            if (analysis.Machine.MachineCode.Equals("I3"))
            {
                // For I3, state 0 uses the child grid, state 1 the adult grid, and state 2 picks
                // between them by age under 18. Any other state leaves the field empty.
                if (analysis.KikoKidsState == 0) { sRet = sRet + GetOldResultSheetKikoBodyType(analysis, lstBodyTypeI3Kide) + sSpec; }//76 체형명
                else if (analysis.KikoKidsState == 1) { sRet = sRet + GetOldResultSheetBodyType(analysis, lstBodyTypeXSP, lstBodyTypeX7, lstBodyTypeI3) + sSpec; }//76 체형명
                else if (analysis.KikoKidsState == 2) { if (GetRealAge(analysis.Member.Birthday, analysis.AnalysisDate) < 18) { sRet = sRet + GetOldResultSheetKikoBodyType(analysis, lstBodyTypeI3Kide) + sSpec; } else { sRet = sRet + GetOldResultSheetBodyType(analysis, lstBodyTypeXSP, lstBodyTypeX7, lstBodyTypeI3) + sSpec; } }//76 체형명
                else { sRet = sRet + string.Empty + sSpec; }
            }
            else if (analysis.Machine.MachineCode.Equals("XT") || analysis.Machine.MachineCode.Equals("X7"))
            { sRet = sRet + GetOldResultSheetBodyType(analysis, lstBodyTypeXSP, lstBodyTypeX7, lstBodyTypeI3) + sSpec; }//76 체형명
            else if (nApVersion >= 2) //0-X 1-X 2-Y 3-Y 4-Y 5-Y 6-Y 7-Y 8-Z 9-Z :-N
            {
                // An empty KikoFatXy is checked first because Last() would throw on it; it takes
                // the Smart list at FatType minus one, so FatType 1 gives entry 0. A last
                // character of N in either case, or FatType 0, leaves the field empty.
                if (analysis.KikoFatXy.Equals(string.Empty)) { sRet = sRet + lstBodyTypeSmart[analysis.FatType - 1] + sSpec; }//76 체형명                
                else if (analysis.KikoFatXy.ToUpper().Last().Equals('N') || analysis.FatType == 0) { sRet = sRet + string.Empty + sSpec; }//76 체형명                
                else if (analysis.KikoKidsState == 0) { sRet = sRet + lstBodyType12Kide[int.Parse(analysis.KikoFatXy.Last().ToString())] + sSpec; }//76 체형명                
                else if (analysis.KikoKidsState == 1) { sRet = sRet + lstBodyType12Adult[analysis.FatType - 1] + sSpec; }//76 체형명                
                else if (analysis.KikoKidsState == 3) { sRet = sRet + lstBodyTypeSmart[analysis.FatType - 1] + sSpec; }//76 체형명                
                else
                {
                    // States other than 0, 1 and 3 choose by age, with under 18 taking the child
                    // list. This needs a Birthday in yyyyMMdd form, or GetRealAge throws.
                    if (GetRealAge(analysis.Member.Birthday, analysis.AnalysisDate) < 18)
                    { sRet = sRet + lstBodyType12Kide[int.Parse(analysis.KikoFatXy.Last().ToString())] + sSpec; }//76 체형명                
                    else { sRet = sRet + lstBodyType12Adult[analysis.FatType - 1] + sSpec; }//76 체형명                
                }
            }
            else
            {
                // Same decision chain as above, but using the base adult and child lists for
                // versions below 2.
                if (analysis.KikoFatXy.Equals(string.Empty)) { sRet = sRet + lstBodyTypeSmart[analysis.FatType - 1] + sSpec; }//76 체형명                
                else if (analysis.KikoFatXy.ToUpper().Last().Equals('N') || analysis.FatType == 0) { sRet = sRet + string.Empty + sSpec; }//76 체형명                
                else if (analysis.KikoKidsState == 0) { sRet = sRet + lstBodyTypeKide[int.Parse(analysis.KikoFatXy.Last().ToString())] + sSpec; }//76 체형명                
                else if (analysis.KikoKidsState == 1) { sRet = sRet + lstBodyTypeAdult[analysis.FatType - 1] + sSpec; }//76 체형명                
                else if (analysis.KikoKidsState == 3) { sRet = sRet + lstBodyTypeSmart[analysis.FatType - 1] + sSpec; }//76 체형명                
                else
                {
                    if (GetRealAge(analysis.Member.Birthday, analysis.AnalysisDate) < 18)
                    { sRet = sRet + lstBodyTypeKide[int.Parse(analysis.KikoFatXy.Last().ToString())] + sSpec; }//76 체형명       
                    else
                    { sRet = sRet + lstBodyTypeAdult[analysis.FatType - 1] + sSpec; }//76 체형명                
                }
            }

            sRet = sRet + analysis.BodyAge + sSpec;//77
            sRet = sRet + analysis.BasalMetabolicRate + sSpec;//78
            sRet = sRet + analysis.Calory + sSpec;//79
            sRet = sRet + analysis.BodyCell.Value + sSpec;//80
            sRet = sRet + analysis.VisceralFat.Value + sSpec;//81
            sRet = sRet + analysis.Fat + sSpec;//82
            sRet = sRet + analysis.WaistMeasurement + sSpec;//83
            sRet = sRet + analysis.TotalScore + sSpec;//84
            sRet = sRet + analysis.Weight.WeightRecommend + sSpec;//85
            sRet = sRet + analysis.Weight.ControlValue + sSpec;//86
            sRet = sRet + analysis.MuscleMass.ControlValue + sSpec;//87
            sRet = sRet + analysis.BodyFatMass.ControlValue + sSpec;//88
            sRet = sRet + analysis.Edema.Value + sSpec;//89
            sRet = sRet + analysis.Edema.BoundaryLow + sSpec;//90
            sRet = sRet + analysis.Edema.BoundaryTop + sSpec;//91

            sRet = sRet + analysis.ImpedanceQuantity + sSpec;//92
            // Columns 93 to 97 each pack six readings from 1k to 1m joined and ended by ^, as
            // a^b^c^d^e^f^, before the separator.
            sRet = sRet + analysis.Impedance.LeftHand1k + "^" + analysis.Impedance.LeftHand5k + "^" + analysis.Impedance.LeftHand50k + "^" + analysis.Impedance.LeftHand250k + "^" + analysis.Impedance.LeftHand550k + "^" + analysis.Impedance.LeftHand1m + "^" + sSpec;
            sRet = sRet + analysis.Impedance.RightHand1k + "^" + analysis.Impedance.RightHand5k + "^" + analysis.Impedance.RightHand50k + "^" + analysis.Impedance.RightHand250k + "^" + analysis.Impedance.RightHand550k + "^" + analysis.Impedance.RightHand1m + "^" + sSpec;
            sRet = sRet + analysis.Impedance.LeftFoot1k + "^" + analysis.Impedance.LeftFoot5k + "^" + analysis.Impedance.LeftFoot50k + "^" + analysis.Impedance.LeftFoot250k + "^" + analysis.Impedance.LeftFoot550k + "^" + analysis.Impedance.LeftFoot1m + "^" + sSpec;
            sRet = sRet + analysis.Impedance.RightFoot1k + "^" + analysis.Impedance.RightFoot5k + "^" + analysis.Impedance.RightFoot50k + "^" + analysis.Impedance.RightFoot250k + "^" + analysis.Impedance.RightFoot550k + "^" + analysis.Impedance.RightFoot1m + "^" + sSpec;
            sRet = sRet + analysis.Impedance.Trunk1k + "^" + analysis.Impedance.Trunk5k + "^" + analysis.Impedance.Trunk50k + "^" + analysis.Impedance.Trunk250k + "^" + analysis.Impedance.Trunk550k + "^" + analysis.Impedance.Trunk1m + "^" + sSpec;
            sRet = sRet + analysis.Pressure.RightSystolicPressure + sSpec;//98
            sRet = sRet + analysis.Pressure.RightDiastolicPressure + sSpec;//99
            sRet = sRet + analysis.Pressure.LeftSystolicPressure + sSpec;//100
            sRet = sRet + analysis.Pressure.LeftDiastolicPressure + sSpec;//101
            sRet = sRet + analysis.Pressure.Pulse + sSpec;//102
            // Three extra columns. MeasureDataListData always turns them on.
            if (IsAddSMI) //EMS추가
            {
                sRet = sRet + analysis.SMI + sSpec; //추가
                sRet = sRet + analysis.ASMI + sSpec; //추가
                sRet = sRet + analysis.FFMI + sSpec; //추가
            }
            sRet = sRet + analysis.Machine.ApVersion + sSpec;
            // IsKgLb 1 or 3 labels the row lb/ft.in; 0 and every other value give kg/cm.
            if (analysis.Machine.IsKgLb == 0) { sRet = sRet + "kg/cm" + sSpec; }
            else if (analysis.Machine.IsKgLb == 1 || analysis.Machine.IsKgLb == 3) { sRet = sRet + "lb/ft.in" + sSpec; }
            else { sRet = sRet + "kg/cm" + sSpec; }
            sRet = sRet + analysis.Member.GroupName + sSpec;
            return sRet;
        }

        /// <summary>
        /// Maps the two-character FatXY grid position to a name for the XT, X7 and I3 codes. The
        /// three code checks are separate ifs, but the codes differ, so at most one applies. Any
        /// other code, or a position outside the tables, gives an empty string.
        /// </summary>
        private string GetOldResultSheetBodyType(Analysis analysis, List<string> lstBodyTypeXSP, List<string> lstBodyTypeX7, List<string> lstBodyTypeI3)
        {
            string sRet = string.Empty;
            int nFatY = 0;
            int nFatX = 0;
            string sFatXY = analysis.FatXY;
            // A FatXY shorter than two characters gives no type.
            if (sFatXY.Equals(string.Empty) || sFatXY.Length < 2)
            {
                sRet = string.Empty;
                return sRet;
            }
            // Protein and Mineral both at or below zero together with a fat rate below 3 also
            // gives no type.
            if (analysis.Protein.Value <= Decimal.Zero && analysis.Mineral.Value <= Decimal.Zero && analysis.BodyFatRate.Value < new Decimal(3))
            {
                sRet = string.Empty;
                return sRet;
            }
            // The first character is the y row, with ':' or ';' standing for 10. The second is the
            // x column, where any non-digit reads as 0 because TryParse sets its output to 0 when
            // it fails.
            if (sFatXY.Substring(0, 1).Equals(":") || sFatXY.Substring(0, 1).Equals(";")) { nFatY = 10; }
            else int.TryParse(sFatXY.Substring(0, 1), out nFatY); //y축     
            int.TryParse(sFatXY.Substring(1, 1), out nFatX); //x축
            // Rows fall in bands y 0-2, 3-7 and 8-9, and columns in pairs from x 0-1 to 8-9,
            // numbering entries 0 to 14 left to right; 47 gives y 4, x 7, entry 8. Row 10 counts
            // down from 19 to 15, with x 4 to 6 sharing entry 17.
            if (analysis.Machine.MachineCode.Equals("XT"))
            {
                switch (nFatY)//y축
                {
                    case 0: case 1: case 2:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeXSP[0]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeXSP[1]; break;
                            case 4: case 5:
                                sRet = lstBodyTypeXSP[2]; break;
                            case 6: case 7:
                                sRet = lstBodyTypeXSP[3]; break;
                            case 8: case 9:
                                sRet = lstBodyTypeXSP[4]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 3: case 4: case 5: case 6: case 7:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeXSP[5]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeXSP[6]; break;
                            case 4: case 5:
                                sRet = lstBodyTypeXSP[7]; break;
                            case 6: case 7:
                                sRet = lstBodyTypeXSP[8]; break;
                            case 8: case 9:
                                sRet = lstBodyTypeXSP[9]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 8: case 9:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeXSP[10]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeXSP[11]; break;
                            case 4: case 5:
                                sRet = lstBodyTypeXSP[12]; break;
                            case 6: case 7:
                                sRet = lstBodyTypeXSP[13]; break;
                            case 8: case 9:
                                sRet = lstBodyTypeXSP[14]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 10:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeXSP[19]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeXSP[18]; break;
                            case 4: case 5: case 6:
                                sRet = lstBodyTypeXSP[17]; break;
                            case 7: case 8:
                                sRet = lstBodyTypeXSP[16]; break;
                            case 9:
                                sRet = lstBodyTypeXSP[15]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    default:
                        sRet = string.Empty; break;
                }
            }
            // Many cells share names. x 0-3 gives entry 0 for y 0, entry 1 for y 1-2, and entries
            // 3 and 2 for y 3-7. x 4 and above gives 4 up to y 7. From y 8 up, entries 5 to 9 are
            // used, with x 2-3 giving 9.
            if (analysis.Machine.MachineCode.Equals("X7"))
            {
                switch (nFatY)//y축
                {
                    case 0:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeX7[0]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeX7[0]; break;
                            case 4: case 5: case 6: case 7: case 8: case 9:
                                sRet = lstBodyTypeX7[4]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 1: case 2:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeX7[1]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeX7[1]; break;
                            case 4: case 5: case 6: case 7: case 8: case 9:
                                sRet = lstBodyTypeX7[4]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 3: case 4: case 5: case 6: case 7:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeX7[3]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeX7[2]; break;
                            case 4: case 5: case 6: case 7: case 8: case 9:
                                sRet = lstBodyTypeX7[4]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 8:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeX7[5]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeX7[9]; break;
                            case 4: case 5:
                                sRet = lstBodyTypeX7[6]; break;
                            case 6: case 7:
                                sRet = lstBodyTypeX7[7]; break;
                            case 8: case 9:
                                sRet = lstBodyTypeX7[8]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 9: case 10:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeX7[5]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeX7[9]; break;
                            case 4: case 5: case 6: case 7:
                                sRet = lstBodyTypeX7[7]; break;
                            case 8: case 9:
                                sRet = lstBodyTypeX7[8]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    default:
                        sRet = string.Empty; break;
                }
            }
            // Three bands on each axis fill a 3x3 table whose entries count down within each y
            // band; 92 gives y 9, x 2, entry 7.
            if (analysis.Machine.MachineCode.Equals("I3"))
            {
                switch (nFatY)//y축
                {
                    case 0: case 1: case 2:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeI3[2]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeI3[1]; break;
                            case 4: case 5: case 6: case 7: case 8: case 9:
                                sRet = lstBodyTypeI3[0]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 3: case 4: case 5: case 6: case 7:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeI3[5]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeI3[4]; break;
                            case 4: case 5: case 6: case 7: case 8: case 9:
                                sRet = lstBodyTypeI3[3]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    case 8: case 9: case 10:
                        switch (nFatX)//x축
                        {
                            case 0: case 1:
                                sRet = lstBodyTypeI3[8]; break;
                            case 2: case 3:
                                sRet = lstBodyTypeI3[7]; break;
                            case 4: case 5: case 6: case 7: case 8: case 9:
                                sRet = lstBodyTypeI3[6]; break;
                            default:
                                sRet = string.Empty; break;
                        }
                        break;
                    default:
                        sRet = string.Empty; break;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Uses the same parsing and guards as the old-sheet method, but reads KikoFatXy and
        /// switches on x first. The entry is 3 times the x band plus the y band, where x 4 and x
        /// 5-9 fall in the same band; 85 gives x 5, y 8, entry 8.
        /// </summary>
        private string GetOldResultSheetKikoBodyType(Analysis analysis, List<string> lstBodyTypeI3Kide)
        {
            string sRet = string.Empty;
            int nFatY = 0;
            int nFatX = 0;
            string sFatXY = analysis.KikoFatXy;
            if (sFatXY.Equals(string.Empty) || sFatXY.Length < 2)
            {
                sRet = string.Empty;
                return sRet;
            }
            if (analysis.Protein.Value <= Decimal.Zero && analysis.Mineral.Value <= Decimal.Zero && analysis.BodyFatRate.Value < new Decimal(3))
            {
                sRet = string.Empty;
                return sRet;
            }
            if (sFatXY.Substring(0, 1).Equals(":") || sFatXY.Substring(0, 1).Equals(";")) { nFatY = 10; }
            else int.TryParse(sFatXY.Substring(0, 1), out nFatY); //y축     
            int.TryParse(sFatXY.Substring(1, 1), out nFatX); //x축
            switch (nFatX)//x축
            {
                case 0: case 1:
                    switch (nFatY)//y축
                    {
                        case 0: case 1: case 2:
                            sRet = lstBodyTypeI3Kide[0]; break;
                        case 3: case 4: case 5: case 6: case 7:
                            sRet = lstBodyTypeI3Kide[1]; break;
                        case 8: case 9: case 10:
                            sRet = lstBodyTypeI3Kide[2]; break;
                        default:
                            sRet = string.Empty; break;
                    }
                    break;
                case 2: case 3:
                    switch (nFatY)//y축
                    {
                        case 0: case 1: case 2:
                            sRet = lstBodyTypeI3Kide[3]; break;
                        case 3: case 4: case 5: case 6: case 7:
                            sRet = lstBodyTypeI3Kide[4]; break;
                        case 8: case 9: case 10:
                            sRet = lstBodyTypeI3Kide[5]; break;
                        default:
                            sRet = string.Empty; break;
                    }
                    break;
                case 4:
                    switch (nFatY)//y축
                    {
                        case 0: case 1: case 2:
                            sRet = lstBodyTypeI3Kide[6]; break;
                        case 3: case 4: case 5: case 6: case 7:
                            sRet = lstBodyTypeI3Kide[7]; break;
                        case 8: case 9: case 10:
                            sRet = lstBodyTypeI3Kide[8]; break;
                        default:
                            sRet = string.Empty; break;
                    }
                    break;
                case 5: case 6: case 7: case 8: case 9:
                    switch (nFatY)//y축
                    {
                        case 0: case 1: case 2:
                            sRet = lstBodyTypeI3Kide[6]; break;
                        case 3: case 4: case 5: case 6: case 7:
                            sRet = lstBodyTypeI3Kide[7]; break;
                        case 8: case 9: case 10:
                            sRet = lstBodyTypeI3Kide[8]; break;
                        default:
                            sRet = string.Empty; break;
                    }
                    break;
                default:
                    sRet = string.Empty; break;
            }
            return sRet;
        }

        /// <summary>
        /// Counts completed years of age at the time of analysis. Both strings must match their
        /// formats exactly or ParseExact throws, and GetMeasureDataSave does not catch that.
        /// </summary>
        private int GetRealAge(string birthDay, string analysisDate)
        {
            DateTime dtBirthDay = DateTime.ParseExact(birthDay, "yyyyMMdd", null);
            DateTime dtAnalysis = DateTime.ParseExact(analysisDate, "yyyyMMddHHmm", null);
            int nRet = dtAnalysis.Year - dtBirthDay.Year;
            // AddYears(-nRet) moves the analysis date back by the year difference. If the birth
            // date is still later than that, this year's birthday has not yet come, so one year is
            // taken off.
            if (dtBirthDay > dtAnalysis.AddYears(-nRet))
            {
                nRet--;
            }
            return nRet;
        }

    }
}
