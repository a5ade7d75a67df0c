/*
 * A WPF ValidationRule carrying a GroupName string that starts empty; Validate reads that property
 * and returns ValidationResult.ValidResult for every input value.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace Braledor.Manager.Domain
{
    public class ValidationRuleGroupName : ValidationRule
    {
        public string GroupName { get; set; }

        public ValidationRuleGroupName()
        {
            GroupName = String.Empty;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string inputStr = GroupName;

            return ValidationResult.ValidResult;
        }
    }
}
