/*
 * Validates a member weight typed as text, reading WeightText rather than the value argument.
 * Blank input and anything that parses to zero count as valid, so the field can be left unset. Any
 * other text must match a one-decimal pattern and fall inside a range. The range maximum may be
 * overridden by the connected device model, and both bounds are converted into the display unit
 * from the Unit setting.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Windows.Controls;
using Braledor.Api.RemoteDB;
using Braledor.Util;

namespace Braledor.Manager.Domain
{
    public class ValidationRuleMemberWeight : ValidationRule
    {
        private readonly RegexStringValidator _validator;

        public string WeightText { get; set; }

        public ValidationRuleMemberWeight()
        {
            WeightText = String.Empty;

            string decimalSep = App.GetCultureInfo(Properties.Settings.Default.LanguageTag).NumberFormat.CurrencyDecimalSeparator;
            // Digits, an optional locale decimal separator, then at most one fractional digit:
            // "72.5" passes and "72.55" fails.
            string pattern = @"^[0-9]+\" + decimalSep + @"?([0-9]{1})?$"; //digit only
            _validator = new RegexStringValidator(pattern);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputStr = WeightText;

            try
            {
                if (string.IsNullOrEmpty(inputStr))
                {
                    return ValidationResult.ValidResult;
                }
                else if (float.Parse(inputStr) == 0)
                {
                    return ValidationResult.ValidResult;
                }
                else if (String.IsNullOrWhiteSpace(inputStr))
                {
                    return new ValidationResult(false, Properties.Resources.ErrorMessageMemberWeightNotDecimal);
                }
            }
            catch
            {
                return new ValidationResult(false, Properties.Resources.ErrorMessageMemberWeightNotDecimal);
            }

            decimal weightMin = Properties.Settings.Default.MinWeight;
            decimal weightMax = Properties.Settings.Default.MaxWeight;

            {
                // Substrings of the device version replace the configured maximum; the BC560 match
                // ignores case, while the others are case-sensitive.
                if ( RemoteDbApi.DeviceVersion.IndexOf("BC560",StringComparison.OrdinalIgnoreCase)>= 0)
                {
                    weightMax = 270.0M;
                }
                else if(RemoteDbApi.DeviceVersion.IndexOf("BC720M") > -1)
                {
                    weightMax = 270.9M;
                }
                else if (RemoteDbApi.DeviceVersion.IndexOf("BC720") > -1 || RemoteDbApi.DeviceVersion.IndexOf("BC730") > -1)
                {
                    weightMax = 270.0M;
                }
                else if(RemoteDbApi.DeviceVersion.IndexOf("TSP3") > -1)
                {
                    weightMax = 270.0M;
                }


                else if (RemoteDbApi.DeviceVersion.IndexOf("BC300") > -1 || RemoteDbApi.DeviceVersion.IndexOf("IOI353") > -1)
                {
                    weightMax = 200M;
                }
            }
            weightMin = Common.ConvertKgLb(weightMin, 0, Properties.Settings.Default.Unit);//CONVERT 해서 넘겨주자.
            weightMax = Common.ConvertKgLb(weightMax, 0, Properties.Settings.Default.Unit);//CONVERT 해서 넘겨주자.
            // The converted bounds are adjusted by exact float comparison: a maximum of 551.2
            // becomes 551.1 and a minimum of 22 becomes 22.1. Both the range check and the message
            // use the adjusted values.
            if ((float)weightMax == 551.2f) weightMax = 551.1M;
            if ((float)weightMin == 22f) weightMin = 22.1M;
            try
            {
                if (inputStr.Length > 0)
                {
                    _validator.Validate(inputStr);

                    decimal weightInput = decimal.Parse(inputStr);
                    
                    if (weightMin > weightInput || weightInput > weightMax)
                    {
                        // Bounds are shown with one decimal place, so 270 appears as "270.0".
                        string sMessage = string.Format(Properties.Resources.ErrorMessageMemberValidationRange, string.Format("{0:##0.0}", (float)weightMin), string.Format("{0:##0.0}", (float)weightMax));
                        return new ValidationResult(false, sMessage);
                    }
                }
            }
            catch (ArgumentException)
            {
                // A pattern mismatch, a parse failure and an overflow all yield the same
                // not-a-decimal message.
                return new ValidationResult(false,
                    Properties.Resources.ErrorMessageMemberWeightNotDecimal);
            }
            catch (FormatException)
            {
                return new ValidationResult(false,
                    Properties.Resources.ErrorMessageMemberWeightNotDecimal);
            }
            catch (OverflowException)
            {
                return new ValidationResult(false,
                    Properties.Resources.ErrorMessageMemberWeightNotDecimal);
            }
            return ValidationResult.ValidResult;
        }
    }
}
