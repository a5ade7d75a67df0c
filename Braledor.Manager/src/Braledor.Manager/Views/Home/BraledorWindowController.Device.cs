/*
 * Connects the window controller to the measuring device through SerialManager, follows the
 * transmit handshake and saves each measurement result to the server. The constructor subscribes
 * to serial events and creates two timers. ReceiveEvent runs on the serial thread and sends each
 * frame either to the measuring-screen update or to CheckTransmitState. _isReceivedMeasureData and
 * _isForceReceive gate MeasureCompleted so a result is handled once per request, on the UI thread.
 * MeasureCompleted posts the parsed result. For device measurements it then shows completion, may
 * print, writes interface data and uploads to an external service for a checked-in member.
 */
using Braledor.Api;
using Braledor.Api.GLOBAL_VAR;
using Braledor.Api.Model;
using Braledor.Dalrarel.Model;
using Braledor.eGym.Model;
using Braledor.eGym20.Model;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Popup.Measurement;
using GalaSoft.MvvmLight.Threading;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.IO.Ports;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Braledor.Manager.Views.Home
{
    /// <summary>
    /// 장비(SerialManager) 연결, 수신, 측정 결과 저장
    /// </summary>
    public partial class BraledorWindowController
    {
        #region Fields

        private const int MAX_REQUEST_CHECK = 10;

        private readonly SerialManager _serialManager;
        private readonly DispatcherTimer _checkDeviceStatetimer;
        private readonly DispatcherTimer _checkDeviceSearchtimer;
        /// <summary>
        /// Null means no RFID port is held; OpenMilonRfidPort opens at most one and keeps it.
        /// </summary>
        private SerialPort _serialeGymRfidPort;

        private Member _currentMember;
        private IEnumerator<Member> _memberEnumerator;
        /// <summary>
        /// Non-null while a measuring screen is open; ReceiveEvent and CheckTransmitState test it
        /// before acting.
        /// </summary>
        private MeasureView _measureView;
        private Accumulate _accumulateData;
        /// <summary>
        /// Set once a result or a failure has been handled, so later frames don't trigger another
        /// save; ForceReceiveMeasureData clears it.
        /// </summary>
        private bool _isReceivedMeasureData;
        /// <summary>
        /// Lets a result be accepted with no measuring screen open; MeasureCompleted resets it.
        /// </summary>
        private bool _isForceReceive;
        private string _prevMemberId = string.Empty;

        /// <summary>
        /// nRequestCheck is reset in MeasureCompleted, and nReceivedCheckCount in ReceiveEvent on
        /// every frame.
        /// </summary>
        private int nRequestCheck;
        private int nReceivedCheckCount;

        // 자동 인쇄
        private string ApVersionRegion = string.Empty;
        private string[] _history;
        private int _currentPage;
        private double _marginLeftSliderValue, _marginTopSliderValue, _marginRightSliderValue, _marginBottomSliderValue;
        private Margins _printMargins;
        private Thread _printThread;

        public BraledorWindow window;

        public string sAdminModePwd { get; set; } = string.Empty;
        public bool IsForceReboot { get; set; }

        public bool IsOpenMeasureViewForm { get; set; }
        public bool IsStartMeasurement { get; set; }
        public bool IsTransmitMemberInfoCompleted { get; set; }
        public bool IsStateOnMeasuringBodyComposition { get; set; }
        public bool IsInterfaceRun { get; set; }
        public string UserInterfaceFileName { get; set; } = string.Empty;

        #endregion

        public BraledorWindowController(SerialManager serialManager)
        {
            _serialManager = serialManager;
            _serialManager.SerialReceiveEvent += ReceiveEvent;
            _serialManager.SerialErrorReceiveEvent += ReceiveErrorEvent;
            _serialManager.ConnectedChangedEvent += ConnectedChangedEvent;
            _serialManager.SerialActivationCheckEvent += SetSettingAuthTextBox;

            // 연결 후 장비 상태 조회 (ConnectedChangedEvent 에서 시작/정지)
            _checkDeviceStatetimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            _checkDeviceStatetimer.Tick += DeviceStateChecker;

            // 연결이 끊긴 동안 장비 찾기 (ConnectWithDeviceAll 에서 시작)
            _checkDeviceSearchtimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(10) };
            _checkDeviceSearchtimer.Tick += DeviceSearchChecker;
        }

        #region Device Connect Function

        /// <summary>
        /// 장비 연결: 마지막 포트, 블루투스 주소(설정), 블루투스/시리얼 포트 순서로 찾는다
        /// </summary>
        public void ConnectWithDeviceAll(ConnectionDevice connectionDevice = ConnectionDevice.USBSerial)
        {
            Logger.Instance.WriteLogInfo("ConnectWithDeviceAll", connectionDevice.ToString());

            // Started before ConnectAsyncAll, so it runs whatever the outcome of this attempt.
            _checkDeviceSearchtimer.Start();

            // A null port name or address becomes an empty string, so ConnectAsyncAll never
            // receives null for them.
            _serialManager.ConnectAsyncAll(connectionDevice, _serialManager.PortName ?? string.Empty, Settings.Default.BluetoothAddress ?? string.Empty, (isConnected, device) =>
            {
                Logger.Instance.WriteLogInfo("ConnectWithDeviceAll", device + " " + _serialManager.PortName + " : " + isConnected);
                if (isConnected)
                {
                    // Saves the kind reported by the callback, not the connectionDevice argument.
                    Settings.Default.ConnectionDevice = (int)device;
                    Settings.Default.Save();
                }
            });
        }

        /// <summary>
        /// 장비 연결 끊기
        /// </summary>
        public void DisconnectWithDevice()
        {
            Logger.Instance.WriteLogInfo("DisconnectWithDevice", _serialManager.PortName);
            // The state timer stops before disconnecting, so no state poll runs against the
            // connection being closed.
            _checkDeviceStatetimer.Stop();
            _serialManager.Disconnect(true);
        }

        /// <summary>
        /// Milon 모드: Milon 클라이언트가 만들어진 뒤 RFID 시리얼 리더 포트를 연다 (milonRfidReceiveDataEvent)
        /// </summary>
        private void OpenMilonRfidPort()
        {
            // Returns unless the mode setting is 1, no port is held yet and the window's client
            // API exists, so repeated calls open nothing new.
            if (Settings.Default.IsExternalMilonMode != 1 || _serialeGymRfidPort != null || window?.MilonClient?.DalrarelRestApi == null)
                return;

            try
            {
                // Only the first name is tried. The loop breaks after one successful Open. A
                // failing Open jumps to the catch, which disposes the port and leaves the field
                // null so a later call can try again.
                foreach (string portName in GetRfidPortNames())
                {
                    _serialeGymRfidPort = new SerialPort(portName);
                    _serialeGymRfidPort.DataReceived += milonRfidReceiveDataEvent;
                    _serialeGymRfidPort.Open();
                    break;
                }
            }
            catch (Exception ex)
            {
                _serialeGymRfidPort?.Dispose();
                _serialeGymRfidPort = null;
                Logger.Instance.WriteLogInfo("OpenMilonRfidPort", ex.ToString());
            }
        }

        /// <summary>
        /// 연결된 장비가 아는 기종인지 확인 (버전, 인증 요청 값을 받은 장비)
        /// </summary>
        private bool CheckDeviceVersion(DeviceVersion deviceVersion, string requestAuth)
        {
            // Needs both a known version and a non-empty auth request; if either is missing the
            // result is false.
            return deviceVersion != DeviceVersion.VersionUnknow && !string.IsNullOrEmpty(requestAuth);
        }

        /// <summary>
        /// 센터 로고를 장비에 전송
        /// </summary>
        public void TransmitCenterLogo(bool bForceSend)
        {
            // Does nothing while disconnected; bForceSend is passed on unchanged.
            if (!_serialManager.IsConnected)
                return;

            _serialManager.TransmitLogoAsync(Settings.Default.CenterLogoPath, bForceSend);
        }

        #endregion

        #region Receive / Measure Function

        /// <summary>
        /// Received data event (시리얼 스레드)
        /// </summary>
        private void ReceiveEvent(byte[] receivedData)
        {
            try
            {
                // Reset on every frame, even one too short to use, so the count restarts from the
                // last frame received.
                nReceivedCheckCount = 0;

                // Index 1 is read next, so frames shorter than two bytes are dropped.
                if (receivedData.Length < 2)
                    return;

                // A second byte of 'A' is handled as a state frame; any other frame goes whole to
                // the transmit-state handler.
                if (receivedData[1] == (byte)'A')
                {
                    // 회원 정보 전송 후 장비가 측정을 시작하면 측정 중 화면
                    DeviceOnState? state = _serialManager.DeviceState;
                    // Switches to the measuring view only after member info was sent, while no
                    // result has been handled yet, and in one of the three measuring or display
                    // states.
                    if (_measureView != null && _currentMember != null && IsTransmitMemberInfoCompleted && !_isReceivedMeasureData &&
                        (state == DeviceOnState.StateOnMeasuringWeight || state == DeviceOnState.StateOnMeasuringBodyComposition || state == DeviceOnState.StateOnCompleteDisplay))
                    {
                        IsStartMeasurement = true;
                        if (state == DeviceOnState.StateOnMeasuringBodyComposition)
                            IsStateOnMeasuringBodyComposition = true;

                        // Copied so the UI callback uses this member even if _currentMember
                        // changes before the callback runs.
                        Member member = _currentMember;
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            _measureView?.SetContentMeasuring(member.Name?.Trim() ?? string.Empty, member.IdNumber?.Trim() ?? string.Empty, member.Sex?.Trim() ?? string.Empty);
                        });
                    }
                }
                else
                {
                    // The transmit state is read from SerialManager at this moment, not from the
                    // frame.
                    CheckTransmitState(_serialManager.TransmitState, receivedData);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("ReceiveEvent", ex.ToString());
            }
        }

        /// <summary>
        /// 전송 상태 처리: 회원 정보 → 누적 결과 → 측정 결과 수신
        /// </summary>
        private void CheckTransmitState(TransmitState transmitState, byte[] receivedData)
        {
            // The cases follow one handshake: member info is acknowledged, previous results are
            // sent, completion is reported, then the result frame arrives. States with no case do
            // nothing. A null _accumulateData sends an empty accumulation.
            switch (transmitState)
            {
                case TransmitState.StateTransmitPreviousMemberInformation:
                    // 회원 정보 수신 확인: 이전 측정 결과(누적) 전송
                    _serialManager.TransmitAccumulateMeasureResult(_accumulateData?.Accumulation ?? string.Empty);
                    break;

                case TransmitState.StateTransmitMemberInformationCompleted:
                    IsTransmitMemberInfoCompleted = true;
                    break;

                case TransmitState.StateTransmitMemberInformationFailed:
                case TransmitState.StateTransmitMemberPersonOnEquipmentFailed:
                case TransmitState.DataReceiveFailed:
                    Logger.Instance.WriteLogInfo("CheckTransmitState", transmitState.ToString());
                    // Marking the result as received blocks a late result frame from being saved
                    // after a failure.
                    _isReceivedMeasureData = true;
                    DispatcherHelper.CheckBeginInvokeOnUI(MeasureFailed);
                    break;

                case TransmitState.StateTransmitReceivedMeasureData:
                    // Accepted once per request, and only with a measuring screen open or a forced
                    // request pending.
                    if ((_measureView != null || _isForceReceive) && !_isReceivedMeasureData)
                    {
                        _isReceivedMeasureData = true;
                        // The frame is captured here, and MeasureCompleted runs later on the UI
                        // thread.
                        DispatcherHelper.CheckBeginInvokeOnUI(() => MeasureCompleted(receivedData, true));
                    }
                    break;
            }
        }

        /// <summary>
        /// 측정(또는 가져오기) 대상 회원
        /// </summary>
        public void SetCurrentMember(Member member)
        {
            _currentMember = member;
        }

        /// <summary>
        /// 관리자 모드: 장비의 측정 결과를 다시 요청해 선택한 회원의 측정으로 저장 (MainPage.btnForceReceivedData)
        /// </summary>
        public void ForceReceiveMeasureData(Member member)
        {
            // The flags are set before the request so the reply passes the check in
            // CheckTransmitState even with no measuring screen.
            _currentMember = member;
            _isForceReceive = true;
            _isReceivedMeasureData = false;
            _serialManager.RequestMeasureResult();
        }

        /// <summary>
        /// 측정 결과 저장: 결과 프레임(STX + 결과 + ETX + BCC)을 현재 회원의 측정으로 저장하고,
        /// 장비 측정이면 완료 화면, 자동 인쇄, 인터페이스 파일 출력
        /// </summary>
        /// <param name="receivedData">결과 프레임</param>
        /// <param name="isDeviceMeasure">장비에서 받은 결과 (false: 파일에서 가져온 결과)</param>
        public void MeasureCompleted(byte[] receivedData, bool isDeviceMeasure)
        {
            // Tells the catch block whether the server save already succeeded, so a later error in
            // printing or uploading doesn't report the measurement as failed.
            bool isSaved = false;
            try
            {
                // The flags are cleared before anything can throw, so an exception still leaves
                // the request finished.
                _isReceivedMeasureData = true;
                _isForceReceive = false;
                nRequestCheck = 0;

                // With no member the frame is dropped, and it stays marked as received.
                if (_currentMember == null)
                    return;

                // 장비에서 읽은 시리얼 번호를 측정 결과(DEVICE_SERIAL_NO)에 저장
                if (isDeviceMeasure)
                    gGLOBAL_VAR.Set_DeviceSerialNo(_serialManager.SerialNumber);

                // Removes the framing from the raw frame and decodes the remaining bytes as ASCII.
                string analysisData = Encoding.ASCII.GetString(_serialManager.ExtractPureMesureResultData(receivedData));
                // The device's print format applies only to device results; imports pass null.
                Dictionary<string, object> parameters = GetAnalysisParameters(analysisData, isDeviceMeasure ? _serialManager.PrintFormat : null);
                // stdDate identifies the saved record and is reused by printing, interface output
                // and the upload.
                string stdDate = (string)parameters["stdDate"];

                BraledorApi client = ((App)Application.Current).BraledorRestClient;
                IRestResponse<object> response = client.Analysis.Create(_currentMember.MemberId, parameters);
                Logger.Instance.WriteLogInfo("MeasureCompleted", _currentMember.IdNumber + " " + stdDate + " : " + response.StatusCode);

                // Imports stop after the create call whatever its status; the status is only
                // logged.
                if (!isDeviceMeasure)
                    return;

                // Only 200 counts as saved, so a response such as 201 is handled as a failure.
                if (response.StatusCode != HttpStatusCode.OK)
                {
                    MeasureFailed();
                    return;
                }
                isSaved = true;

                if (_measureView != null)
                    ShowMeasureCompelteDialog();

                if (Settings.Default.AutoPrint == 1)
                    AutoPrint(_currentMember.MemberId, stdDate);

                // Runs for every saved device measurement, whether or not auto print is on.
                InterfaceDataSave(_currentMember.MemberId, stdDate);

                UploadExternalAnalysis(_currentMember.MemberId, stdDate);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("MeasureCompleted", ex.ToString());

                // 가져오기(파일)는 호출한 쪽이 오류를 센다
                if (!isDeviceMeasure)
                    throw;
                // For device results, the failure view appears only if the save had not yet
                // succeeded.
                if (!isSaved)
                    MeasureFailed();
            }
        }

        /// <summary>
        /// 외부 연동 모드: 체크인한 회원(RFID)의 측정 결과를 eGym / eGym 2.0 / Milon 에 올린다
        /// </summary>
        private void UploadExternalAnalysis(string memberId, string stdDate)
        {
            // 체크인한 회원의 측정만, 카드 한 번에 한 번 올린다
            if (memberId != window.CheckInMemberId)
                return;
            // Cleared before uploading, so one check-in uploads at most one measurement, even if
            // the upload fails.
            window.CheckInMemberId = null;

            // Each flag needs its mode setting to be 1, a created client and a non-empty card ID;
            // the first two flags use the same card ID.
            bool isEgym = Settings.Default.IsExternalEgymMode == 1 && window.eGymClient?.eGymRestApi != null && !string.IsNullOrEmpty(window.eGymRfidID);
            bool isEgym20 = Settings.Default.IsExternalEgym20Mode == 1 && window.eGym20Client?.eGymRestApi != null && !string.IsNullOrEmpty(window.eGymRfidID);
            bool isMilon = Settings.Default.IsExternalMilonMode == 1 && window.MilonClient?.DalrarelRestApi != null && !string.IsNullOrEmpty(window.MilonRfidID);
            if (!isEgym && !isEgym20 && !isMilon)
                return;

            // Re-reads the saved analysis by member and stdDate, so the uploaded values are the
            // ones the server stored.
            Analysis a = ((App)Application.Current).BraledorRestClient.Analysis.Find(memberId, stdDate).Data;
            if (a == null)
                return;

            // The parsed DateTime has unspecified kind, so DateTimeOffset applies the machine's
            // local offset before converting to Unix seconds.
            long timestamp = new DateTimeOffset(DateTime.ParseExact(a.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture)).ToUnixTimeSeconds();
            string device = _serialManager.DeviceVersion.ToString();
            // The stored value is in tenths: for example, 65 becomes "6.5", and the invariant
            // culture always gives a dot as the decimal point.
            string phaseAngle = (a.PhaseAngle.RightHandLeftHand50K / 10m).ToString(CultureInfo.InvariantCulture);
            IRestResponse response;

            // The isMilon path is taken only when isEgym and isEgym20 are both false, and isEgym
            // takes precedence over isEgym20.
            if (!isEgym && !isEgym20)
            {
                response = window.MilonClient.DalrarelRestApi.UpdateHistoricData(window.MilonRfidID, window.MilonApiKey, new DalrarelModelHistoric
                {
                    device = device, date = timestamp,
                    data = new[]
                    {
                        new DalrarelData { key = "metric", title = "Weight", unit = "kg", value = a.Weight.Value, charttype = "weight" },
                        new DalrarelData { key = "fat", title = "Body fat", unit = "%", value = a.BodyFatRate.Value, charttype = "line" },
                        new DalrarelData { key = "metric", title = "Skeletal muscle mass", unit = "kg", value = a.SkelMusMass.Value, charttype = "line" },
                        new DalrarelData { key = "metric", title = "BMI", unit = "kg/m2", value = a.BodyMassIdx.Value, charttype = "line" },
                        new DalrarelData { key = "calories", title = "Basal metabolic rate", unit = "kcal", value = a.BasalMetabolicRate, charttype = "line" },
                    }
                }, "historic");
                Logger.Instance.WriteLogInfo("UploadExternalAnalysis Milon", window.MilonRfidID + " : " + response.StatusCode);
                // A non-OK status shows a failure dialog here; the other upload paths only log it.
                if (response.StatusCode != HttpStatusCode.OK)
                    ShowMeasureResulteMilonSaveFailedDialog();
                return;
            }

            // One body serves both of the remaining paths; segmental lean values are sent as
            // invariant strings, the other values as numbers.
            var body = new eGymModelAnalysis
            {
                workoutTimestamp = timestamp, productName = device,
                totalBodyWater = a.TotBodyWater.Value, totalBodyProtein = a.Protein.Value, totalBodyMinerals = a.Mineral.Value,
                totalBodyFatMass = a.BodyFatMass.Value, bodyWeight = a.Weight.Value, fatFreeMass = a.LeanBodyMass.Value,
                softLeanMass = a.MuscleMass.Value, skeletalMuscleMass = a.SkelMusMass.Value,
                segmentalLeanAnalysisRightArm = a.MuscleMass.ArmRightValue.ToString(CultureInfo.InvariantCulture),
                segmentalLeanAnalysisLeftArm = a.MuscleMass.ArmLeftValue.ToString(CultureInfo.InvariantCulture),
                segmentalLeanAnalysisTrunk = a.MuscleMass.TrunkValue.ToString(CultureInfo.InvariantCulture),
                segmentalLeanAnalysisRightLeg = a.MuscleMass.LegRightValue.ToString(CultureInfo.InvariantCulture),
                segmentalLeanAnalysisLeftLeg = a.MuscleMass.LegLeftValue.ToString(CultureInfo.InvariantCulture),
                ecwRatio = a.Edema.Value, visceralFatArea = a.VisFatArea.Value,
                segmentalFatRightArm = a.BodyFatMass.ArmRightValue, segmentalFatLeftArm = a.BodyFatMass.ArmLeftValue, segmentalFatTrunk = a.BodyFatMass.TrunkValue,
                segmentalFatRightLeg = a.BodyFatMass.LegRightValue, segmentalFatLeftLeg = a.BodyFatMass.LegLeftValue,
                wholeBodyPhaseAngle = phaseAngle, intraCellularWater = a.IntCellWater.Value, extraCellularWater = a.ExtCellWater.Value,
                bodyWeightMin = a.Weight.BoundaryMin, bodyWeightLow = a.Weight.BoundaryLow, bodyWeightTop = a.Weight.BoundaryTop, bodyWeightMax = a.Weight.BoundaryMax,
                totalBodyFatMassMin = a.BodyFatMass.BoundaryMin, totalBodyFatMassLow = a.BodyFatMass.BoundaryLow,
                totalBodyFatMassTop = a.BodyFatMass.BoundaryTop, totalBodyFatMassMax = a.BodyFatMass.BoundaryMax,
                softLeanMassMin = a.MuscleMass.BoundaryMin, softLeanMassLow = a.MuscleMass.BoundaryLow, softLeanMassTop = a.MuscleMass.BoundaryTop, softLeanMassMax = a.MuscleMass.BoundaryMax,
                skeletalMuscleMassMin = a.SkelMusMass.BoundaryMin, skeletalMuscleMassLow = a.SkelMusMass.BoundaryLow,
                skeletalMuscleMassTop = a.SkelMusMass.BoundaryTop, skeletalMuscleMassMax = a.SkelMusMass.BoundaryMax
            };

            if (isEgym)
            {
                response = window.eGymClient.eGymRestApi.UpdateAnalysis("user", string.Empty, new Dictionary<string, object> { { "userid", window.eGymRfidID } }, body);
                Logger.Instance.WriteLogInfo("UploadExternalAnalysis eGym", window.eGymRfidID + " : " + response.StatusCode);
                return;
            }

            // eGym 2.0 의 data : eGym 과 같은 이름의 값 (bodyweight 는 대소문자 구분 없이) 에 키, 근육·지방 비율, 체수분 범위를 더한다
            eGym20ModelAnalysisData data = JObject.FromObject(body).ToObject<eGym20ModelAnalysisData>();
            data.height = a.Height;
            // Guarded against zero weight: for example, muscle 30 and weight 60 give 50.0.
            data.body_muscle_percents = a.Weight.Value == 0 ? 0 : Math.Round(a.MuscleMass.Value * 100 / a.Weight.Value, 1);
            data.body_fat_percents = a.BodyFatRate.Value;
            data.body_water_low = a.TotBodyWater.BoundaryLow;
            data.body_water_mid = a.TotBodyWater.BoundaryStandard;
            data.body_water_top = a.TotBodyWater.BoundaryTop;

            // A token is requested for each upload using the card ID and its format.
            IRestResponse<eGym20ModelToken> token = window.eGym20Client.eGymRestApi.TokenFind("oauth/token",
                new Dictionary<string, object> { { "rfid", window.eGymRfidID }, { "rfid_format", window.eGymRfidType } });
            // With no token data, the token response itself is logged, so its status shows why
            // nothing was sent.
            response = token.Data == null ? token : window.eGym20Client.eGymRestApi.UpdateAnalysis("bodyscan", token.Data.access_token,
                new eGym20ModelAnalysis { timestamp = timestamp, uniqueMeasurementId = memberId + "-" + stdDate, data = data });
            Logger.Instance.WriteLogInfo("UploadExternalAnalysis eGym 2.0", window.eGymRfidID + " : " + response.StatusCode);
        }

        #endregion

        #region Function - Print

        private int CentimeterToPixel(double centimeter)
        {
            // Negative results are clamped to 0: for example, -0.5 cm converts to -18 and then
            // becomes 0.
            int pixel = CentimeterToPixelMinus(centimeter);
            return pixel < 0 ? 0 : pixel;
        }

        /// <summary>
        /// The cast truncates toward zero: for example, 2.54 cm gives 96 and 1 cm gives 37.
        /// </summary>
        private int CentimeterToPixelMinus(double centimeter)
        {
            // dpi 96
            return (int)(centimeter * 96 / 2.54);
        }

        private static void Delay(int milliseconds)
        {
            // Blocks the calling thread for the given time. The delay runs on the thread pool, so
            // the Wait does not depend on the caller's synchronization context.
            Task.Run(async () => await Task.Delay(milliseconds)).Wait();
        }

        #endregion
    }
}
