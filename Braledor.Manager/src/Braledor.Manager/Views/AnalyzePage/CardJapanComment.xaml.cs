/*
 * Help-card control that shows a title and a comment text. The calorie and exercise cards each
 * place it in a dialog. Its GetCalory overloads have a food view model recompute its comment and
 * return ControlComment.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Braledor.Manager.Views.AnalyzePage
{
    /// <summary>
    /// 도움말 카드 >일본형 (운동 부하량형)컨트롤
    /// </summary>
    public partial class CardJapanComment : UserControl
    {
        public bool UseDialog = true;
        public string sFormTitle = string.Empty;

        public CardJapanComment()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Marks the four arrow keys (Left, Up, Right and Down are consecutive in the Key enum) and
        /// Tab as handled, so parent elements do not act on them.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if ((e.Key >= Key.Left && e.Key <= Key.Down) || e.Key == Key.Tab)
            {
                e.Handled = true;
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // sFormTitle must be set before the control loads, because later changes are not
            // copied to FormTitle.
            this.FormTitle.Text = this.sFormTitle;
        }

        private void Card_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
        }


        /// <summary>
        /// DataContext must be a FoodJapanViewModel; otherwise the as-cast gives null and the call
        /// throws NullReferenceException.
        /// </summary>
        public string GetCalory()
        {
            Domain.FoodJapanViewModel _viewTemp = this.DataContext as Domain.FoodJapanViewModel;
            _viewTemp.GetCalory();
            return _viewTemp.ControlComment;
        }

        /// <summary>
        /// Branches on the exact runtime type. A FoodJapanViewModel takes the first branch, and any
        /// other object is cast to FoodKoreaViewModel, which throws for other types. In both
        /// branches GetCalory runs before ControlComment is read.
        /// </summary>
        public string GetCalory(object viewTemp)
        {
            string ritsu = string.Empty;

            if (viewTemp.GetType() == typeof(Domain.FoodJapanViewModel))
            {
                Domain.FoodJapanViewModel _viewTemp = (Domain.FoodJapanViewModel)viewTemp;
                _viewTemp.GetCalory();

                ritsu = _viewTemp.ControlComment;
            }
            else
            {
                Domain.FoodKoreaViewModel _viewTemp = (Domain.FoodKoreaViewModel)viewTemp;
                _viewTemp.GetCalory();

                ritsu = _viewTemp.ControlComment;
            }
            return ritsu;
        }
    }
}
