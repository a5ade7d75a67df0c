/*
 * A WPF window for editing the center's account details, with extra URL and basic-auth fields when
 * an external gym mode is on. The constructor binds a CenterJoinViewModel and takes the validation
 * rules from the input boxes. Each text-changed handler gives the current text to its rule, then
 * forces the binding to push its value so the rule runs again. OK only shows a confirmation alert;
 * that alert's OK button runs the save path. The save path checks every control, builds a new
 * Center, stops if nothing changed, and otherwise writes the settings, updates the stored center,
 * tells the data handler and rebuilds the parent window's external link.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Braledor.Api.Model;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.Center
{
    public partial class CenterViewEgym : MetroWindow
    {
        /// <summary>
        /// The baseline center given through the Center setter. The save path compares against it,
        /// and its CenterId keys the update call, so it must be set before the user can save.
        /// </summary>
        private Braledor.Api.Model.Center _account;
        private readonly CenterJoinViewModel _context;

        /// <summary>
        /// The save handler does nothing while this is null, or while it is not a BraledorWindow.
        /// The Closed handler re-enables this window.
        /// </summary>
        public Braledor.Manager.Views.Home.BraledorWindow ParentWindow;

        /// <summary>
        /// These four rules are read once in the constructor. The `as` cast leaves a field null if
        /// the box's first rule is of another type.
        /// </summary>
        private readonly ValidationRuleCenterId _validationRuleCenterId;
        private readonly ValidationRuleCenterName _validationRuleCenterName;
        private readonly ValidationRuleCenterAddress _validationRuleCenterAddress;
        private readonly ValidationRulePhoneNumber _validationRulePhoneNumber;

        public Braledor.Api.Model.Center Center
        {
            get { return _account; }
            set
            {
                _account = value;

                // This changes the passed object. The save path fills CenterLogoImgSrc from the
                // view model's logo path, so copying the stored image value here gives the
                // baseline the same field to compare.
                _account.CenterLogoImgSrc = _account.CenterLogoImg;

                // This follows the ID box's binding down to its first validation rule and hands it
                // the loaded ID as ExceptCenterId. It stops quietly if there is no binding, no
                // parent binding or a rule of another type.
                var bindingExpression = this.CenterIdInputBox.GetBindingExpression(TextBox.TextProperty);

                if (null == bindingExpression)
                {
                    return;
                }

                var parentBinding = bindingExpression.ParentBinding;
                if (parentBinding == null)
                {
                    return;
                }
                var validationRules = parentBinding.ValidationRules;
                // First() throws if the binding holds no validation rules.
                var validationRule = validationRules.First();
                if (!(validationRule is ValidationRuleCenterId validationRuleCenterId))
                {
                    return;
                }

                validationRuleCenterId.ExceptCenterId = _account.CenterId;
            }
        }

        public CenterViewEgym()
        {
            this.InitializeComponent();
            // Any mouse down or Button_Click later sets Topmost to false.
            this.Topmost = true;
            _context = new CenterJoinViewModel();

            this.DataContext = _context;

            // The view model gets the email boxes' binding expressions so it can refresh them
            // itself.
            _context.AccoutBoxBinding = this.EmailAccountInputBox.GetBindingExpression(TextBox.TextProperty);
            _context.DomainBoxBinding = this.EmailDomainInputBox.GetBindingExpression(TextBox.TextProperty);

            // The rule lookups run after InitializeComponent, because the named boxes and their
            // bindings exist only after it.
            _validationRuleCenterId = ManagerCommon.GetValidationRule(CenterIdInputBox) as ValidationRuleCenterId;
            _validationRuleCenterName = ManagerCommon.GetValidationRule(CenterNameBox) as ValidationRuleCenterName;
            _validationRuleCenterAddress = ManagerCommon.GetValidationRule(CenterAddressBox) as ValidationRuleCenterAddress;
            _validationRulePhoneNumber = ManagerCommon.GetValidationRule(PhoneNumberBox) as ValidationRulePhoneNumber;

            // 언어별 폰트 크기 예외 처리. 폰트 크기를 줄인다.
            if (        Properties.Settings.Default.LanguageTag.Equals("es-ES")
                        ||
                        Properties.Settings.Default.LanguageTag.Equals("ru-RU")
                        ||
                        Properties.Settings.Default.LanguageTag.Equals("pl-PL")
                        ||
                        Properties.Settings.Default.LanguageTag.Equals("it-IT")
                        ||
                        Properties.Settings.Default.LanguageTag.Equals("fr-FR"))
            {                
                // For es-ES, ru-RU, pl-PL, it-IT and fr-FR, these three titles drop to 12.5; every
                // other language keeps the XAML size.
                this.TitleId.FontSize = 12.5;
                this.TitleCenterEmail.FontSize = 12.5;
                this.TitleLogoText.FontSize = 12.5;
            }
        }

        /// <summary>
        /// Nothing is saved here. Each click builds a new Alert and attaches
        /// CenterChangeClosingEventHandler to its OK button, so one handler is attached per alert.
        /// </summary>
        private async void OkButtonOnClick(object sender, RoutedEventArgs e)
        {
            var alert = new Alert(Properties.Resources.Save, Properties.Resources.SavetheChangedInfo);
            alert.ButtonOkEnable(true);
            alert.ButtonCancelEnable(true);
            alert.btnOK.Click += CenterChangeClosingEventHandler;

            await DialogHost.Show(alert, "CenterViewHost");
            return;
        }

        // click 변경 시 호출 이벤트 핸들러
        private void CenterChangeClosingEventHandler(object o, RoutedEventArgs args)
        {
            var braledorWindow = ParentWindow as BraledorWindow;
            if (null == braledorWindow)
            {
                return;
            }

            // IsValid walks the whole logical tree of the window, so an error on any bound box
            // blocks the save.
            if (IsValid(this) == false)
            {
                return;
            }

            string temp;
            if ((string.IsNullOrEmpty(_context.CenterEmailAccount) == false) &&
                (string.IsNullOrEmpty(_context.CenterEmailDomain) == false))
            {
                temp = $"{_context.CenterEmailAccount}@{_context.CenterEmailDomain}";
            }
            else
            {
                temp = string.Empty;
            }

            Braledor.Api.Model.Center newAccount;
            // 상단 운동 자동 기록 팝업 창 내 이글램 관련 URL, ID 등을 수정할 수 입력 창 추가 건.
            if (Properties.Settings.Default.IsExternalEgymMode == 1 || Properties.Settings.Default.IsExternalEgym20Mode == 1 || Properties.Settings.Default.IsExternalMilonMode == 1)
            {
                // Only the external modes carry CenterEgymURL and CenterBasicAuth. Otherwise both
                // stay unset on newAccount, but the update call below still sends those keys.
                newAccount = new Braledor.Api.Model.Center()
                {
                    CenterId = _context.CenterId,
                    CenterName = _context.CenterName,
                    CenterEmail = temp,
                    CenterAddress = _context.CenterAddress,
                    CenterAddressEtc = _context.CenterAddressExtra,
                    CenterPhone = _context.CenterPhoneNumber,
                    CenterLogoImgSrc = _context.CenterLogoPath,
                    CenterEgymURL = _context.CenterEgymURL,
                    CenterBasicAuth = _context.CenterBasicAuth,
                };
            }
            else
            {
                newAccount = new Braledor.Api.Model.Center()
                {
                    CenterId = _context.CenterId,
                    CenterName = _context.CenterName,
                    CenterEmail = temp,
                    CenterAddress = _context.CenterAddress,
                    CenterAddressEtc = _context.CenterAddressExtra,
                    CenterPhone = _context.CenterPhoneNumber,
                    CenterLogoImgSrc = _context.CenterLogoPath,
                };
            }

            // If the values are unchanged, the window closes without touching settings, the stored
            // center or the parent window.
            if (_account.Equals(newAccount))
            {
                this.Close();
                return;
            }

            // These are in-memory setting changes. Nothing is persisted until Save() runs after
            // the stored center update.
            Properties.Settings.Default.CenterId = newAccount.CenterId;
            Properties.Settings.Default.CenterName = newAccount.CenterName;
            Properties.Settings.Default.CenterEmail = newAccount.CenterEmail;
            Properties.Settings.Default.CenterAddress = newAccount.CenterAddress;
            Properties.Settings.Default.CenterAddressEtc = newAccount.CenterAddressEtc;
            Properties.Settings.Default.CenterPhone = newAccount.CenterPhone;
            Properties.Settings.Default.CenterLogoPath = newAccount.CenterLogoImgSrc;

            // 상단 운동 자동 기록 팝업 창 내 이글램 관련 URL, ID 등을 수정할 수 입력 창 추가 건.
            if (Properties.Settings.Default.IsExternalEgymMode == 1 || Properties.Settings.Default.IsExternalEgym20Mode == 1 || Properties.Settings.Default.IsExternalMilonMode == 1)
            {
                Properties.Settings.Default.CenterEgymURL = newAccount.CenterEgymURL;
                Properties.Settings.Default.CenterBasicAuth = newAccount.CenterBasicAuth;
            }

            // 로컬 센터 계정(center.json)에도 저장 : 다음 로그인의 SignIn, Center.Find 가 읽는다.
            ((App)System.Windows.Application.Current).BraledorRestClient.Center.Update(_account.CenterId, new System.Collections.Generic.Dictionary<string, object>
            {
                ["centerId"] = newAccount.CenterId,
                ["centerName"] = newAccount.CenterName,
                ["centerAddress"] = newAccount.CenterAddress,
                ["centerAddressEtc"] = newAccount.CenterAddressEtc,
                ["centerPhone"] = newAccount.CenterPhone,
                ["centerEmail"] = newAccount.CenterEmail,
                ["centerLogoImgSrc"] = newAccount.CenterLogoImgSrc,
                ["centerEgymURL"] = newAccount.CenterEgymURL,
                ["centerBasicAuth"] = newAccount.CenterBasicAuth
            });
            // AccountId is the new ID in lower case, e.g. "Gym01" becomes "gym01". Save() persists
            // every setting assigned above in one call.
            Properties.Settings.Default.AccountId = newAccount.CenterId.ToLower();
            Properties.Settings.Default.Save();

            var context = (ApplicationContext)System.Windows.Application.Current.Resources["UserApplicationContext"];
            // The data handler receives newAccount, not _account, so listeners see the edited
            // values.
            context.DataHandlerInstance.OnUpdate(newAccount);

            // Only the first enabled mode is rebuilt, checked in the order Egym, Egym20, Milon,
            // which matches the condition that added the URL and auth fields.
            if (Properties.Settings.Default.IsExternalEgymMode == 1)
            {
                braledorWindow.CreateEGym();
            }
            else if (Properties.Settings.Default.IsExternalEgym20Mode == 1)
            {
                braledorWindow.CreateEGym20();
            }
			else if (Properties.Settings.Default.IsExternalMilonMode == 1)
            {
                braledorWindow.CreateMilon();
            }

            // The flag is set on every saved change, even when no external mode is on.
            braledorWindow.IsReloadResultSheet = true;

            this.Close();
        }

        // 정상값 입력 확인 체크
        private bool IsValid(DependencyObject obj)
        {
            // Returns true only when neither obj nor any logical descendant reports a validation
            // error. OfType skips non-dependency children such as plain strings, which cannot
            // carry errors.
            return !Validation.GetHasError(obj) && LogicalTreeHelper.GetChildren(obj).OfType<DependencyObject>().All(IsValid);
        }

        private void CenterView_OnClosed(object sender, EventArgs e)
        {
            // ParentWindow must be set before this window closes, since it is used here without a
            // null check.
            ParentWindow.IsEnabled = true;
        }

        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The text goes to the rule before UpdateSource, so the rule checks the current text when
        /// the binding pushes it. The ?. skips the push when the box has no binding.
        /// </summary>
        private void CenterIdInputBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleCenterId.CenterIdText = textBox?.Text;
            this.CenterIdInputBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        private void CenterNameBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleCenterName.CenterNameText = textBox?.Text;
            this.CenterNameBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        private void CenterAddressBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleCenterAddress.CenterAddressText = textBox?.Text;
            this.CenterAddressBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        private void PhoneNumberBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRulePhoneNumber.PhoneNumberText = textBox?.Text;
            this.PhoneNumberBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        /// <summary>
        /// The two email handlers write straight to the view model with no rule. The save path
        /// joins the parts only when both are non-empty.
        /// </summary>
        private void EmailAccountInputBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _context.CenterEmailAccount = textBox?.Text;
        }

        private void EmailDomainInputBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _context.CenterEmailDomain = textBox?.Text;
        }

        private void CancelButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// This releases the Topmost set in the constructor on the first mouse press, so other
        /// windows can cover this one.
        /// </summary>
        private void MetroWindow_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.Topmost = false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Topmost = false;
        }
        private void CenterEgymURLInputBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
        }
        private void CenterBasicAuthInputBox_OnTextChanged(object sender, TextChangedEventArgs e)
        {
        }        
    }
}
