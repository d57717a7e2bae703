using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.UtilityClasses;
using FenneTra.DependencyInterfaces;
using FenneTra.NativeControls;
namespace FenneTra.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        LobbyViewModel LobbyViewModelObj;
        /// <summary>
        /// A new view model is built and assigned every time the page appears, so returning to this
        /// page replaces any state the previous instance held.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            LobbyViewModelObj = new LobbyViewModel(this);
            BindingContext = LobbyViewModelObj;
        }
        public NewGameLobby()
        {
            InitializeComponent();
        }

        // Row template of the table list.
        object LoadTableRowTemplate()
        {
            var cell = new RippleViewCell();

            var rowGrid = new Grid
            {
                RowSpacing = 1,
                ColumnSpacing = 0
            };
            // Star weights 39:28:18:15 add up to 100, so each column takes that percentage of the
            // row width: name/icon, blinds, min–max buy-in, players.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(39, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            // Fixed heights give every row 40 + 25 = 65 units plus 1 of row spacing; the icon sits
            // in the first row and the table name in the second.
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            rowGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });

            // Added first so it is drawn underneath everything else; it spans all two rows and
            // four columns to fill the whole cell.
            var rowBackground = new Image
            {
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rowBackground.SetBinding(Image.SourceProperty, new Binding { Source = AnimationCLS.newrowbg });
            Grid.SetColumn(rowBackground, 0);
            Grid.SetRow(rowBackground, 0);
            Grid.SetRowSpan(rowBackground, 2);
            Grid.SetColumnSpan(rowBackground, 4);
            rowGrid.Children.Add(rowBackground);

            // Shares cell (0,0) with the icon below and is added before it, so the icon draws on
            // top of this background.
            var gameTypeBackground = new Image
            {
                Source = "gametypebg",
                Aspect = Aspect.AspectFit,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 2, 0, 0)
            };
            Grid.SetRow(gameTypeBackground, 0);
            Grid.SetColumn(gameTypeBackground, 0);
            rowGrid.Children.Add(gameTypeBackground);

            var gameTypeIcon = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 2, 0, 0),
                WidthRequest = 40
            };
            gameTypeIcon.SetBinding(Image.SourceProperty, new Binding("GameID", converter: (IValueConverter)FindResource("GameIDToGameTypeIconConverter")));
            Grid.SetRow(gameTypeIcon, 0);
            Grid.SetColumn(gameTypeIcon, 0);
            rowGrid.Children.Add(gameTypeIcon);

            var tableNameSpan = new Span
            {
                FontFamily = "RobotoRegular",
                FontSize = 16,
                FontAttributes = FontAttributes.Bold,
                TextColor = new Color(1, 1, 1, 1)
            };
            tableNameSpan.SetBinding(Span.TextProperty, new Binding("TableName"));
            var tableNameText = new FormattedString();
            tableNameText.Spans.Add(tableNameSpan);
            var tableNameLabel = new Label
            {
                LineBreakMode = LineBreakMode.TailTruncation,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 0, 0, 0),
                FormattedText = tableNameText
            };
            Grid.SetRow(tableNameLabel, 1);
            Grid.SetColumn(tableNameLabel, 0);
            rowGrid.Children.Add(tableNameLabel);

            // The F2 format is applied only after the converter runs, so it has an effect only
            // when the converter returns a number; if it returns a string, the format has no
            // effect.
            var blindsGrid = CreateAmountGrid(1, new Binding("Blinds", converter: (IValueConverter)FindResource("BigNumberToKMBConverter"), stringFormat: "{0:F2}"));
            rowGrid.Children.Add(blindsGrid);

            // Uses the same converter as the blinds, but with no string format.
            var minMaxGrid = CreateAmountGrid(2, new Binding("MinMax", converter: (IValueConverter)FindResource("BigNumberToKMBConverter")));
            rowGrid.Children.Add(minMaxGrid);

            // The bar and the status label both occupy column 3 across both rows; the label is
            // added afterwards, so the player count is drawn over the bar.
            var playersProgress = new NativeProgressbar();
            Grid.SetRow(playersProgress, 0);
            Grid.SetRowSpan(playersProgress, 2);
            Grid.SetColumn(playersProgress, 3);
            // The progress is AvlPlayers out of Maxplayers; for example, 3 of 9 fills a third of
            // the bar.
            playersProgress.SetBinding(NativeProgressbar.MaxValueProperty, new Binding("Maxplayers"));
            playersProgress.SetBinding(NativeProgressbar.ProgressValueProperty, new Binding("AvlPlayers"));
            rowGrid.Children.Add(playersProgress);

            var totalPlayersSpan = new Span
            {
                FontFamily = "RobotoRegular",
                FontAttributes = FontAttributes.Bold
            };
            totalPlayersSpan.SetBinding(Span.TextProperty, new Binding("TotalPlayers"));
            var totalPlayersText = new FormattedString();
            totalPlayersText.Spans.Add(totalPlayersSpan);
            var statusLabel = new Label();
            Grid.SetRow(statusLabel, 0);
            Grid.SetRowSpan(statusLabel, 2);
            Grid.SetColumn(statusLabel, 3);
            // A dynamic resource, so the style is looked up by key and updates if the resource is
            // replaced at runtime.
            statusLabel.SetDynamicResource(VisualElement.StyleProperty, "LobbyTableStatuslabelStyle");
            statusLabel.FormattedText = totalPlayersText;
            rowGrid.Children.Add(statusLabel);

            cell.View = rowGrid;
            return cell;
        }

        // Currency sign followed by a bound amount.
        Grid CreateAmountGrid(int column, Binding amountBinding)
        {
            // Column 0 sizes to the currency sign and column 1 takes the remaining width for the
            // amount, with 5 units between them.
            var amountGrid = new Grid
            {
                ColumnSpacing = 5,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            amountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            amountGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // These attached properties place the inner grid in the caller's row grid, spanning
            // both rows of the chosen column, so the caller only has to add it.
            Grid.SetRow(amountGrid, 0);
            Grid.SetRowSpan(amountGrid, 2);
            Grid.SetColumn(amountGrid, column);

            var currencyText = new FormattedString();
            currencyText.Spans.Add(new Span
            {
                FontFamily = "RobotoRegular",
                Text = "₮",
                FontSize = 15,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            });
            var currencyLabel = new Label { FormattedText = currencyText };
            Grid.SetColumn(currencyLabel, 0);
            amountGrid.Children.Add(currencyLabel);

            var amountSpan = new Span
            {
                FontFamily = "RobotoRegular",
                FontSize = 13,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            amountSpan.SetBinding(Span.TextProperty, amountBinding);
            var amountText = new FormattedString();
            amountText.Spans.Add(amountSpan);
            var amountLabel = new Label { FormattedText = amountText };
            Grid.SetColumn(amountLabel, 1);
            amountGrid.Children.Add(amountLabel);

            return amountGrid;
        }

        /// <summary>
        /// Looks up the page's own resources first, then the application's, so a page-level entry
        /// overrides an app-wide one with the same key. Returns null when neither has the key; the
        /// callers cast the result to IValueConverter, so a missing converter becomes a binding
        /// with no conversion rather than an exception.
        /// </summary>
        object FindResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
