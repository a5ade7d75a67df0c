/*
 * A WPF ValidationRule with a CenterNameText string initialised to empty; Validate reads it and
 * returns ValidationResult.ValidResult for any bound value.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    public class ValidationRuleCenterName : ValidationRule
    {
        public string CenterNameText { get; set; }

        public ValidationRuleCenterName()
        {
            CenterNameText = string.Empty;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputStr = CenterNameText;

            return ValidationResult.ValidResult;
        }
    }
}
