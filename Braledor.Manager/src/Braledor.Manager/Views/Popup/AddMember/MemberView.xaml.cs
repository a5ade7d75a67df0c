/*
 * Shows a popup form for entering a member's personal data, then creates a new member or updates
 * an existing one through the application's REST client. The constructor adapts the form to the
 * saved settings: member ID casing, a single height box or feet-and-inch boxes, hidden goal fields
 * for Japanese, the order of the birth date fields from the culture's short date pattern, and
 * smaller title fonts for some languages. Each text-changed handler copies the box's text into
 * that box's validation rule and pushes the binding source, so the rule checks the new text.
 * GetMemberFromContext turns the view model into a Member. JoinNewMember sends that Member as a
 * new record. When editing, OkClosingEventHandler runs after the confirmation dialog, fetches the
 * stored record, checks for an ID clash and sends the update; ResponseSuccess then refreshes the
 * parent window's pages. Closing the window always re-enables ParentWindow.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Braledor.Api;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.ProgressBar;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;
using RestSharp;
using Application = System.Windows.Application;
using DateTimeStyles = System.Globalization.DateTimeStyles;
using MessageBox = System.Windows.MessageBox;
using Settings = Braledor.Manager.Properties.Settings;
using TextBox = System.Windows.Controls.TextBox;

// ReSharper disable UnusedVariable

namespace Braledor.Manager.Views.Popup.AddMember
{
    /// <summary>
    /// 사용자 정보 조회 Window
    /// </summary>
    public partial class MemberView : MetroWindow
    {
        #region Instance Fields

        /// <summary>
        /// Each rule is read from its box's binding in the constructor. The text-changed handlers
        /// feed it the current text. The save paths set IsConflictId on the ID rule after the
        /// server rejects an ID.
        /// </summary>
        private readonly ValidationRuleMemberId _validationRuleMemberId;

        private readonly ValidationRuleMemberName _validationRuleMemberName;

        private readonly ValidationRuleMemberHeight _validationRuleMemberHeight;

        private readonly ValidationRuleMemberHeightFt _validationRuleMemberHeightFt;

        /// <summary>
        /// Taken from the first phone box only; its handler is the only one that feeds it text.
        /// </summary>
        private readonly ValidationRulePhoneNumber _validationRulePhoneNumber;

        private readonly ValidationRuleGroupName _validationRuleGroupName;

        /// <summary>
        /// The goal and current weight boxes share one rule type, but each box has its own
        /// instance, so their texts stay apart.
        /// </summary>
        private readonly ValidationRuleMemberWeight _validationRuleGoalWeight;

        private readonly ValidationRuleMemberWeight _validationRuleCurrentWeight;

        /// <summary>
        /// Both save paths stop early when this is null. The closed handler re-enables it without a
        /// check, so it must be set before the window closes.
        /// </summary>
        public Braledor.Manager.Views.Home.BraledorWindow ParentWindow;

        /// <summary>
        /// Serves as the DataContext. It also takes the email parts and the inch text straight from
        /// handlers, not only through bindings.
        /// </summary>
        private readonly MemberInfoViewModel _context;

        #endregion Instance Fields

        #region Constructors

        /// <summary>
        /// Builds the form: it makes the view model, reads the validation rules, then applies the
        /// settings-driven layout. The later steps rely on the named controls that
        /// InitializeComponent creates.
        /// </summary>
        public MemberView()
        {
            InitializeComponent();
            Topmost = true;
            var cultureInfo = App.GetCultureInfo(Settings.Default.LanguageTag);

            // Gives the view model the live binding expressions of the two email boxes, which can
            // only be read once the XAML is loaded.
            _context = new MemberInfoViewModel
            {
                AccoutBoxBinding = MemberEmailAccountTextBox.GetBindingExpression(TextBox.TextProperty),
                DomainBoxBinding = MemberEmailDomainTextBox.GetBindingExpression(TextBox.TextProperty)
            };
            // Must be set before any save, because GetMemberFromContext returns its input
            // unchanged when DataContext is not a MemberInfoViewModel.
            DataContext = _context;

            // Because of `as`, a field is null when the box's binding carries a rule of another
            // type. The handlers below use these fields without a null check, so each box must
            // carry the matching rule.
            _validationRuleMemberId = ManagerCommon.GetValidationRule(MemberIdInputBox) as ValidationRuleMemberId;
            _validationRuleMemberName = ManagerCommon.GetValidationRule(MemberNameInputBox) as ValidationRuleMemberName;
            _validationRuleMemberHeight = ManagerCommon.GetValidationRule(MemberHeightTextBox) as ValidationRuleMemberHeight;
            _validationRuleMemberHeightFt = ManagerCommon.GetValidationRule(MemberHeightTextBoxFt) as ValidationRuleMemberHeightFt;
            _validationRulePhoneNumber = ManagerCommon.GetValidationRule(MemberPhoneNumberFirstTextBox) as ValidationRulePhoneNumber;
            _validationRuleCurrentWeight = ManagerCommon.GetValidationRule(CurrentWeightTextBox) as ValidationRuleMemberWeight;
            _validationRuleGoalWeight = ManagerCommon.GetValidationRule(GoalWeightTextBox) as ValidationRuleMemberWeight;
            _validationRuleGroupName = ManagerCommon.GetValidationRule(GroupNameTextBox) as ValidationRuleGroupName;

            // Goal dates can only be picked from today up to three years ahead, shown in the
            // settings language.
            GoalDatePicker.DisplayDateStart = DateTime.Today;
            GoalDatePicker.DisplayDateEnd = DateTime.Today.AddYears(3);
            GoalDatePicker.Language = XmlLanguage.GetLanguage(cultureInfo.IetfLanguageTag);

            GlobalDateCanvas.Visibility = Visibility.Hidden;
            // In any of the three external modes, IDs keep the casing they are typed in, and the
            // Next button is collapsed so only single saves remain.
            if ((Settings.Default.IsExternalEgymMode == 1) || // Egym
                (Settings.Default.IsExternalEgym20Mode == 1) || //Egym20
                (Settings.Default.IsExternalMilonMode == 1)) //Milon
            {
                MemberIdInputBox.CharacterCasing = CharacterCasing.Normal;
                MemberViewNext.Visibility = Visibility.Collapsed;

            }
            else
            {
                // When the program zone code equals 3, IDs are upper-cased only for the four
                // listed machine codes. Every other zone always upper-cases them.
                if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {
                    var machineCode = Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_MachineCode();
                    if ((machineCode == "BC300") || (machineCode == "BC360") || (machineCode == "BC560") || (machineCode == "BC560M"))
                        MemberIdInputBox.CharacterCasing = CharacterCasing.Upper;
                    else
                        MemberIdInputBox.CharacterCasing = CharacterCasing.Normal;
                }
                else
                    MemberIdInputBox.CharacterCasing = CharacterCasing.Upper;
            }

            // Unit 0 shows the single height box, which GetMemberFromContext parses as-is. Any
            // other unit shows the feet and inch boxes. The 191-pixel width goes to whichever
            // column is in use, and the other column shrinks to zero.
            if (Settings.Default.Unit == 0)
            {
                MemberHeightTextBox.Visibility = Visibility.Visible;
                GridFtInch.Visibility = Visibility.Collapsed;
                GridCmColumn.Width = new GridLength(191);
                GridFtColumn.Width = new GridLength(0);
            }
            else
            {
                MemberHeightTextBox.Visibility = Visibility.Collapsed;
                GridFtInch.Visibility = Visibility.Visible;
                GridCmColumn.Width = new GridLength(0);
                GridFtColumn.Width = new GridLength(191);
            }

            // The hidden goal boxes are still read on save. Empty goal text becomes a goal weight
            // of 0 and leaves the goal date unset.
            if (Settings.Default.LanguageTag == "ja-JP")
            {
                GoalDatePickerTitle.Visibility = Visibility.Collapsed;
                GoalDatePicker.Visibility = Visibility.Collapsed;
                GoalWeightTextBoxTitle.Visibility = Visibility.Collapsed;
                GoalWeightTextBox.Visibility = Visibility.Collapsed;
            }

            // These defaults are always replaced below: either by the settings culture or, if that
            // lookup throws, by en-US.
            CultureInfo ci = new CultureInfo("ko-KR");
            string sDivider = "-";
            string sCultureInfo = "ymd";

            try
            {
                ci = App.GetCultureInfo(Settings.Default.LanguageTag);

            }
            catch
            {
                ci = new CultureInfo("en-US");
            }

            sDivider = ci.DateTimeFormat.DateSeparator;
            sCultureInfo = ci.DateTimeFormat.ShortDatePattern;

            // Each pair of Replace calls collapses a run of up to four letters to one. For
            // example, en-US "M/d/yyyy" lowercases to "m/d/yyyy". The year becomes "yy", then "y",
            // giving "m/d/y". Removing the "/" separator then leaves "mdy".
            sCultureInfo = sCultureInfo.ToLower().Replace("yy", "y");
            sCultureInfo = sCultureInfo.ToLower().Replace("yy", "y");
            sCultureInfo = sCultureInfo.ToLower().Replace("mm", "m");
            sCultureInfo = sCultureInfo.ToLower().Replace("mm", "m");
            sCultureInfo = sCultureInfo.ToLower().Replace("dd", "d");
            sCultureInfo = sCultureInfo.ToLower().Replace("dd", "d");

            sCultureInfo = sCultureInfo.Replace(sDivider, string.Empty);

            // Only "mdy" and "dmy" reorder the year, month and day columns. Any pattern that
            // reduces to something else keeps year-month-day order.
            if (sCultureInfo.Equals("mdy"))
            {
                Grid.SetColumn(BirthDateYear, 2);
                Grid.SetColumn(BirthDateMonth, 0);
                Grid.SetColumn(BirthDateDay, 1);
            }
            else if (sCultureInfo.Equals("dmy"))
            {
                Grid.SetColumn(BirthDateYear, 2);
                Grid.SetColumn(BirthDateMonth, 1);
                Grid.SetColumn(BirthDateDay, 0);
            }
            else
            {
                Grid.SetColumn(BirthDateYear, 0);
                Grid.SetColumn(BirthDateMonth, 1);
                Grid.SetColumn(BirthDateDay, 2);
            }

            // Only the listed languages get smaller title fonts (12.5). For nl-NL only the gender
            // labels shrink, to 11. Every other language keeps the XAML sizes.
            if ((Settings.Default.LanguageTag.Equals("es-ES"))  || (Settings.Default.LanguageTag.Equals("ru-RU")))
            {
                TitleMemberId.FontSize  = 12.5;
                TitleBirthday.FontSize  = 12.5;
                TitleEmail.FontSize     = 12.5;
                TitleMemberHeight.FontSize = 12.5;
            }
            else if (Settings.Default.LanguageTag.Equals("pl-PL"))
            {
                TitleMemberId.FontSize = 12.5;
                TitleBirthday.FontSize = 12.5;
                GoalDatePickerTitle.FontSize = 12.5;
                GoalWeightTextBoxTitle.FontSize = 12.5;
                TitleMemberHeight.FontSize = 12.5;
                MemberViewNext.FontSize = 12.5;
                TitleMemberGenderMale.FontSize = 12.5;
                TitleMemberGenderFemale.FontSize = 12.5;
            }
            else if (Settings.Default.LanguageTag.Equals("it-IT"))
            {
                GoalDatePickerTitle.FontSize = 12.5;
                GoalWeightTextBoxTitle.FontSize = 12.5;
                MemberViewNext.FontSize = 12.5;
                TitleMemberGenderMale.FontSize = 12.5;
                TitleMemberGenderFemale.FontSize = 12.5;

            }
            else if ((Settings.Default.LanguageTag.Equals("fr-FR")) || (Settings.Default.LanguageTag.Equals("pt-PT")))
            {
                TitleBirthday.FontSize  = 12.5;
                GoalDatePickerTitle.FontSize = 12.5;
                GoalWeightTextBoxTitle.FontSize = 12.5;
            }
            else if (Settings.Default.LanguageTag.Equals("nl-NL"))
            {
                TitleMemberGenderFemale.FontSize = 11;
                TitleMemberGenderMale.FontSize = 11;
            }
        }
        #endregion Constructors

        #region Properties

        /// <summary>
        /// Null when adding a member. When editing, it supplies the MemberId used for the fetch and
        /// the update, and the Priority that GetMemberFromContext copies.
        /// </summary>
        public Member CurrentMemberInfo { get; set; }

        public Member Member { get; set; }

        /// <summary>
        /// Fills the group list and selects its first entry, so the list must hold at least one
        /// name.
        /// </summary>
        public List<string> Groups
        {
            set
            {
                _context.MemberGroupNameList = value;
                _context.MemberGroupNameSelected = value[0];
            }
        }
        #endregion Properties

        #region Instance Methods

        /// <summary>
        /// Creates the member and closes the form without opening a fresh one.
        /// </summary>
        private void MemberViewSave_Click(object sender, RoutedEventArgs e)
        {
            JoinNewMember(false);
        }

        /// <summary>
        /// The update does not happen here. The OK button of the confirmation alert is wired to
        /// OkClosingEventHandler, which does the real work once the user confirms in the
        /// MemberViewHost dialog.
        /// </summary>
        private async void MemberViewOk_Click(object sender, RoutedEventArgs e)
        {
            GetMemberFromContext(new Member());

            var dialog = new Alert.Alert(Braledor.Manager.Properties.Resources.Save, Braledor.Manager.Properties.Resources.SavetheChangedInfo);
            dialog.ButtonOkEnable(true);
            dialog.ButtonCancelEnable(true);
            dialog.btnOK.Click += OkClosingEventHandler;
            await DialogHost.Show(dialog, "MemberViewHost");
        }

        /// <summary>
        /// 사용자 등록 처리 메소드
        /// </summary>
        private String JoinNewMember(bool nextMember)
        {
            // Returns the create response's content on success; MeasureButton_Click uses that
            // content as the key for Member.Find. It returns an empty string when there is no
            // parent window, on an ID clash or on any other server status. With nextMember set, a
            // blank form is opened after this one closes.
            var window = ParentWindow;
            if (window == null) return string.Empty;

            //모델을 이용한 맴버 객체 생성
            var member = GetMemberFromContext(new Member());
            // Stored as eight invariant digits, year then month then day, the same format used for
            // the birthday and goal date.
            member.JoinDate = DateTime.Now.ToString("yyyyMMdd", CultureInfo.InvariantCulture); ;

            //Observable loading popup
            DialogHost.Show(new CircularProgressBar(), "MemberViewHost");

            //사람 없음, 성 없음인 경우 '이름 없음'으로 등록
            if (member.Name.Equals(string.Empty))
            {
                member.Name = Braledor.Manager.Properties.Resources.NoName;
            }

            // Records the unit setting as text, for example "0" for Unit 0, so the server knows
            // how to read height and weights.
            member.IsKgLb = Settings.Default.Unit.ToString();

            //원격 DB 맴버 insert 매서드
            var memberResponse = ((App)Application.Current).BraledorRestClient.Member.Create
                         (
                           window.Account.CenterId,
                           new Dictionary<string, object>
                           {
                               {"idNumber", member.IdNumber},
                               {"name", member.Name},
                               {"birthday", member.Birthday},
                               {"sex", member.Sex},
                               {"height", member.Height},
                               {"groupName", member.GroupName},
                               {"email", member.Email},
                               {"phone", member.Phone},
                               {"weight", member.Weight},
                               {"goalWeight", member.GoalWeight},
                               {"goalDate", member.GoalDate},
                               {"priority", member.Priority },
                               {"isKgLb", member.IsKgLb },
                               {"neis_hakyunyear", member.neis_hakyunyear},
                               {"neis_gwajungname", member.neis_gwajungname},
                               {"neis_gyeyualname", member.neis_gyeyualname},
                               {"neis_hakyun", member.neis_hakyun},
                               {"neis_hakgwaname", member.neis_hakgwaname},
                               {"neis_banname", member.neis_banname},
                               {"neis_bancode", member.neis_bancode},
                               {"neis_hakbunnumber", member.neis_hakbunnumber},
                               {"user_activity",   member.user_activity},
                               {"ACCESSIONNUMBER", member.ACCESSIONNUMBER}
                           }
                         );

            //이중 등록 메시지
            Dispatcher.Invoke
                (
                 new Action(() =>
                 {
                     // Closes the progress popup opened before the request, whatever the response
                     // status turns out to be.
                     MemberViewDialogHost.IsOpen = false;
                 })
                );

            // A NotFound status is taken as a duplicate ID. The ID rule is flagged and the ID
            // binding pushed again, so the box shows its error while the form stays open for
            // correction.
            if (memberResponse.StatusCode == HttpStatusCode.NotFound)
            {
                _validationRuleMemberId.IsConflictId = true;

                Dispatcher.Invoke
                    (
                     new Action(() =>
                     {
                         // Pushing the binding source re-runs the ID validation rule now that
                         // IsConflictId is set.
                         var index = MemberIdInputBox.GetBindingExpression(TextBox.TextProperty);
                         if (index != null) index.UpdateSource();
                     })
                    );
                
                return string.Empty;
            }

            //맴버 등록 성공시,
            if (memberResponse.StatusCode == HttpStatusCode.OK)
            {
                // On success, the parent refreshes its member list: it selects the first
                // navigation entry, re-runs that entry's click handler, reloads the members, and
                // swaps the empty-list message for the grid.
                Dispatcher.Invoke(new Action(() =>
                {
                    try
                    {
                        //그리드 갱신
                        window.LeftNavigationList.SelectedIndex = 0;
                        // The handler is called directly with null event args, so it must not
                        // depend on them.
                        window.LeftNavigationList_MouseLeftButtonUp(window.LeftNavigationList, null);
                        window.MainPageContent.ReadMember(false);
                        if (window.MainPageContent.MemberEmptyMessege.Visibility == Visibility.Visible)
                        {
                            window.MainPageContent.MemberEmptyMessege.Visibility = Visibility.Collapsed;
                            window.MainPageContent.MemberListGrid.Visibility = Visibility.Visible;
                        }
                        // 결과지 갱신 체크
                        window.IsReloadResultSheet = true;
                        // This form closes before MemberViewDialog opens the next one, so only one
                        // member form is open at a time.
                        Close();

                        if (nextMember) window.MemberViewDialog(null, false);
                    }
                    catch (Exception ex)
                    {
                        // Errors in the refresh are only logged. The ID counter below is still
                        // advanced, and the content is returned.
                        Logger.Instance.WriteLogInfo("JoinNewMember(bool nextMember)", ex.ToString());
                    }
                }));

                // Advances the automatic ID counter once per successful create and saves it at
                // once, so it survives a restart.
                Settings.Default.MemberAutoIncreaseID++;
                Settings.Default.Save();

                //신체치수 측정으로 넘어가기 위해 idNumber 보냄
                return memberResponse.Content;
            }

            //서버 오류
            Close();
            // Any status other than NotFound or OK closes the form and shows the add-error alert
            // on the main window's RootDialog host.
            DialogHost.Show(
                            new Alert.Alert
                            {
                                Title = { Text = Braledor.Manager.Properties.Resources.Save },
                                Message = { Text = Braledor.Manager.Properties.Resources.MemberAddErrorMessage }
                            }, "RootDialog");
            return string.Empty;
        }

        #region Implements for Update Member

        /// <summary>
        /// Runs when the user confirms the update. If there is no parent window, or the stored
        /// member cannot be fetched with status OK, it returns and sends nothing.
        /// </summary>
        private void OkClosingEventHandler(object sender, RoutedEventArgs eventArgs)
        {
            var window = ParentWindow;
            if (window == null) return;

            var res = ((App)Application.Current).BraledorRestClient.Member.Find(CurrentMemberInfo.MemberId);
            if (res.StatusCode != HttpStatusCode.OK)
            {
                return;
            }

            var preMember = res.Data;

            // Copies the stored record into a fresh Member, so GetMemberFromContext only
            // overwrites the form's fields. MemberId, StandardWeight, JoinDate, UpdateDate and any
            // goal date left blank on the form keep their stored values.
            var preMemberTemp = new Member
            {
                MemberId = preMember.MemberId,
                IdNumber = preMember.IdNumber,
                Name = preMember.Name,
                Birthday = preMember.Birthday,
                Sex = preMember.Sex,
                Height = preMember.Height,
                GroupName = preMember.GroupName,
                Email = preMember.Email,
                Phone = preMember.Phone,
                StandardWeight = preMember.StandardWeight,
                Weight = preMember.Weight,
                GoalWeight = preMember.GoalWeight,
                GoalDate = preMember.GoalDate,
                Priority = preMember.Priority,
                JoinDate = preMember.JoinDate,
                UpdateDate = preMember.UpdateDate,
                neis_hakyunyear = preMember.neis_hakyunyear,
                neis_gwajungname = preMember.neis_gwajungname,
                neis_gyeyualname = preMember.neis_gyeyualname,
                neis_hakyun = preMember.neis_hakyun,
                neis_hakgwaname = preMember.neis_hakgwaname,
                neis_banname = preMember.neis_banname,
                neis_bancode = preMember.neis_bancode,
                neis_hakbunnumber = preMember.neis_hakbunnumber,
                user_activity = preMember.user_activity,
                ACCESSIONNUMBER = preMember.ACCESSIONNUMBER,
                IsKgLb = preMember.IsKgLb
            };

            // The latest-activity values are copied only when the stored member has them;
            // otherwise the property stays unset.
            if (preMember.RecentActivity != null)
            {
                var recentActivity = preMember.RecentActivity;
                preMemberTemp.RecentActivity = new RecentActivity
                {
                    MemberId = recentActivity.MemberId,
                    StdDate = recentActivity.StdDate,
                    ShortMemo = recentActivity.ShortMemo,
                    SkeletalMuscleMass = recentActivity.SkeletalMuscleMass,
                    MuscleMass = recentActivity.MuscleMass,
                    LeanBodyMass = recentActivity.LeanBodyMass,
                    TotalBodyWater = recentActivity.TotalBodyWater,
                    WeightRecommend = recentActivity.WeightRecommend,
                    AnalysisCount = recentActivity.AnalysisCount,
                    IsKgLb = recentActivity.IsKgLb
                };
            }

            var m = GetMemberFromContext(preMemberTemp);

            // Only a changed ID is checked. ModifyFind receives the old and new IDs, and a Found
            // status means the new ID is taken. The rule is flagged, the box re-validated, and
            // nothing is sent.
            if (!m.IdNumber.Equals(preMember.IdNumber))
            {
                var findResult = ((App)Application.Current).BraledorRestClient.Member.ModifyFind(preMember.IdNumber, m.IdNumber);

                Dispatcher.Invoke(new Action(() =>
                {
                    // Closes the confirmation dialog before the conflict result is shown on the ID
                    // box.
                    MemberViewDialogHost.IsOpen = false;
                }));

                if (findResult.StatusCode == HttpStatusCode.Found)
                {
                    _validationRuleMemberId.IsConflictId = true;
                    Dispatcher.Invoke(new Action(() =>
                    {
                        var index = MemberIdInputBox.GetBindingExpression(TextBox.TextProperty);
                        if (index != null) index.UpdateSource();
                    }));
                    return;
                }
            }

            // Reached whether or not the ID changed, so the confirmation dialog is closed here
            // before the progress popup takes its host.
            MemberViewDialogHost.IsOpen = false; // 저장 확인 창이 아직 열려 있다
            DialogHost.Show(new CircularProgressBar(), "MemberViewHost");

            m.IsKgLb = Settings.Default.Unit.ToString();

            // A blank name is saved as the localized NoName text, as on create.
            if (m.Name.Equals(string.Empty))
            {
                m.Name = Braledor.Manager.Properties.Resources.NoName;
            }

            //local recently analysis update
            ((App)Application.Current).BraledorRestClient.Analysis.MemberUpdateMemberInfo
                (
                 CurrentMemberInfo.MemberId,
                 new Dictionary<string, object>
                 {
                         { "idNumber", m.IdNumber},
                         { "name",     m.Name },
                         { "phone",    m.Phone}
                 }
                );

            //원격 DB 맴버 update 매서드
            ((App)Application.Current).BraledorRestClient.Member.Update
                (
                 CurrentMemberInfo.MemberId,
                 new Dictionary<string, object>
                 {
                        {"idNumber", m.IdNumber},
                        {"name", m.Name},
                        {"birthday", m.Birthday},
                        {"sex", m.Sex},
                        {"height", m.Height},
                        {"groupName", m.GroupName},
                        {"email", m.Email},
                        {"phone", m.Phone},
                        {"weight", m.Weight},
                        {"goalWeight", m.GoalWeight},
                        {"goalDate", m.GoalDate},
                        { "isKgLb", m.IsKgLb },
                        {"neis_hakyunyear", m.neis_hakyunyear},
                        {"neis_gwajungname", m.neis_gwajungname},
                        {"neis_gyeyualname", m.neis_gyeyualname},
                        {"neis_hakyun", m.neis_hakyun},
                        {"neis_hakgwaname", m.neis_hakgwaname},
                        {"neis_banname", m.neis_banname},
                        {"neis_bancode", m.neis_bancode},
                        {"neis_hakbunnumber", m.neis_hakbunnumber},
                        {"user_activity",   m.user_activity},
                        {"ACCESSIONNUMBER", m.ACCESSIONNUMBER}
                 },
                 (response, handle) =>
                 {
                     // The callback reads the update status like create does: NotFound flags the
                     // ID clash and keeps the form open; OK hands off to ResponseSuccess; anything
                     // else closes the form with the update-error alert.
                     if (response.StatusCode == HttpStatusCode.NotFound)
                     {
                         _validationRuleMemberId.IsConflictId = true;

                         Dispatcher.Invoke(new Action(() =>
                         {
                             MemberViewDialogHost.IsOpen = false;
                             var index = MemberIdInputBox.GetBindingExpression(TextBox.TextProperty);
                             if (index != null) index.UpdateSource();
                         }));
                         return;
                     }
                     else if (response.StatusCode == HttpStatusCode.OK)
                     {
                         Dispatcher.Invoke(new Action(() =>
                         {
                             MemberViewDialogHost.IsOpen = false;
                         }));
                         // ResponseSuccess runs on the dispatcher, after the progress dialog has
                         // been closed.
                         Dispatcher.Invoke(new Action(() => ResponseSuccess(m, window)));
                     }
                     else
                     {
                         // Closes the form first, then awaits the error alert on the RootDialog
                         // host of the main window.
                         Dispatcher.Invoke(async () =>
                         {
                             Close();
                             await DialogHost.Show(new Alert.Alert
                             {
                                 Title = { Text = Braledor.Manager.Properties.Resources.Save },
                                 Message = { Text = Braledor.Manager.Properties.Resources.MemberUpdateErrorMessage}
                             }, "RootDialog");
                         });
                     }
                 }
                );
        }

        //수정 후 Response success 처리
        void ResponseSuccess(Member member, Braledor.Manager.Views.Home.BraledorWindow window)
        {
            //기존 정보와의 바뀐 파트를 발췌 후 전역변수인 ApplicationContext 에 적용

            try
            {
                // Pushes the saved member into the application-wide context from the
                // UserApplicationContext resource, so other views pick up the changes.
                var appCtx = (ApplicationContext)Application.Current.Resources["UserApplicationContext"];
                appCtx.DataHandlerInstance.OnUpdate(member);

                //레이아웃에 따라 버튼의 가시성이 달라지므로 TryCatch 에서 처리
                //결과지 목록 화면일 경우, 그래프 갱신
                var mainPage = ParentWindow.MainContent.Content as Braledor.Manager.Views.MainPage.MainPage;
                // Only the page currently shown in the parent's content area is refreshed: the row
                // detail chart for the main page, the weight graph for the analyze page.
                if (mainPage != null)
                {
                    mainPage?.GetRowDetailChartView();
                }

                // 성인병위험분석, 그래프 갱신
                var analyzePage = ParentWindow.MainContent.Content as Braledor.Manager.Views.AnalyzePage.AnalyzePage;
                if (analyzePage != null)
                {
                    var pageContextVm = analyzePage.AnalyzePageTabMenu.DataContext as AnalyzeViewModel;
                    pageContextVm.GetReloadWeightGraph();
                }
            }
            catch (Exception exception)
            {
                // Any refresh error is only logged. The finally block still flags the result sheet
                // and closes the form.
                Logger.Instance.WriteLogInfo("OkClosingEventHandler(object sender, RoutedEventArgs eventArgs)", exception.ToString());
            }
            finally
            {
                // 결과지 갱신 체크
                window.IsReloadResultSheet = true;
                Close();
            }

        }
        #endregion Implements for Update Member

        /// <summary>
        /// Writes the form's values into the given member and returns that same object. Create
        /// passes a new Member; update passes a copy of the stored one. Weights left empty become
        /// 0. Weights and heights are parsed with the current culture, so text that does not parse
        /// makes this throw.
        /// </summary>
        private Member GetMemberFromContext(Member member)
        {
            var context = DataContext as MemberInfoViewModel;
            if (context == null) return member;

            #region Parse personal Info
            var email = string.Empty;
            if (!string.IsNullOrEmpty(context.MemberEmailAccount) && !string.IsNullOrEmpty(context.MemberEmailDomain))
            {
                email = string.Format("{0}@{1}", context.MemberEmailAccount, context.MemberEmailDomain);
            }

            double weight = 0;
            double goalWeight = 0;
            if (!string.IsNullOrEmpty(context.MemberWeight))
            {
                weight = double.Parse(context.MemberWeight);
            }

            if (!string.IsNullOrEmpty(context.MemberWeightGoal))
            {
                goalWeight = double.Parse(context.MemberWeightGoal);
            }

            //생년월일
            var year = context.MemberBirthDayYear;
            // Throws for a date that does not exist, such as day 31 in a 30-day month, so both
            // save paths depend on the form holding a valid date.
            var birthday = new DateTime(year, context.MemberBirthDayMonth, context.MemberBirthDayDay);

            member.Birthday = birthday.ToString("yyyyMMdd", CultureInfo.InvariantCulture);

            //키, 단위 optioning
            if (Settings.Default.Unit == 0)
            {
                // With Unit 0, the single height box must hold a number, because an empty string
                // makes decimal.Parse throw.
                member.Height = decimal.Parse(context.MemberHeight);
            }
            else
            {
                var ft = 0;
                double inch = 0;

                if (!string.IsNullOrEmpty(context.MemberHeightFt))
                {
                    ft = int.Parse(context.MemberHeightFt); ;
                }

                if (!string.IsNullOrEmpty(context.MemberHeightInch))
                {
                    inch = double.Parse(context.MemberHeightInch);
                }

                // Height is stored in inches for non-metric units. For example, 5 ft and 7.5 in
                // give 5 × 12 + 7.5 = 67.5. The string round trip uses the current culture on both
                // sides.
                member.Height = decimal.Parse(((ft * 12) + inch).ToString());
            }

            // Rounds to one decimal through the "##0.0" format; for example, 72.46 becomes "72.5"
            // and then 72.5. An empty weight gives 0.0.
            member.Weight = decimal.Parse(string.Format("{0:##0.0}", (float)weight));
            member.GoalWeight = decimal.Parse(string.Format("{0:##0.0}", (float)goalWeight));
            // Male is "1"; any other choice is stored as "2".
            member.Sex = context.MemberGenderMale ? "1" : "2";
            member.Phone = context.MemberPhoneNumber;
            member.Email = email;

            // A blank or whitespace-only group is saved as null rather than an empty name.
            if (context.MemberGroupName == null || context.MemberGroupName.Trim().Equals(string.Empty))
                member.GroupName = null;
            else
                member.GroupName = context.MemberGroupName.Trim();

            member.Name = context.MemberName;
            // Only the ID is trimmed; the name is saved exactly as typed.
            member.IdNumber = context.MemberId.Trim();

            //목표 날짜
            if (!string.IsNullOrEmpty(context.MemberGoalDay))
            {
                // The goal date text is read in the current culture and stored as eight invariant
                // digits, year then month then day.
                var date = DateTime.Parse(context.MemberGoalDay, CultureInfo.CurrentCulture, DateTimeStyles.AssumeLocal);
                member.GoalDate = date.ToString("yyyyMMdd", CultureInfo.InvariantCulture);
            }

            //우선순위 0(False) 1(True)
            if (CurrentMemberInfo == null)
            {
                member.Priority = "0"; // 0(False) 1(True)
            }
            else
            {
                member.Priority = CurrentMemberInfo.Priority; // 0(False) 1(True)
            }
            #endregion Parse personal Info
            return member;
        }

        /// <summary>
        /// Creates the member and, on success, opens a blank form for the next entry.
        /// </summary>
        private void MemberViewNext_OnClick(object sender, RoutedEventArgs e)
        {
            JoinNewMember(true);
        }

        /// <summary>
        /// In the external modes this just saves, like the Save button. Otherwise it creates the
        /// member, uses the returned content to fetch the new record, closes the dialogs and starts
        /// an analysis for that one member.
        /// </summary>
        private void MeasureButton_Click(object sender, RoutedEventArgs e)
        {
            if ( (Settings.Default.IsExternalEgymMode == 1) || // Egym
                 (Settings.Default.IsExternalEgym20Mode == 1) || //Egym20
                  (Settings.Default.IsExternalMilonMode == 1)) //Milon
            {
                MemberViewSave_Click(MemberViewSave, e);
            }
            else
            {
                if (ParentWindow == null) return;
                var response = JoinNewMember(false);
                // An empty result means the create did not succeed, so no lookup or analysis
                // happens.
                if (response == string.Empty) return;

                var findResponse = ((App)Application.Current).BraledorRestClient.Member.Find(response);
                switch (findResponse.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var r = findResponse.Data;

                        Close();
                        // Closes the main window's root dialog before the analysis starts.
                        ParentWindow.RootDialogHost.IsOpen = false;
                        var windowController = ((App) Application.Current).BraledorWindowController;
                        if (windowController != null)
                            windowController.RunAnalysis(new List<Member>() {r});
                        break;

                    // When the lookup fails, nothing further happens; a successful create has
                    // already closed this form.
                    case HttpStatusCode.NotFound:
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// 취소 버튼 이벤트, Window 를 닫음
        /// </summary>
        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// 닥기 버튼 이벤트, Window 를 닫음
        /// </summary>
        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Window 닫으면 호출되는 이벤트
        /// </summary>
        private void MemberView_OnClosed(object sender, EventArgs e)
        {
            // Runs on every way of closing: save, cancel, close button or error. The parent is
            // therefore always re-enabled.
            ParentWindow.IsEnabled = true;
        }
        #endregion Instance Methods

        #region Event Listeners 
        /// <summary>
        /// The same pattern repeats in the handlers below. The rule receives the current text, and
        /// UpdateSource pushes the binding so its validation runs against that text at once.
        /// </summary>
        private void MemberNameInputBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleMemberName.MemberNameText = textBox?.Text;
            var index = MemberNameInputBox.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        private void MemberIdInputBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleMemberId.MemberIdText = textBox?.Text;
            var index = MemberIdInputBox.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        private void CurrentWeightTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleCurrentWeight.WeightText = textBox?.Text;
            var index = CurrentWeightTextBox.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        private void GoalWeightTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleGoalWeight.WeightText = textBox?.Text;
            var index = GoalWeightTextBox.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        private void MemberPhoneNumberFirstTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRulePhoneNumber.PhoneNumberText = textBox?.Text;
            var index = MemberPhoneNumberFirstTextBox.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        private void GroupNameTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            // The group rule sees the trimmed text, matching how GetMemberFromContext trims the
            // group before saving.
            _validationRuleGroupName.GroupName = textBox?.Text.Trim();
            var index = GroupNameTextBox.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        /// <summary>
        /// The email parts have no validation rule; their text goes straight into the view model
        /// used to build the address.
        /// </summary>
        private void MemberEmailAccountTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _context.MemberEmailAccount = textBox?.Text;
        }

        private void MemberEmailDomainTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _context.MemberEmailDomain = textBox?.Text;
        }

        private void MemberHeightTextBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleMemberHeight.MemberHeightText = textBox?.Text;
            var index = MemberHeightTextBox.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        /*키 ft, inch*/
        private void MemberHeightTextBoxFt_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // The feet rule is given the combined height in inches. For example, "5" ft and "7" in
            // give "67", so the rule judges the whole height, not the feet alone.
            var result = ConvertFtInchToInch(MemberHeightTextBoxFt.Text, MemberHeightTextBoxInch.Text);
            _validationRuleMemberHeightFt.MemberHeightTextFt = result;

            var index = MemberHeightTextBoxFt.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        private void MemberHeightTextBoxInch_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            #region Validate height range
            // Inches must lie between 0 and 11.9. A longer entry that goes out of range loses its
            // last character. For example, typing "12" becomes "1", which raises this handler
            // again with valid text. Text that cannot be parsed, such as an empty box, skips the
            // check.
            var heightString = MemberHeightTextBoxInch.Text;
            try
            {
                if (float.Parse(heightString) < 0
                    || float.Parse(heightString) > 11.9)
                {
                    if (heightString.Length > 1)
                    {
                        MemberHeightTextBoxInch.Text = heightString.Substring(0, heightString.Length - 1);
                        MemberHeightTextBoxInch.CaretIndex = MemberHeightTextBoxInch.Text.Length;
                    }
                    return;
                }
            }
            catch { }
            #endregion Validate height range
            // The inch value goes straight into the view model, then the feet binding is pushed,
            // because that box carries the combined height rule.
            _context.MemberHeightInch = MemberHeightTextBoxInch.Text;
            var result = ConvertFtInchToInch(MemberHeightTextBoxFt.Text, MemberHeightTextBoxInch.Text);
            _validationRuleMemberHeightFt.MemberHeightTextFt = result;

            var index = MemberHeightTextBoxFt.GetBindingExpression(TextBox.TextProperty);
            if (index != null) index.UpdateSource();
        }

        /// <summary>
        /// Converts feet and inches to total inches as text. Blank parts count as 0, so "5" and ""
        /// give "60". If either part fails to parse, the result is "0".
        /// </summary>
        private string ConvertFtInchToInch(string sFt, string sInch)
        {
            var iReturn = 0f;

            try
            {
                if (sFt.Trim().Equals(string.Empty)) sFt = "0";
                if (sInch.Trim().Equals(string.Empty)) sInch = "0";

                iReturn = float.Parse(sFt) * 12 + float.Parse(sInch);

            }
            catch
            {

            }

            return iReturn.ToString();
        }

        /// <summary>
        ///  Window 의 Load Event
        /// </summary>
        private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Puts the cursor in the ID box so typing can start at once.
            MemberIdInputBox.Focus();
        }

        #endregion Event Listeners

        #region Validation
        /// <summary>
        /// 숫자와 소수점 구분자만 입력 가능하게 함.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            // Blocks typed characters other than digits and the culture's currency decimal
            // separator, checked against each piece of typed text.
            string decimalSeparator = App.GetCultureInfo(Settings.Default.LanguageTag).NumberFormat.CurrencyDecimalSeparator;
            Regex regex = new Regex("[^0-9" + decimalSeparator + "]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        #endregion Validation

        private void MemberIdInputBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // When LengthIDIndex is positive, a non-blank ID is left-padded with zeros to
            // LengthIDIndex + 4 characters. For example, with an index of 2, "123" becomes
            // "000123". IDs already that long are left unchanged, and a blank ID is not padded.
            var iIDLength = 0;

            if (Settings.Default.LengthIDIndex > 0)
            {
                var txtMemID = MemberIdInputBox.Text;

                if (!txtMemID.Trim().Equals(string.Empty))
                {
                    iIDLength = Settings.Default.LengthIDIndex + 4;

                    MemberIdInputBox.Text = txtMemID.PadLeft(iIDLength, '0');
                }
            }
        }
    }
}
