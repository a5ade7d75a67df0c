/*
 * Lists the dishes of one food class in a data grid, tracks the selected row, and lets the user
 * add, edit or delete dishes through dialogs shown in FoodListDialogHost. ReadFood queries the
 * REST client and rebuilds the grid inside Dispatcher.Invoke. It then reselects the row whose id
 * matches _nFoodId and replays FoodDataGrid_MouseUp, so the selection fields and button states
 * follow the new row. The add and edit dialogs report an id, which becomes the row to reselect on
 * reload. Save and cancel both close the hosting window's root dialog, and cancel first clears the
 * public selection properties.
 */
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Home;
using Braledor.Manager.Views.Popup.Alert;
using MaterialDesignThemes.Wpf;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Braledor.Manager.Views.Popup.Measurement {
	/// <summary>
	/// JapanFoodList.xaml の相互作用ロジック
	/// </summary>
	public partial class JapanFoodList : UserControl {
		/// <summary>
		/// Id of the currently selected grid row, parsed from column 0 in FoodDataGrid_MouseUp;
		/// FoodDeleteOK compares it with the fixed-menu limit.
		/// </summary>
		private long _FoodId { get; set; }
		public long FoodId {
			get { return _FoodId; }
			set { _FoodId = value; }
		}

		/// <summary>
		/// Class number, as a string, of the selected row, recovered from its label by
		/// GetFoodClassNo; set to null on cancel.
		/// </summary>
		private string _SelectFoodClass { get; set; }
		public string SelectFoodClass {
			get { return _SelectFoodClass; }
			set { _SelectFoodClass = value; }
		}

		/// <summary>
		/// Two-character kind number cut from the selected row's "kind(no)" cell; passed to the add
		/// and edit dialogs and to the delete call.
		/// </summary>
		private string _SelectFoodKindNo { get; set; }
		public string SelectFoodKindNo {
			get { return _SelectFoodKindNo; }
			set { _SelectFoodKindNo = value; }
		}

		/// <summary>
		/// Three-character name number, cut the same way from the "name(no)" cell.
		/// </summary>
		private string _SelectFoodNameNo { get; set; }
		public string SelectFoodNameNo {
			get { return _SelectFoodNameNo; }
			set { _SelectFoodNameNo = value; }
		}

		/// <summary>
		/// Full "name(no)" text of the selected row, shown in the delete confirmation; remove does
		/// nothing while it is null or empty.
		/// </summary>
		private string _SelectFoodName { get; set; }
		/// <summary>
		/// Class filter supplied by the caller and reused for every query and dialog.
		/// </summary>
		private string _sFoodClass { get; set; }
		/// <summary>
		/// Row id to select after each load; replaced by the id that an add or edit dialog returns.
		/// </summary>
		private int _nFoodId { get; set; }

		public JapanFoodList(string sFoodClass, int nFoodId) {
			_sFoodClass = sFoodClass;
			_nFoodId = nFoodId;

			InitializeComponent();

			// With an initial id below 1 there is no selection yet, so modify and remove start
			// disabled until a row is clicked.
			if (_nFoodId < 1) {
				btnFoodListModify.IsEnabled = false;
				btnFoodListRemove.IsEnabled = false;
			}


		}

		private void Grid_Loaded(object sender, RoutedEventArgs e) {
		}

		/// <summary>
		/// Fetches the foods of sFoodClass through a callback, and all grid work is done inside
		/// Dispatcher.Invoke. Any status other than OK leaves the grid as it was.
		/// </summary>
		private void ReadFood(string sFoodClass, int nSelectFoodId) {
			((App)Application.Current).BraledorRestClient.Food.Find(sFoodClass,
				new Dictionary<string, object> {
							{ "FoodClass", sFoodClass }
				},
				(response, handle) => {
					DataTable dt = new DataTable();
					if (response.StatusCode == System.Net.HttpStatusCode.OK) {
						List<FoodList> resources = response.Data;
						Dispatcher.Invoke(() => {
							dt.Columns.Add("FoodId", typeof(string));
							dt.Columns.Add("FoodClass", typeof(string));
							dt.Columns.Add("FoodKindFoodKindNo", typeof(string));
							dt.Columns.Add("FoodNameFoodNameNo", typeof(string));
							dt.Columns.Add("FoodStuff", typeof(string));
							dt.Columns.Add("Staple", typeof(string));
							dt.Columns.Add("SideDish1", typeof(string));
							dt.Columns.Add("SideDish2", typeof(string));
							dt.Columns.Add("Milk", typeof(string));
							dt.Columns.Add("Fruit", typeof(string));
							dt.Columns.Add("Calory", typeof(string));

							// Kind and name cells are written as "text(number)" so
							// FoodDataGrid_MouseUp can cut the numbers back out; for example, kind
							// "Soup" with number "05" becomes "Soup(05)".
							for (int i = 0; i < resources.Count; i++) {
								dt.Rows.Add(new object[] {
									resources[i].Id.ToString()
									, GetFoodClass(resources[i].FoodClass)	//料理区分
									, resources[i].FoodKind + "(" + resources[i].FoodKindNo + ")"         //料理分類
									, resources[i].FoodName + "(" + resources[i].FoodNameNo + ")"        //料理名
									, resources[i].FoodStuff             //献立食材
									, resources[i].Staple.ToString()
									, resources[i].SideDish1.ToString()
									, resources[i].SideDish2.ToString()
									, resources[i].Milk.ToString()
									, resources[i].Fruit.ToString()
									, resources[i].Calory.ToString()
								});
							}
							FoodDataGrid.ItemsSource = dt.DefaultView;

							// Column 0 holds text, so the id is compared as a string: id 7 matches
							// "7". MouseUp is called with the grid as sender so it reads the new
							// SelectedItem. With no match, for example id 0, nothing is selected
							// and the selection fields keep their earlier values.
							for (int i = 0; i < FoodDataGrid.Items.Count; i++) {
								DataRowView dr = (FoodDataGrid.Items[i] as DataRowView);
								if (dr.Row.ItemArray[0].Equals(nSelectFoodId.ToString())) {
									FoodDataGrid.SelectedItem = dr;
									FoodDataGrid.ScrollIntoView(dr);
									FoodDataGrid_MouseUp(FoodDataGrid, null);
									break;
								}
							}
						});
					}
				});

		}

		/// <summary>
		/// Maps class codes "1" to "5" to display labels; any other code, including an empty one,
		/// gets the same label as "1". A null code throws.
		/// </summary>
		private String GetFoodClass(String sFoodClass) {
			if (sFoodClass.Equals("1"))
				return "主食";
			else if (sFoodClass.Equals("2"))
				return "副菜";
			else if (sFoodClass.Equals("3"))
				return "主菜";
			else if (sFoodClass.Equals("4"))
				return "牛乳/乳製品";
			else if (sFoodClass.Equals("5"))
				return "果物";
			else
				return "主食";
		}

		/// <summary>
		/// Reverses GetFoodClass by substring search in the order 1 to 5, so the first label found
		/// wins; text that contains no known label yields "1".
		/// </summary>
		private String GetFoodClassNo(String sFoodClass) {
			if (sFoodClass.IndexOf("主食") > -1)
				return "1";
			else if (sFoodClass.IndexOf("副菜") > -1)
				return "2";
			else if (sFoodClass.IndexOf("主菜") > -1)
				return "3";
			else if (sFoodClass.IndexOf("牛乳/乳製品") > -1)
				return "4";
			else if (sFoodClass.IndexOf("果物") > -1)
				return "5";
			else
				return "1";
		}

		/// <summary>
		/// Passes true here and false in Edit_Button_Click, seeded with the current class and the
		/// selected numbers; awaiting Show waits until the dialog closes. Only an OK close reloads
		/// the list, reselecting the id the dialog reports.
		/// </summary>
		private async void Add_Button_Click(object sender, RoutedEventArgs e) {
			JapanFoodAdd view = new JapanFoodAdd(true, _sFoodClass, _SelectFoodKindNo, _SelectFoodNameNo);
			await DialogHost.Show(view, "FoodListDialogHost");

			if (view.IsOkClick) {
				_nFoodId = view.lngFoodId;
				ReadFood(_sFoodClass, _nFoodId);
			}
		}

		private async void Remove_Button_Click(object sender, RoutedEventArgs e) {
			if (_SelectFoodName != null && !_SelectFoodName.Equals(string.Empty)) {
				try {
					//ダイアログが出ていたら消す
					if (FoodListDialogHost.IsOpen) {
						// The host shows one dialog at a time, so any open dialog is closed before
						// the confirmation is shown in it.
						FoodListDialogHost.IsOpen = false;
					}

					// The resource message contains a "{0}" placeholder, which is replaced as
					// plain text with the selected "name(no)" string.
					string sMsg = Properties.Resources.MessageMemberRemove.Replace("{0}", _SelectFoodName);
					Alert.Alert view = new Alert.Alert(Properties.Resources.Remove, sMsg);

					view.ButtonOkEnable(true);
					view.ButtonCancelEnable(true);

					// The handler is attached to this alert instance only, so each confirmation
					// dialog carries its own subscription.
					view.btnOK.Click += new RoutedEventHandler(FoodDeleteOK);

					await DialogHost.Show(view, "FoodListDialogHost");
				} catch (Exception ex) {
					Logger.Instance.WriteLogInfo("Remove_Button_Click", ex.ToString());
				}
			}
		}

		/// <summary>
		/// Runs when OK is clicked in the confirmation. Ids up to 115 are never sent to the server.
		/// Otherwise Delete is called synchronously with the selected class, kind and name numbers,
		/// not the id. A Forbidden reply leads to the same warning as a fixed-menu id, and any
		/// other status reloads the list.
		/// </summary>
		private async void FoodDeleteOK(object sender, RoutedEventArgs e) {
			bool bCheck = false;
			if (_FoodId <= 115) {		//固定食事より小さいときは削除不可
				bCheck = true;
			} else {
				try {
					if (((App)System.Windows.Application.Current).BraledorRestClient.Food.Delete(_SelectFoodClass, _SelectFoodKindNo, _SelectFoodNameNo).StatusCode == System.Net.HttpStatusCode.Forbidden) {
						bCheck = true;
					} else {
						ReadFood(_sFoodClass, _nFoodId);
					}

					// After a delete call that returns, both buttons are disabled because the
					// former selection no longer applies; clicking a row enables them again.
					Dispatcher.Invoke(() => {
						// 削除ボタン、変更ボタンを非表示にする
						btnFoodListModify.IsEnabled = false;
						btnFoodListRemove.IsEnabled = false;
					});
				} catch (Exception ex) {
					Logger.Instance.WriteLogInfo("FoodDeleteOK 1", ex.ToString());
				}
			}

			// The warning replaces any open dialog and offers only OK.
			if (bCheck) {
				try {
					//ダイアログが出ていたら消す
					if (FoodListDialogHost.IsOpen) {
						FoodListDialogHost.IsOpen = false;
					}

					//メニューIDが１～１１５は基本メニュー
					string sMsg = "基本メニューで提供される料理は削除することができません。";
					Alert.Alert view = new Alert.Alert(Properties.Resources.Warning, sMsg);

					view.ButtonOkEnable(true);
					view.ButtonCancelEnable(false);

					await DialogHost.Show(view, "FoodListDialogHost");
				} catch (Exception ex) {
					Logger.Instance.WriteLogInfo("FoodDeleteOK 2", ex.ToString());
				}
			}
		}

		/// <summary>
		/// Loading triggers the first fetch, which reselects the id passed to the constructor.
		/// </summary>
		private void JapanFoodList_Loaded(object sender, RoutedEventArgs e) {
			ReadFood(_sFoodClass, _nFoodId);
		}

		private void ScrollViewer_ScrollChanged(object sender, RoutedEventArgs e) {
		}

		private void FoodListGrid_MouseMove(object sender, MouseEventArgs e) {
		}

		private void FoodListGrid_MouseLeave(object sender, MouseEventArgs e) {
		}

		private void FoodDataGrid_MouseUp(object sender, MouseButtonEventArgs e) {
			// Reads the selection rather than the clicked cell. This works both for real clicks
			// and for the call from ReadFood, which passes null event args.
			DataRowView drv = ((DataGrid)sender).SelectedItem as DataRowView;

			if (drv != null) {
				try {
					object[] myItemArray = drv.Row.ItemArray;

					_FoodId = Int64.Parse(myItemArray[0].ToString());
					SelectFoodClass = GetFoodClassNo(myItemArray[1].ToString());
					// Takes a fixed number of characters after the first "(": kind "Soup(05)"
					// gives "05", and name "Miso(012)" gives "012". A cell too short for this
					// throws; the exception is logged, and fields assigned before the failure keep
					// their new values.
					SelectFoodKindNo = myItemArray[2].ToString().Substring(myItemArray[2].ToString().IndexOf("(") + 1, 2);
					SelectFoodNameNo = myItemArray[3].ToString().Substring(myItemArray[3].ToString().IndexOf("(") + 1, 3);
					_SelectFoodName = myItemArray[3].ToString(); ;

					// Remove is allowed only for ids above 114; modify is enabled for any positive
					// id but is never disabled here.
					if (_FoodId <= 114) {
						btnFoodListRemove.IsEnabled = false;
					} else {
						btnFoodListRemove.IsEnabled = true;
					}
					if (_FoodId > 0) {
						btnFoodListModify.IsEnabled = true;
					}
				} catch (Exception ex) {
					Logger.Instance.WriteLogInfo("FoodDataGrid_MouseUp", ex.ToString());
				}
			}
		}

		/// <summary>
		/// Closes the root dialog of the hosting window and leaves the public selection properties
		/// holding the chosen food; outside a BraledorWindow nothing happens.
		/// </summary>
		private void Food_Save_Button_Click(object sender, RoutedEventArgs e) {
			Dispatcher.Invoke(() => {
				BraledorWindow braledorWindow = Window.GetWindow(this) as BraledorWindow;

				if (braledorWindow != null)
					braledorWindow.RootDialogHost.IsOpen = false;
			});
		}

		private void FoodDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
			Food_Save_Button_Click(sender, e);
		}

		/// <summary>
		/// Clears the selection before closing, so anything that reads the properties after the
		/// close sees null for a cancel.
		/// </summary>
		private void Food_Cancel_Button_Click(object sender, RoutedEventArgs e) {
			Dispatcher.Invoke(() => {
				SelectFoodClass = null;
				SelectFoodKindNo = null;
				SelectFoodNameNo = null;

				Food_Save_Button_Click(sender, e);
			});
		}

		private async void Edit_Button_Click(object sender, RoutedEventArgs e) {
			JapanFoodAdd view = new JapanFoodAdd(false, _sFoodClass, _SelectFoodKindNo, _SelectFoodNameNo);
			await DialogHost.Show(view, "FoodListDialogHost");

			if (view.IsOkClick) {
				_nFoodId = view.lngFoodId;
				ReadFood(_sFoodClass, _nFoodId);
			}
		}
	}

	/// <summary>
	/// String record of one food row: the display columns plus nutrient fields, with the unit noted
	/// beside each nutrient.
	/// </summary>
	public class FoodListData {
		public string FoodClass { get; set; }
		public string FoodKindFoodKindNo { get; set; }
		public string FoodNameFoodNameNo { get; set; }
		public string FoodStuff { get; set; }
		public string Staple { get; set; }
		public string SideDish1 { get; set; }
		public string SideDish2 { get; set; }
		public string Milk { get; set; }
		public string Fruit { get; set; }
		public string Calory { get; set; }

		//備考
		public string Protein { get; set; } //(g)
		public string Fat { get; set; } //(g)
		public string Carbohydrate { get; set; } //(g)
		public string Cholesterol { get; set; } //(mg)
		public string Calcium { get; set; } //(mg)
		public string Iron { get; set; } //(mg)
		public string Kalium { get; set; } //(mg)
		public string VitaminsA { get; set; } //（μg）レチノール当量（Vitamin A)
		public string VitaminsB1 { get; set; } //（mg）(VitaminｂB1)
		public string VitaminsB2 { get; set; } //（mg）(VitaminｂB2)
		public string VitaminsC { get; set; } //（mg）(Vitamin C)
		public string Salt { get; set; } //（g）食塩相当量(Salt)
		public string VegetableFiber { get; set; } //（g）食物繊維(食物繊維)
	}
}
