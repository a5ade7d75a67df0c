/*
 * A WPF validation rule that accepts text made only of uppercase ASCII letters and digits, with at
 * least one character. A null value is read as empty text. Blank text passes or fails according to
 * IsNullOrEmptyCheck. Any other text is matched against the pattern, and a mismatch becomes a
 * failed result with the resource error message.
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
    public class ValidationDicomAlphabetNumber : ValidationRule    
    {
        /// <summary>
        /// A mismatch makes Validate throw ArgumentException, which is caught below. For example,
        /// "AB12" passes, while "ab12" and "AB-12" fail. Whitespace-only text such as "  " never
        /// reaches the pattern because it counts as blank.
        /// </summary>
        private readonly RegexStringValidator _ValueText;

        public bool IsNullOrEmptyCheck { get; set; }

        public ValidationDicomAlphabetNumber()
        {
            _ValueText = new RegexStringValidator(@"^[A-Z0-9]+$");
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // argument null check  
            string valueTest = (value ?? string.Empty).ToString();

            // check value null or empty  
            if (string.IsNullOrEmpty(valueTest) || string.IsNullOrWhiteSpace(valueTest))
            {
                if (IsNullOrEmptyCheck)
                    return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageInvalidDicomAlphabetNumberError);
                else
                    return ValidationResult.ValidResult;
            }
                

            // do the validation  
            try
            {
                // validate the content with the help of Regex   
                if (valueTest.Length > 0)
                    _ValueText.Validate(valueTest);
            }
            catch (ArgumentException)
            {
                return new System.Windows.Controls.ValidationResult(false, Resources.ErrorMessageInvalidDicomAlphabetNumberError);
            }

            // return valid   
            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }
}
