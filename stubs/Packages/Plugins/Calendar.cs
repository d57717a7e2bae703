// Stand-in for the XamForms.Controls.Calendar package, which the registry does not serve: a month of day buttons that raises DateClicked for the day tapped.
using System;
using System.Globalization;
using Xamarin.Forms;

namespace XamForms.Controls
{
    public class DateTimeEventArgs : EventArgs
    {
        public DateTime DateTime { get; set; }
    }

    public class Calendar : ContentView
    {
        /// <summary>
        /// These are plain properties here, where the package declares bindable ones, so a binding
        /// cannot target them. A value set after the calendar has a parent shows only when Build
        /// runs again, which happens on a day or arrow tap.
        /// </summary>
        public Color DatesBackgroundColor { get; set; } = Color.White;
        public Color DatesTextColor { get; set; } = Color.Black;
        public double DatesFontSize { get; set; } = 12;
        public Color DatesBackgroundColorOutsideMonth { get; set; } = Color.White;
        public Color DatesTextColorOutsideMonth { get; set; } = Color.Gray;
        public int BorderWidth { get; set; } = 1;
        public Color BorderColor { get; set; } = Color.LightGray;
        public Color WeekdaysTextColor { get; set; } = Color.Black;
        public Color WeekdaysBackgroundColor { get; set; } = Color.Transparent;
        public double WeekdaysFontSize { get; set; } = 12;
        public Color TitleLabelTextColor { get; set; } = Color.Black;
        public double TitleLabelFontSize { get; set; } = 14;
        public Color TitleLeftArrowTextColor { get; set; } = Color.Blue;
        public Color TitleRightArrowTextColor { get; set; } = Color.Blue;
        public double SelectedFontSize { get; set; } = 12;
        public int SelectedBorderWidth { get; set; } = 3;
        public Color SelectedBorderColor { get; set; } = Color.Blue;
        public Color SelectedTextColor { get; set; } = Color.Black;
        // Days are disabled only outside a minimum/maximum date, which no caller gives, so these keep the caller's choice and nothing more.
        public bool DisableDatesLimitToMaxMinRange { get; set; }
        public Color DisabledBackgroundColor { get; set; }
        public int DisabledBorderWidth { get; set; }
        public Color DisabledBorderColor { get; set; }
        public double DisabledFontSize { get; set; }
        public Color DisabledTextColor { get; set; }

        public DateTime StartDate { get; set; } = DateTime.Today;
        public DateTime? SelectedDate { get; set; }

        public event EventHandler<DateTimeEventArgs> DateClicked;

        // The callers style the calendar before they place it, so it is drawn when it gets a parent.
        protected override void OnParentSet()
        {
            base.OnParentSet();
            Build();
        }

        void Build()
        {
            var month = new DateTime(StartDate.Year, StartDate.Month, 1);
            var format = CultureInfo.CurrentCulture.DateTimeFormat;
            var first = month.AddDays(-(((int)month.DayOfWeek - (int)format.FirstDayOfWeek + 7) % 7));
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            for (var c = 0; c < 7; c++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(Arrow("<", TitleLeftArrowTextColor, -1), 0, 0);
            grid.Children.Add(new Label { Text = month.ToString("MMMM yyyy"), TextColor = TitleLabelTextColor, FontSize = TitleLabelFontSize, HorizontalTextAlignment = TextAlignment.Center }, 1, 6, 0, 1);
            grid.Children.Add(Arrow(">", TitleRightArrowTextColor, 1), 6, 0);
            for (var c = 0; c < 7; c++)
                grid.Children.Add(new Label { Text = format.AbbreviatedDayNames[(int)first.AddDays(c).DayOfWeek], TextColor = WeekdaysTextColor, BackgroundColor = WeekdaysBackgroundColor, FontSize = WeekdaysFontSize, HorizontalTextAlignment = TextAlignment.Center }, c, 1);
            for (var d = 0; d < 42; d++)
            {
                var date = first.AddDays(d);
                var inMonth = date.Month == month.Month;
                var selected = date == SelectedDate;
                var day = new Button
                {
                    Text = date.Day.ToString(),
                    FontSize = selected ? SelectedFontSize : DatesFontSize,
                    BorderWidth = selected ? SelectedBorderWidth : BorderWidth,
                    BorderColor = selected ? SelectedBorderColor : BorderColor,
                    TextColor = selected ? SelectedTextColor : inMonth ? DatesTextColor : DatesTextColorOutsideMonth,
                    BackgroundColor = inMonth ? DatesBackgroundColor : DatesBackgroundColorOutsideMonth
                };
                day.Clicked += (s, e) =>
                {
                    SelectedDate = date;
                    Build();
                    DateClicked?.Invoke(this, new DateTimeEventArgs { DateTime = date });
                };
                grid.Children.Add(day, d % 7, 2 + d / 7);
            }
            Content = grid;
        }

        Button Arrow(string text, Color color, int months)
        {
            var arrow = new Button { Text = text, TextColor = color, BackgroundColor = Color.Transparent };
            arrow.Clicked += (s, e) =>
            {
                StartDate = StartDate.AddMonths(months);
                Build();
            };
            return arrow;
        }
    }
}
