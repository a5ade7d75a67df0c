/*
 * Fetches one member's analysis and its activity history through the REST client, then prints a
 * result sheet on the system default printer. AutoPrint stores the chosen history dates in the
 * shared _history field. GetSheet and GetSheetJP read that field to load each historical analysis
 * and build the sheet object whose Print(page) returns one page image. Printing runs on a separate
 * thread through a PrintDocument whose PrintPage handler picks the sheet, the page range and the
 * drawing offsets from the analysis and the application settings, tracking progress in the shared
 * _currentPage field. GetGraphPercent, GetFatTypeStringUpdate and GetInterfaceFileName are
 * standalone helpers that turn values into display strings.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Util;
using Braledor.Manager.Properties;
using RestSharp;

namespace Braledor.Manager.Views.Home
{
    using Resources = Braledor.Manager.Properties.Resources;
    public partial class BraledorWindowController
    {
        #region Function

        /// <summary>
        /// GetGraphPercent
        /// </summary>
        /// <param name="sngValue"></param>
        /// <param name="sngValueMin"></param>
        /// <param name="sngValueMax"></param>
        /// <returns></returns>
        public string GetGraphPercent(decimal sngValue, decimal sngValueMin, decimal sngValueMax)
        {
            // Clamps sngValue into the range sngValueMin to sngValueMax and returns its position
            // as a whole percentage in string form. Example: value 55, min 50, max 70 gives (5 /
            // 20) * 100 = 25, returned as "25". The cast to int truncates rather than rounds, so a
            // computed 24.9 becomes 24.
            int result = 0;
            try
            {
                // This test comes before the max test, so when min equals max a value at that
                // point returns 0. The division below is reached only when min < value < max, so
                // its range is never zero. A value below min gives 0 rather than a negative
                // percent.
                if (sngValue <= sngValueMin)
                {
                    result = 0;
                }

                // 指定の点が，測定の測定可能最大値と等しい，
                // または，測定の測定可能最大値より大きい場合
                else if (sngValue >= sngValueMax)
                {
                    // Values above max are capped at 100 instead of exceeding it.
                    result = 100;
                }
                // それ以外なら
                else
                {
                    // 指定点の%を計算して返す．
                    result = (int)((float)(sngValue - sngValueMin) / (float)(sngValueMax - sngValueMin) * 100);
                }
            }
            catch
            {
                // Any exception from the arithmetic or the conversions is reported as 0 percent
                // instead of reaching the caller.
                result = 0;
            }
            return result.ToString();
        }

        /// <summary>
        /// 従来通りの体型判定文字
        /// </summary>
        /// <param name="analysisTemp"></param>
        /// <returns></returns>
        private string GetFatTypeStringUpdate(Analysis analysisTemp)
        {
            // Turns the analysis's body type code into a label from Resources. Children use the
            // last character of KikoFatXy as a code from 0 to 8, and everyone else uses FatType as
            // a code from 1 to 20. The machine's ApVersion chooses between the "12" resource set
            // and the older set. A code with no matching case, including the 999 fallback, returns
            // the empty string.
            string sResult = string.Empty;
            int nFatType;
            int machineVer = 0;
            int machineSubVer = 0;

            // ApVersion is read at fixed positions: characters 2–3 are the major version and
            // characters 4–5 the sub version. Example: "JP0301" gives machineVer 3 and
            // machineSubVer 1. A short, missing or non-numeric value throws, and both fall back to
            // 0, which selects the older label set.
            try
            {
                machineVer = int.Parse(analysisTemp.Machine.ApVersion.Substring(2, 2));
                machineSubVer = int.Parse(analysisTemp.Machine.ApVersion.Substring(4, 2));
            }
            catch (Exception)
            {
                machineVer = 0;
                machineSubVer = 0;
            }

            // 子供かどうか判定
            if (ManagerCommon.IsKid(analysisTemp))
            {
                // 体型判定を取得する処理を追加
                try
                {
                    // Only the final character is used, so a value ending in "4" gives code 4. An
                    // empty or null value, or a non-digit ending, makes this throw.
                    nFatType = int.Parse(analysisTemp.KikoFatXy.Last().ToString() ?? "");
                }
                catch
                {
                    // 999 matches no case in either switch below, so the child label stays empty.
                    nFatType = 999;
                }

                // The newer label set applies when the sub version is at least 2 or the major
                // version is at least 3. Example: "JP0202" (2, 2) and "JP0301" (3, 1) both pass,
                // while "JP0201" (2, 1) uses the older KikoFatType labels.
                if ((machineSubVer >= 2) || (machineVer >= 3))
                {
                    switch (nFatType)
                    {
                        case 0:
                            sResult = Resources.Kiko12FatType0;
                            break;
                        case 1:
                            sResult = Resources.Kiko12FatType1;
                            break;
                        case 2:
                            sResult = Resources.Kiko12FatType2;
                            break;
                        case 3:
                            sResult = Resources.Kiko12FatType3;
                            break;
                        case 4:
                            sResult = Resources.Kiko12FatType4;
                            break;
                        case 5:
                            sResult = Resources.Kiko12FatType5;
                            break;
                        case 6:
                            sResult = Resources.Kiko12FatType6;
                            break;
                        case 7:
                            sResult = Resources.Kiko12FatType7;
                            break;
                        case 8:
                            sResult = Resources.Kiko12FatType8;
                            break;
                    }
                }
                else
                {
                    // Older or unparseable versions (both 0) land here. Codes outside 0 to 8 leave
                    // the result empty.
                    switch (nFatType)
                    {
                        case 0:
                            sResult = Resources.KikoFatType0;
                            break;
                        case 1:
                            sResult = Resources.KikoFatType1;
                            break;
                        case 2:
                            sResult = Resources.KikoFatType2;
                            break;
                        case 3:
                            sResult = Resources.KikoFatType3;
                            break;
                        case 4:
                            sResult = Resources.KikoFatType4;
                            break;
                        case 5:
                            sResult = Resources.KikoFatType5;
                            break;
                        case 6:
                            sResult = Resources.KikoFatType6;
                            break;
                        case 7:
                            sResult = Resources.KikoFatType7;
                            break;
                        case 8:
                            sResult = Resources.KikoFatType8;
                            break;
                    }
                }
            }
            else
            {
                // 体型判定を取得する処理を追加
                nFatType = analysisTemp.FatType;

                // Same version test as the child branch. Adult codes run from 1 to 20, and 0 or
                // any other value returns an empty string.
                if ((machineSubVer >= 2) || (machineVer >= 3))
                {
                    switch (nFatType)
                    {
                        case 1:
                            sResult = Resources.FatType12String1;
                            break;
                        case 2:
                            sResult = Resources.FatType12String2;
                            break;
                        case 3:
                            sResult = Resources.FatType12String3;
                            break;
                        case 4:
                            sResult = Resources.FatType12String4;
                            break;
                        case 5:
                            sResult = Resources.FatType12String5;
                            break;
                        case 6:
                            sResult = Resources.FatType12String6;
                            break;
                        case 7:
                            sResult = Resources.FatType12String7;
                            break;
                        case 8:
                            sResult = Resources.FatType12String8;
                            break;
                        case 9:
                            sResult = Resources.FatType12String9;
                            break;
                        case 10:
                            sResult = Resources.FatType12String10;
                            break;
                        case 11:
                            sResult = Resources.FatType12String11;
                            break;
                        case 12:
                            sResult = Resources.FatType12String12;
                            break;
                        case 13:
                            // Code 13 gets a separate label only when the configured language tag
                            // is exactly "ja-JP" and the analysis is in KikoKidsState 3, the state
                            // the print path prints in the "SMART" format. Otherwise the regular
                            // label is used.
                            if (Settings.Default.LanguageTag.Equals("ja-JP") && (analysisTemp.KikoKidsState == 3))
                            {
                                sResult = Resources.FatType12String13_Smart;
                            }
                            else
                            {
                                sResult = Resources.FatType12String13;
                            }
                            break;
                        case 14:
                            sResult = Resources.FatType12String14;
                            break;
                        case 15:
                            sResult = Resources.FatType12String15;
                            break;
                        case 16:
                            sResult = Resources.FatType12String16;
                            break;
                        case 17:
                            sResult = Resources.FatType12String17;
                            break;
                        case 18:
                            sResult = Resources.FatType12String18;
                            break;
                        case 19:
                            sResult = Resources.FatType12String19;
                            break;
                        case 20:
                            sResult = Resources.FatType12String20;
                            break;
                    }
                }
                else
                {
                    switch (nFatType)
                    {
                        case 1:
                            sResult = Resources.FatTypeString1;
                            break;
                        case 2:
                            sResult = Resources.FatTypeString2;
                            break;
                        case 3:
                            sResult = Resources.FatTypeString3;
                            break;
                        case 4:
                            sResult = Resources.FatTypeString4;
                            break;
                        case 5:
                            sResult = Resources.FatTypeString5;
                            break;
                        case 6:
                            sResult = Resources.FatTypeString6;
                            break;
                        case 7:
                            sResult = Resources.FatTypeString7;
                            break;
                        case 8:
                            sResult = Resources.FatTypeString8;
                            break;
                        case 9:
                            sResult = Resources.FatTypeString9;
                            break;
                        case 10:
                            sResult = Resources.FatTypeString10;
                            break;
                        case 11:
                            sResult = Resources.FatTypeString11;
                            break;
                        case 12:
                            sResult = Resources.FatTypeString12;
                            break;
                        case 13:
                            // Applies the same code-13 rule as the newer set, to the older labels.
                            if (Settings.Default.LanguageTag.Equals("ja-JP") && (analysisTemp.KikoKidsState == 3))
                            {
                                sResult = Resources.FatTypeString13_Smart;
                            }
                            else
                            {
                                sResult = Resources.FatTypeString13;
                            }
                            break;
                        case 14:
                            sResult = Resources.FatTypeString14;
                            break;
                        case 15:
                            sResult = Resources.FatTypeString15;
                            break;
                        case 16:
                            sResult = Resources.FatTypeString16;
                            break;
                        case 17:
                            sResult = Resources.FatTypeString17;
                            break;
                        case 18:
                            sResult = Resources.FatTypeString18;
                            break;
                        case 19:
                            sResult = Resources.FatTypeString19;
                            break;
                        case 20:
                            sResult = Resources.FatTypeString20;
                            break;
                    }
                }

            }

            // When no case matched, the initial string.Empty is returned.
            return sResult;
        }

        /// <summary>
        /// GetInterfaceFileName
        /// </summary>
        /// <param name="nIndex"></param>
        /// <returns></returns>
        private string GetInterfaceFileName(int nIndex)
        {
            // Maps a selection index to a file name placeholder token: 1 gives "{date}", 2
            // "{time}", 3 "{idnumber}" and 4 "{membername}". Index 0 and any value outside 0 to 4,
            // negatives included, return an empty string.
            string result = string.Empty;

            if (nIndex == 0)
            {
                result = string.Empty;
            }
            else if (nIndex == 1)
            {
                result = "{date}";
            }
            else if (nIndex == 2)
            {
                result = "{time}";
            }
            else if (nIndex == 3)
            {
                result = "{idnumber}";
            }
            else if (nIndex == 4)
            {
                result = "{membername}";
            }

            return result;
        }
        #endregion

        #region Function - 自動印刷
        /// <summary>
        /// Prints one analysis, identified by member id and analysis date, with no dialog. It
        /// blocks the calling thread until the history request completes, then returns as soon as
        /// the print thread has started, so the printing itself happens later on _printThread. If
        /// the analysis is not found, or the default printer is the one named by
        /// Resources.InterfaceJpgFile, nothing is printed.
        /// </summary>
        public void AutoPrint(string sMemberId, string sAnalysisDate)
        {
            Analysis _analysis;
            bool DedicatedPaperPrintTypeValue;
            Logger.Instance.WriteLogInfo("AutoPrint", "begin");

            BraledorApi client = ((App)Application.Current).BraledorRestClient;
            // This first lookup is read only inside the history callback, for the machine code.
            // The analysis that gets printed is fetched again after the wait.
            IRestResponse<Analysis> tempRsponce = client.Analysis.Find(sMemberId, sAnalysisDate);
            // _history is a shared field that GetSheet and GetSheetJP read later. Clearing it here
            // means a non-OK history response leaves it null, and the code after the wait then
            // replaces it with the current analysis date alone.
            _history = null;
            // Activities reports through a callback, so this event turns the call into a blocking
            // one. The finally block sets the event, and WaitOne below returns only after the
            // callback has run.
            ManualResetEvent historyDone = new ManualResetEvent(false);
            client.Analysis.Activities(sMemberId, null, (responseHistory, handle) =>
            {
                try
                {
                // Only an OK response fills _history. Any other status leaves it null.
                if (responseHistory.StatusCode == HttpStatusCode.OK)
                {
                    // Only the StdDate strings are kept. GetRange below takes entries from the
                    // start of this list, in the order the service returns them.
                    var historyTemp = responseHistory.Data.ActivityList.Select(a => a.StdDate).ToList();

                    try
                    {
                        Logger.Instance.WriteLogInfo("AutoPrint log 1", "historyTemp.Count : " + historyTemp.Count.ToString());
                        // Zone code 3, or machine code "Mg", keeps up to 8 dates, and every other
                        // case keeps up to 7. Example: 12 activities give the first 8 (or 7),
                        // while 5 activities are all kept.
                        if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3)) //Chinaの判定
                        {
                            if (historyTemp.Count >= 8)//直近8件取得する
                            {
                                _history = historyTemp.GetRange(0, 8).ToArray();
                            }
                            else
                            {
                                _history = historyTemp.ToArray();
                            }
                        }
                        else if (tempRsponce.Data.Machine.MachineCode.Equals("Mg")) // 臥位の場合
                        {
                            // 直近8件取得する
                            if (historyTemp.Count >= 8)
                            {
                                _history = historyTemp.GetRange(0, 8).ToArray();
                            }
                            else
                            {
                                _history = historyTemp.ToArray();
                            }
                        }
                        else
                        {
                            //直近7件取得する
                            if (historyTemp.Count >= 7)
                            {
                                _history = historyTemp.GetRange(0, 7).ToArray();
                            }
                            else
                            {
                                _history = historyTemp.ToArray();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.WriteLogInfo("AutoPrint error1", ex.ToString());
                        Logger.Instance.WriteLogInfo("AutoPrint error1", "_history Length : " + (_history == null ? 0 : _history.Length).ToString());
                        // Any failure while choosing dates, such as a missing machine in the first
                        // lookup, leaves an empty array rather than null. The null fallback below
                        // then does not apply, and the sheet is built with no history entries.
                        _history = new string[0];
                    }
                }
                }
                finally
                {
                    // The event is set in finally so the waiting thread is released even when the
                    // callback throws. Without it, WaitOne below would not return.
                    historyDone.Set();
                }
            });
            // Waits for the callback. The event is closed right after, since nothing else waits on
            // it.
            historyDone.WaitOne();
            historyDone.Close();

            // FromPage and ToPage start as pages 1 to 2. ToPage is a local captured by the
            // PrintPage handler, which narrows it by region, kids state and machine; changes made
            // there persist between page events.
            IRestResponse<Analysis> analysisResponse = client.Analysis.Find(sMemberId, sAnalysisDate);
            var FromPage = 1;
            var ToPage = 2;

            // A null Data, from a missing analysis or a failed request, ends the method without
            // printing or logging.
            if (analysisResponse.Data != null)
            {
                _analysis = analysisResponse.Data;
                // The fifth character of the machine Mode string is stored in a global.
                Api.GLOBAL_VAR.gGLOBAL_VAR.DEVICE_Hemodialysis = _analysis.Machine.Mode.Substring(4, 1).ToString();
                // This is the fallback when the history request was not OK: the sheet's history
                // then holds only this analysis.
                if (_history == null)
                {
                    _history = new string[1];
                    _history[0] = _analysis.STDDATE;
                }
                // The language code comes from the machine's ApVersion and the configured language
                // tag. It is used only for the landscape decision below.
                string APVersionLanguageCode = Common.LanguageCodeFromApVersion(_analysis.Machine.ApVersion, Settings.Default.LanguageTag);
                // A new PrintDocument targets the system default printer, so the name check below
                // tests that printer.
                PrintDocument _printDocument = new PrintDocument();
                try
                {
                    // When the default printer's name equals the InterfaceJpgFile resource, the
                    // whole print setup is skipped.
                    if (!_printDocument.PrinterSettings.PrinterName.Equals(Resources.InterfaceJpgFile))
                    {
                        // Landscape is used only for machine code "Mc" with KikoKidsState 3 and a
                        // "JP" language code. The printer defaults and the document defaults are
                        // both set so they agree.
                        if ((_analysis.Machine.MachineCode.Equals("Mc")) && (_analysis.KikoKidsState == 3) && (APVersionLanguageCode.Equals("JP")))
                        {
                            _printDocument.PrinterSettings.DefaultPageSettings.Landscape = true;
                            _printDocument.DefaultPageSettings.Landscape = true;
                        }
                        else
                        {
                            _printDocument.PrinterSettings.DefaultPageSettings.Landscape = false;
                            _printDocument.DefaultPageSettings.Landscape = false;
                        }
                        // PrintDocument.Print raises this once per page. Each call rebuilds the
                        // sheet, recomputes ToPage, draws page _currentPage and sets HasMorePages
                        // to ask for the next call.
                        _printDocument.PrintPage += new PrintPageEventHandler(delegate (object Sender, PrintPageEventArgs args)
                        {
                            bool _istest = false;
                            // _istest is passed to the sheet builders as their dedicated-paper
                            // flag.
                            if (Settings.Default.PrintExclusivePaper == 1)
                            {
                                _istest = true;
                            }
                            // Exactly one of these two sheets is built on each call, depending on
                            // the branch below.
                            Views.AnalyzePage.Sheet2 _frmSheet2 = null;
                            Views.AnalyzePage.SheetJP _frmSheet2JP = null;

                            //sheetのセット
                            // 地域コードの取得
                            ApVersionRegion = _analysis.Machine.ApVersion.Substring(0, 2);

                            // ApVersionRegion is a shared field, set just above from the first two
                            // characters of ApVersion, and it selects the branch. JP machines use
                            // SheetJP when the zone code is at most 2, or when the machine is
                            // exactly "JP0301" in KikoKidsState 3; otherwise they use Sheet2.
                            if ("JP".Equals(ApVersionRegion))
                            {
                                if ((Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() <= 2) || (_analysis.Machine.ApVersion.Equals("JP0301") && _analysis.KikoKidsState == 3))
                                {
                                    _frmSheet2JP = GetSheetJP(_analysis, _istest);
                                }
                                else
                                {
                                    _frmSheet2 = GetSheet(_analysis, _istest);
                                }

                                // KikoKidsState 3 forces a single page. Otherwise a nonzero
                                // IsSecondPage sets both _currentPage and ToPage to that page, so
                                // only it prints: with IsSecondPage 2, page 2 is drawn and 2 < 2
                                // ends the job. With IsSecondPage 0, ToPage stays 2 and pages 1
                                // and 2 print.
                                if (_analysis.KikoKidsState == 3)
                                {
                                    // Resetting _currentPage on every call keeps it at 1, and 1 <
                                    // 1 ends the job after one page.
                                    _currentPage = 1;
                                    ToPage = 1;
                                }
                                else
                                {
                                    if (_analysis.Machine.IsSecondPage != 0)
                                    {
                                        _currentPage = _analysis.Machine.IsSecondPage;
                                        ToPage = _analysis.Machine.IsSecondPage;
                                    }
                                }
                            }
                            else if (ApVersionRegion.Equals("KR"))
                            {
                                // KR machines always use Sheet2. Their page rules are the same as
                                // those for other regions below.
                                _frmSheet2 = GetSheet(_analysis, _istest);

                                //韓国語版　ResourceのKOシート取得
                                if (_analysis.KikoKidsState == 3)
                                {
                                    _currentPage = 1;
                                    ToPage = 1;
                                } //子供は1枚
                                else
                                {
                                    // Page count by kids state. State 0 prints one page. State 1
                                    // prints two pages only for machine codes Mk, Mw, Md, Mt or Mn
                                    // with IsSecondPage 0, and one page otherwise. State 2 applies
                                    // the state-1 rule when the member is not a kid on the
                                    // analysis date, and prints one page otherwise. Any other
                                    // state leaves ToPage as it is, which is 2 on the first call.
                                    if (_analysis.KikoKidsState == 0)//大人。
                                    {
                                        ToPage = 1;
                                    }
                                    else if (_analysis.KikoKidsState == 1)//高齢者
                                    {
                                        if (_analysis.Machine.MachineCode.Equals("Mk") && _analysis.Machine.IsSecondPage == 0) //7インチで
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL　出力時、2Pまで出力
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Md") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL+
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Mt") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL+W
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Mn") && _analysis.Machine.IsSecondPage == 0) //UB-308
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.IsSecondPage != 0) //WA-DUAL
                                        {
                                            ToPage = 1;
                                        }
                                        else
                                        {
                                            ToPage = 1;
                                        }
                                    }
                                    else if (_analysis.KikoKidsState == 2)//年齢区分かチェック
                                    {
                                        // This age check uses the analysis date and the birthday,
                                        // through a different IsKid overload from the one used
                                        // elsewhere.
                                        if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                                        {
                                            if (_analysis.Machine.MachineCode.Equals("Mk") && _analysis.Machine.IsSecondPage == 0) //7インチで
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL　出力時、2Pまで出力
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Md") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL+
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Mt") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL+W
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Mn") && _analysis.Machine.IsSecondPage == 0) //UB-308
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.IsSecondPage != 0) //WA-DUAL
                                            {
                                                ToPage = 1;
                                            }
                                            else
                                            {
                                                ToPage = 1;
                                            }
                                        }
                                        else
                                        {
                                            ToPage = 1;
                                        }
                                    }
                                }
                            }
                            //その他地域マシンの場合は以下の処理を実施
                            else
                            {
                                // Regions other than JP and KR get the same sheet type and page
                                // rules as the KR branch.
                                _frmSheet2 = GetSheet(_analysis, _istest);
                                //通常のResourceのOシート取得
                                if (_analysis.KikoKidsState == 3)
                                {
                                    _currentPage = 1;
                                    ToPage = 1;
                                } //子供は1枚
                                else
                                {
                                    if (_analysis.KikoKidsState == 0)//大人。
                                    {
                                        ToPage = 1;
                                    }
                                    else if (_analysis.KikoKidsState == 1)//高齢者
                                    {
                                        if (_analysis.Machine.MachineCode.Equals("Mk") && _analysis.Machine.IsSecondPage == 0) //7インチで
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL　出力時、2Pまで出力
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Md") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL+
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Mt") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL+W
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Mn") && _analysis.Machine.IsSecondPage == 0) //UB-308
                                        {
                                            ToPage = 2;
                                        }
                                        else if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.IsSecondPage != 0) //WA-DUAL
                                        {
                                            ToPage = 1;
                                        }
                                        else
                                        {
                                            ToPage = 1;
                                        }
                                    }
                                    else if (_analysis.KikoKidsState == 2)//年齢区分かチェック
                                    {
                                        if (!ManagerCommon.IsKid(_analysis.AnalysisDate, _analysis.Member.Birthday))
                                        {
                                            if (_analysis.Machine.MachineCode.Equals("Mk") && _analysis.Machine.IsSecondPage == 0) //7インチで
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL　出力時、2Pまで出力
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Md") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL+
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Mt") && _analysis.Machine.IsSecondPage == 0) //WA-DUAL+W
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Mn") && _analysis.Machine.IsSecondPage == 0) //UB-308
                                            {
                                                ToPage = 2;
                                            }
                                            else if (_analysis.Machine.MachineCode.Equals("Mw") && _analysis.Machine.IsSecondPage != 0) //WA-DUAL
                                            {
                                                ToPage = 1;
                                            }
                                            else
                                            {
                                                ToPage = 1;
                                            }
                                        }
                                        else
                                        {
                                            ToPage = 1;
                                        }
                                    }
                                }
                            }

                            // With OriginAtMargins true, which the print thread sets before Print,
                            // the drawing size is the margin bounds. Otherwise it is the printable
                            // area, with width and height swapped for landscape pages. Both are
                            // floored to whole units.
                            Rectangle margins = args.MarginBounds;
                            int printableWidth//全体の幅
                                = (int)Math.Floor((double)(_printDocument.OriginAtMargins ? margins.Width : (args.PageSettings.Landscape ? args.PageSettings.PrintableArea.Height : args.PageSettings.PrintableArea.Width)));
                            int printableHeight //全体の高さ
                                = (int)Math.Floor((double)(_printDocument.OriginAtMargins ? margins.Height : (args.PageSettings.Landscape ? args.PageSettings.PrintableArea.Width : args.PageSettings.PrintableArea.Height)));
                            Graphics g = args.Graphics;
                            // High-quality smoothing applies to everything drawn on this page's
                            // Graphics.
                            g.SmoothingMode = SmoothingMode.HighQuality;

                            Image imgSheet = null;

                            //sheetのimage取得
                            if ("JP".Equals(ApVersionRegion))
                            {
                                if ((Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode() <= 2) || (_analysis.Machine.ApVersion.Equals("JP0301") && _analysis.KikoKidsState == 3))
                                {
                                    // The sheet renders the requested page number as an image.
                                    // Every branch makes the same Print(_currentPage) call on
                                    // whichever sheet was built above.
                                    imgSheet = _frmSheet2JP.Print(_currentPage);
                                }
                                else
                                {
                                    imgSheet = _frmSheet2.Print(_currentPage);
                                }
                            }
                            else if (ApVersionRegion.Equals("KR"))
                            {
                                imgSheet = _frmSheet2.Print(_currentPage);
                            }
                            //その他地域マシンの場合は以下の処理を実施
                            else
                            {
                                imgSheet = _frmSheet2.Print(_currentPage);
                            }

                            // A null image skips drawing but still advances the page counter, so
                            // an empty page does not stop later pages.
                            if (imgSheet == null)
                            {
                                args.HasMorePages = (_currentPage++ < ToPage);
                                return;
                            }

                            // There are three drawing modes. Dedicated paper uses the stored
                            // slider margins with fixed offsets. Plain-paper combo settings 0 to 2
                            // draw at small fixed offsets chosen by IsKgLb and kid status. Any
                            // other combo value uses the same slider formula as dedicated paper.
                            if (Settings.Default.PrintExclusivePaper == 1)
                            {
                                //全体の印刷範囲を印刷物の端まで広げ 左をx、右をy 上をz、下ををwとして、
                                //prinetableWidth(x:-97 y:201mm),printableHeight(z:-109,w:196mm)
                                g.DrawImage(imgSheet,
                                (CentimeterToPixelMinus(_marginLeftSliderValue * 0.1f) - 97),
                                (CentimeterToPixelMinus(_marginTopSliderValue * 0.1f) - 109),
                                ((printableWidth - 1)
                                    + (CentimeterToPixelMinus(_marginRightSliderValue * 0.1f) + 201)),
                                ((printableHeight - 1)
                                    + (CentimeterToPixelMinus(_marginBottomSliderValue * 0.1f) + 196))
                                );
                            }
                            else if (Settings.Default.PlainPrintMarginComboboxSetting == 0 || Settings.Default.PlainPrintMarginComboboxSetting == 1 || Settings.Default.PlainPrintMarginComboboxSetting == 2)
                            {
                                // IsKgLb 0 shifts kid sheets up by 3. IsKgLb 1 or 3 shifts adult
                                // sheets by -18 and -5. Any other IsKgLb value draws nothing, but
                                // the page is still counted.
                                if (_analysis.Machine.IsKgLb == 0)
                                {
                                    if (ManagerCommon.IsKid(_analysis))
                                    {
                                        g.DrawImage(imgSheet, 0, -3, printableWidth - 1, printableHeight - 1);
                                    }
                                    else
                                    {
                                        g.DrawImage(imgSheet, 0, 0, printableWidth - 1, printableHeight - 1);
                                    }
                                }
                                else if (_analysis.Machine.IsKgLb == 1 || _analysis.Machine.IsKgLb == 3) // WA-DUALまたはWA-FIT
                                {
                                    if (ManagerCommon.IsKid(_analysis))
                                    {
                                        g.DrawImage(imgSheet, 0, 0, printableWidth - 1, printableHeight - 1);
                                    }
                                    else
                                    {
                                        g.DrawImage(imgSheet, -18, -5, printableWidth - 1, printableHeight - 1);
                                    }
                                }
                            }
                            else
                            {
                                // Each slider value is scaled by 0.1 before
                                // CentimeterToPixelMinus, then shifted by the same fixed amounts
                                // as in the dedicated-paper case.
                                g.DrawImage(imgSheet,
                               (CentimeterToPixelMinus(_marginLeftSliderValue * 0.1f) - 97),
                               (CentimeterToPixelMinus(_marginTopSliderValue * 0.1f) - 109),
                               ((printableWidth - 1)
                                   + (CentimeterToPixelMinus(_marginRightSliderValue * 0.1f) + 201)),
                               ((printableHeight - 1)
                                   + (CentimeterToPixelMinus(_marginBottomSliderValue * 0.1f) + 196))
                               );
                            }

                            // The page image is released right after drawing, since each page
                            // renders a new one.
                            imgSheet.Dispose();

                            // The post-increment compares before advancing. With _currentPage 1
                            // and ToPage 2, this asks for another page and moves to 2; on the next
                            // call, 2 < 2 ends the job.
                            args.HasMorePages = (_currentPage++ < ToPage);
                            return;
                        }
                       );

                        // A still-running earlier print thread is interrupted before the field is
                        // replaced. Thread.Interrupt only takes effect when that thread blocks,
                        // waits or sleeps.
                        if (_printThread != null && _printThread.IsAlive)
                        {
                            _printThread.Interrupt();
                        }

                        // The paper type is captured before the thread starts, and it decides
                        // which Margins object the document receives.
                        if (Settings.Default.PrintExclusivePaper == 1)
                        {
                            DedicatedPaperPrintTypeValue = true;
                        }
                        else
                        {
                            DedicatedPaperPrintTypeValue = false;
                        }
                        // The thread computes the margins and then runs Print synchronously inside
                        // itself. AutoPrint does not wait for it.
                        _printThread = new Thread(delegate ()
                        {
                            string[] values;
                            // The margin setting is chosen by paper type. Dedicated paper has
                            // separate settings for KikoKidsState 3, for kids and for adults,
                            // while plain paper has one.
                            if (Settings.Default.PrintExclusivePaper == 1)
                            {
                                //専用紙はセットした紙に合わせて余白を調整する
                                if (_analysis.KikoKidsState == 3)
                                {
                                    values = Settings.Default.DedicatedPrintMarginSmart.Split(',');
                                }
                                else if (ManagerCommon.IsKid(_analysis))
                                {
                                    values = Settings.Default.DedicatedPrintMarginKid.Split(',');
                                }
                                else
                                {
                                    values = Settings.Default.DedicatedPrintMargin.Split(',');
                                }
                            }
                            else
                            {
                                // 普通紙の余白を決める
                                values = Settings.Default.PlainPrintMargin.Split(',');
                            }
                            // Each setting is read as comma-separated numbers in left, top, right,
                            // bottom order, parsed with the current culture. The PrintPage handler
                            // uses these slider fields for its drawing offsets, so they must be
                            // set before Print is called.
                            _marginLeftSliderValue = double.Parse(values[0]);
                            _marginTopSliderValue = double.Parse(values[1]);
                            _marginRightSliderValue = double.Parse(values[2]);
                            _marginBottomSliderValue = double.Parse(values[3]);
                            // Each value is scaled by 0.1 and converted by CentimeterToPixel.
                            // These margins reach the document only for plain paper.
                            _printMargins = new Margins();
                            _printMargins.Left = CentimeterToPixel(_marginLeftSliderValue * 0.1d);
                            _printMargins.Top = CentimeterToPixel(_marginTopSliderValue * 0.1d);
                            _printMargins.Right = CentimeterToPixel(_marginRightSliderValue * 0.1d);
                            _printMargins.Bottom = CentimeterToPixel(_marginBottomSliderValue * 0.1d);
                            if (!DedicatedPaperPrintTypeValue)
                            {
                                _printDocument.DefaultPageSettings.Margins = _printMargins;
                            }
                            else
                            {
                                // Dedicated paper ignores the computed margins and uses fixed
                                // ones. The Margins constructor takes left, right, top, bottom, in
                                // hundredths of an inch.
                                Margins _printMarginsForDedicatedPaper = new Margins(84, 84, 124, 124);
                                _printDocument.DefaultPageSettings.Margins = _printMarginsForDedicatedPaper;
                            }

                            // Moves the graphics origin to the margin corner, which makes the
                            // handler size each page from MarginBounds.
                            _printDocument.OriginAtMargins = true;

                            try
                            {
                                // The page counter is reset before each job, and Print raises
                                // PrintPage until HasMorePages is false. Exceptions from the
                                // handler, such as a call on a sheet that could not be built,
                                // surface here and are only logged.
                                _currentPage = FromPage;
                                _printDocument.Print();
                            }
                            catch (Exception ex)
                            {
                                Logger.Instance.WriteLogInfo("AutoPrint error3", ex.ToString());
                            }

                        });

                        // The thread is started last, after the handler and the margins logic are
                        // attached, and AutoPrint returns right after.
                        _printThread.Start();
                    }
                }
                catch (Exception ex)
                {
                    // Setup failures are logged and swallowed, so the caller is not told that
                    // printing did not start.
                    Logger.Instance.WriteLogInfo("AutoPrint errro4", ex.ToString());
                }
            }
        }

        /// <summary>
        /// Suggest出力
        /// </summary>
        /// <returns></returns>
        private Views.AnalyzePage.Sheet2 GetSheet(Analysis _analysis, bool isDedicatedPaper = false)
        {

            // Builds a Sheet2 from the shared _history dates, so AutoPrint must fill that field
            // first. The PrintPage handler calls this on every page, so these lookups repeat for
            // each printed page. A null _history, or any failure in the lookups, the QR code or
            // the resource loading, is logged and yields null.
            Views.AnalyzePage.Sheet2 _frmSheet2 = null;

            try
            {
                BraledorApi client = ((App)Application.Current).BraledorRestClient;

                //解析結果リストを出す処理
                List<Analysis> _historyList = new List<Analysis>();

                // Each history date is looked up again. Dates whose lookup is not OK are skipped,
                // so the list can be shorter than _history.
                foreach (string _anaDate in _history)
                {
                    IRestResponse<Analysis> analysisResult = client.Analysis.Find(_analysis.MEMBERID, _anaDate);
                    if (analysisResult.StatusCode == HttpStatusCode.OK)
                    {
                        Analysis hisAnaly = analysisResult.Data;
                        _historyList.Add(hisAnaly);
                    }
                }
                // The QR code image is made from the current analysis, not from the history
                // entries.
                System.Drawing.Image QRImage = Popup.Print.PrintView.QRCode(_analysis);
                string strResource;
                System.Drawing.Bitmap _bitmap;

                bool _isKid = ManagerCommon.IsKid(_analysis);
                // KikoKidsState 3 overrides the analysis's own print format with "SMART" for
                // resource selection.
                string _printFormat = _analysis.KikoKidsState == 3 ? "SMART" : _analysis.PrintFormat;

                // GetSheetResource outputs the layout text and the background bitmap for this
                // machine, board flag, format, kid status and paper type.
                ManagerCommon.GetSheetResource(_analysis.Machine, _analysis.IS_APBOARD, _printFormat, out strResource, out _bitmap, _isKid, isDedicatedPaper);

                // The layout text is wrapped as a UTF-8 stream for the sheet constructor. The
                // bitmap, QR image and paper flag are set as properties afterwards.
                _frmSheet2 = new Views.AnalyzePage.Sheet2(_historyList, new MemoryStream(Encoding.UTF8.GetBytes(strResource)))
                {
                    BackgroundBitmap = _bitmap,
                    QRCodeImage = QRImage,
                    IsDedicatedPaper = isDedicatedPaper
                };
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("GetSheet", ex.ToString());
                // Null tells the caller the sheet could not be built.
                _frmSheet2 = null;
            }
            return _frmSheet2;

        }

        #endregion

        #region Function - Print Japanese 外国マシンに対応
        /// <summary>
        /// 日本と外国の印刷パターンを分けるための処理。
        /// 名前はそのままだけど、どこでも使えて問題ない。
        /// </summary>
        /// <returns></returns>
        private Views.AnalyzePage.SheetJP GetSheetJP(Analysis _analysis, bool isDedicatedPaper = false)
        {

            // Follows the same steps as GetSheet but builds a SheetJP. The client and list are
            // created before the try block, so the catch covers only the lookups, the QR code, the
            // resource loading and the construction.
            BraledorApi client = ((App)Application.Current).BraledorRestClient;
            List<Analysis> _historyList = new List<Analysis>();
            Views.AnalyzePage.SheetJP _frmSheet2JP = null;

            try
            {
                // As in GetSheet, the lookups are not OK are dropped, and a null _history throws
                // into the catch below.
                foreach (string _anaDate in _history)
                {
                    IRestResponse<Analysis> analysisResult = client.Analysis.Find(_analysis.MEMBERID, _anaDate);
                    if (analysisResult.StatusCode == HttpStatusCode.OK)
                    {
                        Analysis hisAnaly = analysisResult.Data;
                        _historyList.Add(hisAnaly);
                    }
                }
                System.Drawing.Image QRImage = Popup.Print.PrintView.QRCode(_analysis);
                string strResource;
                System.Drawing.Bitmap _bitmap;

                // Kid status and the "SMART" override feed the resource choice exactly as in
                // GetSheet.
                bool _isKid = ManagerCommon.IsKid(_analysis);
                //SMARTの場合はprintFormatを変更する処理を追加しとく。
                string _printFormat = _analysis.KikoKidsState == 3 ? "SMART" : _analysis.PrintFormat;
                ManagerCommon.GetSheetResource(_analysis.Machine, _analysis.IS_APBOARD, _printFormat, out strResource, out _bitmap, _isKid, isDedicatedPaper);

                // The stream wrapping and property setup match GetSheet.
                _frmSheet2JP = new Views.AnalyzePage.SheetJP(_historyList, new MemoryStream(Encoding.UTF8.GetBytes(strResource)))
                {
                    BackgroundBitmap = _bitmap,
                    QRCodeImage = QRImage,
                    IsDedicatedPaper = isDedicatedPaper
                };
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("GetSheetJP", ex.ToString());
                _frmSheet2JP = null;
            }
            // The PrintPage handler calls Print on this result without a null check.
            return _frmSheet2JP;

        }
        #endregion
    }
}
