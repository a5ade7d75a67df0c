/*
 * Handles member lookup, creation, update, soft deletion and listing against a remote Firebird
 * database. Member lookups match the IsKgLb value held by this instance and skip rows whose IsDel
 * flag is set. Reads and deletes run hand-written SQL through the FbConnection kept in _database.
 * ModifyFind, FindAvailableIdNumber, MakeNewMemberId, Create and Update instead go through the
 * base class's RemoteDbMember set, Entry and SaveChanges. A found member comes back with its
 * latest analysis and memo, gathered by three queries in turn, and the callback overloads finish
 * their work before handing the result to a new thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Data;
using System.Threading;
using System.Collections.ObjectModel;
using System.Data.Entity.Validation;
using Braledor.Api.Model;
using FirebirdSql.Data.FirebirdClient;
using RestSharp;


namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// 온라인접속모드일경우 원격 DB로부터 데이타를 처리한다.
    /// </summary>
    class MemberRemoteDbApi : RemoteDbApiDbSet, IMemberApi
    {
        /// <summary>
        /// 회원 Collection 이름.
        /// </summary>
        public const string CollectionName = "Members";

        /// <summary>
        /// Written only by the Find(centerId, id) overload. That overload copies the latest
        /// analysis StdDate here and also passes it to GLOBAL_VAR's Set_GlobalStdDate; every other
        /// method leaves this field unchanged.
        /// </summary>
        public string m_strMeasDate;            ///<자동입력_20180507_추가 : 측정일시 저장할 글로벌, 최조에 Find에서 리스트에 추가되면서 저장, 이후 스캔시 리시틀테이블 조회하여 가장 최근 저장된 날짜를 비교하여 쓴다.

        // 서버컨텍스트 서버접속 DB 정보
        private FirebirdSql.Data.FirebirdClient.FbConnection _database;

        /// <summary>
        /// 생성자.
        /// </summary>
        /// <param name="database">Firebird 데이터베이스 연결.</param>
        public MemberRemoteDbApi(FirebirdSql.Data.FirebirdClient.FbConnection database, string TmpIsKgLb)
            : base(database, TmpIsKgLb, false)
        {
            // Keeps the same connection that the base class received so the raw FbCommand queries
            // below run on it. The base also receives TmpIsKgLb and false, and the IsKgLb filter
            // used throughout is not declared in this class.
            this._database = database;
        }

        /// <summary>
        /// 대상을 찾는다.
        /// </summary>
        /// <param name="memberId">아이디.</param>
        /// <returns>대상.</returns>
        public IRestResponse<Model.Member> Find(string memberId)
        {
            // Looks a member up by MemberId in three steps: the rmem row, then the most recent
            // analysis, then the memo stored for that analysis date. Only a missing rmem row
            // changes the outcome to NoContent. An empty result or a failure in the later steps
            // still returns OK, with RecentActivity left null or ShortMemo left empty.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi Find(string memberId)");

            int nReaderCnt = 0;
            int nPreCnt = 0;

            // Values are bound as parameters below, so memberId never becomes part of the SQL
            // text. A null memberId is bound as the empty string.
            string strQuery = " SELECT *" +
                                    " FROM rmem " +
                                    " where rmem.\"IsDel\" = 0 " +
                                    " AND rmem.\"IsKgLb\" = @IsKgLb " +
                                    " AND (" +
                                    "     rmem.\"MemberId\" = @MemberId " +
                                    " )";

            string pszIsKgLb = string.Empty;
            // ret is filled only if a row is read; when none is, it is discarded and NoContent is
            // returned instead.
            Member ret = new Member();

            using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, this._database))
            {
                CMD.Parameters.AddWithValue("@IsKgLb", IsKgLb ?? string.Empty);
                CMD.Parameters.AddWithValue("@MemberId", memberId ?? string.Empty);
                // Exceptions from this first query, including a failed cast while copying columns,
                // are not caught in this method and reach the caller.
                FbDataReader reader = CMD.ExecuteReader();
                // Only the first returned row is copied; the break at the end stops the loop after
                // one row even if several active rows share this MemberId and IsKgLb.
                while (reader.Read())
                {
                    pszIsKgLb = reader["IsKgLb"].ToString();
                    ret.MemberId = reader["MemberId"].ToString();                   // 아이디
                    ret.IdNumber = reader["IdNumber"].ToString();                   // 회원번호
                    ret.Name = reader["Name"].ToString();                           // 이름
                    ret.Birthday = reader["Birthday"].ToString();                   // 생일 (예: 19780415)
                    ret.Sex = reader["Sex"].ToString();                             // 성별 (남:0, 여:1)                        
                    // The (decimal) cast unboxes the column value directly, so it succeeds only
                    // when the provider returns a decimal. A NULL column arrives as DBNull and
                    // throws InvalidCastException; the same holds for the other decimal casts and
                    // for the (int) cast of user_activity.
                    ret.Height = (decimal)reader["Height"];                         // 신장
                    ret.GroupName = reader["GroupName"].ToString();                 // 분류
                    ret.Email = reader["Email"].ToString();                         // 이메일
                    ret.Phone = reader["Phone"].ToString();                         // 전화번호
                    ret.StandardWeight = (decimal)reader["StandardWeight"];         // 표준체중
                    ret.Weight = (decimal)reader["Weight"];                         // 현재체중
                    ret.GoalWeight = (decimal)reader["GoalWeight"];                 // 목표체중
                    ret.GoalDate = reader["GoalDate"].ToString();                   // 목표날짜
                    ret.Priority = reader["Priority"].ToString();                   // 우선순위
                    ret.JoinDate = reader["JoinDate"].ToString();                   // 가입일
                    ret.UpdateDate = reader["UpdateDate"].ToString();               // 변경일

                    ret.PlayerGroup = reader["PlayerGroup"].ToString();             ///<경기단체
                    ret.PlayerNumber = reader["PlayerNumber"].ToString();           ///<경기번호
                    ret.PlayerPosition = reader["PlayerPosition"].ToString();       ///<경기포지션

                    // Cleared here and filled only at the end of the method, once the analysis and
                    // memo queries have run.
                    ret.RecentActivity = null;                                      // 최근 측정 데이터

                    ret.neis_hakyunyear = reader["neis_hakyunyear"].ToString();             ///<학년도
                    ret.neis_gwajungname = reader["neis_gwajungname"].ToString();           ///<과정명
                    ret.neis_gyeyualname = reader["neis_gyeyualname"].ToString();           ///<계열명
                    ret.neis_hakyun = reader["neis_hakyun"].ToString();                     ///<학년
                    ret.neis_hakgwaname = reader["neis_hakgwaname"].ToString();             ///<학과명
                    ret.neis_banname = reader["neis_banname"].ToString();                       ///<반명
                    ret.neis_bancode = reader["neis_bancode"].ToString();                       ///<반코드
                    ret.neis_hakbunnumber = reader["neis_hakbunnumber"].ToString();             ///<학번
                    ret.user_activity = (int)reader["user_activity"];                           ///<활동량
                    ret.ACCESSIONNUMBER = reader["ACCESSIONNUMBER"].ToString();                 ///<대학생 학번

                    // The same IsKgLb text is kept in pszIsKgLb so the RecentActivity built later
                    // carries the value read from this row.
                    ret.IsKgLb = pszIsKgLb;
                    nReaderCnt++;
                    break;
                }
            }
            // Because of the break, nReaderCnt is either 0 or 1, so this tests whether any active
            // member row matched.
            if (nReaderCnt == 0)
            {
                // 데이타가 존재하지 않습니다.
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.NoContent
                };
            }

            // Joins aany rows for this member to six measurement rows through their *_Id columns,
            // newest AnalysisDate first, and FIRST 1 SKIP 0 keeps only the newest. An analysis
            // whose referenced row is missing from any of the six tables drops out of the join.
            // This query filters by MEMBERID alone, not by IsKgLb.
            string strQuery2 =
                    " SELECT FIRST 1 SKIP 0 " +

                        " aany.\"AnalysisDate\" as \"AnalysisDate\", " +
                        " aany.\"IdNumber\" as \"IdNumber\", " +

                        " asmm.\"Value\" as \"smm_value\", " +
                        " aslm.\"Value\" as \"slm_value\", " +
                        " ambf.\"Value\" as \"mbf_value\", " +
                        " albm.\"Value\" as \"lbm_value\", " +
                        " atbw.\"Value\" as \"tbw_value\", " +
                        " awgt.\"Value\" as \"wgt_value\", " +
                        " awgt.\"WeightRecommend\" as \"wgt_recommend\" " +

                        " FROM aany, asmm, aslm, " +
                            " albm, atbw, " +
                            " awgt, ambf " +
                        " WHERE aany.\"IsDel\" = 0 " +
                            "   and aany.\"SkelMusMass_Id\" = asmm.\"Id\" " +
                            "   and aany.\"MuscleMass_Id\" = aslm.\"Id\" " +
                            "   and aany.\"BodyFatMass_Id\" = ambf.\"Id\" " +
                            "   and aany.\"LeanBodyMass_Id\" = albm.\"Id\" " +
                            "   and aany.\"TotBodyWater_Id\" = atbw.\"Id\" " +
                            "   and aany.\"Weight_Id\" = awgt.\"Id\" " +
                            "   and aany.\"MEMBERID\" = @MemberId " +
                            " ORDER BY aany.\"AnalysisDate\" DESC ";
                        
            // recword stays null when no analysis row comes back or the query throws, and the
            // member is then returned without RecentActivity.
            RecentActivity recword = null;
            nPreCnt = 0;

            using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery2, this._database))
            {
                // Any exception in this block, for example a DBNull measurement value failing its
                // decimal cast, is absorbed by the empty catch and leaves recword as it was.
                try
                {
                    CMD.Parameters.AddWithValue("@MemberId", memberId ?? string.Empty);
                    FbDataReader reader = CMD.ExecuteReader();
                    while (reader.Read())
                    {
                        // StdDate is the AnalysisDate text with "00" appended; an AnalysisDate
                        // read as "X" becomes "X00". The memo lookup below therefore finds a memo
                        // only if ammo.StdDate was stored in that same extended form.
                        recword = new Model.RecentActivity
                        {
                            MemberId = memberId,
                            StdDate = reader["AnalysisDate"].ToString()+"00",
                            ShortMemo = "",
                            SkeletalMuscleMass = (decimal)reader["smm_value"],
                            MuscleMass = (decimal)reader["slm_value"],
                            LeanBodyMass = (decimal)reader["lbm_value"],
                            TotalBodyWater = (decimal)reader["tbw_value"],
                            WeightRecommend = (decimal)reader["wgt_recommend"],
                            IsKgLb = pszIsKgLb
                        };
                        nPreCnt++;
                    }
                }
                catch
                {
                }
            }

            // nPreCnt becomes non-zero only after a row was read and recword assigned, so recword
            // is non-null inside this block.
            if (nPreCnt > 0)
            {
                // Fetches the memo text stored under this member and the derived StdDate.
                string strQuery3 = " SELECT ammo.\"Content\" from ammo where ammo.\"MemberId\" = @MemberId AND ammo.\"StdDate\" = @StdDate";

                using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery3, this._database))
                {
                    try
                    {
                        CMD.Parameters.AddWithValue("@MemberId", recword.MemberId ?? string.Empty);
                        CMD.Parameters.AddWithValue("@StdDate", recword.StdDate ?? string.Empty);
                        FbDataReader reader = CMD.ExecuteReader();
                        // The first memo row wins. When there is no row, ShortMemo keeps the empty
                        // string it was given when recword was built.
                        while (reader.Read())
                        {
                            recword.ShortMemo = reader[0].ToString();
                            break;
                        }

                        // A failure to close the reader is ignored. The outer catch likewise
                        // ignores query failures, which leave the memo empty.
                        try { reader.Close(); }
                        catch { }
                    }
                    catch
                    {
                    }
                }
            }

            // Attached at the end, so every path past the member query returns OK with whatever
            // analysis data was gathered, possibly none.
            ret.RecentActivity = recword;


            return new RemoteResponse<Model.Member>
            {
                StatusCode = HttpStatusCode.OK,
                Data = ret
            };
        }


        /// <summary>
        /// 대상을 찾는다.
        /// </summary>
        /// <param name="centerId">센터.</param>
        /// <param name="id">회원번호.</param>
        /// <returns>대상.</returns>
        public IRestResponse<Model.Member> Find(string centerId, string id)
        {
            // Runs the same three-step lookup as Find(memberId), but matches the member by
            // IdNumber instead of MemberId and keys the later queries by the MemberId read from
            // that row. It also records the latest analysis StdDate in m_strMeasDate and through
            // Set_GlobalStdDate.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi Find(string centerId, string id)");

            int nReaderCnt = 0;
            int nPreCnt = 0;

            // id passes through Get_userIdCharCheck first, and the returned string, not id itself,
            // is bound as @IdNumber.
            string tmptest1 = GLOBAL_VAR.gGLOBAL_VAR.Get_userIdCharCheck(id);

            string strQuery = " SELECT *" +
                                    " FROM rmem " +
                                    " where rmem.\"IsDel\" = 0 " +
                                    " AND rmem.\"IsKgLb\" = @IsKgLb " +
                                    "  AND (rmem.\"IdNumber\" = @IdNumber)";
            
            string pszIsKgLb = string.Empty;
            Member ret = new Member();

            using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, this._database))
            {
                CMD.Parameters.AddWithValue("@IsKgLb", IsKgLb ?? string.Empty);
                CMD.Parameters.AddWithValue("@IdNumber", tmptest1.ToString());
                FbDataReader reader = CMD.ExecuteReader();
                // As in the other overload, only the first matching row is copied and exceptions
                // raised here are not caught in this method.
                while (reader.Read())
                {
                    pszIsKgLb = reader["IsKgLb"].ToString();
                    ret.MemberId = reader["MemberId"].ToString();                   // 아이디
                    ret.IdNumber = reader["IdNumber"].ToString();                   // 회원번호
                    ret.Name = reader["Name"].ToString();                           // 이름
                    ret.Birthday = reader["Birthday"].ToString();                   // 생일 (예: 19780415)
                    ret.Sex = reader["Sex"].ToString();                             // 성별 (남:0, 여:1)                        
                    ret.Height = (decimal)reader["Height"];                         // 신장
                    ret.GroupName = reader["GroupName"].ToString();                 // 분류
                    ret.Email = reader["Email"].ToString();                         // 이메일
                    ret.Phone = reader["Phone"].ToString();                         // 전화번호
                    ret.StandardWeight = (decimal)reader["StandardWeight"];         // 표준체중
                    ret.Weight = (decimal)reader["Weight"];                         // 현재체중
                    ret.GoalWeight = (decimal)reader["GoalWeight"];                 // 목표체중
                    ret.GoalDate = reader["GoalDate"].ToString();                   // 목표날짜
                    ret.Priority = reader["Priority"].ToString();                   // 우선순위
                    ret.JoinDate = reader["JoinDate"].ToString();                   // 가입일
                    ret.UpdateDate = reader["UpdateDate"].ToString();               // 변경일

                    ret.PlayerGroup = reader["PlayerGroup"].ToString();             ///<경기단체
                    ret.PlayerNumber = reader["PlayerNumber"].ToString();           ///<경기번호
                    ret.PlayerPosition = reader["PlayerPosition"].ToString();       ///<경기포지션

                    ret.RecentActivity = null;                                      // 최근 측정 데이터

                    ret.neis_hakyunyear = reader["neis_hakyunyear"].ToString();             ///<학년도
                    ret.neis_gwajungname = reader["neis_gwajungname"].ToString();           ///<과정명
                    ret.neis_gyeyualname = reader["neis_gyeyualname"].ToString();           ///<계열명
                    ret.neis_hakyun = reader["neis_hakyun"].ToString();                     ///<학년
                    ret.neis_hakgwaname = reader["neis_hakgwaname"].ToString();             ///<학과명
                    ret.neis_banname = reader["neis_banname"].ToString();                       ///<반명
                    ret.neis_bancode = reader["neis_bancode"].ToString();                       ///<반코드
                    ret.neis_hakbunnumber = reader["neis_hakbunnumber"].ToString();             ///<학번
                    ret.user_activity = (int)reader["user_activity"];                           ///<활동량
                    ret.ACCESSIONNUMBER = reader["ACCESSIONNUMBER"].ToString();                 ///<대학생 학번

                    ret.IsKgLb = pszIsKgLb;
                    nReaderCnt++;
                    break;
                }
            }
            if (nReaderCnt == 0)
            {
                // 데이타가 존재하지 않습니다.
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.NoContent
                };
            }

            string strQuery2 =
                    " SELECT FIRST 1 SKIP 0 " +

                        " aany.\"AnalysisDate\" as \"AnalysisDate\", " +
                        " aany.\"IdNumber\" as \"IdNumber\", " +

                        " asmm.\"Value\" as \"smm_value\", " +
                        " aslm.\"Value\" as \"slm_value\", " +
                        " ambf.\"Value\" as \"mbf_value\", " +
                        " albm.\"Value\" as \"lbm_value\", " +
                        " atbw.\"Value\" as \"tbw_value\", " +
                        " awgt.\"Value\" as \"wgt_value\", " +
                        " awgt.\"WeightRecommend\" as \"wgt_recommend\" " +

                        " FROM aany, asmm, aslm, " +
                            " albm, atbw, " +
                            " awgt, ambf " +
                        " WHERE aany.\"IsDel\" = 0 " +
                            "   and aany.\"SkelMusMass_Id\" = asmm.\"Id\" " +
                            "   and aany.\"MuscleMass_Id\" = aslm.\"Id\" " +
                            "   and aany.\"BodyFatMass_Id\" = ambf.\"Id\" " +
                            "   and aany.\"LeanBodyMass_Id\" = albm.\"Id\" " +
                            "   and aany.\"TotBodyWater_Id\" = atbw.\"Id\" " +
                            "   and aany.\"Weight_Id\" = awgt.\"Id\" " +
                            "   and aany.\"MEMBERID\" = @MemberId " +
                            " ORDER BY aany.\"AnalysisDate\" DESC ";

            RecentActivity recword = null;
            nPreCnt = 0;

            using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery2, this._database))
            {
                try
                {
                    // Uses the MemberId from the matched row, so the analysis lookup is keyed by
                    // the stored member rather than by the IdNumber the caller passed.
                    CMD.Parameters.AddWithValue("@MemberId", ret.MemberId ?? string.Empty);
                    FbDataReader reader = CMD.ExecuteReader();
                    while (reader.Read())
                    {
                        recword = new Model.RecentActivity
                        {
                            MemberId = ret.MemberId,
                            StdDate = reader["AnalysisDate"].ToString()+"00",
                            ShortMemo = "",
                            SkeletalMuscleMass = (decimal)reader["smm_value"],
                            MuscleMass = (decimal)reader["slm_value"],
                            LeanBodyMass = (decimal)reader["lbm_value"],
                            TotalBodyWater = (decimal)reader["tbw_value"],
                            WeightRecommend = (decimal)reader["wgt_recommend"],
                            IsKgLb = pszIsKgLb
                        };
                        m_strMeasDate = recword.StdDate;                                                                    ///<자동입력_20180507_추가 : 측정일시 저장할 글로벌, 최조에 Find에서 리스트에 추가되면서 저장, 이후 스캔시 리시틀테이블 조회하여 가장 최근 저장된 날짜를 비교하여 쓴다.
                        // FIRST 1 means this line runs at most once. When no analysis exists,
                        // m_strMeasDate and the global setter are left untouched and keep whatever
                        // an earlier call stored.
                        GLOBAL_VAR.gGLOBAL_VAR.Set_GlobalStdDate(m_strMeasDate);
                        nPreCnt++;
                    }
                }
                catch
                {
                }
            }

            if (nPreCnt > 0)
            {
                string strQuery3 = " SELECT ammo.\"Content\" from ammo where ammo.\"MemberId\" = @MemberId AND ammo.\"StdDate\" = @StdDate";

                using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery3, this._database))
                {
                    try
                    {
                        CMD.Parameters.AddWithValue("@MemberId", recword.MemberId ?? string.Empty);
                        CMD.Parameters.AddWithValue("@StdDate", recword.StdDate ?? string.Empty);
                        FbDataReader reader = CMD.ExecuteReader();
                        // Read's result is not checked. When no memo row exists, reading column 0
                        // throws, the outer empty catch absorbs it, and ShortMemo stays empty.
                        reader.Read();
                        recword.ShortMemo = reader[0].ToString();

                        try { reader.Close(); }
                        catch { }
                    }
                    catch
                    {
                    }
                }
            }

            ret.RecentActivity = recword;

            return new RemoteResponse<Model.Member>
            {
                StatusCode = HttpStatusCode.OK,
                Data = ret
            };
        }

        /// <summary>
        /// 아이디로 대상을 찾는다.
        /// </summary>
        /// <param name="Oldid">기존 id</param>
        /// <param name="Newid">바뀔 id</param>
        /// <returns>대상</returns>
        public IRestResponse<Model.Member> ModifyFind(string Oldid, string Newid)
        {
            // Checks whether Newid is already used by another active member with the same IsKgLb;
            // the response carries only a status, Found for taken and NotFound for available. When
            // Newid equals Oldid, the IdNumber != Oldid term excludes every candidate, so an
            // unchanged number reports NotFound. Example: Oldid "7" and Newid "8" with an active
            // member numbered "8" gives Found.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi ModifyFind");

            // Starts as a new object rather than null. If every attempt below throws, the null
            // test later fails and the method reports Found.
            RemoteDbMember modifyfind = new RemoteDbMember();

            int nIndex = 0;
            // Retry loop. A success sets nIndex to 999, which ends the loop. Each exception is
            // passed with REQUEST_SLEEP to fuSleep and counts one attempt, and the loop stops once
            // REQUEST_NUM attempts have failed.
            do
            {
                try
                {
                    //++++원격디비는 추적기능이 해제되어 있기 때문에 AsNoTracking() 옵션을 제거
                    modifyfind = this.RemoteDbMember.FirstOrDefault(x => x.IdNumber == Newid
                                                                    && x.IdNumber != Oldid
                                                                    && x.IsDel == false
                                                                    && x.IsKgLb == IsKgLb);
                    nIndex = 999;
                }
                catch (Exception ex)
                {
                    fuSleep(REQUEST_SLEEP, ex);
                    nIndex++;
                }

            } while (nIndex < REQUEST_NUM);
            // True only when attempts ran out; a success leaves nIndex at 999 and skips this log.
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("ModifyFind(string Oldid, string Newid)", "nIndex > over");
            }

            if (modifyfind == null)
            {
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.NotFound
                };
            }

            return new RemoteResponse<Model.Member>
            {
                StatusCode = HttpStatusCode.Found
            };

        }

        /// <summary>
        /// 대상 중 가장 큰 회원 번호를 가진 회원을 찾는다.
        /// </summary>
        /// <returns>대상.</returns>
        public IRestResponse<object> FindAvailableIdNumber(string centerId)
        {
            // Proposes the next member number: the highest IdNumber among active members with the
            // same IsKgLb, compared as decimals, plus one. For numbers "9", "10" and "2", numeric
            // ordering picks 10 and returns 11, where string ordering would have picked "9". The
            // number is returned boxed as a decimal in Data with status OK.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi FindAvailableIdNumber");

            Decimal memberId = 0;

            RemoteDbMember ret = new RemoteDbMember();

            int nIndex = 0;
            // This loop makes at most two attempts, using the same 999-means-success convention as
            // the other retry loops.
            do
            {
                // ToList loads every member row into memory first, so the filter and the
                // Decimal.Parse ordering run in LINQ to Objects. An IdNumber that Decimal.Parse
                // rejects throws during ordering, that attempt counts as failed, and ret keeps its
                // previous value.
                try
                {
                    //++++원격디비는 추적기능이 해제되어 있기 때문에 AsNoTracking() 옵션을 제거
                    ret = this.RemoteDbMember.ToList()
                            .Where(x => x.IsDel == false && x.IsKgLb == IsKgLb)
                            .OrderBy(x => Decimal.Parse(x.IdNumber))
                            .LastOrDefault();          ///<Tablet의 경우 정렬을 뒤로 돌려서 추가할 예정이므로 마지막값을 구해서 +1을 한다 2018_0122

                    nIndex = 999;
                }
                catch (Exception ex)
                {
                    fuSleep(REQUEST_SLEEP, ex);
                    nIndex++;
                }

            } while (nIndex < 2);
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("FindAvailableIdNumber(string centerId)", "nIndex > over");
            }

            if (ret != null)
            {
                try
                {
                    // Reload refreshes the chosen entity from the database before its number is
                    // used; a failed reload is ignored and the in-memory IdNumber is used as is.
                    Entry(ret).Reload(); // 가장 최신의 데이터를 가져오기 위해 Reload를 실행함                    
                }
                catch 
                { 

                }
            }

            // 회원번호가 사용된 적이 없고, 최대값을 구할 수 없으면 0부터 시작하며, 그렇지 않은 경우에는 최대 회원번호에 1을 더한 값을 반환한다.
            try
            {
                // No active member gives 1, and a found member gives its number plus one, so
                // IdNumber "41" yields 42. Any parse failure falls to the catch and yields 0.
                if (ret != null)
                {
                    memberId = decimal.Parse(ret.IdNumber) + 1;
                }
                else
                {
                    memberId = 1;
                }
            }
            catch 
            {
                memberId = 0;
            }


            return new RemoteResponse<object>
            {
                StatusCode = HttpStatusCode.OK,
                Data = memberId
            };
        }

        /// <summary>
        /// 회원 아이디를 자동생성한다.
        /// </summary>
        /// <returns></returns>
        private string MakeNewMemberId()
        {
            // Builds a MemberId from the current local time down to milliseconds, followed by a
            // counter. It returns the first such id not used by an active member with the same
            // IsKgLb. Each attempt reads the clock again and issues one query.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi MakeNewMemberId");

            for (int i = 0; i < int.MaxValue; ++i)
            {
                // FFF omits trailing zero digits, so the length varies. The counter digits follow
                // the time text directly: with i = 2, a time text ending "...45" gives "...452".
                string memberId = DateTime.Now.ToString("yyyyMMddHHmmssFFF") + i;
                if (!this.RemoteDbMember.Where(x => x.MemberId == memberId && x.IsDel == false && x.IsKgLb == IsKgLb).Any())
                {
                    return memberId;
                }
            }

            // Reached only if every counter value up to int.MaxValue produced an id already in
            // use.
            return String.Empty;
        }

        /// <summary>
        /// 대상을 생성한다.
        /// </summary>
        /// <param name="centerId">센터</param>
        /// <param name="parameters">파라미터.</param>
        /// <returns>생성된 대상.</returns>
        public IRestResponse<Model.Member> Create(string centerId, Dictionary<string, object> parameters)
        {
            // Inserts a member from parameters after two checks: idNumber must be non-empty, or
            // BadRequest is returned, and must not belong to an active member with the same
            // IsKgLb, or NotFound is returned. JoinDate and UpdateDate share one invariant-culture
            // yyyyMMddHHmmss timestamp.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi Create");

            // The (string) cast makes a missing key throw KeyNotFoundException and a non-string
            // value throw InvalidCastException; neither is caught. A null value passes the cast
            // and is rejected here as BadRequest.
            if (String.IsNullOrEmpty((string)parameters["idNumber"]))
            {
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.BadRequest
                };
            }

            //++ 키 설정
            string idNumberTmp = (string)parameters["idNumber"];

            // An existing active member with this number makes the method return NotFound before
            // any MemberId is generated.
            if (this.RemoteDbMember.Where(x => x.IdNumber == idNumberTmp && x.IsDel == false && x.IsKgLb == IsKgLb).Any())
            {
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.NotFound
                };
            }

            // Runs only after both checks pass, so a rejected request issues no id queries.
            string memberId = MakeNewMemberId();

            //++ 이전 소스 대체
            string nowTime = DateTime.Now.ToString("yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);

            // Every key read here must be present with exactly the cast type. (decimal) and (int)
            // unbox, so a height boxed as double or a user_activity boxed as long throws
            // InvalidCastException, which is not caught.
            RemoteDbMember newParameters = new RemoteDbMember
            {
                MemberId = memberId, //++ 키 설정
                IdNumber = (string)parameters["idNumber"],
                Name = (string)parameters["name"],
                Birthday = (string)parameters["birthday"],
                Sex = (string)parameters["sex"],
                Height = (decimal)parameters["height"],
                GroupName = (string)parameters["groupName"],
                Email = (string)parameters["email"],
                Phone =(string)parameters["phone"],
                Weight = (decimal)parameters["weight"],
                GoalWeight = (decimal)parameters["goalWeight"],
                GoalDate = (string)parameters["goalDate"],
                Priority = (string)parameters["priority"],
                IsKgLb = (string)parameters["isKgLb"],

                //++경기단체 정보도 넣어줘야 한다.
                neis_hakyunyear = (string)parameters["neis_hakyunyear"],             ///<학년도
                neis_gwajungname = (string)parameters["neis_gwajungname"],           ///<과정명
                neis_gyeyualname = (string)parameters["neis_gyeyualname"],           ///<계열명
                neis_hakyun = (string)parameters["neis_hakyun"],                     ///<학년
                neis_hakgwaname = (string)parameters["neis_hakgwaname"],             ///<학과명
                neis_banname = (string)parameters["neis_banname"],                   ///<반명
                neis_bancode = (string)parameters["neis_bancode"],                   ///<반코드
                neis_hakbunnumber = (string)parameters["neis_hakbunnumber"],         ///<학번
                user_activity = (int)parameters["user_activity"],                   ///<활동량
                ACCESSIONNUMBER = (string)parameters["ACCESSIONNUMBER"],                      ///<접수번호

                JoinDate = nowTime,
                UpdateDate = nowTime
            };

            if (parameters.ContainsKey("isKgLb"))
            {
                newParameters.IsKgLb = (string)parameters["isKgLb"];
            }
            else 
            {
                newParameters.IsKgLb = "0";
            }

            // Only adds the entity to the set; nothing reaches the database until SaveChanges
            // below.
            this.RemoteDbMember.Add(newParameters);

            Model.Member response;

            // Both catch branches remove the pending entity from the set before returning, so a
            // later SaveChanges on the same context does not try to insert it again.
            try
            {
                SaveChanges();
            }
            catch (DbEntityValidationException dbEx)
            {
                // Logs each failing entity with its state and every property error, then reports
                // BadRequest.
                foreach (var validationErrors in dbEx.EntityValidationErrors)
                {
                    // Entity의 Validation이 실패할 경우 로그
                    Logger.Instance.WriteLogInfo("Create(string centerId, Dictionary<string, object> parameters)", "Entity of type "
                                             + validationErrors.Entry.Entity.GetType().Name
                                             + " in state " + validationErrors.Entry.State
                                             + " has the following validation errors:");

                    // Entity의 Validation 에러에 따른 처리 필요할 경우
                    foreach (var validationError in validationErrors.ValidationErrors)
                    {
                        // Validation Error Message
                        Logger.Instance.WriteLogInfo("Create(string centerId, Dictionary<string, object> parameters)", " - Property: " + validationError.PropertyName + ", Error: " + validationError.ErrorMessage);
                    }
                }
                this.RemoteDbMember.Remove(newParameters);
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.BadRequest
                };
            }
            catch (Exception e)
            {
                // Any other save failure is logged in full and reported as InternalServerError.
                Logger.Instance.WriteLogInfo("Create(string centerId, Dictionary<string, object> parameters)", e.ToString());
                this.RemoteDbMember.Remove(newParameters);
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.InternalServerError
                };
            }

            // The response is rebuilt from parameters rather than read back from the database, so
            // it reflects what was sent. The same casts apply, so every key again must be present
            // with the right type.
            response = new Model.Member
            {
                Name = (string)parameters["name"],
                MemberId = memberId,
                IdNumber = (string)parameters["idNumber"],
                Birthday = (string)parameters["birthday"],
                Sex = (string)parameters["sex"],
                Height = (decimal)parameters["height"],
                GroupName = (string)parameters["groupName"],
                Email = (string)parameters["email"],
                Phone = (string)parameters["phone"],
                Weight = (decimal)parameters["weight"],
                GoalWeight = (decimal)parameters["goalWeight"],
                GoalDate = (string)parameters["goalDate"],
                Priority = (string)parameters["priority"],
                IsKgLb = (string)parameters["isKgLb"],

                //++경기단체 정보도 넣어줘야 한다.
                neis_hakyunyear = (string)parameters["neis_hakyunyear"],             ///<학년도
                neis_gwajungname = (string)parameters["neis_gwajungname"],           ///<과정명
                neis_gyeyualname = (string)parameters["neis_gyeyualname"],           ///<계열명
                neis_hakyun = (string)parameters["neis_hakyun"],                     ///<학년
                neis_hakgwaname = (string)parameters["neis_hakgwaname"],             ///<학과명
                neis_banname = (string)parameters["neis_banname"],                   ///<반명
                neis_bancode = (string)parameters["neis_bancode"],                   ///<반코드
                neis_hakbunnumber = (string)parameters["neis_hakbunnumber"],         ///<학번
                user_activity = (int)parameters["user_activity"],                   ///<활동량
                ACCESSIONNUMBER = (string)parameters["ACCESSIONNUMBER"],                      ///<접수번호

                JoinDate = nowTime,
                UpdateDate = nowTime
            };

            if (parameters.ContainsKey("isKgLb"))
            {
                response.IsKgLb = (string)parameters["isKgLb"];
            }
            else
            {
                response.IsKgLb = "0";
            }

            // Content carries the generated MemberId as text alongside the full member in Data.
            return new RemoteResponse<Model.Member>
            {
                StatusCode = HttpStatusCode.OK,
                Data = response,
                Content = response.MemberId
            };
        }

        /// <summary>
        /// 대상을 생성한다.
        /// </summary>
        /// <param name="centerId">센터</param>
        /// <param name="parameters">파라미터</param>
        /// <param name="callback">콜백</param>
        /// <returns>대상</returns>
        public RestSharp.RestRequestAsyncHandle Create(string centerId, Dictionary<string, object> parameters, Action<IRestResponse<Model.Member>, RestSharp.RestRequestAsyncHandle> callback)
        {
            // The insert runs synchronously on the caller's thread; only the callback moves to a
            // new thread. The returned handle is a fresh RestRequestAsyncHandle linked to no
            // request, and the callback may run before or after this method returns.
            IRestResponse<Model.Member> response = Create(centerId, parameters);

            RestSharp.RestRequestAsyncHandle asyncHandle = new RestSharp.RestRequestAsyncHandle();

            Thread t = new Thread(() =>
            {
                callback(response, asyncHandle);
            });
            t.Start();
            return asyncHandle;
        }

        /// <summary>
        /// 대상을 변경한다.
        /// </summary>
        /// <param name="id">회원 아이디</param>
        /// <param name="parameters">파라미터.</param>
        /// <returns>변경 여부.</returns>
        public IRestResponse Update(string id, Dictionary<string, object> parameters)
        {
            // Applies a partial update to the active member with this MemberId and IsKgLb; only
            // keys present in parameters are written, each cast to its fixed type. It returns
            // NotFound when the member is missing or when a new IdNumber belongs to another active
            // member. Otherwise it returns OK after SaveChanges, or InternalServerError if saving
            // throws.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi Update");

            // Starts non-null, so the null check below reports NotFound only when a lookup
            // succeeded and found nothing.
            RemoteDbMember member = new RemoteDbMember();

            int nIndex = 0;
            // Same retry pattern as ModifyFind: 999 marks success, and each failure goes through
            // fuSleep, up to REQUEST_NUM attempts.
            do
            {
                try
                {
                    member = this.RemoteDbMember.FirstOrDefault(x => x.MemberId == id
                                                              && x.IsDel == false                                         ///++ 키 설정
                                                              && x.IsKgLb == IsKgLb);
                    nIndex = 999;
                }
                catch (Exception ex)
                {
                    fuSleep(REQUEST_SLEEP, ex);
                    nIndex++;
                }
            } while (nIndex < REQUEST_NUM);
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("Update(string id, Dictionary<string, object> parameters)", "nIndex > over");
            }
            if (member != null)
            {
                try
                {
                    // Reload pulls current column values before the edits below, so fields the
                    // caller does not send are saved as they stand in the database. A failed
                    // reload is ignored.
                    Entry(member).Reload(); /////////////////// 가장 최신의 데이터를 가져오기 위해 Reload를 실행함
                }
                catch
                {

                }

            }


            // 수정 요청한 userId의 데이터베이스에 컬렉션 문서에 대상이 없거나 삭제된 상태인 경우 NOT_FOUND
            if (member == null)                                                                                 ///++ 키 설정
            {
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.NotFound
                };
            }

            if (parameters.ContainsKey("idNumber"))
            {
                string idNumberTmp = (string)parameters["idNumber"];
                // The duplicate query runs only when the number actually changes, so keeping the
                // same IdNumber never conflicts with the member itself. Example: member "12" sent
                // idNumber "12" skips the query; sent "13", it gets NotFound if an active "13"
                // exists.
                if (!member.IdNumber.Equals((string)parameters["idNumber"]))
                {
                    //++ 이전 소스 대체, 리퀘스트가 오면 이미 회원번호가 중복되지 않는 값으로 들어오기 때문에 수정할 필요 없음
                    if (this.RemoteDbMember.Where(x => x.IdNumber == idNumberTmp && x.IsDel == false && x.IsKgLb == IsKgLb).Count() > 0) ///++ 키 설정
                    {
                        // NotFound serves as the conflict status here, as in Create.
                        return new RemoteResponse<Model.Member>
                        {
                            StatusCode = HttpStatusCode.NotFound
                        };
                    }
                }
                member.IdNumber = (string)parameters["idNumber"];
            }

            if (parameters.ContainsKey("name"))
            {
                member.Name = (string)parameters["name"];
            }

            if (parameters.ContainsKey("birthday"))
            {
                member.Birthday = (string)parameters["birthday"];
            }

            if (parameters.ContainsKey("sex"))
            {
                member.Sex = (string)parameters["sex"];
            }

            if (parameters.ContainsKey("height"))
            {
                member.Height = (decimal)parameters["height"];
            }

            if (parameters.ContainsKey("groupName"))
            {
                member.GroupName = (string)parameters["groupName"];
            }

            if (parameters.ContainsKey("email"))
            {
                member.Email = (string)parameters["email"];
            }

            if (parameters.ContainsKey("phone"))
            {
                member.Phone = (string)parameters["phone"];
            }

            if (parameters.ContainsKey("weight"))
            {
                member.Weight = (decimal)parameters["weight"];
                // A weight value updates both Weight and WGT_VALUE.
                member.WGT_VALUE = (decimal)parameters["weight"];
            }

            if (parameters.ContainsKey("goalWeight"))
            {
                member.GoalWeight = (decimal)parameters["goalWeight"];
            }

            if (parameters.ContainsKey("goalDate"))
            {
                member.GoalDate = (string)parameters["goalDate"];
            }

            if (parameters.ContainsKey("priority"))
            {
                member.Priority = (string)parameters["priority"];
            }

            if (parameters.ContainsKey("isKgLb"))
            {
                // Writing a different IsKgLb moves the member outside this instance's IsKgLb
                // filter, so later lookups through this instance no longer find it.
                member.IsKgLb = (string)parameters["isKgLb"];
            }

            //++경기단체 정보도 넣어줘야 한다.
            if (parameters.ContainsKey("neis_hakyunyear"))
            {
                member.neis_hakyunyear = (string)parameters["neis_hakyunyear"];
            }
            if (parameters.ContainsKey("neis_gwajungname"))
            {
                member.neis_gwajungname = (string)parameters["neis_gwajungname"];
            }
            if (parameters.ContainsKey("neis_gyeyualname"))
            {
                member.neis_gyeyualname = (string)parameters["neis_gyeyualname"];
            }
            if (parameters.ContainsKey("neis_hakyun"))
            {
                member.neis_hakyun = (string)parameters["neis_hakyun"];
            }
            if (parameters.ContainsKey("neis_hakgwaname"))
            {
                member.neis_hakgwaname = (string)parameters["neis_hakgwaname"];
            }
            if (parameters.ContainsKey("neis_banname"))
            {
                member.neis_banname = (string)parameters["neis_banname"];
            }
            if (parameters.ContainsKey("neis_bancode"))
            {
                member.neis_bancode = (string)parameters["neis_bancode"];
            }
            if (parameters.ContainsKey("neis_hakbunnumber"))
            {
                member.neis_hakbunnumber = (string)parameters["neis_hakbunnumber"];
            }
            if (parameters.ContainsKey("user_activity"))
            {
                member.user_activity = (int)parameters["user_activity"];
            }
            if (parameters.ContainsKey("ACCESSIONNUMBER"))
            {
                member.ACCESSIONNUMBER = (string)parameters["ACCESSIONNUMBER"];
            }
            if (parameters.ContainsKey("UpdateDate"))
            {
                // UpdateDate changes only when the caller supplies it; unlike Create, no timestamp
                // is generated here.
                member.UpdateDate = (string)parameters["UpdateDate"];
            }
            
            try
            {
                // Saves all edits at once. Any exception, validation errors included, is logged
                // and reported as InternalServerError.
                SaveChanges();

                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.OK
                };
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLogInfo("Update(string id, Dictionary<string, object> parameters)", e.ToString());
                return new RemoteResponse<Model.Member>
                {
                    StatusCode = HttpStatusCode.InternalServerError
                };
            }
        }

        /// <summary>
        /// 대상을 변경한다.
        /// </summary>
        /// <param name="id">회원 아이디.</param>
        /// <param name="parameters">파라미터.</param>
        /// <param name="callback">콜백.</param>
        /// <returns>변경 여부.</returns>
        public RestSharp.RestRequestAsyncHandle Update(string id, Dictionary<string, object> parameters, Action<IRestResponse, RestSharp.RestRequestAsyncHandle> callback)
        {
            // As with the Create callback overload, the update completes on the caller's thread
            // before the new thread starts to run the callback.
            IRestResponse response = Update(id, parameters);

            RestSharp.RestRequestAsyncHandle asyncHandle = new RestSharp.RestRequestAsyncHandle();

            Thread t = new Thread(() =>
            {
                callback(response, asyncHandle);
            });
            t.Start();
            return asyncHandle;
        }

        /// <summary>
        /// 대상을 삭제한다.
        /// </summary>
        /// <param name="id">회원 아이디.</param>
        /// <param name="callback">콜백.</param>
        /// <returns>삭제 여부.</returns>
        public RestSharp.RestRequestAsyncHandle Delete(string id, Action<IRestResponse, RestSharp.RestRequestAsyncHandle> callback)
        {
            // Soft-deletes a member after confirming that an active row with this MemberId and
            // IsKgLb exists. It sets IsDel = 1 first on the member's aany analysis rows, then on
            // the rmem row. The outcome is NotFound, OK or InternalServerError, delivered to the
            // callback on a new thread once the work has finished on the caller's thread.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi Delete");
            
            RemoteResponse response;

            RemoteDbMember member = null;

            string strQuery = " SELECT *" +
                                    " FROM rmem " +
                                    " WHERE rmem.\"IsDel\" = 0 " +
                                    " AND rmem.\"IsKgLb\" = @IsKgLb " +
                                    " AND rmem.\"MemberId\" = @MemberId ";
            using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, this._database))
            {
                CMD.Parameters.AddWithValue("@IsKgLb", IsKgLb ?? string.Empty);
                CMD.Parameters.AddWithValue("@MemberId", id ?? string.Empty);
                // This lookup sits outside any try block, so a failing query or
                // MemberReaderToClass call throws to the caller and the callback never runs.
                FbDataReader reader = CMD.ExecuteReader();
                while (reader.Read())
                {
                    // Only the first row is converted; member stays null when no row matches.
                    member = MemberReaderToClass(reader);
                    break;
                }
            }

            if (member == null)
            {
                response = new RemoteResponse
                {
                    StatusCode = HttpStatusCode.NotFound
                };
            }
            else
            {
                //++ 문의후 원격디비에서 측정데이터 삭제될 수 있도록 삭제문에 측정데이터 삭제문 추가 20180212
                try
                {
                    //++삭제코드 : 회원관련 Anthropometry Table & Analysis Table 삭제코드
                    string strQuery2 = " update aany set aany.\"IsDel\" = 1 where aany.\"Id\" in ( " +
                                    " select aany.\"Id\" from aany " +
                                    " where aany.\"MEMBERID\" = @MemberId" +
                                    " and aany.\"IsDel\" = 0) ";
                    // Analysis rows are matched by MEMBERID only, with no IsKgLb condition. They
                    // are flagged before the member row, and their rows stay in place with only
                    // IsDel changed.
                    using (FirebirdSql.Data.FirebirdClient.FbCommand CMD2 = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery2, this._database))
                    {
                        CMD2.Parameters.AddWithValue("@MemberId", id ?? string.Empty);
                        CMD2.ExecuteNonQuery();
                    }

                    //++삭제코드 : 회원 정보 테이블 데이터 삭제
                    string strQuery3 = " UPDATE rmem SET " +
                                        " rmem.\"IsDel\" = 1 " +
                                        " WHERE rmem.\"IsKgLb\" = @IsKgLb " +
                                        " AND rmem.\"MemberId\" = @MemberId ";
                    
                    // Matches on IsKgLb and MemberId without an IsDel condition, so rows with the
                    // same keys that are already flagged are set to 1 again.
                    using (FirebirdSql.Data.FirebirdClient.FbCommand CMD3 = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery3, this._database))
                    {
                        CMD3.Parameters.AddWithValue("@IsKgLb", IsKgLb ?? string.Empty);
                        CMD3.Parameters.AddWithValue("@MemberId", id ?? string.Empty);
                        CMD3.ExecuteNonQuery();
                    }
                    response = new RemoteResponse
                    {
                        StatusCode = HttpStatusCode.OK
                    };
                }
                catch (Exception e)
                {
                    // A failure in either update is logged under this tag and reported as
                    // InternalServerError. An update that already ran is not reversed in this
                    // method.
                    Logger.Instance.WriteLogInfo("DropAllCollections_analysis_real_table", e.ToString());
                    response = new RemoteResponse
                    {
                        StatusCode = HttpStatusCode.InternalServerError
                    };
                }
            }

            // Created after the database work, so the caller receives the handle only once the
            // updates have finished.
            RestSharp.RestRequestAsyncHandle asyncHandle = new RestSharp.RestRequestAsyncHandle();

            Thread t = new Thread(() =>
            {
                callback(response, asyncHandle);
            });
            t.Start();
            return asyncHandle;
        }

        /// <summary>
        /// 대상을 찾는다.
        /// </summary>
        /// <param name="centerId">센터.</param>
        /// <param name="id">회원번호.</param>
        /// <param name="callback">콜백</param>
        public RestSharp.RestRequestAsyncHandle Find(string centerId, string id, Action<IRestResponse<Model.Member>, RestSharp.RestRequestAsyncHandle> callback)
        {
            // The lookup runs by IdNumber through Find(centerId, id) on the caller's thread, so it
            // can also update m_strMeasDate; only the callback runs on the new thread.
            IRestResponse<Model.Member> response = Find(centerId, id);

            RestSharp.RestRequestAsyncHandle asyncHandle = new RestSharp.RestRequestAsyncHandle();

            Thread t = new Thread(() =>
            {
                callback(response, asyncHandle);
            });
            t.Start();
            return asyncHandle;
        }

        /// <summary>
        /// 회원 목록 (단위별, 삭제되지 않은 회원).
        /// </summary>
        public List<Model.Member> List(string centerId, Dictionary<string, object> prameters)
        {
            // Reads every active MemberId for this IsKgLb, then loads each member through
            // Find(memberId). One call therefore issues one query plus up to three per member. Ids
            // whose Find returns no Data are left out of the result.
            Logger.Instance.WriteLogInfo("=> API", "MemberRemoteDbApi List");

            List<string> memberIds = new List<string>();
            string strQuery = " SELECT rmem.\"MemberId\" FROM rmem WHERE rmem.\"IsDel\" = 0 AND rmem.\"IsKgLb\" = @IsKgLb ";
            using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, this._database))
            {
                CMD.Parameters.AddWithValue("@IsKgLb", IsKgLb ?? string.Empty);
                // The using block closes this reader before any per-member query runs.
                using (FbDataReader reader = CMD.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        memberIds.Add(reader[0].ToString());
                    }
                }
            }

            // Select is lazy, so the Find calls happen inside ToList, in the order the ids were
            // read.
            return memberIds.Select(x => Find(x).Data).Where(x => x != null).ToList();
        }

        public RestSharp.RestRequestAsyncHandle List(string centerId, Action<IRestResponse<List<Model.Member>>, RestSharp.RestRequestAsyncHandle> callback)
        {
            // The status is fixed at OK. An exception from List propagates to the caller instead
            // of reaching the callback.
            IRestResponse<List<Model.Member>> response = new RemoteResponse<List<Model.Member>>
            {
                StatusCode = HttpStatusCode.OK,
                Data = List(centerId, (Dictionary<string, object>)null)
            };

            RestSharp.RestRequestAsyncHandle asyncHandle = new RestSharp.RestRequestAsyncHandle();

            Thread t = new Thread(() =>
            {
                callback(response, asyncHandle);
            });
            t.Start();
            return asyncHandle;
        }

        /// <summary>
        /// 원격 DB 접속하여 정상 접속되었는지 확인한다.
        /// </summary>
        /// <returns></returns>
        public bool DatabaseConnectTry()
        {
            // Runs a single trial query against rmem and reports whether it executed; no rows need
            // to come back. The condition nIndex < 1 allows exactly one attempt. A success sets
            // 999 and returns true. A failure goes through fuSleep, sets nIndex to 1, ends the
            // loop, is logged and returns false.
            bool bRst = true;

            int nIndex = 0;

            do
            {
                try
                {
                    string strQuery = "SELECT 'A' FROM rmem";

                    using (FirebirdSql.Data.FirebirdClient.FbCommand CMD = new FirebirdSql.Data.FirebirdClient.FbCommand(strQuery, this._database))
                    {
                        FbDataReader reader = CMD.ExecuteReader();
                        nIndex = 999;
                    }
                }
                catch (Exception ex)
                {
                    fuSleep(REQUEST_SLEEP, ex);
                    nIndex++;
                }

            } while (nIndex < 1);
            if (nIndex >= 1 && nIndex < 999)
            {
                bRst = false;
                Logger.Instance.WriteLogInfo("Member DatabaseConnectTry", "nIndex > over");
            }

            return bRst;
        }
    }
}
