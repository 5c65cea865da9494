/*
 * A WPF validation rule whose check depends on ValidationKind: String accepts any input, while
 * Digit rejects a string with any non-digit character and reports ErrorMsg.
 */
using System.Globalization;
using System.Linq;
using System.Windows.Controls;

namespace ResourceLibrary.ValidationRules
{
    public class CommonValidationRule : ValidationRule
    {
		public ValidationType ValidationKind { get; set; }

		public string ErrorMsg { get; set; }

		
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            switch (ValidationKind)
            {
                case ValidationType.Digit:
	                // Non-string values and the empty string fall through to the String case and
	                // pass; "12" passes, while "1a" fails.
	                if (!(value is string str) || !str.Any(c => !char.IsDigit(c)))
		                goto case ValidationType.String;

	                return new ValidationResult(false, ErrorMsg);
                case ValidationType.String:
	                return new ValidationResult(true, null);
                default:
                    // Any ValidationKind other than Digit or String throws.
                    throw new System.ArgumentOutOfRangeException();
            }
        }
    }
}
