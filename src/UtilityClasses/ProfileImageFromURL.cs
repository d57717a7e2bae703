using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    // A profile picture's address (absolute, or relative to the server) as an image; none gives the default avatar.
    public class ProfileImageFromURL : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var url = value as string;
            if (string.IsNullOrWhiteSpace(url))
                return ImageSource.FromFile("DefaultAvatar");
            return ImageSource.FromUri(new Uri(url.StartsWith("http") ? url : ModCommon.BaseURL + "/" + url.TrimStart('/')));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
