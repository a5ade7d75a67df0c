/*
 * A window for editing the center's account details. Assigning Center stores the loaded record and
 * sets up the ID rule from it. Each text-changed handler pushes the typed text into a cached rule
 * or into the view model, and then updates the binding source. OK opens a confirmation dialog, and
 * its OK click runs the save: it validates the logical tree, builds a new Center, and if it
 * differs it writes settings, updates the REST client, notifies the data handler and refreshes the
 * parent. Center and ParentWindow must be set before the save and cancel paths run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Braledor.Api.Model;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;

namespace Braledor.Manager.Views.Center
{
  /// <summary>
  /// CenterView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class CenterView
  {
    #region Fields

    /// <summary>
    /// The loaded center; the save and cancel paths call Equals on it, so Center must be assigned
    /// before either runs.
    /// </summary>
    private Api.Model.Center _account;
    public Api.Model.Center Center
    {
      get { return _account; }
      set
      {
        _account = value;
        // Fills CenterLogoImgSrc, which is the logo field that both comparison objects set, from
        // CenterLogoImg.
        _account.CenterLogoImgSrc = _account.CenterLogoImg;

        var ruleCenterId = CenterIdInputBox.GetBindingExpression(TextBox.TextProperty)?.ParentBinding?.ValidationRules.First() as ValidationRuleCenterId;
        // If the ID box's first rule is not a ValidationRuleCenterId, the setter returns here; the
        // record and the logo copy are already stored.
        if (ruleCenterId == null)
          return;

        ruleCenterId.ExceptCenterId = _account.CenterId;
      }
    }
    private readonly CenterJoinViewModel _context;
    /// <summary>
    /// The save and cancel paths do nothing while this is null, but CenterView_OnClosed
    /// dereferences it without a check.
    /// </summary>
    public BraledorWindow ParentWindow;

    /// <summary>
    /// Rules cached once so the text-changed handlers can hand them the current text; each one is
    /// null if its box's first rule has another type.
    /// </summary>
    private readonly ValidationRuleCenterId _validationRuleCenterId;
    private readonly ValidationRuleCenterName _validationRuleCenterName;
    private readonly ValidationRuleCenterAddress _validationRuleCenterAddress;
    private readonly ValidationRulePhoneNumber _validationRulePhoneNumber;

    #endregion

    public CenterView()
    {
      InitializeComponent();
      // Starts above other windows; MetroWindow_MouseDown and Button_Click turn this off.
      Topmost = true;
      _context = new CenterJoinViewModel();
      DataContext = _context;

      _context.AccoutBoxBinding = EmailAccountInputBox.GetBindingExpression(TextBox.TextProperty);
      _context.DomainBoxBinding = EmailDomainInputBox.GetBindingExpression(TextBox.TextProperty);

      _validationRuleCenterId = ManagerCommon.GetValidationRule(CenterIdInputBox) as ValidationRuleCenterId;
      _validationRuleCenterName = ManagerCommon.GetValidationRule(CenterNameBox) as ValidationRuleCenterName;
      _validationRuleCenterAddress = ManagerCommon.GetValidationRule(CenterAddressBox) as ValidationRuleCenterAddress;
      _validationRulePhoneNumber = ManagerCommon.GetValidationRule(PhoneNumberBox) as ValidationRulePhoneNumber;
      // Per-language title font sizes; any tag not listed keeps the XAML sizes. ru-RU changes four
      // labels and drops the logo label to 10.0, while tr-TR and it-IT only set the logo label to
      // 12.5.
      if (Properties.Settings.Default.LanguageTag.Equals("es-ES"))
      {
        TitleId.FontSize = 12.5;
        TitleCenterEmail.FontSize = 12.5;
        TitleLogoText.FontSize = 12.5;
      }
      else if (Properties.Settings.Default.LanguageTag.Equals("ru-RU"))
      {
        TitleId.FontSize = 12.5;
        TitleCenterName.FontSize = 12.5;
        TitleCenterEmail.FontSize = 12.5;
        TitleLogoText.FontSize = 10.0;
      }
      else if (Properties.Settings.Default.LanguageTag.Equals("tr-TR"))
      {
        TitleLogoText.FontSize = 12.5;
      }
      else if (Properties.Settings.Default.LanguageTag.Equals("pl-PL"))
      {
        TitleLogoText.FontSize = 10.0;
      }
      else if (Properties.Settings.Default.LanguageTag.Equals("it-IT"))
      {        
        TitleLogoText.FontSize = 12.5;
      }
      else if (Properties.Settings.Default.LanguageTag.Equals("fr-FR"))
      {
        TitleId.FontSize = 12.5;
        TitleCenterEmail.FontSize = 12.5;
        TitleLogoText.FontSize = 12.5;  
      }
      else if (Properties.Settings.Default.LanguageTag.Equals("pt-PT"))
      {
        TitleId.FontSize = 12.5;
        TitleCenterEmail.FontSize = 12.5;
        TitleLogoText.FontSize = 12.5;  
      }
      else if (Properties.Settings.Default.LanguageTag.Equals("nl-NL"))
      {
        TitleId.FontSize = 12.5;
        TitleCenterEmail.FontSize = 12.5;
        TitleLogoText.FontSize = 12.5;        
      }

    }

    private async void OkButtonOnClick(object sender, RoutedEventArgs e)
    {
      // The save does not run after the await; it runs from the alert's OK click, which is wired
      // to CenterChangeClosingEventHandler.
      var view = new Alert(Properties.Resources.Save, Properties.Resources.SavetheChangedInfo);
      view.ButtonOkEnable(true);
      view.ButtonCancelEnable(true);
      view.btnOK.Click += CenterChangeClosingEventHandler;
      await MaterialDesignThemes.Wpf.DialogHost.Show(view, "CenterViewHost");
    }

    private void CenterChangeClosingEventHandler(Object o, RoutedEventArgs args)
    {
      var parentWindow = ParentWindow;
      if (parentWindow == null)
        return;

      // Any element in the window's logical tree with a validation error ends the save here, and
      // the window stays open.
      if (!IsValid(this))
        return;

      // The email is joined only when both parts are non-empty, e.g. account "a" and domain "b"
      // give "a@b"; if either part is empty, an empty string is saved.
      var centerEmail = string.IsNullOrEmpty(_context.CenterEmailAccount) || string.IsNullOrEmpty(_context.CenterEmailDomain)
        ? string.Empty
        : $"{_context.CenterEmailAccount}@{_context.CenterEmailDomain}";

      var newCenter = new Api.Model.Center()
      {
        CenterId = _context.CenterId,
        CenterName = _context.CenterName,
        CenterEmail = centerEmail,
        CenterAddress = _context.CenterAddress,
        CenterAddressEtc = _context.CenterAddressExtra,
        CenterPhone = _context.CenterPhoneNumber,
        CenterLogoImgSrc = _context.CenterLogoPath,
      };
      // Center's Equals decides whether anything changed; if nothing did, the window closes
      // without touching the settings or calling the client.
      if (_account.Equals(newCenter))
      {
        Close();
        return;
      }

      // The client update below is addressed by _account.CenterId, the ID before editing, while
      // every stored value comes from the new record.
      Properties.Settings.Default.CenterId = newCenter.CenterId;
      Properties.Settings.Default.CenterName = newCenter.CenterName;
      Properties.Settings.Default.CenterEmail = newCenter.CenterEmail;
      Properties.Settings.Default.CenterAddress = newCenter.CenterAddress;
      Properties.Settings.Default.CenterAddressEtc = newCenter.CenterAddressEtc;
      Properties.Settings.Default.CenterPhone = newCenter.CenterPhone;
      Properties.Settings.Default.CenterLogoPath = newCenter.CenterLogoImgSrc;
      // 로컬 센터 계정(center.json)에도 저장 : 다음 로그인의 SignIn, Center.Find 가 읽는다.
      ((App)Application.Current).BraledorRestClient.Center.Update(_account.CenterId, new Dictionary<string, object>
      {
        ["centerId"] = newCenter.CenterId,
        ["centerName"] = newCenter.CenterName,
        ["centerAddress"] = newCenter.CenterAddress,
        ["centerAddressEtc"] = newCenter.CenterAddressEtc,
        ["centerPhone"] = newCenter.CenterPhone,
        ["centerEmail"] = newCenter.CenterEmail,
        ["centerLogoImgSrc"] = newCenter.CenterLogoImgSrc
      });
      // AccountId is the new ID lowercased with the current culture, and only this Save call
      // persists the settings written above.
      Properties.Settings.Default.AccountId = newCenter.CenterId.ToLower();
      Properties.Settings.Default.Save();

      ((ApplicationContext)Application.Current.Resources["UserApplicationContext"]).DataHandlerInstance.OnUpdate(newCenter);
      // These checks are exclusive: if several flags are 1, only the first one in the order EGym,
      // EGym 2.0, Milon is recreated.
      if (Properties.Settings.Default.IsExternalEgymMode == 1)
      {
        parentWindow.CreateEGym();
      }

      else if (Properties.Settings.Default.IsExternalEgym20Mode == 1)
      {
        parentWindow.CreateEGym20();
      }
      else if (Properties.Settings.Default.IsExternalMilonMode == 1)
      {
        parentWindow.CreateMilon();
      }

      parentWindow.IsReloadResultSheet = true;
      Close();
    }

    /// <summary>
    /// Recursive check: an object is valid when it has no error and every DependencyObject among
    /// its logical children is valid; OfType skips children such as plain strings.
    /// </summary>
    private bool IsValid(DependencyObject obj)
    {
      return !Validation.GetHasError(obj) &&
             LogicalTreeHelper.GetChildren(obj)
               .OfType<DependencyObject>()
               .All(IsValid);
    }

    /// <summary>
    /// Dereferences ParentWindow without a null check, so the window needs a parent to close
    /// cleanly.
    /// </summary>
    private void CenterView_OnClosed(object sender, EventArgs e)
    {
      ParentWindow.IsEnabled = true;

    }

    private void CloseButton_OnClick(object sender, RoutedEventArgs e)
    {
      ButtonCancelClose_Click();
    }
    /// <summary>
    /// Rebuilds a Center from the saved settings plus the view model's current logo path, so only a
    /// logo change can differ here. In that case only the logo path is persisted, and then the same
    /// notify, recreate and reload steps as the save run.
    /// </summary>
    private void ButtonCancelClose_Click()
    {
      var parentWindow = ParentWindow;
      if (parentWindow == null)
        return;

      var centerNew = new Api.Model.Center
      {
        CenterId = Properties.Settings.Default.CenterId,
        CenterName = Properties.Settings.Default.CenterName,
        CenterEmail = Properties.Settings.Default.CenterEmail,
        CenterAddress = Properties.Settings.Default.CenterAddress,
        CenterAddressEtc = Properties.Settings.Default.CenterAddressEtc,
        CenterPhone = Properties.Settings.Default.CenterPhone,
        CenterLogoImgSrc = _context.CenterLogoPath,
      };

      if (_account.Equals(centerNew))
      {
        Close();
        return;
      }

      Properties.Settings.Default.CenterLogoPath = centerNew.CenterLogoImgSrc;
      Properties.Settings.Default.Save();

      ((ApplicationContext)Application.Current.Resources["UserApplicationContext"]).DataHandlerInstance.OnUpdate(centerNew);
      if (Properties.Settings.Default.IsExternalEgymMode == 1)
      {
        parentWindow.CreateEGym();
      }

      else if (Properties.Settings.Default.IsExternalEgym20Mode == 1)
      {
        parentWindow.CreateEGym20();
      }
      else if (Properties.Settings.Default.IsExternalMilonMode == 1)
      {
        parentWindow.CreateMilon();
      }

      parentWindow.IsReloadResultSheet = true;
      Close();
    }

    /// <summary>
    /// The rule receives the raw text before UpdateSource, so it already holds that text when the
    /// binding validates and writes the value to the view model.
    /// </summary>
    private void CenterIdInputBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
      var textBox = sender as TextBox;
      _validationRuleCenterId.CenterIdText = textBox?.Text;
      CenterIdInputBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
    }

    private void CenterNameBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
      var textBox = sender as TextBox;
      _validationRuleCenterName.CenterNameText = textBox?.Text;
      CenterNameBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
    }

    private void CenterAddressBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
      var textBox = sender as TextBox;
      _validationRuleCenterAddress.CenterAddressText = textBox?.Text;
      CenterAddressBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
    }

    private void PhoneNumberBox_OnTextChanged(object sender, TextChangedEventArgs e)
    {
      var textBox = sender as TextBox;
      _validationRulePhoneNumber.PhoneNumberText = textBox?.Text;
      PhoneNumberBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
    }

    /// <summary>
    /// The email parts go straight to the view model with no rule update; the save joins them
    /// later.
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
      ButtonCancelClose_Click();
    }

    /// <summary>
    /// After the first click, the window no longer stays above other windows.
    /// </summary>
    private void MetroWindow_MouseDown(object sender, MouseButtonEventArgs e)
    {
      Topmost = false;
    }

    /// <summary>
    /// Clears Topmost in the same way as MetroWindow_MouseDown.
    /// </summary>
    private void Button_Click(object sender, RoutedEventArgs e)
    {
      Topmost = false;
    }

    /// <summary>
    /// Nothing runs on load; all setup happens in the constructor.
    /// </summary>
    private void MetroWindow_Loaded(object sender, RoutedEventArgs e)
    {   
     }
  }
}
