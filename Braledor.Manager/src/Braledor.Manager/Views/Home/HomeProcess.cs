using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Api.RemoteDB;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.AnalyzePage;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.Measurement;
using Braledor.Util;
using MaterialDesignThemes.Wpf;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace Braledor.Manager.Views.Home {
    public partial class BraledorWindowController {
        /// <summary>
        /// Starts or continues a measurement. It proceeds only when the device is in StateOnReady
        /// or StateOnMeasureNoResult and nobody is on the equipment. In every other case it shows
        /// the retry alert and returns before anything is sent to the device.
        /// </summary>
        private async void FirstButton_Click(object sender, RoutedEventArgs e) {
            // Weighing in progress has its own branch, but it shows the same alert and returns
            // just like any other non-ready state.
            if (_serialManager.DeviceState == Io.DeviceOnState.StateOnMeasuringWeight) {
                Alert popup = new Alert(Properties.Resources.Measurement, Properties.Resources.MessageRetryMeasureOnReady);
                popup.ButtonOkEnable(true);
                await DialogHost.Show(popup, "MeasurementDialog");

                return;
            } else if ((_serialManager.DeviceState != Io.DeviceOnState.StateOnReady && _serialManager.DeviceState != Io.DeviceOnState.StateOnMeasureNoResult)) {
                Alert popup = new Alert(Properties.Resources.Measurement, Properties.Resources.MessageRetryMeasureOnReady);
                popup.ButtonOkEnable(true);
                await DialogHost.Show(popup, "MeasurementDialog");

                return;
            } else {

                if (_serialManager.IsPersonOnEquipment) {
                    Alert popup = new Alert(Properties.Resources.Measurement, Properties.Resources.MessageRetryMeasureOnReady);
                    popup.ButtonOkEnable(true);
                    await DialogHost.Show(popup, "MeasurementDialog");

                    return;
                }
            }

            // When the last member of the batch has been measured (TotalCount equals
            // CurrentCount), this rereads the member and reloads the list. Any failure is
            // swallowed, so the click still goes on.
            try {
                if (_measureView.TotalCount == _measureView.CurrentCount) {
                    // 측정된 결과를 다시 조회 함
                    IRestResponse<Api.Model.Member> response = ((App)Application.Current).BraledorRestClient.Member.Find(_currentMember.MemberId);
                    if (response.StatusCode == System.Net.HttpStatusCode.OK) {
                        _currentMember = response.Data;
                    }

                    LeftNavigationListReload();
                }
            } catch { }


            // IsNext takes the enumerator's current member without advancing the enumerator, so
            // the enumerator must already point at the next member. CurrentCount then goes up by
            // one.
            if (_measureView.IsNext) {
                _currentMember = _memberEnumerator.Current;
                Logger.Instance.WriteLogInfo("FirstButton_Click _currentMember", _currentMember.IdNumber);

                _measureView.CurrentCount += 1;
            }

            // Members aged 100 or more are refused here. Below, an age under 18 marks the view as
            // a child.
            if (Common.GetRealAge(_currentMember.Birthday) < 100) {
                if (CheckAuthenticationKey()) {
                    IsOpenMeasureViewForm = true;
                    // 회원정보 측정기에 전송함
                    TransmitCurrentMember();

                    // Sex is compared untrimmed against "1", while SetContentMeasureReady gets
                    // trimmed values. A padded "1 " would therefore not count as male.
                    _measureView.IsMale = _currentMember.Sex.Equals("1");
                    _measureView.IsChild = Common.GetRealAge(_currentMember.Birthday) < 18;
                    _measureView.SetContentMeasureReady(_currentMember.Name.Trim(), _currentMember.IdNumber.Trim(), _currentMember.Sex.Trim());
                } else {
                    Alert popup = new Alert(Properties.Resources.TitleNotification, Properties.Resources.SerialNumberSendMenberError);
                    popup.ButtonOkEnable(true);
                    await DialogHost.Show(popup, "MeasurementDialog");
                }
            } else {
                Alert popup = new Alert(Properties.Resources.TitleNotification, Properties.Resources.ErrorMessageIncorrectMemberAge);
                popup.ButtonOkEnable(true);
                await DialogHost.Show(popup, "MeasurementDialog");
            }
        }

        /// <summary>
        /// What this does depends on the measure view's mode. After a failure it retries with the
        /// same member. After completion it loads the member again and opens the analysis page. Any
        /// other mode does nothing.
        /// </summary>
        private async void SecondButton_Click(object sender, RoutedEventArgs e) {
            if (_measureView == null) {
                return;
            }

            if (_measureView.MeasureMode == MeasureMode.MeasureFail) {
                // A retry accepts only StateOnReady, not StateOnMeasureNoResult. The
                // person-on-equipment check from the first button is not repeated.
                if (_serialManager.DeviceState != Io.DeviceOnState.StateOnReady) {
                    Alert popup = new Alert(Properties.Resources.Measurement, Properties.Resources.MessageRetryMeasureOnReady);
                    popup.ButtonOkEnable(true);
                    await DialogHost.Show(popup, "MeasurementDialog");

                    return;
                }


                if (CheckAuthenticationKey()) {
                    IsOpenMeasureViewForm = true;
                    // 회원정보 측정기에 전송함
                    TransmitCurrentMember();

                    _measureView.IsMale = _currentMember.Sex.Equals("1");
                    _measureView.IsChild = Common.GetRealAge(_currentMember.Birthday) < 18;
                    _measureView.SetContentMeasureReady(_currentMember.Name.Trim(), _currentMember.IdNumber.Trim(), _currentMember.Sex.Trim());
                } else {
                    Alert popup = new Alert(Properties.Resources.Measurement, Properties.Resources.SerialNumberSendMenberError);
                    popup.ButtonOkEnable(true);
                    await DialogHost.Show(popup, "MeasurementDialog");

                    return;
                }
            } else if (_measureView.MeasureMode == MeasureMode.MeasureCompleted) {
                BraledorApi braledorApi = ((App)Application.Current).BraledorRestClient;
                IRestResponse<Api.Model.Member> response = braledorApi.Member.Find(_currentMember.MemberId);
                // Without a fresh member record there is nothing to analyze. The measurement
                // dialog stays open and the alert reports an empty analysis.
                if (response.StatusCode != System.Net.HttpStatusCode.OK) {
                    Alert popup = new Alert(Properties.Resources.Measurement, Properties.Resources.MessageAnalysisEmpty);
                    popup.ButtonOkEnable(true);
                    await DialogHost.Show(popup, "MeasurementDialog");

                    return;
                }

                _currentMember = response.Data;
                Logger.Instance.WriteLogInfo("SecondButton_Click _currentMember", _currentMember?.IdNumber);

                if (_currentMember != null) {
                    // This copies only the recent-activity fields that the analysis selection
                    // carries. It stays null when the member has no activity, and
                    // MemberAnalysisCount then falls back to 0.
                    MemberRecentActivity recentActivity = null;
                    if (_currentMember.RecentActivity != null) {
                        recentActivity = new MemberRecentActivity {
                            MemberId = _currentMember.RecentActivity.MemberId,
                            StdDate = _currentMember.RecentActivity.StdDate,
                            ShortMemo = _currentMember.RecentActivity.ShortMemo,
                            SkeletalMuscleMass = _currentMember.RecentActivity.SkeletalMuscleMass,
                            MuscleMass = _currentMember.RecentActivity.MuscleMass,
                            LeanBodyMass = _currentMember.RecentActivity.LeanBodyMass,
                            TotalBodyWater = _currentMember.RecentActivity.TotalBodyWater,
                            WeightRecommend = _currentMember.RecentActivity.WeightRecommend,
                            IsKgLb = _currentMember.RecentActivity.IsKgLb
                        };
                    }

                    window.SelectedMember = new MemberAnalysisDate {
                        MemberId = _currentMember.MemberId,
                        IdNumber = _currentMember.IdNumber,
                        Name = _currentMember.Name,
                        Birthday = _currentMember.Birthday,
                        Sex = _currentMember.Sex,
                        Height = _currentMember.Height,
                        GroupName = _currentMember.GroupName,
                        Email = _currentMember.Email,
                        Phone = _currentMember.Phone,
                        StandardWeight = _currentMember.StandardWeight,
                        Weight = _currentMember.Weight,
                        GoalWeight = _currentMember.GoalWeight,
                        Priority = _currentMember.Priority,
                        JoinDate = _currentMember.JoinDate,
                        UpdateDate = _currentMember.UpdateDate,
                        PlayerGroup = _currentMember.PlayerGroup,
                        PlayerNumber = _currentMember.PlayerNumber,
                        PlayerPosition = _currentMember.PlayerPosition,
                        MemberRecentActivityRecord = recentActivity,
                        MemberAnalysisCount = _currentMember.RecentActivity != null ? Convert.ToInt32(_currentMember.RecentActivity.AnalysisCount) : 0
                    };
                }

                // Index 4 of the left navigation is selected to reach the analysis page. With four
                // or fewer items that index does not exist, so the page is shown directly.
                if (window.LeftNavigationList.Items.Count <= 4) {
                    window.ShowAnalyzePage();
                } else {
                    window.LeftNavigationList.SelectedIndex = 4;
                    window.LeftNavigationList_MouseLeftButtonUp(window.LeftNavigationList, null);
                    window.MemberNavigationPanel.Visibility = Visibility.Visible;
                }

                window.MemberListViewModelMonitor = window.MainPageContent.GetMonitor();
                window.RootDialogHost.IsOpen = false;
                // With _measureView cleared, the second and third buttons return at once until a
                // new view is set.
                _measureView = null;
            }
        }

        private async void ThirdButton_Click(object sender, RoutedEventArgs e) {
            if (_measureView == null) {
                return;
            }

            // Cancelling before any result asks for confirmation. The dialog closes only when the
            // user chooses OK.
            if (_measureView.MeasureMode == MeasureMode.None || _measureView.MeasureMode == MeasureMode.Measuring) {
                Alert popup = new Alert(Properties.Resources.MeasuringCancel, Properties.Resources.MessageMeasuringEnd);
                popup.ButtonOkEnable(true);
                popup.ButtonCancelEnable(true);
                await DialogHost.Show(popup, "MeasurementDialog");

                if (popup.IsOK) {
                    window.RootDialogHost.IsOpen = false;
                    _measureView = null;
                }
            } else if (_measureView.MeasureMode == MeasureMode.MeasureCompleted
                        || _measureView.MeasureMode == MeasureMode.MeasureFail) {
                try {
                    // When the first button is visible, the member and list are refreshed before
                    // closing. Errors are ignored so the dialog always closes.
                    if (_measureView.FirstButton.IsVisible) {
                        // 측정된 결과를 다시 조회 함
                        IRestResponse<Api.Model.Member> response = ((App)Application.Current).BraledorRestClient.Member.Find(_currentMember.MemberId);
                        if (response.StatusCode == System.Net.HttpStatusCode.OK) {
                            _currentMember = response.Data;
                        }

                        LeftNavigationListReload();
                    }
                } catch { }

                window.RootDialogHost.IsOpen = false;
                _measureView = null;
            }
        }

        /// <summary>
        /// Index 0 rereads the member list and the main page. Index 4 flags the analysis page as
        /// having new data and reloads the selected member. Any other index is left as it is.
        /// </summary>
        private void LeftNavigationListReload() {
            if (window.LeftNavigationList.SelectedIndex == 0) {
                window.SearchControl.ReadMember(false);
                window.MainPageContent.ReadMember(false);
            }
            else if (window.LeftNavigationList.SelectedIndex == 4) {
                ((AnalyzePage.AnalyzePage)window.MainContent.Content).IsReceivedData = true;
                window.SelectedMemberChanged();
            }
        }

        /// <summary>
        /// The receive and transmit flags are reset before sending, so a previous measurement's
        /// state does not carry over. The accumulation data and last analysis are fetched first
        /// because they go out with the member.
        /// </summary>
        private void TransmitCurrentMember() {
            _isReceivedMeasureData = false;

            IsStartMeasurement = false;
            IsTransmitMemberInfoCompleted = false;

            _accumulateData = GetAccumulateDate();
            Analysis analysis = GetLastAnalysis(_currentMember);

            // nRequestCheck restarts at zero for each transmission.
            nRequestCheck = 0;
            _serialManager.TransmitMemberInfomation(_currentMember, analysis, Settings.Default.Age);
        }

        /// <summary>
        /// Reads the first line of the license file in the system directory, falling back to the
        /// SysWOW64 path. The line is decrypted and trimmed. The result is null when neither file
        /// exists or anything throws; an empty file makes index [0] throw, which also gives null.
        /// </summary>
        private string GetFileReadSerialNumber() {
            string serialNumber = null;
            string fileFullName = Environment.SystemDirectory + "\\aqmlic.inf";

            try {
                if (File.Exists(fileFullName)) {
                    serialNumber = Common.DESDecrypt(File.ReadAllLines(fileFullName, System.Text.Encoding.Default)[0], "#$&*#$&*");
                    serialNumber = serialNumber.Trim();
                } else {
                    fileFullName = "C:\\Windows\\SysWOW64\\\\aqmlic.inf";
                    if (File.Exists(fileFullName)) {
                        serialNumber = Common.DESDecrypt(File.ReadAllLines(fileFullName, System.Text.Encoding.Default)[0], "#$&*#$&*");
                        serialNumber = serialNumber.Trim();
                    } else {
                        serialNumber = null;
                    }
                }
            } catch (Exception) {
                serialNumber = null;
            }

            return serialNumber;
        }

        private bool IsOnlyFileCheckAuthenticationKey() {
            bool isCheck = false;
            if (_serialManager.SerialNumber.Equals(GetFileReadSerialNumber()))
                isCheck = true;
            else if(sAdminModePwd.Equals("3478") || sAdminModePwd.Equals("3875"))
                isCheck = true;
            else
                isCheck = false;

            return isCheck;
        }

        /// <summary>
        /// 인증키를 검사한다.
        /// </summary>
        public bool CheckAuthenticationKey() {
            return true;
        }

        /// <summary>
        /// Asks for today's accumulation data for this device's machine code. The REV3 and REV4
        /// protocol families request full accumulation; any other or unknown protocol does not.
        /// </summary>
        private Accumulate GetAccumulateDate() {
            string deviceMachineCode = IoCommon.DeviceVersionToMachineCode(_serialManager.DeviceVersion);
            BraledorApi braledorApi = ((App)Application.Current).BraledorRestClient;
            bool isFullAccumulation = true;
            string remoteProtocol = RemoteAnalyzeProtocol.IsBCSeriesProtocolType(deviceMachineCode);

            switch (remoteProtocol) {
                case "REV3":
                case "REV3_1":
                case "REV3_2":
                case "REV3_3":
                    isFullAccumulation = true;
                    break;
                case "REV4":
                case "REV4_BC721":
                case "REV4_CN0113":
                    isFullAccumulation = true;
                    break;
                default:
                    isFullAccumulation = false;
                    break;
            }

            Dictionary<string, object> options = new Dictionary<string, object> {
                { "code", deviceMachineCode }
            };

            // 해당 날짜의 장비별 누적 정보를 가져온다.
            IRestResponse<Accumulate> response = braledorApi.Analysis.AccumulateData(
                                                    _currentMember.MemberId,
                                                    DateTime.Today.ToString("yyyyMMddHHmm", CultureInfo.InvariantCulture),
                                                    isFullAccumulation,
                                                    options);

            // This is returned when the server does not answer OK. A failed request therefore
            // never yields null, though a 200 with an empty body still can.
            Accumulate accumulateData = new Accumulate {
                Accumulation = string.Empty,
                AccumulationKiko = string.Empty
            };
            if (response.StatusCode == HttpStatusCode.OK) {
                accumulateData = response.Data;
            }

            return accumulateData;
        }

        /// <summary>
        /// Returns null when the member has no recent activity or the lookup is not OK. The lookup
        /// reads _currentMember rather than the parameter; the shown caller passes _currentMember.
        /// </summary>
        private Analysis GetLastAnalysis(Api.Model.Member member) {
            if (member.RecentActivity == null) {
                return null;
            }

            IRestResponse<Analysis> response = ((App)Application.Current).BraledorRestClient.Analysis.Find(_currentMember.MemberId, _currentMember.RecentActivity.StdDate);
            if (response.StatusCode != HttpStatusCode.OK) {
                return null;
            }

            if (response.Data != null) {
                DateTime.ParseExact(response.Data.AnalysisDate, "yyyyMMddHHmm", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal);
            }

            return response.Data;
        }
    }
}
