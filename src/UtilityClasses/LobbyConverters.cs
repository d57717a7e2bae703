/*
 * Lobby and tournament list converters that turn row fields into colours, images, visibility flags
 * and short number text. Image names are built by joining a fixed prefix to the bound value.
 * Boolean image converters give an image only for a boxed true. Every ConvertBack throws, so each
 * binding is one-way.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    // A tournament's colour code ("#RRGGBB") as it is; a full table ("6/6") greys out; everything else is white.
    public class GameLobbyColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A "#" prefix is taken as a hex colour and is checked before the seat-count rule.
            if (value is string code && code.StartsWith("#")) return Color.FromHex(code);
            var parts = (value as string)?.Split('/');
            // Only two equal parts whose first part parses as an integer count as full. "6/6"
            // gives grey, while "5/6", "a/a", "6" and null give white.
            return parts?.Length == 2 && parts[0] == parts[1] && int.TryParse(parts[0], out _) ? Color.Gray : Color.White;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class VIPStarImgConverter : IValueConverter
    {
        /// <summary>
        /// The value is joined into the name as it is, so null gives "VIPStar.png".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => ImageSource.FromFile("VIPStar" + value + ".png");
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class ConverterDict2Img : IValueConverter
    {
        /// <summary>
        /// The value's text is used as the whole file name.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value == null ? null : ImageSource.FromFile(value.ToString());
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class GameIDToGameTypeIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => ImageSource.FromFile("GameTypeIcon" + value + ".png");
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class BigNumberToKMBConverter : IValueConverter
    {
        /// <summary>
        /// Accepts numbers or numeric text in the invariant culture. 1500 gives "1.5K" and 2500000
        /// gives "2.5M". Anything that does not parse is returned unchanged.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture, out var d) ? ModCommon.ToKMB(d) : value;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }


    // The tournament rows: the status image, the re-entry and late-registration images, a header image from its URL,
    // the start time hidden for a sit-and-go (it starts when full), and a player's name grey once out of chips.
    public class TournamentsStatusConverterTournament : IValueConverter
    {
        /// <summary>
        /// Lower-cases the status and adds no file extension. "Running" gives "icon_status_running"
        /// and null gives "icon_status_".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => ImageSource.FromFile("icon_status_" + (value as string ?? "").ToLower());
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class ConvertTourmentRImage : IValueConverter
    {
        /// <summary>
        /// Only a boxed true shows the image; false and null show nothing.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? AnimationCLS.Image_Reentry : null;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class ConvertTourmentLateImage : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => value is true ? AnimationCLS.Image_LateReg : null;
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    /// <summary>
    /// Adds nothing to ProfileImageFromURL, so a blank address shows the default avatar.
    /// </summary>
    public class TourneyListHeaderImageFromURL : ProfileImageFromURL
    {
    }

    public class StartTimeVisibility : IValueConverter
    {
        /// <summary>
        /// Only a boxed true hides the time; false, null and other types leave it visible.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) => !(value is true);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }

    public class WinnerTextColor : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            System.Convert.ToDouble(value ?? 0, CultureInfo.InvariantCulture) > 0 ? Color.White : Color.FromHex("#ADAFAE");
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
    }
}
