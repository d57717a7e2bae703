using System;
using FenneTra.CustomControls;
using FenneTra.NativeControls;
using FenneTra.Resx;
using Xamarin.Forms;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Twelve star-weighted columns; columns 0 and 11 act as thin edge gutters, and every
        /// element below is placed by index into this array, so reordering or removing an entry
        /// shifts all placements.
        /// </summary>
        private static readonly double[] HandHistoryColumnWidths = { 1, 24, 10, 10, 10, 1, 10, 1, 10, 12, 10, 1 };

        /// <summary>
        /// Builds one cell per round: row 0 holds the stage header, cards, hand strength and
        /// amount, row 1 holds the nested list of actions for that round.
        /// </summary>
        private DataTemplate CreateHandHistoryTemplate()
        {
            // The factory runs once per realized cell, so every view created inside must be new
            // here rather than shared across cells.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                foreach (var width in HandHistoryColumnWidths)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }

                var actionsRepeater = new RepeaterView();
                Grid.SetRow(actionsRepeater, 1);
                Grid.SetColumn(actionsRepeater, 1);
                // Spans columns 1 through 11, the full width inside the left gutter.
                Grid.SetColumnSpan(actionsRepeater, 11);
                actionsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, new Binding("GHH"));
                // The repeater's column count is set as a string, matching how the property is
                // declared for XAML use.
                actionsRepeater.SetValue(RepeaterView.NoOfColumnsProperty, "1");
                actionsRepeater.IsVisible = true;
                actionsRepeater.SetValue(RepeaterView.ItemTemplateProperty, CreateHandHistoryItemTemplate());
                grid.Children.Add(actionsRepeater);

                var headerBackground = new BoxView
                {
                    BackgroundColor = Color.FromRgb(38, 38, 50)
                };
                Grid.SetRow(headerBackground, 0);
                Grid.SetColumn(headerBackground, 1);
                Grid.SetColumnSpan(headerBackground, 11);
                // Header background and the amount label share the same converter and parameter,
                // so they appear and disappear together for a given stage.
                headerBackground.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("GameStatus", converter: FindHandHistoryConverter("HHHidePreflop"), converterParameter: "0"));
                grid.Children.Add(headerBackground);

                var gameStatusLabel = new Label
                {
                    IsVisible = true,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White,
                    FontSize = 13,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(gameStatusLabel, 0);
                Grid.SetColumn(gameStatusLabel, 1);
                Grid.SetColumnSpan(gameStatusLabel, 3);
                gameStatusLabel.SetBinding(Label.TextProperty,
                    new Binding("GameStatus", converter: FindHandHistoryConverter("HHGameStatus")));
                grid.Children.Add(gameStatusLabel);

                // The card index selects which of the five cards the converter extracts from
                // ActionValues; cards 3 and 4 sit in columns 6 and 8, skipping the narrow columns
                // 5 and 7 as spacers, and align Start to sit closer to the previous card.
                grid.Children.Add(CreateFaceCardImage(2, "0", LayoutOptions.Center));
                grid.Children.Add(CreateFaceCardImage(3, "1", LayoutOptions.Center));
                grid.Children.Add(CreateFaceCardImage(4, "2", LayoutOptions.Center));
                grid.Children.Add(CreateFaceCardImage(6, "3", LayoutOptions.Start));
                grid.Children.Add(CreateFaceCardImage(8, "4", LayoutOptions.Start));

                var handStrengthLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromRgb(240, 240, 30),
                    FontSize = 10,
                    Margin = new Thickness(5, 0, 0, 0),
                    LineBreakMode = LineBreakMode.CharacterWrap
                };
                Grid.SetRow(handStrengthLabel, 0);
                Grid.SetColumn(handStrengthLabel, 3);
                // Columns 3 through 8 overlap the card images in columns 3, 4, 6 and 8, so the
                // converter on visibility is what keeps text and cards from showing on top of each
                // other.
                Grid.SetColumnSpan(handStrengthLabel, 6);
                handStrengthLabel.SetBinding(Label.TextProperty, new Binding("ActionValues"));
                handStrengthLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ActionValues", converter: FindHandHistoryConverter("HHHandStrength")));
                grid.Children.Add(handStrengthLabel);

                var actionAmountLabel = new Label
                {
                    Margin = new Thickness(0, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontSize = 12
                };
                Grid.SetRow(actionAmountLabel, 0);
                Grid.SetColumn(actionAmountLabel, 9);
                Grid.SetColumnSpan(actionAmountLabel, 2);
                // The format drops trailing zeros: 12.5 shows as "12.5", 12.0 as "12", 3.456 as
                // "3.46".
                actionAmountLabel.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
                actionAmountLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("GameStatus", converter: FindHandHistoryConverter("HHHidePreflop"), converterParameter: "0"));
                grid.Children.Add(actionAmountLabel);

                return new NativeViewCell { View = grid };
            });
        }

        /// <summary>
        /// Cards are placed only in row 0 and take one column each; size is fixed at 30 by 35
        /// regardless of column width.
        /// </summary>
        private Image CreateFaceCardImage(int column, string cardIndex, LayoutOptions horizontalOptions)
        {
            var cardImage = new Image
            {
                HeightRequest = 35,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = horizontalOptions
            };
            Grid.SetRow(cardImage, 0);
            Grid.SetColumn(cardImage, column);
            cardImage.SetBinding(Image.SourceProperty,
                new Binding("ActionValues", converter: FindHandHistoryConverter("HHFaceCards"), converterParameter: cardIndex));
            return cardImage;
        }

        /// <summary>
        /// Looks up the page's own resources first, then the application's; returns null when the
        /// key is absent in both or the resource is not an IValueConverter, in which case bindings
        /// using it pass values through unconverted.
        /// </summary>
        private IValueConverter FindHandHistoryConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
    }
}
