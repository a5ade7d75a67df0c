/*
 * Lets the user view and edit DICOM server and metadata settings kept in the application Settings,
 * and run an echo test against the server. On Loaded it copies each setting into a private field
 * and then into text boxes, a check box and four combo box indexes. Save shows a confirmation
 * alert in the named dialog host, and that alert's OK handler reads the controls back into the
 * same fields, writes and persists them, and closes the host. The text-changed handler pushes text
 * into the bindings and feeds the IP validation rule. The echo handlers read the address, port, AE
 * title and call fields from the boxes, run BitmapToDicom.Call_EchoClinet, then show the result
 * message kept in a global.
 */
using System;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Util;
using Braledor.Io;
using MaterialDesignThemes.Wpf;
using Braledor.Manager.Properties;
using System.Net.Sockets;

namespace Braledor.Manager.Views.Popup.Measurement
{
    /// <summary>
    /// SettingInterfaceDicom
    /// </summary>
    public partial class SettingInterfaceDicom : UserControl
    {
        /// <summary>
        /// Rule attached to the txtServerIP binding and found in the constructor;
        /// txtBox_TextChanged hands it the current text so it can validate the address.
        /// </summary>
        private readonly ValidationRuleIPAddress _validationRuleIPAddress;
        /// <summary>
        /// Staging copies of the settings, filled on Loaded and overwritten on OK; the transfer
        /// flag is 1 when the check box is checked and 0 otherwise.
        /// </summary>
        private int       nDicomServerDataTrans;
        private string    sDicomServerIP;
        private string    sDicomServerPort;
        private string    sDicomServerAETitle;
        private string    sDicomServerCall;
        /// <summary>
        /// These four hold zero-based combo box SelectedIndex values rather than text.
        /// </summary>
        private int       nDicomStudyDate;
        private int       nDicomStudyTime;
        private int       nDicomContentDate;
        private int       nDicomContentTime;
        private string    sDicomAccessionNumber;
        private string    sDicomImplementationVersionName;
        private string    sDicomModality;
        private string    sDicomConversionType;
        private string    sDicomManufacturer;
        private string    sDicomStudyDescription;
        private string    sDicomSourceApplicationEntityTitle;

        public static System.Windows.Forms.Cursor WaitCursor { get; }

        public SettingInterfaceDicom()
        {
            InitializeComponent();
            // The view model becomes the DataContext the bindings resolve against, and the rule
            // lookup follows InitializeComponent because txtServerIP exists only after it; the as
            // cast leaves the field null if the rule found is of another type.
            var viewmodel = new SettingInterfaceDicomViewModel();
            DataContext = viewmodel;
            _validationRuleIPAddress = ManagerCommon.GetValidationRule(txtServerIP) as ValidationRuleIPAddress;
        }
       
        private void SettingInterfaceDicom_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings are reread on every load, so reopening the control shows the last saved
            // values and drops any edits that were not saved.
            nDicomServerDataTrans             = Settings.Default.DicomServerDataTrans;
            sDicomServerIP                    = Settings.Default.DicomServerIP;
            sDicomServerPort                  = Settings.Default.DicomServerPort;
            sDicomServerAETitle               = Settings.Default.DicomServerAETitle;
            sDicomServerCall                  = Settings.Default.DicomServerCall;
            nDicomStudyDate                   = Settings.Default.DicomStudyDate;
            nDicomStudyTime                   = Settings.Default.DicomStudyTime;
            nDicomContentDate                 = Settings.Default.DicomContentDate;
            nDicomContentTime                 = Settings.Default.DicomContentTime;
            sDicomAccessionNumber             = Settings.Default.DicomAccessionNumber;
            sDicomImplementationVersionName   = Settings.Default.DicomImplementationVersionName;
            sDicomModality                    = Settings.Default.DicomModality;
            sDicomConversionType              = Settings.Default.DicomConversionType;
            sDicomManufacturer                = Settings.Default.DicomManufacturer;
            sDicomStudyDescription            = Settings.Default.DicomStudyDescription;
            sDicomSourceApplicationEntityTitle = Settings.Default.DicomSourceApplicationEntityTitle;

            // Only exactly 1 checks the box; any other stored value, such as 0 or 2, leaves it
            // unchecked.
            if ( nDicomServerDataTrans == 1 )
            {
                chkDicomServerUsed.IsChecked = true;
            }
            else
            {
                chkDicomServerUsed.IsChecked = false;
            }

            txtServerIP.Text                  = sDicomServerIP;
            txtServerPort.Text                = sDicomServerPort;
            txtServerAETitle.Text             = sDicomServerAETitle;
            txtServerCall.Text                = sDicomServerCall;
            // Stored ints go straight into SelectedIndex, so item order in each combo box must
            // stay in step with saved values; a saved 2 selects the third item.
            cmbStudyDate.SelectedIndex        = nDicomStudyDate;
            cmbStudyTime.SelectedIndex        = nDicomStudyTime;
            cmbContentDate.SelectedIndex      = nDicomContentDate;
            cmbContentTime.SelectedIndex      = nDicomContentTime;
            txtAccessionNumber.Text           = sDicomAccessionNumber;
            txtVersion.Text                   = sDicomImplementationVersionName;
            txtModality.Text                  = sDicomModality;
            txtConversionType.Text            = sDicomConversionType;
            txtManufacturer.Text              = sDicomManufacturer;
            txtStudyDescription.Text          = sDicomStudyDescription;
            txtAppTitle.Text                  = sDicomSourceApplicationEntityTitle;

            // Layout tweaks by language tag: ru-RU shrinks two title labels to 14 and zeroes their
            // top margin, fr-FR shrinks a different pair to 14.
            if (Settings.Default.LanguageTag.Equals("ru-RU"))
            {
                TitleDicomStudyDescription.FontSize     = 14;
                TitleDicomSourceApplicationEntityTitle.FontSize = 14;

                // Thickness is a struct, so it is copied, its Top set to 0, and assigned back;
                // both labels receive the study description label's margin, so the other title
                // also takes that label's left, right and bottom values.
                var margin = TitleDicomStudyDescription.Margin;
                margin.Top                              = 0;
                TitleDicomStudyDescription.Margin       = margin;
                TitleDicomSourceApplicationEntityTitle.Margin   = margin;
            }
            else if (Settings.Default.LanguageTag.Equals("fr-FR"))
            {
                TitleDicomImplementationVersionName.FontSize= 14;
                TitleDicomSourceApplicationEntityTitle.FontSize = 14;
            }
        }

        private async void Dicom_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            // Clicking Save only asks for confirmation; settings are written only when the alert's
            // OK button runs OkClosingEventHandler.
            var view = new Alert.Alert(Properties.Resources.Save, Properties.Resources.SavetheChangedInfo);
            view.ButtonOkEnable(true);
            view.ButtonCancelEnable(true);

            // A new alert is built on each click, so the handler is attached once per alert
            // instance.
            view.btnOK.Click += OkClosingEventHandler;
            // The identifier must match the DialogHost named in the XAML; the await lasts until
            // that dialog closes.
            await DialogHost.Show(view, "InterfaceSetDicomDialogHost");

        }

        private void OkClosingEventHandler(object sender, RoutedEventArgs eventArgs)
        {

            // IsChecked is a bool?, so a null (indeterminate) state counts as unchecked and stores
            // 0.
            if (chkDicomServerUsed.IsChecked == true)
            {
                nDicomServerDataTrans = 1;
            }
            else
            {
                nDicomServerDataTrans = 0;
            }
            // Text is saved exactly as typed; the port stays a string and is not parsed here.
            sDicomServerIP                    = txtServerIP.Text            ;
            sDicomServerPort                  = txtServerPort.Text          ;
            sDicomServerAETitle               = txtServerAETitle.Text       ;
            sDicomServerCall                  = txtServerCall.Text          ;
            nDicomStudyDate                   = cmbStudyDate.SelectedIndex  ;
            nDicomStudyTime                   = cmbStudyTime.SelectedIndex  ;
            nDicomContentDate                 = cmbContentDate.SelectedIndex ;
            nDicomContentTime                 = cmbContentTime.SelectedIndex ;
            sDicomAccessionNumber             = txtAccessionNumber.Text     ;
            sDicomImplementationVersionName   = txtVersion.Text             ;
            sDicomModality                    = txtModality.Text            ;
            sDicomConversionType              = txtConversionType.Text      ;
            sDicomManufacturer                = txtManufacturer.Text        ;
            sDicomStudyDescription            = txtStudyDescription.Text    ;
            sDicomSourceApplicationEntityTitle = txtAppTitle.Text            ;

            Settings.Default.DicomServerDataTrans               = nDicomServerDataTrans    ;
            Settings.Default.DicomServerIP                      = sDicomServerIP          ;
            Settings.Default.DicomServerPort                    = sDicomServerPort        ;
            Settings.Default.DicomServerAETitle                 = sDicomServerAETitle     ;
            Settings.Default.DicomServerCall                    = sDicomServerCall        ;
            Settings.Default.DicomStudyDate                     = nDicomStudyDate          ;
            Settings.Default.DicomStudyTime                     = nDicomStudyTime          ;
            Settings.Default.DicomContentDate                   = nDicomContentDate        ;
            Settings.Default.DicomContentTime                   = nDicomContentTime        ;
            Settings.Default.DicomAccessionNumber               = sDicomAccessionNumber   ;
            Settings.Default.DicomImplementationVersionName     = sDicomImplementationVersionName;
            Settings.Default.DicomModality                      = sDicomModality          ;
            Settings.Default.DicomConversionType                = sDicomConversionType    ;
            Settings.Default.DicomManufacturer                  = sDicomManufacturer      ;
            Settings.Default.DicomStudyDescription              = sDicomStudyDescription  ;
            Settings.Default.DicomSourceApplicationEntityTitle  = sDicomSourceApplicationEntityTitle;
            // Save writes the values to the settings store; without it they would last only for
            // this run.
            Settings.Default.Save();

            // The close runs through the control's Dispatcher, and the IsOpen check skips the
            // assignment when the host has already closed.
            Dispatcher.Invoke(() =>
            {
                if (InterfaceSetDicomDialogHost.IsOpen)
                {
                    InterfaceSetDicomDialogHost.IsOpen = false;
                }
            });
        }


        private void StudyDateOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void StudyTimeOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        private void ContentDateOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void ContentTimeOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void txtBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // One handler serves several text boxes and tells them apart by Name, compared in
            // lower case so casing in the XAML name does not matter.
            var txtBox = sender as TextBox;
            try
            {
                if (txtBox.Name.ToLower().Equals("txtserverip"))
                {
                    _validationRuleIPAddress.IPNumberText = txtBox?.Text;
                }
                // UpdateSource pushes the text to the view model on each change instead of waiting
                // for the binding's own update trigger.
                txtBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reads the same server fields as the echo button and builds the same IP, port and AE
        /// title summary text.
        /// </summary>
        private async void DialogClosingDicomEchoEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            string _DicomServerIP, _DicomServerPort, _DicomServerCall, _DicomServerAETitle;
            string printinfo;

            _DicomServerIP     = txtServerIP.Text;

            _DicomServerPort   = txtServerPort.Text.ToString();
            // int.Parse throws FormatException for a non-numeric port such as "104a".
            int iPort          = (int)int.Parse(_DicomServerPort);

            _DicomServerAETitle = txtServerAETitle.Text;
            _DicomServerCall    = txtServerCall.Text;

            printinfo = "Server IP : " + _DicomServerIP + Environment.NewLine + "Server Port : " + iPort + Environment.NewLine + "AE Title : " + _DicomServerAETitle + Environment.NewLine;
        }

        private async void dicomEchoButton_Click(object sender, RoutedEventArgs e)
        {
            string _DicomServerIP, _DicomServerPort, _DicomServerCall, _DicomServerAETitle;
            string strDicomEchoTestNotice, printinfo;

            _DicomServerIP     = txtServerIP.Text.ToString();

            _DicomServerPort   = txtServerPort.Text.ToString();
            // A non-numeric port ends the click with no message; TryParse still accepts values
            // outside the TCP port range, such as 70000 or -1.
            if (!int.TryParse(_DicomServerPort, out int iPort))
            {
                return;
            }

            _DicomServerAETitle = txtServerAETitle.Text.ToString();
            _DicomServerCall    = txtServerCall.Text.ToString();

            // The summary lists IP, port and AE title, one per line, and is shown above the
            // question; only a Yes answer runs the echo.
            printinfo   = "Server IP : " + _DicomServerIP + Environment.NewLine + "Server Port : " + iPort + Environment.NewLine + "AE Title : " + _DicomServerAETitle + Environment.NewLine;
            strDicomEchoTestNotice = "Do you want to do the ECHO test?";

            if (System.Windows.MessageBox.Show(printinfo + strDicomEchoTestNotice, "ECHO", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                try
                {
                    BitmapToDicom btd   = new BitmapToDicom() ;
                    // The echo result is not returned by the call; it is read afterwards from the
                    // global Get_DicomResultMsg, so the message shown is whatever the echo left
                    // there.
                    await btd.Call_EchoClinet(_DicomServerIP, iPort, false, _DicomServerAETitle, _DicomServerCall, printinfo);
                    string strResult    = Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_DicomResultMsg();

                    Logger.Instance.WriteLogInfo("Dicom Server ECHO" ,strResult);
                    System.Windows.MessageBox.Show(Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_DicomResultMsg(), "ECHO", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    
                }
                catch(SocketException ex)
                {
                    Logger.Instance.WriteLogInfo("Dicom Server ECHO => SocketException ex" ,ex.ToString());
                }
            }

        }

        /// <summary>
        /// Public entry that runs the echo without asking, passing the caller's string where the
        /// button passes its summary text.
        /// </summary>
        public async void Call_DicomEhco(string str)
        {
            string _DicomServerIP     = txtServerIP.Text;
            // The port is parsed before the try block, so a non-numeric port throws
            // FormatException here rather than being caught below.
            int iPort                 = int.Parse(txtServerPort.Text);
            string _DicomServerAETitle = txtServerAETitle.Text;
            string _DicomServerCall    = txtServerCall.Text;

            try
            {
                BitmapToDicom btd = new BitmapToDicom();
                await btd.Call_EchoClinet(_DicomServerIP, iPort, false, _DicomServerAETitle, _DicomServerCall, str);
                System.Windows.MessageBox.Show(Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_DicomResultMsg(), "ECHO", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (SocketException)
            {
            }
        }
 
        private void ThirdButton_Click(object sender, RoutedEventArgs e)
        {

        }

    }
}
