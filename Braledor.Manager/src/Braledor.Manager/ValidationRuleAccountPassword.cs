/*
 * A WPF validation rule for a password that reads the PasswordText property rather than the value
 * passed to Validate. Blank text fails with the empty-password message. Other text is checked
 * against the pattern, and a mismatch fails with the shared incorrect-ID-or-password message.
 */
using Braledor.Manager.Properties;
using System.Configuration;
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleAccountPassword : ValidationRule
    {
        public string PasswordText { get; set; }
        private readonly RegexStringValidator _validator = null;

        public ValidationRuleAccountPassword()
        {
            PasswordText = string.Empty;
            // The pattern has no ^ or $ anchors, so one matching run of non-whitespace characters
            // anywhere in the text is enough. For example, "ab cd" matches on "ab".
            _validator = new RegexStringValidator(@"(?=\S*?[A-Za-z0-9!@#$%^&*-_+=;:'<>,.?/{}\[\]|\\""])\S{1,}");
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueInput = PasswordText;
            if (string.IsNullOrEmpty(valueInput) || string.IsNullOrWhiteSpace(valueInput))
            {
                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageNotEmptyCenterPassword);
            }

            try
            {
                if (valueInput.Length > 0)
                {
                    _validator.Validate(valueInput);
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
