/*
 * Treats a bound DateTime as UTC whatever its Kind, converts it to device time and formats it with
 * invariant month names and a 12-hour clock; other values pass through.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    // A server (UTC) time shown in the device's time zone.
    public class UTCDateTimeToDeviceDateTimeConverterClubMTT : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            value is DateTime t ? DateTime.SpecifyKind(t, DateTimeKind.Utc).ToLocalTime().ToString("MMM dd, yyyy hh:mm tt", CultureInfo.InvariantCulture) : value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
