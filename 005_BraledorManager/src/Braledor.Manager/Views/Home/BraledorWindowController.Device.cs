using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Popup.Measurement;
using GalaSoft.MvvmLight.Threading;
using Newtonsoft.Json.Linq;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO.Ports;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Braledor.Manager.Views.Home
{
    using Resources = Braledor.Manager.Properties.Resources;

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
        private SerialPort _serialeGymRfidPort;

        private Member _currentMember;
        private IEnumerator<Member> _memberEnumerator;
        private MeasureView _measureView;
        private Accumulate _accumulateData;
        private bool _isReceivedMeasureData;
        private string _prevMemberId = string.Empty;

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

            _checkDeviceSearchtimer.Start();
            OpenMilonRfidPort();

            _serialManager.ConnectAsyncAll(connectionDevice, _serialManager.PortName ?? string.Empty, Settings.Default.BluetoothAddress ?? string.Empty, (isConnected, device) =>
            {
                Logger.Instance.WriteLogInfo("ConnectWithDeviceAll", device + " " + _serialManager.PortName + " : " + isConnected);
                if (isConnected)
                {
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
            _checkDeviceStatetimer.Stop();
            _serialManager.Disconnect(true);
        }

        /// <summary>
        /// Milon 모드: RFID 시리얼 리더 포트를 연다 (milonRfidReceiveDataEvent)
        /// </summary>
        private void OpenMilonRfidPort()
        {
            if (Settings.Default.IsExternalMilonMode != 1 || _serialeGymRfidPort != null)
                return;

            try
            {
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
                Logger.Instance.WriteLogInfo("OpenMilonRfidPort", ex.ToString());
            }
        }

        /// <summary>
        /// 연결된 장비가 아는 기종인지 확인 (버전, 인증 요청 값을 받은 장비)
        /// </summary>
        private bool CheckDeviceVersion(DeviceVersion deviceVersion, string requestAuth)
        {
            return deviceVersion != DeviceVersion.VersionUnknow && !string.IsNullOrEmpty(requestAuth);
        }

        /// <summary>
        /// 센터 로고를 장비에 전송
        /// </summary>
        public void TransmitCenterLogo(bool bForceSend)
        {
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
                nReceivedCheckCount = 0;

                if (receivedData.Length < 2)
                    return;

                if (receivedData[1] == (byte)'A')
                {
                    // 회원 정보 전송 후 장비가 측정을 시작하면 측정 중 화면
                    DeviceOnState? state = _serialManager.DeviceState;
                    if (_measureView != null && _currentMember != null && IsTransmitMemberInfoCompleted && !_isReceivedMeasureData &&
                        (state == DeviceOnState.StateOnMeasuringWeight || state == DeviceOnState.StateOnMeasuringBodyComposition || state == DeviceOnState.StateOnCompleteDisplay))
                    {
                        IsStartMeasurement = true;
                        if (state == DeviceOnState.StateOnMeasuringBodyComposition)
                            IsStateOnMeasuringBodyComposition = true;

                        Member member = _currentMember;
                        DispatcherHelper.CheckBeginInvokeOnUI(() =>
                        {
                            _measureView?.SetContentMeasuring(member.Name?.Trim() ?? string.Empty, member.IdNumber?.Trim() ?? string.Empty, member.Sex?.Trim() ?? string.Empty);
                        });
                    }
                }
                else
                {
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
                    _isReceivedMeasureData = true;
                    DispatcherHelper.CheckBeginInvokeOnUI(MeasureFailed);
                    break;

                case TransmitState.StateTransmitReceivedMeasureData:
                    if (_measureView != null && !_isReceivedMeasureData)
                    {
                        _isReceivedMeasureData = true;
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
        /// 측정 결과 저장: 결과 프레임(STX + 결과 + ETX + BCC)을 현재 회원의 측정으로 저장하고,
        /// 장비 측정이면 완료 화면, 자동 인쇄, 인터페이스 파일 출력
        /// </summary>
        /// <param name="receivedData">결과 프레임</param>
        /// <param name="isDeviceMeasure">장비에서 받은 결과 (false: 파일에서 가져온 결과)</param>
        public void MeasureCompleted(byte[] receivedData, bool isDeviceMeasure)
        {
            _isReceivedMeasureData = true;
            nRequestCheck = 0;

            if (_currentMember == null)
                return;

            string analysisData = Encoding.ASCII.GetString(_serialManager.ExtractPureMesureResultData(receivedData));
            Dictionary<string, object> parameters = GetAnalysisParameters(analysisData, isDeviceMeasure ? _serialManager.PrintFormat : null);
            string stdDate = (string)parameters["stdDate"];

            BraledorApi client = ((App)Application.Current).BraledorRestClient;
            IRestResponse<object> response = client.Analysis.Create(_currentMember.MemberId, parameters);
            Logger.Instance.WriteLogInfo("MeasureCompleted", _currentMember.IdNumber + " " + stdDate + " : " + response.StatusCode);

            if (!isDeviceMeasure)
                return;

            if (response.StatusCode != HttpStatusCode.OK)
            {
                MeasureFailed();
                return;
            }

            if (_measureView != null)
                ShowMeasureCompelteDialog();

            if (Settings.Default.AutoPrint == 1)
                AutoPrint(_currentMember.MemberId, stdDate);

            InterfaceDataSave(_currentMember.MemberId, stdDate);
        }

        #endregion

        #region Function - Print

        private int CentimeterToPixel(double centimeter)
        {
            int pixel = CentimeterToPixelMinus(centimeter);
            return pixel < 0 ? 0 : pixel;
        }

        private int CentimeterToPixelMinus(double centimeter)
        {
            // dpi 96
            return (int)(centimeter * 96 / 2.54);
        }

        private System.Drawing.Image QRCode(Analysis analysis)
        {
            if (analysis.Machine.IsQrcode != 0)
                return null;

            IRestResponse<Analysis> analysisRes = ((App)Application.Current).BraledorRestClient.Analysis.Find(analysis.MEMBERID + "/" + analysis.STDDATE + "/qrcode", null);
            if (analysisRes.StatusCode != HttpStatusCode.OK)
                return null;

            string bcaText = JObject.Parse(analysisRes.Content)["bcadata"].ToString().Replace(" ", "*");
            var barcodeWriter = new ZXing.BarcodeWriter
            {
                Format = ZXing.BarcodeFormat.QR_CODE,
                Options = new ZXing.Common.EncodingOptions { Height = 200, Width = 200, Margin = 0 }
            };
            return barcodeWriter.Write(Resources.QRCodeAddress + bcaText);
        }

        private static void Delay(int milliseconds)
        {
            Task.Run(async () => await Task.Delay(milliseconds)).Wait();
        }

        #endregion
    }
}
