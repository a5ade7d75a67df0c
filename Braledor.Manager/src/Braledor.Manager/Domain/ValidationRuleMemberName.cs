/*
 * Validation rule for a member name that accepts every input: Validate reads MemberNameText, never
 * checks it, and always returns ValidResult, so no name is blocked here.
 */
using System;
using System.Globalization;
using System.Windows.Controls;
using Braledor.Api.GLOBAL_VAR;

namespace Braledor.Manager.Domain
{
    public class ValidationRuleMemberName : ValidationRule
    {
        public string MemberNameText { get; set; }

        public ValidationRuleMemberName()
        {
            MemberNameText = String.Empty;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputStr = MemberNameText;

            return ValidationResult.ValidResult;
        }
    }
}
