/*
 * Shows tournaments either as a list (TourneyList1) or as tiles (TourneyList2), and both use the
 * same row built in code by LoadTourneyRowTemplate. The view model loads the rows in the
 * background. When its Items property changes, SetDataToList passes them to the tiles on the main
 * thread and shows the empty-list image. The game tabs and the buy-in filter set view-model
 * properties and then call ApplyFilters. The menu and the filter panel share FrameTourn's
 * visibility. The message subscription made in the constructor is removed in Dispose.
 */
using FenneTra.LanguageHelpers;
using FenneTra.Models;
using FenneTra.NativeControls;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Lobby;
using System;
using System.Linq;
using FenneTra.Views.GlobalTournaments;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        public NewTourneyLobbyVM ObjVM { get; set; }
        public NewTourneyLobby()
        {
            InitializeComponent();
            ObjVM = new NewTourneyLobbyVM();
            this.BindingContext = ObjVM;
            // The list takes the whole cell that LoadTourneyRowTemplate returns.
            TourneyList1.ItemTemplate = new DataTemplate(LoadTourneyRowTemplate);
            // The flow view wants a bare view, so the cell is unwrapped. The cast relies on the
            // returned RippleViewCell being a ViewCell.
            TourneyList2.FlowColumnTemplate = new DataTemplate(() => ((ViewCell)LoadTourneyRowTemplate()).View);
            // Only changes to Items refresh the views. Items can be set from the background load,
            // which is why SetDataToList switches to the main thread.
            ObjVM.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(ObjVM.Items)) SetDataToList(); };
            // The tab bar's menu button opens and closes this lobby's menu, as in the other lobbies.
            MessagingCenter.Subscribe<App>((App)Xamarin.Forms.Application.Current, "SetMenuOptionTabActive", (sender) => MenuOption_OnMenuClicked(!FrameTourn.IsVisible));

            // The first load runs off the UI thread and is not awaited, so the constructor returns
            // at once.
            Task.Run(async () =>
            {
                await ObjVM.BindingForListView();
            });
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Each time the page appears, the menu and FrameTourn start closed.
            MenuOption_OnMenuClicked(false);
            // The rows are reloaded on every appearance, not only on the first.
            Task.Run(ObjVM.BindingForListView);
        }

        // Only the list on screen gets the rows; the tiles are fed in code.
        void SetDataToList()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // When the list is showing, the tiles' source is set to null. TourneyList1 is not
                // touched here.
                TourneyList2.FlowItemsSource = TourneyList2.IsVisible ? ObjVM.Items : null;
                // The empty image follows the item count whichever view is showing.
                ImgNoDataFound.IsVisible = ObjVM.Items.Count == 0;
            });
        }

        // The tabs narrow the list to a game; the one picked shows its "over" image.
        void SetGameType(string GameType)
        {
            // GameType is set before ApplyFilters at the end, so the filter sees the new tab.
            ObjVM.GameType = GameType;
            // Each tab is a plain button with an "_Over" button stacked on it, and opacity picks
            // which one shows. For "TX", BtnTexas_Over is 1 and BtnTexas is 0, while the other two
            // tabs show their plain buttons. A string other than the three codes leaves every tab
            // plain.
            BtnAllGames_Over.Opacity = GameType == "ALL" ? 1 : 0;
            BtnAllGames.Opacity = GameType == "ALL" ? 0 : 1;
            BtnTexas_Over.Opacity = GameType == "TX" ? 1 : 0;
            BtnTexas.Opacity = GameType == "TX" ? 0 : 1;
            BtnOmaha_Over.Opacity = GameType == "OH" ? 1 : 0;
            BtnOmaha.Opacity = GameType == "OH" ? 0 : 1;
            ObjVM.ApplyFilters();
        }

        void OnAllTab_Tapped(object sender, EventArgs e) => SetGameType("ALL");
        void OnBtnTexasTab_Tapped(object sender, EventArgs e) => SetGameType("TX");
        void OnBtnOmahaTab_Tapped(object sender, EventArgs e) => SetGameType("OH");

        void OnBtnTourneyFilter_Tapped(object sender, EventArgs e)
        {
            // This is a chained assignment: FrameTourn takes the filter panel's new visibility, so
            // opening the filter shows FrameTourn too.
            TourneyFilterOption.IsVisible = FrameTourn.IsVisible = !TourneyFilterOption.IsVisible;
            BtnFilter.Source = TourneyFilterOption.IsVisible ? "GameLobbyBtnFilterOn" : "GameLobbyBtnFilterOff";
        }

        // The filter's choice is made: close it and narrow the list.
        void ItemClicked_Reset(object sender, EventArgs e)
        {
            TourneyFilterOption.IsVisible = FrameTourn.IsVisible = false;
            BtnFilter.Source = "GameLobbyBtnFilterOff";
            // The filter control's current choice is copied to the view model before ApplyFilters
            // reads it.
            ObjVM.BuyInFilter = TourneyFilterOption.BuyInFilter;
            ObjVM.ApplyFilters();
        }

        // A two-finger turn switches between the list and the tiles.
        void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            // This swaps the views: the list takes the tiles' old visibility and the tiles take
            // the opposite. For example, list visible and tiles hidden becomes list hidden and
            // tiles visible. Afterwards exactly one of them is visible, even if both started the
            // same.
            TourneyList1.IsVisible = TourneyList2.IsVisible;
            TourneyList2.IsVisible = !TourneyList1.IsVisible;
            // Refreshes so the tiles get their items when shown, or drop them when hidden.
            SetDataToList();
        }

        // A background tap closes the menu and the filter.
        void OnImageBGTap(object sender, EventArgs e)
        {
            MenuOption_OnMenuClicked(false);
            // ItemClicked_Reset also applies the filter's current buy-in, so a background tap
            // keeps the choice rather than dropping it.
            if (TourneyFilterOption.IsVisible) ItemClicked_Reset(sender, e);
        }

        /// <summary>
        /// Play-money users have their own menu control. Only that one is changed; the other menu
        /// keeps its state.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            if (ModCommon.IsPlayMoneyUser) IPhoneMenuOption.IsVisible = IsClick;
            else MenuOption.IsVisible = IsClick;
            // FrameTourn is shared with the filter panel, so closing the menu hides it even when
            // the filter was open.
            FrameTourn.IsVisible = IsClick;
        }

        // A tournament opens its details, unless they are on top already.
        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Items that are not MTTTable are ignored. The Count check guards Last() on an
                // empty stack. The type check stops a second details page from being stacked on
                // one already on top, for example after a quick double tap.
                if (e.Item is MTTTable tourney && (Navigation.ModalStack.Count == 0 || !(Navigation.ModalStack.Last() is TournamentGameDetails)))
                    await Navigation.PushModalAsync(new TournamentGameDetails(tourney.TourID, true, tourney.Password));
            }
            catch (Exception ex)
            {
                // The handler is async void, so errors are logged here and not rethrown.
                ModCommon.TraceLog("Error NewTourneyLobby-Handle_ItemTapped " + ex.Message);
            }
        }

        public void Dispose()
        {
            // Unsubscribing uses the same sender object and message name as the Subscribe call in
            // the constructor.
            MessagingCenter.Unsubscribe<App>((App)Xamarin.Forms.Application.Current, "SetMenuOptionTabActive");
            GC.SuppressFinalize(this);
        }

        private object LoadTourneyRowTemplate()
        {
            // Four star columns at 45/25/15/15 split the row into 45%, 25%, 15% and 15% of its
            // width.
            var grid = new Grid { RowSpacing = 1, ColumnSpacing = 0 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            // Row 0 is zero high, so everything visible sits in rows 1 and 2, each 30 units tall.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

            // The background is added first, so the later children are drawn over it.
            var rowBackground = new Image
            {
                Opacity = 0.5,
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The "." binding with an explicit source binds to the image object itself, not to the
            // row's item.
            rowBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
            Grid.SetColumn(rowBackground, 0);
            Grid.SetRow(rowBackground, 1);
            Grid.SetRowSpan(rowBackground, 2);
            Grid.SetColumnSpan(rowBackground, 4);
            grid.Children.Add(rowBackground);

            var tourNameLabel = new Label
            {
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 5, 0, 0)
            };
            tourNameLabel.SetBinding(Label.TextProperty, "TourName");
            // The name's colour comes from ColorCode through a converter looked up by
            // FindConverter.
            tourNameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindConverter("TourneyNameColor")));
            Grid.SetRow(tourNameLabel, 1);
            Grid.SetColumn(tourNameLabel, 0);
            grid.Children.Add(tourNameLabel);

            var badges = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(badges, 2);
            Grid.SetColumn(badges, 0);
            // The first badge is 35 wide and the rest are 15. Each one shows only when its bool
            // property on the item is true.
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_SNG, 35, "IsSTT"));
            var gameTypeIcon = new Image
            {
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -5, 0, 5)
            };
            // Unlike the other badges, the game-type image takes its source from the item, and it
            // has no visibility binding.
            gameTypeIcon.SetBinding(Image.SourceProperty, "ShowGameType");
            badges.Children.Add(gameTypeIcon);
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_LateReg, 15, "IsLateReg"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Private, 15, "IsPassword"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Turbo, 15, "IsTourbo"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Fast, 15, "IsFast"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Reentry, 15, "IsReEntry"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Bounty, 15, "IsBounty"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_DoubleUp, 15, "IsDoubleUp"));
            grid.Children.Add(badges);

            var startTimeLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(0, 5, 0, -5)
            };
            // The start time spans the last two columns of the top line.
            Grid.SetColumn(startTimeLabel, 2);
            Grid.SetColumnSpan(startTimeLabel, 2);
            Grid.SetRow(startTimeLabel, 1);
            startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: FindConverter("UTCTimeConverter")));
            // Whether the start time shows depends on IsSTT, through a converter.
            startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
            grid.Children.Add(startTimeLabel);

            var cupIcon = new Image
            {
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 5, 0, -5)
            };
            cupIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Cup));
            Grid.SetColumn(cupIcon, 1);
            Grid.SetRow(cupIcon, 1);
            grid.Children.Add(cupIcon);

            // A margin of 16 left and -16 right moves the text past the 15-wide cup without
            // changing the label's width. The 5 top and -5 bottom lower it by 5.
            var winningLabel = CreateLobbyInfoLabel("WinningAmt", TextAlignment.Start, new Thickness(16, 5, -16, -5));
            Grid.SetColumn(winningLabel, 1);
            Grid.SetRow(winningLabel, 1);
            grid.Children.Add(winningLabel);

            // The second-line items use -5 top and 5 bottom, which raises them by 5 and brings the
            // two lines closer together.
            var buyInLabel = CreateLobbyInfoLabel("BuyInPts", TextAlignment.Start, new Thickness(16, -5, -16, 5));
            Grid.SetColumn(buyInLabel, 1);
            Grid.SetRow(buyInLabel, 2);
            grid.Children.Add(buyInLabel);

            var userIcon = new Image
            {
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -5, 0, 5)
            };
            userIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User));
            Grid.SetColumn(userIcon, 2);
            Grid.SetRow(userIcon, 2);
            grid.Children.Add(userIcon);

            // The player count sits in the same cell as the user icon and is moved 16 to its
            // right.
            var playersLabel = CreateLobbyInfoLabel("Players", TextAlignment.Center, new Thickness(16, -5, -16, 5));
            Grid.SetColumn(playersLabel, 2);
            Grid.SetRow(playersLabel, 2);
            grid.Children.Add(playersLabel);

            // The status icon spans both rows in the last column and is pulled up by 10 from the
            // bottom.
            var statusIcon = new Image
            {
                HeightRequest = 22,
                WidthRequest = 22,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(5, -10, 5, 10)
            };
            Grid.SetColumn(statusIcon, 3);
            Grid.SetRow(statusIcon, 1);
            Grid.SetRowSpan(statusIcon, 2);
            statusIcon.SetBinding(Image.SourceProperty, new Binding("Status", converter: FindConverter("InverseBoolConverter")));
            grid.Children.Add(statusIcon);

            // The ripple cell wraps the grid. The flow-view template in the constructor unwraps it
            // again.
            return new RippleViewCell { View = grid };
        }

        /// <summary>
        /// Builds one badge. It binds the image to the given source object and binds visibility to
        /// a property path on the row's item.
        /// </summary>
        private static Image CreateLobbyIcon(ImageSource source, double width, string visibilityPath)
        {
            var icon = new Image
            {
                WidthRequest = width,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -5, 0, 5)
            };
            icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
            icon.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return icon;
        }

        /// <summary>
        /// Builds a white 11-point info label whose text is bound to a property path on the row's
        /// item.
        /// </summary>
        private static Label CreateLobbyInfoLabel(string textPath, TextAlignment horizontalAlignment, Thickness margin)
        {
            var label = new Label
            {
                FontSize = 11,
                TextColor = Color.White,
                HorizontalTextAlignment = horizontalAlignment,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = margin
            };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        /// <summary>
        /// Looks in the page's resources first and falls back to the application's.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object resource;
            if (Resources != null && Resources.TryGetValue(key, out resource))
                return (IValueConverter)resource;
            // The indexer throws if the key is missing, and the cast throws if the resource is not
            // a converter.
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
