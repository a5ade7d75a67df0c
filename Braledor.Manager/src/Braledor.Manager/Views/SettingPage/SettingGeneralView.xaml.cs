/*
 * Runs the general settings page, backed by a SettingGeneralViewModel set as DataContext. Two list
 * boxes move column names between the available and the selected list. Each move adds or removes
 * the column in the main window's page content and search control, updates ColumnList and
 * ColumnSelectedList in Settings, and saves them. Apply copies the view model's choices into
 * Settings through the Set helpers, each of which reports whether its value changed. Changes to
 * blood pressure, member list count, age, auto print or ID length show a notice. A language change
 * restarts the program. Mouse-wheel events are passed to the outer ScrollViewer once a list box is
 * at its scroll limit.
 */
using Braledor.Manager.Domain;
using Braledor.Manager.Properties;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Home;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using System.Windows.Input;
using System.Windows.Media;

namespace Braledor.Manager.Views.SettingPage {
    public partial class SettingGeneralView {
        /// <summary>
        /// Holds ColumnList (available), SelectedColumnCollection (shown) and ColumnDictionary,
        /// which maps a listed name to the key stored in Settings.
        /// </summary>
        private readonly SettingGeneralViewModel _context;
        /// <summary>
        /// Localized display names of the ImmutableColumnList keys, taken from the resource
        /// manager.
        /// </summary>
        private readonly List<string> _immutableColumnList = new List<string>();

        public SettingGeneralView() {
            InitializeComponent();

            _context = new SettingGeneralViewModel();
            DataContext = _context;

            foreach (var item in Settings.Default.ImmutableColumnList) {
                _immutableColumnList.Add(Properties.Resources.ResourceManager.GetString(item));
            }
            SelectedColumnListBox.SelectedValue = null;
        }

        private async void LeftToRightOnClick(object sender, RoutedEventArgs e) {
            if (_context.ColumnItem == null) {
                return;
            }

            // A name missing from ColumnDictionary leaves value null, and the method returns
            // without moving anything.
            _context.ColumnDictionary.TryGetValue(_context.ColumnItem, out string value);

            if (value == null) {
                return;
            }

            var window = Window.GetWindow(this) as BraledorWindow;

            // Both the main page content and the search control must exist, since both get the new
            // column.
            if (window?.MainPageContent == null || window.SearchControl == null) {
                return;
            }

            // At most 9 columns can be selected; a tenth attempt only shows the alert and changes
            // nothing.
            if (_context.SelectedColumnCollection.Count >= 9) {
                var message = new Alert(Properties.Resources.Notification, Properties.Resources.MessageMaxColumnCount);
                message.ButtonOkEnable(true);
                await DialogHost.Show(message, "RootDialog");

                return;
            }

            // The regex strips every digit and hyphen from the key, so a key like "Weight-01" is
            // inserted as the column "Weight".
            window.MainPageContent.InsertColumn(Regex.Replace(value, @"[\d-]", string.Empty), false);
            window.SearchControl.InsertColumn(Regex.Replace(value, @"[\d-]", string.Empty), false);
            _context.SelectedColumnCollection.Add(_context.ColumnItem);

            // The index is taken before removal so that the neighbouring item can be selected
            // afterwards.
            int tmp = _context.ColumnList.IndexOf(_context.ColumnItem);

            _context.ColumnList.Remove(_context.ColumnItem);

            Settings.Default.ColumnSelectedList.Add(value);
            Settings.Default.ColumnList.Remove(value);

            Settings.Default.Save();

            if (_context.ColumnList.Count == 0) {
                return;
            }

            // Removing the first item selects the new first; otherwise the item just above moves
            // into selection, e.g. removing index 3 of 5 selects the new index 2.
            if (tmp == 0) {
                _context.ColumnItem = _context.ColumnList.First();
            } else if (_context.ColumnList.Count >= tmp) {
                _context.ColumnItem = _context.ColumnList.ElementAt(tmp - 1);
            }
        }

        private void RightToLeftOnClick(object sender, RoutedEventArgs e) {
            if (_context.SelectedColumnItem == null) {
                return;
            }

            _context.ColumnDictionary.TryGetValue(_context.SelectedColumnItem, out string value);

            var window = Window.GetWindow(this) as BraledorWindow;

            if (window?.MainPageContent == null || window.SearchControl == null) {
                return;
            }

            // Columns are removed by the same digit- and hyphen-stripped name that
            // LeftToRightOnClick inserted.
            window.MainPageContent.DeleteColumn(Regex.Replace(value, @"[\d-]", string.Empty));
            window.SearchControl.DeleteColumn(Regex.Replace(value, @"[\d-]", string.Empty));

            if (_context.SelectedColumnItem == null) {
                return;
            }

            // Finds the first available name that sorts ordinally after the returned one. The
            // returned name is inserted before it: with ["Age", "Weight"], "Height" lands at index
            // 1. If none is greater, the name is appended, so a sorted list stays sorted.
            string tmpStr = _context.ColumnList.FirstOrDefault(s => string.Compare(s, _context.SelectedColumnItem, StringComparison.Ordinal) > 0);

            Settings.Default.ColumnSelectedList.Remove(value);
            Settings.Default.ColumnList.Add(value);

            Settings.Default.Save();

            if (tmpStr == null) {
                _context.ColumnList.Add(_context.SelectedColumnItem);
            } else {
                _context.ColumnList.Insert(_context.ColumnList.IndexOf(tmpStr), _context.SelectedColumnItem);
            }

            // Same neighbour selection as in LeftToRightOnClick, applied to the selected list.
            int tmp = _context.SelectedColumnCollection.IndexOf(_context.SelectedColumnItem);
            _context.SelectedColumnCollection.Remove(_context.SelectedColumnItem);

            if (_context.SelectedColumnCollection.Count == 0) {
                return;
            }

            if (tmp == 0) {
                _context.SelectedColumnItem = _context.SelectedColumnCollection.First();
            } else if (_context.SelectedColumnCollection.Count >= tmp) {
                _context.SelectedColumnItem = _context.SelectedColumnCollection.ElementAt(tmp - 1);
            }

            // Called with nulls to run the immutable-column check on the newly selected item.
            SelectedColumnListBox_OnSelectionChanged(null, null);
        }

        private void LanguagesOnSelectionChanged(object sender, SelectionChangedEventArgs e) {
        }

        private void SelectedColumnListBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
            string column = SelectedColumnListBox.SelectedValue as string;

            if (column == null) {
                return;
            }

            _context.ColumnDictionary.TryGetValue(column, out string column2);

            // A selected column whose key is in ImmutableColumnList is deselected at once, so it
            // cannot be moved back to the available list.
            if (Settings.Default.ImmutableColumnList.Contains(column2)) {
                SelectedColumnListBox.SelectedValue = null;
            }
        }

        private async void ApplyButton_OnClick(object sender, RoutedEventArgs e) {

            bool flag = false;

            bool ageUpdated = SetAge();
            bool autoPrintUpdated = SetAutoPrint();
            bool lengthIdUpdated = SetLengthID();

            // The non-short-circuit | runs both SetBloodPressure and SetMemberListCount even when
            // an earlier value already changed; the other three ran above for the same reason.
            if ((SetBloodPressure() | SetMemberListCount()) | ageUpdated | autoPrintUpdated | lengthIdUpdated) {
                await DialogHost.Show(new Alert(Properties.Resources.LanguageAndRegionFormat, Properties.Resources.UnitChangeNotiComment), "RootDialog");
            }

            // The notice above is awaited before the language and unit are written and Settings is
            // saved.
            flag = SetLanguage();
            SetUnit();

            Settings.Default.Save();
            
            if (flag) {
                await DialogHost.Show(new Alert(Properties.Resources.ProgramRestartNoti, Properties.Resources.ProgramRestartNotiComment), "RootDialog");

                // Starts a new instance of this executable with the "reload" argument before
                // shutting this one down.
                Process.Start(Environment.ProcessPath, "reload");

                Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Stores 0 for kg/cm and 1 otherwise, and saves straight away, apart from the save in
        /// ApplyButton_OnClick.
        /// </summary>
        private void SetUnit() {
            if (_context.IsKgCm) {
                Settings.Default.Unit = 0;
            }
            else {
                Settings.Default.Unit = 1;
            }

            Settings.Default.Save();
        }

        private bool SetLengthID() {
            bool updated = false; 

            //ID 길이에 따라 변경 and default length index가 다르면                   
            var defaultLengthIDIndex = Settings.Default.LengthIDIndex;
            // The index is always written; the result only reports whether it differs from the
            // previous one.
            Settings.Default.LengthIDIndex = _context.LengthIDIndex;
            if(defaultLengthIDIndex == Settings.Default.LengthIDIndex) {
                updated = false;
            } else {
                updated = true;
            }
            return updated;
        }

        private bool SetLanguage() {

            bool updated = false;            

            string result = string.Empty;
            // Compares the chosen localized name with each language's resource string to pick its
            // culture tag. If none matches, result stays string.Empty and is stored as such.
            if (Properties.Resources.English == _context.Language) {
                result = "en-US";
            } else if (Properties.Resources.Korean == _context.Language) {
                result = "ko-KR";
            } else if (Properties.Resources.Germany == _context.Language) {
                result = "de-DE";
            } else if (Properties.Resources.Japanese == _context.Language) {
                result = "ja-JP";
            } else if (Properties.Resources.Taiwan == _context.Language) {
                result = "zh-TW";
            } else if (Properties.Resources.Chinese == _context.Language) {
                result = "zh-CN";
            } else if (Properties.Resources.Spanish == _context.Language) {
                result = "es-ES";
            } else if (Properties.Resources.Russian == _context.Language) {
                result = "ru-RU";
            } else if (Properties.Resources.Turkish == _context.Language) {
                result = "tr-TR";
            } else if (Properties.Resources.Netherlands == _context.Language) {
                result = "nl-NL";
            } else if (Properties.Resources.Norway == _context.Language) {
                result = "nb-NO";
            } else if (Properties.Resources.Denmark == _context.Language) {
                result = "da-DK";
            } else if (Properties.Resources.Sweden == _context.Language) {
                result = "sv-SE";
            } else if (Properties.Resources.Arab == _context.Language) {
                result = "ar-SA";
            } else if (Properties.Resources.Finland == _context.Language) {
                result = "fi-FI";
            } else if (Properties.Resources.Italian == _context.Language) {
                result = "it-IT";
            } else if (Properties.Resources.Polish == _context.Language) {
                result = "pl-PL";
            } else if (Properties.Resources.Czech == _context.Language) {
                result = "cs-CZ";
            } else if (Properties.Resources.French == _context.Language) {
                result = "fr-FR";
            } else if (Properties.Resources.Vietnam == _context.Language) {
                result = "vi-VN";
            } else if (Properties.Resources.Thailand == _context.Language) {
                result = "th-TH"; 
            } else if (Properties.Resources.Portugal == _context.Language) {
                result = "pt-PT";     
            }

            // A different tag marks the change that makes ApplyButton_OnClick restart the program.
            if (Settings.Default.LanguageTag != result) {
                updated = true;
            }

            Settings.Default.LanguageTag = result;

            return updated;
        }

        private bool SetAge() {
            bool updated = false;
            string savedState = Settings.Default.Age;
            // If neither flag is set Age keeps its old value; if both are set, AgeGeneral wins
            // because it is checked last.
            if (_context.IsAgeFull) {
                Settings.Default.Age = "AgeFull";
            }
            if (_context.IsAgeGeneral) {
                Settings.Default.Age = "AgeGeneral";
            }            

            if (savedState.Equals(Settings.Default.Age.ToString())) {
                updated = false;
            } else {
                updated = true;
            }
            return updated;
        }
        
        private bool SetAutoPrint() {
            bool updated = false;
            int savedState = Settings.Default.AutoPrint;
            // AutoPrint is 1 for yes and 0 for no; with neither flag it is unchanged, and with
            // both the later check sets 0.
            if (_context.IsAutoPrintYes) {
                Settings.Default.AutoPrint = 1;
            }
            if (_context.IsAutoPrintNo) {
                Settings.Default.AutoPrint = 0;
            }
            if (savedState == Settings.Default.AutoPrint) {
                updated = false;
            } else {
                updated = true;
            }
            return updated;
        }

        private bool SetBloodPressure() {
            
            
            bool updated = false;            

            // The setting is written only when it differs; if both IsWHO and IsJNC7 were set, JNC7
            // would be stored last and either write reports a change.
            if (_context.IsWHO) {
                if (!Settings.Default.BloodPressure.Equals("WHO")) {
                    updated = true;
                    Settings.Default.BloodPressure = "WHO";
                }
            }
            if (_context.IsJNC7) {
                if (!Settings.Default.BloodPressure.Equals("JNC7")) {
                    updated = true;
                    Settings.Default.BloodPressure = "JNC7";
                }
            }
            return updated;
        }



        private bool SetMemberListCount() {

            bool updated = false;

            // Copies the view model's count only when it differs, and reports that as a change.
            if(_context.MemberListSelectCount != Settings.Default.MemberListSelectCount) {
                updated = true;
                Settings.Default.MemberListSelectCount = _context.MemberListSelectCount;
            }
            

            return updated;
        }

        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e) {

            ListBox listView = e.Source as ListBox;

            if (listView != null) {

                // Takes the list box's inner ScrollViewer; when it can scroll no further in the
                // wheel's direction, the outer viewer scrolls by the wheel amount instead.
                var scrollViewer = FindVisualChild<ScrollViewer>(listView);

                if ((e.Delta < 0 && scrollViewer.VerticalOffset >= scrollViewer.ScrollableHeight) || (e.Delta > 0 && scrollViewer.VerticalOffset <= 0)) {
                    var scrollV = (ScrollViewer)sender;
                    scrollV.ScrollToVerticalOffset(scrollV.VerticalOffset - e.Delta);
                }
            }
        }


        // Helper to search down the VisualTree
        private childItem FindVisualChild<childItem>(DependencyObject obj)
         where childItem : DependencyObject
        {
            // Depth-first: each child's subtree is searched before its next sibling, the first
            // match returns, and null means none was found.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++) {
                var child = VisualTreeHelper.GetChild(obj, i);
                if (child != null && child is childItem)
                    return (childItem)child;
                else
                {
                    childItem childOfChild = FindVisualChild<childItem>(child);
                    if (childOfChild != null)
                        return childOfChild;
                }
            }
            return null;
        }

        private void LengthIDSelectionChanged(object sender, SelectionChangedEventArgs e) {
        }

        private void RadioButton_Checked(object sender, RoutedEventArgs e) {

        }
    }
}
