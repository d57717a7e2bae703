#pragma warning disable CS0105
using System;
using DLToolkit.Forms.Controls;
using FenneTra.Interfaces;
using FenneTra.NativeControls;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Lobby;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage
    {
        LobbyMomory appMomory;
        IUtility utility;
        public NewGameLobby()
        {
            InitializeComponent();

            // The template is built in code. FlowListView calls this factory for each cell, so
            // every cell gets its own grid and bindings.
            GameRoomsList.ItemTemplate = new DataTemplate(() =>
            {
                // A 2x2 grid with two 60-unit rows, giving a fixed cell height of 120. The two
                // equal star columns split the width in half.
                var _innerGrid = new Grid()
                {
                    RowDefinitions =
                    {
                        new RowDefinition{ Height=new GridLength(60)},
                        new RowDefinition{ Height=new GridLength(60)},
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{Width=new GridLength(25,GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(25,GridUnitType.Star)},
                    }
                };

                //border
                var _rowBg = new Image();
                _rowBg.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_RowBg));
                // The background spans both rows and both columns so that it sits behind every
                // other child.
                _innerGrid.Children.Add(_rowBg, 0, 2, 0, 2);

                //row1 tbl name
                var _tableNameSpan = new Span
                {
                    FontFamily = "RobotoRegular",
                    FontAttributes = FontAttributes.Bold, FontSize = 16, TextColor = Color.White
                };
                _tableNameSpan.SetBinding(Span.TextProperty, "TableName");
                _innerGrid.Children.Add(new Label()
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Start,
                    FormattedText = new FormattedString()
                    {
                        Spans =
                        {
                            _tableNameSpan
                        }
                    },
                    LineBreakMode = LineBreakMode.TailTruncation,
                    Margin = new Thickness(40, 18, 40, 0)

                }, 0, 2, 0, 1);
                var _blindsLabel = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.End,
                    FontSize = 13,
                    TextColor = Color.White,
                    Margin = new Thickness(0, 0, 0, -3),
                };
                // The raw Blinds value goes through the app-level KMB converter before formatting.
                // If that resource is missing, the cast yields null and the number is shown
                // unconverted.
                _blindsLabel.SetBinding(Label.TextProperty, "Blinds",
                        converter: (Application.Current.Resources["BigNumberToKMBConverter"] as IValueConverter),
                        stringFormat: "Blinds : {0}");
                _innerGrid.Children.Add(_blindsLabel, 0, 2, 0, 1);
                // center line
                _innerGrid.Children.Add(new BoxView()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    BackgroundColor = Color.FromRgba(29, 29, 29, 255),
                    Opacity = .3,
                    HeightRequest = 20,
                    WidthRequest = 90,
                    Margin = new Thickness(60, -3, 60, 3),
                    CornerRadius = 10
                }, 0, 2, 1, 2);


                //player icon

                var _playerIcon = new Image()
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.Start,
                    HeightRequest = 14,
                    WidthRequest = 14,
                    Margin = new Thickness(0, 0, 0, 0)
                };
                _playerIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User1));
                // Icon in the left column, ending at its right edge; the player count sits just
                // across in the right column, with a -5 left margin to close the gap.
                _innerGrid.Children.Add(_playerIcon, 0, 1);
                var _playersLabel = new Label()
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    VerticalTextAlignment = TextAlignment.Start,
                    TextColor = Color.FromRgba(97, 255, 0, 255),
                    FontSize = 10,
                    Margin = new Thickness(-5, 0, 5, 0)
                };
                _playersLabel.SetBinding(Label.TextProperty, "TotalPlayers");
                _innerGrid.Children.Add(_playersLabel, 1, 1);

                var _gameTypeIcon = new Image()
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0, 3, 0, -3),
                    WidthRequest = 50,
                    HeightRequest = 20
                };
                // GameID is mapped to an icon by a converter resource looked up from
                // Application.Current.Resources when each cell is built.
                _gameTypeIcon.SetBinding(Image.SourceProperty, "GameID",
                converter: (Application.Current.Resources["GameIDToGameTypeIconConverter"] as IValueConverter));
                _innerGrid.Children.Add(_gameTypeIcon, 0, 2, 1, 2);

                return _innerGrid;
            });
                        
            // NewInstance gives this page its own IUtility object, not the shared singleton.
            var utilityInstance = DependencyService.Get<IUtility>(DependencyFetchTarget.NewInstance);
            utility = utilityInstance;
            
            this.BindingContext = new NewGameLobbyViewModel();
            // Records this page's AutomationId in the app-wide list on each construction, so a
            // page built more than once adds it more than once.
            App.appiumKeyPagesList.Add(this.AutomationId);
            appMomory = LobbyMomory.GetInstance();

            // Drops any earlier handler this page registered under the same message before
            // subscribing, so the balance callback runs once per message and not once per
            // subscription.
            MessagingCenter.Unsubscribe<NewGameLobby>(this, "update_roomslist");
            // The callback fires only for messages whose sender type is NewGameLobby; the same
            // sender type is used when unsubscribing in ContentPageOnDispose.
            MessagingCenter.Subscribe<NewGameLobby>(this, "update_roomslist", (sender) =>
            {
                // The balance is rewritten only when the stored value differs from the shown text
                // and the app menu is hidden; while the menu is open, changes wait for the next
                // message.
                if (appMomory.CurrentBalance != point_balance.Text && app_menu.IsVisible == false)
                    point_balance.SetIndex0(appMomory.CurrentBalance);
            });

            // Restores the remembered layout choice before the Toggled handler is attached, so
            // setting layoutswitch.On here does not write the value back or send
            // "refresh_gamelist".
            if (appMomory.IsSwitchTableLayOut)
            {
                TableLayoutOn();
                layoutswitch.On = true;
            }
            else
            {
                TableLayoutOff();
                layoutswitch.On = false;
            }

            // Each toggle stores the choice in the LobbyMomory instance first, then swaps
            // visibility and rebinds both buttons, then asks listeners to reload the game list.
            layoutswitch.Toggled += new EventHandler<ToggledEventArgs>((sender, e) =>
            {
                if (layoutswitch.On)
                {
                    appMomory.IsSwitchTableLayOut = true;
                    TableLayoutOn();
                    MessagingCenter.Send<NewGameLobby>(this, "refresh_gamelist");
                }
                else
                {
                    appMomory.IsSwitchTableLayOut = false;
                    TableLayoutOff();
                    MessagingCenter.Send<NewGameLobby>(this, "refresh_gamelist");
                }
            });


        }
        /// <summary>
        /// Rebinds both header buttons on every call. SetCommand replaces the earlier command, so
        /// repeated toggles leave exactly one command per button.
        /// </summary>
        void TableLayoutOn()
        {
            GameRoomsList.IsVisible = !true;
            GameFeedView1.IsVisible = !false;
            // The highlighted button is the one whose background is white at alpha 16; the other
            // is transparent. Both arrow images switch together with it.
            GetTouchEffect.SetCommand(TableViewBtn, new Command(()=> {

                LeftArrow.Source = Utility.imagepath + "left_arrow_mode.png";
                ListViewBtn.BackgroundColor =Color.Transparent;
                RightArrow.Source = Utility.imagepath + "right_arrow_mode.png";
                TableViewBtn.BackgroundColor = Color.FromRgba(255, 255, 255, 16);

                App.PageName = "PokerLobby";
                NewGameLobby_Grid.ViewType(NewGameLobbyViewType.Grid);


            }));
            GetTouchEffect.SetCommand(ListViewBtn, new Command(() =>
            {

                LeftArrow.Source = Utility.imagepath + "left_arrow_mode_active.png";
                ListViewBtn.BackgroundColor = Color.FromRgba(255, 255, 255, 16);
                RightArrow.Source = Utility.imagepath + "right_arrow_mode_active.png";
                TableViewBtn.BackgroundColor = Color.Transparent;

                GameRoomsList.IsVisible = false;
                GameFeedView1.IsVisible = true;
                App.PageName = "PokerLobby1";

            }));
        }
        /// <summary>
        /// Mirrors TableLayoutOn with the list view visible, and the button highlights reversed.
        /// </summary>
        void TableLayoutOff()
        {
          GameRoomsList.IsVisible = true;
            GameFeedView1.IsVisible = false;

            GetTouchEffect.SetCommand(TableViewBtn, new Command(() => {
                LeftArrow.Source = Utility.imagepath + "left_arrow_mode.png";
                ListViewBtn.BackgroundColor = Color.FromRgba(255, 255, 255, 16);
                RightArrow.Source = Utility.imagepath + "right_arrow_mode.png";
                TableViewBtn.BackgroundColor = Color.Transparent;

                GameRoomsList.IsVisible = !true;
                GameFeedView1.IsVisible = true;
                App.PageName = "PokerLobby1";
            }));

            GetTouchEffect.SetCommand(ListViewBtn, new Command(() =>
            {

                LeftArrow.Source = Utility.imagepath + "left_arrow_mode_active.png";
                ListViewBtn.BackgroundColor = Color.Transparent;
                RightArrow.Source = Utility.imagepath + "right_arrow_mode_active.png";
                TableViewBtn.BackgroundColor = Color.FromRgba(255, 255, 255, 16);
                App.PageName = "PokerLobby";
                NewGameLobby_Grid.ViewType(NewGameLobbyViewType.Grid);
            }));
        }
        /// <summary>
        /// Runs on every return to the page and resets visibility from the stored flag, overriding
        /// whatever a button tap left visible.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (appMomory.IsSwitchTableLayOut)
            {
                GameRoomsList.IsVisible = true;
                GameFeedView1.IsVisible = false;
                return;
            }
            GameRoomsList.IsVisible = false;
            GameFeedView1.IsVisible = true;

        }

        /// <summary>
        /// Must be called by whoever removes the page. The constructor's subscriptions hold a
        /// reference to this page until they are removed here.
        /// </summary>
        public void ContentPageOnDispose()
        {
            // Only view models deriving from BaseViewModel get OnDispose; any other binding
            // context is left as is.
            if (this.BindingContext is BaseViewModel BIND)
            {
                BIND.OnDispose();
            }

            MessagingCenter.Unsubscribe<MainPage_Lobby>(this, "update_pointvalues");
            MessagingCenter.Unsubscribe<NewGameLobby>(this, "update_roomslist");
        }
    }
}
