using FenneTra.Models.GameTableModel;
using FenneTra.Models.UserModel;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using static FenneTra.UtilityClasses.Constants;
using static FenneTra.UtilityClasses.Enumerations;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectHandForVisualizer : PopupPage
    {
        private const int WinnerCardCount = 7;
        private const int AlwaysVisibleCardCount = 2;

        public SelectHandForVisualizer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the row template for one past hand; every element binds by property name to the
        /// row's item, so those names must match the item model.
        /// </summary>
        private ViewCell CreateHandCell()
        {
            var cell = new ViewCell();
            // Each created cell subscribes Cell_OnAppearing, so the handler runs whenever a row
            // scrolls into view.
            cell.Appearing += Cell_OnAppearing;

            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            // Star widths 20, 25, 20 and 42 split the row proportionally over a total of 107
            // parts, giving the card strip roughly 39 percent of the width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(42, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var handIdLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(4, 0, 2, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };
            handIdLabel.SetBinding(Label.TextProperty, "HandID");
            grid.Children.Add(handIdLabel, 0, 0);

            var winnerNameLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 2, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };
            winnerNameLabel.SetBinding(Label.TextProperty, "WinnerName");
            grid.Children.Add(winnerNameLabel, 1, 0);

            var potLabel = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 2, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };
            // The converter runs before the string format, so "{0:0.##}" applies to the
            // converter's output rather than to the raw pot value.
            potLabel.SetBinding(Label.TextProperty, new Binding(
                "PotValue",
                converter: (IValueConverter)FindResource("BigNumberToKMBConverter"),
                stringFormat: "{0:0.##}"));
            grid.Children.Add(potLabel, 2, 0);

            var cardsLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Spacing = 1,
                FlowDirection = FlowDirection.MatchParent,
                HorizontalOptions = LayoutOptions.Center
            };

            // The same converter instance is shared by all seven card images, each picking its
            // card through the string index passed as the converter parameter.
            var faceCardsConverter = (IValueConverter)FindResource("HHFaceCards");
            for (int index = 0; index < WinnerCardCount; index++)
            {
                string cardIndex = index.ToString();
                var cardImage = new Image
                {
                    HeightRequest = 20,
                    WidthRequest = 15,
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                cardImage.SetBinding(Image.SourceProperty, new Binding(
                    "WinnerCards",
                    converter: faceCardsConverter,
                    converterParameter: cardIndex));

                // The first two card images carry no visibility binding, so they stay visible on
                // every row; the rest show or hide per card through the visibility converter.
                if (index >= AlwaysVisibleCardCount)
                {
                    cardImage.SetBinding(VisualElement.IsVisibleProperty, new Binding(
                        "WinnerCards",
                        converter: (IValueConverter)FindResource("HHFaceCardsVisibility"),
                        converterParameter: cardIndex));
                }

                cardsLayout.Children.Add(cardImage);
            }

            grid.Children.Add(cardsLayout, 3, 0);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Page resources take precedence over application resources for the same key. A key found
        /// in neither makes the indexer on Application.Current.Resources throw, so every key used
        /// here must be defined in one of the two dictionaries.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
