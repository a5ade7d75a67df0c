/*
 * A WPF ValidationRule carrying a CenterAddressText string that starts empty; Validate reads that
 * property and returns ValidationResult.ValidResult whatever value or culture it receives.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    public class ValidationRuleCenterAddress : ValidationRule
    {
        public string CenterAddressText { get; set; }

        public ValidationRuleCenterAddress()
        {
            CenterAddressText = string.Empty;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputStr = CenterAddressText;

            return ValidationResult.ValidResult;
        }
    }
}
