/*
 * A WPF validation rule for numeric food data that reads ValueText rather than the value argument.
 * It accepts empty text, zero, or any text that float.Parse can read, and anything else fails with
 * the food number error.
 */
using Braledor.Manager.Properties;
using System.Configuration;
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleNumberData : ValidationRule
    {
        public string ValueText { get; set; }
        private readonly RegexStringValidator _validator = null;

        public ValidationRuleNumberData()
        {
            ValueText = string.Empty;
            var separator = App.GetCultureInfo(Properties.Settings.Default.LanguageTag).NumberFormat.CurrencyDecimalSeparator;
            var formatString = @"^[0-9]+\" + separator + @"?([0-9]{2})?$";
            _validator = new RegexStringValidator(formatString);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueInput = ValueText;
            try
            {
                // Checks run in order: empty passes first, then the parse. For example, "" and "0"
                // pass, "12.5" passes in a culture using "." as its separator, and "abc" makes
                // float.Parse throw into the catch.
                if(string.IsNullOrEmpty(valueInput))
                {
                    return System.Windows.Controls.ValidationResult.ValidResult;
                }
                if (float.Parse(valueInput) == 0)
                {
                    return System.Windows.Controls.ValidationResult.ValidResult;
                }
                // Whitespace-only text has already made float.Parse throw above, so it reaches the
                // catch with the same message.
                if (string.IsNullOrWhiteSpace(valueInput))
                {
                    return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageJapanFoodNumberError);
                }
            }
            catch
            {
                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageJapanFoodNumberError);
            }
            
            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
