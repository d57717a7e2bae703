using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.CommanClasses;
using FenneTra.Models;
using FenneTra.Services;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.CashierVIewModel;

namespace FenneTra.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        public CashierHomePage()
        {
            InitializeComponent();
        }

        private DataTemplate CreateTransactionTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(5)
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var amountLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 12,
                    Margin = new Thickness(20, 0, 0, 0)
                };
                // n0 rounds to no decimals and adds group separators from the current culture,
                // e.g. 1234567.8 shows as "1,234,568".
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:n0}"));
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 0);
                grid.Children.Add(amountLabel);

                var dateLabel = new Label
                {
                    FontSize = 12,
                    TextColor = Color.White
                };
                // The converter runs before the format string; if the resource is not an
                // IValueConverter, "as" yields null and the raw TransDate is formatted.
                dateLabel.SetBinding(Label.TextProperty, new Binding(
                    "TransDate",
                    converter: FindResource("utcdateTimeToDateConverter") as IValueConverter,
                    stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}"));
                Grid.SetColumn(dateLabel, 1);
                grid.Children.Add(dateLabel);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = (Color)FindResource("DarkBackgroundColor"),
                    VerticalOptions = LayoutOptions.End
                };
                // Spans both columns; End keeps the one-unit line at the row's bottom.
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                return grid;
            });
        }

        /// <summary>
        /// Looks in the page's own resources first, then the application's, so a page-level key
        /// hides an app-level one with the same name; a key found in neither throws instead of
        /// returning null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException(key);
        }
    }
}
