using System;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.PopUpPageViewModel;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : PopupPage, IDisposable
    {        
        private DataTemplate CreateHandActionTemplate()
        {
            // The factory runs once for each row the list creates, so converters are looked up
            // again for every row.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(4)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                // The star widths 15/35/15/15/10/10 add up to 100, so each one reads as a
                // percentage of the row width.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

                var positionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                positionImage.SetBinding(Image.SourceProperty,
                    new Binding("PlayerPosition", converter: GetResourceConverter("HHPlayerPosition")));
                grid.Children.Add(positionImage, 0, 0);

                var nicknameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12
                };
                // Colour is bound to ActionType rather than to a winner flag, so the winner
                // colouring depends on the converter recognising the action value.
                nicknameLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: GetResourceConverter("HHWinnerTextColor")));
                nicknameLabel.SetBinding(Label.TextProperty, new Binding("Nickname"));
                grid.Children.Add(nicknameLabel, 1, 0);

                var actionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                actionImage.SetBinding(Image.SourceProperty,
                    new Binding("ActionType", converter: GetResourceConverter("HHPlayerAction")));
                grid.Children.Add(actionImage, 2, 0);

                var amountLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12
                };
                // With a converter set, the string format is applied to the converter's output; if
                // the converter returns a string, "{0:0.##}" leaves it unchanged, and on a number
                // it keeps at most two decimals, so 1234.5678 shows as 1234.57.
                amountLabel.SetBinding(Label.TextProperty,
                    new Binding("ActionAmount", converter: GetResourceConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                amountLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: GetResourceConverter("HHWinnerTextColor")));
                grid.Children.Add(amountLabel, 3, 0);
                // The amount spans columns 3 and 4, while the credit placed in column 4 also spans
                // 4 and 5, so the two labels overlap in column 4; keep this in mind when changing
                // the widths.
                Grid.SetColumnSpan(amountLabel, 2);

                var creditLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0),
                    FontSize = 12
                };
                creditLabel.SetBinding(Label.TextProperty,
                    new Binding("PlayerCurrentCredit", converter: GetResourceConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                creditLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: GetResourceConverter("HHWinnerTextColor")));
                grid.Children.Add(creditLabel, 4, 0);
                Grid.SetColumnSpan(creditLabel, 2);

                return grid;
            });
        }

        /// <summary>
        /// Looks the converter up on this page's resources first, then on the application's, so a
        /// page-level entry overrides an app-wide one with the same key. Returns null when the key
        /// is in neither or the stored value is not an IValueConverter, and the binding then passes
        /// the raw value through.
        /// </summary>
        private IValueConverter GetResourceConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
	}
}
