/*
 * A WPF popup window takes typed-in measurement values and checks them against validation rules.
 * The constructor looks up one validation rule for each named text box. The Save and Send buttons
 * each open a confirmation alert in the window's own DialogHost, and the matching handler is
 * attached to that alert's OK button. While the user types, each text box's binding is pushed to
 * its source. When a box gains focus, its whole text is selected.
 */
using System;
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Home;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Threading;
using Braledor.Util;
using MahApps.Metro.Controls;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.Popup.Measurement
{
   public partial class AddTalvoMexData : MetroWindow
   {
      /// <summary>
      /// The send handler only acts, including closing this window, when this is non-null.
      /// </summary>
      private BraledorWindow ParentWindow;

      /// <summary>
      /// Each rule field is filled once in the constructor from the matching text box; because of
      /// the `as` casts, a field stays null if the rule found has a different type.
      /// </summary>
      private readonly ValidationDicomNumber _validationRuleTalvoMexSystolic;
      private readonly ValidationDicomNumber _validationRuleTalvoMexDiastolic;
      private readonly ValidationDicomNumber _validationRuleTalvoMexPulse;
      private readonly ValidationDicomNumber _validationRuleTalvoMexSmokerlyzerCO;
      /// <summary>
      /// This box has a different rule type from the others, and it is the only rule that the
      /// TextChanged handler feeds text into.
      /// </summary>
      private readonly ValidationRuleNumberData _validationRuleTalvoMexSmokerlyzerCOHb;
      private readonly ValidationDicomNumber _validationRuleTalvoMexPulseOximeterSPO2;
      private readonly ValidationDicomNumber _validationRuleTalvoMexPulseOximeterRate;

      public AddTalvoMexData(Api.Model.Analysis _analysis)
      {
         // This must run before the lookups below, because it creates the named text boxes they
         // read.
         InitializeComponent();
         _validationRuleTalvoMexSystolic = ManagerCommon.GetValidationRule(TalvoMex_Systolic) as ValidationDicomNumber;
         _validationRuleTalvoMexDiastolic = ManagerCommon.GetValidationRule(TalvoMex_Diastolic) as ValidationDicomNumber;
         _validationRuleTalvoMexPulse = ManagerCommon.GetValidationRule(TalvoMex_Pulse) as ValidationDicomNumber;
         _validationRuleTalvoMexSmokerlyzerCO = ManagerCommon.GetValidationRule(TalvoMex_SmokerlyzerCO) as ValidationDicomNumber;
         _validationRuleTalvoMexSmokerlyzerCOHb = ManagerCommon.GetValidationRule(TalvoMex_SmokerlyzerCOHb) as ValidationRuleNumberData;
         _validationRuleTalvoMexPulseOximeterSPO2 = ManagerCommon.GetValidationRule(TalvoMex_PulseOximeterSPO2) as ValidationDicomNumber;
         _validationRuleTalvoMexPulseOximeterRate = ManagerCommon.GetValidationRule(TalvoMex_PulseOximeterRate) as ValidationDicomNumber;
      }

      public void SetAnalysis(Api.Model.Analysis _analysis, BraledorWindow _parentWindow)
      {
      }

      private void AddTalvoMexData_Loaded(object sender, RoutedEventArgs e)
      {
      }

      private void AddMeasureData_KeyDown(object sender, KeyEventArgs e)
      {
         var key = e.Key;
      }

      private async void MeasureData_Save_Button_Click(object sender, RoutedEventArgs e)
      {
         // The save work is attached to the OK button's Click, so it runs when OK is pressed, not
         // from the awaited dialog result.
         var saveMessage = new Alert.Alert(Properties.Resources.Save, Properties.Resources.SavetheChangedInfo);
         saveMessage.ButtonOkEnable(true);
         saveMessage.ButtonCancelEnable(true);
         saveMessage.btnOK.Click += MeasureData_SaveEventHandler;
         // The identifier must match a DialogHost that is loaded in this window, or
         // DialogHost.Show cannot find a host.
         var result = await DialogHost.Show(saveMessage, "AddMeasurementDataDialogHost");
      }

      private void MeasureData_SaveEventHandler(object sender, RoutedEventArgs eventArgs)
      {

      }

      private async void MeasureData_Send_Button_Click(object sender, RoutedEventArgs e)
      {
         // This uses the same confirmation pattern as Save, with a send question and the send
         // handler on OK.
         var saveMessage = new Alert.Alert(Properties.Resources.Save, Properties.Resources.OnFitTransDataQuestion);
         saveMessage.ButtonOkEnable(true);
         saveMessage.ButtonCancelEnable(true);
         saveMessage.btnOK.Click += MeasureData_SendEventHandler;
         var result = await DialogHost.Show(saveMessage, "AddMeasurementDataDialogHost");
      }

      private async void MeasureData_SendEventHandler(object sender, RoutedEventArgs eventArgs)
      {
         if (ParentWindow != null)
         {
            string message = string.Empty;
            // The parent's root dialog is closed first because a DialogHost that is already open
            // cannot show a second dialog.
            if (message != string.Empty)
            {
               if (ParentWindow.RootDialogHost.IsOpen) ParentWindow.RootDialogHost.IsOpen = false;
               var alert = new Alert.Alert(Properties.Resources.Info, "ONFIT : " + message);
               alert.ButtonOkEnable(true);
               alert.ButtonCancelEnable(false);
               await DialogHost.Show(alert, "RootDialog");
            }

            // The window closes only after any alert above has been dismissed, because that Show
            // call is awaited.
            this.Close();
         }
      }

      private void txtNumberComma_TextChanged(object sender, TextChangedEventArgs e)
      {
         // If the sender is not a TextBox, textBox is null and the Name access throws; the empty
         // catch swallows this, so the binding update is skipped.
         var textBox = sender as TextBox;

         try
         {
            // Names are lower-cased before comparing, so "TalvoMex_Systolic" in XAML matches
            // "talvomex_systolic" here.
            if (textBox.Name.ToLower().Equals("talvomex_systolic"))
            {
            }
            else if (textBox.Name.ToLower().Equals("talvomex_diastolic"))
            {
            }
            else if (textBox.Name.ToLower().Equals("talvomex_pulse"))
            {
            }
            else if (textBox.Name.ToLower().Equals("talvomex_smokerlyzerco"))
            {
            }
            else if (textBox.Name.ToLower().Equals("talvomex_smokerlyzercohb"))
            {
               // The raw text is handed to the COHb rule before the binding source is updated
               // below.
               _validationRuleTalvoMexSmokerlyzerCOHb.ValueText = textBox?.Text;
            }
            else if (textBox.Name.ToLower().Equals("talvomex_pulseoximeterspo2"))
            {
            }
            else if (textBox.Name.ToLower().Equals("talvomex_pulseoximeterrate"))
            {
            }

            // Each text change is pushed to the bound source right away; the null-conditional
            // covers a box whose Text has no binding.
            var bindingExpression = textBox.GetBindingExpression(TextBox.TextProperty);
            bindingExpression?.UpdateSource();
         }
         catch
         { }
      }

      #region UI events

      private void AddTalvoMexData_OnClosed(object sender, System.EventArgs e)
      {
      }

      private void CloseButton_OnClick(object sender, RoutedEventArgs e)
      {
         Close();
      }

      /// <summary>
      /// Cancel, like the close button, shuts the window without calling either save or send
      /// handler.
      /// </summary>
      private void CancelButton_OnClick(object sender, RoutedEventArgs e)
      {
         Close();
      }

      private void txtNumberComma_GotFocus(object sender, RoutedEventArgs e)
      {
         // SelectAll is queued at ContextIdle so it runs after pending higher-priority input
         // handling, which could otherwise reset the selection made here.
         Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(delegate {
            ((TextBox)sender).SelectAll();
         }));
      }
      #endregion
   }
}
