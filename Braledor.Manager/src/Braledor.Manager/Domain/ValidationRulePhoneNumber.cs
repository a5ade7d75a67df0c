/*
 * Validates the phone number text read from PhoneNumberText, allowing only digits, hyphens and
 * dots; "555-0100" passes while "+1 555" fails.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    public class ValidationRulePhoneNumber : ValidationRule
    {
        private readonly RegexStringValidator _validator;

        public string PhoneNumberText { get; set; }
        
        public ValidationRulePhoneNumber()
        {
            PhoneNumberText = String.Empty;

            string pattern = @"^[0-9-.]+$";
            _validator = new RegexStringValidator(pattern);
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputStr = PhoneNumberText; 
            
            // Blank input is an error only when IsNullOrEmptyCheck is true; otherwise an empty
            // number is accepted, so the field is optional unless the flag is set.
            if (string.IsNullOrEmpty(inputStr) || String.IsNullOrWhiteSpace(inputStr))
            {
                if (IsNullOrEmptyCheck)
                    return new ValidationResult(false, Properties.Resources.ErrorMessageNotEmptyPhoneNumber);
                else
                    return ValidationResult.ValidResult;
            }
            try
            {
                if (inputStr.Length > 0)
                {
                    _validator.Validate(inputStr);
                }
            }
            catch (ArgumentException)
            {
                // A pattern mismatch surfaces as the ArgumentException thrown by
                // RegexStringValidator.
                return new ValidationResult(false,
                   Braledor.Manager.Properties.Resources.ValidationPhoneNumberError);
            }

            return ValidationResult.ValidResult;
        }

        public bool IsNullOrEmptyCheck { get; set; }
    }
}
