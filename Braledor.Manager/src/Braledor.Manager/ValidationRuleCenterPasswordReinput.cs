/*
 * Checks the password confirmation box. A null or empty entry fails with the not-empty message,
 * and anything not equal, case-sensitively, to Password fails with the not-same message; a null
 * Password is compared as empty.
 */
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleCenterPasswordReinput : ValidationRule
    {
        /// <summary>비밀번호란의 값 (ValidationRuleCenterPassword 가 넣는다)</summary>
        public string Password { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueInput = value as string;
            if (string.IsNullOrEmpty(valueInput))
            {
                return new ValidationResult(false, Resources.ErrorMessageNotEmptyCenterPassword);
            }

            if (!valueInput.Equals(Password ?? string.Empty))
            {
                return new ValidationResult(false, Resources.ErrorMessagePasswordNotSame);
            }
            return ValidationResult.ValidResult;
        }
    }
}
