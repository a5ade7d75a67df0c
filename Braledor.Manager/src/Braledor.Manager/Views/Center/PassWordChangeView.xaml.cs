/*
 * Sets up a password-change control: it gives a new view model the current password and the
 * current-password box's binding, then gives the new-password box's validation rule the re-entry
 * box's binding and rule.
 */
using System.Linq;
using System.Windows.Controls;
using Braledor.Manager.Domain;
using Braledor.Manager.Views.Popup.Alert;
using MaterialDesignThemes.Wpf;

namespace Braledor.Manager.Views.Center
{
    /// <summary>
    /// PasswordChangeView.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class PasswordChangeView : UserControl
    {
        public PasswordChangeView(string password)
        {
            // Must run first, because the password boxes and their bindings come from the XAML
            // loaded here.
            InitializeComponent();
            var viewModel = new PasswordChangeViewModel()
            {
                Password = password,
                CurrentPasswordBindingExpression = CurrentPasswordBox.GetBindingExpression(Theme.PasswordHelper.PasswordProperty), 
            };
            this.DataContext = viewModel;

            LinkPasswordBoxAndPasswordBoxReinput();
        }

        private void LinkPasswordBoxAndPasswordBoxReinput()
        {
            // Only the first rule is read: a missing binding gives null, another rule type fails
            // the cast, and an empty rule list throws.
            var passwordBoxReinputValidationRule = PasswordBoxReinput.GetBindingExpression(Theme.PasswordHelper.PasswordProperty)?.ParentBinding?.ValidationRules.First() as ValidationRuleCenterPasswordReinput;
            // If either rule is missing, the method returns and the two boxes stay unlinked.
            if (passwordBoxReinputValidationRule == null) return;
            var passwordBoxValidationRule = PasswordBox.GetBindingExpression(Theme.PasswordHelper.PasswordProperty)?.ParentBinding?.ValidationRules.First() as ValidationRuleCenterPassword;
            if (passwordBoxValidationRule == null) return;


            passwordBoxValidationRule.PasswordBoxReinputBindingExpression = PasswordBoxReinput.GetBindingExpression(Theme.PasswordHelper.PasswordProperty);
            passwordBoxValidationRule.PasswordBoxReinputValidationRule = passwordBoxReinputValidationRule;
        }
    }
}
