using System;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using System.Windows.Input;
using System.Windows;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Api.Model;

namespace Braledor.Manager.Views.Popup.Measurement
{
    /// <summary>
    /// 영양소 파라미터 팝업
    /// </summary>
    public partial class JapanFoodAdd : UserControl
    {

        /// <summary>
        /// Becomes true only after an OK response whose data parses as an integer id.
        /// </summary>
        public bool IsOkClick = false;
        /// <summary>
        /// Holds the created id. It is -1 when the server answered OK with data that is not an
        /// integer, and it stays 0 when no save succeeded.
        /// </summary>
        public int lngFoodId { get; set; }

        private readonly ValidationRuleFoodNameData _validationRuleFoodStuff;
        private readonly ValidationRuleFoodNameData _validationRuleFoodName;
        private readonly ValidationRuleFoodNameData _validationRuleFoodKind;

        private readonly ValidationRuleNumberData _validationRuleStaple;
        private readonly ValidationRuleNumberData _validationRuleSideDish1;
        private readonly ValidationRuleNumberData _validationRuleSideDish2;
        private readonly ValidationRuleNumberData _validationRuleMilk;
        private readonly ValidationRuleNumberData _validationRuleFruit;
        private readonly ValidationRuleNumberData _validationRuleCalory;
        private readonly ValidationRuleNumberData _validationRuleProtein;
        private readonly ValidationRuleNumberData _validationRuleFat;
        private readonly ValidationRuleNumberData _validationRuleCarbohydrate;
        private readonly ValidationRuleNumberData _validationRuleCholesterol;
        private readonly ValidationRuleNumberData _validationRuleCalcium;
        private readonly ValidationRuleNumberData _validationRuleIron;
        private readonly ValidationRuleNumberData _validationRuleKalium;
        private readonly ValidationRuleNumberData _validationRuleVitaminsA;
        private readonly ValidationRuleNumberData _validationRuleVitaminsB1;
        private readonly ValidationRuleNumberData _validationRuleVitaminsB2;
        private readonly ValidationRuleNumberData _validationRuleVitaminsC;
        private readonly ValidationRuleNumberData _validationRuleSalt;
        private readonly ValidationRuleNumberData _validationRuleVegetableFiber;

        private string _sFoodClassNo = string.Empty;
        private string _sFoodKindNo = string.Empty;
        private string _sFoodNameNo = string.Empty;
        private bool _IsNew = true;

        /// <summary>
        /// For a new entry only the class code is kept, so the kind and name combos start
        /// unselected. When editing, all three codes are preselected.
        /// </summary>
        public JapanFoodAdd(bool IsNew, string FoodClassNo, string FoodKindNo, string FoodNameNo)
        {
            _IsNew = IsNew;
            if (_IsNew)
            {
                _sFoodClassNo = FoodClassNo;
                _sFoodKindNo = string.Empty;
                _sFoodNameNo = string.Empty;
            }
            else
            {
                _sFoodClassNo = FoodClassNo;
                _sFoodKindNo = FoodKindNo;
                _sFoodNameNo = FoodNameNo;
            }

            InitializeComponent();
            var viewModel = new FoodJapanAddViewModel();

            DataContext = viewModel;
            //식품군 리스트 초기화
            viewModel.SearchFoodClass();
            this.cmbFoodClass.ItemsSource = viewModel.FoodClassList;

            if(_sFoodClassNo != null && _sFoodClassNo.Equals(string.Empty) == false)
            {
                // Class codes are compared on 1 character, kind codes on 2 and name codes on 3,
                // matching the prefixes cut in the selection handlers.
                this.cmbFoodClass.SelectedIndex = SearchComboBoxIndex(this.cmbFoodClass, _sFoodClassNo, 0, 1);
            }

            this.cmbFoodKind.ItemsSource = viewModel.FoodKindList;
            if(_sFoodKindNo != null && _sFoodKindNo.Equals(string.Empty) == false)
            {
                this.cmbFoodKind.SelectedIndex = SearchComboBoxIndex(this.cmbFoodKind, _sFoodKindNo, 0, 2);
            }

            this.cmbFoodName.ItemsSource = viewModel.FoodNameList;
            if(_sFoodNameNo != null && _sFoodNameNo.Equals(string.Empty) == false)
            {
                this.cmbFoodName.SelectedIndex = SearchComboBoxIndex(this.cmbFoodName, _sFoodNameNo, 0, 3);
            }

            // The class is fixed once the popup opens. Only the kind and name can be changed.
            this.cmbFoodClass.IsEnabled = false;

            _validationRuleFoodStuff = ManagerCommon.GetValidationRule(txtFoodStuff) as ValidationRuleFoodNameData;
            _validationRuleFoodName = ManagerCommon.GetValidationRule(FoodNameText) as ValidationRuleFoodNameData;
            _validationRuleFoodKind = ManagerCommon.GetValidationRule(FoodKindText) as ValidationRuleFoodNameData;

            _validationRuleStaple = ManagerCommon.GetValidationRule(txtStaple) as ValidationRuleNumberData;
            _validationRuleSideDish1 = ManagerCommon.GetValidationRule(txtSideDish1) as ValidationRuleNumberData;
            _validationRuleSideDish2 = ManagerCommon.GetValidationRule(txtSideDish2) as ValidationRuleNumberData;
            _validationRuleMilk = ManagerCommon.GetValidationRule(txtMilk) as ValidationRuleNumberData;
            _validationRuleFruit = ManagerCommon.GetValidationRule(txtFruit) as ValidationRuleNumberData;
            _validationRuleCalory = ManagerCommon.GetValidationRule(txtCalory) as ValidationRuleNumberData;
            _validationRuleProtein = ManagerCommon.GetValidationRule(txtProtein) as ValidationRuleNumberData;
            _validationRuleFat = ManagerCommon.GetValidationRule(txtFat) as ValidationRuleNumberData;
            _validationRuleCarbohydrate = ManagerCommon.GetValidationRule(txtCarbohydrate) as ValidationRuleNumberData;
            _validationRuleCholesterol = ManagerCommon.GetValidationRule(txtCholesterol) as ValidationRuleNumberData;
            _validationRuleCalcium = ManagerCommon.GetValidationRule(txtCalcium) as ValidationRuleNumberData;
            _validationRuleIron = ManagerCommon.GetValidationRule(txtIron) as ValidationRuleNumberData;
            _validationRuleKalium = ManagerCommon.GetValidationRule(txtKalium) as ValidationRuleNumberData;
            _validationRuleVitaminsA = ManagerCommon.GetValidationRule(txtVitaminsA) as ValidationRuleNumberData;
            _validationRuleVitaminsB1 = ManagerCommon.GetValidationRule(txtVitaminsB1) as ValidationRuleNumberData;
            _validationRuleVitaminsB2 = ManagerCommon.GetValidationRule(txtVitaminsB2) as ValidationRuleNumberData;
            _validationRuleVitaminsC = ManagerCommon.GetValidationRule(txtVitaminsC) as ValidationRuleNumberData;
            _validationRuleSalt = ManagerCommon.GetValidationRule(txtSalt) as ValidationRuleNumberData;
            _validationRuleVegetableFiber = ManagerCommon.GetValidationRule(txtVegetableFiber) as ValidationRuleNumberData;
        }

        /// <summary>
        /// Returns the index of the first item whose prefix equals text, or -1 when none matches.
        /// Setting SelectedIndex to -1 leaves the combo unselected.
        /// </summary>
        private int SearchComboBoxIndex(ComboBox cb, string text, int nStart, int nEnd)
        {
            int nIndex = -1;
            for (int i = 0; i < cb.Items.Count; i++)
            {
                // nEnd is passed to Substring as a length, not an end index. (0, 2) compares the
                // first two characters, so item "03 Fish" matches text "03". An item shorter than
                // nStart + nEnd throws ArgumentOutOfRangeException.
                if (cb.Items[i].ToString().Substring(nStart, nEnd).Equals(text))
                {
                    nIndex = i;
                    break;
                }
            }
            return nIndex;
        }

        private void OkClosingEventHandler(object sender, RoutedEventArgs eventArgs)
        {
            // Without both a kind and a name there are no codes to save, so the alert is closed
            // and nothing is sent.
            if (cmbFoodKind.SelectedIndex < 0 || cmbFoodName.SelectedIndex < 0)
            {
                if (FoodAddDialogHost.IsOpen)
                    FoodAddDialogHost.IsOpen = false;
                return;
            }
            // The leading digits of the selected items are re-parsed and zero-padded. Kind "5
            // Rice" gives "5 ", which parses to 5 and is written as "05". Name prefix "12 "
            // becomes "012".
            string _FoodKindNo = string.Format("{0:00}", int.Parse(cmbFoodKind.Items[cmbFoodKind.SelectedIndex].ToString().Substring(0, 2)));
            string _FoodNameNo = string.Format("{0:000}", int.Parse(cmbFoodName.Items[cmbFoodName.SelectedIndex].ToString().Substring(0, 3)));
            //저장버튼
            Api.Model.FoodList created;
            try
            {
            // A blank or whitespace-only field is stored as 0. Other text is parsed with
            // decimal.Parse under the current culture. One unparsable field abandons the whole
            // save.
            created = new Api.Model.FoodList
            {
                FoodClass = _sFoodClassNo,
                FoodKindNo = _FoodKindNo,
                FoodKind = FoodKindText.Text,
                FoodNameNo = _FoodNameNo,
                FoodName = FoodNameText.Text,
                FoodStuff = txtFoodStuff.Text,
                Staple = txtStaple.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtStaple.Text),
                SideDish1 = txtSideDish1.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtSideDish1.Text),
                SideDish2 = txtSideDish2.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtSideDish2.Text),
                Milk = txtMilk.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtMilk.Text),
                Fruit = txtFruit.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtFruit.Text),
                Calory = txtCalory.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtCalory.Text),
                Protein = txtProtein.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtProtein.Text),
                Fat = txtFat.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtFat.Text),
                Carbohydrate = txtCarbohydrate.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtCarbohydrate.Text),
                Cholesterol = txtCholesterol.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtCholesterol.Text),
                Calcium = txtCalcium.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtCalcium.Text),
                Iron = txtIron.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtIron.Text),
                Kalium = txtKalium.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtKalium.Text),
                VitaminsA = txtVitaminsA.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtVitaminsA.Text),
                VitaminsB1 = txtVitaminsB1.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtVitaminsB1.Text),
                VitaminsB2 = txtVitaminsB2.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtVitaminsB2.Text),
                VitaminsC = txtVitaminsC.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtVitaminsC.Text),
                Salt = txtSalt.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtSalt.Text),
                VegetableFiber = txtVegetableFiber.Text.Trim().Equals(string.Empty) ? 0.0M : decimal.Parse(txtVegetableFiber.Text)
            };
            }
            catch (FormatException)
            {
                // Closing the host dismisses the confirmation alert without sending anything.
                if (FoodAddDialogHost.IsOpen)
                    FoodAddDialogHost.IsOpen = false;
                return;
            }

            //통신
            var result = ((App) Application.Current).BraledorRestClient.Food.Create(created);
            
            // Any other status leaves IsOkClick false and lngFoodId unchanged. The dialog still
            // closes below.
            if (result.StatusCode == System.Net.HttpStatusCode.OK)
            {
                try
                {
                    // The response data must be the new id as integer text. Null or non-numeric
                    // data falls into the catch and yields -1.
                    this.lngFoodId = int.Parse(result.Data.ToString());
                    IsOkClick = true;
                }
                catch
                {
                    this.lngFoodId = -1;
                }
            }

            // The dialog closes on every path that reaches here, whether or not the save
            // succeeded.
            Dispatcher.Invoke(new Action(() =>
            {
                if (FoodAddDialogHost.IsOpen)
                    FoodAddDialogHost.IsOpen = false;
            }));
        }

        private async void Food_Save_Button_Click(object sender, RoutedEventArgs e)
        {
            var alert = new Popup.Alert.Alert(Properties.Resources.Save, Properties.Resources.SavetheChangedInfo);
            alert.ButtonOkEnable(true);
            alert.ButtonCancelEnable(true);
            // A new alert is built on each click, so the OK handler is attached once per alert.
            alert.btnOK.Click += OkClosingEventHandler;

            // This name must match the DialogHost inside this control, which OkClosingEventHandler
            // also closes.
            await DialogHost.Show(alert, "FoodAddDialogHost");
        }

        private void FoodJapanAdd_Loaded(object sender, RoutedEventArgs e)
        {
            
        }
        
        private void FoodClassListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            var comboBox = sender as ComboBox;
            try
            {
                var client = ((App) Application.Current).BraledorRestClient;

                var viewMode = this.DataContext as FoodJapanAddViewModel;

                _sFoodClassNo = comboBox?.SelectedValue as string;
                // A cleared selection returns early and keeps the previous kind list.
                if (string.IsNullOrEmpty(_sFoodClassNo))
                    return;

                // Only the first character of the selected item is the class code. For example, "3
                // Vegetables" becomes "3".
                _sFoodClassNo = _sFoodClassNo.Substring(0, 1);

                // The kind list is fetched again for each class change, and the combo is rebound
                // to the new list.
                viewMode.FoodKindList = client.Food.GetFoodKindList(_sFoodClassNo);
                cmbFoodKind.ItemsSource = viewMode.FoodKindList;
            }
            catch
            {
            }
        }

        private void FoodKindListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            try
            {
                var client = ((App) Application.Current).BraledorRestClient;

                var viewMode = this.DataContext as FoodJapanAddViewModel;

                _sFoodKindNo = comboBox?.SelectedValue as string;
                if (string.IsNullOrEmpty(_sFoodKindNo))
                    return;

                // Items longer than 4 characters carry a kind label from index 4 on. For example,
                // "01  Rice" gives "Rice", which is copied and locked. Shorter items carry no
                // label, so the box is emptied for the user to type one.
                if (_sFoodKindNo.Length > 4)
                {
                    viewMode.FoodKind = _sFoodKindNo.Substring(4, _sFoodKindNo.Length - 4);
                    this.FoodKindText.IsEnabled = false;
                }
                else
                {
                    this.FoodKindText.Text = string.Empty;
                    this.FoodKindText.IsEnabled = true;
                }

                // From here on, _sFoodKindNo holds only the 2-character code that GetFoodNameList
                // and GetFoodTotal expect.
                _sFoodKindNo = _sFoodKindNo.Substring(0, 2);

                viewMode.FoodNameList = client.Food.GetFoodNameList(_sFoodClassNo, _sFoodKindNo);
                cmbFoodName.ItemsSource = viewMode.FoodNameList;

            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLogInfo("FoodKindListOnSelectionChanged", ex.ToString());
            }
        }

        private void FoodNameListOnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var comboBox = sender as ComboBox;
            try
            {
                var viewMode = this.DataContext as FoodJapanAddViewModel;
                var client = ((App) Application.Current).BraledorRestClient;
                _sFoodNameNo = comboBox?.SelectedValue as string;

                if (string.IsNullOrEmpty(_sFoodNameNo) == false)
                {
                    // The name label starts at index 5, after the 3-character code and two
                    // separator characters. For example, "012  Bread" gives "Bread".
                    if (_sFoodNameNo.Length > 5)
                    {
                        viewMode.FoodName = _sFoodNameNo.Substring(5, _sFoodNameNo.Length - 5);
                        this.FoodNameText.IsEnabled = false;
                    }
                    else
                    {
                        this.FoodNameText.Text = string.Empty;
                        this.FoodNameText.IsEnabled = true;
                    }

                    // Only the 3-character name code is kept for the lookup and for the view
                    // model.
                    _sFoodNameNo = _sFoodNameNo.Substring(0, 3);

                    // GetFoodTotal may return null, and then every field below is blanked.
                    var FoodListTotal = client.Food.GetFoodTotal(_sFoodClassNo, _sFoodKindNo, _sFoodNameNo);
                    viewMode.FoodListTotal = FoodListTotal;

                    viewMode.FoodClass = _sFoodClassNo;
                    viewMode.FoodKindNo = _sFoodKindNo;
                    viewMode.FoodNameNo = _sFoodNameNo;
                    // When a record exists, the server's FoodName replaces the label taken from
                    // the item text above.
                    if (FoodListTotal != null)
                        viewMode.FoodName = FoodListTotal.FoodName;
                    else
                        viewMode.FoodName = string.Empty;

                    if(FoodListTotal != null)
                        viewMode.FoodStuff = FoodListTotal.FoodStuff;
                    else
                        viewMode.FoodStuff = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Staple = FoodListTotal.Staple.ToString();
                    else
                        viewMode.Staple = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.SideDish1 = FoodListTotal.SideDish1.ToString();
                    else
                        viewMode.SideDish1 = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.SideDish2 = FoodListTotal.SideDish2.ToString();
                    else
                        viewMode.SideDish2 = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Milk = FoodListTotal.Milk.ToString();
                    else
                        viewMode.Milk = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Fruit = FoodListTotal.Fruit.ToString();
                    else
                        viewMode.Fruit = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Calory = FoodListTotal.Calory.ToString();
                    else
                        viewMode.Calory = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Protein = FoodListTotal.Protein.ToString();
                    else
                        viewMode.Protein = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Fat = FoodListTotal.Fat.ToString();
                    else
                        viewMode.Fat = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Carbohydrate = FoodListTotal.Carbohydrate.ToString();
                    else
                        viewMode.Carbohydrate = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Cholesterol = FoodListTotal.Cholesterol.ToString();
                    else
                        viewMode.Cholesterol = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Calcium = FoodListTotal.Calcium.ToString();
                    else
                        viewMode.Calcium = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Iron = FoodListTotal.Iron.ToString();
                    else
                        viewMode.Iron = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Kalium = FoodListTotal.Kalium.ToString();
                    else
                        viewMode.Kalium = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.VitaminsA = FoodListTotal.VitaminsA.ToString();
                    else
                        viewMode.VitaminsA = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.VitaminsB1 = FoodListTotal.VitaminsB1.ToString();
                    else
                        viewMode.VitaminsB1 = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.VitaminsB2 = FoodListTotal.VitaminsB2.ToString();
                    else
                        viewMode.VitaminsB2 = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.VitaminsC = FoodListTotal.VitaminsC.ToString();
                    else
                        viewMode.VitaminsC = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.Salt = FoodListTotal.Salt.ToString();
                    else
                        viewMode.Salt = string.Empty;

                    if (FoodListTotal != null)
                        viewMode.VegetableFiber = FoodListTotal.VegetableFiber.ToString();
                    else
                        viewMode.VegetableFiber = string.Empty;
                }
                else
                {
                    // A cleared name selection blanks every field, so values from the previous
                    // food do not remain.
                    viewMode.FoodName = string.Empty;
                    viewMode.FoodStuff = string.Empty;
                    viewMode.Staple = string.Empty;
                    viewMode.SideDish1 = string.Empty;
                    viewMode.SideDish2 = string.Empty;
                    viewMode.Milk = string.Empty;
                    viewMode.Fruit = string.Empty;
                    viewMode.Calory = string.Empty;
                    viewMode.Protein = string.Empty;
                    viewMode.Fat = string.Empty;
                    viewMode.Carbohydrate = string.Empty;
                    viewMode.Cholesterol = string.Empty;
                    viewMode.Calcium = string.Empty;
                    viewMode.Iron = string.Empty;
                    viewMode.Kalium = string.Empty;
                    viewMode.VitaminsA = string.Empty;
                    viewMode.VitaminsB1 = string.Empty;
                    viewMode.VitaminsB2 = string.Empty;
                    viewMode.VitaminsC = string.Empty;
                    viewMode.Salt = string.Empty;
                    viewMode.VegetableFiber = string.Empty;
                }
            }
            catch
            {
            }
        }

        private void txtFoodStuff_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            // The rule receives the text before UpdateSource runs validation on the binding.
            _validationRuleFoodStuff.FoodNameText = textBox?.Text;
            textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        private void FoodNameText_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleFoodName.FoodNameText = textBox?.Text;
            textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        private void FoodKindText_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            _validationRuleFoodKind.FoodNameText = textBox?.Text;
            textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
        }

        private void txtNumberComma_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
        }

        private void txtNumberComma_TextChanged(object sender, TextChangedEventArgs e)
        {
            var textBox = sender as TextBox;

            try
            {
                // The branch is chosen by the control's name compared in lower case, so x:Name
                // values in XAML must match these strings. A name not listed only pushes the
                // binding.
                if (textBox.Name.ToLower().Equals("txtstaple"))
                {
                    _validationRuleStaple.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtsidedish1"))
                {
                    _validationRuleSideDish1.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtsidedish2"))
                {
                    _validationRuleSideDish2.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtmilk"))
                {
                    _validationRuleMilk.ValueText = textBox?.Text;
                }
                else if (textBox.Name.ToLower().Equals("txtfruit"))
                {
                    _validationRuleFruit.ValueText = textBox?.Text;
                }
                else if (textBox.Name.ToLower().Equals("txtcalory"))
                {
                    _validationRuleCalory.ValueText = textBox?.Text;
                }
                else if (textBox.Name.ToLower().Equals("txtprotein"))
                {
                    _validationRuleProtein.ValueText = textBox?.Text;
                }
                else if (textBox.Name.ToLower().Equals("txtfat"))
                {
                    _validationRuleFat.ValueText = textBox?.Text;
                }
                else if (textBox.Name.ToLower().Equals("txtcarbohydrate"))
                {
                    _validationRuleCarbohydrate.ValueText = textBox?.Text;
                }
                else if (textBox.Name.ToLower().Equals("txtcholesterol"))
                {
                    _validationRuleCholesterol.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtcalcium"))
                {
                    _validationRuleCalcium.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtiron"))
                {
                    _validationRuleIron.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtkalium"))
                {
                    _validationRuleKalium.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtvitaminsa"))
                {
                    _validationRuleVitaminsA.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtvitaminsb1"))
                {
                    _validationRuleVitaminsB1.ValueText = textBox?.Text;                   
                }
                else if(textBox.Name.ToLower().Equals("txtvitaminsb2"))
                {
                    _validationRuleVitaminsB2.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtvitaminsc"))
                {
                    _validationRuleVitaminsC.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtsalt"))
                {
                    _validationRuleSalt.ValueText = textBox?.Text;
                }
                else if(textBox.Name.ToLower().Equals("txtvegetablefiber"))
                {
                    _validationRuleVegetableFiber.ValueText = textBox?.Text;
                }
                
                // Updating the source on each change makes the number rules validate while the
                // user types.
                textBox.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
            }
            catch
            {
            }
        }
    }
}
