/*
 * Lets the user pick foods for a weekly meal grid belonging to one member and analysis date, and
 * stores each choice on the server through the application's REST client. Day buttons choose which
 * of seven days is edited, keep that day in _nDayIndex and reload it into the FoodJapanViewModel;
 * every later read and write uses that day. Clicking a cell, on either its Border or its
 * TextBlock, reads the cell's row and column from the control's name. It then opens a
 * JapanFoodList dialog seeded with the cell's current food id, and on a full selection rewrites
 * that day's menu with the one cell changed. Right-clicking records the cell name so a
 * context-menu delete can reuse the same write path, and hover handlers shade the cell's Border.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using MaterialDesignThemes.Wpf;
using Braledor.Api.Model;
using Braledor.Io;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Popup.Measurement;
using Brushes = System.Windows.Media.Brushes;
using Exception = System.Exception;
namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardJapanFoodList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CardJapanFoodList : UserControl
    {
        public CardJapanFoodList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Day being edited, 0–6, set by Add_Button_Click; it stays 0 until a day button is
        /// clicked, so cell edits made before that go to the first day.
        /// </summary>
        private int _nDayIndex;
        /// <summary>
        /// Light grey (247, 247, 247) background for a hovered cell; white is restored on leave.
        /// </summary>
        readonly System.Windows.Media.SolidColorBrush OverBrush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(247, 247, 247));
        /// <summary>
        /// Name of the last right-clicked cell, read by the delete menu item; empty until a
        /// right-click happens.
        /// </summary>
        private string sMouseDownBlock = string.Empty;

        private void UserControl_KeyDown(object sender, KeyEventArgs e) { }

        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e) { }

        #region Event

        private void Add_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var Sender = sender as Button;
                FoodJapanViewModel vm = DataContext as FoodJapanViewModel;

                // Names are compared upper-cased, so "buttonDay3" also maps to index 2; any name
                // outside BUTTONDAY1–7 falls back to day 0.
                if (Sender.Name.ToUpper().Equals("BUTTONDAY1")) _nDayIndex = 0;
                else if (Sender.Name.ToUpper().Equals("BUTTONDAY2")) _nDayIndex = 1;
                else if (Sender.Name.ToUpper().Equals("BUTTONDAY3")) _nDayIndex = 2;
                else if (Sender.Name.ToUpper().Equals("BUTTONDAY4")) _nDayIndex = 3;
                else if (Sender.Name.ToUpper().Equals("BUTTONDAY5")) _nDayIndex = 4;
                else if (Sender.Name.ToUpper().Equals("BUTTONDAY6")) _nDayIndex = 5;
                else if (Sender.Name.ToUpper().Equals("BUTTONDAY7")) _nDayIndex = 6;
                else _nDayIndex = 0;

                // The field is set before loading so that later cell edits and lookups target this
                // same day.
                vm.GetFoodMenu(_nDayIndex);
            }
            catch(Exception Ex)
            {
                // Failures, such as a sender that is not a Button or a DataContext that is not a
                // FoodJapanViewModel, are only logged.
                Logger.Instance.WriteLogInfo("Add_Button_Click", Ex.ToString());
            }
        }

        private async void FoodListMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var parent = sender as Border;
                // Cell names encode position: for "bor13", Substring(4,1) gives class "3" (row)
                // and Substring(3,1) gives index "1" (column), so names need at least five
                // characters.
                string sFoodClass = parent.Name.Substring(4, 1);
                string sFoodIndex = parent.Name.Substring(3, 1);
                // Current food id stored in that cell, 0 if the cell is blank, or -1 if the lookup
                // threw.
                int nFoodId = GetFoodId(sFoodClass,sFoodIndex);
                var dialog = new JapanFoodList(sFoodClass, nFoodId);
                // The returned result is not used; the dialog's Select properties carry the choice
                // after it closes.
                var result = await DialogHost.Show(dialog, "RootDialog");

                string SelectFoodClass = dialog.SelectFoodClass;
                string SelectFoodKindNo = dialog.SelectFoodKindNo;
                string SelectFoodNameNo = dialog.SelectFoodNameNo;

                // Writes only when all three selections are set, so closing the dialog without a
                // full choice leaves the cell unchanged.
                if (SelectFoodClass != null && SelectFoodKindNo != null && SelectFoodNameNo != null)
                {
                    SetFoodName(sFoodClass, sFoodIndex, SelectFoodClass, SelectFoodKindNo, SelectFoodNameNo);
                }
            }
            catch (Exception Ex)
            {
                Logger.Instance.WriteLogInfo("FoodListMouseUp", Ex.ToString());
            }
        }
       
        /// <summary>
        /// Same flow as FoodListMouseUp for clicks that land on the TextBlock; its name uses the
        /// same character positions.
        /// </summary>
        private async void FoodListBlockMouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                var parent = sender as TextBlock;
                string sFoodClass = parent.Name.Substring(4, 1);
                string sFoodIndex = parent.Name.Substring(3, 1);
                int nFoodId = GetFoodId(sFoodClass, sFoodIndex);
                var dialog = new JapanFoodList(sFoodClass, nFoodId);
                var result = await DialogHost.Show(dialog, "RootDialog");

                string SelectFoodClass = dialog.SelectFoodClass;
                string SelectFoodKindNo = dialog.SelectFoodKindNo;
                string SelectFoodNameNo = dialog.SelectFoodNameNo;

                if (SelectFoodClass != null && SelectFoodKindNo != null && SelectFoodNameNo != null)
                {
                    SetFoodName(sFoodClass, sFoodIndex, SelectFoodClass, SelectFoodKindNo, SelectFoodNameNo);
                }
            }
            catch (Exception Ex)
            {
                Logger.Instance.WriteLogInfo("FoodListBlockMouseUp", Ex.ToString());
            }
        }

        /// <summary>
        /// Replaces one cell of the current day's menu with the id found for the dialog's class,
        /// kind and name numbers, saves the whole day, then reloads it into the view model.
        /// </summary>
        private void SetFoodName(string sFoodClass, string sFoodIndex, string SelectFoodClass, string SelectFoodKindNo,string SelectFoodNameNo)
        {
            try
            {
                var jsonClient = ((App)Application.Current).BraledorRestClient;
                var foodlist = jsonClient.Food.GetFoodTotal(SelectFoodClass, SelectFoodKindNo, SelectFoodNameNo);
                string sFoodId = string.Empty;

                // A null result or an Id of zero or less leaves sFoodId empty, which stores an
                // empty cell.
                if (foodlist != null && foodlist.Id > 0)
                    sFoodId = foodlist.Id.ToString();

                FoodJapanViewModel vm = DataContext as FoodJapanViewModel;

                // Class and index are 1-based in control names and become the 0-based row and
                // column of the 5 by 9 array; class "3", index "1" writes strFoodMenu[2, 0].
                int nClass = int.Parse(sFoodClass)-1;
                int nIndex = int.Parse(sFoodIndex)-1;
                // The day's stored menu is fetched again and only one cell is replaced, so the
                // other 44 cells are sent back as the server holds them.
                FoodMenu foodmenu = jsonClient.Food.GetFoodMenu(vm.Analysis.MEMBERID, vm.Analysis.STDDATE, _nDayIndex);
                string[,] strFoodMenu = vm.GetFoodMenuToStrFoodMenu(foodmenu);
                strFoodMenu[nClass, nIndex] = sFoodId;

                // Rows 0–4 feed Staple, SideDish1, SideDish2, Milk and Fruit; columns 0–2 go to
                // the m_ fields, 3–5 to l_ and 6–8 to d_, each as three comma-joined ids, e.g.
                // "12,,7" when the middle slot is empty.
                FoodMenu menu = new FoodMenu()
                {
                    F_MemberId = vm.Analysis.MEMBERID,
                    F_StdDate = vm.Analysis.STDDATE,
                    F_DayIndex = _nDayIndex,
                    m_Staple = strFoodMenu[0, 0] + "," + strFoodMenu[0, 1] + "," + strFoodMenu[0, 2],
                    m_SideDish1 = strFoodMenu[1, 0] + "," + strFoodMenu[1, 1] + "," + strFoodMenu[1, 2],
                    m_SideDish2 = strFoodMenu[2, 0] + "," + strFoodMenu[2, 1] + "," + strFoodMenu[2, 2],
                    m_Milk = strFoodMenu[3, 0] + "," + strFoodMenu[3, 1] + "," + strFoodMenu[3, 2],
                    m_Fruit = strFoodMenu[4, 0] + "," + strFoodMenu[4, 1] + "," + strFoodMenu[4, 2],
             
                    l_Staple = strFoodMenu[0, 3] + "," + strFoodMenu[0, 4] + "," + strFoodMenu[0, 5],
                    l_SideDish1 = strFoodMenu[1, 3] + "," + strFoodMenu[1, 4] + "," + strFoodMenu[1, 5],
                    l_SideDish2 = strFoodMenu[2, 3] + "," + strFoodMenu[2, 4] + "," + strFoodMenu[2, 5],
                    l_Milk = strFoodMenu[3, 3] + "," + strFoodMenu[3, 4] + "," + strFoodMenu[3, 5],
                    l_Fruit = strFoodMenu[4, 3] + "," + strFoodMenu[4, 4] + "," + strFoodMenu[4, 5],
              
                    d_Staple = strFoodMenu[0, 6] + "," + strFoodMenu[0, 7] + "," + strFoodMenu[0, 8],
                    d_SideDish1 = strFoodMenu[1, 6] + "," + strFoodMenu[1, 7] + "," + strFoodMenu[1, 8],
                    d_SideDish2 = strFoodMenu[2, 6] + "," + strFoodMenu[2, 7] + "," + strFoodMenu[2, 8],
                    d_Milk = strFoodMenu[3, 6] + "," + strFoodMenu[3, 7] + "," + strFoodMenu[3, 8],
                    d_Fruit = strFoodMenu[4, 6] + "," + strFoodMenu[4, 7] + "," + strFoodMenu[4, 8],
                    F_Comment = string.Empty
                };
                jsonClient.Food.UpdateFoodMenu(menu);

                // Reloads the day so the view model shows the menu just saved.
                vm.GetFoodMenu(_nDayIndex);
            }
            catch (Exception Ex)
            {
                // Any failure in lookup, parsing or update is logged and the menu is left as the
                // server has it.
                Logger.Instance.WriteLogInfo("SetFoodName(string sFoodClass, string sFoodIndex, string SelectFoodClass, string SelectFoodKindNo, string SelectFoodNameNo)", Ex.ToString());
            }
        }

        /// <summary>
        /// Reads one cell from the server's copy of the current day's menu; a blank cell yields 0,
        /// and any exception (short name, missing view model, non-numeric cell) yields -1 after
        /// logging.
        /// </summary>
        private int GetFoodId(string sFoodClass, string sFoodIndex)
        {
            int nResult = -1;
            string strFoodId = string.Empty;
            try
            {
                var jsonClient = ((App)Application.Current).BraledorRestClient;
                FoodJapanViewModel vm = DataContext as FoodJapanViewModel;

                int nClass = int.Parse(sFoodClass) - 1;
                int nIndex = int.Parse(sFoodIndex) - 1;
                FoodMenu foodmenu = jsonClient.Food.GetFoodMenu(vm.Analysis.MEMBERID, vm.Analysis.STDDATE, _nDayIndex);
                strFoodId = vm.GetFoodMenuToStrFoodMenu(foodmenu)[nClass, nIndex];
                if (strFoodId.Trim().Equals(string.Empty))
                    strFoodId = "0";
                nResult = int.Parse(strFoodId);
            }
            catch (Exception Ex)
            {
                Logger.Instance.WriteLogInfo("GetFoodId(string sFoodClass, string sFoodIndex)", Ex.ToString());
            }
            return nResult;
        }

        #endregion
        /// <summary>
        /// Hover handlers for Borders set the background directly; the TextBlock handlers below
        /// reach the matching Border by name.
        /// </summary>
        private void bor_MouseLeave(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = (Brushes.White);
        }

        private void bor_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Border).Background = (OverBrush);
        }

        private void txt_MouseLeave(object sender, MouseEventArgs e)
        {
            // TextBlock names mirror Border names with "txt" in place of "bor", so "txt13" shades
            // "bor13"; if FoodListGrid has no Border by that name nothing changes.
            var parent = (sender as TextBlock).Name.Replace("txt", "bor");
            object parentControl = FoodListGrid.FindName(parent);
            if (parentControl is Border)
            {
                ((Border)parentControl).Background = (Brushes.White);
            }
        }

        private void txt_MouseEnter(object sender, MouseEventArgs e)
        {
            var parent = (sender as TextBlock).Name.Replace("txt", "bor");
            object parentControl = FoodListGrid.FindName(parent);
            if (parentControl is Border)
            {
                ((Border)parentControl).Background = OverBrush;
            }
        }

        /// <summary>
        /// Runs SetFoodName for the last right-clicked cell with "99999" as all three keys; the
        /// cell ends up empty only if that lookup returns null or an Id of zero or less. Names
        /// shorter than five characters, including the initial empty string, do nothing.
        /// </summary>
        private void FoodMenu_Delete_MenuClick(object sender, RoutedEventArgs e)
        {
            if (sMouseDownBlock.Length >= 5)
            {
                string sFoodClass = sMouseDownBlock.Substring(4, 1);
                string sFoodIndex = sMouseDownBlock.Substring(3, 1);

                SetFoodName(sFoodClass, sFoodIndex, "99999", "99999", "99999");
            }
        }

        private void FoodListRightMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Right-click only records the name, so the delete menu acts on whichever cell was
            // right-clicked last.
            var strName = (sender as Border).Name;
            if (strName != null)
            {
                sMouseDownBlock = strName;
            }
        }

        private void FoodListBlockRightMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Same as FoodListRightMouseUp for right-clicks that land on the TextBlock, whose name
            // carries the same position characters.
            var strName = (sender as TextBlock).Name;
            if (strName != null)
            {
                sMouseDownBlock = strName;
            }
        }
    }
}
