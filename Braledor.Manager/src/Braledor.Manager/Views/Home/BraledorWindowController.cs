/*
 * Finds the RFID reader's serial port and turns the card frames it reads into member lookups on
 * the UI thread. Timer handlers poll the connected device for its state and for missing
 * measurement results, and keep trying to reconnect while it is disconnected. A member record
 * dropped as a file into the interface folder is imported and can start a measurement. The code
 * also reacts to connect, disconnect and receive-error events, and checks preconditions before it
 * opens the measurement dialog. These handlers share state: `_serialManager`, `_measureView`,
 * `_currentMember`, `_memberEnumerator`, `_prevMemberId` and the `nRequestCheck` and
 * `nReceivedCheckCount` counters.
 */
using Braledor.Api;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.Measurement;
using Braledor.Manager.Views.SettingPage;
using Braledor.Util;
using GalaSoft.MvvmLight.Threading;
using MaterialDesignThemes.Wpf;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using System.Text.RegularExpressions;

namespace Braledor.Manager.Views.Home
{
    using Resources = Braledor.Manager.Properties.Resources;
    public partial class BraledorWindowController
    {
#region eGym RFID

        /// <summary>
        /// Asks WMI for Plug and Play entities whose caption contains "(COM" and takes every "COMn"
        /// token from each caption. A port is kept only when its caption also contains "RFID". For
        /// example, "USB RFID Reader (COM7)" yields "COM7". Each kept port also marks the global
        /// RFID port as open and stores its name, so when several match, the last one stored wins.
        /// </summary>
        private List<string> GetRfidPortNames()
        {
            List<string> arrSerialPort = new List<string>();
            // The LIKE filter matches on the caption text only; the query itself runs when Get()
            // is enumerated inside the try block.
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT Caption, DeviceID FROM Win32_PnPEntity WHERE Caption like '%(COM%'");
            try
            {
                // Get All PNP Device Category
                foreach (ManagementObject mo in searcher.Get())
                {
                    // Entities that come back null are skipped instead of failing on
                    // GetPropertyValue.
                    if (mo != null)
                    {
                        // Caption
                        string caption_name = mo.GetPropertyValue("Caption").ToString();
                        // Device ID
                        const string strGetDeviceID = "DeviceID";
                        string device_id = mo.GetPropertyValue(strGetDeviceID).ToString();

                        // Get COM Port Number Regular expression
                        string strRegMatch = "COM\\d+";
                        // "COM\d+" takes all the digits after COM, so "(COM12)" gives "COM12"
                        // rather than "COM1".
                        Regex reg1 = new Regex(strRegMatch);
                        // A caption can hold more than one match, so the loop below collects each
                        // of them in order.
                        Match m1 = reg1.Match(caption_name);

                        List<string> ResultList = new List<string>();
                        while (m1.Success)
                        {
                            ResultList.Add(m1.Value);
                            m1 = m1.NextMatch();
                        }

                        foreach (string strPort in ResultList)
                        {
                            // The RFID test runs once per port token; a caption with two COM
                            // tokens adds both, and the global port name ends on the second one.
                            if (caption_name.Contains("RFID"))
                            {
                                arrSerialPort.Add(strPort);
                                // Setting the global flag and name here is a side effect callers
                                // rely on, besides the list this method returns.
                                gGLOBAL_VAR.Set_RfidPortOpen(true);
                                gGLOBAL_VAR.Set_RfidPortName(strPort.ToString());

                                // Each match is logged so the chosen port can be traced later.
                                Logger.Instance.WriteLogInfo("Fun::GetRfidPortNames", strPort.ToString());
                                Console.WriteLine("@@@@@@@@@@@@@@@@@@@ Fun::GetRfidPortNames", strPort.ToString());
                            }
                        }
                    }
                }
            }
            catch
            {

            }

            // Empty when no caption matches or the query throws before any match; the empty catch
            // above only ever shortens the list.
            return arrSerialPort;
        }

        /// <summary>
        /// MILON RFID Card Check Event
        /// </summary>
        private void milonRfidReceiveDataEvent(object sender, SerialDataReceivedEventArgs e)
        {
            // Serial DataReceived handler for the Milon reader. It reads one frame up to CR,
            // decodes card type and ID, and drops repeats of the last card. It then posts a member
            // lookup to the UI thread. Any parse or read exception is swallowed and the frame is
            // lost.
            try
            {                                
                // ReadTo blocks until a carriage return arrives and returns the text before it,
                // without the CR.
                string readBuffer = _serialeGymRfidPort.ReadTo("\r".ToString());

                // These four characters are used only for the log lines below.
                string readRfidCardType = readBuffer.Substring(1, 4);

                // extract rfid id (LSB - Front )
                string readRfidCardIdMilon = string.Empty;

                string rfidCardType = string.Empty;
                int readLength = 0;
                string rfidCardNumber = string.Empty;
                // Characters 1–2 give the card type as decimal digits and characters 3–4 give the
                // ID length. The ID is right-aligned in a 20-character field that starts at index
                // 6.
                rfidCardType = readBuffer.Substring(1, 2);
                readLength   = int.Parse(readBuffer.Substring(3, 2));
                // The ID takes the last readLength*2 characters of that field. With readLength 4,
                // it starts at 6+(20-8)=18 and runs 8 characters. With readLength 10, it starts at
                // 6 and fills the whole field.
                rfidCardNumber = readBuffer.Substring(6 + (20 - readLength * 2), readLength * 2);

                readRfidCardIdMilon = rfidCardNumber;


                Logger.Instance.WriteLogInfo("fun::eGymRfidReceiveDataEvent WTN4", "readRfidCardType : " + readRfidCardType);
                Logger.Instance.WriteLogInfo("fun::eGymRfidReceiveDataEvent WTN4", "readRfidCardId : " + readRfidCardIdMilon);

                // Repeated reads of the same card are ignored until `_prevMemberId` is cleared;
                // DeviceStateChecker clears it on every tick when an external mode is on.
                if (this._prevMemberId.Equals(readRfidCardIdMilon)) return;

                // The ID is recorded before the UI checks below run, so a card dropped there still
                // counts as the last card read.
                this._prevMemberId = readRfidCardIdMilon;

                // The ID and type are stored on the window before the lookup is posted, so
                // GetMilonMember can read them.
                window.MilonRfidID = readRfidCardIdMilon;
                // "00" maps to LEGIC, "10" to HITAG1 and "11" to HITAG2. "02" and every other
                // number map to MIFARE. A non-numeric type throws and the outer catch drops the
                // frame.
                switch (int.Parse(rfidCardType))
                {
                    case 0:
                        window.MilonRfidType = "LEGIC";
                        break;
                    case 10:
                        window.MilonRfidType = "HITAG1";
                        break;
                    case 11:
                        window.MilonRfidType = "HITAG2";
                        break;
                    case 2:
                        window.MilonRfidType = "MIFARE";
                        break;
                    default:
                        window.MilonRfidType = "MIFARE";
                        break;
                }

                // The serial event thread only starts a worker thread, which in turn only posts
                // the lookup to the UI dispatcher.
                Thread th = new Thread(() =>
                {
                    try
                    {
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            // 더블 클릭 문제...
                            if (!window.IsEnabled)
                                return;

                            // 현재 오픈되어 있는 다이얼로그?
                            // Alert 창등등...이 이미 오픈 되어 있는 상태
                            if (window.RootDialogHost.IsOpen)
                                return;
                            // Runs only when the window is enabled and no root dialog is open;
                            // otherwise the card is dropped, and because `_prevMemberId` is
                            // already set, it is not retried until that is cleared.
                            window.GetMilonMember( readRfidCardIdMilon );
                        });
                    }
                    catch (Exception ex)
                    {
                        Console.Write(ex.ToString());
                    }
                });
                th.Start();
            }
            catch
            {

            }
        }

        /// <summary>
        /// Show measure result save failed - Milon
        /// </summary>
        private void  ShowMeasureResulteMilonSaveFailedDialog()
        {
            // Invoke with an async lambda returns at the first await, so the caller does not wait
            // for the user to close the alert.
            window.Dispatcher.Invoke
            (
                async () =>
                {
                    // 측정 완료 화면이 열려 있으면 그 위에, 아니면 RootDialog 에 알린다
                    string dialogType = (_measureView != null && window.RootDialogHost.IsOpen) ? "MeasurementDialog" : "RootDialog";

                    // The OK button is enabled so the user can dismiss the failure.
                    Alert alert = new Alert( Resources.DataSaveFailed, $"Milon Error : Upload a measurement result");
                    alert.ButtonOkEnable(true);
                    // The dialog host chosen above puts the alert over the measurement dialog
                    // while it is open, and on the root host otherwise.
                    await DialogHost.Show( alert, dialogType);
                    // After the alert closes, the root dialog is closed and `_measureView` is
                    // cleared, which ends the measurement session.
                    window.RootDialogHost.IsOpen = false;
                    _measureView = null;
                }
            );
        }
        #endregion


#region Thread Function

        /// <summary>
        /// Manual Check Measure Complete
        /// </summary>
        private void ShowMeasureCompelteDialog()
        {
            // Advances the member enumerator that RunAnalysis stored, to look at the next member
            // in the batch. The code treats a null Current as "no next member", which selects the
            // single-member message.
            _memberEnumerator.MoveNext();
            string message = string.Empty;
            bool appendNextButton = false;

            try

            {
                string nextMemberName = string.Empty;
                string nextMemberIdNumber = string.Empty;

                // Names are cut to 20 characters by the view's helper so they fit the message.
                string memberName = _measureView.GetNameSubstring(_currentMember.Name, 20);
                string memberIdNumber = _currentMember.IdNumber;

                if (_memberEnumerator.Current != null)
                {
                    nextMemberName = _measureView.GetNameSubstring(_memberEnumerator.Current.Name, 20);
                    nextMemberIdNumber = _memberEnumerator.Current.IdNumber;
                }

                if (_memberEnumerator.Current == null)
                {
                    appendNextButton = false;
                    // MessageMeasureComplete takes name then ID. The "Next" variant takes the
                    // current name, the next name, the current ID and the next ID, in the order
                    // its placeholders expect.
                    message = string.Format(Resources.MessageMeasureComplete, memberName ?? string.Empty, memberIdNumber);
                }
                else
                {
                    appendNextButton = true;
                    message = string.Format(Resources.MessageMeasureCompleteNext, memberName,
                                                                                  nextMemberName,
                                                                                  memberIdNumber,
                                                                                  nextMemberIdNumber);
                }
            }
            catch (Exception)
            {
            }

            // The view is updated even if formatting failed above; the message is then empty
            // unless it was already set.
            _measureView.SetContentMeasureCompleted(appendNextButton, message);

            // With interface read type 2, the root dialog is closed once the completion content is
            // set.
            if ((Settings.Default.InterfaceReadType == 2) && (window.RootDialogHost.IsOpen))
                window.RootDialogHost.IsOpen = false;
        }

        /// <summary>
        /// Device State Check
        /// </summary>
        private void DeviceStateChecker(object sender, EventArgs e)
        {
            // Timer tick handler; the timer is started on connect and stopped on disconnect. While
            // a measurement waits for data, it asks for the result. Otherwise it asks for the
            // device state and counts ticks that do not show the completion display. After the
            // device work, it clears the RFID repeat guard and checks the interface folder.
            try
            {
                if (_serialManager.IsConnected)
                {
                    try
                    {
                        // The limit is rebuilt on every tick; the counter it is compared against
                        // is a field and carries across ticks.
                        int nLimitCheckCount = 20;

                        // 20171025
                        if (((_serialManager.DeviceState  == DeviceOnState.StateOnMeasureNoResult) ||
                             (_serialManager.DeviceState  == DeviceOnState.StateOnCompleteDisplay)) &&
                            _measureView != null && _measureView.MeasureMode == MeasureMode.Measuring && !_isReceivedMeasureData)
                        {
                            // Requests are sent while `nRequestCheck` runs from 0 to
                            // MAX_REQUEST_CHECK, so MAX_REQUEST_CHECK+1 requests go out before the
                            // tick that reports failure.
                            if (nRequestCheck > MAX_REQUEST_CHECK)
                            {
                                // Reports failure with an empty payload, so the usual
                                // failed-transmit handling runs.
                                CheckTransmitState(TransmitState.DataReceiveFailed, new byte[] { });

                                // Setting the received flag stops further polling for this
                                // measurement, and the counter is reset for the next one.
                                _isReceivedMeasureData = true;
                                nRequestCheck = 0;
                            }
                            else
                            {
                                // Asks the device for the result again; the response arrives
                                // through the serial manager's events.
                                _serialManager.RequestMeasureResult();
                                nRequestCheck += 1;
                            }
                        }
                        else
                        {
                            // 20180703 CN003P
                            _serialManager.RequestDeviceState();

                            // 장비의 버전을 조회
                            string strMachineCode = IoCommon.DeviceVersionToMachineCode(this._serialManager.DeviceVersion);

                            // Maps the machine code derived from the device version to a protocol
                            // family. Both listed families count ticks that do not show the
                            // completion display the same way. Any other family never increments
                            // the counter, so this check never disconnects it.
                            switch ( RemoteAnalyzeProtocol.IsBCSeriesProtocolType(strMachineCode) )
                            {
                                case "REV3":
                                case "REV3_2":
                                case "REV3_3":
                                    if ((this._serialManager.DeviceState != DeviceOnState.StateOnCompleteDisplay))
                                        this.nReceivedCheckCount += 1;
                                    break;
                                case "REV4":
                                case "REV4_BC721":
                                case "REV4_CN0113":
                                    if ((this._serialManager.DeviceState != DeviceOnState.StateOnCompleteDisplay))
                                        this.nReceivedCheckCount += 1;
                                    break;
                                default:
                                    break;
                            }
                        }
                        
                        
                        // Check etc count
                        if (nReceivedCheckCount > nLimitCheckCount)
                        {
                            // reset
                            nReceivedCheckCount = 0;
                            Logger.Instance.WriteLogInfo("DeviceStateChecker", "nReceivedCheckCount > 20 Error");
                            // When the counter reaches 21, it is reset and the device is
                            // disconnected; DeviceSearchChecker can then reconnect.
                            DisconnectWithDevice();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors inside the connected branch are logged without leaving the
                        // handler, so the member-file check below still runs.
                        Logger.Instance.WriteLogInfo("DeviceStateChecker DisconnectWithDevice Error", ex.ToString());
                        
                    }
                }

                // egym 15.4
                //
                if (Settings.Default.IsExternalEgymMode == 1)
                {
                    // Clearing the last card ID on every tick in any external mode means a
                    // repeated card is suppressed for at most one timer interval.
                    this._prevMemberId = string.Empty;
                }
                else if (Settings.Default.IsExternalEgym20Mode == 1)
                {
                    this._prevMemberId = string.Empty;
                }
                else if (Settings.Default.IsExternalMilonMode == 1)
                {
                    this._prevMemberId = string.Empty;
                }

                // Interface 회원 조회
                if (!IsInterfaceRun)
                {
                    // Guards against re-entry. Because InterfaceSearchMember is async void, the
                    // flag is cleared as soon as the call returns at its first await, not when the
                    // import finishes.
                    IsInterfaceRun = true;
                    InterfaceSearchMember();
                    IsInterfaceRun = false;
                }
            }
            catch ( Exception ex)
            {
                Logger.Instance.WriteLogInfo("DeviceStateChecker", ex.ToString());
                // The flag is reset in the catch so one failure does not block the file check on
                // later ticks.
                IsInterfaceRun = false;
            }
        }

        /// <summary>
        /// Imports one member from a file in InterfaceReadPath: member.txt first, otherwise
        /// member.xml when memberinfo.txt is absent. The file is moved into a dated backup folder
        /// and its first record is checked as pipe-separated fields. The member is then added or
        /// updated. With read type 2, a measurement starts for that member.
        /// </summary>
        private async void InterfaceSearchMember()
        {
            int nIterfaceType = Settings.Default.InterfaceReadType;
            // A read type of 0 or less turns the interface import off.
            if (nIterfaceType > 0)
            {
                string strIterfaceReadPath = Settings.Default.InterfaceReadPath;

                string strReadFileName  = string.Empty;

                char chrSplit = '|';
                string[] arrFileData;
                int nInvalidType = 0;
                bool bInvalidData = false;
                string strInvalid = string.Empty;
                string[] arrData = new string[] { };

                // Backup
                string backupPath = strIterfaceReadPath + @"\backup\" + (DateTime.Now.ToString("yyyyMMdd"));

                if (!Directory.Exists(backupPath))
                    Directory.CreateDirectory(backupPath);

                if (File.Exists(strIterfaceReadPath + @"\member.txt"))
                {
                    strReadFileName = strIterfaceReadPath + @"\member.txt";
                    // Each backup copy gets a second-resolution timestamp, member_yyyyMMddHHmmss,
                    // to keep successive imports apart.
                    backupPath = backupPath + @"\member_" + (DateTime.Now.ToString("yyyyMMddHHmmss")) + ".txt";
                }
                else if (!File.Exists(strIterfaceReadPath + @"\memberinfo.txt") && File.Exists(strIterfaceReadPath + @"\member.xml"))
                {
                    strReadFileName = strIterfaceReadPath + @"\member.xml";
                    backupPath = backupPath + @"\member_" + (DateTime.Now.ToString("yyyyMMddHHmmss")) + ".xml";
                }

                // xml 파일 형식 읽어오기 구 BCA 방식 
                // DLL 4.2 BCA는 TEXT FILE OPEN 형식으로 읽기
                if (!strReadFileName.Equals(string.Empty))
                {
                    // The parser is chosen from the last three characters of the name, compared
                    // case-sensitively. "xml" uses the XML reader; member.txt uses the text
                    // reader.
                    if (strReadFileName.Substring(strReadFileName.Length - 3 , 3).Equals("xml"))
                    arrData = window.GetBCAXmlDataFileData(strReadFileName);
                    else
                        arrData = window.GetBCADataFileData(strReadFileName);

                    string strInterfaceData = string.Empty;

                    try
                    {
                        // Moving the file consumes it so it is imported only once; if the move
                        // fails, the file stays in place and is read again on a later tick.
                        File.Move(strReadFileName, backupPath);
                    }
                    catch
                    {

                    }

                    // Only the first record is used. An empty result leaves an empty string, which
                    // splits into one field and fails the five-field check.
                    if (arrData.Length > 0)
                        strInterfaceData = arrData[0];

                    // Required fields: 0 is the ID (1–20 characters), 1 the name (1–25), 2 the sex
                    // (0, 1 or 2), 3 a birthday that parses in the current culture, and 4 the
                    // height as a number. Optional fields: 5 weight, 6 activity, 7 phone, 8 email,
                    // 9 user file name.
                    arrFileData = strInterfaceData.Split(chrSplit);
                    if (arrFileData.Length < 5)
                    {
                        bInvalidData = true;
                        strInvalid = strInterfaceData + "\n\n" + Resources.MemberAddErrorMessage;
                    }
                    else
                    {
                        if ((arrFileData[0].Trim().Length < 1) || (arrFileData[0].Trim().Length > 20))
                        {
                            bInvalidData = true;
                            strInvalid = strInterfaceData + "\n\n" + Resources.MemberAddErrorMessage;
                        }
                        else if ((arrFileData[1].Trim().Length < 1) || (arrFileData[1].Trim().Length > 25))
                        {
                            bInvalidData = true;
                            strInvalid = strInterfaceData + "\n\n" + Resources.MemberAddErrorMessage;
                        }
                        else
                        {
                            try
                            {
                                nInvalidType = 1;
                                // A non-numeric sex field throws from int.Parse and is handled
                                // like an out-of-range value.
                                if ((int.Parse(arrFileData[2]) != 1) && (int.Parse(arrFileData[2]) != 2) && (int.Parse(arrFileData[2]) != 0))
                                    throw new Exception();
                                // A sex value of 0 is stored as "2", so only "1" and "2" move on.
                                if( int.Parse(arrFileData[2]) == 0 )
                                    arrFileData[2] = "2";

                                nInvalidType = 2;
                                // The birthday is only checked for parsing; the stored value is
                                // the raw text with its separators removed.
                                DateTime.Parse(arrFileData[3], CultureInfo.CurrentCulture);

                                nInvalidType = 3;
                                // Height is checked with double.Parse here but stored later
                                // through decimal.Parse.
                                double.Parse(arrFileData[4]);
                            }
                            catch
                            {
                                bInvalidData = true;
                                // The stage number shows which field failed, but every stage
                                // builds the same message.
                                if (nInvalidType == 1)
                                    strInvalid = strInterfaceData + "\n" + Resources.MemberAddErrorMessage;
                                else if (nInvalidType == 2)
                                    strInvalid = strInterfaceData + "\n" + Resources.MemberAddErrorMessage;
                                else if (nInvalidType == 3)
                                    strInvalid = strInterfaceData + "\n" + Resources.MemberAddErrorMessage;
                            }
                        }
                    }

                    if (!bInvalidData)
                    {
                        // Looks the member up by ID number through the REST client; null Data
                        // means the member is new.
                        Member InterfaceMember = ((App)App.Current).BraledorRestClient.Member.Find(string.Empty, arrFileData[0].Trim()).Data;
                        string strUserActivity = "2";
                        string strWeight = "0.0";

                        string strPhone = string.Empty;
                        string strMail = string.Empty;
                        string strUserFileName = string.Empty;

                        if (arrFileData.Length >= 6)
                        {
                            // A blank weight field becomes "0.0", so the decimal.Parse calls below
                            // get a number.
                            strWeight = arrFileData[5].Trim() == string.Empty ? "0.0" : arrFileData[5].Trim();
                        }

                        if (arrFileData.Length >= 7)
                        {
                            int nNEType = 2;
                            // Activity that is not an integer falls back to "2", the default used
                            // when the field is absent.
                            if (int.TryParse(arrFileData[6].Trim(), out nNEType))
                            {
                                strUserActivity = nNEType.ToString();
                            }
                            else
                            {
                                strUserActivity = "2";
                            }
                        }

                        if (arrFileData.Length >= 8)
                        {
                            strPhone = arrFileData[7].Trim();
                        }

                        if (arrFileData.Length >= 9)
                        {
                            strMail = arrFileData[8].Trim();
                        }

                        if (arrFileData.Length >= 10)
                        {
                            strUserFileName = arrFileData[9].Trim();
                        }

                        // The user file name is kept on the controller for later steps, and is
                        // empty when field 9 is missing.
                        UserInterfaceFileName = strUserFileName;

                        // Add
                        try
                        {
                            if (InterfaceMember == null)
                            {
                                // Birthday "1990-01-01" is stored as "19900101". Join and update
                                // dates use the invariant yyyyMMdd format, and the unit comes from
                                // settings.
                                InterfaceMember = new Member
                                {
                                    IdNumber = arrFileData[0].Trim(),
                                    Name = arrFileData[1].Trim(),
                                    Birthday = arrFileData[3].Trim().Replace("-", string.Empty).Replace(".", string.Empty).Replace(",", string.Empty),
                                    Sex = arrFileData[2].Trim(),
                                    Height = decimal.Parse(arrFileData[4].Trim()),
                                    GroupName = string.Empty,
                                    Email = strMail,
                                    Phone = strPhone,
                                    user_activity = int.Parse(strUserActivity),
                                    ACCESSIONNUMBER = string.Empty,
                                    StandardWeight=0,
                                    Weight = decimal.Parse(strWeight),
                                    GoalWeight = 0,
                                    GoalDate = string.Empty,
                                    Priority = "0",
                                    JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                    UpdateDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture),
                                    IsKgLb = Settings.Default.Unit.ToString()
                                };

                                // The add call returns the new member's ID, which is copied back
                                // so the measurement below has a complete member.
                                string strMemberId = window.BCADataAddMember(InterfaceMember);

                                InterfaceMember.MemberId = strMemberId;
                            }
                            else
                            {
                                // For an existing member, the local object and the server record
                                // get the same field values; the update callback does nothing.
                                InterfaceMember.Name = arrFileData[1].Trim();
                                InterfaceMember.Birthday = arrFileData[3].Trim().Replace("-", string.Empty).Replace(".", string.Empty).Replace(",", string.Empty);
                                InterfaceMember.Sex = arrFileData[2].Trim();
                                InterfaceMember.Height = decimal.Parse(arrFileData[4].Trim());
                                InterfaceMember.Email = strMail;
                                InterfaceMember.Phone = strPhone;
                                InterfaceMember.Weight = decimal.Parse(strWeight);
                                ((App)App.Current).BraledorRestClient.Member.Update(InterfaceMember.MemberId, new Dictionary<string, Object>()
                                {
                                    {"name", arrFileData[1].Trim() },
                                    {"birthday", arrFileData[3].Trim().Replace("-", string.Empty).Replace(".", string.Empty).Replace(",", string.Empty) },
                                    {"sex",arrFileData[2].Trim() },
                                    {"height", decimal.Parse(arrFileData[4].Trim()) },
                                    {"email",strMail },
                                    {"phone",strPhone },
                                    {"weight",decimal.Parse(strWeight) }
                                }, (response, handle) =>
                                {
                                });
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are logged, and processing still goes on to the list
                            // refresh and measurement with whatever InterfaceMember holds.
                            Logger.Instance.WriteLogInfo("DialogOpenedImportEventHandler", ex.ToString());
                        }

                        // 개인회원 리스트 새로고침
                        if (Settings.Default.LanguageTag.Equals("ja-JP"))
                        {
                            // The member list is reloaded only under the ja-JP language setting.
                            window.IsReloadMemberList = true;
                            LeftNavigationListReload();
                        }

                        // gTact 기기인 경우 회원 조회후 측정 화면으로 자동 전환
                        if (nIterfaceType == 2)
                        {
                            // With read type 2, this member becomes current and is measured at
                            // once as a batch of one.
                            SetCurrentMember(InterfaceMember);
                            var memberList = new List<Member>();
                            memberList.Add(InterfaceMember);
                            RunAnalysis(memberList);
                        }
                    }
                    else
                    {
                        // On invalid data, any open root dialog is closed first so the warning,
                        // showing the raw record, can take the root host.
                        if (window.RootDialogHost.IsOpen)
                            window.RootDialogHost.IsOpen = false;

                        await DialogHost.Show(new Alert
                        {
                            Title = { Text = Resources.Warning },
                            Message = { Text = strInvalid }
                        }, "RootDialog");
                    }
                }
            }
        }

        #endregion

        #region Device Connect Function

        /// <summary>
        /// Search Device Checker
        /// </summary>
        private void DeviceSearchChecker(object sender, EventArgs e)
        {
            // Timer tick handler that tries to connect again while the device is neither connected
            // nor in a Bluetooth scan. It uses the connection type saved in settings. Errors are
            // ignored, so the next tick tries again.
            try
            {
                Console.WriteLine("_serialManager.IsBluetoothScanning : " + _serialManager.IsBluetoothScanning.ToString());
                
                if (!_serialManager.IsConnected && !_serialManager.IsBluetoothScanning)
                {
                    Logger.Instance.WriteLogInfo("DeviceSearchChecker", "ConnectWithDevice");

                    var connectionDevice = (ConnectionDevice)Settings.Default.ConnectionDevice;
                    ConnectWithDeviceAll(connectionDevice);
                }
            }
            catch
            {
                
            }
        }

        /// <summary>
        /// Received error event
        /// </summary>
        /// <param name="exception"></param>
        private void ReceiveErrorEvent(Exception exception)
        {
            // BCC errors are only logged, on the UI thread, and only while connected. Every other
            // error is passed to DataReceivedFailed on the UI dispatcher; nothing is posted when
            // window is null.
            try
            {
                if (_serialManager.Error == SerialErrorType.ErrorReceiveDataBcc)
                {
                    if (_serialManager.IsConnected == true)
                    {
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            Logger.Instance.WriteLogInfo("ReceiveErrorEvent", exception.ToString());
                        });
                    }
                }
                else
                {
                    window?.Dispatcher.BeginInvoke(
                                                    DispatcherPriority.Normal,
                                                    new DataReceivedFailedDelegate(DataReceivedFailed),
                                                    exception
                                                  );
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Data received failed
        /// </summary>
        /// <param name="exception"></param>
        private async void DataReceivedFailed(Exception exception)
        {
            // A receive failure is ignored while a non-measurement root dialog is open. Errors
            // whose text contains "ErrorFrame" are only logged. The alert is shown only when no
            // root dialog is open, so in practice it always uses the root host.
            try
            {
                // RootDialogHost가 Open되어 있는 경우에는 장비다이얼로그 표시 안함(hold)
                if (window.RootDialogHost.IsOpen && (_measureView == null))
                {
                    return;
                }

                if ( exception.ToString().IndexOf( "ErrorFrame" ) < 0 )
                {
                    // 장비 에러 발생시 Pass 됨, 장비 초기화 후 다시 측정
                    Alert alert = new Alert( Resources.ReceiveDataFailed, Resources.MessageReceiveDataFailed);
                    
                    alert.ButtonOkEnable(true);

                    string dialogType = (_measureView != null && window.RootDialogHost.IsOpen) ? "MeasurementDialog" : "RootDialog";

                    // 2020-02-10 RootDialog 가 오픈되어 있는 경우에는 처음 상태에서는 표시하지 않음.
                    if( !window.RootDialogHost.IsOpen )
                        await DialogHost.Show(alert, dialogType);
                }

                Logger.Instance.WriteLogInfo("DataReceivedFailed", exception.ToString());
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("DataReceivedFailed", ex.ToString());
            }
        }

        /// <summary>
        /// Connect status changed event
        /// </summary>
        /// <param name="isConnected"></param>
        private void ConnectedChangedEvent(bool isConnected)
        {
            // Handles connection changes. On connect it records the device version, creates the
            // external client, requests the authentication key, sends the clock, starts state
            // polling and reads the serial number. On disconnect it stops polling and refreshes
            // the device list on the settings page.
            try
            {
                if (window == null)
                {
                    return;
                }

                // The title-bar icon is updated before the connect and disconnect work runs.
                DeviceConnectIconChange(isConnected);

                if (isConnected)
                {
                    // 측정 결과 저장(Analysis.Create)이 장비 버전으로 프로토콜, AP 보드 여부를 정한다
                    RemoteDbApi.DeviceVersion = _serialManager.DeviceVersion.ToString();

                    // 외부 연동 모드: 장비 모델로 eGym / eGym 2.0 / Milon 클라이언트를 만든다 (RFID 체크인)
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        // Only the first external mode flag that is set takes effect; Milon mode
                        // also opens its RFID port.
                        if (Settings.Default.IsExternalEgymMode == 1)
                            window.CreateEGym();
                        else if (Settings.Default.IsExternalEgym20Mode == 1)
                            window.CreateEGym20();
                        else if (Settings.Default.IsExternalMilonMode == 1)
                        {
                            window.CreateMilon();
                            OpenMilonRfidPort();
                        }
                    });

                    // The authentication key is requested only when IsBraledorManagerPlus is 0 and
                    // the device version check passes.
                    if (((App)App.Current).IsBraledorManagerPlus == 0)
                    {
                        // Check Device Version
                        if (CheckDeviceVersion(_serialManager.DeviceVersion, _serialManager.RequestAuth) == true)
                        {
                            _serialManager.RequestAuthenticationKey();

                            // Task.Run(...).Wait() blocks this thread for about 200 ms, giving the
                            // device time to answer the key request before the next step.
                            Task.Run(async () =>
                            {
                                await Task.Delay(200);
                            }).Wait();
                        }
                    }
                    

                    // The version check runs again here, so when IsBraledorManagerPlus is not 0,
                    // the clock and state timer still start even though no key was requested.
                    if (CheckDeviceVersion(_serialManager.DeviceVersion, _serialManager.RequestAuth))
                    {
                        var culture = Settings.Default.LanguageTag;
                        // Applies the configured language before the current time is sent to the
                        // device.
                        App.GetCultureInfo(culture);

                        _serialManager.TransmitCurrentTime();

                        // Starts the timer that drives DeviceStateChecker; the null check covers a
                        // timer that was never created.
                        _checkDeviceStatetimer?.Start();
                    }

                    // check of serial
                    
                    if (_serialManager.SerialNumber == null || _serialManager.SerialNumber == string.Empty)
                    {
                        // The serial number is requested only when it is null or empty; the 500 ms
                        // blocking wait lets a reply that arrives in a later response be received.
                        _serialManager.TransmitDeviceSerialNoRead();

                        // 환경 설정 관련 펌웨어 장비의 경우 시리얼 번호가 두번째 가구분에서 넘어오는 문제로 딜레이 초기값 조정 - 뒤에서 수신확인하고 들어오기 때문에.
                        Task.Run(async () =>
                        {
                            await Task.Delay(500);
                        }).Wait();
                    }

                }
                else
                {
                    // Stops state polling so DeviceStateChecker does not act on a disconnected
                    // device.
                    _checkDeviceStatetimer?.Stop();

                    // 설정에서 장비 연결 목록을 누르는 경우...이상...체크
                    DispatcherHelper.CheckBeginInvokeOnUI(() =>
                    {
                        try
                        {
                            // When the settings page is showing, its device list is rebuilt; any
                            // error there is ignored.
                            if ( (window.MainContent.Content.GetType() == typeof(SettingView) ) )
                            {
                                ((SettingView)window.MainContent.Content).SettingDeviceManagerView.InitializeDeviceList();
                            }
                        }
                        catch
                        {
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("ConnectedChangedEvent", ex.ToString());
            }

        }

        /// <summary>
        /// Device connect icon change
        /// </summary>
        /// <param name="connected"></param>
        public void DeviceConnectIconChange(bool connected)
        {
            // Sets both the normal and selected images of the title-bar icon to match the
            // connection state; errors are logged.
            try
            {
                if (connected)
                {
                    window.DeviceConnectIcon.IconKind = "/Resources/title_btn_connect_n.png";
                    window.DeviceConnectIcon.IconKindSelect = "/Resources/title_btn_connect_s.png";
                }
                else
                {
                    window.DeviceConnectIcon.IconKind = "/Resources/title_btn_disconnect_n.png";
                    window.DeviceConnectIcon.IconKindSelect = "/Resources/title_btn_disconnect_s.png";
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("DeviceConnectIconChange", ex.ToString());
            }
        }

        /// <summary>
        /// Setting Device auth textBox
        /// </summary>
        /// <param name="bAuth"></param>
        private void SetSettingAuthTextBox(bool bAuth)
        {
            // On the UI thread, refreshes the serial-number authentication display, but only when
            // the settings page is the current content.
            try
            {
                DispatcherHelper.CheckBeginInvokeOnUI(() =>
                {
                    try
                    {
                        if (window.MainContent.Content.GetType() == typeof(SettingView))
                        {
                            ((SettingView)window.MainContent.Content).SettingDeviceManagerView.SetSerialNumberAuth();
                        }
                    }
                    catch
                    {
                    }
                });
            }
            catch
            {
                
            }
        }
        #endregion

        #region Measure Function

        /// <summary>
        /// Measure Failed
        /// </summary>
        private void MeasureFailed()
        {
            // Does nothing without an open measurement view; it shows the failure with the current
            // member's trimmed name and ID.
            if (_measureView != null)
            {
                _measureView.SetContentMeasureFail(_currentMember.Name?.Trim() ?? string.Empty, _currentMember.IdNumber?.Trim() ?? string.Empty);
            }
        }

        /// <summary>
        /// Run Analysis
        /// </summary>
        public async void RunAnalysis(List<Member> memberList)
        {
            // Checks preconditions in order before measuring. It closes any root dialog, then
            // requires a connection, a non-empty list and nobody on the equipment. The device must
            // be ready or in the measure-no-result state, with no pending device popup. It then
            // checks the first member's age and authentication before the measurement dialog
            // opens.
            if (window.RootDialogHost.IsOpen)
                window.RootDialogHost.IsOpen = false;

            // Check connect
            if (_serialManager.IsConnected == false)
            {
                var alert = new Alert(Resources.TitleNotification, Resources.MessageNoConnection);
                alert.ButtonOkEnable(true);
                try
                {
                    // Closing this alert runs the handler that switches to the settings view.
                    await DialogHost.Show(alert, "RootDialog", NotConnectedAlertClosingEventHandler);
                }
                catch (Exception)
                {
                }
                return;
            }

            // Check member
            if (memberList.Count == 0)
            {
                var alert = new Alert(Resources.TitleNotification, Resources.MessageNoSelectMember);
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
                return;
            }

            // check on equipment
            if (!sAdminModePwd.Equals("3478") && !sAdminModePwd.Equals("3875") && _serialManager.IsPersonOnEquipment)
            {
                var alert = new Alert(Resources.SendDataFailed, Resources.MessageRetryMeasureOnReady);
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
                return;
            }
            // Device status check
            if (_serialManager.DeviceState != DeviceOnState.StateOnReady &&
                _serialManager.DeviceState != DeviceOnState.StateOnMeasureNoResult)
            {
                var alert = new Alert(Resources.Measurement, Resources.MessageRetryMeasureOnReady);
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
                return;
            }

            // Equipment OK Check
            // Time out 오류 혹은 임시 저장 상태에서 OK가 아닌동안 다른 회원 측정을 하지 못하도록 확인.
            if ( _serialManager.IsOpenPopup == 1 )
            {
                var alert = new Alert(Resources.Measurement, Resources.MessageRetryMeasureOnReady);
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
                return;
            }

            // Get first member
            _memberEnumerator = memberList.GetEnumerator();
            // The enumerator is kept in a field so ShowMeasureCompelteDialog can move to the next
            // member when this one finishes.
            _memberEnumerator.MoveNext();

            // Check member nullable
            if (_memberEnumerator.Current == null)
                return;

            _currentMember = _memberEnumerator.Current;

            Logger.Instance.WriteLogInfo("RunAnalysis _currentMember", _currentMember.IdNumber );

            if ( _currentMember == null )
                return;
            
            // Check member age
            if (Common.GetRealAge(_currentMember.Birthday) < 100)
            {
                // Authentication
                if (CheckAuthenticationKey())
                {
                    // The state flags are reset before the current member is sent to the device.
                    IsStateOnMeasuringBodyComposition = false;
                    IsOpenMeasureViewForm = false;
                    TransmitCurrentMember();

                    // TotalCount is the batch size. IsMale is true only when the sex is "1".
                    _measureView = new MeasureView
                    {
                        TotalCount = memberList.Count,
                        IsMale = _currentMember.Sex.Equals("1"),
                        IsChild = Common.GetRealAge(_currentMember.Birthday) < 18
                    };

                    _measureView.SetContentMeasureReady(_currentMember.Name?.Trim() ?? string.Empty, _currentMember.IdNumber?.Trim() ?? string.Empty, _currentMember.Sex?.Trim() ?? string.Empty);

                    // The close button and the third button share one handler.
                    _measureView.MeasureCloseButton.Click += ThirdButton_Click;
                    _measureView.FirstButton.Click += FirstButton_Click;
                    _measureView.SecondButton.Click += SecondButton_Click;
                    _measureView.ThirdButton.Click += ThirdButton_Click;

                    // Awaits until the measurement dialog closes.
                    await DialogHost.Show(_measureView, "RootDialog");
                }
                else
                {
                    var alert = new Alert(Resources.TitleNotification, Resources.SerialNumberSendMenberError);
                    alert.ButtonOkEnable(true);
                    await DialogHost.Show(alert, "RootDialog");
                }
            }
            else
            {
                var alert = new Alert(Resources.TitleNotification, Resources.ErrorMessageIncorrectMemberAge);
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
            }
        }

        /// <summary>
        /// Not connected alert closing eventHandler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        private void NotConnectedAlertClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            // Opens the settings view with its not-connected alert when the "no connection" alert
            // from RunAnalysis closes.
            window.ShowSettingViewWithNotConnectDeviceAlert();
        }
        #endregion
    }
}
