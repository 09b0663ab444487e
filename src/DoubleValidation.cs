/*
 * Validates that a text entry is either empty or a number within Min..Max, for use as a WPF
 * binding validation rule. Text that cannot be cast or parsed gives an invalid result carrying the
 * exception message.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace DaneKolDoZestBlok
{
    public class DoubleValidation : ValidationRule
    {

        public double Min { get; set; }
        public double Max { get; set; }

        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            ValidationResult result = ValidationResult.ValidResult;
            // Empty text leaves this at 0, so the range check below accepts an empty entry only
            // when 0 lies in Min..Max. Min and Max both default to 0.
            double digit=0;
            try
            {
                // A non-string value throws InvalidCastException and a null value throws at
                // s.Length; the catch below turns both into an invalid result.
                string s = (string)value;
                if (s.Length > 0)
                {
                    // Accepts "." and "," as the decimal separator by turning both into the
                    // decimal separator of the thread's current culture. Parsing uses that culture,
                    // not cultureInfo.
                    string separator = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                    s = s.Replace(".", separator).Replace(",", separator);
                    digit = Double.Parse(s);
                }
            }
            catch (Exception ex)
            {
                return new ValidationResult(false, "Niepoprawny ciąg znaków lub " + ex.Message);
            }

            // With Min 0 and Max 10, "12,5" parses to 12.5, which is above Max and is rejected.
            if ((digit < Min) || (digit > Max))
            {
                return new ValidationResult(false, "Podaj wartość z zakresu: " + Min.ToString() + "÷" + Max.ToString() + ".");
            }
            return result;
        }
    }
}
