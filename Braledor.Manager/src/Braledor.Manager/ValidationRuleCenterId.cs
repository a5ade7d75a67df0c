using System.Configuration;
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    using Resources = Braledor.Manager.Properties.Resources;
    public class ValidationRuleCenterId : ValidationRule
    {
        /// <summary>입력 중인 센터 ID (TextChanged 에서 넣는다). 없으면 바인딩 값을 검사한다.</summary>
        public string CenterIdText { get; set; }
        /// <summary>중복 검사에서 빼는 ID (센터 정보 수정 시 자기 ID)</summary>
        public string ExceptCenterId { get; set; }
        /// <summary>서버에서 이미 있는 ID 로 확인되면 true, 한 번 알린 뒤 false 로 돌아간다.</summary>
        public bool IsDuplicateId { get; set; }
        private readonly RegexStringValidator _validator = null;

        public ValidationRuleCenterId()
        {
            // Accepts letters of either case and digits, at least one character. Spaces and
            // symbols fail.
            _validator = new RegexStringValidator(@"^[A-Za-z0-9]+$");
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            // CenterIdText wins whenever it is non-null, even when empty. A bound value that is
            // not a string becomes null and fails as empty.
            string valueInput = CenterIdText ?? value as string;
            if (string.IsNullOrEmpty(valueInput) || string.IsNullOrWhiteSpace(valueInput))
            {
                return new ValidationResult(false, Resources.ErrorMessageNotEmptyCenterId);
            }

            try
            {
                _validator.Validate(valueInput);
            }
            catch (System.ArgumentException)
            {
                return new ValidationResult(false, Resources.ErrorMessageIncorrectAccountIdOrPassword);
            }

            // The flag is reached only after the format checks pass, so a format error leaves it
            // set for the next run. An ID equal to ExceptCenterId is never reported as a
            // duplicate.
            if (IsDuplicateId)
            {
                IsDuplicateId = false;
                // Equals is an ordinal, case-sensitive comparison, and a null ExceptCenterId
                // matches nothing.
                if (!valueInput.Equals(ExceptCenterId))
                {
                    return new ValidationResult(false, Resources.ErrorMessageDuplicateMemberId);
                }
            }
            return ValidationResult.ValidResult;
        }
    }
}
