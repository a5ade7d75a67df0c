/*
 * Lets the user edit a grid of daily meal and snack text boxes by double-clicking them, and lets
 * the user switch the active diet with toggle buttons. A double-click on a Border or TextBlock
 * records the control's name in sControlName, reads the box's current text and opens a
 * KoreaFoodChange dialog on the "RootDialog" host. When that dialog closes,
 * DialogClosingEventHandler uses the recorded name to pick the FoodKoreaViewModel property that
 * receives the edited text, then saves the user data. A toggle-button click opens a confirmation
 * Alert, and its closing handler either loads the chosen menu or hands the unchanged index back to
 * the view model. Every handler casts DataContext to FoodKoreaViewModel, so the control must be
 * bound to one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Braledor.Io;
using Braledor.Manager;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Popup.Alert;
using Braledor.Manager.Views.Popup.Measurement;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// CardKoreaFoodList.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class CardKoreaFoodList : UserControl
    {
        /// <summary>
        /// Name of the most recently double-clicked box, such as "txtFood05" or "borSnak03"; it is
        /// set before the edit dialog opens and read by DialogClosingEventHandler once the dialog
        /// closes, so it is the only link between the click and the property that gets updated.
        /// </summary>
        public string sControlName { get; set; }

        public CardKoreaFoodList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Looks up the TextBlock named "txtFood" plus the two-digit index in the grid's name scope
        /// and returns its text; a Border click and a TextBlock click with the same index both read
        /// this same TextBlock.
        /// </summary>
        string GetFoodText(string sBoxIndex)
        {
            string sFoodText = string.Empty;
            string sFoodControlName = "txtFood" + sBoxIndex;
            // FindName returns null when no element has that name, and the type check below then
            // leaves the result as an empty string instead of throwing.
            object controlFood = FoodListGrid.FindName(sFoodControlName);
            // Anything that is not a TextBlock, null included, yields string.Empty.
            if (controlFood is TextBlock)
            {
                sFoodText = ((TextBlock)controlFood).Text;
            }
            return sFoodText;
        }

        /// <summary>
        /// Same lookup as GetFoodText, but for the snack boxes named "txtSnak" plus the index; a
        /// missing name or a non-TextBlock gives an empty string.
        /// </summary>
        string GetSnakText(string sBoxIndex)
        {
            string sSnakText = string.Empty;
            string sSnakControlName = "txtSnak" + sBoxIndex;
            object controlSnak = FoodListGrid.FindName(sSnakControlName);
            if (controlSnak is TextBlock)
            {
                sSnakText = ((TextBlock)controlSnak).Text;
            }
            return sSnakText;
        }

        /// <summary>
        /// Double-click handler for the Border around a box; the Border's name carries both the
        /// kind of box and its two-digit index.
        /// </summary>
        private void FoodListMouseDown(object sender, MouseButtonEventArgs e)
        {
            string sTag = ((Border)sender).Name;
            // The prefix before the index is seven characters long in both naming forms, so the
            // index starts at position 7: "borFood05" gives "05" and "borSnak12" gives "12".
            string sBoxIndex = sTag.Substring(7, 2);

            // A single click does nothing, and sControlName is only overwritten on a double-click.
            if (e.ClickCount == 2)
            {
                // Stored before the dialog opens, because DialogClosingEventHandler runs later and
                // has no other way to know which box was edited.
                sControlName = sTag;
                // A name containing "Food" goes to the meal editor and one containing "Snak" goes
                // to the snack editor; a name with neither is ignored.
                if (sTag.IndexOf("Food") > -1)
                {
                    GetFoodChange(sBoxIndex, GetFoodText(sBoxIndex));
                }
                else if (sTag.IndexOf("Snak") > -1)
                {
                    GetSnakChange(sBoxIndex, GetSnakText(sBoxIndex));
                }
            }
        }

        /// <summary>
        /// Same logic as FoodListMouseDown, but for a double-click on the TextBlock itself, so
        /// clicking either the text or the border around it edits the same box.
        /// </summary>
        private void FoodListBlockMouseDown(object sender, MouseButtonEventArgs e)
        {
            string sTag = ((TextBlock)sender).Name;
            // "txtFood05" and "txtSnak05" also have a seven-character prefix, so the index is
            // taken from the same position as for the Border names.
            string sBoxIndex = sTag.Substring(7, 2);

            if (e.ClickCount == 2)
            {
                sControlName = sTag;
                if (sTag.IndexOf("Food") > -1)
                {
                    GetFoodChange(sBoxIndex, GetFoodText(sBoxIndex));
                }
                else if (sTag.IndexOf("Snak") > -1)
                {
                    GetSnakChange(sBoxIndex, GetSnakText(sBoxIndex));
                }
            }
        }

        // 식단표 변경하기
        private async void GetFoodChange(string sBoxIndex, string sFoodText)
        {
            // Parses the two-digit text index, so "05" becomes 5.
            int nBoxIndex = int.Parse(sBoxIndex);
            int nMealType = 0;

            // Meal boxes come in groups of three per day: boxes 1–3 are day 1, 4–6 are day 2, and
            // so on up to 28–30 for day 10. For example, box 14 falls in 13–15, so nMealType is 5.
            // This matches the sNNDay_ properties that DialogClosingEventHandler writes.
            if (nBoxIndex >= 1 && nBoxIndex <= 3)
            {
                nMealType = 1;
            }

            else if (nBoxIndex >= 4 && nBoxIndex <= 6)
            {
                nMealType = 2;
            }

            else if (nBoxIndex >= 7 && nBoxIndex <= 9)
            {
                nMealType = 3;
            }

            else if (nBoxIndex >= 10 && nBoxIndex <= 12)
            {
                nMealType = 4;
            }

            else if (nBoxIndex >= 13 && nBoxIndex <= 15)
            {
                nMealType = 5;
            }

            else if (nBoxIndex >= 16 && nBoxIndex <= 18)
            {
                nMealType = 6;
            }

            else if (nBoxIndex >= 19 && nBoxIndex <= 21)
            {
                nMealType = 7;
            }

            else if (nBoxIndex >= 22 && nBoxIndex <= 24)
            {
                nMealType = 8;
            }

            else if (nBoxIndex >= 25 && nBoxIndex <= 27)
            {
                nMealType = 9;
            }

            else if (nBoxIndex >= 28 && nBoxIndex <= 30)
            {
                nMealType = 10;
            }

            // Any index outside 1–30 leaves nMealType at 0, and the method returns without opening
            // a dialog.
            if (nMealType == 0)
            {
                return;
            }

            int nData;
            // nData is the box's position within its day, from 1 to 3, which
            // DialogClosingEventHandler maps to _M, _L and _D. Box 14 gives 14 % 3 = 2; box 15
            // gives 0, which is changed to 3.
            if (nBoxIndex % 3 == 0)
            {
                nData = 3;
            }

            else
            {
                nData = nBoxIndex % 3;
            }

            // Items in a box are shown one per line, so line breaks are turned into commas and
            // then split: "A\r\nB" becomes ["A", "B"]. An empty box gives an array holding one
            // empty string.
            string[] DataList = sFoodText.Replace("\r\n", ",").Split(',');
            // The as-cast yields null if DataContext is not a FoodKoreaViewModel, and the member
            // reads on the next line then throw, so the binding must be in place before any box is
            // double-clicked.
            FoodKoreaViewModel model = this.DataContext as FoodKoreaViewModel;
            // The dialog receives the box's items, the current diet button index, the prescribed
            // calories, the day, 1 to mark a meal box and the position within the day. It shares
            // the same view model and its save button is given "OK" as a command parameter.
            // Closing is routed through DialogClosingEventHandler on the "RootDialog" host.
            object result = await DialogHost.Show(new KoreaFoodChange(DataList, model.nFoodBtnIndex, model.nEatPrescriptionCalory, nMealType, 1, nData)
            {
                DataContext = model,
                btnSave = { CommandParameter = "OK" }
            }, "RootDialog", DialogClosingEventHandler);
        }

        // 간식표 변경하기
        private async void GetSnakChange(string sBoxIndex, string sFoodText)
        {
            // Parses the two-digit snack index, so "07" becomes 7.
            int nBoxIndex = int.Parse(sBoxIndex);
            int nMealType = 0;

            // Snack boxes come in pairs per day: boxes 1–2 are day 1, 3–4 are day 2, up to 19–20
            // for day 10. For example, box 7 falls in 7–8, so nMealType is 4.
            if (nBoxIndex >= 1 && nBoxIndex <= 2)
            {
                nMealType = 1;
            }

            else if (nBoxIndex >= 3 && nBoxIndex <= 4)
            {
                nMealType = 2;
            }

            else if (nBoxIndex >= 5 && nBoxIndex <= 6)
            {
                nMealType = 3;
            }

            else if (nBoxIndex >= 7 && nBoxIndex <= 8)
            {
                nMealType = 4;
            }

            else if (nBoxIndex >= 9 && nBoxIndex <= 10)
            {
                nMealType = 5;
            }

            else if (nBoxIndex >= 11 && nBoxIndex <= 12)
            {
                nMealType = 6;
            }

            else if (nBoxIndex >= 13 && nBoxIndex <= 14)
            {
                nMealType = 7;
            }

            else if (nBoxIndex >= 15 && nBoxIndex <= 16)
            {
                nMealType = 8;
            }

            else if (nBoxIndex >= 17 && nBoxIndex <= 18)
            {
                nMealType = 9;
            }

            else if (nBoxIndex >= 19 && nBoxIndex <= 20)
            {
                nMealType = 10;
            }

            // Indexes outside 1–20 stop here without opening a dialog.
            if (nMealType == 0)
            {
                return;
            }

            int nData;
            // nData is 1 or 2 within the day's pair and maps to _S1 or _S2 in
            // DialogClosingEventHandler. Box 7 gives 1; box 8 gives 0, which becomes 2.
            if (nBoxIndex % 2 == 0)
            {
                nData = 2;
            }

            else
            {
                nData = nBoxIndex % 2;
            }

            // Same line-to-comma split as the meal editor; an empty box yields a single empty
            // item.
            string[] DataList = sFoodText.Replace("\r\n", ",").Split(',');
            FoodKoreaViewModel model = this.DataContext as FoodKoreaViewModel;
            // Opens the same dialog type as the meal editor, but with 2 in place of 1 to mark a
            // snack box. Like the meal path, it needs DataContext to be a FoodKoreaViewModel.
            object result = await DialogHost.Show(new KoreaFoodChange(DataList, model.nFoodBtnIndex, model.nEatPrescriptionCalory, nMealType, 2, nData)
            {
                DataContext = model,
                btnSave = { CommandParameter = "OK" }
            }, "RootDialog", DialogClosingEventHandler);
        }

        /// <summary>
        /// Runs when the edit dialog on "RootDialog" closes. It converts the returned
        /// comma-separated items back into line-separated text and writes it into the view model
        /// property chosen by sControlName.
        /// </summary>
        private void DialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {

            // 취소거나 Null이면 Return
            if (eventArgs.Parameter == null)
            {
                return;
            }
            // Checked after the null test because calling ToString on a null parameter would
            // throw.
            if (eventArgs.Parameter.ToString().Equals("Cancel"))
            {
                return;
            }

            // Reverses the conversion done before the dialog opened: "A,B" becomes "A\r\nB", which
            // is the one-item-per-line form the boxes display.
            string sFood = eventArgs.Parameter.ToString().Replace(",", "\r\n");
            // An empty result changes nothing and skips the save. Any other result is saved after
            // the branch chain below, even when sControlName matches none of the names.
            if (!sFood.Equals(string.Empty))
            {
                // DataContext is read again here rather than kept from the click, so the property
                // is set on whatever view model is bound when the dialog closes.
                FoodKoreaViewModel model = this.DataContext as FoodKoreaViewModel;
                // The "txt" and "bor" forms of each name are tested together because either
                // control can start the edit. Meal box NN maps to day ceil(NN/3) and slot M, L or
                // D; snack box NN maps to day ceil(NN/2) and slot S1 or S2. For example, txtFood14
                // sets s05Day_L and txtSnak10 sets s05Day_S2.
                if (sControlName.Equals("txtFood01") || sControlName.Equals("borFood01"))
                {
                    model.s01Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak01") || sControlName.Equals("borSnak01"))
                {
                    model.s01Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood02") || sControlName.Equals("borFood02"))
                {
                    model.s01Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak02") || sControlName.Equals("borSnak02"))
                {
                    model.s01Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood03") || sControlName.Equals("borFood03"))
                {
                    model.s01Day_D = sFood;
                }
                else if (sControlName.Equals("txt16") || sControlName.Equals("bor16"))
                {
                    // Names made of "txt" or "bor" followed by the day number and a 6 (16, 26, …
                    // 106) set that day's _T property; txt106 belongs to day 10.
                    model.s01Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood04") || sControlName.Equals("borFood04"))
                {
                    // Day 2 starts at meal box 04 and snack box 03, following the three-meals and
                    // two-snacks per day numbering.
                    model.s02Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak03") || sControlName.Equals("borSnak03"))
                {
                    model.s02Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood05") || sControlName.Equals("borFood05"))
                {
                    model.s02Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak04") || sControlName.Equals("borSnak04"))
                {
                    model.s02Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood06") || sControlName.Equals("borFood06"))
                {
                    model.s02Day_D = sFood;
                }
                else if (sControlName.Equals("txt26") || sControlName.Equals("bor26"))
                {
                    model.s02Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood07") || sControlName.Equals("borFood07"))
                {
                    model.s03Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak05") || sControlName.Equals("borSnak05"))
                {
                    model.s03Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood08") || sControlName.Equals("borFood08"))
                {
                    model.s03Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak06") || sControlName.Equals("borSnak06"))
                {
                    model.s03Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood09") || sControlName.Equals("borFood09"))
                {
                    model.s03Day_D = sFood;
                }
                else if (sControlName.Equals("txt36") || sControlName.Equals("bor36"))
                {
                    model.s03Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood10") || sControlName.Equals("borFood10"))
                {
                    // Day 4 uses meal boxes 10–12 and snack boxes 07–08, consistent with
                    // 3*(day-1)+slot and 2*(day-1)+slot.
                    model.s04Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak07") || sControlName.Equals("borSnak07"))
                {
                    model.s04Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood11") || sControlName.Equals("borFood11"))
                {
                    model.s04Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak08") || sControlName.Equals("borSnak08"))
                {
                    model.s04Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood12") || sControlName.Equals("borFood12"))
                {
                    model.s04Day_D = sFood;
                }
                else if (sControlName.Equals("txt46") || sControlName.Equals("bor46"))
                {
                    model.s04Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood13") || sControlName.Equals("borFood13"))
                {
                    model.s05Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak09") || sControlName.Equals("borSnak09"))
                {
                    model.s05Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood14") || sControlName.Equals("borFood14"))
                {
                    model.s05Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak10") || sControlName.Equals("borSnak10"))
                {
                    model.s05Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood15") || sControlName.Equals("borFood15"))
                {
                    model.s05Day_D = sFood;
                }
                else if (sControlName.Equals("txt56") || sControlName.Equals("bor56"))
                {
                    model.s05Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood16") || sControlName.Equals("borFood16"))
                {
                    model.s06Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak11") || sControlName.Equals("borSnak11"))
                {
                    model.s06Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood17") || sControlName.Equals("borFood17"))
                {
                    model.s06Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak12") || sControlName.Equals("borSnak12"))
                {
                    model.s06Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood18") || sControlName.Equals("borFood18"))
                {
                    model.s06Day_D = sFood;
                }
                else if (sControlName.Equals("txt66") || sControlName.Equals("bor66"))
                {
                    model.s06Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood19") || sControlName.Equals("borFood19"))
                {
                    model.s07Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak13") || sControlName.Equals("borSnak13"))
                {
                    model.s07Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood20") || sControlName.Equals("borFood20"))
                {
                    model.s07Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak14") || sControlName.Equals("borSnak14"))
                {
                    model.s07Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood21") || sControlName.Equals("borFood21"))
                {
                    model.s07Day_D = sFood;
                }
                else if (sControlName.Equals("txt76") || sControlName.Equals("bor76"))
                {
                    model.s07Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood22") || sControlName.Equals("borFood22"))
                {
                    model.s08Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak15") || sControlName.Equals("borSnak15"))
                {
                    model.s08Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood23") || sControlName.Equals("borFood23"))
                {
                    model.s08Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak16") || sControlName.Equals("borSnak16"))
                {
                    model.s08Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood24") || sControlName.Equals("borFood24"))
                {
                    model.s08Day_D = sFood;
                }
                else if (sControlName.Equals("txt86") || sControlName.Equals("bor86"))
                {
                    model.s08Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood25") || sControlName.Equals("borFood25"))
                {
                    model.s09Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak17") || sControlName.Equals("borSnak17"))
                {
                    model.s09Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood26") || sControlName.Equals("borFood26"))
                {
                    model.s09Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak18") || sControlName.Equals("borSnak18"))
                {
                    model.s09Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood27") || sControlName.Equals("borFood27"))
                {
                    model.s09Day_D = sFood;
                }
                else if (sControlName.Equals("txt96") || sControlName.Equals("bor96"))
                {
                    model.s09Day_T = sFood;
                }
                else if (sControlName.Equals("txtFood28") || sControlName.Equals("borFood28"))
                {
                    // Day 10 uses the last boxes, meal 28–30 and snack 19–20, which are the top of
                    // the ranges accepted by GetFoodChange and GetSnakChange.
                    model.s10Day_M = sFood;
                }
                else if (sControlName.Equals("txtSnak19") || sControlName.Equals("borSnak19"))
                {
                    model.s10Day_S1 = sFood;
                }
                else if (sControlName.Equals("txtFood29") || sControlName.Equals("borFood29"))
                {
                    model.s10Day_L = sFood;
                }
                else if (sControlName.Equals("txtSnak20") || sControlName.Equals("borSnak20"))
                {
                    model.s10Day_S2 = sFood;
                }
                else if (sControlName.Equals("txtFood30") || sControlName.Equals("borFood30"))
                {
                    model.s10Day_D = sFood;
                }
                else if (sControlName.Equals("txt106") || sControlName.Equals("bor106"))
                {
                    model.s10Day_T = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory01") || sControlName.Equals("borFoodCalory01"))
                {
                    // The "Calory" names use the same box numbering as the food names but write
                    // into the sNNDayCalory_ properties. For example, txtFoodCalory14 sets
                    // s05DayCalory_L and txtSnakCalory10 sets s05DayCalory_S2. There are no _T
                    // entries for calories.
                    model.s01DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory01") || sControlName.Equals("borSnakCalory01"))
                {
                    model.s01DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory02") || sControlName.Equals("borFoodCalory02"))
                {
                    model.s01DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory02") || sControlName.Equals("borSnakCalory02"))
                {
                    model.s01DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory03") || sControlName.Equals("borFoodCalory03"))
                {
                    model.s01DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory04") || sControlName.Equals("borFoodCalory04"))
                {
                    model.s02DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory03") || sControlName.Equals("borSnakCalory03"))
                {
                    model.s02DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory05") || sControlName.Equals("borFoodCalory05"))
                {
                    model.s02DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory04") || sControlName.Equals("borSnakCalory04"))
                {
                    model.s02DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory06") || sControlName.Equals("borFoodCalory06"))
                {
                    model.s02DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory07") || sControlName.Equals("borFoodCalory07"))
                {
                    model.s03DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory05") || sControlName.Equals("borSnakCalory05"))
                {
                    model.s03DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory08") || sControlName.Equals("borFoodCalory08"))
                {
                    model.s03DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory06") || sControlName.Equals("borSnakCalory06"))
                {
                    model.s03DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory09") || sControlName.Equals("borFoodCalory09"))
                {
                    // Day 3's calorie entries end at box 09, so the next branch starts day 4 at
                    // box 10.
                    model.s03DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory10") || sControlName.Equals("borFoodCalory10"))
                {
                    model.s04DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory07") || sControlName.Equals("borSnakCalory07"))
                {
                    model.s04DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory11") || sControlName.Equals("borFoodCalory11"))
                {
                    model.s04DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory08") || sControlName.Equals("borSnakCalory08"))
                {
                    model.s04DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory12") || sControlName.Equals("borFoodCalory12"))
                {
                    model.s04DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory13") || sControlName.Equals("borFoodCalory13"))
                {
                    model.s05DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory09") || sControlName.Equals("borSnakCalory09"))
                {
                    model.s05DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory14") || sControlName.Equals("borFoodCalory14"))
                {
                    model.s05DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory10") || sControlName.Equals("borSnakCalory10"))
                {
                    model.s05DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory15") || sControlName.Equals("borFoodCalory15"))
                {
                    model.s05DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory16") || sControlName.Equals("borFoodCalory16"))
                {
                    model.s06DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory11") || sControlName.Equals("borSnakCalory11"))
                {
                    model.s06DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory17") || sControlName.Equals("borFoodCalory17"))
                {
                    model.s06DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory12") || sControlName.Equals("borSnakCalory12"))
                {
                    model.s06DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory18") || sControlName.Equals("borFoodCalory18"))
                {
                    model.s06DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory19") || sControlName.Equals("borFoodCalory19"))
                {
                    model.s07DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory13") || sControlName.Equals("borSnakCalory13"))
                {
                    model.s07DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory20") || sControlName.Equals("borFoodCalory20"))
                {
                    model.s07DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory14") || sControlName.Equals("borSnakCalory14"))
                {
                    model.s07DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory21") || sControlName.Equals("borFoodCalory21"))
                {
                    model.s07DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory22") || sControlName.Equals("borFoodCalory22"))
                {
                    model.s08DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory15") || sControlName.Equals("borSnakCalory15"))
                {
                    model.s08DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory23") || sControlName.Equals("borFoodCalory23"))
                {
                    model.s08DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory16") || sControlName.Equals("borSnakCalory16"))
                {
                    model.s08DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory24") || sControlName.Equals("borFoodCalory24"))
                {
                    model.s08DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory25") || sControlName.Equals("borFoodCalory25"))
                {
                    model.s09DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory17") || sControlName.Equals("borSnakCalory17"))
                {
                    model.s09DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory26") || sControlName.Equals("borFoodCalory26"))
                {
                    model.s09DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory18") || sControlName.Equals("borSnakCalory18"))
                {
                    model.s09DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory27") || sControlName.Equals("borFoodCalory27"))
                {
                    model.s09DayCalory_D = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory28") || sControlName.Equals("borFoodCalory28"))
                {
                    model.s10DayCalory_M = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory19") || sControlName.Equals("borSnakCalory19"))
                {
                    model.s10DayCalory_S1 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory29") || sControlName.Equals("borFoodCalory29"))
                {
                    model.s10DayCalory_L = sFood;
                }
                else if (sControlName.Equals("txtSnakCalory20") || sControlName.Equals("borSnakCalory20"))
                {
                    model.s10DayCalory_S2 = sFood;
                }
                else if (sControlName.Equals("txtFoodCalory30") || sControlName.Equals("borFoodCalory30"))
                {
                    // Last mapping entry; the assignment falls through to the save call that
                    // follows the chain.
                    model.s10DayCalory_D = sFood;
                }

                // 유저 파일 저장하기 
                model.SaveFoodUserData();
            }
        }

        /// <summary>
        /// Handles a click on a diet toggle button, whose Tag holds the diet index as text. A
        /// different index needs confirmation before switching; the current index is simply passed
        /// back to ButtonCheck.
        /// </summary>
        private async void btnFood_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                FoodKoreaViewModel contentView = this.DataContext as FoodKoreaViewModel;
                // The Tag is parsed on every click. A non-numeric Tag, or a DataContext that is
                // not a FoodKoreaViewModel, throws here and ends up in the catch below.
                if (contentView.nFoodBtnIndex != int.Parse(((ToggleButton)sender).Tag.ToString()))
                {
                    // The warning uses the localized resource strings, so its text follows the
                    // application's resource culture.
                    Alert alert = new Alert(Properties.Resources.Warning, Properties.Resources.ChangeYourDiet);
                    alert.ButtonOkEnable(true);
                    // Putting the new index in the OK button's command parameter is how the choice
                    // reaches DialogClosingFoodChangeEventHandler. OK returns, for example, "3" as
                    // the closing parameter.
                    alert.btnOK.CommandParameter = ((ToggleButton)sender).Tag.ToString();
                    alert.ButtonCancelEnable(true);

                    // Shown on the same "RootDialog" host as the edit dialog, but with its own
                    // closing handler.
                    object result = await DialogHost.Show(alert, "RootDialog", DialogClosingFoodChangeEventHandler);
                }
                else
                {
                    // Clicking the active diet's button passes the current index back to
                    // ButtonCheck instead of reloading the menu.
                    contentView.ButtonCheck(contentView.nFoodBtnIndex);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged under the handler's name and are not shown to the user.
                Logger.Instance.WriteLogInfo("btnFood_Click", ex.ToString());
            }
        }

        /// <summary>
        /// Runs when the diet-change Alert closes. Confirming loads the menu for the index carried
        /// in the parameter; anything else passes the unchanged index back to ButtonCheck.
        /// </summary>
        private void DialogClosingFoodChangeEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            FoodKoreaViewModel model = this.DataContext as FoodKoreaViewModel;
            // A null parameter is treated like a cancel, so the view model keeps its current
            // index.
            if (eventArgs.Parameter == null)
            {
                model.ButtonCheck(model.nFoodBtnIndex);
                return;
            }
            // "Cancel" also keeps the current diet; the string is compared exactly, including its
            // case.
            if (eventArgs.Parameter.ToString().Equals("Cancel"))
            {
                model.ButtonCheck(model.nFoodBtnIndex);
                return;
            }
            try
            {
                // The parameter here is the Tag text copied onto the OK button, so "3" selects
                // menu 3.
                int nIndex = int.Parse(eventArgs.Parameter.ToString());
                // A parameter that does not parse as an integer throws before this call and is
                // swallowed below, leaving the diet unchanged.
                model.GetFoodMenu(nIndex);
            }
            catch
            {
                // ignored
            }
        }
    }
}
