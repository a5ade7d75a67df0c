/*
 * Home screen listing the center's members in a grid. The constructor builds the grid's columns
 * from saved settings. ReadMember fetches the first page of members from the REST API with the
 * saved sort and page size, and converts each into a MemberAnalysisDate row. The sort handler
 * saves the new sort and calls ReadMember again. Grid events hand off to BraledorWindow, and
 * nCurrPageCount and nTotalCount feed the (loaded/total) label.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Home;
using Newtonsoft.Json.Linq;

namespace Braledor.Manager.Views.MainPage
{
    /// <summary>
    /// 홈 화면: 회원 목록.
    /// </summary>
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Created once in the constructor and also returned by GetMonitor and the
        /// MainPageViewModel property.
        /// </summary>
        private readonly MainPageViewModel _mainPageViewModel;

        public static bool IsExcelExport { get; set; }

        public MainPageViewModel MainPageViewModel => _mainPageViewModel;

        /// <summary>읽어 온 회원 수</summary>
        public int nCurrPageCount { get; set; }

        /// <summary>전체 회원 수</summary>
        public int nTotalCount { get; set; }

        public MainPage()
        {
            InitializeComponent();

            // The data handler is null if the UserApplicationContext resource is missing or of
            // another type, and the view model receives it as is.
            var dataHandler = (Application.Current.Resources["UserApplicationContext"] as ApplicationContext)?.DataHandlerInstance;
            _mainPageViewModel = new MainPageViewModel(dataHandler);
            DataContext = _mainPageViewModel;
            MemberListGrid.ItemsSource = _mainPageViewModel.ObservableMemberData;

            // Columns defined in XAML are removed and re-added in the saved order, with the
            // checkbox column first.
            MemberListGrid.Columns.Clear();
            MemberListGrid.Columns.Add(CheckBoxColumn);
            foreach (string fieldName in Settings.Default.ColumnSelectedList)
            {
                // Digits and hyphens are stripped from each saved entry, so '2-Name' looks up the
                // element NameColumn.
                InsertColumn(Regex.Replace(fieldName, @"[\d-]", string.Empty), true);
            }

            btnWorkList.Visibility = Settings.Default.DicomUseFlag == 1 ? Visibility.Visible : Visibility.Collapsed;
        }

        public void InsertColumn(string field, bool isInit = false)
        {
            // Unknown names are skipped, and a column already in the grid is not added twice.
            if (FindName(field + "Column") is DataGridColumn column && !MemberListGrid.Columns.Contains(column))
            {
                MemberListGrid.Columns.Add(column);
            }
        }

        public void DeleteColumn(string field)
        {
            if (FindName(field + "Column") is DataGridColumn column)
            {
                MemberListGrid.Columns.Remove(column);
            }
        }

        public List<MemberAnalysisDate> GetCheckedItemList()
        {
            // Only the grid's selected rows that are MemberAnalysisDate are passed to the view
            // model, which builds the result.
            return _mainPageViewModel.GetCheckedItemList(MemberListGrid.SelectedItems.OfType<MemberAnalysisDate>().ToList());
        }

        public MemberListViewModelMonitorBase GetMonitor()
        {
            return _mainPageViewModel;
        }

        public string GetMemberListCount()
        {
            // With 20 members loaded of 135, this returns (20/135).
            return "(" + nCurrPageCount + "/" + nTotalCount + ")";
        }

        /// <summary>
        /// 회원 정보가 바뀐 뒤 목록의 줄을 다시 그린다.
        /// </summary>
        public void GetRowDetailChartView()
        {
            MemberListGrid.Items.Refresh();
        }

        /// <summary>
        /// 회원 목록 읽기 (센터 회원 검색, 검색어 없음): 설정의 정렬, 표시 회원 수만큼
        /// </summary>
        public void ReadMember(bool isNextMember = false)
        {
            BraledorApi client = ((App)Application.Current).BraledorRestClient;
            // Falls back to the main window when this page is not inside a window; without a
            // client or a BraledorWindow, nothing is loaded.
            var parentWindow = (Window.GetWindow(this) ?? Application.Current.MainWindow) as BraledorWindow;
            if (client == null || parentWindow == null)
            {
                return;
            }

            // The 'age' setting is sent to the server as a birthday sort, and any other saved
            // column name is sent unchanged.
            string sort = Settings.Default.MemberListSort.Equals("age") ? "birthday" : Settings.Default.MemberListSort;
            // Page is always 0, so each call replaces the list with the first
            // MemberListSelectCount members rather than appending.
            var response = client.Center.Find(parentWindow.Account.CenterId + "/members/search", new Dictionary<string, object>
            {
                { "q", string.Empty },
                { "size", Settings.Default.MemberListSelectCount },
                { "sort", sort + "," + Settings.Default.MemberListSortDirection },
                { "page", 0 }
            });
            if (response.StatusCode != HttpStatusCode.OK)
            {
                // Any non-OK status switches the window to its connection-error page and leaves
                // the current list untouched.
                parentWindow.ShowConnectErrorPage();
                return;
            }

            // The response body is expected to hold a members array and a totalCount number.
            JObject parsedContent = JObject.Parse(response.Content);
            List<Member> members = parsedContent["members"].ToObject<List<Member>>();

            _mainPageViewModel.ObservableMemberData.Clear();
            foreach (Member member in members)
            {
                _mainPageViewModel.ObservableMemberData.Add(ToMemberAnalysisDate(member));
            }
            // Only the final row is flagged IsLast; the guard is needed because Last throws on an
            // empty collection.
            if (members.Count > 0)
            {
                _mainPageViewModel.ObservableMemberData.Last().IsLast = true;
            }

            _mainPageViewModel.CurrentCount = members.Count;
            nCurrPageCount = members.Count;
            nTotalCount = (int)parsedContent["totalCount"];
            lbListCount.Content = GetMemberListCount();
            // An empty result shows the empty message, and the grid is Hidden rather than
            // Collapsed, so it keeps its layout space.
            MemberEmptyMessege.Visibility = members.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            MemberListGrid.Visibility = members.Count == 0 ? Visibility.Hidden : Visibility.Visible;

            if (isNextMember)
            {
                // The monitor is handed over before NextMember, so the window works on this
                // freshly loaded list.
                parentWindow.MemberListViewModelMonitor = _mainPageViewModel;
                parentWindow.NextMember();
            }
        }

        private static MemberAnalysisDate ToMemberAnalysisDate(Member member)
        {
            RecentActivity recentActivity = member.RecentActivity;
            // A member without recent activity gets no activity record. An empty memo becomes the
            // AddMemo resource text, and CRLF breaks become spaces so the memo fits on one line.
            MemberRecentActivity recent = recentActivity == null ? null : new MemberRecentActivity
            {
                MemberId = recentActivity.MemberId,
                StdDate = recentActivity.StdDate,
                ShortMemo = string.IsNullOrEmpty(recentActivity.ShortMemo) ? Properties.Resources.AddMemo : recentActivity.ShortMemo.Replace("\r\n", " "),
                SkeletalMuscleMass = recentActivity.SkeletalMuscleMass,
                MuscleMass = recentActivity.MuscleMass,
                LeanBodyMass = recentActivity.LeanBodyMass,
                TotalBodyWater = recentActivity.TotalBodyWater,
                WeightRecommend = recentActivity.WeightRecommend,
                AnalysisCount = recentActivity.AnalysisCount,
                IsKgLb = recentActivity.IsKgLb
            };

            // MemberAnalysisCount is 0 when there is no recent activity; otherwise it is the
            // activity's count converted to int.
            return new MemberAnalysisDate
            {
                MemberId = member.MemberId,
                IdNumber = member.IdNumber,
                Name = member.Name,
                Birthday = member.Birthday,
                Sex = member.Sex,
                Height = member.Height,
                GroupName = member.GroupName,
                Email = member.Email,
                Phone = member.Phone,
                StandardWeight = member.StandardWeight,
                Weight = member.Weight,
                GoalWeight = member.GoalWeight,
                GoalDate = member.GoalDate,
                Priority = member.Priority,
                JoinDate = member.JoinDate,
                UpdateDate = member.UpdateDate,
                PlayerGroup = member.PlayerGroup,
                PlayerNumber = member.PlayerNumber,
                PlayerPosition = member.PlayerPosition,
                IsKgLb = member.IsKgLb,
                MemberRecentActivityRecord = recent,
                MemberAnalysisCount = recentActivity != null ? Convert.ToInt32(recentActivity.AnalysisCount) : 0
            };
        }

        private void MemberListGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            string sortMemberPath = e.Column.SortMemberPath;
            // Columns without a sort path return unhandled, so the grid applies its own default
            // sorting.
            if (string.IsNullOrEmpty(sortMemberPath))
            {
                return;
            }

            // Clicking the current sort column while it is 'desc' switches to 'inc', and any other
            // click, including on a new column, sets 'desc'. With name/desc saved, clicking Name
            // gives inc, and clicking again gives desc.
            Settings.Default.MemberListSortDirection = sortMemberPath.Equals(Settings.Default.MemberListSort) && Settings.Default.MemberListSortDirection.Equals("desc") ? "inc" : "desc";
            Settings.Default.MemberListSort = sortMemberPath;
            // The sort is saved before reloading because ReadMember reads it back from settings.
            Settings.Default.Save();

            ReadMember();
            // Marking the event handled stops the grid from also sorting the loaded rows locally.
            e.Handled = true;
        }

        private void MemberListGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (Window.GetWindow(this) as BraledorWindow)?.SetPlayAnalyzeButtonIsEnable();
        }

        /// <summary>
        /// 측정 기록이 있는 회원을 두 번 누르면 분석 화면으로
        /// </summary>
        private void MemberListGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Members with no measurement record are ignored.
            if (!(MemberListGrid.SelectedItem is MemberAnalysisDate member) || member.MemberRecentActivityRecord == null)
            {
                return;
            }

            if (Window.GetWindow(this) is BraledorWindow window)
            {
                window.SelectedMember = member;
                window.ShowAnalyzePage();
                window.MemberListViewModelMonitor = _mainPageViewModel;
            }
        }

        /// <summary>
        /// 관리자 모드: 장비의 측정 결과를 다시 요청해 선택한 회원의 측정으로 저장
        /// </summary>
        private void btnForceReceivedData_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is requested unless a member row is selected.
            if (MemberListGrid.SelectedItem is MemberAnalysisDate member)
            {
                ((App)Application.Current).BraledorWindowController?.ForceReceiveMeasureData(member);
            }
        }

        /// <summary>
        /// 메모 열을 누르면 그 회원의 메모 창 (SearchControl 과 같이)
        /// </summary>
        private async void MemoTextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!((sender as FrameworkElement)?.DataContext is MemberAnalysisDate selectedMember))
            {
                return;
            }

            // Members without any measurement get an alert instead of the memo dialog, and the
            // handler waits until the alert is closed.
            if (selectedMember.MemberRecentActivityRecord == null)
            {
                var alert = new Popup.Alert.Alert(Properties.Resources.Memo, Properties.Resources.NoAnalysisNoMemo);
                alert.ButtonOkEnable(true);
                await MaterialDesignThemes.Wpf.DialogHost.Show(alert, "RootDialog");
                return;
            }

            // The full Member is fetched by ID because the memo dialog takes a Member, not the
            // grid's MemberAnalysisDate row.
            Member member = ((App)Application.Current).BraledorRestClient.Member.Find(selectedMember.MemberId).Data;
            (Window.GetWindow(this) as BraledorWindow)?.SearchControl.ShowMemoDialog(member);
        }

        /// <summary>
        /// PACS 워크리스트에서 회원 가져오기
        /// </summary>
        private void btnWorkList_Click(object sender, RoutedEventArgs e)
        {
            (Window.GetWindow(this) as BraledorWindow)?.GetPacsWorkList();
        }
    }
}
