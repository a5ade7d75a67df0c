/*
 * A WPF validation rule that fails with the food-name error when FoodNameText is null, empty or
 * whitespace-only, and passes otherwise.
 */
using Braledor.Manager.Properties;
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleFoodNameData : ValidationRule
    {
        public string FoodNameText { get; set; }

        public ValidationRuleFoodNameData()
        {
            FoodNameText = string.Empty;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // The value argument is ignored; only FoodNameText, which starts as an empty string,
            // is tested, so it must be updated before validation runs.
            string valueInput = FoodNameText;
            if (string.IsNullOrEmpty(valueInput) || string.IsNullOrWhiteSpace(valueInput))
            {
                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageJapanFoodNotEmptyName);
            }
            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
