/*
 * Lists the members that match the main window's search box text, loaded from the REST server with
 * server-side sorting, and lets the user act on them in a DataGrid. From the grid the user can
 * select rows, cycle a member's grade, expand per-row goal charts, open memos, jump to the
 * analysis page, delete members and export the list to a spreadsheet. ReadMember is the single
 * load path: OnLoaded restores the saved sort and calls it, and sorting, deletion and InitMembers
 * clear the collection with InitMember and then call it again. State is shared between handlers
 * through fields: the hovered row, the member picked from a context menu and read later by the OK
 * handler, the sort key and direction saved to Settings, and the IsReading and _isReadingMember
 * flags that keep loads from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.MainPage;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.Memo;
using Braledor.Manager.Views.Popup.ProgressBar;
using Braledor.Util;
using Braledor.Util.Converter;
using RestSharp;
using RestSharp.Deserializers;
using JsonDeserializer = RestSharp.Serialization.Json.JsonDeserializer;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NuGet;
using Application = System.Windows.Application;
using Common = Braledor.Util.Common;
using Entity = Braledor.Api.Model.Entity;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using Label = System.Windows.Controls.Label;
using MenuItem = System.Windows.Controls.MenuItem;
using Process = System.Diagnostics.Process;
using TextBlock = System.Windows.Controls.TextBlock;
using MessageBox = System.Windows.MessageBox;
using Settings = Braledor.Manager.Properties.Settings;

// ReSharper disable PossibleInvalidCastException

namespace Braledor.Manager.Views.Controls
{
    public partial class SearchControl
    {
        /// <summary>
        /// Row the mouse last hovered over. The mouse, header and memo handlers use it to hide that
        /// row's checkbox again when the pointer moves away, unless the checkbox is checked.
        /// </summary>
        private DataGridRow _previousRow;
        /// <summary>
        /// Direction tokens that ReadMember sends to the server as
        /// "sort=&lt;path&gt;,&lt;token&gt;". They are also what gets stored in
        /// Settings.MemberListSortDirection.
        /// </summary>
        private string SortDesc => "desc";
        private string SortInc => "inc";
        /// <summary>
        /// One progress dialog shared by bulk delete and spreadsheet export. Each flow resets its
        /// title, maximum and value before showing it.
        /// </summary>
        private readonly LinearProgressBar _downloadProgressBar;
        /// <summary>
        /// Owns ObservableMemberData, the collection bound to the grid. Row index i in the grid is
        /// element i of this collection, which ChangeMemberGrade relies on.
        /// </summary>
        private readonly SearchControlViewModel _searchControlViewModel;
        /// <summary>
        /// The export folder is chosen in DataExport_Click and the file name is set on the export
        /// thread's UI callback. They are combined afterwards to select the file in Explorer.
        /// </summary>
        private string _exportPath;
        private string _exportFilename;
        /// <summary>
        /// Current sort key (a column SortMemberPath) and its direction token. They are persisted
        /// by SetSortDirection and restored in SearchControl_OnLoaded.
        /// </summary>
        private string _sortMemberPath;
        private string _sortDirection;
        private string _searchText;
        /// <summary>
        /// Total search hits reported by the server. It is parsed from "totalCount" in ReadMember
        /// and decremented for each successful delete.
        /// </summary>
        public int _searchMemberCount = 0;
        /// <summary>
        /// Cleared on resize and in InitMembers. While it is false and the grid cannot scroll,
        /// ScrollViewer_ScrollChanged swallows the scroll event.
        /// </summary>
        private bool _isAllDataReaded;
        /// <summary>
        /// Re-entrancy guard for ReadMember. A call made while a read is in progress returns
        /// immediately.
        /// </summary>
        private bool _isReadingMember;
        private bool _isRightButtonPressed;
        /// <summary>
        /// Static cancel flag for export. It is reset when the export dialog opens and checked by
        /// the export thread after each member fetch, while building rows, and before writing. When
        /// it is set, DataExport_Click asks the server to stop its process.
        /// </summary>
        public static bool IsExcelExport { get; set; }
        /// <summary>
        /// Member taken from a context menu's data context. MemberDeleteOK runs later from the
        /// alert's OK button and reads it from here.
        /// </summary>
        private MemberAnalysisDate _selectedMember;
        /// <summary>
        /// While true, ScrollViewer_ScrollChanged does nothing. Bulk delete and InitMembers set it
        /// around scroll-to-top and reload so that the scroll event cannot trigger paging.
        /// </summary>
        private bool IsReading;
        /// <summary>
        /// Time of the last accepted memo click, used by Menu_Memo_PreviewMouseDown to ignore
        /// clicks less than 1.5 s apart. It starts at construction time, so a memo click within 1.5
        /// s of construction is also ignored.
        /// </summary>
        private DateTime dtMemoTime = DateTime.Now;
        public SearchControl()
        {
            Console.WriteLine("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");
            Console.WriteLine("@@@@@@@@@@@@@@@@@@@@@@@@@   search control");
            Console.WriteLine("@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@@");

            InitializeComponent();
            // Columns must be rebuilt from settings before LastActivityColumn's SortMemberPath is
            // read below. The sort defaults set here (last activity, descending) are replaced by
            // the saved sort in SearchControl_OnLoaded.
            InitColumnList();

            _sortMemberPath = LastActivityColumn.SortMemberPath;
            _sortDirection = SortDesc;

            // The view model is only created when the application resource
            // "UserApplicationContext" is an ApplicationContext. Its data handler is the shared
            // one that DeleteMember and the click handlers also notify.
            if (Application.Current.Resources["UserApplicationContext"] is ApplicationContext appContext)
            {
                var dataHandler = appContext.DataHandlerInstance;
                _searchControlViewModel = new SearchControlViewModel(dataHandler);
            }

            DataContext = _searchControlViewModel;
            // The grid is bound directly to the view model's observable collection, so clearing or
            // refilling that collection updates the rows with no further code.
            MemberListGrid.ItemsSource = _searchControlViewModel.ObservableMemberData;

            _downloadProgressBar = new LinearProgressBar();

            _isAllDataReaded = false;
            _searchText = string.Empty;
            _searchMemberCount = 0;
            _isReadingMember = false;
            _isRightButtonPressed = false;
            _selectedMember = null;
        }

        /// <summary>
        /// Rebuilds the grid's columns in a fixed frame: the checkbox and grade columns first, then
        /// one named column for each entry in Settings.ColumnSelectedList, then the graph icon
        /// column last. InsertColumn and InsertColumnAt depend on this frame when they offset their
        /// indexes.
        /// </summary>
        public void InitColumnList()
        {
            StringCollection stringCollection = Settings.Default.ColumnSelectedList;

            MemberListGrid.Columns.Clear();

            MemberListGrid.Columns.Add(CheckBoxColumn);
            MemberListGrid.Columns.Add(MemberGradeColumn);

            foreach (string fieldName in stringCollection)
            {
                // Digits and hyphens are stripped from each stored entry before the column is
                // looked up. For example "3-Name" becomes "Name", which InsertColumn resolves to
                // the XAML element named "NameColumn".
                string s = Regex.Replace(fieldName, @"[\d-]", string.Empty);
                InsertColumn(s, true);
            }

            MemberListGrid.Columns.Add(GraphIconColumn);
        }
        /// <summary>
        /// Finds the XAML column named field + "Column" with FindName. During initialisation it is
        /// appended; otherwise it is inserted at Count - 1, which keeps the graph icon column at
        /// the end.
        /// </summary>
        public void InsertColumn(String field, bool isInit = false)
        {
            field = field.Insert(field.Length, "Column");
            var test = FindName(field) as DataGridColumn;
            if (isInit)
            {
                MemberListGrid.Columns.Add(test);
            }
            else
            {
                MemberListGrid.Columns.Insert(MemberListGrid.Columns.Count - 1, test);
            }
        }
        /// <summary>
        /// The index counts only the user-selectable columns. Two is added to skip the checkbox and
        /// grade columns, so index 0 lands just after the grade column.
        /// </summary>
        public void InsertColumnAt(String field, int index)
        {
            field = field.Insert(field.Length, "Column");
            var test = FindName(field) as DataGridColumn;
            MemberListGrid.Columns.Insert(index + 2, test);
        }
        /// <summary>
        /// Removes the named column with the same name lookup as InsertColumn. If FindName returns
        /// nothing, null is passed to Remove.
        /// </summary>
        public void DeleteColumn(String field)
        {
            field = field.Insert(field.Length, "Column");
            var test = FindName(field) as DataGridColumn;
            MemberListGrid.Columns.Remove(test);
        }
        /// <summary>
        /// "Checked" here means selected: the checkbox column follows row selection, so this
        /// returns the grid's SelectedItems that are MemberAnalysisDate rows.
        /// </summary>
        private List<MemberAnalysisDate> GetCheckedList()
        {
            return MemberListGrid.SelectedItems.OfType<MemberAnalysisDate>().ToList();
        }
        /// <summary>
        /// Passes the selected rows to the view model, which produces the final checked list. The
        /// export and continue-measure flows use that list.
        /// </summary>
        public List<MemberAnalysisDate> GetCheckedItemList()
        {
            List<MemberAnalysisDate> memberList = GetCheckedList();
            return _searchControlViewModel.GetCheckedItemList(memberList);
        }
        /// <summary>
        /// Depth-first search of the visual tree. It returns the first TChild found, checking each
        /// child and then that child's whole subtree before the next sibling. It returns null when
        /// obj is null or nothing matches, and many callers depend on this to skip rows whose
        /// template is not built.
        /// </summary>
        private static TChild FindVisualChild<TChild>(DependencyObject obj)
            where TChild : DependencyObject
        {
            if (obj == null) return null;

            for (var i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(obj, i);
                if (child is TChild childItem) return childItem;

                TChild childOfChild = FindVisualChild<TChild>(child);
                if (childOfChild != null) return childOfChild;
            }

            return null;
        }
        /// <summary>
        /// A context menu item's Parent is its ContextMenu, and that menu's Parent is the Popup
        /// hosting it. The Popup's DataContext is the row's MemberAnalysisDate. Each link is cast
        /// with as, so any break in the chain leaves _selectedMember null, and the alert below is
        /// shown.
        /// </summary>
        private async void Memo_MenuClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            var contextMenu = menuItem?.Parent as ContextMenu;
            var popup = contextMenu?.Parent as System.Windows.Controls.Primitives.Popup;

            _selectedMember = popup?.DataContext as MemberAnalysisDate;

            if (_selectedMember?.MemberRecentActivityRecord == null)
            {
                var alert = new Alert(Properties.Resources.Memo, Properties.Resources.NoAnalysisNoMemo);
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
                return;
            }

            // The memo dialog reads RecentActivity, so the row's recent record is copied into a
            // RecentActivity together with the member's unit flag. The member fields are then
            // copied into a Member for ShowMemoDialog.
            RecentActivity ra = null;
            if (_selectedMember.MemberRecentActivityRecord != null)
            {
                ra = new RecentActivity
                {
                    MemberId = _selectedMember.MemberRecentActivityRecord.MemberId,
                    StdDate = _selectedMember.MemberRecentActivityRecord.StdDate,
                    ShortMemo = _selectedMember.MemberRecentActivityRecord.ShortMemo,
                    SkeletalMuscleMass = _selectedMember.MemberRecentActivityRecord.SkeletalMuscleMass,
                    MuscleMass = _selectedMember.MemberRecentActivityRecord.MuscleMass,
                    LeanBodyMass = _selectedMember.MemberRecentActivityRecord.LeanBodyMass,
                    TotalBodyWater = _selectedMember.MemberRecentActivityRecord.TotalBodyWater,
                    WeightRecommend = _selectedMember.MemberRecentActivityRecord.WeightRecommend,
                    IsKgLb = _selectedMember.IsKgLb
                };
            }

            var member = new Member
            {
                MemberId = _selectedMember.MemberId,
                IdNumber = _selectedMember.IdNumber,
                Name = _selectedMember.Name,
                Birthday = _selectedMember.Birthday,
                Sex = _selectedMember.Sex,
                Height = _selectedMember.Height,
                GroupName = _selectedMember.GroupName,
                Email = _selectedMember.Email,
                Phone = _selectedMember.Phone,
                StandardWeight = _selectedMember.StandardWeight,
                Weight = _selectedMember.Weight,
                GoalWeight = _selectedMember.GoalWeight,
                GoalDate = _selectedMember.GoalDate,
                Priority = _selectedMember.Priority,
                JoinDate = _selectedMember.JoinDate,
                UpdateDate = _selectedMember.UpdateDate,
                IsKgLb = _selectedMember.IsKgLb,
                RecentActivity = ra

            };

            ShowMemoDialog(member);
        }
        /// <summary>
        /// Edit button handler. It copies the selected row into a plain Member, without recent
        /// activity, and asks the main window to open its member dialog. The false argument is
        /// passed through unchanged, and this handler does nothing when there is no selection.
        /// </summary>
        private void MemberInfo_Modify_ButtonClick(object sender, RoutedEventArgs e)
        {
            if (MemberListGrid == null)
                return;
            var member = (MemberAnalysisDate)MemberListGrid.SelectedItem;
            if (member == null)
                return;
            var tempMember = new Member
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
                IsKgLb = member.IsKgLb
            };
            ((Window.GetWindow(this) as Home.BraledorWindow))?.MemberViewDialog(tempMember, false);
        }
        /// <summary>
        /// Context menu version of the edit action. It resolves the member through the same
        /// ContextMenu to Popup chain as Memo_MenuClick, but it has no null check before the fields
        /// are copied.
        /// </summary>
        private void MemberInfo_Modify_MenuClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            var contextMenu = menuItem?.Parent as ContextMenu;
            var popup = contextMenu?.Parent as System.Windows.Controls.Primitives.Popup;
            _selectedMember = popup?.DataContext as MemberAnalysisDate;

            var member = new Member
            {
                MemberId = _selectedMember.MemberId,
                IdNumber = _selectedMember.IdNumber,
                Name = _selectedMember.Name,
                Birthday = _selectedMember.Birthday,
                Sex = _selectedMember.Sex,
                Height = _selectedMember.Height,
                GroupName = _selectedMember.GroupName,
                Email = _selectedMember.Email,
                Phone = _selectedMember.Phone,
                StandardWeight = _selectedMember.StandardWeight,
                Weight = _selectedMember.Weight,
                GoalWeight = _selectedMember.GoalWeight,
                GoalDate = _selectedMember.GoalDate,
                Priority = _selectedMember.Priority,
                JoinDate = _selectedMember.JoinDate,
                UpdateDate = _selectedMember.UpdateDate,
                IsKgLb = _selectedMember.IsKgLb
            };

            ((Window.GetWindow(this) as Home.BraledorWindow))?.MemberViewDialog(member, false);
        }
        /// <summary>
        /// Resolves the member from the context menu and confirms by name before deleting.
        /// MemberDeleteOK is attached to this alert's OK button, so the delete only runs when the
        /// user confirms, and it reads the member from _selectedMember.
        /// </summary>
        private async void MemberInfo_Delete_MenuClick(object sender, RoutedEventArgs e)
        {
            MenuItem menuItem = sender as MenuItem;
            var contextMenu = menuItem?.Parent as ContextMenu;
            var popup = contextMenu?.Parent as System.Windows.Controls.Primitives.Popup;
            _selectedMember = popup?.DataContext as MemberAnalysisDate;

            if (_selectedMember == null)
            {
                var alert = new Alert(Properties.Resources.MemberRemove, Properties.Resources.MessageNoSelectMember);
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
                return;
            }

            string title = Properties.Resources.MemberRemove;
            // The resource text's "{0}" is replaced by plain string substitution rather than
            // string.Format.
            var message = Properties.Resources.MessageMemberRemove.Replace("{0}", _selectedMember.Name);
            var alert2 = new Alert(title, message);
            alert2.ButtonOkEnable(true);
            alert2.ButtonCancelEnable(true);
            Button buttonOk = alert2.btnOK;
            buttonOk.Click += MemberDeleteOK;
            await DialogHost.Show(alert2, "RootDialog");
        }
        /// <summary>
        /// Sends the delete request, then leaves the analysis page. The Analyze navigation entry is
        /// removed, with any failure ignored if it is not present, and Home is selected. The
        /// finally block clears the list and reloads it from the server whether or not the
        /// navigation step threw.
        /// </summary>
        private void MemberDeleteOK(object sender, RoutedEventArgs e)
        {
            DeleteMember(_selectedMember);

            try
            {
                var main = (Window.GetWindow(this) as Home.BraledorWindow);
                try
                {
                    main.LeftNavigationList.Items.RemoveAt(Home.Page.Analyze);
                }
                catch { }
                main.LeftNavigationList.SelectedIndex = Home.Page.Home;
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("MemberInfo_Deletes_MenuClick", ex.ToString());
            }
            finally
            {
                InitMember();
                ReadMember();
            }
        }
        /// <summary>
        /// Builds one confirmation for every selected row. With one row the message names the
        /// member; with more than one, MessageMultiRemove gets the count, for example "3". The
        /// navigation reset after the await runs once the dialog has closed, whichever button was
        /// pressed.
        /// </summary>
        private async void MemberInfo_Deletes_MenuClick(object sender, RoutedEventArgs e)
        {
            List<MemberAnalysisDate> memberList = GetCheckedList();
            IEnumerable<string> selectMembersName = from member in memberList select member.Name;
            string title = Properties.Resources.MemberRemove;
            var message = Properties.Resources.MessageMemberRemove.Replace("{0}", string.Join(", ", selectMembersName));
            if (MemberListGrid.SelectedItems.Count > 1)
            {
                message = Properties.Resources.MessageMultiRemove.Replace("{0}", MemberListGrid.SelectedItems.Count.ToString());
            }
            var alert = new Alert(title, message);
            alert.ButtonOkEnable(true);
            alert.ButtonCancelEnable(true);
            var buttonOk = alert.btnOK;
            buttonOk.Click += MembersDeleteOK;
            await DialogHost.Show(alert, "RootDialog");

            try
            {
                var main = (Window.GetWindow(this) as Home.BraledorWindow);
                try
                {
                    main.LeftNavigationList.Items.RemoveAt(Home.Page.Analyze);
                }
                catch { }
                main.LeftNavigationList.SelectedIndex = Home.Page.Home;
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("MemberInfo_Deletes_MenuClick", ex.ToString());
            }

        }
        /// <summary>
        /// Bulk delete, run from the confirm alert's OK button. IsReading is raised first so that
        /// scrolling to the top does not trigger paging. The open confirm dialog is closed so the
        /// shared progress dialog can take the "RootDialog" host. Members are deleted one at a
        /// time, and the progress is counted with a pre-increment so that the last call reaches
        /// Maximum.
        /// </summary>
        private void MembersDeleteOK(object sender, RoutedEventArgs e)
        {
            try
            {
                IsReading = true;
                ScrollViewer scrollView = FindVisualChild<ScrollViewer>(MemberListGrid);
                if (scrollView != null)
                {
                    scrollView.ScrollToHome();
                }

                List<MemberAnalysisDate> memberList = GetCheckedList();
                var progressValue = 0;

                var mw = Application.Current.MainWindow as Home.BraledorWindow;

                _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.Delete;
                _downloadProgressBar.ProgressBar.Maximum = memberList.Count;
                _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.Delete + " (";
                _downloadProgressBar.ProgressBar.Value = 0;
                _downloadProgressBar.ProgressPercentage.Text = "0";

                if (mw.RootDialogHost.IsOpen)
                {
                    mw.RootDialogHost.IsOpen = false;
                }

                // Not awaited: Show only completes when the dialog closes, so the loop below runs
                // while the progress dialog is on screen, and the dialog is closed explicitly
                // afterwards.
                DialogHost.Show(_downloadProgressBar, "RootDialog");

                foreach (MemberAnalysisDate member in memberList)
                {
                    DeleteMember(member);
                    UpdateProgressBar(++progressValue);
                }

                if (mw.RootDialogHost.IsOpen)
                {
                    mw.RootDialogHost.IsOpen = false;
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("MembersDeleteOK", ex.ToString());
            }
            finally
            {
                // The reload is in finally, so the list is rebuilt from the server even if a
                // delete step threw.
                IsReading = false;
                InitMember();
                ReadMember();
            }
        }
        /// <summary>
        /// Issues the REST delete and handles the reply in the callback. Every UI change goes
        /// through Dispatcher.Invoke, because the reply is handled inside a callback rather than in
        /// the calling handler. On 200 the connect error page is hidden, the shared data handler
        /// receives OnDelete with a Member copy of the row (without unit flag or recent activity),
        /// and the hit count is reduced by one. On 404 the connect error page is shown. Any other
        /// status is ignored.
        /// </summary>
        private void DeleteMember(MemberAnalysisDate member)
        {
            ((App)Application.Current).BraledorRestClient
                .Member.Delete(member.MemberId, (response, handle) =>
                {
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.OK: // 200 회원 정보 전부 삭제되었습니다.
                            Dispatcher.Invoke(() =>
                            {
                                var window = Window.GetWindow(this) as Home.BraledorWindow;
                                if (window != null) window.ConnectErrorPage.Visibility = Visibility.Hidden;
                                var dataHandler = (Application.Current.Resources["UserApplicationContext"] as ApplicationContext)
                                    ?.DataHandlerInstance;
                                var tempMember = new Member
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
                                    UpdateDate = member.UpdateDate
                                };
                                dataHandler?.OnDelete(tempMember);
                                _searchMemberCount--;
                                var count = MemberListGrid.Items.Count;
                            });
                            break;
                        case HttpStatusCode.NotFound:   // 404 등록된 회원이 없습니다.
                            Dispatcher.Invoke(() =>
                            {
                                var window = Window.GetWindow(this) as Home.BraledorWindow;
                                if (window != null) window.ConnectErrorPage.Visibility = Visibility.Visible;
                            });
                            break;
                        default:
                            break;
                    }
                });
        }
        /// <summary>
        /// Single dispatcher for left clicks in the grid. The clicked column's header text and the
        /// type name of the mouse target together choose the action: grade change, row detail
        /// toggle, memo, analysis page (on the last-activity tab or the default tab), or checkbox
        /// selection. A click on the row outside any cell only toggles selection.
        /// </summary>
        private void MemberListGrid_Member_Click(object sender, MouseButtonEventArgs e)
        {
            var originalSource = (DependencyObject)e.OriginalSource;
            DataGridRow thisRow = originalSource.TryFindParent<DataGridRow>();

            // Gird 외부 클릭시 return
            if (thisRow is null)
            {
                return;
            }

            DataGridCell dataGridCell = originalSource.TryFindParent<DataGridCell>();

            // Gird Row 클릭시 return
            if (dataGridCell is null)
            {
                thisRow.IsSelected = !thisRow.IsSelected;

                MemberListGrid.Focus();

                return;
            }

            dataGridCell.Focus();
            string header;

            // Headers can be a StackPanel, and then the text of its first TextBlock is used. A
            // header can also be null, which gives an empty string, or any other object, which
            // gives its ToString(). The empty header belongs to the image-only column handled
            // first below.
            if (dataGridCell.Column.Header is StackPanel stackPanel)
            {
                header = FindVisualChild<TextBlock>(stackPanel).Text;
            }
            else if (dataGridCell.Column.Header == null)
            {
                header = string.Empty;
            }
            else
            {
                header = dataGridCell.Column.Header.ToString();
            }
            // This is the type name of the element under the mouse, for example "Image" or
            // "TextBlock". It is compared by name, so the same column can act differently for a
            // click on its icon than for a click on its text.
            var targetType = e.MouseDevice.Target.GetType().Name;
            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;

            // 회원 등급 값 설정 -> 회원 수정
            if (header.Equals(string.Empty) && targetType.Equals(nameof(Image)))
            {
                var img = originalSource as Image;
                // 이미지 클릭시 회원 등급 설정
                if (img != null && (img.Name.Equals("First") || img.Name.Equals("Second") || img.Name.Equals("Third")))
                {
                    e.Handled = ChangeMemberGrade(thisRow);
                }
                else // + 모양 이미지 클릭 -> 상세 펼치기
                {
                    DataGridRow thisRow2 = originalSource.TryFindParent<DataGridRow>();
                    if (thisRow2 == null)
                    {
                        return;
                    }
                    // Other rows are collapsed only when this row is about to open, so at most one
                    // row shows details. Closing an open row leaves the others as they are.
                    if (thisRow2.DetailsVisibility == Visibility.Collapsed)
                    {
                        // 다른 로우들 상세정보 모두 닫기
                        CollapseAllRowDetails();
                    }
                    // The arrow image follows the new state: down when collapsed, up when open.
                    // The row is then made the only selected one through SetMemberSelected.
                    thisRow2.DetailsVisibility = thisRow2.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                    if (thisRow2.DetailsVisibility == Visibility.Collapsed)
                    {
                        img.Source = new ImageSourceConverter().ConvertFromString("pack://application:,,,/Resources/list_drop_arrow_down.png") as ImageSource;
                    }
                    else
                    {
                        img.Source = new ImageSourceConverter().ConvertFromString("pack://application:,,,/Resources/list_drop_arrow_up.png") as ImageSource;
                    }

                    SetMemberSelected(thisRow2);

                    e.Handled = false;
                }

            }
            // 메모 값 수정 -> 회원 메모 수정
            else if (header.Equals(Properties.Resources.Memo))
            {
                Menu_Memo_PreviewMouseDown(e);
                e.Handled = true;
            }
            // 최근 측정 값 클릭 -> 분석
            else if (header.Equals(Properties.Resources.LastActivity) && targetType.Contains(nameof(TextBlock)))
            {
                // The search text is captured first so that it can be recorded through the data
                // handler, but only when navigation to the analysis page happened. Tab index 1
                // opens the page on its second tab, while other cells use tab 0.
                var tempMonitor = new SearchTextModel
                {
                    SearchStr = parentWindow?.SearchComboBox.Text
                };

                if (IsMoveAnalysisPage(originalSource, 1))
                {
                    var dataHandler = (Application.Current.Resources["UserApplicationContext"] as ApplicationContext)
                        ?.DataHandlerInstance;
                    dataHandler?.OnInsert(tempMonitor);

                    e.Handled = false;
                }
            }
            else if (header.Equals(Properties.Resources.LastActivity) && targetType.Contains(nameof(Image)))
            {
                thisRow.DetailsVisibility = thisRow.DetailsVisibility == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible;
                e.Handled = false;
            }
            else if (header.Equals(Properties.Resources.Name) && targetType.Contains(nameof(Image)))
            {
                e.Handled = ChangeMemberGrade(thisRow);
                return;
            }
            else if (dataGridCell.Column.GetType().Name.Equals("DataGridCheckBoxColumn"))
            {
                var checkedCount = 0;

                DataGrid grid = MemberListGrid;

                // Selection drives the checkbox. After toggling, the checked boxes on every row
                // are counted to sync the header checkbox. For example, with 10 rows and 10
                // checked it becomes checked and opaque; with 9 it becomes unchecked and
                // transparent. The loop returns as soon as it meets a row with no container, which
                // skips the header sync and the focus clear.
                if (FindVisualChild<CheckBox>(thisRow) != null)
                {
                    thisRow.IsSelected = !thisRow.IsSelected;
                }

                for (var i = 0; i < grid.Items.Count; i++)
                {
                    var row = grid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                    if (row == null)
                    {
                        return;
                    }
                    DependencyObject childItem = FindVisualChild<CheckBox>(row);
                    if (childItem is CheckBox)
                    {
                        var myControl = (CheckBox)childItem;
                        if (myControl.IsChecked != null)
                            if (myControl.IsChecked.Value)
                            {
                                checkedCount++;
                            }
                    }
                }

                SelectAllCheckbox.IsChecked = checkedCount < grid.Items.Count ? false : true;
                SelectAllCheckbox.Opacity = SelectAllCheckbox.IsChecked.Value ? 1 : 0;
                parentWindow?.SetPlayAnalyzeButtonIsEnable();
                e.Handled = true;
            }
            else // 분석화면 이동
            {
                var tempMonitor = new SearchTextModel
                {
                    SearchStr = parentWindow?.SearchComboBox.Text
                };

                if (IsMoveAnalysisPage(originalSource, 0))
                {
                    var dataHandler = (Application.Current.Resources["UserApplicationContext"] as ApplicationContext)?.DataHandlerInstance;
                    dataHandler?.OnInsert(tempMonitor);
                    e.Handled = false;
                }
            }

            Keyboard.ClearFocus();
        }
        /// <summary>
        /// Deselects every realized row except thisRow and shows the checkbox of each of those rows
        /// only if it is still checked. thisRow's own selection is left unchanged for the caller to
        /// set. The header checkbox is reset to unchecked and hidden, and the main window's analyze
        /// button state is refreshed.
        /// </summary>
        private void SetMemberSelected(DataGridRow thisRow)
        {
            for (var i = 0; i < MemberListGrid.Items.Count; i++)
            {
                var row = MemberListGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row != null && row != thisRow)
                {
                    row.IsSelected = false;

                    DependencyObject childItem = FindVisualChild<CheckBox>(row);
                    if (childItem is CheckBox)
                    {
                        var myControl = (CheckBox)childItem;
                        myControl.Opacity = myControl.IsChecked != null && myControl.IsChecked.Value ? 1 : 0;
                    }
                }
            }
            SelectAllCheckbox.IsChecked = false;
            SelectAllCheckbox.Opacity = 0;
            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
            parentWindow?.SetPlayAnalyzeButtonIsEnable();
        }

        /// <summary>
        /// Deselects all realized rows. Rows without a container are skipped rather than ending the
        /// loop. Checkbox visibility again follows the checked state.
        /// </summary>
        private void SetAllMemberUnselected()
        {
            for (var i = 0; i < MemberListGrid.Items.Count; i++)
            {
                var row = MemberListGrid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row != null)
                {
                    row.IsSelected = false;

                    DependencyObject childItem = FindVisualChild<CheckBox>(row);
                    if (childItem is CheckBox)
                    {
                        var myControl = (CheckBox)childItem;
                        myControl.Opacity = myControl.IsChecked != null && myControl.IsChecked.Value ? 1 : 0;
                    }
                }
            }
            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
            parentWindow?.SetPlayAnalyzeButtonIsEnable();
        }

        /// <summary>
        /// Cycles the grade toggle in the row's first DockPanel through unchecked, checked and
        /// indeterminate, and back. Each new state is converted to a priority string and sent as a
        /// one-field "priority" update. The Member built here only supplies that priority. The main
        /// window's IsReloadMemberList flag is set so that it reloads later. The method returns
        /// true only when the row has a checkbox, which is made fully opaque.
        /// </summary>
        private bool ChangeMemberGrade(DataGridRow row)
        {
            SetAllMemberUnselected();

            foreach (DependencyObject childItem in FindVisualChild<DockPanel>(row).GetChildObjects(false))
            {
                if (childItem is ToggleButton toggleButton)
                {
                    if (toggleButton == null || toggleButton.Name.Equals("PriorityToggleButton"))
                    {
                        // Cycle order: false becomes true, null becomes false, and true becomes
                        // null. Three clicks return to the starting state.
                        if (toggleButton.IsChecked == false && toggleButton.IsChecked != null)
                        {
                            toggleButton.IsChecked = true;
                        }
                        else if (toggleButton.IsChecked == null)
                        {
                            toggleButton.IsChecked = false;
                        }
                        else if (toggleButton.IsChecked == true)
                        {
                            toggleButton.IsChecked = null;
                        }

                        // The row's index is used directly as an index into ObservableMemberData.
                        // This works because the grid's ItemsSource is that collection, with no
                        // sorting or filtering in between.
                        int selectedRowIndex = row.GetIndex();
                        ObservableCollection<MemberAnalysisDate> memberList = _searchControlViewModel.ObservableMemberData;
                        var converter = new MemberGradeConverter();

                        RecentActivity ra = null;

                        if (memberList[selectedRowIndex].MemberRecentActivityRecord != null)
                        {
                            ra = new RecentActivity
                            {
                                MemberId = memberList[selectedRowIndex].MemberRecentActivityRecord.MemberId,
                                StdDate = memberList[selectedRowIndex].MemberRecentActivityRecord.StdDate,
                                ShortMemo = memberList[selectedRowIndex].MemberRecentActivityRecord.ShortMemo,
                                SkeletalMuscleMass = memberList[selectedRowIndex].MemberRecentActivityRecord.SkeletalMuscleMass,
                                MuscleMass = memberList[selectedRowIndex].MemberRecentActivityRecord.MuscleMass,
                                LeanBodyMass = memberList[selectedRowIndex].MemberRecentActivityRecord.LeanBodyMass,
                                TotalBodyWater = memberList[selectedRowIndex].MemberRecentActivityRecord.TotalBodyWater,
                                WeightRecommend = memberList[selectedRowIndex].MemberRecentActivityRecord.WeightRecommend,
                                IsKgLb = memberList[selectedRowIndex].IsKgLb
                            };
                        }

                        var member = new Member
                        {
                            MemberId = memberList[selectedRowIndex].MemberId,
                            IdNumber = memberList[selectedRowIndex].IdNumber,
                            Name = memberList[selectedRowIndex].Name,
                            Birthday = memberList[selectedRowIndex].Birthday,
                            Sex = memberList[selectedRowIndex].Sex,
                            Height = memberList[selectedRowIndex].Height,
                            GroupName = memberList[selectedRowIndex].GroupName,
                            Email = memberList[selectedRowIndex].Email,
                            Phone = memberList[selectedRowIndex].Phone,
                            StandardWeight = memberList[selectedRowIndex].StandardWeight,
                            Weight = memberList[selectedRowIndex].Weight,
                            GoalWeight = memberList[selectedRowIndex].GoalWeight,
                            GoalDate = memberList[selectedRowIndex].GoalDate,
                            Priority = converter.ConvertBack(toggleButton.IsChecked, typeof(string), null, null) as string,
                            JoinDate = memberList[selectedRowIndex].JoinDate,
                            UpdateDate = memberList[selectedRowIndex].UpdateDate,
                            RecentActivity = ra
                        };

                        // 회원 정보 변경 사항 발생시 Flag 설정
                        (Window.GetWindow(this) as Home.BraledorWindow).IsReloadMemberList = true;
                        ((App)Application.Current).BraledorRestClient.Member.Update(member.MemberId, new Dictionary<string, object> { { "priority", member.Priority } },
                            (response, handle) =>
                            {
                            });
                        // 회원 수정 중 아이콘 깜빡임 현상 해결/ 필터 상태 화면 복원
                        var clickCheckBox = FindVisualChild<CheckBox>(row);
                        if (clickCheckBox != null)
                        {
                            clickCheckBox.Opacity = 1;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Server-side grade change by member ID. On 200 it closes the dialog host and reloads both
        /// the main page and this list on the UI thread. Until then it shows a spinner, and the
        /// awaited Show returns once that close happens. ReadMember also closes a
        /// CircularProgressBar dialog if one is showing.
        /// </summary>
        private async void ChangeMemberGrade(String memberId, string memberGrade)
        {
            var window = Window.GetWindow(this) as Home.BraledorWindow;
            window.IsReloadMemberList = true;

            ((App)Application.Current).BraledorRestClient.Member
                .Update(memberId, new Dictionary<string, object> { { "priority", memberGrade } },
                (response, handle) =>
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                            if (window != null)
                            {
                                window.RootDialogHost.IsOpen = false;
                            }
                            window.MainPageContent.ReadMember();
                            ReadMember();

                        });
                    }
                    else if (response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        this.Dispatcher.Invoke(() =>
                        {
                        });
                    }
                });

            // 로딩창 보여줌
            await DialogHost.Show(new CircularProgressBar(), "RootDialog");
        }

        /// <summary>
        /// Collapses the details of realized rows in order. It stops at the first index without a
        /// container, so rows after that point keep their state.
        /// </summary>
        private void CollapseAllRowDetails()
        {
            DataGrid grid = MemberListGrid;

            for (var i = 0; i < grid.Items.Count; i++)
            {
                var row = grid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row == null)
                {
                    return;
                }
                row.DetailsVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Selects the clicked row alone and, if the member has a recent activity record, makes it
        /// the main window's selected member. It then opens the analysis page on tab selectTabIndex
        /// and gives the window this view model for navigation. It returns false only when there is
        /// no recent activity; otherwise it returns true.
        /// </summary>
        private bool IsMoveAnalysisPage(DependencyObject source, int selectTabIndex)
        {
            DataGridRow thisRow = source.TryFindParent<DataGridRow>();
            var memberAnalysisDate = (MemberAnalysisDate)thisRow.Item;

            SetMemberSelected(thisRow);

            // 분석 목록이 없는 경우 분석화면으로 이동하지 않음.
            if (memberAnalysisDate?.MemberRecentActivityRecord == null)
            {
                return false;
            }

            if (Window.GetWindow(this) is Home.BraledorWindow BraledorWindow)
            {
                BraledorWindow.SelectedMember = memberAnalysisDate;
                BraledorWindow.ShowAnalyzePage();
                BraledorWindow.MemberNavigationPanel.Visibility = Visibility.Visible;
                BraledorWindow.MemberDetail.MemberTabControl.SelectedIndex = selectTabIndex;

                BraledorWindow.MemberListViewModelMonitor = _searchControlViewModel;
            }
            return true;
        }

        /// <summary>
        /// Fetches each checked member again from the server, one blocking Find call after another,
        /// so the analysis receives the server's current Member objects instead of the grid's
        /// copies.
        /// </summary>
        private void ContinueMeasureButton_Click(object sender, RoutedEventArgs e)
        {
            BraledorApi tempApi = ((App)Application.Current).BraledorRestClient;

            List<MemberAnalysisDate> checkedItemList = GetCheckedItemList();

            var memberList = new List<Member>();

            foreach (MemberAnalysisDate memberAnalysisDate in checkedItemList)
            {
                var response = tempApi.Member.Find(memberAnalysisDate.MemberId);
                memberList.Add(response.Data);
            }

            (Application.Current as App)?.BraledorWindowController?.RunAnalysis(memberList);
        }

        /// <summary>
        /// Opens the memo popup for the row under the mouse. Clicks less than 1500 ms after the
        /// last accepted one are dropped. For example, a click 1.2 s later is ignored and one 1.6 s
        /// later is accepted. A click outside any row only hides the previously hovered row's
        /// unchecked checkbox.
        /// </summary>
        private async void Menu_Memo_PreviewMouseDown(MouseEventArgs e)
        {
            if (e == null)
            {
                return;
            }
            DateTime currentTime = DateTime.Now;
            TimeSpan timeSpan = currentTime - dtMemoTime;
            if (timeSpan.TotalMilliseconds < 1500)
            {
                return;
            }
            dtMemoTime = currentTime;
            DataGridRow thisRow = ((DependencyObject)e.OriginalSource).TryFindParent<DataGridRow>();

            var accent = ((App)Application.Current).BraledorRestClient;

            if (thisRow == null)
            {
                if (_previousRow == null)
                {
                    return;
                }
                CheckBox clearCheckBox = FindVisualChild<CheckBox>(_previousRow);
                if (clearCheckBox != null && clearCheckBox.IsChecked != null)
                {
                    if (!clearCheckBox.IsChecked.Value) clearCheckBox.Opacity = 0;
                }
                _previousRow = null;
                return;
            }
            var selectedMember = (MemberAnalysisDate)thisRow.Item;

            if (selectedMember?.MemberRecentActivityRecord == null)
            {
                var alert = new Alert(Properties.Resources.Memo, Properties.Resources.NoAnalysisNoMemo);
                alert.ButtonOkEnable(true);
                await DialogHost.Show(alert, "RootDialog");
            }
            else
            {
                // The member is fetched from the server here, rather than taken from the row, so
                // the memo dialog receives a full Member with its RecentActivity.
                var tempMember = accent.Member.Find(selectedMember.MemberId);
                ShowMemoDialog(tempMember.Data);
            }
        }
        /// <summary>
        /// Opens the memo window only when the main window can be found and the member has recent
        /// activity. The main window is disabled while the memo is open, and the memo gets
        /// ParentWindow so it can be enabled again.
        /// </summary>
        internal void ShowMemoDialog(Member member)
        {
            var main = Window.GetWindow(this) as Home.BraledorWindow;
            if (main == null) return;
            if (member?.RecentActivity != null)
            {
                var memo = new Popup.Memo.Memo(member)
                {
                    ParentWindow = main
                };
                memo.Show();
                main.IsEnabled = false;
            }
        }
        /// <summary>
        /// Shows the checkbox of the row under the pointer and hides the previous row's checkbox if
        /// it is unchecked. The work only happens when the pointer enters a different row, and
        /// _previousRow is updated then. The header checkbox's visibility is matched to its checked
        /// state at the same moment.
        /// </summary>
        private void MemberListGrid_MouseMove(object sender, MouseEventArgs e)
        {
            DataGridRow newRow = ((DependencyObject)e.OriginalSource).TryFindParent<DataGridRow>();

            // 템플릿 Grid 외부 클릭한 경우 이전 Row 체크 아이콘 Hide
            if (newRow == null)
            {
                if (_previousRow == null)
                {
                    return;
                }

                CheckBox clearCheckBox = FindVisualChild<CheckBox>(_previousRow);
                if (clearCheckBox != null)
                {
                    if (clearCheckBox.IsChecked != null)
                        if (!clearCheckBox.IsChecked.Value)
                            clearCheckBox.Opacity = 0;
                }
                _previousRow = null;
                return;
            }

            // 화면에 표시되고 있는 Row 체크박스 Opacity True
            if (newRow.IsMouseOver && _previousRow != newRow)
            {
                CheckBox childItem = FindVisualChild<CheckBox>(newRow);
                if (childItem is CheckBox)
                {
                    childItem.Opacity = 1;
                }

                // 마우스 이동으로 영역 벗어난 경우 선택 아이콘 Hide
                if (_previousRow != null)
                {
                    childItem = FindVisualChild<CheckBox>(_previousRow);
                    if (childItem is CheckBox)
                    {
                        var myControl = (CheckBox)childItem;
                        if (myControl.IsChecked != null)
                            if (!myControl.IsChecked.Value)
                            {
                                myControl.Opacity = 0;
                            }
                    }
                }

                _previousRow = newRow;
                if (SelectAllCheckbox?.IsChecked != null)
                {
                    SelectAllCheckbox.Opacity = SelectAllCheckbox.IsChecked.Value ? 1 : 0;
                }
            }

            Keyboard.ClearFocus();
        }
        /// <summary>
        /// Hides the unchecked checkbox of the last hovered row when the pointer leaves the grid.
        /// It then forgets that row and matches the header checkbox's visibility to its checked
        /// state.
        /// </summary>
        private void MemberListGrid_MouseLeave(object sender, MouseEventArgs e)
        {
            if (_isRightButtonPressed)
            {
                _previousRow.IsSelected = false;
                _isRightButtonPressed = false;
                return;
            }
            if (_previousRow == null)
            {
                return;
            }

            CheckBox clearCheckBox = FindVisualChild<CheckBox>(_previousRow);
            if (clearCheckBox is CheckBox)
            {
                if (clearCheckBox.IsChecked != null)
                    if (!clearCheckBox.IsChecked.Value)
                    {
                        clearCheckBox.Opacity = 0;
                    }
            }
            _previousRow = null;

            //select all checkbox
            if (SelectAllCheckbox?.IsChecked != null)
            {
                SelectAllCheckbox.Opacity = SelectAllCheckbox.IsChecked.Value ? 1 : 0;
            }
        }
        /// <summary>
        /// Underlines a bound text unless it ends with the "Join" resource text. The check runs on
        /// each binding update, so it follows changes to the value.
        /// </summary>
        private void FrameworkElement_OnTargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (!(e.TargetObject is TextBlock textBlock)) return;
            textBlock.TextDecorations = textBlock.Text.EndsWith(Properties.Resources.Join)
                ? null
                : TextDecorations.Underline;
        }
        /// <summary>
        /// Fills a row's details area with weight, muscle mass and body fat charts for its latest
        /// activities. The same series go into an inline chart and into a popup chart linked to it.
        /// The activity list is fetched asynchronously. The three entity lookups run inside one
        /// dispatcher block and block until each response arrives. The inline chart is added to the
        /// "ChartView" grid of the details template only after all three have run.
        /// </summary>
        private void MemberListGrid_LoadingRowDetails(object sender, DataGridRowDetailsEventArgs e)
        {
            var member = e.Row.Item as MemberAnalysisDate;
            BraledorApi _client = ((App)Application.Current).BraledorRestClient;

            var goalChart = new GoalChartView();
            var goalChartPopup = new GoalChartView(true)
            {
                UseDialog = false
            };
            goalChart.PopupGoalChartview = goalChartPopup;

            _client.Analysis.Activities(member.MemberId, null, (response, handle) =>
            {
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Activities activities = response.Data;
                    // The first 14 activities, in the server's order, are sorted from oldest to
                    // newest by AnalysisDate ("yyyyMMddHHmm"). The chart labels come from each
                    // StdDate ("yyyyMMddHHmmss"), shortened to "yy.MM.dd" and then re-parsed and
                    // reformatted for the language in Settings.
                    IOrderedEnumerable<Braledor.Api.Model.Activity> last14Activities = (from x in response.Data.ActivityList.Take(14)
                                                                                       orderby DateTime.ParseExact(x.AnalysisDate, "yyyyMMddHHmm", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal)
                                                                                       select x);
                    string[] days = (from a in last14Activities select DateTime.ParseExact(a.StdDate, "yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                        .ToString("yy.MM.dd")).ToArray();


                    for (var i = 0; i < days.Length; i++)
                    {
                        var day = DateTime.ParseExact(days[i], "yy.MM.dd", CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);
                        days[i] = Util.Common.GetDateFormatFromLang(day, string.Empty, Settings.Default.LanguageTag);
                    }
                    this.Dispatcher.Invoke(() =>
                    {
                        goalChart.ViewModel.Labels = days;
                        goalChart.PopupGoalChartview.ViewModel.Labels = days;
                    });

                    this.Dispatcher.Invoke(() =>
                    {
                        // The unit flag of the last activity in the server's list is used to
                        // convert every value below into the unit chosen in Settings.
                        int isKgLb = activities.ActivityList.Last().IsKgLb;

                        #region WEIGHT
                        // Each entity lookup covers the range from the earliest of the sorted
                        // activities to the first activity in the server's list. At most 14
                        // returned values are kept.
                        _client.Entity.Find("Weight", member.MemberId, last14Activities.First().StdDate, activities.ActivityList.First().StdDate, null, out IRestResponse<List<Entity>> weightResponse);

                        if (weightResponse.StatusCode == HttpStatusCode.OK)
                        {
                            List<Api.Model.Weight> weights = new JsonDeserializer().Deserialize<List<Api.Model.Weight>>(weightResponse);
                            var tempweights = new List<Api.Model.Weight>();

                            for (var i = 0; i < weights.Count && i < 14; i++)
                            {
                                tempweights.Add(weights[i]);
                            }

                            // If the member has no positive goal weight, the chart's goal line
                            // uses the standard weight instead, and the title becomes
                            // StandardWeight. With LanguageTag "ja-JP" the standard is the
                            // recommended weight; otherwise it is the boundary standard. Both are
                            // taken from the last kept weight.
                            var goalWeight = Util.Common.ConvertKgLb(member.GoalWeight, Convert.ToInt32(member.IsKgLb), Settings.Default.Unit);
                            var isWeightGoalBlank = goalWeight <= 0;
                            var stdWeight = Util.Common.ConvertKgLb(tempweights.Last().BoundaryStandard, isKgLb, Settings.Default.Unit);
                            if (Settings.Default.LanguageTag == "ja-JP")
                            {
                                stdWeight = Util.Common.ConvertKgLb(tempweights.Last().WeightRecommend, isKgLb, Settings.Default.Unit);

                            }
                            var goalValue = isWeightGoalBlank ? stdWeight : goalWeight;



                            decimal[] series = (from x in tempweights.Select((v, i) => new { i, v }) select Util.Common.ConvertKgLb(x.v.Value, isKgLb, Settings.Default.Unit))
                                .ToArray();

                            goalChart.ViewModel.AddSeries(series, isWeightGoalBlank, goalWeight, stdWeight,
                                Properties.Resources.Weight,
                                goalChart.WeightLineChart);

                            goalChart.ViewModel.GoalTitle = isWeightGoalBlank ? Properties.Resources.StandardWeight : Properties.Resources.GoalWeight;
                            goalChart.ViewModel.GoalValue = Convert.ToDouble(goalValue);
                            // A goal date is parsed as "yyyyMMdd" when it is present, and today is
                            // used when it is null or empty.
                            goalChart.ViewModel.GoalDate = member.GoalDate != null && member.GoalDate != string.Empty
                                ? DateTime.ParseExact(member.GoalDate, "yyyyMMdd", CultureInfo.InvariantCulture)
                                : DateTime.Today;

                            goalChartPopup.ViewModel.AddSeries(series, isWeightGoalBlank, goalWeight, stdWeight,
                                Properties.Resources.Weight,
                                goalChartPopup.WeightLineChart);

                            goalChartPopup.ViewModel.GoalTitle = isWeightGoalBlank ? Properties.Resources.StandardWeight : Properties.Resources.GoalWeight;
                            goalChartPopup.ViewModel.GoalValue = Convert.ToDouble(goalValue);
                            goalChartPopup.ViewModel.GoalDate = member.GoalDate != null && member.GoalDate != string.Empty
                                ? DateTime.ParseExact(member.GoalDate, "yyyyMMdd", CultureInfo.InvariantCulture)
                                : DateTime.Today;
                        }
                        else
                        {
                            var window = Window.GetWindow(this) as Home.BraledorWindow;
                            if (window != null) window.ConnectErrorPage.Visibility = Visibility.Visible;
                        }
                        #endregion

                        #region MUSCLE MASS
                        _client.Entity.Find("MuscleMass", member.MemberId, last14Activities.First().StdDate, activities.ActivityList.First().StdDate, null, out weightResponse);

                        if (weightResponse.StatusCode == HttpStatusCode.OK)
                        {
                            List<Api.Model.MuscleMass> allMuscleMasses = new JsonDeserializer().Deserialize<List<Api.Model.MuscleMass>>(weightResponse);
                            var muscleMasses = new List<Api.Model.MuscleMass>();

                            for (var i = 0; i < allMuscleMasses.Count && i < 14; i++)
                                muscleMasses.Add(allMuscleMasses[i]);

                            var stdWeight = Util.Common.ConvertKgLb(muscleMasses.Last().BoundaryStandard, isKgLb, Settings.Default.Unit);

                            decimal[] series = (muscleMasses.Select(x => Util.Common.ConvertKgLb(x.Value, isKgLb, Settings.Default.Unit))).ToArray();

                            // Muscle mass and body fat have no goal, so the goal-blank flag is
                            // passed as true and the boundary standard of the last value is passed
                            // as the reference line.
                            goalChart.ViewModel.AddSeries(series, true, stdWeight, decimal.Zero, Properties.Resources.MuscleMass,
                                goalChart.MuscleMassLineChart);

                            goalChartPopup.ViewModel.AddSeries(series, true, stdWeight, decimal.Zero, Properties.Resources.MuscleMass,
                                goalChartPopup.MuscleMassLineChart);
                        }
                        else
                        {
                            var window = Window.GetWindow(this) as Home.BraledorWindow;
                            if (window != null) window.ConnectErrorPage.Visibility = Visibility.Visible;
                        }
                        #endregion

                        #region BODYFAT MSSS

                        _client.Entity.Find("BodyFatMass", member.MemberId, last14Activities.First().StdDate, activities.ActivityList.First().StdDate, null, out weightResponse);

                        if (weightResponse.StatusCode == HttpStatusCode.OK)
                        {
                            List<Api.Model.BodyFatMass> allBodyFatMasses = new JsonDeserializer().Deserialize<List<Braledor.Api.Model.BodyFatMass>>(weightResponse);
                            var bodyFatMasses = new List<Braledor.Api.Model.BodyFatMass>();

                            for (var i = 0; i < allBodyFatMasses.Count && i < 14; i++)
                                bodyFatMasses.Add(allBodyFatMasses[i]);

                            var stdWeight = Util.Common.ConvertKgLb(bodyFatMasses.Last().BoundaryStandard, isKgLb, Settings.Default.Unit);

                            decimal[] series = (bodyFatMasses.Select(x => Util.Common.ConvertKgLb(x.Value, isKgLb, Settings.Default.Unit))).ToArray();


                            goalChart.ViewModel.AddSeries(series, true, stdWeight, decimal.Zero, Properties.Resources.BodyFatMass,
                                goalChart.BodyFatMassLineChart);

                            goalChartPopup.ViewModel.AddSeries(series, true, stdWeight, decimal.Zero, Properties.Resources.BodyFatMass,
                                goalChartPopup.BodyFatMassLineChart);
                        }
                        else
                        {
                            var window = Window.GetWindow(this) as Home.BraledorWindow;
                            if (window != null) window.ConnectErrorPage.Visibility = Visibility.Visible;
                        }
                        #endregion

                        var grid = e.DetailsElement.FindName("ChartView") as Grid;
                        grid?.Children.Add(goalChart);
                    });
                }
                else
                {
                    this.Dispatcher.Invoke(() =>
                    {
                        var window = Window.GetWindow(this) as Home.BraledorWindow;
                        if (window != null) window.ConnectErrorPage.Visibility = Visibility.Visible;
                    });
                }
            });
        }
        /// <summary>
        /// Applies the header checkbox to every row. The analyze button is refreshed and the click
        /// marked handled only when every row could be updated, and focus is cleared in either
        /// case.
        /// </summary>
        private void CheckAll_OnClick(object sender, RoutedEventArgs e)
        {
            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;

            if (!(sender is CheckBox checkBox) || checkBox.IsChecked == null) return;
            if (SetAllRowIsSelected(checkBox.IsChecked.Value))
            {
                parentWindow?.SetPlayAnalyzeButtonIsEnable();
                e.Handled = true;
            }

            Keyboard.ClearFocus();
        }
        /// <summary>
        /// Sets the selection and checkbox of each row in order. It returns false at the first row
        /// without a container, leaving the rows after it unchanged. Otherwise it returns true.
        /// </summary>
        private bool SetAllRowIsSelected(bool isSelected)
        {
            DataGrid grid = MemberListGrid;
            for (var i = 0; i < grid.Items.Count; i++)
            {
                var row = grid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row == null)
                {
                    return false;
                }
                row.IsSelected = isSelected;

                DependencyObject childItem = FindVisualChild<CheckBox>(row);
                if (!(childItem is CheckBox)) continue;
                {
                    var myControl = (CheckBox)childItem;
                    myControl.IsChecked = row.IsSelected;
                    myControl.Opacity = myControl.IsChecked.Value ? 1 : 0;
                }
            }

            return true;
        }
        /// <summary>
        /// When the pointer reaches the header, the hovered row's checkbox is hidden unless it is
        /// checked, and the header checkbox is always shown. FindVisualChild returns null when
        /// _previousRow is null, so no check is needed.
        /// </summary>
        private void DataGridHeader_PreviewMouseMove(object sender, MouseEventArgs e)
        {
            //remove selected checkbox if status is false
            var checkBox = FindVisualChild<CheckBox>(_previousRow);
            if (checkBox != null)
            {
                if (checkBox.IsChecked == false) checkBox.Opacity = 0;
            }
            _previousRow = null;

            SelectAllCheckbox.Opacity = 1;
        }
        /// <summary>
        /// Reacts only when the list is scrolled to the very bottom: with ScrollableHeight 480, an
        /// offset of 480 triggers it and 479 does not. It then runs NextMemberList and restores the
        /// offset so that the view does not jump. With nothing to scroll, the event is swallowed
        /// while the data is not marked as fully read.
        /// </summary>
        private void ScrollViewer_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (IsReading) return;
            var scrollViewer = FindVisualChild<ScrollViewer>(sender as DataGrid);
            if (scrollViewer == null) return;
            if (scrollViewer.ScrollableHeight == 0 && _isAllDataReaded == false)
            {
                e.Handled = true;
                return;
            }
            if (scrollViewer.ScrollableHeight == 0
                || scrollViewer.ScrollableHeight != e.VerticalOffset) return;
            var tempOffset = e.VerticalOffset;
            NextMemberList();
            scrollViewer.ScrollToVerticalOffset(tempOffset);
            e.Handled = true;
        }
        /// <summary>
        /// Stops at once when the server's member count equals the loaded row count. Otherwise it
        /// checks, at most once per day, whether the search matches more members than
        /// MemberListSelectCount and warns that scrolling will not load beyond that limit. "Once
        /// per day" means the saved popup date plus one day is on or before today. The alert
        /// carries the one-day hide option. It shows no new rows itself.
        /// </summary>
        private async void NextMemberList()
        {
            if (IsServerMemberReadedAll() == true)
            {
                return;
            }
            DateTime dtClosePopup = DateTime.Now;
            DateTime openPopupDateTime = Settings.Default.RecentSearchPopupDateTime;
            int min = Settings.Default.MemberListSelectCount;
            if (openPopupDateTime.Date.AddDays(1) <= dtClosePopup.Date)
            {
                BraledorApi _client = ((App)Application.Current).BraledorRestClient;
                var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
                var count = _client.Center.SearchCount(string.Empty, string.Empty,
                    new Dictionary<string, object> { { "q", parentWindow?.SearchComboBox.Text } });
                if (count > min)
                {
                    try
                    {
                        var alert = new Alert
                        {
                            Title = { Text = Properties.Resources.Warning },
                            Message = { Text = string.Format(Properties.Resources.MessageListSearchMaxScroll, Settings.Default.MemberListSelectCount) }
                        };
                        alert.OneDayViewCheckView(true, 2);
                        await DialogHost.Show(alert, "RootDialog");

                    }
                    catch { }
                }
            }
        }
        /// <summary>
        /// Compares the server's member count for the center (the Korean comment reads: all server
        /// members plus personal members) with the number of rows currently loaded.
        /// </summary>
        private bool IsServerMemberReadedAll()
        {
            var main = Application.Current.MainWindow as Home.BraledorWindow;
            //서버 전체 회원 + 개인 회원 수
            return ((App)Application.Current).BraledorRestClient.Center.Count(main?.Account.CenterId, "members")
                    == _searchControlViewModel.ObservableMemberData.Count;
        }
        /// <summary>
        /// True when the loaded row count equals the given earlier count, meaning a read added
        /// nothing.
        /// </summary>
        private bool IsPageFilled(int prevMemberCount)
        {
            if (prevMemberCount == _searchControlViewModel.ObservableMemberData.Count)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Sorting is done by the server. The column's sort key is stored, the list is cleared and
        /// reloaded with the new "sort" parameter, and the event is marked handled so that the
        /// DataGrid does not also sort the loaded page itself.
        /// </summary>
        private void MemberListGrid_OnSorting(object sender, DataGridSortingEventArgs e)
        {
            var sortMemberPath = e.Column.SortMemberPath;
            if (!string.IsNullOrEmpty(sortMemberPath))
            {
                /* 정렬 항목이 "나이(age)"인 경우에는 정렬순서 바꿈 */
                SetSortDirection(sortMemberPath, e);
                InitMember();
                ReadMember();
                e.Handled = true;
            }
        }
        private void InitMember()
        {
            _searchControlViewModel.CurrentCount = 0;
            _searchControlViewModel.ObservableMemberData.Clear();
        }
        /// <summary>
        /// A new column starts descending, except "age", which starts "inc". Clicking the same
        /// column again flips the direction. The arrow for "age" is shown reversed because the
        /// server sorts by birthday: "inc" means oldest birthday first, which is highest age first,
        /// so the arrow shows Descending. "sex" shows no arrow. The result is saved to Settings so
        /// that it survives a restart.
        /// </summary>
        private void SetSortDirection(String sortMemberPath, DataGridSortingEventArgs e)
        {
            if (_sortMemberPath != sortMemberPath)
            {
                SetNewSortDirection(sortMemberPath);
            }
            else
            {
                SwapSortDirection();
            }
            if (sortMemberPath.Equals("age"))
            {
                e.Column.SortDirection = _sortDirection == SortDesc ? ListSortDirection.Ascending
                                        : ListSortDirection.Descending;
            }
            else if (sortMemberPath.Equals("sex"))
            {
                e.Column.SortDirection = null;
            }
            else
            {
                e.Column.SortDirection = _sortDirection == SortInc ? ListSortDirection.Ascending
                                        : ListSortDirection.Descending;
            }
            Settings.Default.MemberListSort = _sortMemberPath;
            Settings.Default.MemberListSortDirection = _sortDirection;
            Settings.Default.Save();
        }
        private void SetNewSortDirection(string sortMemberPath)
        {
            _sortMemberPath = sortMemberPath;
            _sortDirection = sortMemberPath.Equals("age") ? SortInc : SortDesc;
        }
        private void SwapSortDirection()
        {
            _sortDirection = _sortDirection == SortDesc ? SortInc : SortDesc;
        }
        /// <summary>
        /// Maps the "age" column to the server field "birthday"; every other sort key is sent
        /// unchanged.
        /// </summary>
        private String GetSortPathParameter()
        {
            if (_sortMemberPath.Equals("age"))
            {
                return "birthday";
            }
            return _sortMemberPath;
        }
        /// <summary>
        /// Loads the members matching the search box in one request: page 0, with size set to
        /// Settings.MemberListSelectCount and the current sort. On 200 the whole collection is
        /// replaced with the mapped rows. With isNextMember the main window then moves to the next
        /// member. An empty search box stops the read before any request is sent.
        /// </summary>
        public void ReadMember(bool isNextMember = false)
        {
            if (_isReadingMember) { return; }
            _isReadingMember = true;

            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
            BraledorApi _client = ((App)Application.Current).BraledorRestClient;

            JsonSerializerSettings settings =
                new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

            var pageNum = _searchControlViewModel.CurrentCount / _searchControlViewModel.PageMemberCount;

            if (parentWindow != null && parentWindow.SearchComboBox.Text.IsEmpty())
            {
                _isReadingMember = false;
                return;
            }

            var min = Settings.Default.MemberListSelectCount;
            // CurrentCount is set to the request size. For example, with MemberListSelectCount
            // 100, size=100 is requested, and GetMemberListCount later shows at most 100 as the
            // loaded count.
            _searchControlViewModel.CurrentCount = min;

            GetCheckedItemList().Select(member => member.IdNumber).ToList();

            SelectAllCheckbox.IsChecked = false;
            _searchText = parentWindow?.SearchComboBox.Text;
            _client.Center.Find(parentWindow?.Account.CenterId + "/members/search",
                new Dictionary<string, object> {
                    { "q", parentWindow?.SearchComboBox.Text }
                    , { "size", _searchControlViewModel.CurrentCount}
                    , { "sort", GetSortPathParameter() + "," + _sortDirection }
                    , { "page", 0 }
                }, (response, handle) =>
                {
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.OK:
                            // 회원 목록
                            var parsedContent = JObject.Parse(response.Content);
                            var count = (string)parsedContent["totalCount"];
                            // If the collection already holds at least totalCount rows, only the
                            // spinner is closed and the rows are left as they are. For example, a
                            // collection holding 0 rows and a totalCount of 0 also ends here
                            // without change.
                            if (_searchControlViewModel.ObservableMemberData.Count >= int.Parse(count))
                            {
                                this.Dispatcher.Invoke(() =>
                                {
                                    try
                                    {
                                        if (parentWindow != null && parentWindow.RootDialogHost.DialogContent.GetType().Name.Equals("CircularProgressBar"))
                                        {
                                            parentWindow.RootDialogHost.IsOpen = false;
                                        }
                                    }
                                    catch { }
                                });
                                _isReadingMember = false;
                                break;
                            }

                            JArray members = parsedContent["members"] as JArray;
                            List<Member> memberList =
                                JsonConvert.DeserializeObject<List<Member>>(members?.ToString(), settings);

                            var tempASRecords = new List<MemberAnalysisDate>();

                            foreach (Member currentMemberInfo in memberList)
                            {
                                MemberRecentActivity recent = null;
                                if (currentMemberInfo.RecentActivity != null)
                                {
                                    // A missing memo is shown as the AddMemo placeholder, which
                                    // MemoTextBlock_TargetUpdated recognises. Line breaks are
                                    // turned into spaces so that the memo fits on one grid line.
                                    String tempShortMemo = currentMemberInfo.RecentActivity.ShortMemo;
                                    if (string.IsNullOrEmpty(tempShortMemo))
                                    {
                                        tempShortMemo = Properties.Resources.AddMemo;
                                    }
                                    else
                                    {
                                        tempShortMemo = tempShortMemo.Replace("\r\n", " ");
                                    }
                                    recent = new MemberRecentActivity
                                    {
                                        MemberId = currentMemberInfo.RecentActivity.MemberId,
                                        StdDate = currentMemberInfo.RecentActivity.StdDate,
                                        ShortMemo = tempShortMemo,
                                        SkeletalMuscleMass = currentMemberInfo.RecentActivity.SkeletalMuscleMass,
                                        MuscleMass = currentMemberInfo.RecentActivity.MuscleMass,
                                        LeanBodyMass = currentMemberInfo.RecentActivity.LeanBodyMass,
                                        TotalBodyWater = currentMemberInfo.RecentActivity.TotalBodyWater,
                                        WeightRecommend = currentMemberInfo.RecentActivity.WeightRecommend,
                                        AnalysisCount = currentMemberInfo.RecentActivity.AnalysisCount,
                                        IsKgLb = currentMemberInfo.RecentActivity.IsKgLb
                                    };
                                }

                                var tempMember = new MemberAnalysisDate
                                {
                                    MemberId = currentMemberInfo.MemberId,
                                    IdNumber = currentMemberInfo.IdNumber,
                                    Name = currentMemberInfo.Name,
                                    Birthday = currentMemberInfo.Birthday,
                                    Sex = currentMemberInfo.Sex,
                                    Height = currentMemberInfo.Height,
                                    GroupName = currentMemberInfo.GroupName,
                                    Email = currentMemberInfo.Email,
                                    Phone = currentMemberInfo.Phone,
                                    StandardWeight = currentMemberInfo.StandardWeight,
                                    Weight = currentMemberInfo.Weight,
                                    GoalWeight = currentMemberInfo.GoalWeight,
                                    GoalDate = currentMemberInfo.GoalDate,
                                    Priority = currentMemberInfo.Priority,
                                    JoinDate = currentMemberInfo.JoinDate,
                                    UpdateDate = currentMemberInfo.UpdateDate,
                                    PlayerGroup = currentMemberInfo.PlayerGroup,
                                    PlayerNumber = currentMemberInfo.PlayerNumber,
                                    PlayerPosition = currentMemberInfo.PlayerPosition,
                                    MemberRecentActivityRecord = recent,
                                    IsLast = false,
                                    IsKgLb = currentMemberInfo.IsKgLb,
                                    MemberAnalysisCount = currentMemberInfo.RecentActivity != null
                                        ? Convert.ToInt32(currentMemberInfo.RecentActivity.AnalysisCount)
                                        : 0
                                };
                                tempASRecords.Add(tempMember);
                            }

                            Dispatcher.Invoke(() =>
                            {
                                MemberListGrid.Visibility = Visibility.Visible;
                                // The hit count and export button follow totalCount: export is
                                // enabled only when the server reports at least one match.
                                int.TryParse(count, out _searchMemberCount);

                                SearchCountLabel.Content = GetMemberListCount();

                                if (int.Parse(count) > 0)
                                {
                                    DataExport.IsEnabled = true;
                                }
                                else
                                {
                                    DataExport.IsEnabled = false;
                                }

                                // This compares the new page's size with the rows loaded before
                                // the replacement on the next lines, so it must run before Clear.
                                _isAllDataReaded = memberList.Count == _searchControlViewModel.ObservableMemberData.Count;

                                _searchControlViewModel.ObservableMemberData.Clear();
                                _searchControlViewModel.ObservableMemberData.AddRange(tempASRecords);

                                try
                                {
                                    if (parentWindow != null && parentWindow.RootDialogHost.DialogContent.GetType().Name.Equals("CircularProgressBar"))
                                    {
                                        parentWindow.RootDialogHost.IsOpen = false;
                                    }
                                }
                                catch { }

                                if (isNextMember && parentWindow != null)
                                {
                                    parentWindow.MemberListViewModelMonitor = _searchControlViewModel;
                                    parentWindow.NextMember();
                                }
                            });

                            // The last row is flagged with IsLast.
                            if (!_searchControlViewModel.ObservableMemberData.IsEmpty())
                            {
                                _searchControlViewModel.ObservableMemberData.Last().IsLast = true;
                            }
                            break;
                        // 204 means no matching members. The spinner is closed and export
                        // disabled, and CurrentCount grows by one page size.
                        case HttpStatusCode.NoContent:
                            this._searchControlViewModel.CurrentCount += _searchControlViewModel.PageMemberCount;
                            Dispatcher.Invoke(() =>
                            {
                                try
                                {
                                    if (parentWindow != null && parentWindow.RootDialogHost.DialogContent.GetType().Name.Equals("CircularProgressBar"))
                                    {
                                        parentWindow.RootDialogHost.IsOpen = false;
                                    }
                                }
                                catch { }

                                DataExport.IsEnabled = false;
                                MemberListGrid.Visibility = Visibility.Visible;
                            });
                            break;
                        default:
                            break;
                    }
                });
            // These run right after the request is issued, on the UI thread, so the label is
            // refreshed from GetMemberListCount and every row is deselected before the guard is
            // released.
            SearchCountLabel.Content = GetMemberListCount();
            SetAllMemberUnselected();
            _isReadingMember = false;
        }
        /// <summary>
        /// Reselects rows whose IdNumber is in the list, so a selection can be restored after a
        /// reload. The layout is updated first so that row containers exist. It stops at the first
        /// matching row without a container. A checkbox is shown only if it is checked, and the
        /// header checkbox is checked when the checked count reaches the row count.
        /// </summary>
        private void SetPreviousSelectedMemberSelect(ICollection<string> idNumberList)
        {
            var checkedCount = 0;

            if (idNumberList.IsEmpty()) return;

            DataGrid grid = MemberListGrid;

            grid.UpdateLayout();
            for (var i = 0; i < grid.Items.Count; i++)
            {
                var memberInfo = grid.Items.GetItemAt(i) as MemberAnalysisDate;
                if (!idNumberList.Contains(memberInfo?.IdNumber)) continue;
                var row = grid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row == null)
                {
                    return;
                }
                row.IsSelected = true;

                DependencyObject childItem = FindVisualChild<CheckBox>(row);
                if (!(childItem is CheckBox)) continue;
                var myControl = (CheckBox)childItem;
                if (myControl.IsChecked != null && myControl.IsChecked.Value)
                {
                    myControl.Opacity = 1;
                    checkedCount++;
                }
                else
                {
                    myControl.Opacity = 0;
                }
            }
            if (checkedCount >= grid.Items.Count)
            {
                SelectAllCheckbox.IsChecked = true;
            }
        }

        /// <summary>
        /// Shows the memo edit button next to the AddMemo placeholder and shows it dimmed to 0.3
        /// for an empty memo. It hides the button when real memo text is present. The button is the
        /// first Button under the TextBlock's parent Grid.
        /// </summary>
        private void MemoTextBlock_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            if (!(e.TargetObject is TextBlock textBlock)) return;
            if (textBlock.Text.Equals(Properties.Resources.AddMemo))
            {
                FindVisualChild<Button>(VisualTreeHelper.GetParent(textBlock) as Grid).Visibility = Visibility.Visible;
            }
            else if (textBlock.Text.Equals(""))
            {
                var MemoEditButton = FindVisualChild<Button>(VisualTreeHelper.GetParent(textBlock) as Grid);
                MemoEditButton.Visibility = Visibility.Visible;
                MemoEditButton.Opacity = 0.3;
            }
            else
            {
                FindVisualChild<Button>(VisualTreeHelper.GetParent(textBlock) as Grid).Visibility = Visibility.Hidden;
                //수정 버튼을 숨겨준다.
            }
        }
        /// <summary>
        /// Asks for a folder, checks that it can be written to, then shows the progress dialog. The
        /// export itself runs from the dialog's opened handler. The awaited Show returns only when
        /// the dialog closes. At that point a cancelled export asks the server to stop its process,
        /// and a completed one opens Explorer with the file selected. Anything else shows the
        /// file-in-use warning.
        /// </summary>
        private async void DataExport_Click(object sender, RoutedEventArgs e)
        {
            var folderBrowserDialog = new FolderBrowserDialog();

            if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _exportPath = folderBrowserDialog.SelectedPath;
                var errorMessage = string.Empty;
                if (!Util.Common.CheckWritablePermission(_exportPath, ref errorMessage))
                {
                    // If the write check fails without giving a reason, the generic
                    // WritableWarning text is shown.
                    errorMessage = errorMessage.Equals(string.Empty) ? Properties.Resources.WritableWarning : errorMessage;

                    var alert = new Alert
                    {
                        Title = { Text = Properties.Resources.Warning },
                        Message = { Text = errorMessage }
                    };
                    await DialogHost.Show(alert, "RootDialog");
                    return;
                }

                await DialogHost.Show(_downloadProgressBar, "RootDialog",
        new DialogOpenedEventHandler(DialogOpenedEventHandler),
        new DialogClosingEventHandler(DialogClosingEventHandler));

                ExcelExporter.Instance.UpdateHandler -= UpdateProgressBar;

                if (IsExcelExport)
                {
                    BraledorApi tempApi = ((App)Application.Current).BraledorRestClient;
                    tempApi.Center.StopProcess();
                }
                else if (ExcelExporter.Instance.IsCompleted)
                {
                    // Explorer's "/select," argument opens the folder with the given file
                    // highlighted. The path is quoted so that spaces in it are kept.
                    Process.Start("explorer", "/select,\"" + Path.Combine(_exportPath, _exportFilename) + "\"");
                }
                else
                {
                    var alert = new Alert
                    {
                        Title = { Text = Properties.Resources.Warning },
                        Message = { Text = Properties.Resources.ErrorMessageFileUsing },
                        BtnOKPanel = { Visibility = Visibility.Visible }
                    };
                    await DialogHost.Show(alert, "RootDialog");
                }
            }
        }
        /// <summary>
        /// Collects member ID texts for export. First it finds the MemberId column by scanning the
        /// cell headers of realized rows, starting at index 1 to skip the checkbox column, and it
        /// returns an empty list if no column matches. Rows without containers contribute their
        /// IdNumber from data when exporting all rows or when the row is selected. Realized rows
        /// contribute the text shown in that cell, either for every row or only when the row's
        /// checkbox is checked.
        /// </summary>
        private List<string> GetCheckMemberId(DataGrid grid, bool IsAllData)
        {
            List<string> memberList = new List<string>();

            var items = grid.Items;

            int memberIdIndiex = -1;

            if (items != null)
            {
                // MemberId Column Index Check
                foreach (var item in items)
                {
                    var presenter = FindVisualChild<DataGridCellsPresenter>(grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow);
                    if (presenter == null) continue;

                    for (int i = 1; i < grid.Columns.Count; i++)
                    {
                        DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(i);

                        try
                        {
                            // Cells whose header is null or whose container is missing throw here,
                            // and the empty catch skips them.
                            if (cell.Column.Header.ToString().Equals(Properties.Resources.MemberId))
                            {
                                memberIdIndiex = i;
                                break;
                            }
                        }
                        catch
                        {

                        }
                    }

                    if (memberIdIndiex > -1)
                    {
                        break;
                    }
                }

                if (memberIdIndiex < 0)
                {
                    return memberList;
                }

                foreach (var item in items)
                {
                    DataGridRow row = grid.ItemContainerGenerator.ContainerFromItem(item) as DataGridRow;
                    if (row == null)
                    {
                        // 화면 밖(가상화) 행은 컨테이너가 없어 데이터에서 회원번호를 읽는다
                        if (IsAllData || grid.SelectedItems.Contains(item))
                        {
                            memberList.Add(((MemberAnalysisDate)item).IdNumber);
                        }
                        continue;
                    }
                    else
                    {
                        var presenter = FindVisualChild<DataGridCellsPresenter>(row);

                        DataGridCell check = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(0);
                        CheckBox checkBox = check.Content as CheckBox;

                        if (IsAllData)
                        {
                            DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(memberIdIndiex);
                            // The cell content is either a TextBlock or a template containing one,
                            // so the first TextBlock descendant is used as a fallback. A cell with
                            // no text adds nothing.
                            TextBlock textBlock = cell.Content as TextBlock;

                            if (textBlock != null)
                            {
                                memberList.Add(textBlock.Text);
                            }
                            else
                            {
                                textBlock = FindVisualChild<TextBlock>(cell.Content as DependencyObject);

                                if (textBlock != null)
                                {
                                    memberList.Add(textBlock.Text);
                                }
                            }
                        }
                        else if (checkBox is CheckBox)
                        {
                            if (checkBox.IsChecked.Value)
                            {
                                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(memberIdIndiex);
                                TextBlock textBlock = cell.Content as TextBlock;

                                if (textBlock != null)
                                {
                                    memberList.Add(textBlock.Text);
                                }
                                else
                                {
                                    textBlock = FindVisualChild<TextBlock>(cell.Content as DependencyObject);

                                    if (textBlock != null)
                                    {
                                        memberList.Add(textBlock.Text);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return memberList;
        }
        /// <summary>
        /// Starts the export once the progress dialog is open. The member IDs are read from the
        /// grid on the UI thread first (the checked rows, or all rows when none are checked), and
        /// then a background thread fetches each member by ID. Each result is mapped on the UI
        /// thread into a temporary view model. Finally a semicolon-separated header row plus one
        /// row per member is written to "MemberList.xls" in the chosen folder, and the dialog is
        /// closed.
        /// </summary>
        private void DialogOpenedEventHandler(object sender, DialogOpenedEventArgs eventargs)
        {
            var checkedList = GetCheckedItemList();

            bool IsCheckedTrue = checkedList.Count > 0;
            _downloadProgressBar.TiTleTextBlock.Text = Properties.Resources.DataExport;
            _downloadProgressBar.ProgressBar.Maximum = IsCheckedTrue ? checkedList.Count : MemberListGrid.Items.Count;
            _downloadProgressBar.ProgressTitleTextBlock.Text = Properties.Resources.DataExporting + " (";
            _downloadProgressBar.ProgressBar.Value = 0;
            _downloadProgressBar.ProgressPercentage.Text = "0";
            var resources = Application.Current.MainWindow;
            var dataHandler = (Application.Current.Resources["UserApplicationContext"] as ApplicationContext)?.DataHandlerInstance;
            var tempMonitor = new MainPageViewModel(dataHandler);
            IsExcelExport = false;
            List<string> MemberList = new List<string>();

            if (IsCheckedTrue)
            {
                MemberList = GetCheckMemberId(MemberListGrid, false);
            }
            else
            {
                MemberList = GetCheckMemberId(MemberListGrid, true);
            }

            var mainThread = new Thread(() =>
            {
                BraledorApi _client = ((App)Application.Current).BraledorRestClient;
                _client.Center.UpdateHandler += UpdateProgressBar;
                JsonSerializerSettings settings =
                    new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };

                try
                {
                    // The maximum is reset to the number of IDs actually found, which can differ
                    // from the first estimate made from the checked count or the row count.
                    this.Dispatcher.Invoke(() => { _downloadProgressBar.ProgressBar.Maximum = MemberList.Count; });

                    for (var i = 0; i < MemberList.Count; i++)
                    {
                        // Blocking fetch by ID number with an empty member ID. The cancel flag is
                        // checked right after each response, so a cancel takes effect once the
                        // request in flight has finished.
                        var response = _client.Member.Find(string.Empty, MemberList[i]);

                        if (IsExcelExport) { break; }

                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            this.Dispatcher.Invoke(() =>
                            {
                                Member currentMemberInfo = response.Data;
                                MemberRecentActivity recent = null;
                                if (currentMemberInfo.RecentActivity != null)
                                {
                                    recent = new MemberRecentActivity
                                    {
                                        MemberId = currentMemberInfo.RecentActivity.MemberId,
                                        StdDate = currentMemberInfo.RecentActivity.StdDate,
                                        ShortMemo = currentMemberInfo.RecentActivity.ShortMemo,
                                        SkeletalMuscleMass = currentMemberInfo.RecentActivity.SkeletalMuscleMass,
                                        MuscleMass = currentMemberInfo.RecentActivity.MuscleMass,
                                        LeanBodyMass = currentMemberInfo.RecentActivity.LeanBodyMass,
                                        TotalBodyWater = currentMemberInfo.RecentActivity.TotalBodyWater,
                                        WeightRecommend = currentMemberInfo.RecentActivity.WeightRecommend,
                                        AnalysisCount = currentMemberInfo.RecentActivity.AnalysisCount,
                                        IsKgLb = currentMemberInfo.RecentActivity.IsKgLb
                                    };
                                }

                                var tempMember = new MemberAnalysisDate
                                {
                                    MemberId = currentMemberInfo.MemberId,
                                    IdNumber = currentMemberInfo.IdNumber,
                                    Name = currentMemberInfo.Name,
                                    Birthday = currentMemberInfo.Birthday,
                                    Sex = currentMemberInfo.Sex,
                                    Height = currentMemberInfo.Height,
                                    GroupName = currentMemberInfo.GroupName,
                                    Email = currentMemberInfo.Email,
                                    Phone = currentMemberInfo.Phone,
                                    StandardWeight = currentMemberInfo.StandardWeight,
                                    Weight = currentMemberInfo.Weight,
                                    GoalWeight = currentMemberInfo.GoalWeight,
                                    GoalDate = currentMemberInfo.GoalDate,
                                    Priority = currentMemberInfo.Priority,
                                    JoinDate = currentMemberInfo.JoinDate,
                                    UpdateDate = currentMemberInfo.UpdateDate,
                                    PlayerGroup = currentMemberInfo.PlayerGroup,
                                    PlayerNumber = currentMemberInfo.PlayerNumber,
                                    PlayerPosition = currentMemberInfo.PlayerPosition,
                                    IsKgLb = currentMemberInfo.IsKgLb,
                                    MemberRecentActivityRecord = recent,
                                    MemberAnalysisCount = currentMemberInfo.RecentActivity != null
                                        ? Convert.ToInt32(currentMemberInfo.RecentActivity.AnalysisCount)
                                        : 0
                                };
                                tempMonitor.ObservableMemberData.Add(tempMember);
                            });
                        }

                        // The zero-based index is reported after each member. With 4 members the
                        // calls pass 0, 1, 2 and 3, so the last percentage shown before the dialog
                        // closes is 75.
                        UpdateProgressBar(i);

                    }

                }
                catch (Exception ex)
                {
                    // The progress subscription is removed on both exit paths, so it does not keep
                    // driving this dialog after the thread ends.
                    _client.Center.UpdateHandler -= UpdateProgressBar;
                    Logger.Instance.WriteLogInfo("DialogOpenedEventHandler 2", ex.ToString());
                    return;
                }

                _client.Center.UpdateHandler -= UpdateProgressBar;

                if (IsExcelExport)
                {
                    return;
                }

                // Row building and the file write run on the UI thread at Loaded priority. This is
                // after the Invoke calls above have finished adding to tempMonitor.
                this.Dispatcher.InvokeAsync(() =>
                {
                    _exportFilename = "MemberList.xls";

                    var index = 0;
                    var delimeter = ";";
                    // One slot per member plus the header. For example, 3 members give an array of
                    // 4 strings.
                    var stringArray = new string[tempMonitor.ObservableMemberData.ToList().Count + 1];

                    stringArray[index++] =
                            Properties.Resources.MemberId + delimeter
                             + Properties.Resources.Name + delimeter
                             + Properties.Resources.Birthday + delimeter
                             + Properties.Resources.Age + delimeter
                             + Properties.Resources.Gender + delimeter
                             + Properties.Resources.Height + delimeter
                             + Properties.Resources.Weight + delimeter
                             + Properties.Resources.MuscleMass + delimeter
                             + Properties.Resources.TotalBodyWater + delimeter
                             + Properties.Resources.TargetWeight + delimeter
                             + Properties.Resources.LeanBodyMass + delimeter
                             + Properties.Resources.SkeletalMuscleMass + delimeter
                             + Properties.Resources.PhoneNumber + delimeter
                             + Properties.Resources.GroupName + delimeter
                             + Properties.Resources.Memo + delimeter
                             + Properties.Resources.LastActivity;

                    foreach (MemberAnalysisDate member in tempMonitor.ObservableMemberData)
                    {
                        MemberRecentActivity recentActivity = member.MemberRecentActivityRecord;

                        var muscleMass = string.Empty;
                        var totalBodyWater = string.Empty;
                        var weightRecommend = string.Empty;
                        var leanBodyMass = string.Empty;
                        var skeletalMuscleMass = string.Empty;
                        var memo = string.Empty;

                        if (recentActivity != null)
                        {
                            // A missing memo or the AddMemo placeholder is exported as an empty
                            // field. This changes ShortMemo on the temporary copy, not on the
                            // grid's rows.
                            if (recentActivity != null && string.IsNullOrEmpty(recentActivity.ShortMemo))
                            {
                                recentActivity.ShortMemo = string.Empty;
                            }
                            if (recentActivity != null && recentActivity.ShortMemo.Equals(Properties.Resources.AddMemo))
                            {
                                recentActivity.ShortMemo = string.Empty;
                            }

                            muscleMass = recentActivity.MuscleMass.ToString();
                            totalBodyWater = recentActivity.TotalBodyWater.ToString();
                            weightRecommend = recentActivity.WeightRecommend.ToString();
                            leanBodyMass = recentActivity.LeanBodyMass.ToString();
                            skeletalMuscleMass = recentActivity.SkeletalMuscleMass.ToString();
                            memo = recentActivity.ShortMemo.ToString();
                        }

                        var age = 0;
                        var memberBirth = string.Empty;
                        try
                        {
                            // With the "AgeFull" setting the real age is always used. Otherwise
                            // ko-KR uses GetAge and every other language uses GetRealAge. The
                            // birthday is reparsed from "yyyyMMdd" and formatted for the language.
                            // Any exception is written to the console, and the row is still added
                            // with what was set so far.
                            if (Settings.Default.Age.Equals("AgeFull"))
                            {
                                age = Util.Common.GetRealAge(member.Birthday);
                            }
                            else
                            {
                                age = Settings.Default.LanguageTag == "ko-KR" ?
                                    Util.Common.GetAge(member.Birthday) : Util.Common.GetRealAge(member.Birthday);
                            }
                            memberBirth = member.Birthday;
                            DateTime.TryParseExact(memberBirth, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime convertDate);
                            memberBirth = Util.Common.GetDateFormatFromLang(convertDate, string.Empty, Settings.Default.LanguageTag);
                        }
                        catch (Exception ex)
                        {
                            Console.Write(ex.ToString());
                        }

                        stringArray[index++] =
                            member.IdNumber + delimeter
                             + member.Name + delimeter
                             + memberBirth + delimeter
                             + age + delimeter
                             + member.Gender + delimeter
                             + member.Height + delimeter
                             + member.Weight + delimeter
                             + muscleMass + delimeter
                             + totalBodyWater + delimeter
                             + weightRecommend + delimeter
                             + leanBodyMass + delimeter
                             + skeletalMuscleMass + delimeter
                             + member.Phone + delimeter
                             + member.GroupName + delimeter
                             + memo + delimeter
                             + member.RecentActivityDate;

                        if (IsExcelExport) { break; }
                    }

                    if (IsExcelExport)
                    {
                        return;
                    }

                    ExcelExporter.Instance.ExportDataTextToXLSX(Path.Combine(_exportPath, _exportFilename), stringArray);

                    var mw = Window.GetWindow(this) as Home.BraledorWindow;
                    if (mw != null) mw.RootDialogHost.IsOpen = false;

                }, DispatcherPriority.Loaded);
            })
            { };
            mainThread.Start();
        }
        /// <summary>
        /// A closing parameter of false comes from cancelling the progress dialog. It tells the
        /// exporter to stop by setting IsInterrupted.
        /// </summary>
        private void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            if (eventArgs.Parameter.Equals(false))
            {
                ExcelExporter.Instance.IsInterrupted = true;
            }
        }
        /// <summary>
        /// Sets the progress value and its percentage on the UI thread at Background priority, so
        /// it can be called from the export thread. Maximum is a double, so the division is
        /// fractional: 3 of 12 gives 0.25 × 100 = 25.
        /// </summary>
        public void UpdateProgressBar(int barValue)
        {
            this.Dispatcher.Invoke(() =>
            {
                var rate = (int)((barValue / _downloadProgressBar.ProgressBar.Maximum) * 100);
                _downloadProgressBar.ProgressBar.Value = barValue;
                _downloadProgressBar.ProgressPercentage.Text = rate.ToString();
            }, DispatcherPriority.Background);
        }
        /// <summary>
        /// Returns the first column whose SortMemberPath equals the key, or null if no column
        /// matches.
        /// </summary>
        private DataGridColumn FindDataGridColumnName(String sortMemberPath)
        {
            foreach (DataGridColumn column in MemberListGrid.Columns)
            {
                if (column.SortMemberPath == sortMemberPath)
                {
                    return column;
                }
            }
            return null;
        }
        /// <summary>
        /// Restores the saved sort key and direction and shows the arrow with the same age reversal
        /// used in SetSortDirection. It then loads the list, so the first read already uses the
        /// saved sort.
        /// </summary>
        private void SearchControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            _sortMemberPath = Settings.Default.MemberListSort;
            _sortDirection = Settings.Default.MemberListSortDirection;
            DataGridColumn col = FindDataGridColumnName(_sortMemberPath);

            if (col != null && _sortMemberPath.Equals("age"))
            {
                col.SortDirection = _sortDirection == SortDesc ? ListSortDirection.Ascending
                                    : ListSortDirection.Descending;
            }
            else if (col != null)
            {
                col.SortDirection = _sortDirection == SortInc ? ListSortDirection.Ascending
                                    : ListSortDirection.Descending;
            }
            ReadMember();
        }

        /// <summary>
        /// Full reset used from outside this control: it clears the count and rows, reloads,
        /// scrolls to the top and refreshes the analyze button. IsReading is held for the whole
        /// sequence so that the scroll change does not start paging.
        /// </summary>
        public void InitMembers()
        {
            IsReading = true;
            _searchMemberCount = 0;
            InitMember();
            _searchControlViewModel.ObservableMemberData.Clear();
            _isAllDataReaded = false;
            ReadMember();
            ScrollViewer scrollView = FindVisualChild<ScrollViewer>(MemberListGrid);
            scrollView?.ScrollToHome();
            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
            parentWindow?.SetPlayAnalyzeButtonIsEnable();
            IsReading = false;
        }
        /// <summary>
        /// A size change can make the grid scrollable or not, so the fully-read flag is cleared and
        /// ScrollViewer_ScrollChanged checks again.
        /// </summary>
        private void MemberListGrid_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _isAllDataReaded = false;
        }
        /// <summary>
        /// A right click selects only the row under it, so the context menu that follows acts on
        /// that row and the analyze button matches.
        /// </summary>
        private void MemberListGrid_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            DataGridRow thisRow = ((DependencyObject)e.OriginalSource).TryFindParent<DataGridRow>();
            if (thisRow == null)
            {
                return;
            }
            SetMemberSelected(thisRow);
            thisRow.IsSelected = true;
            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
            parentWindow?.SetPlayAnalyzeButtonIsEnable();
        }

        /// <summary>
        /// After a click, the checkboxes of unchecked rows are hidden again, stopping at the first
        /// row without a container.
        /// </summary>
        private void MemberListGrid_MouseUp(object sender, MouseButtonEventArgs e)
        {
            DataGrid grid = MemberListGrid;

            for (int i = 0; i < grid.Items.Count; i++)
            {
                var row = grid.ItemContainerGenerator.ContainerFromIndex(i) as DataGridRow;
                if (row == null)
                {
                    return;
                }
                CheckBox childItem = FindVisualChild<CheckBox>(row);
                if (childItem is CheckBox)
                {
                    if (childItem.IsChecked != null && !childItem.IsChecked.Value)
                    {
                        childItem.Opacity = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the "(loaded/total)" label. total is the server's search count for the current
        /// search text. loaded is CurrentCount capped at MemberListSelectCount and then at total.
        /// For example, CurrentCount 150 with a limit of 100 and a total of 250 gives "(100/250)";
        /// CurrentCount 100 with a total of 40 gives "(40/40)".
        /// </summary>
        public string GetMemberListCount()
        {
            var count = string.Empty;
            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
            BraledorApi _client = ((App)Application.Current).BraledorRestClient;
            /* 조회된 회원의 수 정보 분석정보가 있는 회원 수 조회 기능 */
            //글로벌 회원 수
            int totalCount = _client.Center.SearchCount(string.Empty, string.Empty,
                new Dictionary<string, object> { { "q", parentWindow?.SearchComboBox.Text } });
            int activationCount = Settings.Default.MemberListSelectCount;
            int selectedCount = _searchControlViewModel.CurrentCount > 0 ? _searchControlViewModel.CurrentCount : 0;
            selectedCount = _searchControlViewModel.CurrentCount <= activationCount ? selectedCount : activationCount;
            if (selectedCount > totalCount)
            {
                selectedCount = totalCount;
            }
            count = "(" + selectedCount.ToString() + "/" + totalCount.ToString() + ")";

            return count;
        }

        /// <summary>
        /// Refreshes the main window's analyze button after every left button release and marks the
        /// event handled.
        /// </summary>
        private void MemberListGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            {
                var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
                parentWindow?.SetPlayAnalyzeButtonIsEnable();
            }
            e.Handled = true;
        }

        /// <summary>
        /// Clicking the drop-down arrow passes true to the main window's
        /// SetPlayAnalyzeButtonIsEnableTrue and stops the click from reaching the grid's own
        /// handlers.
        /// </summary>
        private void ListDropArrowDown_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var parentWindow = Window.GetWindow(this) as Home.BraledorWindow;
            parentWindow?.SetPlayAnalyzeButtonIsEnableTrue(true);
            e.Handled = true;
        }

        /// <summary>
        /// Shows the main window's connection error page when the control is hosted in
        /// BraledorWindow, and does nothing otherwise.
        /// </summary>
        private void ShowConnectErrorPage()
        {
            var window = Window.GetWindow(this) as Home.BraledorWindow;
            if (window != null) window.ConnectErrorPage.Visibility = Visibility.Visible;
        }
    }
}
