/*
 * A WPF validation rule for a serial number taken from the value argument. Blank text fails with
 * the empty message, and text other than uppercase letters and digits fails with the invalid
 * message. Two flags, IsIncorrectLength and IsMissMatch, are set from outside this rule to report
 * a failure on the next validation, and each is cleared once reported.
 */
using Braledor.Manager.Properties;
using System;
using System.Configuration;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleSerialNumber : ValidationRule
    {
        private readonly RegexStringValidator _validator;

        public bool IsMissMatch { get; set; }

        public bool IsIncorrectLength { get; set; }

        public ValidationRuleSerialNumber()
        {
            this._validator = new RegexStringValidator(@"^[A-Z0-9]+$");
            this.IsMissMatch = false;
            this.IsIncorrectLength = false;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // argument null check  
            string valueTest = (value ?? string.Empty).ToString();

            // check value null or empty  
            if (string.IsNullOrEmpty(valueTest) || string.IsNullOrWhiteSpace(valueTest))
                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageNotEmptySerialNumber);

            // do the validation  
            try
            {
                // validate the content with the help of Regex   
                this._validator.Validate(valueTest);
            }
            catch (ArgumentException)
            {
                // Returning here leaves both flags untouched for a later call.
                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageInvalidSerialNumberError);
            }

            // validate serialNumber
            if (this.IsIncorrectLength)
            {
                this.IsIncorrectLength = false;

                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageInvalidSerialNumberError);
            }

            if (this.IsMissMatch)
            {
                this.IsMissMatch = false;

                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageErrorSerialNumber);
            }

            // return valid   
            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
