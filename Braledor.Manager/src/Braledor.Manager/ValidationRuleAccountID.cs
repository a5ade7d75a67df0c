/*
 * A WPF validation rule for an account ID that reads the AccountIdText property instead of the
 * value passed to Validate, so the binding must keep that property current. Blank text fails with
 * the empty-ID message. Otherwise the text must consist of uppercase letters, digits and spaces
 * and start with a letter, and any mismatch fails with the shared incorrect-ID-or-password
 * message.
 */
using Braledor.Manager.Properties;
using System.Configuration;
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleAccountID : ValidationRule
    {
        public string AccountIdText { get; set; }
        private readonly RegexStringValidator _validator = null;
        private readonly RegexStringValidator _validator_NotNumber = null;

        public ValidationRuleAccountID()
        {
            AccountIdText = string.Empty;
            _validator = new RegexStringValidator(@"^[A-Z0-9 ]+$");
            _validator_NotNumber = new RegexStringValidator(@"^[A-Z]+$");
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueInput = AccountIdText;
            if (string.IsNullOrEmpty(valueInput) || string.IsNullOrWhiteSpace(valueInput))
            {
                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageNotEmptyCenterId);
            }

            try
            {
                if (valueInput.Length > 0)
                {
                    // アカウントIDは数字のみの場合、エラーする
                    _validator.Validate(valueInput);
                    // Only the first character is checked against the letters-only pattern. For
                    // example, "A12" passes, while "123" and " A1" pass the first pattern but fail
                    // here.
                    _validator_NotNumber.Validate(valueInput.Substring(0, 1));
                }
            }
            catch (System.ArgumentException)
            {
                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageIncorrectAccountIdOrPassword);
            }
            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
