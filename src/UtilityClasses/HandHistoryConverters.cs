/*
 * Turns hand-history and hand-replayer fields into what the screens bind to: card codes become
 * card images, stage names become labels, text fields become visibility flags, a start time
 * becomes local text and a result becomes a colour. Every converter derives from OneWayConverter
 * and reads its value through Text. Text makes the value invariant text, so null and non-string
 * values are handled alike. ConvertBack always throws, so these converters suit one-way bindings
 * only. The converters that pick one card from a comma-separated list take that card's place as
 * the binding parameter.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    // The hand history's converters. Cards are codes like "AS" or "TD" (rank, suit); a step's ActionValues lists its
    // cards separated by commas.
    public abstract class OneWayConverter : IValueConverter
    {
        public abstract object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) => throw new NotSupportedException();
        /// <summary>
        /// Null becomes "", so the checks below compare against "" and never against null.
        /// </summary>
        protected static string Text(object value) => System.Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
        /// <summary>
        /// Trims and upper-cases the code before building the file name, so " td" and "TD" both
        /// give "CardTD.png". Blank or null gives no image.
        /// </summary>
        public static ImageSource Card(string code) => string.IsNullOrWhiteSpace(code) ? null : ImageSource.FromFile("Card" + code.Trim().ToUpperInvariant() + ".png");
    }

    public class CardConverter : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Card(Text(value));
    }

    public class IntToBoolConverter : OneWayConverter
    {
        /// <summary>
        /// Only whole numbers count. "5" gives true, while "0", "1.5", "abc" and null all give
        /// false.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => int.TryParse(Text(value), out var i) && i != 0;
    }

    // A player's cards are shown when he went to the showdown (has cards to show).
    public class ShowdownView : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Text(value) != "";
    }

    public class HandHistoryGameStatus : OneWayConverter
    {
        /// <summary>
        /// The match is case-sensitive, so "FLOP" becomes "Flop" but "flop" or any unknown stage is
        /// shown unchanged.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Text(value) switch
        {
            "PREFLOP" => "Pre-Flop", "FLOP" => "Flop", "TURN" => "Turn", "RIVER" => "River", "SHOWDOWN" => "Showdown", var s => s
        };
    }

    // parameter: the card's place (0-based) in ActionValues.
    public class HandHistoryFaceCards : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cards = Text(value).Split(',');
            // The parameter must be integer text, or int.Parse throws. For "AS,TD,9H", place "1"
            // gives CardTD.png and place "3" gives no image.
            int i = int.Parse(Text(parameter));
            return i < cards.Length ? Card(cards[i]) : null;
        }
    }

    public class HandHistoryPlayerPosition : OneWayConverter
    {
        /// <summary>
        /// Any non-empty value X gives the file "PositionX.png". Empty or null gives no image.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Text(value) == "" ? null : ImageSource.FromFile("Position" + Text(value) + ".png");
    }

    public class HandHistoryPlayerAction : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Text(value) == "" ? null : ImageSource.FromFile("Action" + Text(value) + ".png");
    }

    // Before the flop a step has no board cards or pot to show.
    public class HandHistoryHidePreflop : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Text(value) != "PREFLOP";
    }

    public class HandHistoryStartDate : OneWayConverter
    {
        /// <summary>
        /// Parses the text with the invariant culture, treating it as UTC. It is then shown in
        /// device time in the current culture's short "g" format. Text that does not parse is shown
        /// as it is.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) =>
            DateTime.TryParse(Text(value), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d) ? d.ToLocalTime().ToString("g") : Text(value);
    }

    public class HandHistoryHandStrength : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Text(value) != "";
    }

    public class HandHistoryWinnerText : OneWayConverter
    {
        /// <summary>
        /// Only the exact text "WIN" turns gold. Every other value stays white.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => Text(value) == "WIN" ? Color.Gold : Color.White;
    }
}

namespace FenneTra.UtilityClasses
{
    // The hand replayer's list: the winner's cards (his and the board's, comma-separated); parameter: the card's place.
    public class HandVisualizerWinCards : OneWayConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var cards = Text(value).Split(',');
            int i = int.Parse(Text(parameter));
            return i < cards.Length ? Card(cards[i]) : null;
        }
    }

    public class HandVisualizerWinCardsVisibility : OneWayConverter
    {
        /// <summary>
        /// Compares the place against the number of comma-separated entries. An empty value still
        /// splits into one empty entry, so place 0 counts as inside the list.
        /// </summary>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture) => int.Parse(Text(parameter)) < Text(value).Split(',').Length;
    }
}
