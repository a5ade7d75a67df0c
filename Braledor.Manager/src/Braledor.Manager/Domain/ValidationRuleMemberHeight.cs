/*
 * Checks a member height entered as text against a locale-aware number pattern and a configured
 * range, and returns a WPF ValidationResult. The constructor builds the regex validators once,
 * using the decimal separator of the culture named by the LanguageTag setting. Validate reads
 * MemberHeightText rather than its value argument, so the caller must copy the current text into
 * that field before validation runs. Checks only happen when the Unit setting is 0; any other unit
 * returns valid at once.
 */
using Braledor.Api.RemoteDB;
using System;
using System.Configuration;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Braledor.Util;
using Braledor.Api.GLOBAL_VAR;

namespace Braledor.Manager.Domain
{
    public class ValidationRuleMemberHeight : ValidationRule
    {
        private readonly RegexStringValidator _validatorCm;
        private readonly RegexStringValidator _validatorFt;

        public string MemberHeightText;
        public ValidationRuleMemberHeight()
        {
            MemberHeightText = String.Empty;

            string decimalSep = App.GetCultureInfo(Properties.Settings.Default.LanguageTag).NumberFormat.CurrencyDecimalSeparator;

            // Digits, an optional separator, then at most one digit: with "." as separator, "170"
            // and "170.5" pass and "170.55" fails.
            string cmPattern = @"^[0-9]+\" + decimalSep + @"?([0-9]{1})?$"; // Digit only 
            // Same shape but with up to two fractional digits, so "5.11" passes here.
            string ftPattern = @"^[0-9]+\" + decimalSep + @"?([0-9]{1,2})?$"; // Digit only

            _validatorCm = new RegexStringValidator(cmPattern);
            _validatorFt = new RegexStringValidator(ftPattern);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputStr = MemberHeightText;


            if (Properties.Settings.Default.Unit == 0)
            {
                if (string.IsNullOrEmpty(inputStr) || String.IsNullOrWhiteSpace(inputStr))
                {
                    return new ValidationResult(false, Properties.Resources.ErrorMessageNotEmptyMemberHeight);
                }
                else
                {
                    decimal heightMin = Properties.Settings.Default.MinHeight;
                    decimal heightMax = Properties.Settings.Default.MaxHeight;

                    // The configured bounds go through Common.ConvertCmFt with source unit 0 and
                    // the current unit, both before the comparison and before they appear in the
                    // error message.
                    heightMin = Common.ConvertCmFt(heightMin, 0, Properties.Settings.Default.Unit);
                    heightMax = Common.ConvertCmFt(heightMax, 0, Properties.Settings.Default.Unit);

                    RegexStringValidator validator = _validatorCm;
                    if (Properties.Settings.Default.Unit == 1)
                    {
                        validator = _validatorFt;
                    }

                    try
                    {
                        if (inputStr.Length > 0)
                        {
                            // RegexStringValidator.Validate throws ArgumentException on a
                            // mismatch, and the first catch turns that into the not-a-decimal
                            // message.
                            validator.Validate(inputStr);

                            decimal heightInput = decimal.Parse(inputStr);

                            // Both bounds are inclusive; a value outside them yields a message
                            // formatted with the converted minimum and maximum.
                            if (heightMin > heightInput || heightInput > heightMax)
                            {
                                string sMessage = string.Format(Properties.Resources.ErrorMessageMemberValidationRange, heightMin, heightMax);
                                return new ValidationResult(false, sMessage);
                            }
                        }
                    }
                    catch (ArgumentException)
                    {
                        string temp = Properties.Resources.ErrorMessageMemberHeightNotDecimal;

                        if (Properties.Settings.Default.Unit == 1)
                        {
                            temp = Properties.Resources.ErrorMessageMemberHeightNotDecimalFt;
                        }

                        return new ValidationResult(false,
                            temp);
                    }
                    catch (Exception ex) when (ex is FormatException || ex is OverflowException)
                    {
                        string temp = Properties.Resources.ErrorMessageMemberHeightNotDecimal;

                        if (Properties.Settings.Default.Unit == 1)
                        {
                            temp = Properties.Resources.ErrorMessageMemberHeightNotDecimalFt;
                        }

                        return new ValidationResult(false,
                            temp);
                    }

                    return ValidationResult.ValidResult;
                }
            }
            else
            {
                return ValidationResult.ValidResult;
            }
        }
    }
}
