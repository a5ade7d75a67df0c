/*
 * Validates a member ID typed by the user. The constructor picks the accepted character set once,
 * from the external-mode settings and the program zone code. Validate reads MemberIdText instead
 * of its value argument and requires a non-blank string. It matches the whole string and then,
 * separately, its first character, and finally reports a duplicate if IsConflictId was set
 * beforehand.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.Windows.Controls;
using Braledor.Api;
using Braledor.Api.GLOBAL_VAR;

namespace Braledor.Manager.Domain
{
    public class ValidationRuleMemberId : ValidationRule
    {
        private readonly RegexStringValidator _validator;
        private readonly RegexStringValidator _validator_NotSpace;

        public string MemberIdText { get; set; }

        public ValidationRuleMemberId()
        {
            MemberIdText = String.Empty;

            // Any of the three external modes limits IDs to ASCII letters, digits and hyphens, and
            // the first character follows the same set.
            if (Properties.Settings.Default.IsExternalEgymMode == 1 ||
                Properties.Settings.Default.IsExternalEgym20Mode == 1 ||
                Properties.Settings.Default.IsExternalMilonMode == 1)
            {
                _validator = new RegexStringValidator("^[a-zA-Z0-9-]+$");
                _validator_NotSpace = new RegexStringValidator("^[a-zA-Z0-9-]+$");
            }
            else
            {
                // Zone code 3 allows spaces and a range of punctuation, but the first-character
                // pattern leaves out the space, so an ID cannot start with one.
                if (Braledor.Api.GLOBAL_VAR.gGLOBAL_VAR.Get_PrgZoneCode().Equals(3))
                {
                    string patternNotSpace = @"^[a-zA-Z0-9!@#$%^&()~_\-+{}'\\/:.<>?""]+$";
                    string pattern = @"^[a-zA-Z0-9 !@#$%^&()~_\-+{}'\\/:.<>?""]+$";
                    _validator = new RegexStringValidator(pattern);
                    _validator_NotSpace = new RegexStringValidator(patternNotSpace);
                }
                else
                {
                    // Otherwise only uppercase letters, digits and spaces are allowed, again with
                    // no leading space; "AB 12" passes and "ab12" fails.
                    string pattern = @"^[A-Z0-9 ]+$";
                    string patternNotSpace = @"^[A-Z0-9]+$";
                    _validator = new RegexStringValidator(pattern);
                    _validator_NotSpace = new RegexStringValidator(patternNotSpace);
                }
            }
            IsConflictId = false;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputStr = MemberIdText;

            if (string.IsNullOrEmpty(inputStr) || String.IsNullOrWhiteSpace(inputStr))
            {
                return new ValidationResult(false, Properties.Resources.ErrorMessageNotEmptyMemberId);
            }

            try
            {
                
                var serialManager = ((App)System.Windows.Application.Current).SerialManager;
                if (inputStr.Length > 0)
                {
                    _validator.Validate(inputStr);
                    _validator_NotSpace.Validate(inputStr.Substring(0,1));
                }
            }
            catch (ArgumentException)
            {
                return new ValidationResult(false, Properties.Resources.ErrorMessageMemberIdInputError);
            }

            // The conflict flag is one-shot: it is cleared as the error is returned, so the next
            // Validate passes unless the caller sets it again.
            if (this.IsConflictId == true)
            {
                IsConflictId = false;
                return new ValidationResult(false, Properties.Resources.ErrorMessageDuplicateMemberId);
            }

            return ValidationResult.ValidResult;
        }
        public bool IsConflictId { get; set; }

    }
}
