/*
 * Validates a center's password box and keeps its confirmation box in step. Each Validate call
 * first copies the typed password into the linked ValidationRuleCenterPasswordReinput and re-runs
 * that box's binding. It then rejects an empty or whitespace-only value, and any value the regex
 * validator refuses.
 */
using System.Configuration;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleCenterPassword : ValidationRule
    {
        /// <summary>비밀번호 확인란의 바인딩: 비밀번호가 바뀌면 확인란을 다시 검사한다.</summary>
        public BindingExpression PasswordBoxReinputBindingExpression { get; set; }
        public ValidationRuleCenterPasswordReinput PasswordBoxReinputValidationRule { get; set; }
        private readonly RegexStringValidator _validator = null;

        public ValidationRuleCenterPassword()
        {
            _validator = new RegexStringValidator(@"(?=\S*?[A-Za-z0-9!@#$%^&*-_+=;:'<>,.?/{}\[\]|\\""])\S{6,}");
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string valueInput = value as string;
            // This runs before the checks, so the confirmation box is judged again on every
            // change, including an empty or invalid password; with no linked rule nothing is
            // pushed.
            if (PasswordBoxReinputValidationRule != null)
            {
                PasswordBoxReinputValidationRule.Password = valueInput;
                PasswordBoxReinputBindingExpression?.UpdateSource();
            }

            if (string.IsNullOrEmpty(valueInput) || string.IsNullOrWhiteSpace(valueInput))
            {
                return new ValidationResult(false, Resources.ErrorMessageNotEmptyCenterPassword);
            }

            try
            {
                // RegexStringValidator reports a mismatch by throwing ArgumentException, and the
                // catch turns that into the not-valid message.
                _validator.Validate(valueInput);
            }
            catch (System.ArgumentException)
            {
                return new ValidationResult(false, Resources.ErrorMessagePasswordNotValid);
            }
            return ValidationResult.ValidResult;
        }
    }
}
