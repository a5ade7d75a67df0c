using System.Windows;
using System.Windows.Controls;
using Braledor.Manager.Domain;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.Center
{
    public partial class FindView : UserControl
    {
        private readonly FindViewModel _context;

        public FindView()
        {
            InitializeComponent();

            _context = new FindViewModel
            {
                FindNameBindingExpression = this.FindNameBox.GetBindingExpression(TextBox.TextProperty),
                FindEmailBindingExpression = this.FindEmailBox.GetBindingExpression(TextBox.TextProperty),
                FindPwIdBindingExpression = this.FindPwIdBox.GetBindingExpression(TextBox.TextProperty),
                FindPwEmailBindingExpression = this.FindPwEmailBox.GetBindingExpression(TextBox.TextProperty),
            };

            this.DataContext = _context;
        }

        private void FindIdOkOnClick()
        {

        }

        private void FindPwOkOnClick()
        {
         
        }

        private void FindOkOnClick(object sender, RoutedEventArgs e)
        {
            if (null == _context)
            {
                return;
            }

            switch (this.FindViewTabControl.SelectedIndex)
            {
                case 0:
                    this.FindIdOkOnClick();
                    break;
                case 1:
                    this.FindPwOkOnClick();
                    break;
            }
        }

        private void FindIdOkDialogClosingEventHandler(object sender, DialogClosingEventArgs eventArgs)
        {
            var window = System.Windows.Window.GetWindow(this) as SignInWindow;
            if (null == window)
            {
                return;
            }

            window.SingInDialogHost.IsOpen = false;
        }
    }
}
