/*
 * A WPF validation rule for an address field that reads IPNumberText instead of the value argument
 * and only checks whether it is blank.
 */
using Braledor.Manager.Properties;
using System.Configuration;
using System.Windows.Forms;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleIPAddress : System.Windows.Controls.ValidationRule    
    {
        public string IPNumberText { get; set; }

        public bool IsNullOrEmptyCheck { get; set; }

        private readonly RegexStringValidator _validator = null;

        public ValidationRuleIPAddress()
        {
            IPNumberText = string.Empty;

            _validator = new RegexStringValidator(@"^[A-Za-z0-9-_.]+$");
        }


        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string valueInput = IPNumberText;
            // Blank text, including whitespace-only text, fails with the empty-IP message only
            // when IsNullOrEmptyCheck is true, and passes otherwise. Non-blank text is accepted
            // without further checks, so "abc def" passes.
            if (string.IsNullOrEmpty(valueInput) || string.IsNullOrWhiteSpace(valueInput))
            {
                if (IsNullOrEmptyCheck)
                    return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageNotEmptyIPNumber);
                else
                    return System.Windows.Controls.ValidationResult.ValidResult;
            }
            
            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
