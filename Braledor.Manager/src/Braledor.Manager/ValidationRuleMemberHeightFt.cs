/*
 * A WPF validation rule for a member height typed in inches, applied only when the unit setting is
 * Lb; in any other unit Validate returns valid at once. The text comes from the MemberHeightTextFt
 * field, not the value argument. It must be non-blank, match a number pattern with at most one
 * decimal digit, parse as a decimal, and lie within the configured minimum and maximum height.
 * Those limits are converted to the current unit and shown in the range message as feet-and-inches
 * text.
 */
using System.Configuration;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using Braledor.Manager.Properties;
using Braledor.Util;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleMemberHeightFt : ValidationRule
    {
        public string MemberHeightTextFt;
        private readonly RegexStringValidator _validatorCm = null;
        private readonly RegexStringValidator _validatorInch = null;

        public ValidationRuleMemberHeightFt()
        {
            MemberHeightTextFt = string.Empty;

            // The decimal separator comes from the LanguageTag culture once, at construction, so a
            // later language change does not alter the pattern. With ".", the pattern accepts
            // "70", "70." and "70.5" but rejects "70.55" and ".5".
            var separator = App.GetCultureInfo(Properties.Settings.Default.LanguageTag).NumberFormat.CurrencyDecimalSeparator;

            var formatStringCm = @"^[0-9]+\" + separator + @"?([0-9]{1})?$";
            var formatStringInch = @"^[0-9]+\" + separator + @"?([0-9]{1})?$";

            _validatorCm = new RegexStringValidator(formatStringCm);
            _validatorInch = new RegexStringValidator(formatStringInch);
        }

        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            string valueInput = MemberHeightTextFt;

            if (Properties.Settings.Default.Unit == (int)Unit.Lb)
            {
                if (string.IsNullOrEmpty(valueInput) || string.IsNullOrWhiteSpace(valueInput))
                {
                    return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageNotEmptyMemberHeight);
                }

                //  Including MaxHeight value
                var valueMin = (decimal)Properties.Settings.Default.MinHeight;
                var valueMax = (decimal)Properties.Settings.Default.MaxHeight;

                // MinHeight and MaxHeight are converted from the Kg-mode unit to the current unit,
                // so valueMin and valueMax are on the same scale as the typed number.
                valueMin = Util.Common.ConvertCmInch(valueMin, (int)Unit.Kg, Properties.Settings.Default.Unit);
                valueMax = Util.Common.ConvertCmInch(valueMax, (int)Unit.Kg, Properties.Settings.Default.Unit);

                // The Util helpers split the limits into feet and inches only to build the
                // "<ft>ft<in>in" strings for the range message; the comparison below still uses
                // the unsplit values.
                var valueMinFt = Util.Common.ConvertInchToValurFit(valueMin);
                var valueMinInch = Util.Common.ConvertInchToValurInch(valueMin);
                var valueMinFtInch = valueMinFt.ToString() + "ft" + valueMinInch.ToString() + "in";

                var valueMaxFt = Util.Common.ConvertInchToValurFit(valueMax);
                var valueMaxInch = Util.Common.ConvertInchToValurInch(valueMax);
                var valueMaxFtInch = valueMaxFt.ToString() + "ft" + valueMaxInch.ToString() + "in";

                var _validator = this._validatorCm;

                if (Properties.Settings.Default.Unit == (int)Unit.Lb)
                {
                    // Inside this branch the unit is always Lb, so the inch validator is the one
                    // applied.
                    _validator = this._validatorInch;
                }

                try
                {
                    // validate the content with the help of Regex   
                    if (valueInput.Length > 0)
                    {
                        _validator.Validate(valueInput);
                        // decimal.Parse uses the current thread culture, not the LanguageTag
                        // culture that built the pattern. Matching text that fails to parse lands
                        // in the FormatException handler.
                        var valueNumber = decimal.Parse(valueInput);

                        // Both limits are inclusive, so a value equal to valueMin or valueMax
                        // passes.
                        if (valueMin > valueNumber || valueNumber > valueMax)
                        {
                            var error = string.Format(Resources.ErrorMessageMemberValidationRange, valueMinFtInch, valueMaxFtInch);

                            return new System.Windows.Controls.ValidationResult(false, error);
                        }
                    }
                }
                catch (System.ArgumentException)
                {
                    // A pattern mismatch and a parse failure give the same message, which is the
                    // feet variant here because the unit is Lb.
                    var error = Resources.ErrorMessageMemberHeightNotDecimal;

                    if (Properties.Settings.Default.Unit == (int)Unit.Lb)
                    {
                        error = Resources.ErrorMessageMemberHeightNotDecimalFt;
                    }
                    return new System.Windows.Controls.ValidationResult(false, error);
                }
                catch (System.FormatException)
                {
                    var error = Resources.ErrorMessageMemberHeightNotDecimal;
                    if (Properties.Settings.Default.Unit == (int)Unit.Lb)
                    {
                        error = Resources.ErrorMessageMemberHeightNotDecimalFt;
                    }
                    return new System.Windows.Controls.ValidationResult(false, error);
                }

                return System.Windows.Controls.ValidationResult.ValidResult;
            }
            else
            {
                return System.Windows.Controls.ValidationResult.ValidResult;
            }
        }
    }
}
