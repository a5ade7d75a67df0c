/*
 * Sets up a CenterJoinViewModel as the data context and hands it the binding expressions of the
 * ID, email account, email domain and password-reinput boxes. It also keeps the ID box's first
 * validation rule in a public property. It then gives the password box's rule a reference to the
 * reinput box's binding and rule.
 */
using System.Linq;
using System.Windows.Controls;
using Braledor.Manager.Domain;
using Braledor.Theme;

namespace Braledor.Manager.Views.Center
{
  /// <summary>
  /// CenterJoinView.xaml에 대한 상호 작용 논리
  /// </summary>
  public partial class CenterJoinView
  {
    #region Fields

    /// <summary>
    /// Taken in the constructor from the ID binding's first rule through an as-cast, so it is null
    /// when that rule is of another type.
    /// </summary>
    public ValidationRuleCenterId ValidationRuleCenterId { get; set; }

    #endregion

    #region Constructors
    public CenterJoinView()
    {
      InitializeComponent();

      var viewModel = new CenterJoinViewModel();
      DataContext = viewModel;
      viewModel.CenterIdBoxBinding = IdBox.GetBindingExpression(TextBox.TextProperty);
      ValidationRuleCenterId = viewModel.CenterIdBoxBinding?.ParentBinding?.ValidationRules.First() as ValidationRuleCenterId;
      viewModel.AccoutBoxBinding = EmailAccountInputBox.GetBindingExpression(TextBox.TextProperty);
      viewModel.DomainBoxBinding = EmailDomainInputBox.GetBindingExpression(TextBox.TextProperty);
      viewModel.PasswordBoxReinputBinding = PasswordBoxReinput.GetBindingExpression(PasswordHelper.PasswordProperty);

      LinkPasswordBoxAndPasswordBoxReinput();
    }

    #endregion

    #region Private Methods

    private void LinkPasswordBoxAndPasswordBoxReinput()
    {
      var reinputBindingExpression = PasswordBoxReinput.GetBindingExpression(PasswordHelper.PasswordProperty);
      // ParentBinding being null, or a first rule of an unexpected type, makes this return quietly
      // and leaves the two rules unlinked; an empty rule list makes First() throw instead.
      if (!(reinputBindingExpression?.ParentBinding?.ValidationRules.First() is ValidationRuleCenterPasswordReinput passwordReinputValidationRule))
        return;

      if (!(PasswordBox.GetBindingExpression(PasswordHelper.PasswordProperty)?.ParentBinding?.ValidationRules.First() is ValidationRuleCenterPassword passwordValidationRule))
        return;

      // From here the password rule holds the reinput box's binding expression and rule instance.
      passwordValidationRule.PasswordBoxReinputBindingExpression = reinputBindingExpression;
      passwordValidationRule.PasswordBoxReinputValidationRule = passwordReinputValidationRule;
    }
    #endregion
  }
}
