using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    // An account number with all but its last four digits masked.
    public class AccountNumberConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is string s && s.Length > 4 ? new string('*', s.Length - 4) + s.Substring(s.Length - 4) : value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
