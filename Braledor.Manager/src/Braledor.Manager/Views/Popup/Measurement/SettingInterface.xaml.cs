/*
 * Edits the measurement interface settings. On Loaded it copies the stored values from
 * Properties.Settings.Default into private fields and then into the text boxes, radio buttons,
 * check boxes and combo boxes. The Save button asks for confirmation in an Alert shown in the
 * "InterfaceSetDialogHost" host, and that Alert's OK button reads the controls back into the
 * fields and saves them. The fields are a staging copy shared by loading, folder browsing and
 * saving. Check box click handlers enforce two dependencies: the OK chart box needs text or CSV
 * output, and, when DicomUseFlag is 1, the DICOM box needs JPG.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Util;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.Popup.Measurement
{
    /// <summary>
    /// SettingInterface.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class SettingInterface : UserControl
    {
        /// <summary>
        /// Staging copy of the stored interface settings. Loading fills it from
        /// Properties.Settings.Default and saving fills it from the controls, so between those
        /// points it can differ from what the controls show.
        /// </summary>
        private string sInterfaceReadPath;
        private string sInterfaceWritePath;
        /// <summary>
        /// Read mode: 0, 1 or 2, matching the rbMemberReadNone, rbMemberReadSave and
        /// rbMemberReadTrans radio buttons. For any other stored value, the load code checks none
        /// of the three.
        /// </summary>
        private int    nInterfaceReadType;
        private bool   bInterfaceMeasuredFileText;
        private bool   bInterfaceMeasuredFileCsv;
        private bool   bInterfaceMeasuredFileJpg;
        private bool   bInterfaceMeasuredFileDicom;
        private bool   bInterfaceMeasuredFileOkChart;
        /// <summary>
        /// Selected indexes into the owning BraledorWindow's lstInterfaceName list, one per file
        /// name step. A combo box with no selection gives -1.
        /// </summary>
        private int    nInterfaceFileNameSep1;
        private int    nInterfaceFileNameSep2;
        private int    nInterfaceFileNameSep3;
        private int    nInterfaceFileNameSep4;
        private int    nInterfaceFileNameSep5;
        /// <summary>
        /// Index into the window's lstInterfaceSep list, read from the MarkFileName combo box.
        /// </summary>
        private int    nInterfaceFileNameSeparationMark;

        public SettingInterface()
        {
            InitializeComponent();

            // es-ES, ru-RU, de-DE and fr-FR shrink the same set of controls. pl-PL shrinks only
            // the five step combo boxes, and it-IT shrinks the path titles, the DICOM button and
            // the step boxes to 12.5. Any other tag keeps the sizes set in XAML.
            if (Properties.Settings.Default.LanguageTag.Equals("es-ES") ||
                Properties.Settings.Default.LanguageTag.Equals("ru-RU") ||
                Properties.Settings.Default.LanguageTag.Equals("de-DE"))
            {
                TitleSelectedPath1.FontSize = 10.0;
                TitleSelectedPath2.FontSize = 10.0;
                chkInterfaceMeasuredFileText.FontSize = 12.5;
                chkInterfaceMeasuredFileCsv.FontSize = 12.5;
                chkInterfaceMeasuredFileJpg.FontSize = 12.5;
                chkInterfaceMeasuredFileDicom.FontSize = 12.5;
                chkInterfaceMeasuredFileOkChart.FontSize = 12.5;
                InterfaceMeasuredFileDicomButton.FontSize = 12.5;
                Step1FileName.FontSize = 12.5;
                Step2FileName.FontSize = 12.5;
                Step3FileName.FontSize = 12.5;
                Step4FileName.FontSize = 12.5;
                Step5FileName.FontSize = 12.5;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("pl-PL"))
            {
                Step1FileName.FontSize = 12.5;
                Step2FileName.FontSize = 12.5;
                Step3FileName.FontSize = 12.5;
                Step4FileName.FontSize = 12.5;
                Step5FileName.FontSize = 12.5;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("it-IT"))
            {
                TitleSelectedPath1.FontSize = 12.5;
                TitleSelectedPath2.FontSize = 12.5;
                InterfaceMeasuredFileDicomButton.FontSize = 12.5;
                Step1FileName.FontSize = 12.5;
                Step2FileName.FontSize = 12.5;
                Step3FileName.FontSize = 12.5;
                Step4FileName.FontSize = 12.5;
                Step5FileName.FontSize = 12.5;
            }
            else if (Properties.Settings.Default.LanguageTag.Equals("fr-FR"))
            {
                TitleSelectedPath1.FontSize = 10.0;
                TitleSelectedPath2.FontSize = 10.0;
                chkInterfaceMeasuredFileText.FontSize = 12.5;
                chkInterfaceMeasuredFileCsv.FontSize = 12.5;
                chkInterfaceMeasuredFileJpg.FontSize = 12.5;
                chkInterfaceMeasuredFileDicom.FontSize = 12.5;
                chkInterfaceMeasuredFileOkChart.FontSize = 12.5;
                InterfaceMeasuredFileDicomButton.FontSize = 12.5;
                Step1FileName.FontSize = 12.5;
                Step2FileName.FontSize = 12.5;
                Step3FileName.FontSize = 12.5;
                Step4FileName.FontSize = 12.5;
                Step5FileName.FontSize = 12.5;
            }
            // The work list button starts hidden whatever the DICOM flag is.
            InterfaceMeasuredFileWorkListButton.Visibility = Visibility.Hidden;

            // With flag 0 the DICOM check box is unchecked, and it and both DICOM buttons are
            // hidden. The DICOM click handler returns early for flag 0, so it never shows them
            // again.
            if (Properties.Settings.Default.DicomUseFlag.Equals(0))
            {
                chkInterfaceMeasuredFileDicom.IsChecked = false;
                bInterfaceMeasuredFileDicom = false;

                chkInterfaceMeasuredFileDicom.Visibility = Visibility.Hidden;
                InterfaceMeasuredFileDicomButton.Visibility = Visibility.Hidden;
                InterfaceMeasuredFileWorkListButton.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// This only opens the confirmation. Nothing is stored unless the Alert's OK button fires
        /// OkClosingEventHandler.
        /// </summary>
        private async void Interface_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            Alert.Alert diag = new Alert.Alert(Properties.Resources.Save, Properties.Resources.SavetheChangedInfo);
            diag.ButtonOkEnable(true);
            diag.ButtonCancelEnable(true);
            // The handler is attached to a new Alert on each click, so repeated saves do not stack
            // handlers on one button.
            diag.btnOK.Click += OkClosingEventHandler;
            await DialogHost.Show(diag, "InterfaceSetDialogHost");
        }

        /// <summary>
        /// Reads every control into the staging fields and writes them to
        /// Properties.Settings.Default. It then calls Save so they persist, and finally closes the
        /// dialog host holding the confirmation.
        /// </summary>
        private void OkClosingEventHandler(object sender, RoutedEventArgs eventArgs)
        {
            sInterfaceReadPath = InterfaceReadTextBox.Text;
            sInterfaceWritePath = InterfaceWriteTextBox.Text;
            // If no radio button is checked, nInterfaceReadType keeps its earlier value.
            if (rbMemberReadNone.IsChecked == true)
            {
                nInterfaceReadType = 0;
            }
            else if (rbMemberReadSave.IsChecked == true)
            {
                nInterfaceReadType = 1;
            }
            else if (rbMemberReadTrans.IsChecked == true)
            {
                nInterfaceReadType = 2;
            }

            if (chkInterfaceMeasuredFileText.IsChecked == true)
            {
                bInterfaceMeasuredFileText = true;
            }
            else
            {
                bInterfaceMeasuredFileText = false;
            }

            if (chkInterfaceMeasuredFileCsv.IsChecked == true)
            {
                bInterfaceMeasuredFileCsv = true;
            }
            else
            {
                bInterfaceMeasuredFileCsv = false;
            }

            if (chkInterfaceMeasuredFileJpg.IsChecked == true)
            {
                bInterfaceMeasuredFileJpg = true;
            }
            else
            {
                bInterfaceMeasuredFileJpg = false;
            }

            if (chkInterfaceMeasuredFileOkChart.IsChecked == true)
            {
                bInterfaceMeasuredFileOkChart = true;
            }
            else
            {
                bInterfaceMeasuredFileOkChart = false;
            }

            if (chkInterfaceMeasuredFileDicom.IsChecked == true)
            {
                bInterfaceMeasuredFileDicom = true;
            }
            else
            {
                bInterfaceMeasuredFileDicom = false;
            }
            
            // SelectedIndex is -1 for an empty selection, and that value is stored as is.
            nInterfaceFileNameSep1 = Step1FileName.SelectedIndex;
            nInterfaceFileNameSep2 = Step2FileName.SelectedIndex;
            nInterfaceFileNameSep3 = Step3FileName.SelectedIndex;
            nInterfaceFileNameSep4 = Step4FileName.SelectedIndex;
            nInterfaceFileNameSep5 = Step5FileName.SelectedIndex;
            nInterfaceFileNameSeparationMark = MarkFileName.SelectedIndex;

            // 인터페이스 파일 Setting save
            Properties.Settings.Default.InterfaceReadPath = sInterfaceReadPath;
            Properties.Settings.Default.InterfaceWritePath = sInterfaceWritePath;
            Properties.Settings.Default.InterfaceReadType = nInterfaceReadType;
            Properties.Settings.Default.InterfaceMeasuredFileText = bInterfaceMeasuredFileText;
            Properties.Settings.Default.InterfaceMeasuredFileCsv = bInterfaceMeasuredFileCsv;
            Properties.Settings.Default.InterfaceMeasuredFileJpg = bInterfaceMeasuredFileJpg;
            Properties.Settings.Default.InterfaceMeasuredFileDicom = bInterfaceMeasuredFileDicom;
            Properties.Settings.Default.InterfaceMeasuredFileOkChart = bInterfaceMeasuredFileOkChart;
            Properties.Settings.Default.InterfaceFileNameSep1 = nInterfaceFileNameSep1;
            Properties.Settings.Default.InterfaceFileNameSep2 = nInterfaceFileNameSep2;
            Properties.Settings.Default.InterfaceFileNameSep3 = nInterfaceFileNameSep3;
            Properties.Settings.Default.InterfaceFileNameSep4 = nInterfaceFileNameSep4;
            Properties.Settings.Default.InterfaceFileNameSep5 = nInterfaceFileNameSep5;
            Properties.Settings.Default.InterfaceFileNameSeparationMark = nInterfaceFileNameSeparationMark;
            // Without this call the values assigned above would not be written to the settings
            // store.
            Properties.Settings.Default.Save();

            // Closing the host removes the confirmation Alert. The IsOpen check skips the close
            // when the host is already shut.
            Dispatcher.Invoke(() =>
            {
                if (InterfaceSetDialogHost.IsOpen)
                {
                    InterfaceSetDialogHost.IsOpen = false;
                }
            });
        }

        /// <summary>
        /// Runs on each Loaded event, so showing the control again drops unsaved edits and
        /// redisplays the stored values.
        /// </summary>
        private void SettingInterface_Loaded(object sender, RoutedEventArgs e)
        {
            sInterfaceReadPath = Properties.Settings.Default.InterfaceReadPath;
            sInterfaceWritePath = Properties.Settings.Default.InterfaceWritePath;
            nInterfaceReadType = Properties.Settings.Default.InterfaceReadType;
            bInterfaceMeasuredFileText = Properties.Settings.Default.InterfaceMeasuredFileText;
            bInterfaceMeasuredFileCsv = Properties.Settings.Default.InterfaceMeasuredFileCsv;
            bInterfaceMeasuredFileJpg = Properties.Settings.Default.InterfaceMeasuredFileJpg;
            bInterfaceMeasuredFileDicom = Properties.Settings.Default.InterfaceMeasuredFileDicom;
            bInterfaceMeasuredFileOkChart = Properties.Settings.Default.InterfaceMeasuredFileOkChart;
            nInterfaceFileNameSep1 = Properties.Settings.Default.InterfaceFileNameSep1;
            nInterfaceFileNameSep2 = Properties.Settings.Default.InterfaceFileNameSep2;
            nInterfaceFileNameSep3 = Properties.Settings.Default.InterfaceFileNameSep3;
            nInterfaceFileNameSep4 = Properties.Settings.Default.InterfaceFileNameSep4;
            nInterfaceFileNameSep5 = Properties.Settings.Default.InterfaceFileNameSep5;
            nInterfaceFileNameSeparationMark = Properties.Settings.Default.InterfaceFileNameSeparationMark;

            // The combo box lists come from the hosting BraledorWindow. The as cast yields null
            // when the control sits in a window of another type.
            var wBraledor = Window.GetWindow(this) as BraledorWindow;

            // All five steps share one list, so each step picks from the same names.
            Step1FileName.ItemsSource = wBraledor.lstInterfaceName;
            Step2FileName.ItemsSource = wBraledor.lstInterfaceName;
            Step3FileName.ItemsSource = wBraledor.lstInterfaceName;
            Step4FileName.ItemsSource = wBraledor.lstInterfaceName;
            Step5FileName.ItemsSource = wBraledor.lstInterfaceName;
            MarkFileName.ItemsSource = wBraledor.lstInterfaceSep;

            InterfaceReadTextBox.Text = sInterfaceReadPath;
            InterfaceWriteTextBox.Text = sInterfaceWritePath;
            rbMemberReadNone.IsChecked = false;
            rbMemberReadSave.IsChecked = false;
            rbMemberReadNone.IsChecked = false;
            if (nInterfaceReadType == 0)
            {
                rbMemberReadNone.IsChecked = true;
            }
            else if (nInterfaceReadType == 1)
            {
                rbMemberReadSave.IsChecked = true;
            }
            else if (nInterfaceReadType == 2)
            {
                rbMemberReadTrans.IsChecked = true;
            }
            if (bInterfaceMeasuredFileText)
            {
                chkInterfaceMeasuredFileText.IsChecked = true;
            }
            else
            {
                chkInterfaceMeasuredFileText.IsChecked = false;
            }
            if (bInterfaceMeasuredFileCsv)
            {
                chkInterfaceMeasuredFileCsv.IsChecked = true;
            }
            else
            {
                chkInterfaceMeasuredFileCsv.IsChecked = false;
            }
            // Setting IsChecked in code does not raise Click. The handlers are therefore called
            // directly, so the enabled and visible states match the values just loaded.
            chkInterfaceMeasuredFileText_Click(chkInterfaceMeasuredFileText, null);
            if (bInterfaceMeasuredFileJpg)
            {
                chkInterfaceMeasuredFileJpg.IsChecked = true;
            }
            else
            {
                chkInterfaceMeasuredFileJpg.IsChecked = false;
            }
            chkInterfaceMeasuredFileJpg_Click(chkInterfaceMeasuredFileJpg, null);
            if (bInterfaceMeasuredFileOkChart)
            {
                chkInterfaceMeasuredFileOkChart.IsChecked = true;
            }
            else
            {
                chkInterfaceMeasuredFileOkChart.IsChecked = false;
            }
            if (bInterfaceMeasuredFileDicom)
            {
                chkInterfaceMeasuredFileDicom.IsChecked = true;
            }
            else
            {
                chkInterfaceMeasuredFileDicom.IsChecked = false;
            }
            // Updates the DICOM button visibility for the loaded DICOM value.
            chkInterfaceMeasuredFileDicom_Click(chkInterfaceMeasuredFileDicom, null);

            // Indexes are applied after ItemsSource is assigned, so they point into the filled
            // lists.
            Step1FileName.SelectedIndex = nInterfaceFileNameSep1;
            Step2FileName.SelectedIndex = nInterfaceFileNameSep2;
            Step3FileName.SelectedIndex = nInterfaceFileNameSep3;
            Step4FileName.SelectedIndex = nInterfaceFileNameSep4;
            Step5FileName.SelectedIndex = nInterfaceFileNameSep5;
            MarkFileName.SelectedIndex = nInterfaceFileNameSeparationMark;
        }

        /// <summary>
        /// Type 1 targets the read path.
        /// </summary>
        private void SelectedReadPathOnClick(object sender, RoutedEventArgs e)
        {
            SearchFilePath(1);
        }

        /// <summary>
        /// Type 2 targets the write path.
        /// </summary>
        private void SelectedWritePathOnClick(object sender, RoutedEventArgs e)
        {
            SearchFilePath(2);
        }

        /// <summary>
        /// Shows a folder picker and takes the folder only when Common.CheckWritablePermission
        /// passes. Type 1 sets the read path, type 2 the write path, and any other value only runs
        /// the check. Cancelling the picker changes nothing.
        /// </summary>
        private async void SearchFilePath(int nType)
        {
            var folderBrowserDlg = new System.Windows.Forms.FolderBrowserDialog();
            if (folderBrowserDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string strError = string.Empty;
                string path = folderBrowserDlg.SelectedPath;
                if (Common.CheckWritablePermission(path, ref strError))
                {
                    if (nType == 1)
                    {
                        // Only the staging field and the text box change here. The setting is
                        // written when the user saves, and saving rereads the text box.
                        sInterfaceReadPath = path;
                        InterfaceReadTextBox.Text = path;
                    }
                    else if (nType == 2)
                    {
                        sInterfaceWritePath = path;
                        InterfaceWriteTextBox.Text = path;
                    }
                }
                else
                {
                    // An empty strError falls back to the WritableWarning resource, so the warning
                    // never shows a blank message.
                    if (strError.Equals(string.Empty))
                    {
                        strError = Properties.Resources.WritableWarning;
                    }
                    Alert.Alert diag = new Alert.Alert { Title = { Text = Properties.Resources.Warning }, Message = { Text = strError } };
                    // The warning uses the same dialog host as the save confirmation.
                    await DialogHost.Show(diag, "InterfaceSetDialogHost");
                }
            }
        }

        /// <summary>
        /// OK chart output is allowed only while text or CSV is checked. With both off it is
        /// unchecked and disabled. For example, text on and CSV off keeps OK chart enabled and
        /// leaves its checked state alone.
        /// </summary>
        private void chkInterfaceMeasuredFileCsv_Click(object sender, RoutedEventArgs e)
        {
            if (chkInterfaceMeasuredFileText.IsChecked == false && chkInterfaceMeasuredFileCsv.IsChecked == false)
            {
                chkInterfaceMeasuredFileOkChart.IsChecked = false;
                chkInterfaceMeasuredFileOkChart.IsEnabled = false;
            }
            else
            {
                chkInterfaceMeasuredFileOkChart.IsEnabled = true;
            }
        }

        /// <summary>
        /// Same rule as the CSV handler, so clicking either box applies it.
        /// </summary>
        private void chkInterfaceMeasuredFileText_Click(object sender, RoutedEventArgs e)
        {
            if (chkInterfaceMeasuredFileText.IsChecked == false && chkInterfaceMeasuredFileCsv.IsChecked == false)
            {
                chkInterfaceMeasuredFileOkChart.IsChecked = false;
                chkInterfaceMeasuredFileOkChart.IsEnabled = false;
            }
            else
            {
                chkInterfaceMeasuredFileOkChart.IsEnabled = true;
            }
        }

        /// <summary>
        /// With flag 1, DICOM output needs JPG: unchecking JPG unchecks and disables DICOM. The
        /// DICOM handler then runs to update its buttons. With any other flag value nothing
        /// changes.
        /// </summary>
        private void chkInterfaceMeasuredFileJpg_Click(object sender, RoutedEventArgs e)
        {
            // Dicom Use flag
            if (Properties.Settings.Default.DicomUseFlag.Equals(1))
            {
                if (chkInterfaceMeasuredFileJpg.IsChecked == false)
                {
                    chkInterfaceMeasuredFileDicom.IsChecked = false;
                    chkInterfaceMeasuredFileDicom.IsEnabled = false;
                }
                else
                {
                    chkInterfaceMeasuredFileDicom.IsEnabled = true;
                }
                chkInterfaceMeasuredFileDicom_Click(chkInterfaceMeasuredFileDicom, null);
            }
        }

        /// <summary>
        /// Shows the DICOM settings button when the DICOM box is checked and collapses it when not.
        /// With flag 0 it returns first, so the hidden state from the constructor stays. The work
        /// list button ends hidden in either branch.
        /// </summary>
        private void chkInterfaceMeasuredFileDicom_Click(object sender, RoutedEventArgs e)
        {
            int iUsedFlag = Properties.Settings.Default.DicomUseFlag;
            if (iUsedFlag.Equals(0))
            {
                return;
            }

            if (chkInterfaceMeasuredFileDicom.IsChecked == false)
            {
                InterfaceMeasuredFileDicomButton.Visibility = Visibility.Collapsed;
                InterfaceMeasuredFileWorkListButton.Visibility = Visibility.Collapsed;
            }
            else
            {
                InterfaceMeasuredFileDicomButton.Visibility = Visibility.Visible;
                InterfaceMeasuredFileWorkListButton.Visibility = Visibility.Visible;
            }
            InterfaceMeasuredFileWorkListButton.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Opens the DICOM sub-settings in the same dialog host as the confirmation.
        /// </summary>
        private async void InterfaceMeasuredFileDicomButtonOnClick(object sender, RoutedEventArgs e)
        {
            await DialogHost.Show(new SettingInterfaceDicom(), "InterfaceSetDialogHost");
        }

        /// <summary>
        /// Opens the work list sub-settings in the same dialog host.
        /// </summary>
        private async void InterfaceMeasuredFileWorkListButton_Click(object sender, RoutedEventArgs e)
        {
            await DialogHost.Show(new SettingInterfaceWorkList(), "InterfaceSetDialogHost");
        }
    }
}
