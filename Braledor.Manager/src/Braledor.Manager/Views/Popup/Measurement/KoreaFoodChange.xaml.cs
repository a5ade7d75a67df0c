/*
 * Pairs each current food name with a combo box of replacements and turns the user's choices into
 * a comma-separated list. On load, slots numbered from 0 are filled from the given array, and the
 * view model is asked to fill the replacement lists from calory, day, gubun and division. Each
 * slot that receives options is enabled and set to index 0. On save, index 0 keeps the old name
 * and any higher index takes the chosen item, and the joined text is placed on btnSave's
 * CommandParameter.
 */
using Braledor.Manager.Domain;
using System.Windows;
using System.Windows.Controls;

namespace Braledor.Manager.Views.Popup.Measurement {
	/// <summary>
	/// KoreaFoodChange.xaml の相互作用ロジック
	/// </summary>
	public partial class KoreaFoodChange: UserControl {
		/// <summary>
		/// Constructor arguments are kept for the Loaded handler, which does all the filling after
		/// construction.
		/// </summary>
		string[] arsFoodList = new string[0];
		int nFlag = 0;
		int nCalory = 0;
		int nDay = 0;
		int nGubun = 0;
		int nDivision = 0;

		public KoreaFoodChange (string[] arsTempFoodList, int nTempFlag, int nTempCalory, int nTempDay, int nTempGubun, int nTempDivision) {
			InitializeComponent ();

			arsFoodList = arsTempFoodList;
			nFlag = nTempFlag;
			nCalory = nTempCalory;
			nDay = nTempDay;
			nGubun = nTempGubun;
			nDivision = nTempDivision;
		}

		private void FoodKoreaChange_Loaded (object sender, RoutedEventArgs e) {
			int nFoodCnt = arsFoodList.Length;

			//初期化
			for (int i = 0; i < nFoodCnt; i++) {
				// Controls are found by name with the index appended, for example txtOldName2; a
				// missing text box skips that slot.
				TextBox txtOldName = GetControlBox (i.ToString ());
				TextBlock txtTextBlock = GetTextBlock (i.ToString ());

				if (txtOldName != null) {
					txtOldName.Text = arsFoodList[i];

					txtOldName.IsEnabled = true;
					txtTextBlock.Visibility = Visibility.Visible;
				}
			}

			Get_foodDisp (nFlag, nCalory, nDay, nGubun, nDivision);

			// Runs after Get_foodDisp, so only slots that received options are enabled; index 0
			// stands for keeping the old name.
			for (int i = 0; i < nFoodCnt; i++) {
				ComboBox c = GetComboBox (i.ToString ());

				if (c != null && c.Items.Count > 0) {
					c.IsEnabled = true;
					c.SelectedIndex = 0;
				}
			}
		}

		private TextBox GetControlBox (string sBoxIndex) {
			TextBox txtBox = null;

			string sName = "txtOldName" + sBoxIndex;

			object target = FoodChangeGrid.FindName (sName);

			if (target is TextBox) {
				txtBox = (TextBox)target;
			}

			return txtBox;
		}

		private ComboBox GetComboBox (string sBoxIndex) {
			ComboBox comboBox = null;

			string sName = "cmbNewName" + sBoxIndex;

			object target = FoodChangeGrid.FindName (sName);

			if (target is ComboBox) {
				comboBox = (ComboBox)target;
			}

			return comboBox;
		}

		private TextBlock GetTextBlock (string sBoxIndex) {
			TextBlock txtTextdBlock = null;

			string sName = "txtArrowName" + sBoxIndex;

			object target = FoodChangeGrid.FindName (sName);

			if (target is TextBlock) {
				txtTextdBlock = (TextBlock)target;
			}

			return txtTextdBlock;
		}

		private void txtFoodStuff_TextChanged (object sender, TextChangedEventArgs e) {
		}

		private void Food_Save_Button_Click (object sender, RoutedEventArgs e) {
			var sResult = string.Empty;

			// Checks slots 0 to 7, and disabled slots add nothing. For example, slot 0 at index 0
			// with old name "A" and slot 1 choosing "B" give "A,B," before the trailing comma is
			// dropped.
			for (int i = 0; i <= 7; i++) { 
				ComboBox cmbBox = GetComboBox (i.ToString ());
				TextBox txtBox = GetControlBox (i.ToString ());

				if (cmbBox.IsEnabled && cmbBox.SelectedIndex > 0) {
					sResult = sResult + cmbBox.Items[cmbBox.SelectedIndex].ToString () + ",";
				} else if(cmbBox.IsEnabled && cmbBox.SelectedIndex == 0) {
					sResult = sResult + txtBox.Text + ",";
				}
			}

			

			if (sResult.Length > 0 && sResult.Substring(sResult.Length - 1, 1) == ",") {
				sResult = sResult.Substring(0, sResult.Length - 1);
			}

			btnSave.CommandParameter = sResult;
		}

		private void FoodKindListOnSelectionChanged (object sender, SelectionChangedEventArgs e) {
		}

		/// <summary>
		/// A failing calory lookup is ignored and leaves the divide value at 0. A gubun of 1 calls
		/// Get_initDatabaseFoodChange and 2 calls Get_initDatabaseBetweenMealsChange; any other
		/// value calls neither.
		/// </summary>
		private void Get_foodDisp (int flag, int calory, int day, int gubun, int division) {
			int nEatCaloryDivide = 0;
			FoodKoreaViewModel vm = this.DataContext as FoodKoreaViewModel;

			try {
				nEatCaloryDivide = vm.GetEatCaloryDivide (calory);
			} catch { }

			if (gubun == 1) {
				vm.Get_initDatabaseFoodChange (nEatCaloryDivide, flag, day, division);
			} else if (gubun == 2) {
				vm.Get_initDatabaseBetweenMealsChange (nEatCaloryDivide, flag, day, division);
			}
		}
	}
}
