/*
 * Stores, reads and edits measurement records and the per-member summary fields that mirror the
 * newest one. Writes that create or edit records go through the inherited entity sets, with each
 * read wrapped in the same retry loop. Lookups, soft deletes and bulk updates run hand-built
 * Firebird SQL, with quoted values passed through EscapeSqlLiteral. Find caches its last
 * successful response in instance fields that FindQrCode also reads, and on the first lookup it
 * also writes device settings into GLOBAL_VAR. Create may update the member summary through
 * SetUnsettedData, Delete rebuilds it through LastMemoDataUpdate, and each callback overload runs
 * its synchronous twin before handing the response to the callback on a new thread.
 */
using System;
using System.Linq;
using System.Net;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Data.Common;

using RestSharp;
using FirebirdSql.Data.FirebirdClient;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Braledor.Api.Model;
using Braledor.Api.Properties;

namespace Braledor.Api.RemoteDB
{
    /// <summary>
    /// Answers IAnalysisApi calls from the local Firebird database and reports each outcome as a
    /// RemoteResponse whose HTTP status code (OK, NoContent, NotFound or InternalServerError)
    /// carries the result.
    /// </summary>
    class AnalysisRemoteDbApi : RemoteDbApiDbSet, IAnalysisApi
    {
        public const string CollectionName = "Analysises";

        /// <summary>
        /// Open connection used by every raw FbCommand in this class; it is the same connection
        /// handed to the base constructor.
        /// </summary>
        FbConnection _database;
        /// <summary>
        /// Last successful Find result, stored with the member id and stdDate it was found for.
        /// Find returns it when asked again for the same pair with IsReload false, and FindQrCode
        /// reuses its Data. Only a successful Find replaces it.
        /// </summary>
        IRestResponse<Braledor.Api.Model.Analysis> prevResponse = null;
        string prevID = string.Empty;
        string prevStdDate = string.Empty;
        /// <summary>
        /// TmpIsKgLb goes to the base; the IsKgLb used throughout this class to filter member rows
        /// and pick units comes from the base.
        /// </summary>
        public AnalysisRemoteDbApi(FbConnection database, string TmpIsKgLb)
            : base(database, TmpIsKgLb, false)
        {
            _database = database;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal, e.g. it's
        /// becomes it''s. Null is returned as null, and both string concatenation and Replace then
        /// treat it as empty text.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Saves one new measurement for member id, built from the raw comma-separated device text
        /// in parameters["analysisData"]. The dictionary must also hold analysisDate, stdDate and
        /// printFormat keys, or the indexer throws KeyNotFoundException. A second live record with
        /// the same analysisDate gives InternalServerError and an unknown member gives NotFound.
        /// Otherwise the method picks the parsing protocol, fills keys and member data, and saves.
        /// Data carries the record's STDDATE both on success and on a save failure.
        /// </summary>
        public IRestResponse<object> Create(string id, Dictionary<string, object> parameters)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Create");

            // analysisDate is expected as a fixed-width digit string such as 202401151030, because
            // it is compared numerically below with Int64.Parse.
            string sDate = (string)parameters["analysisDate"];
            bool canCreate = true;
            // Starts as a non-null empty instance; if every lookup attempt throws, it stays that
            // way and the duplicate check below ends Create with InternalServerError.
            Analysis ExistsData = new Analysis();

            int nIndex = 0;
            // Retry pattern used throughout this class. On success, nIndex is set to the sentinel
            // 999 to leave the loop. On an exception, fuSleep waits REQUEST_SLEEP and nIndex
            // counts the failure, so at most REQUEST_NUM attempts are made.
            do
            {
                try
                {
                    ExistsData = Analysis.Where(x => x.MEMBERID == id && x.AnalysisDate == sDate && x.IsDel == false).FirstOrDefault();

                    // Latest live analysisDate of this member; with no records Max yields null,
                    // and creation is allowed.
                    var max = Analysis.Where(x => x.MEMBERID == id && x.IsDel==false).Max(x => x.AnalysisDate);

                    // A measurement older than the member's newest one is still stored, but
                    // canCreate becomes false so the member summary is left alone. Example: max
                    // 202401151030 and sDate 202401101200 give 202401151030 > 202401101200, so
                    // canCreate is false; an equal or later date keeps it true.
                    if (max != null && Int64.Parse(max) > Int64.Parse(sDate))
                    {
                        canCreate = false;
                    }
                    else
                    {
                        canCreate = true;
                    }

                    nIndex = 999;
                }
                catch (Exception e)
                {
                    fuSleep(REQUEST_SLEEP, e);
                    Logger.Instance.WriteLogInfo("IRestResponse Exception : ", e.ToString());
                    nIndex++;
                }
            } while (nIndex < REQUEST_NUM);
            // True only when all REQUEST_NUM attempts threw, since success leaves nIndex at 999.
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("Create(string id, Dictionary<string, object> parameters)", "nIndex > over");
            }

            if (null != ExistsData)
            {
                try
                {
                    // Refreshes the found entity from the database; any failure is ignored,
                    // because the request is rejected just below either way.
                    Entry<Analysis>(ExistsData).Reload();
                }
                catch
                {}
            }

            // A live record with the same member and analysisDate already exists, so nothing is
            // added.
            if (ExistsData != null)
            {
                return new RemoteResponse<object>
                {
                    StatusCode = HttpStatusCode.InternalServerError
                };
            }

            RemoteDbMember member = new RemoteDbMember();

            nIndex = 0;
            do
            {
                try
                {
                    // Matches only the member row whose IsKgLb equals this instance's IsKgLb, so a
                    // member stored with another IsKgLb value is not found here.
                    member = RemoteDbMember.Where(x => x.MemberId == id && x.IsDel == false && x.IsKgLb==IsKgLb).FirstOrDefault();

                    nIndex = 999;
                }
                catch (Exception e)
                {
                    fuSleep(REQUEST_SLEEP, e);
                    nIndex++;
                }
            } while (nIndex < REQUEST_NUM);
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("Create(string id, Dictionary<string, object> parameters)", "nIndex > over");
                Logger.Instance.WriteLogInfo("check ==> ", "nIndex : " + nIndex.ToString() + ",  REQUEST_NUM : " + REQUEST_NUM.ToString());
            }

            // No member row gives NotFound, before any parsing of the device text.
            if (member == null)
            {
                return new RemoteResponse<object>
                {
                    StatusCode = HttpStatusCode.NotFound
                };
            }

            if (null != member)
            {
                try
                {
                    Entry<RemoteDbMember>(member).Reload();
                }
                catch
                {}
            }

            // The default protocol type comes from the first comma field; the chain below may
            // override it.
            string sProtocolType = RemoteAnalyzeProtocol.IsBCSeriesProtocolType(((string)parameters["analysisData"]).Split(new char[] { ',' })[0]);

            string[] arrAnalysisData = ((string) parameters["analysisData"]).Split(new char[] { ',' });

            // Override rules, checked in order. Field 0 Md with field 1 CN0112, Mw with CN0104, or
            // Mg whose field 1 has 0103 at positions 2-5 and whose field 380 has 1 at position 5
            // give REV4. Md with CN0113 gives REV4_CN0113. Mp, Ms or Mm give REV3_3. Mi gives
            // REV3_1 only while DEVICE_ConnectCheck is false. The Md, Mw and Mg tests need a
            // second field, and Mg needs at least 381 fields and long enough strings, or they
            // throw before anything is saved.
            if ((arrAnalysisData[0].Equals("Md") && arrAnalysisData[1].Equals("CN0112")) ||
                (arrAnalysisData[0].Equals("Mw") && arrAnalysisData[1].Equals("CN0104")) ||
                (arrAnalysisData[0].Equals("Mg") && arrAnalysisData[1].Substring(2, 4).Equals("0103") && arrAnalysisData[380].Substring(5,1).Equals("1")))

            {
                sProtocolType = "REV4";
            }
            else if(arrAnalysisData[0].Equals("Md") && arrAnalysisData[1].Equals("CN0113"))
            {
                sProtocolType = "REV4_CN0113";
            }
            else if (arrAnalysisData[0].Equals("Mp") || arrAnalysisData[0].Equals("Ms") || arrAnalysisData[0].Equals("Mm"))
            {
                sProtocolType = "REV3_3";
            }
            else if (arrAnalysisData[0].Equals("Mi") && !GLOBAL_VAR.gGLOBAL_VAR.DEVICE_ConnectCheck)
            {
                sProtocolType = "REV3_1";
            }
               
            // When no rule matched, the type from IsBCSeriesProtocolType is used unchanged.
            RemoteAnalyzeProtocol protocol = new RemoteAnalyzeProtocol(sProtocolType);
            // The protocol object turns the raw text into a JSON document shaped like Analysis,
            // using the unit given by IsKgLb, and Json.NET builds a new Analysis from it.
            Analysis analysis = JsonConvert.DeserializeObject<Braledor.Api.Model.Analysis>
                (protocol.ConvertToJsonString(
                    (string) parameters["analysisData"], 
                    IsKgLb, 
                    sProtocolType,
                    false)
                );

            // canCreate is passed as IsMemberUpdate, so the member's latest-measurement fields are
            // overwritten only when this record is not older than the member's newest one.
            analysis = SetUnsettedData(ref analysis, ref member, 
                (string) parameters["stdDate"],
                (string) parameters["analysisDate"],
                (string) parameters["printFormat"],
                canCreate);

            // The serial number is taken from the global device state, not from the parsed text.
            analysis.DEVICE_SERIAL_NO = GLOBAL_VAR.gGLOBAL_VAR.Get_DeviceSerialNo();

            // IS_APBOARD is true when DeviceVersion's text is empty or contains AP, and false
            // otherwise. The IndexOf result is compared as text, so "-1" means AP was not found.
            if (RemoteDbApi.DeviceVersion.ToString().Length > 0)
            {
                if (RemoteDbApi.DeviceVersion.ToString().IndexOf("AP").ToString().Equals("-1"))
                {
                    analysis.IS_APBOARD = false;
                }
                else
                {
                    analysis.IS_APBOARD = true;
                }
            }
            else
            {
                analysis.IS_APBOARD = true;
            } 
               
            Logger.Instance.WriteLogInfo("USB Import Time Check", "7:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));

            try
            {
                // A failure to add is only written to the console; the method still goes on to
                // SaveChanges.
                Analysis.Add(analysis);
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.ToString());
            }

            Logger.Instance.WriteLogInfo("USB Import Time Check", "8:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));

            try
            {
                // Persists the new record. Because the member entity was loaded through this same
                // context, it also persists any summary fields SetUnsettedData changed on that
                // member.
                SaveChanges();
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException ex)
            {
                foreach (var entityValidationErrors in ex.EntityValidationErrors)
                {
                    Logger.Instance.WriteLogInfo("Create(string id, Dictionary<string, object> parameters)", "Entity of type " + entityValidationErrors.Entry.Entity.GetType().Name + " in state " + entityValidationErrors.Entry.State + " has the following validation errors:");
                    foreach (var validationError in entityValidationErrors.ValidationErrors)
                    {
                        Logger.Instance.WriteLogInfo("Create(string id, Dictionary<string, object> parameters)", " - Property: " + validationError.PropertyName + ", Error: " + validationError.ErrorMessage);
                    }
                }

                // On a validation failure, every entity and property message is logged first. The
                // new record is then removed from the set so a later SaveChanges does not pick it
                // up, and the response is NotFound with the STDDATE.
                Analysis.Remove(analysis);
                return new RemoteResponse<object>
                {
                    StatusCode = HttpStatusCode.NotFound,
                    Data = analysis.STDDATE
                };
            }
            catch (Exception ex)
            {
                // Other save errors take the same cleanup path but report InternalServerError.
                Analysis.Remove(analysis);
                Logger.Instance.WriteLogInfo("Create(string id, Dictionary<string, object> parameters)", ex.ToString());
                return new RemoteResponse<object>
                {
                    StatusCode = HttpStatusCode.InternalServerError,
                    Data = analysis.STDDATE
                };
            }

            Logger.Instance.WriteLogInfo("USB Import Time Check", "9:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));

            // Success returns the new record's STDDATE as Data, the key that Find and Delete take.
            return new RemoteResponse<object>
            {
                StatusCode = HttpStatusCode.OK,
                Data = analysis.STDDATE
            };
        }

        #region [[ Scale2.0 Serial Data To Analysis Class ]]
        /// <summary>
        /// Converts one raw comma-separated device record into an Analysis without touching the
        /// database. It then replaces AnalysisDate with a four-digit-year form taken from the text.
        /// </summary>
        public Analysis GetSerialDataToAnalysis(Dictionary<string, object> parameters)
        {
            string result = (string)parameters["analysisData"];

            string sProtocolType = RemoteAnalyzeProtocol.IsBCSeriesProtocolType(result.Split(new char[] { ',' })[0]);
            RemoteAnalyzeProtocol protocol = new RemoteAnalyzeProtocol(sProtocolType);

            Analysis newAnalysis = JsonConvert.DeserializeObject<Analysis>(protocol.ConvertToJsonString(result, IsKgLb, sProtocolType, false));

            string txt_analysisDate = string.Empty;
            // REV2 and REV3 records keep the date in field 2; every other type keeps it in field
            // 1.
            if (sProtocolType.Equals("REV2") || sProtocolType.Equals("REV3"))
            {
                txt_analysisDate = result.Split(new char[] { ',' })[2];
            }
            else
            {
                txt_analysisDate = result.Split(new char[] { ',' })[1];
            }

            // The date field has a two-digit year: 2401151030 parses as 2024-01-15 10:30 and is
            // stored as 202401151030. A field not exactly in yyMMddHHmm form throws
            // FormatException to the caller.
            DateTime oAnalysisDate = DateTime.ParseExact(txt_analysisDate, "yyMMddHHmm", CultureInfo.CurrentCulture);
            newAnalysis.AnalysisDate = oAnalysisDate.ToString("yyyyMMddHHmm");

            return newAnalysis;
        }
        #endregion

        /// <summary>
        /// Recomputes the member's height, weight, goal weight and unit from the member's newest
        /// live measurement, then saves. Returns true when SaveChanges succeeds and false on any
        /// exception, including save and validation errors.
        /// </summary>
        public bool UpdateMemberInfo(string memberId)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi UpdateMemberInfo");

            bool sReturnValue;
            int nIndex = 0;
            string MaximumAnalysisDate = string.Empty;

            MaximumAnalysisDate = "0";
            do
            {
                try
                {
                    // String Max is chronological here because AnalysisDate is a fixed-width
                    // yyyyMMddHHmm string. The value stays "0" only if every attempt throws.
                    MaximumAnalysisDate = Analysis.Where(x => x.MEMBERID == memberId && x.IsDel == false).Max(x => x.AnalysisDate);

                    nIndex = 999;
                }
                catch (Exception e)
                {
                    fuSleep(REQUEST_SLEEP, e);
                    nIndex++;
                }
            } while (nIndex < REQUEST_NUM);
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("DeleteTodayAnalysisData", "nIndex > over");
            }

            // Turns the minute-precision date into the 14-digit StdDate key, e.g. 202401151030
            // becomes 20240115103000.
            string MaximumStdDate = MaximumAnalysisDate + "00";
            // This two-argument Find always queries the database and, on success, also replaces
            // the cached Find response.
            Analysis LastestAnalysis = Find(memberId, MaximumStdDate).Data; //최근에 측정한 내용(마지막으로 측정한 기록)

            RemoteDbMember member = new RemoteDbMember();
            nIndex = 0;
            do
            {
                try
                {
                    // Same unit-filtered member lookup and retry pattern as in Create.
                    member = RemoteDbMember.Where(x => x.MemberId == memberId && x.IsDel == false && x.IsKgLb == IsKgLb).FirstOrDefault();

                    nIndex = 999;
                }
                catch (Exception e)
                {
                    fuSleep(REQUEST_SLEEP, e);
                    nIndex++;
                }
            } while (nIndex < REQUEST_NUM);

            try
            {
                // With both found, the measured weight goes to Weight and WGT_VALUE, and the
                // member adopts the measuring machine's unit.
                if (LastestAnalysis != null && member != null)
                {
                    member.Height = LastestAnalysis.Height;
                    member.Weight = LastestAnalysis.Weight.Value;
                    member.WGT_VALUE = LastestAnalysis.Weight.Value;
                    int paramIsKgLb = int.Parse(member.IsKgLb);
                    // GoalWeight is converted from the member's stored unit to the machine's unit
                    // before IsKgLb is overwritten. Converting afterwards would compare the new
                    // unit with itself and change nothing. Example: member unit 0, machine unit 1
                    // and GoalWeight 60 give 132.2.
                    member.GoalWeight = ConvertKgLb(member.GoalWeight, paramIsKgLb, LastestAnalysis.Machine.IsKgLb);
                    member.IsKgLb = LastestAnalysis.Machine.IsKgLb.ToString();

                    // UpdateDate becomes the record's StdDate form, not the current time.
                    member.UpdateDate = LastestAnalysis.AnalysisDate + "00";
                }
                else
                {
                    // 회원 정보만 넘어온 경우...
                    member.UpdateDate = member.JoinDate;
                }

                // The inner catches log the cause. The outer catch covers earlier failures, such
                // as a non-numeric IsKgLb on the member, and returns false without logging.
                try
                {
                    SaveChanges();
                    sReturnValue = true;
                }
                catch (System.Data.Entity.Validation.DbEntityValidationException ex)
                {
                    foreach (var entityValidationErrors in ex.EntityValidationErrors)
                    {
                        Logger.Instance.WriteLogInfo("UpdateMemberInfo(string memberId)", "Entity of type " + entityValidationErrors.Entry.Entity.GetType().Name + " in state " + entityValidationErrors.Entry.State + " has the following validation errors:");
                        foreach (var validationError in entityValidationErrors.ValidationErrors)
                        {
                            Logger.Instance.WriteLogInfo("UpdateMemberInfo(string memberId)", " - Property: " + validationError.PropertyName + ", Error: " + validationError.ErrorMessage);
                        }
                    }
                    sReturnValue = false;
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLogInfo("UpdateMemberInfo(string memberId)", ex.ToString());
                    sReturnValue = false;
                }
            }
            catch
            {
                sReturnValue = false;
            }   

            return sReturnValue;
        }

        /// <summary>
        /// Copies new idNumber, name and phone values onto every live measurement of the member and
        /// onto its linked Member row. Only keys present in parameters are applied: an absent key
        /// keeps the old value, while a present key with a null value writes null.
        /// </summary>
        public IRestResponse MemberUpdateMemberInfo(string MemeberId, Dictionary<string, object> parameters)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi MemberUpdateMemberInfo");

            // Member is eagerly loaded so analysis.Member is filled in the loop. The query itself
            // runs only at ToList, inside the retry loop.
            var item = Analysis.Include("Member").Where(x => x.MEMBERID == MemeberId && x.IsDel == false);

            List<Braledor.Api.Model.Analysis> dataList = new List<Braledor.Api.Model.Analysis>();
            int nIndex = 0;
            do
            {
                try
                {
                    dataList = item.ToList();

                    nIndex = 999;
                }
                catch (Exception e)
                {
                    fuSleep(REQUEST_SLEEP, e);
                    nIndex++;
                }
            } while (nIndex < REQUEST_NUM);
            if (nIndex >= REQUEST_NUM && nIndex < 999)
            {
                Logger.Instance.WriteLogInfo("DeleteTodayAnalysisData", "nIndex > over");
            }

            foreach (Analysis analysis in dataList)
            {
                if (analysis != null)
                {
                    try
                    {
                        // Each record is reloaded before editing, so the logged old values and the
                        // edits start from the database state. An error on one record is logged,
                        // and the loop continues with the rest.
                        Entry<Analysis>(analysis).Reload();
                    
                        Logger.Instance.WriteLogInfo("MemberUpdateMemberInfo IdNumber", analysis.Member.IdNumber + "->" + (parameters.ContainsKey("idNumber") ? (string)parameters["idNumber"] : null));
                        Logger.Instance.WriteLogInfo("MemberUpdateMemberInfo Name", analysis.Member.Name + "->" + (parameters.ContainsKey("name") ? (string)parameters["name"] : null));
                        Logger.Instance.WriteLogInfo("MemberUpdateMemberInfo Phone", analysis.Member.Phone + "->" + (parameters.ContainsKey("phone") ? (string)parameters["phone"] : null));

                        // idNumber is written to both the analysis copy and the Member row so the
                        // two hold the same value.
                        if (parameters.ContainsKey("idNumber")) analysis.IdNumber = (string)parameters["idNumber"];
						if (parameters.ContainsKey("idNumber")) analysis.Member.IdNumber = (string)parameters["idNumber"];
                        if (parameters.ContainsKey("name")) analysis.Member.Name = (string)parameters["name"];
                        if (parameters.ContainsKey("phone")) analysis.Member.Phone = (string)parameters["phone"];
                    }
                    catch (Exception ex)
                    { 
                        Logger.Instance.WriteLogInfo("MemberUpdateMemberInfo", ex.ToString());
                    }
                }
            }

            try
            {
                // One SaveChanges covers every edited record; success gives OK and any exception
                // gives InternalServerError.
                SaveChanges();
                return new RemoteResponse<Member>
                {
                    StatusCode = HttpStatusCode.OK
                };
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("MemberUpdateMemberInfo", ex.ToString());
                return new RemoteResponse<Member>
                {
                    StatusCode = HttpStatusCode.InternalServerError
                };
            }
        }

        #region [[ Kg/Lb convert ]]
        /// <summary>
        /// Converts a weight between unit codes 0 (kg) and 1 (lb), cutting the result toward zero
        /// to one decimal place rather than rounding. Equal codes, or any other pair of codes,
        /// return the value unchanged.
        /// </summary>
        public static Decimal ConvertKgLb(Decimal value, Int32 valueType, Int32 convertType)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi ConvertKgLb");

            if (valueType == convertType) // 같을 경우
            {
                return value;
            }

            if (valueType == 0 && convertType == 1) // kg -> lb
            {
                // Example: 70 kg gives 70 × 2.2046226218 = 154.3235..., times 10 is 1543.235...,
                // truncated to 1543, and divided by 10 is 154.3.
                return Math.Truncate(value * (decimal)2.2046226218 * (decimal)10) / (decimal)10;
            }

            if (valueType == 1 && convertType == 0) // lb -> kg
            {
                // Example: 150 lb gives 68.0388555; times 10 is 680.388555, truncated to 680, so
                // the result is 68.0.
                return Math.Truncate(value * (decimal)0.45359237 * (decimal)10) / (decimal)10;
            }

            return value;
        }
        #endregion

        #region [[ Method - Set unsetted data from analysis and member data. ]]
        /// <summary>
        /// Fills the parsed record with keys, date, print format and a Member snapshot. When
        /// IsMemberUpdate is true, it also writes the record's values onto the tracked member. The
        /// analysis is both a ref parameter and the return value, so the caller's variable and the
        /// result are the same object.
        /// </summary>
        private Analysis SetUnsettedData(ref Analysis analysis, ref RemoteDbMember member, string stdDate, string analysisDate, string printFormat, bool IsMemberUpdate)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi SetUnsettedData");

            analysis = SetAnalysisKeys(analysis, member.MemberId, stdDate); //앞쪽에 있는 코드 
            analysis.AnalysisDate = analysisDate; //앞쪽에 있는 데이터 200124580 ***측정시간
            analysis.IdNumber = member.IdNumber;

            // Without a caller-supplied format, machine unit codes 0 and 3 select A4, and any
            // other code selects LETTER.
            if (printFormat != null)
            {
                analysis.PrintFormat = printFormat;
            }
            else
            {
                if (analysis.Machine.IsKgLb == 0 || analysis.Machine.IsKgLb == 3) // A4
                {
                    analysis.PrintFormat = "A4";
                }
                else
                {
                    analysis.PrintFormat = "LETTER";
                }
            }

            // The member's summary fields follow this measurement. SDATE_VALUE gets the StdDate
            // form (AnalysisDate with 00 appended), while UpdateDate gets the current time as
            // yyyyMMddHHmmss.
            if (IsMemberUpdate)
            {
                member.Height = analysis.Height;//member에 있는 데이터 
                member.Weight = analysis.Weight.Value;
                member.StandardWeight = analysis.Weight.BoundaryStandard;
                member.UpdateDate = DateTime.Now.ToString("yyyyMMddHHmmss");
                member.SDATE_VALUE = analysis.AnalysisDate + "00";
                member.SMM_VALUE = analysis.SkelMusMass.Value;
                member.SLM_VALUE = analysis.MuscleMass.Value;
                member.LBM_VALUE = analysis.LeanBodyMass.Value;
                member.TBW_VALUE = analysis.TotBodyWater.Value;
                member.WGT_VALUE = analysis.Weight.Value;
                member.WEIGHT_RECOM = analysis.Weight.WeightRecommend;
                member.CONTENT = string.Empty; // 최근 판정에서 판정메모내용을 보여주면 안되는 이슈로 인해 비움
            }
            // A new Member object is built from the member after the update above, so when
            // IsMemberUpdate is true its Height, Weight and UpdateDate already reflect this
            // measurement. RecentActivity is set to null.
            analysis.Member = new Member
            {
                Birthday = member.Birthday,
                Email = member.Email,
                GoalDate = member.GoalDate,
                GoalWeight = member.GoalWeight,
                GroupName = member.GroupName,
                Height = member.Height,
                IdNumber = member.IdNumber,
                JoinDate = member.JoinDate,
                MemberId = member.MemberId,
                Name = member.Name,
                Phone = member.Phone,
                RecentActivity = null,
                Priority = member.Priority,
                StandardWeight = member.StandardWeight,
                Sex = member.Sex,
                UpdateDate = member.UpdateDate,
                Weight = member.Weight,
                neis_hakyunyear = member.neis_hakyunyear,
                neis_gwajungname = member.neis_gwajungname,
                neis_gyeyualname = member.neis_gyeyualname,
                neis_hakyun = member.neis_hakyun,
                neis_hakgwaname = member.neis_hakgwaname,
                neis_banname = member.neis_banname,
                neis_bancode = member.neis_bancode,
                neis_hakbunnumber = member.neis_hakbunnumber,
                user_activity = member.user_activity,
                ACCESSIONNUMBER = member.ACCESSIONNUMBER,
                IsKgLb = member.IsKgLb,
            };

            return analysis;
        }
        #endregion

        #region [[ Method - Set analysis key, memberid, stdDate ]]
        /// <summary>
        /// Sets the two key fields, member id and stdDate, and returns the same instance.
        /// </summary>
        private Analysis SetAnalysisKeys(Analysis analysis, string memberId, string stdDate)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi SetAnalysisKeys");

            analysis.MEMBERID = memberId; //앞쪽에 있는 MemberId
            analysis.STDDATE = stdDate; //앞쪽에 있는 stdDate
            return analysis;
        }
        #endregion

        #region [Async - Create, Find, Meta, Delete]
        /// <summary>
        /// Runs Create synchronously on the calling thread, then starts a thread only to invoke the
        /// callback. The returned handle is new and not linked to any request, and the callback may
        /// run before or after this method returns.
        /// </summary>
        public RestRequestAsyncHandle Create(string id, Dictionary<string, object> parameters, Action<IRestResponse<object>, RestRequestAsyncHandle> callback)
        {
            var response = Create(id, parameters);

            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();

            var thread = new Thread(() => callback(response, asyncHandle));

            thread.Start();

            return asyncHandle;
        }
        #endregion

        #region [[ Accumulate by protocol ]]
        /// <summary>
        /// Loads every live record of the member through the measure_ALGO60 template and orders
        /// them by AnalysisDate. GetPreviousMeasureResult then builds the accumulated result,
        /// receiving IsRev3Protocol unchanged.
        /// </summary>
        public IRestResponse<Accumulate> AccumulateData(string id, string date, bool IsRev3Protocol, Dictionary<string, object> parameters)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi AccumulateData");

            try
            {
                List<Analysis> analysisDataList = new List<Analysis>();
                // '%' replaces the date placeholder; it is the same wildcard the LIKE filters in
                // this class use for any date. Records are requested in ascending order.
                using (FbCommand command = new FbCommand(Resources.measure_ALGO60.Replace("#MEMBERID#", EscapeSqlLiteral(id)).Replace("#STDDATE#","%").Replace("#ORDERBY#", "ASC"), _database))
                {
                    FbDataReader reader = command.ExecuteReader();
                    analysisDataList = AnalysisReaderToClassList(reader);
                    try
                    {
                        reader.Close();
                    }
                    catch
                    {
                    }
                }

                List<Analysis> sortAnalysisDataList = new List<Analysis>();
                // The list is re-sorted in memory by parsing AnalysisDate as yyyyMMddHHmm. A
                // record whose date does not parse throws, and the method then ends in the
                // InternalServerError below.
                foreach (Analysis model in analysisDataList.OrderBy(x => DateTime.ParseExact(x.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal)))
                {
                    DateTime newAnalysisTime = DateTime.ParseExact(model.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
                    sortAnalysisDataList.Add(model);
                }

                // No records also gives InternalServerError with null Data, the same status as a
                // failure.
                if (!sortAnalysisDataList.Any())
                {
                    return new RemoteResponse<Accumulate>
                    {
                        StatusCode = HttpStatusCode.InternalServerError,
                        Data = null
                    };
                }
                
                Accumulate accumulateData = RemoteAnalyzeProtocol.GetPreviousMeasureResult(sortAnalysisDataList, IsRev3Protocol);

                return new RemoteResponse<Accumulate>
                {
                    StatusCode = HttpStatusCode.OK,
                    Data = accumulateData,
                };
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("AccumulateData", ex.ToString());
            }

            // Reached only after an exception has been logged.
            return new RemoteResponse<Accumulate>
            {
                StatusCode = HttpStatusCode.InternalServerError,
                Data = null
            };
        }

        /// <summary>
        /// Same callback pattern as the Create overload.
        /// </summary>
        public RestRequestAsyncHandle AccumulateData(string id, string date, bool IsRev3Protocol, Dictionary<string, object> parameters, Action<IRestResponse<Accumulate>, RestRequestAsyncHandle> callback)
        {
            var response = AccumulateData(id, date, IsRev3Protocol, parameters);

            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();

            var thread = new Thread(() => callback(response, asyncHandle));

            thread.Start();

            return asyncHandle;
        }
        #endregion

        #region [[ Activities ]]
        /// <summary>
        /// Builds the member's activity history. Join date and unit come from the member row; then
        /// one Activity is added per live measurement, holding weight, body fat and muscle values,
        /// newest first.
        /// </summary>
        public IRestResponse<Activities> Activities(string id, Dictionary<string, object> parameters)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Activities");

            try
            {
                string Query = string.Empty;
                // Looks up the member row for this instance's IsKgLb; only JoinDate and IsKgLb are
                // used from it.
                Query = " SELECT                " +
                        "  rmem.\"JoinDate\" as \"JoinDate\",   " +
                        "  rmem.\"IsDel\" as \"IsDel\",   " +
                        "  rmem.\"IsKgLb\" as \"IsKgLb\"   " +
                        "  " +
                        " FROM rmem   " +
                        "  " +
                        " where rmem.\"IsDel\" = 0 AND rmem.\"IsKgLb\" = '" + EscapeSqlLiteral(IsKgLb) + "' AND (   " +
                        "     rmem.\"MemberId\" = '" + EscapeSqlLiteral(id) + "' " +
                        " )   " +
                        "  ";

                string JoinDate = string.Empty;
                string memberIsKgLb = string.Empty;
                using (FbCommand command = new FbCommand(Query, _database))
                {
                    FbDataReader reader = command.ExecuteReader();

                    // Only the first matching row is read; with no row, JoinDate and memberIsKgLb
                    // stay empty.
                    while (reader.Read())
                    {
                        JoinDate = reader["JoinDate"].ToString();
                        memberIsKgLb = reader["IsKgLb"].ToString();
                        break;
                    }
                    try
                    {
                        reader.Close();
                    }
                    catch
                    {
                    }
                }

                Activities activities = new Activities();

                activities = new Activities()
                {
                    TotalActivityCount = decimal.Zero,
                    JoinDate = JoinDate,
                    ActivityList = new List<Activity>()
                };

                // Inner-joins the measurement to six value tables, so a record lacking any of
                // those rows is left out of the list.
                using (FbCommand command = new FbCommand(
                    " SELECT                   " +
                    "   aany.\"AnalysisDate\" as \"AnalysisDate\",   " +
                    "   aany.\"IdNumber\" as \"IdNumber\",   " +
                    "   asmm.\"Value\" as \"smm_value\",   " +
                    "   aslm.\"Value\" as \"slm_value\",   " +
                    "   ambf.\"Value\" as \"mbf_value\",   " +
                    "   albm.\"Value\" as \"lbm_value\",   " +
                    "   atbw.\"Value\" as \"tbw_value\",   " +
                    "   awgt.\"Value\" as \"wgt_value\",   " +
                    "   awgt.\"WeightRecommend\" as \"wgt_recommend\"   " +
                    "   " +
                    " FROM aany,            " +
                    "      asmm, aslm,      " +
                    "      albm, atbw,      " +
                    "      awgt, ambf	        " +

                    " WHERE aany.\"IsDel\" = 0        " +
                    "       and aany.\"SkelMusMass_Id\" = asmm.\"Id\"           " +
                    "       and aany.\"MuscleMass_Id\" = aslm.\"Id\"            " +
                    "       and aany.\"BodyFatMass_Id\" = ambf.\"Id\"            " +
                    "       and aany.\"LeanBodyMass_Id\" = albm.\"Id\"            " +
                    "       and aany.\"TotBodyWater_Id\" = atbw.\"Id\"            " +
                    "       and aany.\"Weight_Id\" = awgt.\"Id\"            " +
                    "       and aany.\"MEMBERID\" = '" + EscapeSqlLiteral(id) + "' " +
                    "       " +

                    " ORDER BY aany.\"AnalysisDate\" DESC ", _database))
                {
                    // Any error while running or reading this query is swallowed. The method still
                    // returns OK with the rows added so far and TotalActivityCount at zero,
                    // because the count is set only after the loop. An empty memberIsKgLb makes
                    // int.Parse throw on the first row and takes this path.
                    try
                    {
                        Logger.Instance.WriteLogInfo("==> Activities(string id, Dictionary<string, object> parameters)", "RUN_S : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));

                        FbDataReader reader = command.ExecuteReader();

                        int nRow = 0;
                        // The value columns are cast straight to decimal, so a NULL value throws
                        // and also ends in the swallowed catch.
                        while (reader.Read())
                        {
                            activities.ActivityList.Add(new Activity
                            {
                                MemberId = id,
                                StdDate = reader["AnalysisDate"].ToString() + "00",
                                AnalysisDate = reader["AnalysisDate"].ToString(),
                                Weight = (decimal)reader["wgt_value"],
                                BodyFatMass = (decimal)reader["mbf_value"],
                                MuscleMass = (decimal)reader["slm_value"],
                                IsKgLb=int.Parse(memberIsKgLb)
                            });

                            nRow++;
                        }

                        activities.TotalActivityCount = nRow;

                        try
                        {
                            reader.Close();
                        }
                        catch
                        {}

                        Logger.Instance.WriteLogInfo("==> Activities(string id, Dictionary<string, object> parameters)", "RUN_E : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff"));
                    }
                    catch
                    {
                        
                    }
                }

                return new RemoteResponse<Activities>
                {
                    StatusCode = HttpStatusCode.OK,
                    Data = activities
                };
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("Activities", ex.ToString());
                // Failures outside the swallowed block, such as in the member query, report
                // NoContent.
                return new RemoteResponse<Activities>
                {
                    StatusCode = HttpStatusCode.NoContent,
                    Data = null
                };
            }
        }

        /// <summary>
        /// Same callback pattern as the Create overload.
        /// </summary>
        public RestRequestAsyncHandle Activities(string id, Dictionary<string, object> parameters, Action<IRestResponse<Activities>, RestRequestAsyncHandle> callback)
        {
            var response = Activities(id, parameters);

            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();

            var thread = new Thread(() => callback(response, asyncHandle));

            thread.Start();

            return asyncHandle;
        }
        #endregion

        #region [QRCode - FindQrCode]
        /// <summary>
        /// Serves ids of the form member/stdDate/qrcode. It finds that record, builds its QR text
        /// with QrCodeBcaData, and returns the text as JSON in Content, leaving Data unset.
        /// </summary>
        private IRestResponse<Analysis> FindQrCode(string id)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi FindQrCode");

            // Example: 12/20240115103000/qrcode gives memberId 12 and stdDate 20240115103000. An
            // id without a second slash-separated part throws IndexOutOfRangeException, which
            // Find's catch turns into NoContent.
            string[] arrId = id.Split(new char[] { '/' });
            string memberId = arrId[0];
            string stdDate = arrId[1];

            Analysis analysis = new Analysis();

            // Reuses the record from the last successful Find when it was for the same member and
            // stdDate, so no query is run.
            if (prevID.Equals(memberId) && prevStdDate.Equals(stdDate))
            {
                analysis = prevResponse.Data;
            }
            else
            {
                // Only the first row of the result is used.
                using (FbCommand command = new FbCommand(Resources.measure_ALGO60.Replace("#MEMBERID#", EscapeSqlLiteral(memberId)).Replace("#STDDATE#", EscapeSqlLiteral(stdDate)).Replace("#ORDERBY#", "ASC"), _database))
                {
                    FbDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        analysis = AnalysisReaderToClass(reader);
                        break;
                    }

                    try
                    {
                        reader.Close();
                    }
                    catch
                    {
                    }
                }
            }

            
            if (analysis == null)
            {
                return new RemoteResponse<Analysis>
                {
                    StatusCode = HttpStatusCode.NotFound
                };
            }

            string qrCodeData = RemoteAnalyzeProtocol.QrCodeBcaData(analysis);

            var stringBuilder = new StringBuilder();

            // Writes an object with one property, giving Content such as {"bcadata":"..."}.
            using (var jsonWriter = new JsonTextWriter(new StringWriter(stringBuilder)))
            {
                jsonWriter.WriteStartObject();
                jsonWriter.WritePropertyName("bcadata");
                jsonWriter.WriteValue(qrCodeData);
                jsonWriter.WriteEnd();
            }

            return new RemoteResponse<Analysis>
            {
                StatusCode = HttpStatusCode.OK,
                Content = stringBuilder.ToString()
            };

        }
        #endregion
        #region [[ Find ]]
        /// <summary>
        /// Always passes IsReload true, so this overload never returns the cached response, though
        /// it still refreshes the cache on success.
        /// </summary>
        public IRestResponse<Analysis> Find(string id, string stdDate)
        {
            return Find(id, stdDate, true);
        }

        /// <summary>
        /// Returns one measurement for member id and stdDate, or, when stdDate is null or empty,
        /// the member's first record in the template's ascending order. Along the way it may derive
        /// BCM limits, set device settings in GLOBAL_VAR behind the FirstLoadToDatabase flag, and
        /// set phase-angle limits for JP0301 machines. A found record gives OK with Data and is
        /// cached; no record or any exception gives NoContent.
        /// </summary>
        public IRestResponse<Analysis> Find(string id, string stdDate, bool IsReload)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Find(string id, string stdDate) RUN_S : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " : " + id);

            // A cache hit needs IsReload false and both keys matching the last success. The same
            // response object is returned, so a change one caller makes to its Data is seen by the
            // next.
            if (prevID.Equals(id) && prevStdDate.Equals(stdDate) && IsReload == false)
            {
                Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Find(string id, string stdDate) RUN_E : prevResponse " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " : " + id);
                return prevResponse;
            }

            try
            {
                // The suffix check ignores case, and QR ids return before the cache update below.
                if (id.ToLower().EndsWith("/qrcode"))
                {
                    return FindQrCode(id);
                }

                Analysis analysis = null;


                // With no date, '%' fetches all of the member's records, and only the first row is
                // kept.
                if (string.IsNullOrEmpty(stdDate))
                {
                    using (FbCommand command = new FbCommand(Resources.measure_ALGO60.Replace("#MEMBERID#", EscapeSqlLiteral(id)).Replace("#STDDATE#", "%").Replace("#ORDERBY#", "ASC"), _database))
                    {
                        FbDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            analysis = AnalysisReaderToClass(reader);
                            break;
                        }
                        try
                        {
                            reader.Close();
                        }
                        catch
                        {
                        }
                    }
                }
                else
                {
                    using (FbCommand command = new FbCommand(Resources.measure_ALGO60.Replace("#MEMBERID#", EscapeSqlLiteral(id)).Replace("#STDDATE#", EscapeSqlLiteral(stdDate)).Replace("#ORDERBY#", "ASC"), _database))
                    {
                        FbDataReader reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            analysis = AnalysisReaderToClass(reader);

                            // Applies to machines with unit code 1 and ApVersion EN0103 or EN0106
                            // whose BCM limits were both stored as zero. For these, the limits are
                            // derived from the midpoint of the BodyCell boundaries.
                            if (analysis.Machine.IsKgLb == 1)
                            {
                                if (analysis.Machine.ApVersion.Equals("EN0103") || analysis.Machine.ApVersion.Equals("EN0106"))
                                {
                                    if (analysis.BCM_MIN == decimal.Zero && analysis.BCM_MAX == decimal.Zero)
                                    {
                                        // Example: BoundaryLow 30 and BoundaryTop 40 give Standard
                                        // 35, BCM_MIN 21 and BCM_MAX 63.
                                        decimal Standard = (analysis.BodyCell.BoundaryLow + analysis.BodyCell.BoundaryTop) / 2;
                                        analysis.BCM_MIN = Standard * 6 / 10;
                                        analysis.BCM_MAX = Standard * 18 / 10;
                                    }
                                }

                            }
                            #region [AP BOARD 장비코드에 따른 기본값 설정...]
                            // Runs only while the global first-load flag is false, and sets the
                            // flag at once. Later lookups, for any member, therefore keep the
                            // settings derived from this record's machine.
                            if (!GLOBAL_VAR.gGLOBAL_VAR.Get_FirstLoadToDatabase())
                            {
                                // Machine.Mode must have at least five characters; the character
                                // at index 4 is stored as DEVICE_Hemodialysis.
                                GLOBAL_VAR.gGLOBAL_VAR.DEVICE_Hemodialysis = analysis.Machine.Mode.Substring(4, 1).ToString();

                                GLOBAL_VAR.gGLOBAL_VAR.Set_FirstLoadToDatabase(true);
                                // The device version is the number after the first two characters
                                // of ApVersion, e.g. EN0106 gives 106.
                                Int32 nAPver = Int32.Parse(analysis.Machine.ApVersion.Substring(2).ToString());
                                GLOBAL_VAR.gGLOBAL_VAR.Set_DeviceVer(nAPver);

                                // Versions 104, 105, 106, 113, 301, 302 and 303 get zone code 3;
                                // all others get 0.
                                switch (GLOBAL_VAR.gGLOBAL_VAR.Get_DeviceVer())
                                {
                                    case 104:
                                    case 105:
                                    case 106:
                                    case 113:
                                    case 301:
                                    case 302:
                                    case 303:
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_PrgZoneCode(3);
                                        break;
                                    default:
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_PrgZoneCode(0);
                                        break;
                                }

                                #region [AP 검사결과(Algo 6.0) 소아성장곡선 또는 Body Age Ref를 지원할 때(AP.1.03)]
                                // Versions above 103, including 113 and 301-303, enable all three
                                // child codes. Version 103 enables all three only when Mode from
                                // index 5 on is exactly "1", and otherwise only the month code.
                                // Versions below 103 turn all three off.
                                if (GLOBAL_VAR.gGLOBAL_VAR.Get_DeviceVer() > 103)
                                {
                                    GLOBAL_VAR.gGLOBAL_VAR.Set_ChildMonthCode(1);
                                    GLOBAL_VAR.gGLOBAL_VAR.Set_ChildLmsCode(1);
                                    GLOBAL_VAR.gGLOBAL_VAR.Set_ChildPercent(1);
                                }
                                else if (GLOBAL_VAR.gGLOBAL_VAR.Get_DeviceVer() == 103)
                                {
                                    string xMode = analysis.Machine.Mode.Substring(5).ToString();
                                    if (xMode.Equals("1"))
                                    {
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_Appg2_2(true);
                                    }
                                    else
                                    {
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_Appg2_2(false);
                                    }

                                    if (GLOBAL_VAR.gGLOBAL_VAR.Get_Appg2_2().Equals(true))
                                    {
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_ChildMonthCode(1);
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_ChildLmsCode(1);
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_ChildPercent(1);
                                    }
                                    else
                                    {
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_ChildMonthCode(1);
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_ChildLmsCode(0);
                                        GLOBAL_VAR.gGLOBAL_VAR.Set_ChildPercent(0);
                                    }
                                }
                                else
                                {
                                    GLOBAL_VAR.gGLOBAL_VAR.Set_ChildMonthCode(0);
                                    GLOBAL_VAR.gGLOBAL_VAR.Set_ChildLmsCode(0);
                                    GLOBAL_VAR.gGLOBAL_VAR.Set_ChildPercent(0);
                                }
                                #endregion
                            }
                            #endregion

                            // JP0301 machines get fixed phase-angle limits chosen by Member.Sex,
                            // which must not be null: 6.0-8.0 for "1" and 5.0-7.0 otherwise, with
                            // minimum 2.0 and maximum 12.0.
                            if (analysis.Machine.ApVersion.Equals("JP0301"))
                            {
                                
                                // 위상각 기준범위
                                if (analysis.Member.Sex.Equals("1"))
                                {
                                    GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryLow = 6.0m;
                                    GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryTop = 8.0m;
                                }
                                else
                                {
                                    GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryLow = 5.0m;
                                    GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryTop = 7.0m;
                                }
                                // The standard is the midpoint rounded to one decimal: (6.0 + 8.0)
                                // / 2 = 7.0, or 6.0 for the other range.
                                GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryStd = (decimal)Math.Round((GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryLow + GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryTop) / 2, 1);
                                GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryMin = 2.0m;
                                GLOBAL_VAR.gGLOBAL_VAR.Phaseangle_BoundaryMax = 12.0m;
                            }
                            // Only the first row is processed.
                            break;
                        }

                        try
                        {
                            reader.Close();
                        }
                        catch
                        {
                        }
                    }
                }

                // No row found gives NoContent and leaves the cache untouched.
                if (analysis == null)
                {
                    return new RemoteResponse<Analysis>
                    {
                        StatusCode = HttpStatusCode.NoContent
                    };
                }

                Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Find(string id, string stdDate) RUN_E : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " : " + id);

                RemoteResponse<Analysis> rsp = new RemoteResponse<Analysis>
                {
                    StatusCode = HttpStatusCode.OK,
                    Data = analysis
                };

                // The cache is replaced only here, after a non-null record is found. NoContent
                // results and exceptions leave the previous entry in place.
                prevResponse = rsp;
                prevID = id;
                prevStdDate = stdDate;

                return rsp;
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("Find(string id, string stdDate)", ex.ToString());
                return new RemoteResponse<Analysis>
                {
                    StatusCode = HttpStatusCode.NoContent,
                };
            }
        }

        /// <summary>
        /// Same callback pattern as the Create overload; it uses the two-argument Find, so it
        /// always queries afresh.
        /// </summary>
        public RestRequestAsyncHandle Find(string id, string stdDate, Action<IRestResponse<Analysis>, RestRequestAsyncHandle> callback)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Find(string id, string stdDate, -> callback) RUN_S : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " : " + id);

            var response = Find(id, stdDate);

            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();

            var thread = new Thread(() => callback(response, asyncHandle));

            thread.Start();

            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Find(string id, string stdDate, -> callback) RUN_E : " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss:fff") + " : " + id);

            return asyncHandle;
        }
        #endregion

        #region [[ Meta List ]]
        /// <summary>
        /// Passes stdDate as both ends of the range, so only records whose StdDate equals it
        /// exactly are kept, and the first of them is returned. No match gives NoContent.
        /// </summary>
        public IRestResponse<Braledor.Api.Model.Meta> Meta(string id, string stdDate)
        {
            IRestResponse<List<Meta>> listResponse;
            Braledor.Api.Model.Meta meta = Meta(id, stdDate, stdDate, out listResponse).FirstOrDefault();

            return new RemoteResponse<Braledor.Api.Model.Meta>
            {
                StatusCode = meta == null ? HttpStatusCode.NoContent : HttpStatusCode.OK,
                Data = meta
            };
        }

        public RestRequestAsyncHandle Meta(string id, string stdDate, Action<IRestResponse<Meta>, RestRequestAsyncHandle> callback)
        {
            var response = Meta(id, stdDate);

            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();

            var thread = new Thread(() => callback(response, asyncHandle));

            thread.Start();

            return asyncHandle;
        }

        /// <summary>
        /// Returns the meta values of the member's live records whose StdDate lies between the two
        /// dates inclusive, ordered by AnalysisDate. The same list is also returned wrapped in an
        /// OK response through the out parameter. Date strings that do not parse throw
        /// FormatException to the caller, since this method has no catch.
        /// </summary>
        public List<Braledor.Api.Model.Meta> Meta(string id, string stdDateStr, string endDateStr, out IRestResponse<List<Meta>> response)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Meta");

            List<Braledor.Api.Model.Meta> remoteAnalysisData = new List<Meta>();

            // The SQL fetches all of the member's live records, with '%' for the date; the date
            // range is applied afterwards in memory.
            using (FbCommand command = new FbCommand((
                " SELECT                          " +
                "   aany.\"MEMBERID\" as \"MEMBERID\",    " +
                "   aany.\"STDDATE\"as \"STDDATE\",       " +
                "   aany.\"AnalysisDate\" as \"AnalysisDate\",  " +
                "   aany.\"IdNumber\" as \"IdNumber\",    " +
                "   aany.\"Gender\" as \"Gender\",        " +
                "   aany.\"Age\" as \"Age\",              " +
                "   aany.\"Height\" as \"Height\",        " +
                "   aany.\"Fat\" as \"Fat\",              " +
                "   aany.\"FatLow\" as \"FatLow\",        " +
                "   aany.\"FatTop\" as \"FatTop\",        " +
                "   aany.\"BasalMetabolicRate\" as \"BasalMetabolicRate\",  " +
                "   aany.\"ImpedanceQuantity\" as \"ImpedanceQuantity\",  " +
                "   aany.\"PhaseangleQuantity\" as \"PhaseangleQuantity\",  " +
                "   aany.\"FatType\" as \"FatType\",      " +
                "   aany.\"FatXY\" as \"FatXY\",          " +
                "   aany.\"BodyAge\" as \"BodyAge\",      " +
                "   aany.\"Calory\" as \"Calory\",        " +
                "   aany.\"BeautyWeight\" as \"BeautyWeight\",  " +
                "   aany.\"ControlGuideForMe\" as \"ControlGuideForMe\",  " +
                "   aany.\"WeekTimeForCalory\" as \"WeekTimeForCalory\",  " +
                "   aany.\"WaistMeasurement\" as \"WaistMeasurement\",  " +
                "   aany.\"Vfa05Year\" as \"Vfa05Year\",  " +
                "   aany.\"Vfa10Year\" as \"Vfa10Year\",  " +
                "   aany.\"Vfa15Year\" as \"Vfa15Year\",  " +
                "   aany.\"Vfa20Year\" as \"Vfa20Year\",  " +
                "   aany.\"Bmr05Year\" as \"Bmr05Year\",  " +
                "   aany.\"Bmr10Year\" as \"Bmr10Year\",  " +
                "   aany.\"Bmr15Year\" as \"Bmr15Year\",  " +
                "   aany.\"Bmr20Year\" as \"Bmr20Year\",  " +
                "   aany.\"TotalScore\" as \"TotalScore\",  " +
                "   aany.\"KikoKidsState\" as \"KikoKidsState\",  " +
                "   aany.\"KikoFatXy\" as \"KikoFatXy\",  " +
                "   aany.\"WeightForKiko\" as \"WeightForKiko\",  " +
                "   aany.\"HeightForKiko\" as \"HeightForKiko\",  " +
                "   aany.\"TargetToControl\" as \"TargetToControl\"   " +
                "   " +
                " FROM aany    " +
                "   " +
                " WHERE aany.\"IsDel\" = 0    " +
                "       and aany.\"MEMBERID\" like '#MEMBERID#'   " +
                "       and aany.\"STDDATE\" like '#STDDATE#'   " +
                " ORDER BY aany.\"IdNumber\" #ORDERBY#, aany.\"AnalysisDate\" #ORDERBY# ").Replace("#MEMBERID#", EscapeSqlLiteral(id)).Replace("#STDDATE#", "%").Replace("#ORDERBY#", "ASC"),
                _database))
            {
                FbDataReader reader = command.ExecuteReader();

                remoteAnalysisData = MetaDataReaderToClassList(reader);

                try
                {
                    reader.Close();
                }
                catch
                {
                }
            }


            // Both bounds use the 14-digit yyyyMMddHHmmss format, while the sort below uses the
            // 12-digit AnalysisDate.
            DateTime startDate = DateTime.ParseExact(stdDateStr, "yyyyMMddHHmmss", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);
            DateTime endDate = DateTime.ParseExact(endDateStr, "yyyyMMddHHmmss", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);

            List<Braledor.Api.Model.Meta> rspData = new List<Braledor.Api.Model.Meta>();

            foreach (Braledor.Api.Model.Meta model in remoteAnalysisData.OrderBy(x => DateTime.ParseExact(x.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal)))
            {
                DateTime d = DateTime.ParseExact(model.StdDate, "yyyyMMddHHmmss", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);
                // The product of the two comparisons is zero or negative exactly when d lies
                // between the bounds, in either order. Example: start 20240101000000, end
                // 20240131000000 and d 20240115103000 give -1 × 1 = -1, kept; d equal to a bound
                // gives 0, kept; d after both bounds gives -1 × -1 = 1, dropped.
                if (DateTime.Compare(startDate, d) * DateTime.Compare(endDate, d) <= 0)
                {
                    // Each match is copied field by field into a new Meta object, not returned as
                    // read.
                    rspData.Add(new Braledor.Api.Model.Meta
                    {
                        MemberId = model.MemberId,
                        StdDate = model.StdDate,
                        AnalysisDate = model.AnalysisDate,
                        IdNumber = model.IdNumber,
                        Gender = model.Gender,
                        Age = model.Age,
                        Height = model.Height,
                        Fat = model.Fat,
                        FatLow = model.FatLow,
                        FatTop = model.FatTop,
                        BasalMetabolicRate = model.BasalMetabolicRate,
                        ImpedanceQuantity = model.ImpedanceQuantity,
                        PhaseangleQuantity = model.PhaseangleQuantity,
                        FatType = model.FatType,
                        FatXY = model.FatXY,
                        BodyAge = model.BodyAge,
                        Calory = model.Calory,
                        BeautyWeight = model.BeautyWeight,
                        ControlGuideForMe = model.ControlGuideForMe,
                        WeekTimeForCalory = model.WeekTimeForCalory,
                        WaistMeasurement = model.WaistMeasurement,
                        Vfa05Year = model.Vfa05Year,
                        Vfa10Year = model.Vfa10Year,
                        Vfa15Year = model.Vfa15Year,
                        Vfa20Year = model.Vfa20Year,
                        Bmr05Year = model.Bmr05Year,
                        Bmr10Year = model.Bmr10Year,
                        Bmr15Year = model.Bmr15Year,
                        Bmr20Year = model.Bmr20Year,
                        TotalScore = model.TotalScore,
                        KikoKidsState = model.KikoKidsState,
                        KikoFatXy = model.KikoFatXy,
                        WeightForKiko = model.WeightForKiko,
                        HeightForKiko = model.HeightForKiko,
                        TargetToControl = model.TargetToControl,
                    });
                }
            }

            response = new RemoteResponse<List<Braledor.Api.Model.Meta>>()
            {
                StatusCode = HttpStatusCode.OK,
                Data = rspData
            };

            return rspData;
        }

        /// <summary>
        /// Callback form of the range query; the callback receives the out response, which is OK
        /// whenever no exception escapes.
        /// </summary>
        public RestRequestAsyncHandle Meta(string id, string stdDate,string endDate ,Action<IRestResponse<List<Meta>>, RestRequestAsyncHandle> callback)
        {
            IRestResponse<List<Meta>> responseData;
            Meta(id, stdDate, endDate, out responseData);

            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();

            var thread = new Thread(() => callback(responseData, asyncHandle));

            thread.Start();

            return asyncHandle;
        }
        #endregion

        #region [[ Delete ]]
        /// <summary>
        /// Soft-deletes by setting IsDel to 1 on every live record matching the member and stdDate,
        /// then rewrites the member summary from whichever record is now newest. Errors from the
        /// UPDATE are not caught here and reach the caller.
        /// </summary>
        public IRestResponse Delete(string id, string stdDate)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Delete - ID : " + id + " / STDDATE : " + stdDate);
            int ret = 0;
            // Both filters use LIKE, so % or _ inside id or stdDate act as wildcards; a stdDate of
            // % marks all of the member's live records.
            string qry = " UPDATE aany  " +
                    "SET  " +
                    "  aany.\"IsDel\" = 1  " +
                    " WHERE aany.\"Id\" in  " +
                    "(  " +
                    "    select aany.\"Id\" from aany  " +
                    "    where aany.\"IsDel\" = 0  " +
                    "    AND aany.\"MEMBERID\" like '#MEMBERID#'  " +
                    "    AND aany.\"STDDATE\" like '#STDDATE#'  " +
                    ") "
                   ;

            qry = qry.Replace("#MEMBERID#", EscapeSqlLiteral(id));
            qry = qry.Replace("#STDDATE#", EscapeSqlLiteral(stdDate));

            using (FbCommand command = new FbCommand(qry, _database))
            {
                ret = command.ExecuteNonQuery();
            }
            // Runs whether or not any row changed, so the summary is rebuilt even when nothing was
            // deleted.
            LastMemoDataUpdate(id);

            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi Delete - Query : " + qry);

            // ret is the number of rows marked deleted: more than zero gives OK, and zero gives
            // NoContent.
            if(ret > 0)
            {
                return new RemoteResponse
                {
                    StatusCode = HttpStatusCode.OK
                };
            }
            else
            {
                return new RemoteResponse
                {
                    StatusCode = HttpStatusCode.NoContent
                };
            }
        }

        /// <summary>
        /// Same callback pattern as the Create overload.
        /// </summary>
        public RestRequestAsyncHandle Delete(string id, string stdDate, Action<IRestResponse, RestRequestAsyncHandle> callback)
        {
            var response = Delete(id, stdDate);

            RestRequestAsyncHandle asyncHandle = new RestRequestAsyncHandle();

            var thread = new Thread(() => callback(response, asyncHandle));

            thread.Start();

            return asyncHandle;
        }
        #endregion

        #region [[ Day Control, Exercise Calory, Activity Data Update to database ]]
        /// <summary>
        /// Writes the three user values onto the live records matching member and stdDate. A null
        /// id or stdDate, or all three values zero, returns NoContent without touching the
        /// database. Otherwise the result is OK when at least one row changed, and NoContent when
        /// none did or an error was logged.
        /// </summary>
        public IRestResponse UpdateUserActivity(string id, string stdDate, float UserOneWeekControl, float sUserExerciseCalory, float sUserActivityValue)
        {
            Logger.Instance.WriteLogInfo("=> API", "AnalysisRemoteDbApi USERONEWEEKCONTROL, USEREXERCISECALORY, USERACTIVITYVALUE");

            if (id == null || stdDate == null)
            {
                return new RemoteResponse
                {
                    StatusCode = HttpStatusCode.NoContent
                };
            }

            if (UserOneWeekControl.Equals(0) && sUserExerciseCalory.Equals(0) && sUserActivityValue.Equals(0))
            {
                return new RemoteResponse
                {
                    StatusCode = HttpStatusCode.NoContent
                };
            }

            try
            {
                int ret = 0;
                // The floats are written as bare SQL numbers in invariant format, so 1.5 stays 1.5
                // rather than 1,5 under a comma-decimal culture.
                using (FbCommand command = new FbCommand((
                    " UPDATE aany  " +
                    "SET aany.\"USERONEWEEKCONTROL\" = #USERONEWEEKCONTROL#, " +
                    "     aany.\"USEREXERCISECALORY\" = #USEREXERCISECALORY#, " +
                    "     aany.\"USERACTIVITYVALUE\" = #USERACTIVITYVALUE#  " +
                    " WHERE aany.\"Id\" in  " +
                    "(  " +
                    "    select aany.\"Id\" from aany  " +
                    "    where aany.\"IsDel\" = 0  " +
                    "    AND aany.\"MEMBERID\" like '#MEMBERID#'  " +
                    "    AND aany.\"STDDATE\" like '#STDDATE#'  " +
                    ") ")
                    .Replace("#MEMBERID#", EscapeSqlLiteral(id))
                    .Replace("#STDDATE#", EscapeSqlLiteral(stdDate))
                    .Replace("#USERONEWEEKCONTROL#", UserOneWeekControl.ToString(CultureInfo.InvariantCulture))
                    .Replace("#USEREXERCISECALORY#", sUserExerciseCalory.ToString(CultureInfo.InvariantCulture))
                    .Replace("#USERACTIVITYVALUE#", sUserActivityValue.ToString(CultureInfo.InvariantCulture)), _database))
                {
                    ret = command.ExecuteNonQuery();
                }

                if (ret > 0)
                {
                    return new RemoteResponse
                    {
                        StatusCode = HttpStatusCode.OK
                    };
                }
                else
                {
                    return new RemoteResponse
                    {
                        StatusCode = HttpStatusCode.NoContent
                    };
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("UpdateUserActivity", ex.ToString());
                return new RemoteResponse
                {
                    StatusCode = HttpStatusCode.NoContent
                };
            }    
        }
        #endregion

        #region [[ measure user count ]]
        /// <summary>
        /// Counts distinct IdNumber values among live records: the query returns one row per group,
        /// and the result is the number of rows, not the count(*) value. Three records with
        /// IdNumbers A, A and B give 2, and rows with a NULL IdNumber form one group.
        /// </summary>
        public int MeasureMemberCount()
        {
            int nRow = 0;

            using (FbCommand command = new FbCommand(
                " SELECT count(*) as analysis_count  " +
                " FROM aany  " +
                " WHERE aany.\"IsDel\" = 0  " +
                " GROUP BY aany.\"IdNumber\""
                .Replace("#ISKGLB#", IsKgLb), _database))
            {
                FbDataReader reader = command.ExecuteReader();

                while (reader.Read())
                {
                    nRow++;
                }
                try
                {
                    reader.Close();
                }
                catch
                {
                }
            }

            return nRow;
        }
        #endregion

        #region [[ database connecting check ]]
        /// <summary>
        /// Makes a single attempt, because the loop bound is 1, to load all live Analysis rows.
        /// Success gives true; an exception is passed to fuSleep and gives false.
        /// </summary>
        public bool DatabaseConnectTry()
        {
            bool isConnected = true;

            List<Analysis> analysisDataList = new List<Analysis>();
            int nIndex = 0;
            do
            {
                try
                {
                    analysisDataList = Analysis.Where(x => x.IsDel == false).ToList();
                    nIndex = 999;
                }
                catch (Exception e)
                {
                    fuSleep(REQUEST_SLEEP, e);
                    nIndex++;
                }
            } while (nIndex < 1);

            if (nIndex >= 1 && nIndex < 999)
            {
                isConnected = false;
                Logger.Instance.WriteLogInfo("Analysis DatabaseConnectTry", "nIndex > over");
            }

            return isConnected;
        }
        #endregion

        #region [[ Last memo data update ]]
        /// <summary>
        /// Rewrites the member row's summary (SDATE_VALUE, the value columns and CONTENT) from the
        /// member's newest live measurement and its memo. With no live measurement, every number
        /// becomes 0 and SDATE_VALUE and CONTENT become empty. All errors are logged and swallowed.
        /// </summary>
        public void LastMemoDataUpdate(string id)
        {
            string sAnalysisDate = string.Empty;
            string sIdNumber = string.Empty;
            string sMemoContent = string.Empty;
            string sSMM_VALUE = string.Empty;
            string sSLM_VALUE = string.Empty;
            string sLBM_VALUE = string.Empty;
            string sTBW_VALUE = string.Empty;
            string sWGT_VALUE = string.Empty;
            string sWEIGHT_RECOM = string.Empty;

            try
            {
                // The inner select left-joins each live record to the memo whose StdDate equals
                // AnalysisDate with 00 appended and whose MemberId matches. Records without a memo
                // therefore still appear, with NULL Content. The result is sorted newest first and
                // then inner-joined to five value tables.
                using (FbCommand command = new FbCommand((
                    " SELECT  " +
                    "  \"aany_temp\".\"AnalysisDate\" as \"AnalysisDate\",  " +
                    "  \"aany_temp\".\"IdNumber\" as \"IdNumber\",  " +
                    "  \"aany_temp\".\"Content\" as \"Content\",  " +
                    "  asmm.\"Value\" as \"smm_value\",  " +
                    "  aslm.\"Value\" as \"slm_value\",  " +
                    "  albm.\"Value\" as \"lbm_value\",  " +
                    "  atbw.\"Value\" as \"tbw_value\",  " +
                    "  awgt.\"Value\" as \"wgt_value\",  " +
                    "  awgt.\"WeightRecommend\" as \"wgt_recommend\"  " +
                    "  " +
                    " FROM (((((" +
                    " ( " +
                    "   SELECT " +
                    "   aany.\"AnalysisDate\" as \"AnalysisDate\",  " +
                    "   aany.\"IdNumber\" as \"IdNumber\",  " +
                    "   aany.\"SkelMusMass_Id\" as \"SkelMusMass_Id\",  " +
                    "   aany.\"MuscleMass_Id\" as \"MuscleMass_Id\",  " +
                    "   aany.\"LeanBodyMass_Id\" as \"LeanBodyMass_Id\",  " +
                    "   aany.\"TotBodyWater_Id\" as \"TotBodyWater_Id\",  " +
                    "   aany.\"Weight_Id\" as \"Weight_Id\",  " +
                    "   ammo.\"Content\" as \"Content\"  " +
                    "   from (aany  " +
                    "   left outer join ammo on (aany.\"AnalysisDate\" || '00' = ammo.\"StdDate\") and (ammo.\"MemberId\" = '#MEMBERID#'))  " +
                    "   where aany.\"IsDel\" = 0 and aany.\"MEMBERID\" = '#MEMBERID#'  " +
                    "   ORDER BY aany.\"AnalysisDate\" DESC " +
                    ") as \"aany_temp\" " +
                    "inner join asmm on \"aany_temp\".\"SkelMusMass_Id\" = asmm.\"Id\") " +
                    "inner join aslm on \"aany_temp\".\"MuscleMass_Id\" = aslm.\"Id\") " +
                    "inner join albm on \"aany_temp\".\"LeanBodyMass_Id\" = albm.\"Id\") " +
                    "inner join atbw on \"aany_temp\".\"TotBodyWater_Id\" = atbw.\"Id\") " +
                    "inner join awgt on \"aany_temp\".\"Weight_Id\" = awgt.\"Id\") ")
                    .Replace("#MEMBERID#", EscapeSqlLiteral(id)), _database))
                {
                    try
                    {
                        FbDataReader reader = command.ExecuteReader();

                        // Only the first row is read and taken as the newest record; a NULL memo
                        // reads as empty text.
                        while (reader.Read())
                        {
                            sAnalysisDate = reader["AnalysisDate"].ToString() + "00";
                            sIdNumber = reader["IdNumber"].ToString();
                            sMemoContent = reader["Content"].ToString();

                            // Each value is read as text, parsed as float in the current culture
                            // and written back in invariant form, so 12,5 under a comma-decimal
                            // culture becomes 12.5 for the SQL below. Empty text becomes 0.
                            if (!reader["smm_value"].ToString().Equals(string.Empty))
                            { sSMM_VALUE = float.Parse(reader["smm_value"].ToString()).ToString(CultureInfo.InvariantCulture); }
                            else { sSMM_VALUE = "0"; }

                            if (!reader["slm_value"].ToString().Equals(string.Empty))
                            { sSLM_VALUE = float.Parse(reader["slm_value"].ToString()).ToString(CultureInfo.InvariantCulture); }
                            else { sSLM_VALUE = "0"; }

                            if (!reader["lbm_value"].ToString().Equals(string.Empty)) 
                            { sLBM_VALUE = float.Parse(reader["lbm_value"].ToString()).ToString(CultureInfo.InvariantCulture); }
                            else { sLBM_VALUE = "0"; }

                            if (!reader["tbw_value"].ToString().Equals(string.Empty)) 
                            { sTBW_VALUE = float.Parse(reader["tbw_value"].ToString()).ToString(CultureInfo.InvariantCulture); }
                            else { sTBW_VALUE = "0"; }

                            if (!reader["wgt_value"].ToString().Equals(string.Empty))
                            { sWGT_VALUE = float.Parse(reader["wgt_value"].ToString()).ToString(CultureInfo.InvariantCulture); }
                            else { sWGT_VALUE = "0"; }

                            if (!reader["wgt_recommend"].ToString().Equals(string.Empty))
                            { sWEIGHT_RECOM = float.Parse(reader["wgt_recommend"].ToString()).ToString(CultureInfo.InvariantCulture); }
                            else { sWEIGHT_RECOM = "0"; }

                            break;
                        }

                        try
                        {
                            reader.Close();
                        }
                        catch
                        { }
                    }
                    catch
                    { }
                }

                // A value still empty here means no row was read or reading failed; it defaults to
                // 0 so the UPDATE stays valid SQL.
                if (sSMM_VALUE == string.Empty) { sSMM_VALUE = "0"; }
                if (sSLM_VALUE == string.Empty) { sSLM_VALUE = "0"; }
                if (sLBM_VALUE == string.Empty) { sLBM_VALUE = "0"; }
                if (sTBW_VALUE == string.Empty) { sTBW_VALUE = "0"; }
                if (sWGT_VALUE == string.Empty) { sWGT_VALUE = "0"; }
                if (sWEIGHT_RECOM == string.Empty) { sWEIGHT_RECOM = "0"; }

                // Numbers are inserted unquoted, and text values are quoted after escaping. The
                // WHERE matches every member row with this MemberId, whatever its IsKgLb.
                using (FbCommand command = new FbCommand(
                    (" UPDATE rmem " +
                    "SET " +
                    "  rmem.\"SDATE_VALUE\" = '" + EscapeSqlLiteral(sAnalysisDate) + "', " +
                    "  rmem.\"SMM_VALUE\" = " + sSMM_VALUE + ", " +
                    "  rmem.\"SLM_VALUE\" = " + sSLM_VALUE + ", " +
                    "  rmem.\"LBM_VALUE\" = " + sLBM_VALUE + ", " +
                    "  rmem.\"TBW_VALUE\" = " + sTBW_VALUE + ", " +
                    "  rmem.\"WGT_VALUE\" = " + sWGT_VALUE + ", " +
                    "  rmem.\"WEIGHT_RECOM\" = " + sWEIGHT_RECOM + ", " +
                    "  rmem.\"CONTENT\" = '" + EscapeSqlLiteral(sMemoContent) + "' " +

                    " WHERE rmem.\"MemberId\" = '#MEMBERID#'").Replace("#MEMBERID#", EscapeSqlLiteral(id)),
                    _database))
                {
                    command.ExecuteNonQuery();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("LastMemoDataUpdate(string id)", ex.ToString());
            }
        }
        #endregion
    }
}
