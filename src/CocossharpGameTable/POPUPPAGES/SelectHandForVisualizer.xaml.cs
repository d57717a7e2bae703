/*
 * Shows a popup where the player picks a date range, a game type and a won/lost/all filter,
 * searches for hands, and opens one hand in a hand history popup. InitializeComponent builds the
 * whole view tree in code and binds the filter controls to the view model in vm, which is the
 * page's BindingContext. The calendar and the game type list share the same area of the grid and
 * are shown one at a time. IsEndDate records which date the calendar is editing. A search replaces
 * the list's items with what the view model returns, and CreateHandCell builds each row using
 * converters registered in the page's Resources.
 */
using System;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
using FenneTra.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class SelectHandForVisualizer : PopupPage
    {
        #region Controls

        private Label lblFromDate;
        private Label lblToDate;
        private Label lblGameType;
        private SubmitImage btnSearch;
        private ListView HandDetailList;
        private GameTypeList ObjGameTypeList;
        /// <summary>
        /// Hidden at first and laid over rows 1 to 5; one of the two date areas makes it visible.
        /// </summary>
        private XamForms.Controls.Calendar CalendarCtrl;
        private ActivityIndicator ActPageLoder;

        #endregion

        #region Layout

        /// <summary>
        /// Builds the hand replayer popup: date range, game type, hand filters, search button and the list of hands
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("HHFaceCards", new HandVisualizerWinCards());
            Resources.Add("HHFaceCardsVisibility", new HandVisualizerWinCardsVisibility());
            Resources.Add("BigNumberToKMBConverter", new BigNumberToKMBConverter());

            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            var mainLayout = new RelativeLayout();

            var rootGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            rootGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = new CornerRadius(0)
            };
            AddTap(closeArea, OnBtnClosePopup);
            PlaceInGrid(rootGrid, closeArea, 0, 1, 1);

            var panelBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#1D1D1D")
            };
            panelBackground.SetValue(RoundedBox.CornerRadiusProperty, 0d);
            panelBackground.SetValue(RoundedBox.BorderColorProperty, Color.Transparent);
            panelBackground.SetValue(RoundedBox.BorderThicknessProperty, 0);
            PlaceInGrid(rootGrid, panelBackground, 0, 0);

            var panelGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            panelGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(94, GridUnitType.Star) });
            panelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var headerBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("#111111")
            };
            headerBackground.SetValue(RoundedBox.CornerRadiusProperty, 0d);
            headerBackground.SetValue(RoundedBox.BorderColorProperty, Color.Transparent);
            headerBackground.SetValue(RoundedBox.BorderThicknessProperty, 0);
            PlaceInGrid(panelGrid, headerBackground, 0, 0);

            var headerLabel = new Label
            {
                Text = "HAND REPLAYER",
                TextColor = Color.White,
                FontSize = 19,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            PlaceInGrid(panelGrid, headerLabel, 0, 0);

            var contentGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(23, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(8, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(69, GridUnitType.Star) });

            var fromDateBackground = new Image
            {
                Source = ImageSource.FromFile("VisualizerDateBg.png"),
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(3, 0, -3, 0)
            };
            PlaceInGrid(contentGrid, fromDateBackground, 0, 1, columnSpan: 2);

            lblFromDate = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(15, 0, 0, 0)
            };
            lblFromDate.SetBinding(Label.TextProperty, "V_StartDate");
            PlaceInGrid(contentGrid, lblFromDate, 0, 1, columnSpan: 2);

            var toLabel = new Label
            {
                Text = "To",
                TextColor = Color.White,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            PlaceInGrid(contentGrid, toLabel, 0, 0, columnSpan: 6);

            var toDateBackground = new Image
            {
                Source = ImageSource.FromFile("VisualizerDateBg.png"),
                HeightRequest = 33,
                WidthRequest = 127,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(-3, 0, 3, 0)
            };
            PlaceInGrid(contentGrid, toDateBackground, 0, 3, columnSpan: 2);

            lblToDate = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(-3, 0, 3, 0)
            };
            lblToDate.SetBinding(Label.TextProperty, "V_EndDate");
            PlaceInGrid(contentGrid, lblToDate, 0, 3, columnSpan: 2);

            var fromDateArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            fromDateArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(fromDateArea, OnShowCalendar);
            PlaceInGrid(contentGrid, fromDateArea, 0, 0, columnSpan: 3);

            var toDateArea = new BoxView
            {
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            toDateArea.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(toDateArea, OnShowCalendarForEndDate);
            PlaceInGrid(contentGrid, toDateArea, 0, 3, columnSpan: 3);

            var gameTypeBackground = new Image
            {
                Source = ImageSource.FromFile("VisualizerCmbBg.png"),
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            gameTypeBackground.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(gameTypeBackground, OnShowGameTypeList);
            PlaceInGrid(contentGrid, gameTypeBackground, 1, 1, columnSpan: 4);

            lblGameType = new Label
            {
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            lblGameType.SetBinding(Label.TextProperty, "SelectedGameName");
            lblGameType.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(lblGameType, OnShowGameTypeList);
            PlaceInGrid(contentGrid, lblGameType, 1, 1, columnSpan: 4);

            var handFilterGrid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 2, 0, -2)
            };
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33.33, GridUnitType.Star) });
            handFilterGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var wonHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            wonHandsImage.SetBinding(Image.SourceProperty, "MyWonHandImageSource");
            wonHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(wonHandsImage, OnWonHandsTap);
            PlaceInGrid(handFilterGrid, wonHandsImage, 0, 0);

            var lostHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            lostHandsImage.SetBinding(Image.SourceProperty, "MyLostHandImageSource");
            lostHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(lostHandsImage, OnLostHandsTap);
            PlaceInGrid(handFilterGrid, lostHandsImage, 0, 1);

            var allHandsImage = new Image
            {
                Aspect = Aspect.Fill,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            allHandsImage.SetBinding(Image.SourceProperty, "AllHandsImageSource");
            allHandsImage.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            AddTap(allHandsImage, OnAllHandsTap);
            PlaceInGrid(handFilterGrid, allHandsImage, 0, 2);

            PlaceInGrid(contentGrid, handFilterGrid, 2, 1, columnSpan: 4);

            btnSearch = new SubmitImage
            {
                WidthRequest = 420,
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            btnSearch.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("VisualizerBtnSearch.png"));
            btnSearch.SetValue(SubmitImage.RegularScaleProperty, 1d);
            btnSearch.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            btnSearch.Completed += OnSearch_TouchCompleted;
            btnSearch.SetBinding(VisualElement.IsEnabledProperty, "EnableVisualizerFilters");
            PlaceInGrid(contentGrid, btnSearch, 3, 1, columnSpan: 4);

            var listHeaderBackground = new BoxView
            {
                BackgroundColor = Color.FromHex("#000000"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            PlaceInGrid(contentGrid, listHeaderBackground, 4, 1, columnSpan: 4);

            var handHeader = new Label
            {
                TextColor = Color.White,
                Text = "Hand",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(4, 0, 0, 0)
            };
            PlaceInGrid(contentGrid, handHeader, 4, 1);

            var winnersHeader = new Label
            {
                TextColor = Color.White,
                Text = "Winner(s)",
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            PlaceInGrid(contentGrid, winnersHeader, 4, 2);

            var potHeader = new Label
            {
                TextColor = Color.White,
                Text = "Pot",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap
            };
            PlaceInGrid(contentGrid, potHeader, 4, 3);

            var cardsHeader = new Label
            {
                TextColor = Color.White,
                Text = "Cards",
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(-2, 0, 2, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };
            PlaceInGrid(contentGrid, cardsHeader, 4, 4);

            HandDetailList = new ListView
            {
                BackgroundColor = Color.FromHex("#292D33"),
                Margin = new Thickness(0, 0, 0, 10),
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.Start,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None
            };
            HandDetailList.ItemTapped += Handle_ItemTapped;
            HandDetailList.ItemTemplate = new DataTemplate(CreateHandCell);
            PlaceInGrid(contentGrid, HandDetailList, 5, 1, columnSpan: 4);

            ObjGameTypeList = new GameTypeList
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            ObjGameTypeList.OnSelectGameType += ObjGameTypeList_OnSelectGameType;
            ObjGameTypeList.IsVisible = false;
            PlaceInGrid(contentGrid, ObjGameTypeList, 2, 1, rowSpan: 4, columnSpan: 4);

            var calendarColor = Color.FromHex("#212029");
            var calendarAccentColor = Color.FromHex("#10528F");
            var calendarDisabledTextColor = Color.FromHex("#636563");
            CalendarCtrl = new XamForms.Controls.Calendar
            {
                IsVisible = false,
                BackgroundColor = calendarColor,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                DatesBackgroundColor = calendarColor,
                DatesTextColor = Color.White,
                DatesFontSize = 10,
                BorderWidth = 0,
                BorderColor = calendarColor,
                WeekdaysTextColor = Color.White,
                WeekdaysBackgroundColor = calendarColor,
                WeekdaysFontSize = 12,
                Padding = new Thickness(0),
                DatesBackgroundColorOutsideMonth = calendarColor,
                TitleLabelTextColor = Color.White,
                TitleLabelFontSize = 14,
                SelectedFontSize = 14,
                SelectedBorderWidth = 2,
                SelectedBorderColor = calendarAccentColor,
                SelectedTextColor = Color.FromHex("#CEBE63"),
                TitleLeftArrowTextColor = calendarAccentColor,
                TitleRightArrowTextColor = calendarAccentColor,
                DisableDatesLimitToMaxMinRange = true,
                DisabledBackgroundColor = Color.Transparent,
                DisabledBorderWidth = 0,
                DisabledBorderColor = Color.Transparent,
                DisabledFontSize = 10,
                DisabledTextColor = calendarDisabledTextColor,
                DatesTextColorOutsideMonth = calendarDisabledTextColor
            };
            CalendarCtrl.DateClicked += CalendarCtrl_DateClicked;
            PlaceInGrid(contentGrid, CalendarCtrl, 1, 1, rowSpan: 5, columnSpan: 4);

            ActPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            ActPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsShowLoader");
            ActPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsShowLoader");
            PlaceInGrid(contentGrid, ActPageLoder, 5, 0, columnSpan: 6);

            PlaceInGrid(panelGrid, contentGrid, 1, 0);
            PlaceInGrid(rootGrid, panelGrid, 0, 0);

            mainLayout.Children.Add(rootGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }

        /// <summary>
        /// Puts a view into the given cell of a grid
        /// </summary>
        private static void PlaceInGrid(Grid grid, View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
        {
            // The attached row, column and span values are set before the view is added to the
            // grid. Spans default to 1, so a call with no spans fills one cell.
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetRowSpan(view, rowSpan);
            Grid.SetColumnSpan(view, columnSpan);
            grid.Children.Add(view);
        }

        /// <summary>
        /// Adds a tap handler to a view
        /// </summary>
        private static void AddTap(View view, EventHandler handler)
        {
            // Every call adds a new recognizer, so calling this twice on the same view runs the
            // handler twice per tap.
            var tap = new TapGestureRecognizer();
            tap.Tapped += handler;
            view.GestureRecognizers.Add(tap);
        }

        #endregion
        /// <summary>
        /// Each row has seven card slots. Only the first two are always shown, and the visibility
        /// of slots 2 to 6 comes from a converter.
        /// </summary>
        private const int WinnerCardCount = 7;
        private const int AlwaysVisibleCardCount = 2;

        public SelectHandForVisualizer()
        {
            // The vm field initializer has already run before this body, so the context is set
            // before InitializeComponent creates the bindings.
            BindingContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// The DataTemplate calls this for each cell it creates, so every row gets its own controls
        /// and its own Appearing handler.
        /// </summary>
        private ViewCell CreateHandCell()
        {
            var cell = new ViewCell();
            cell.Appearing += Cell_OnAppearing;

            var grid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            // The star widths split the row 20:25:20:42, so the cards column gets a bit over two
            // fifths of it.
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
            // The converter shortens PotValue first, and the format string is then applied to what
            // the converter returns.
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

            var faceCardsConverter = (IValueConverter)FindResource("HHFaceCards");
            for (int index = 0; index < WinnerCardCount; index++)
            {
                // The slot index is passed as a string parameter so the converter knows which
                // entry of WinnerCards to draw.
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

                // For example, indexes 0 and 1 skip this binding and stay visible, while indexes 2
                // to 6 show only when HHFaceCardsVisibility allows it.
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

        private object FindResource(string key)
        {
            // Looks in the page's own dictionary first, then in the application's. The application
            // indexer throws if neither dictionary holds the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        #region Handlers
        // The filters (dates, game type, won/lost/all) and the hands the server finds for them; a hand opens its details.
        readonly ViewModels.GameTables.HandVisualizerViewModel vm = new ViewModels.GameTables.HandVisualizerViewModel();
        /// <summary>
        /// Set by ShowCalendar and read by CalendarCtrl_DateClicked to decide which date the
        /// clicked day replaces.
        /// </summary>
        bool IsEndDate;

        void OnBtnClosePopup(object sender, EventArgs e) => Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);

        void OnShowCalendar(object sender, EventArgs e) => ShowCalendar(false);

        void OnShowCalendarForEndDate(object sender, EventArgs e) => ShowCalendar(true);

        void ShowCalendar(bool EndDate)
        {
            IsEndDate = EndDate;
            // Hides the game type list first, so the two overlays never show at once.
            ObjGameTypeList.IsVisible = false;
            CalendarCtrl.IsVisible = true;
        }

        void CalendarCtrl_DateClicked(object sender, XamForms.Controls.DateTimeEventArgs e)
        {
            // Both dates are stored in the view model as year-month-day strings, not as DateTime
            // values. The calendar then closes after a single click.
            if (IsEndDate) vm.V_EndDate = e.DateTime.ToString("yyyy-MM-dd");
            else vm.V_StartDate = e.DateTime.ToString("yyyy-MM-dd");
            CalendarCtrl.IsVisible = false;
        }

        void OnShowGameTypeList(object sender, EventArgs e)
        {
            CalendarCtrl.IsVisible = false;
            // Toggles the list, so a second tap on the game type closes it again.
            ObjGameTypeList.IsVisible = !ObjGameTypeList.IsVisible;
        }

        void ObjGameTypeList_OnSelectGameType(string GameName, int GameID)
        {
            // Stores both the name and the ID. The label shows the name, and the ID is later
            // passed to the hand history popup.
            vm.SelectedGameName = GameName;
            vm.SelectedGameID = GameID;
            ObjGameTypeList.IsVisible = false;
        }

        void OnWonHandsTap(object sender, EventArgs e) => vm.SetHandFilter("WON");

        void OnLostHandsTap(object sender, EventArgs e) => vm.SetHandFilter("LOST");

        void OnAllHandsTap(object sender, EventArgs e) => vm.SetHandFilter("ALL");

        /// <summary>
        /// Waits for the view model's search and replaces the list's whole ItemsSource with the
        /// result, so earlier results are dropped.
        /// </summary>
        async void OnSearch_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) => HandDetailList.ItemsSource = await vm.GetHands();

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The cast assumes every list item is a VisualizerHand, as returned by GetHands.
            var hand = (Models.VisualizerHand)e.Item;
            // Opens the history popup on top of this one, with a single entry built from the
            // tapped hand's ID and winner and the selected game ID as a string.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new PlayerHandHistory
            {
                objHandHistoryList = new System.Collections.ObjectModel.ObservableCollection<object> { new Models.HandHistoryItem { HandNumber = hand.HandID, PlayerName = hand.WinnerName } },
                HandGameId = vm.SelectedGameID.ToString()
            });
        }

        /// <summary>
        /// Paints each row's background when it appears, over the list's own background colour.
        /// </summary>
        void Cell_OnAppearing(object sender, EventArgs e) => ((ViewCell)sender).View.BackgroundColor = Color.FromHex("#1F1F29");
        #endregion
    }
}
