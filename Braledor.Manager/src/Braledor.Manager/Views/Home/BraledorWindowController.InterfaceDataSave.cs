/*
 * Exports one stored analysis as interface files in a configured folder: text and CSV result
 * files, rendered result-sheet JPGs, and optionally DICOM images plus a DICOM companion CSV.
 * Settings flags choose the outputs. A file name template is filled from the analysis date, time,
 * ID number and member name, and every output path comes from it. The analysis is fetched
 * synchronously. JPG and DICOM work runs in the callback of the activities request, on the
 * window's dispatcher, while the text and CSV writes follow on the main path. Device serial
 * details are copied into the shared GLOBAL_VAR instance for the DICOM naming and metadata.
 */
using Braledor.Api.Model;
using LiveCharts;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using Braledor.Io;
using RestSharp;
using System.Linq;
using System.Net;
using System.IO;
using Braledor.Api;
using GLOBAL_VAR = Braledor.Api.GLOBAL_VAR;
using System.Threading.Tasks;
using Braledor.Manager.Domain;
using Image = System.Windows.Controls.Image;
using Size = System.Windows.Size;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Xps.Packaging;
using System.Text;
using Braledor.Dalrarel;
using Microsoft.Win32;
using System.Globalization;
using Braledor.Util;

namespace Braledor.Manager.Views.Home
{
    public partial class BraledorWindowController
    {
        /// <summary>
        /// Takes the member ID and the analysis date key, which is used both for the analysis
        /// lookup and, read as a number, to cut later entries from the history. The returned path
        /// is set in order: first a JPG path, then replaced by the text path, the CSV path and the
        /// DICOM CSV path whenever each is written, so the last enabled output wins.
        /// </summary>
        public string InterfaceDataSave(string sMemberId, string sAnalysisDate)
        {
            // Stays empty unless the outer block runs and an analysis is found. With none of text,
            // CSV or JPG enabled, or no analysis returned, the method returns an empty string.
            string strFileName = string.Empty;

            // Each flag is read once here and captured by the callback below; some later checks
            // read the settings again directly.
            bool bInterfaceMeasuredFileText = Braledor.Manager.Properties.Settings.Default.InterfaceMeasuredFileText;
            bool bInterfaceMeasuredFileCsv = Braledor.Manager.Properties.Settings.Default.InterfaceMeasuredFileCsv;
            bool bInterfaceMeasuredFileJpg = Braledor.Manager.Properties.Settings.Default.InterfaceMeasuredFileJpg;
            bool bInterfaceMeasuredFileDicom = Braledor.Manager.Properties.Settings.Default.InterfaceMeasuredFileDicom;
            bool bInterfaceMeasuredFileOkChart = Braledor.Manager.Properties.Settings.Default.InterfaceMeasuredFileOkChart;

            // Read up front and captured by the callback; only the value 1 sends the DICOM data to
            // the server.
            int nInterDicomServerDataTrans = Braledor.Manager.Properties.Settings.Default.DicomServerDataTrans;

            Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function ", "begin");

            // The DICOM and chart settings alone never enter this block, so by themselves they
            // produce no output.
            if (bInterfaceMeasuredFileText || bInterfaceMeasuredFileCsv || bInterfaceMeasuredFileJpg)
            {
                Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function ", "#1");
                string sInterfaceWritePath = Braledor.Manager.Properties.Settings.Default.InterfaceWritePath;
                // The separator setting is an index into the window's separator list, so it must
                // stay within that list's bounds.
                string sInterfaceWriteSeparator = window.lstInterfaceSep[Braledor.Manager.Properties.Settings.Default.InterfaceFileNameSeparationMark];
                string sFileName = string.Empty;
                // A one-off name stored on this controller overrides the template. ".{ext}" is
                // appended so the extension replacements below work on it too.
                if (UserInterfaceFileName.Equals(string.Empty))
                {
                    sFileName = ManagerCommon.GetInterfaceFileName(sInterfaceWriteSeparator);
                }
                else
                {
                    sFileName = UserInterfaceFileName + ".{ext}";
                }

                // Cleared right after use, so the custom name applies to this call only and later
                // calls fall back to the template.
                UserInterfaceFileName = string.Empty;

                BraledorApi braledorApi = ((App)Application.Current).BraledorRestClient;
                // A synchronous lookup; when it returns no data, the whole export is skipped.
                IRestResponse<Analysis> response = braledorApi.Analysis.Find(sMemberId, sAnalysisDate);                
                Analysis analysis;
                Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function ", "#2");
                Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function response.Data : ", Convert.ToString(response.Data));

                if (response.Data != null)
                {
                    analysis = response.Data;

                    string strDicomCsvFileName = string.Empty;

                    string strDeviateYear = string.Empty;
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function Properties.Settings.Default.InterfaceMeasuredFileDicom : ", Braledor.Manager.Properties.Settings.Default.InterfaceMeasuredFileDicom.ToString());
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function GLOBAL_VAR.m_strTempSerialNo : ", "");
                    // Needs a non-empty device serial because the lines below slice it. Characters
                    // 2 through 7 become the product count, and the second hyphen-separated
                    // segment must parse as yyyyMMdd, or ParseExact throws and ends the method.
                    if (Braledor.Manager.Properties.Settings.Default.InterfaceMeasuredFileDicom && (!analysis.DEVICE_SERIAL_NO.Equals("")))
                    {
                        //제품 시리얼번호 + 측정일자까지 임시저장
                        GLOBAL_VAR.gGLOBAL_VAR.Set_DeviceSerialNo(analysis.DEVICE_SERIAL_NO);

                        //모델명 제품생산일련번호 측정기 제품생산일자
                        GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelProductCount = analysis.DEVICE_SERIAL_NO.Substring(2,6).ToString();
                        GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelCode = GLOBAL_VAR.gGLOBAL_VAR.Get_ModelName(analysis.Machine.MachineCode);

                        strDeviateYear = analysis.DEVICE_SERIAL_NO.Split('-')[1];
                        GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelProductDate = strDeviateYear;
                        // The product date becomes "M" plus its day of the year; for example, a
                        // segment that parses to the 45th day of its year gives "M45".
                        DateTime dtDeviateDOY = DateTime.ParseExact(strDeviateYear, "yyyyMMdd", null);
                        GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelProductMDate = String.Format("M{0}", dtDeviateDOY.DayOfYear);

                        GLOBAL_VAR.gGLOBAL_VAR.DICOM_InstanceCode = GLOBAL_VAR.gGLOBAL_VAR.Get_Instance_ResultKind(analysis.KikoKidsState, analysis.Machine.IsSecondPage);

                        //날짜
                        GLOBAL_VAR.gGLOBAL_VAR.DICOM_MeasurementDate = analysis.AnalysisDate;
                    }
                    // AnalysisDate is expected as yyyyMMddHHmm. It has no seconds, so the time
                    // string always ends in "00"; a value ending in 1430 gives time "143000".
                    DateTime dt = DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
                    string date = dt.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
                    string time = dt.ToString("HHmmss", CultureInfo.InvariantCulture);
                    string name = analysis.Member.Name;
                    string idnumber = analysis.Member.IdNumber;

                    // Placeholders are replaced literally; any that the template lacks are simply
                    // absent, and the member name is inserted as stored.
                    sFileName = sFileName.Replace("{date}", date);
                    sFileName = sFileName.Replace("{time}", time);
                    sFileName = sFileName.Replace("{idnumber}", idnumber);
                    sFileName = sFileName.Replace("{membername}", name);

                    // Each output swaps the ".{ext}" marker for its own extension, so these paths
                    // rely on the resolved name still holding that marker.
                    string path = sInterfaceWritePath + "\\" + sFileName.Replace(".{ext}", ".txt");
                    string path2 = sInterfaceWritePath + "\\" + sFileName.Replace(".{ext}", ".csv");
                    string path3 = sInterfaceWritePath + "\\" + sFileName.Replace(".{ext}", ".dcm");

                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function Device serial No : ", GLOBAL_VAR.gGLOBAL_VAR.Get_DeviceSerialNo());
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function analysis.DEVICE_SERIAL_NO : ", analysis.DEVICE_SERIAL_NO);
                    if (!analysis.DEVICE_SERIAL_NO.Equals(string.Empty))
                    {
                        // Same condition as the block above, so the GLOBAL_VAR DICOM fields used
                        // here were just filled from this analysis.
                        if (Braledor.Manager.Properties.Settings.Default.InterfaceMeasuredFileDicom && (!analysis.DEVICE_SERIAL_NO.Equals("")))
                        {
                            // Starts from the base name with "_" in place of ".{ext}", then
                            // appends model code, product count, day-of-year code, four-digit year
                            // and instance code joined by the configured separator. With base
                            // "X.{ext}" and separator "-", the result is "X_" plus those five
                            // parts joined by "-".
                            strDicomCsvFileName = sFileName.Replace(".{ext}", "_")
                                + GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelCode + sInterfaceWriteSeparator
                                + GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelProductCount + sInterfaceWriteSeparator
                                + GLOBAL_VAR.gGLOBAL_VAR.DICOM_ModelProductMDate + sInterfaceWriteSeparator
                                + strDeviateYear.Substring(0, 4)
                                + sInterfaceWriteSeparator + GLOBAL_VAR.gGLOBAL_VAR.DICOM_InstanceCode;

                            // GLOBAL_VAR keeps only the bare name. The local then becomes the full
                            // path with a ".csv_temp" extension, which is renamed to ".csv" after
                            // writing.
                            GLOBAL_VAR.gGLOBAL_VAR.Set_DicomSaveFileInfo(strDicomCsvFileName);
                            strDicomCsvFileName = sInterfaceWritePath + "\\" + strDicomCsvFileName + ".csv_temp";
                        }
                    }
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function sTxtFileName : ", path.ToString());
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function sCsvFileName : ", path2.ToString());
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function sDicomFileName : ", path3.ToString());
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function sDicomCsvFileName : ", strDicomCsvFileName.ToString());


                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function bInterfaceMeasuredFileJpg : ", bInterfaceMeasuredFileJpg.ToString());
                    List<string> lstJpgFileName = new List<string>();
                    // Page image paths carry the suffixes _1 to _10. Index 0 is the first page and
                    // index 1 the second; the waits below poll for these.
                    for (int i = 1; i <= 10; i++)
                    {

                        lstJpgFileName.Add(sInterfaceWritePath + "\\" + sFileName.Replace(".{ext}", "_" + i.ToString() + ".jpg"));
                    }

                    // Chart mode uses a single image named like the text file but ending in
                    // ".jpg".
                    List<string> lstJpgOkChartFileName = new List<string>();
                    lstJpgOkChartFileName.Add(sInterfaceWritePath + "\\" + sFileName.Replace(".{ext}", ".jpg"));

                    // A provisional result; later text, CSV or DICOM CSV writes overwrite it.
                    if(!bInterfaceMeasuredFileOkChart)
                    {
                        strFileName = lstJpgFileName[0];
                    }
                    else
                    {
                        strFileName = lstJpgOkChartFileName[0];
                    }
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function ", "#3");
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function bInterfaceMeasuredFileJpg : ", bInterfaceMeasuredFileJpg.ToString());
                    if (bInterfaceMeasuredFileJpg)
                    {
                        // The folder is created here as well as before the text writes, because
                        // the JPG branch may be the only output.
                        if (!Directory.Exists(sInterfaceWritePath))
                        {
                            Directory.CreateDirectory(sInterfaceWritePath);
                        }

                        List<string> stStdDate = new List<string>();
                        // The body runs only on an OK status; for any other status no sheet, JPG
                        // or DICOM output is produced.
                        braledorApi.Analysis.Activities(sMemberId, null, (responseActivities, handle) =>
                        {
                            if (responseActivities.StatusCode == HttpStatusCode.OK)
                            {
                                Activities activities = responseActivities.Data;
                                stStdDate = activities.ActivityList.Select(a => { return a.StdDate; }).ToList<string>();
                                // Walks backwards so a removal does not shift entries still to be
                                // checked. Entries whose numeric value exceeds the analysis date
                                // key are dropped, so both must be digit-only strings or
                                // Int64.Parse throws.
                                for (int i = stStdDate.Count - 1; i >= 0; i--)
                                {
                                    if (Int64.Parse(stStdDate[i]) > Int64.Parse(sAnalysisDate))
                                    {
                                        stStdDate.Remove(stStdDate[i]);
                                    }
                                }

                                int nIdx = 0;
                                List<string> stStdDateTemp = new List<string>();
                                // Keeps at most the first seven remaining entries, in the order
                                // the server returned them; fewer entries simply give a shorter
                                // history.
                                for (int i = 0; nIdx< stStdDate.Count &&  i < 7 ; nIdx++, i++)
                                {
                                    stStdDateTemp.Add(stStdDate[nIdx]);
                                }

                                //기록결과지
                                window.Dispatcher.Invoke(() => {
                                    ResultSheetViewModel resultSheet = new ResultSheetViewModel();
                                    resultSheet.Analysis = analysis;
                                    resultSheet.History = stStdDateTemp.ToArray();
                                    resultSheet.Machine = analysis.Machine;
                                    resultSheet.PrintFormat = analysis.PrintFormat;
                                    // Each poll waits 500 ms, so nCount sets the time limit: 10
                                    // polls allow about 5 seconds for page images, and 20 allow
                                    // about 10 seconds for the chart image.
                                    int nVal = 0;
                                    int nCount = 20;

                                    if (!bInterfaceMeasuredFileOkChart)
                                    {
                                        // DrawResultSheet receives all ten page paths; the files
                                        // it produces are what the polling loops check for.
                                        resultSheet.DrawResultSheet(lstJpgFileName);
                                        nVal = 0;
                                        nCount = 10;
                                        // For these seven machine codes, the file waited on
                                        // depends on IsSecondPage: 0 waits for the second page
                                        // file, any other value for the first.
                                        if (analysis.Machine.MachineCode.Equals("Mw") ||
                                            analysis.Machine.MachineCode.Equals("Mx") ||
                                            analysis.Machine.MachineCode.Equals("Mt") ||
                                            analysis.Machine.MachineCode.Equals("Mb") ||
                                            analysis.Machine.MachineCode.Equals("Mc") ||
                                            analysis.Machine.MachineCode.Equals("Mk") ||
                                            analysis.Machine.MachineCode.Equals("Md"))
                                        {
                                            if (analysis.Machine.IsSecondPage == 0)
                                            {
                                                while (!File.Exists(lstJpgFileName[1]) && nVal < nCount)
                                                {
                                                    // Task.Run with Wait blocks the current thread for
                                                    // each delay. The loop stops as soon as the file
                                                    // exists or after nCount polls.
                                                    Task.Run(async () =>
                                                    {
                                                        await Task.Delay(500);
                                                    }).Wait();
                                                    nVal++;
                                                }
                                            }
                                            else
                                            {
                                                while (!File.Exists(lstJpgFileName[0]) && nVal < nCount)
                                                {
                                                    Task.Run(async () =>
                                                    {
                                                        await Task.Delay(500);
                                                    }).Wait();
                                                    nVal++;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            while (!File.Exists(lstJpgFileName[0]) && nVal < nCount)
                                            {
                                                Task.Run(async () =>
                                                {
                                                    await Task.Delay(500);
                                                }).Wait();
                                                nVal++;
                                            }
                                        }
                                        
                                        Logger.Instance.WriteLogInfo("InterfaceDataSave JPG #1", lstJpgFileName[0].ToString());
                                    }
                                    else
                                    {
                                        // Chart mode draws one image and allows twice as many
                                        // polls as the page mode.
                                        resultSheet.DrawResultSheet(lstJpgOkChartFileName);
                                        nVal = 0;
                                        nCount = 20;
                                        while (!File.Exists(lstJpgOkChartFileName[0]) && nVal < nCount)
                                        {
                                            Task.Run(async () =>
                                            {
                                                await Task.Delay(500);
                                            }).Wait();
                                            nVal++;
                                        }
                                        Logger.Instance.WriteLogInfo("InterfaceDataSave JPG #2", lstJpgOkChartFileName[0].ToString());
                                    }

                                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function bInterfaceMeasuredFileDicom : ", bInterfaceMeasuredFileDicom.ToString());
                                    // DICOM output needs both the interface DICOM flag and
                                    // DicomUseFlag equal to 1. Any exception in this block, such
                                    // as a bad port string or a missing weight, is logged by the
                                    // catch below.
                                    if (bInterfaceMeasuredFileDicom)
                                    {
                                        if (Braledor.Manager.Properties.Settings.Default.DicomUseFlag.Equals(1))
                                        {
                                            try
                                            {
                                                UserDicomData userDicomData = new UserDicomData();
                                                if(!bInterfaceMeasuredFileOkChart)
                                                {
                                                    // The DICOM file name is the first image path with
                                                    // ".jpg" replaced by ".dcm".
                                                    userDicomData.DicomFullFileName = lstJpgFileName[0].Replace(".jpg", ".dcm");
                                                }
                                                else
                                                {
                                                    userDicomData.DicomFullFileName = lstJpgOkChartFileName[0].Replace(".jpg", ".dcm");
                                                }

                                                userDicomData.DicomServerIP = Braledor.Manager.Properties.Settings.Default.DicomServerIP;

                                                string strTemp = Braledor.Manager.Properties.Settings.Default.DicomServerPort;
                                                // An empty port setting leaves DicomServerPort
                                                // unassigned here; a non-numeric value makes
                                                // int.Parse throw into the outer catch.
                                                if (!strTemp.Equals(string.Empty)) { userDicomData.DicomServerPort = int.Parse(strTemp); }

                                                userDicomData.DicomServerAETitle = Braledor.Manager.Properties.Settings.Default.DicomServerAETitle;

                                                userDicomData.DicomServerCall = Braledor.Manager.Properties.Settings.Default.DicomServerCall;

                                                {
                                                    // Each of the four settings picks its timestamp
                                                    // independently: 0 means the export time, and any
                                                    // other value means the measurement time parsed from
                                                    // AnalysisDate.
                                                    int nDicomStudyDate = Braledor.Manager.Properties.Settings.Default.DicomStudyDate;
                                                    int nDicomStudyTime = Braledor.Manager.Properties.Settings.Default.DicomStudyTime;
                                                    int nDicomContentDate = Braledor.Manager.Properties.Settings.Default.DicomContentDate;
                                                    int nDicomContentTime = Braledor.Manager.Properties.Settings.Default.DicomContentTime;

                                                    DateTime dtDicomDateTimeNow = System.DateTime.Now;
                                                    DateTime dt2 = DateTime.ParseExact(analysis.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture);

                                                    if (nDicomStudyDate == 0)
                                                    {
                                                        userDicomData.DicomStudyDate = dtDicomDateTimeNow;
                                                    }
                                                    else
                                                    {
                                                        userDicomData.DicomStudyDate = dt2;
                                                    }

                                                    if (nDicomStudyTime == 0)
                                                    {
                                                        userDicomData.DicomStudyTime = dtDicomDateTimeNow;
                                                    }
                                                    else
                                                    {
                                                        userDicomData.DicomStudyTime = dt2;
                                                    }

                                                    if (nDicomContentDate == 0)
                                                    {
                                                        userDicomData.DicomContentDate = dtDicomDateTimeNow;
                                                    }
                                                    else
                                                    {
                                                        userDicomData.DicomContentDate = dt2;
                                                    }

                                                    if (nDicomContentTime == 0)
                                                    {
                                                        userDicomData.DicomContentTime = dtDicomDateTimeNow;
                                                    }
                                                    else
                                                    {
                                                        userDicomData.DicomContentTime = dt2;
                                                    }
                                                }
                                                userDicomData.DicomAccessionNumber = analysis.Member.ACCESSIONNUMBER;

                                                userDicomData.DicomImplementationVersionName = Braledor.Manager.Properties.Settings.Default.DicomImplementationVersionName;

                                                userDicomData.DicomModality = Braledor.Manager.Properties.Settings.Default.DicomModality;

                                                userDicomData.DicomConversionType = Braledor.Manager.Properties.Settings.Default.DicomConversionType;

                                                userDicomData.DicomManufacturer = Braledor.Manager.Properties.Settings.Default.DicomManufacturer;

                                                userDicomData.DicomStudyDescription = Braledor.Manager.Properties.Settings.Default.DicomStudyDescription;

                                                userDicomData.DicomSourceApplicationEntityTitle = Braledor.Manager.Properties.Settings.Default.DicomSourceApplicationEntityTitle;

                                                // Spaces become '^', the DICOM person name component
                                                // separator.
                                                userDicomData.DicomPatientName = analysis.Member.Name.Replace(' ', '^');

                                                userDicomData.DicomPatientID = analysis.Member.IdNumber;

                                                userDicomData.DicomPatientBirthDate = analysis.Member.Birthday;
                                                // Any non-null gender string other than "male", in
                                                // any letter case, maps to "F".
                                                if (analysis.Gender.ToLower().Equals("male"))
                                                {
                                                    userDicomData.DicomPatientSex = "M";
                                                }
                                                else
                                                {
                                                    userDicomData.DicomPatientSex = "F";
                                                }

                                                userDicomData.DicomPatientAge = analysis.Age.ToString();
                                                userDicomData.DicomPatientSize = analysis.Height.ToString();
                                                // Weight is read through .Value, so a missing weight
                                                // throws and stops the DICOM step at this point.
                                                userDicomData.DicomPatientWeight = analysis.Weight.Value.ToString();

                                                userDicomData.DicomInstance = (analysis.KikoKidsState).ToString();
                                                userDicomData.DicomIsSecondPage = (analysis.Machine.IsSecondPage).ToString();

                                                //각JPG->DCM변환
                                                if (!bInterfaceMeasuredFileOkChart)
                                                {
                                                    // Converts the listed JPGs into DICOM files in the
                                                    // write folder, using the metadata gathered above.
                                                    // The mode decides between the ten page paths and
                                                    // the single chart path.
                                                    BitmapToDicom.ImportImage(lstJpgFileName, sInterfaceWritePath, userDicomData);
                                                }
                                                else
                                                {
                                                    BitmapToDicom.ImportImage(lstJpgOkChartFileName, sInterfaceWritePath, userDicomData);
                                                }

                                                //서버로 보내기
                                                if (nInterDicomServerDataTrans == 1)
                                                {
                                                    try
                                                    {
                                                        string sRet = DICOMtoPACS.SendToPACS(userDicomData);
                                                        if (!sRet.Equals(""))
                                                        {
                                                            Logger.Instance.WriteLogInfo("DICOMtoPACS.SendToPACS", sRet);
                                                            MessageBox.Show(sRet);
                                                        }
                                                    }
                                                    catch (Exception eSendToPACS)
                                                    {
                                                        Logger.Instance.WriteLogInfo("DICOMtoPACS.SendToPACS Error", eSendToPACS.ToString());
                                                    }
                                                }
                                            }
                                            catch (Exception eDicom)
                                            {
                                                Logger.Instance.WriteLogInfo("bInterfaceMeasuredFileDicom", eDicom.ToString());
                                            }
                                        }
                                                                            
                                    }
                                    else if (bInterfaceMeasuredFileDicom && nVal >= nCount)
                                    {
                                        Logger.Instance.WriteLogInfo("if (bInterfaceMeasuredFileDicom) ", "jpg file create error");
                                    }

                                });
                            }
                                
                        });
                    }

                    #region Measured Files
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function bInterfaceMeasuredFileText : ", bInterfaceMeasuredFileText.ToString());
                    Logger.Instance.WriteLogInfo("@@@@@@@@@@@ InterfaceDataSave function bInterfaceMeasuredFileCsv : ", bInterfaceMeasuredFileCsv.ToString());
                    // DicomUseFlag equal to 1 also enters this block, so the DICOM companion CSV
                    // can be written even with text and CSV disabled; the result text is still
                    // built in that case.
                    if (bInterfaceMeasuredFileText || bInterfaceMeasuredFileCsv || Braledor.Manager.Properties.Settings.Default.DicomUseFlag.Equals(1))
                    {
                        if (!Directory.Exists(sInterfaceWritePath))
                        {
                            Directory.CreateDirectory(sInterfaceWritePath);                     
                        }

                        // The field separator follows the current culture's list separator, so the
                        // same analysis may be written with commas on one machine and semicolons
                        // on another.
                        string sSaveSeparator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator.ToString();
                        // The text and CSV outputs share this one string, so the two files differ
                        // only in extension.
                        string sbSaveInterData = GetInterfaceResultTextFile(analysis, bInterfaceMeasuredFileOkChart, sSaveSeparator);

                        if (bInterfaceMeasuredFileText)
                        {
                            strFileName = path;
                            // Overwrites any existing file at the path rather than appending to
                            // it.
                            using (StreamWriter outputFile = new StreamWriter(path, false, System.Text.Encoding.Default))
                            {
                                outputFile.Write(sbSaveInterData);
                            }
                            Logger.Instance.WriteLogInfo("InterfaceDataSave TXT", path);
                        }

                        if (bInterfaceMeasuredFileCsv)
                        {
                            strFileName = path2;
                            using (StreamWriter outputFile = new StreamWriter(path2, false, System.Text.Encoding.Default))
                            {
                                outputFile.Write(sbSaveInterData);
                            }
                            Logger.Instance.WriteLogInfo("InterfaceDataSave CSV", path2);
                        }

                        // Runs only when the companion name was built above, which needs the DICOM
                        // interface setting and a device serial.
                        if (Braledor.Manager.Properties.Settings.Default.DicomUseFlag.Equals(1) && !strDicomCsvFileName.Equals(string.Empty))
                        {
                            string sSaveDicomData = GetInterfaceResultDicomCsvFile(analysis, bInterfaceMeasuredFileOkChart, sSaveSeparator);

                            // Writes under the ".csv_temp" name first. A ".csv" file with this
                            // name appears only after the content is flushed and closed and the
                            // rename succeeds.
                            using (StreamWriter outputFile = new StreamWriter(strDicomCsvFileName, false, System.Text.Encoding.Default))
                            {
                                outputFile.Write(sSaveDicomData);
                                outputFile.Flush();
                                outputFile.Close();

                                // Runs between closing the temp file and renaming it.
                                Delay(1000);

                                //파일이름 바꾸기
                                try
                                {
                                    string newFileName = strDicomCsvFileName.Replace(".csv_temp", ".csv");

                                    // 파일 이름 변경 시도
                                    if (!File.Exists(strDicomCsvFileName))
                                    {
                                        Console.WriteLine("원본 파일이 존재하지 않습니다.");
                                        Logger.Instance.WriteLogInfo("Dicom InterfaceDataSave CSV", ("원본 파일이 존재하지 않습니다. : " + strDicomCsvFileName));
                                    }

                                    if (File.Exists(newFileName))
                                    {
                                        Console.WriteLine("변경하려는 이름의 파일이 이미 존재합니다.");
                                        Logger.Instance.WriteLogInfo("Dicom InterfaceDataSave CSV", ("변경하려는 이름의 파일이 이미 존재합니다. : " + strDicomCsvFileName)); 
                                    }

                                    File.Move(strDicomCsvFileName, newFileName);
                                    Console.WriteLine("파일 이름이 성공적으로 변경되었습니다.");
                                    Logger.Instance.WriteLogInfo("Dicom InterfaceDataSave CSV", ("파일 이름이 성공적으로 변경되었습니다. : " + strDicomCsvFileName));
                                }
                                catch (Exception ex)
                                {
                                    Console.WriteLine(string.Format("오류 발생: {0}", ex.Message));
                                    Logger.Instance.WriteLogInfo("Dicom InterfaceDataSave CSV", ("오류 발생 : " + strDicomCsvFileName + ex.Message));
                                }

                            }
                            // The result becomes the ".csv_temp" path string built earlier.
                            strFileName = strDicomCsvFileName;
                            Logger.Instance.WriteLogInfo("Dicom InterfaceDataSave CSV", strDicomCsvFileName);
                        }
                    }
                    #endregion
                }
            }
            return strFileName;
        }
    }
}
