/*
 * A WPF popup that reads, creates, updates or deletes one member's memo for a given standard date
 * through the app's REST client, then writes a one-line copy into the member's recent activity.
 * Both constructors store the member id and date, call ReadMemo to fill the text box from the
 * server, and start a 100 ms timer that retries focus. The OK button picks create, update or
 * delete from the read result and the current text. Server callbacks switch on the HTTP status and
 * use Dispatcher.Invoke for UI work. Text input handlers keep the last accepted text and roll back
 * any edit that pushes the box past MaxLines.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Braledor.Api.Model;
using MahApps.Metro.Controls;
using Braledor.Api;
using static System.String;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;
using NuGet;
using RestSharp;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using Task = System.Threading.Tasks.Task;
using Timer = System.Timers.Timer;
using System.Windows.Threading;

namespace Braledor.Manager.Views.Popup.Memo
{
    /// <summary>
    /// Memo.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class Memo : MetroWindow
    {
        /// <summary>
        /// Member whose RecentActivity.ShortMemo is rewritten by ChangeAllViews and then handed to
        /// the shared data handler.
        /// </summary>
        private readonly Member _member;
        private readonly string _memberId;
        private readonly string _stdDate;
        /// <summary>
        /// Set to true only when Find answers NoContent; MemoOk_OnClick then creates a memo instead
        /// of updating or deleting one.
        /// </summary>
        private bool _isMemoEmpty = false;
        /// <summary>
        /// True when the memo's date is the member's most recent activity date; only then does
        /// ChangeAllViews touch the shared member data.
        /// </summary>
        private readonly bool _isRecentAnalysis;
        /// <summary>
        /// Memo_OnClosed sets IsEnabled on this window, so it is expected to be assigned before the
        /// popup closes.
        /// </summary>
        public BraledorWindow ParentWindow;
        /// <summary>
        /// Last text known to fit within MaxLines; TextChanged restores it when an edit overflows,
        /// and PreviewTextInput and OnPaste refresh it just before each change lands.
        /// </summary>
        private string _textBeforInput = Empty;
        /// <summary>
        /// Despite its comment, this holds the character length of the last accepted text and is
        /// used as the caret position right after a rollback.
        /// </summary>
        private int _textMaxLength = 0;    //최대 입력 가능한 라인수
        /// <summary>
        /// Caret index reapplied by DeviceFocusableChecker, taken as two characters before the
        /// caret at the rejected edit.
        /// </summary>
        int _textPreFocus = 0;
        /// <summary>
        /// One-shot timer: its tick stops it and calls InitFirstFocus once more after construction.
        /// </summary>
        DispatcherTimer _checFocusTimer;
        /// <summary>
        /// One-shot timer that makes the text box focusable again 1500 ms after an overflow
        /// rollback.
        /// </summary>
        DispatcherTimer _checFocusableTimer;


        /// <summary>
        /// Opened from a member, so the memo date is always the member's recent activity date and
        /// _isRecentAnalysis is true.
        /// </summary>
        public Memo(Member member)
        {
            _memberId = member.MemberId;
            _stdDate = member.RecentActivity.StdDate;
            _isRecentAnalysis = true;

            InitializeComponent();
            _member = member;
            Topmost = true;

            // Returns once the request is sent; the text box is filled later from the response
            // callback.
            ReadMemo();
            InitFirstFocus();
            // Only this constructor hooks paste, so OnPaste refreshes _textBeforInput only for
            // windows opened from a Member.
            DataObject.AddPastingHandler(MemoTextBox, OnPaste);

            _checFocusTimer = new DispatcherTimer();
            _checFocusTimer.Interval = TimeSpan.FromMilliseconds(100);//타이머 급격한 작업을 할 경우 화면 입력 제어 실패하므로 약간의 지연
            _checFocusTimer.Tick += new EventHandler(DeviceStateChecker);
            _checFocusTimer?.Start();

            _checFocusableTimer = new DispatcherTimer();
            _checFocusableTimer.Interval = TimeSpan.FromMilliseconds(1500);
            _checFocusableTimer.Tick += new EventHandler(DeviceFocusableChecker);
            // Created stopped; only MemoTextBox_TextChanged starts it.
            _checFocusableTimer.Stop();
        }

        /// <summary>
        /// Opened from an analysis row, which may be for an older date than the member's latest
        /// activity.
        /// </summary>
        public Memo(Analysis analysis)
        {
            _memberId = analysis.MEMBERID;
            _stdDate = analysis.STDDATE;

            InitializeComponent();
            Topmost = true;

            // If the Member or RecentActivity chain throws, the exception is swallowed and
            // _isRecentAnalysis stays false, so ChangeAllViews later does nothing.
            try
            {
                _isRecentAnalysis = (analysis.Member.RecentActivity.StdDate == analysis.STDDATE);
            }
            catch { ;}
            _member = analysis.Member;

            ReadMemo();
            InitFirstFocus();

            _checFocusTimer = new DispatcherTimer();
            _checFocusTimer.Interval = TimeSpan.FromMilliseconds(100);//타이머 급격한 작업을 할 경우 화면 입력 제어 실패하므로 약간의 지연
            _checFocusTimer.Tick += new EventHandler(DeviceStateChecker);
            _checFocusTimer?.Start();

            _checFocusableTimer = new DispatcherTimer();
            _checFocusableTimer.Interval = TimeSpan.FromMilliseconds(1500);
            _checFocusableTimer.Tick += new EventHandler(DeviceFocusableChecker);
            _checFocusableTimer.Stop();
        }


        private void DeviceStateChecker(object sender, EventArgs e)
        {
            // Stopping first makes the 100 ms retry happen once per window.
            _checFocusTimer?.Stop();
            InitFirstFocus();
        }


        //검사전에 포커스를 끊기 때문에 검사 후에 포커스 동작 타이머
        private void DeviceFocusableChecker(object sender, EventArgs e)
        {
            _checFocusableTimer.Stop();
            // Caret is set before focusing so the cursor lands near where the rejected input was.
            MemoTextBox.CaretIndex = _textPreFocus;
            MemoTextBox.Focusable = true;
            MemoTextBox.Focus();
        }


        /// <summary>
        /// 서버 DB에 메모가 있는지 체크하여 뷰에 보여줌.
        /// </summary>        
        private void ReadMemo()
        {
            // Hidden until an OK response proves a memo exists to delete.
            DeleteButton.Visibility = Visibility.Hidden; // 해당 회원의 메모가 없을 수 있으므로
            var restClient = ((App)Application.Current).BraledorRestClient;
            // OK shows the content with the caret at the end and reveals Delete; NoContent only
            // marks the memo empty; every other status closes the window and shows an alert in the
            // RootDialog host.
            restClient.Memo.Find(_memberId, _stdDate, (response, handle) =>
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        Dispatcher.Invoke(() =>
                        {
                            MemoTextBox.Text = response.Content;
                            _textBeforInput = MemoTextBox.Text;

                            MemoTextBox.CaretIndex = MemoTextBox.Text.Length;
                            _isMemoEmpty = false;
                            DeleteButton.Visibility = Visibility.Visible;
                        });
                        break;
                    case HttpStatusCode.NoContent:
                        // Until this response arrives _isMemoEmpty keeps its initial false.
                        _isMemoEmpty = true;
                        break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.NotFound:
                    default:
                        Dispatcher.Invoke(() =>
                        {
                            Close();
                            MaterialDesignThemes.Wpf.DialogHost.Show(new Alert.Alert()
                            {
                                Title = { Text = Properties.Resources.TempPasswordTitle },
                                Message = { Text = Properties.Resources.TempPasswordMessageInValid }
                            }, "RootDialog");
                        });
                        break;
                }
            });
        }


        /// <summary>
        /// 메모 메시지 뷰 입력이벤트 포커스전용
        /// Init_FirstFocus() 메소드는 MemoTextbox가 초기화 되기전에 발생해 Focus 이벤트가 Missed 되는 경우가 발생함.
        /// </summary>
        public void InitFirstFocus()
        {
            // Enabling first matters because a disabled text box cannot take focus.
            MemoTextBox.IsEnabled = true;
            MemoTextBox.Focus();
        }

        // 메모 추가(수정) 후 부모 데이터뷰에 메모를 표시함

        #region Memo Control

        private void MemoOk_OnClick(object sender, RoutedEventArgs e)
        {
            // Examples: Find returned NoContent → create; a memo existed and the box is now empty
            // → delete; a memo existed and the box holds "abc" → update.
            if (_isMemoEmpty)
            {
                CreateMemo(MemoTextBox.Text);
            }
            else
            {
                if (MemoTextBox.Text.IsEmpty())
                {
                    // Null sender and args are fine because MemberDeleteOk does not read them.
                    MemberDeleteOk(null, null);
                }
                else
                {
                    UpdateMemo(MemoTextBox.Text);
                }
            }
        }

        /// <summary>
        /// 메모가 추가 또는 삭제 되었을 때 전체 뷰의 변경사항 적용
        /// </summary>
        private void ChangeAllViews()
        {
            // Older analysis dates leave the member's one-line memo untouched.
            if (!_isRecentAnalysis)
            {
                return;
            }

            // 사유: 검사 당일 회원정보 수정에서도 singlitone 방식으로 수정될 수 있도록
            string oneLineMemo = "";
            oneLineMemo = MemoTextBox.Text;
            // Only CRLF pairs are replaced, e.g. "a\r\nb" becomes "a b"; a lone "\n" stays.
            oneLineMemo = oneLineMemo.Replace("\r\n", " ");  //줄바꿈 있는 경우, 공백으로 바꿔줌. 
            _member.RecentActivity.ShortMemo = oneLineMemo; // shortMemo: 1줄 메모
            // If the UserApplicationContext resource or its handler is missing, the method returns
            // with ShortMemo already changed on _member but no update broadcast.
            var dataHandler = (Application.Current.Resources["UserApplicationContext"] as ApplicationContext)?.DataHandlerInstance;
            if (dataHandler == null) return;

            dataHandler.OnUpdate(_member);
        }

        /// <summary>
        /// 서버에 메모를 생성
        /// </summary>
        /// <param name="memo">생성할 메모의 내용</param>
        private void CreateMemo(string memo)
        {
            var restClient = ((App)Application.Current).BraledorRestClient;

            // Empty text closes the window with no server call and no view update.
            if (memo.IsEmpty())
            {
                Close();
                return;
            }

            // The body is a single "content" entry; the callback runs off the UI thread, hence the
            // Dispatcher.Invoke calls.
            restClient.Memo.Create(_memberId, _stdDate, new Dictionary<string, object>() { { "content", memo } }, (response, handle) =>
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        Dispatcher.Invoke(() =>
                        {
                            ChangeAllViews();
                            Close();
                        });
                        break;
                    // NotFound falls back to UpdateMemo, whose own NotFound falls back here, so
                    // the two alternate for as long as the server answers NotFound to both.
                    case HttpStatusCode.NotFound:
                        UpdateMemo(memo);
                        break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.InternalServerError:
                    default:
                        Dispatcher.Invoke(() =>
                        {
                            Close();
                            MaterialDesignThemes.Wpf.DialogHost.Show(new Alert.Alert()
                            {
                                Title = { Text = Properties.Resources.ConnectionError },
                                Message = { Text = Properties.Resources.MemoAddErrorMessage }
                            }, "RootDialog");
                        });
                        break;
                }
            });
        }

        /// <summary>
        /// 서버에 메모를 갱신
        /// </summary>
        /// <param name="memo">갱신할 메모의 내용</param>
        private void UpdateMemo(string memo)
        {
            var restClient = ((App)Application.Current).BraledorRestClient;

            // Same status handling as CreateMemo, with NotFound falling back to CreateMemo.
            restClient.Memo.Update(_memberId, _stdDate, new Dictionary<string, object>() { { "content", memo } }, (response, handle) =>
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        Dispatcher.Invoke(() =>
                        {
                            ChangeAllViews();
                            Close();
                        });
                        break;
                    case HttpStatusCode.NotFound:
                        CreateMemo(memo);
                        break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.InternalServerError:
                    default:
                        Dispatcher.Invoke(() =>
                        {
                            Close();
                            MaterialDesignThemes.Wpf.DialogHost.Show(new Alert.Alert()
                            {
                                Title = { Text = Properties.Resources.ConnectionError },
                                Message = { Text = Properties.Resources.MemoAddErrorMessage }
                            }, "RootDialog");
                        });
                        break;
                }
            });
        }

        /// <summary>
        /// 메모 삭제 확인
        /// </summary>
        private async void DeleteMemo()
        {
            // Checking the dialog host keeps a second delete confirmation from opening while one
            // is shown.
            var mw = Window.GetWindow(this) as Memo;
            if (!mw.MemoDialogHost.IsOpen)
            {
                // The window stays disabled until the awaited dialog closes, whichever button
                // closed it.
                IsEnabled = false;
                var d = new Alert.Alert(Properties.Resources.MemoDelete, Properties.Resources.MemoDeleteContent)
                {
                };
                d.ButtonOkEnable(true);
                d.ButtonCancelEnable(true);
                // Confirming goes straight to the server delete; Cancel only closes the dialog.
                d.btnOK.Click += MemberDeleteOk;
                await MaterialDesignThemes.Wpf.DialogHost.Show(d, "MemoDialog");
                IsEnabled = true;
            }
        }

        /// <summary>
        /// 서버에 메모를 삭제
        /// </summary>
        private void MemberDeleteOk(object sender, RoutedEventArgs e)
        {
            // Clearing first makes ChangeAllViews write an empty ShortMemo after the delete.
            MemoTextBox.Text = Empty;
            var restClient = ((App)Application.Current).BraledorRestClient;

            restClient.Memo.Delete(_memberId, _stdDate, (response, handle) =>
            {
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                    // NotFound is treated like success because the memo is already absent on the
                    // server.
                    case HttpStatusCode.NotFound:
                        Dispatcher.Invoke(() =>
                        {
                            ChangeAllViews();
                            Close();
                        });
                        break;
                    case HttpStatusCode.BadRequest:
                    case HttpStatusCode.InternalServerError:
                    default:
                        Dispatcher.Invoke(() =>
                        {
                            Close();
                            MaterialDesignThemes.Wpf.DialogHost.Show(new Alert.Alert()
                            {
                                Title = { Text = Properties.Resources.ConnectionError },
                                Message = { Text = Properties.Resources.MemoDeleteErrorMessage }
                            }, "RootDialog");
                        });
                        break;
                }
            });
        }

        /// <summary>
        /// 메모 입력 시작.
        /// </summary>
        private void InputControls_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Acts only when the box was disabled; an enabled box keeps its caret where the user
            // clicked.
            if (MemoTextBox.IsEnabled)
            {
                return;
            }

            MemoTextBox.IsEnabled = true;
            MemoTextBox.Focus();
            MemoTextBox.CaretIndex = MemoTextBox.Text.Length;
        }

        /// <summary>
        /// 메모 입력 삭제.
        /// </summary>
        private void ClearButton_OnClick(object sender, RoutedEventArgs e)
        {
            DeleteMemo();
        }

        /// <summary>
        /// 윈도우 이벤트
        /// </summary>
        private void Memo_OnClosed(object sender, EventArgs e)
        {
            ParentWindow.IsEnabled = true;
        }

        /// <summary>
        /// 메모닫기.
        /// </summary>
        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            var mw = Window.GetWindow(this) as Memo;
            // Close is ignored while the delete confirmation is open.
            if (!mw.MemoDialogHost.IsOpen)
            {
                Close();
            }
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            // Closes without the dialog-host check that CloseButton_OnClick makes.
            Close();
        }

        #endregion Memo Control  

        #region Text Input

        //텍스트 입력이 줄바꿈이 아니여도 라인수를 초과하기 위해 조건 처리
        //개행이 텍스트 한줄의 너비를 넘어가도 라인수를 초과한 input은 이전값으로 초기화
        private void MemoTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var tb = sender as System.Windows.Controls.TextBox;
            // The check counts wrapped visual lines, so long text without line breaks can also
            // exceed MaxLines.
            if (tb.LineCount > tb.MaxLines)
            {
                // Focus is turned off so further keystrokes cannot land while the text is being
                // rolled back; the timer or a mouse down turns it back on.
                tb.Focusable = false;
                // Example: caret at 10 gives 8; caret at 1 gives 0 because of Math.Max.
                _textPreFocus = Math.Max(0, MemoTextBox.CaretIndex - 2); //입력이 2건이 동시에 처리 되면 커서가 튀어서 역으로 grap

                // Setting Text raises TextChanged again; the restored text fits, so the else
                // branch re-records it and its length.
                MemoTextBox.Text = _textBeforInput;
                MemoTextBox.CaretIndex = _textMaxLength;

                _checFocusableTimer.Start();
            }
            else
            {
                // Records the accepted state that a later overflow rolls back to, with its length
                // as the rollback caret.
                _textBeforInput = MemoTextBox.Text;
                _textMaxLength = MemoTextBox.Text.Length;
            }
        }
        private void MemoTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Snapshot taken before the typed characters are inserted, so a rollback undoes just
            // this input.
            _textBeforInput = MemoTextBox.Text;
        }
        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Same snapshot for pasted content, taken before the paste is applied.
            _textBeforInput = MemoTextBox.Text;
        }

        private void Memo_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Space:
                    break;
            }
        }
        private void MemoTextBox_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking makes the box focusable again at once, without waiting for the 1500 ms
            // timer.
            MemoTextBox.Focusable = true;
        }
        #endregion

    }
}
