using FenneTraSDK;
using FenneTra.AnimationClasses;
using FenneTra.DBClasses.Lobby;
using FenneTra.CommonClasses;
using FenneTra.DrawerMenuPages.ProfilePages;
using FenneTra.LanguageHelpers;
using FenneTra.Models.Lobby;
using FenneTra.Models.SocketDataClasses;
using FenneTra.MyClassses;
using FenneTra.NativeControls;
using FenneTra.Services;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Lobby;
using FenneTra.ViewModels.Tables;
using FenneTra.Views.ChineseSlot;
using FenneTra.Views.Home;
using FenneTra.Views.Lobby;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Diagnostics;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using FenneTra.CommonClasses.FenneTraSDK.Models.SocketDataClasses;
using Plugin.Multilingual;
using static FenneTra.CommonClasses.OPMSocketMsg;
using static FenneTra.Views.BadBeatOverlayDialog;
using static FenneTra.Views.IPhone.IPhoneMenuOption;
using FenneTraSDK.Services;


namespace FenneTra.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        Label lblVIPPoints;
        Label lblVIPLevel;
        Label lblJackpot;
        Label lblPlayerCount;
        Label lblTableCount;
        Label lblUsername;
        Image IconShowCashier;
        Image IconNotification;
        WebView CV_AdvertiseBanner;
        Grid mainGrid2;
        Image ImgNoDataFound;
        Image TourImg;
        Image TourImg1;
        Label lblTournaments;
        Image img_tourry_expand_collaps;
        AbsoluteLayout PageLoderParent;
        ActivityIndicator ActPageLoder;
        ListView Tournaments_List;
        BoxView FrameTourn;
        Views.Menu.MenuOption MenuOption;
        Views.IPhone.IPhoneMenuOption IPhoneMenuOption;
        ActivityIndicator LoginPageLoder;

        /// <summary>
        /// Errors while building the page are only logged, so a failure leaves a partly built page
        /// instead of crashing.
        /// </summary>
        public HomeLobby()
        {
            try
            {
                InitializeComponent();
                BindingContext = new HomeLobbyPageViewModel();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("HomeLobby Constructor Error : " + ex.Message);
            }
        }

        /// <summary>
        /// The page is built in code. The main grid's rows split the height 14:15:71 (top bar,
        /// banner, tournaments) and its columns split the width 70:30.
        /// </summary>
        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("TourneyNameColor", new GameLobbyColorConverter());
            Resources.Add("AssignStarImage", new VIPStarImgConverter());
            Resources.Add("UTCTimeConverter", new UTCDateTimeToDeviceDateTimeConverterClubMTT());
            Resources.Add("InverseBoolConverter", new TournamentsStatusConverterTournament());

            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            ControlTemplate = (ControlTemplate)App.Current.Resources["NavigationBarTemplate"];

            var mainLayout = new RelativeLayout();
            CompressedLayout.SetIsHeadless(mainLayout, true);

            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            var backgroundTap = new TapGestureRecognizer();
            backgroundTap.Tapped += OnImageBGTap;
            mainGrid.GestureRecognizers.Add(backgroundTap);
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(70, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(14, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(71, GridUnitType.Star) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.HomeLobbyBG));
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 2);
            RelativeLayout.SetWidthConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(backgroundImage, Constraint.RelativeToParent(parent => parent.Height));
            mainGrid.Children.Add(backgroundImage);

            var topBarGrid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            Grid.SetRow(topBarGrid, 0);
            Grid.SetColumn(topBarGrid, 0);
            Grid.SetColumnSpan(topBarGrid, 2);
            foreach (var width in new double[] { 1, 5, 20, 5, 5, 20, 5, 19, 19, 1 })
                topBarGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
            foreach (var height in new double[] { 4, 15, 6, 12, 12, 6 })
                topBarGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(height, GridUnitType.Star) });

            var starBoxImage = new Image
            {
                Source = "HomeLobbyStarBoxBG.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(starBoxImage, 3);
            Grid.SetRowSpan(starBoxImage, 2);
            Grid.SetColumn(starBoxImage, 1);
            Grid.SetColumnSpan(starBoxImage, 2);
            topBarGrid.Children.Add(starBoxImage);

            lblVIPPoints = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(lblVIPPoints, 3);
            Grid.SetRowSpan(lblVIPPoints, 2);
            Grid.SetColumn(lblVIPPoints, 2);
            lblVIPPoints.SetBinding(Label.TextProperty, new Binding("VIPChips", stringFormat: " {0:F0}", source: App.objMainUserViewModel));
            topBarGrid.Children.Add(lblVIPPoints);

            lblVIPLevel = new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TranslationX = 3,
                TranslationY = -2,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetRow(lblVIPLevel, 3);
            Grid.SetRowSpan(lblVIPLevel, 2);
            Grid.SetColumn(lblVIPLevel, 1);
            lblVIPLevel.SetBinding(Label.TextProperty, new Binding("VIPLevel", source: App.objMainUserViewModel));
            topBarGrid.Children.Add(lblVIPLevel);

            var jackpotImage = new Image
            {
                Source = "jackpotBG.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(jackpotImage, 3);
            Grid.SetRowSpan(jackpotImage, 2);
            Grid.SetColumn(jackpotImage, 4);
            Grid.SetColumnSpan(jackpotImage, 2);
            topBarGrid.Children.Add(jackpotImage);

            lblJackpot = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(lblJackpot, 3);
            Grid.SetRowSpan(lblJackpot, 2);
            Grid.SetColumn(lblJackpot, 5);
            lblJackpot.SetBinding(Label.TextProperty, new Binding("BadBeatJackPot", stringFormat: " {0:F2}", source: App.objMainUserViewModel));
            topBarGrid.Children.Add(lblJackpot);

            var onlineStatusImage = new Image
            {
                Source = "OnlineStatusBG.png",
                Aspect = Aspect.AspectFill,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            Grid.SetRow(onlineStatusImage, 3);
            Grid.SetRowSpan(onlineStatusImage, 2);
            Grid.SetColumn(onlineStatusImage, 7);
            Grid.SetColumnSpan(onlineStatusImage, 2);
            topBarGrid.Children.Add(onlineStatusImage);

            lblPlayerCount = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(lblPlayerCount, 3);
            Grid.SetRowSpan(lblPlayerCount, 2);
            Grid.SetColumn(lblPlayerCount, 7);
            lblPlayerCount.SetBinding(Label.TextProperty, new Binding("PlayerCount", stringFormat: " {0}", source: App.objMainUserViewModel));
            topBarGrid.Children.Add(lblPlayerCount);

            lblTableCount = new Label
            {
                FontSize = 13,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(lblTableCount, 3);
            Grid.SetRowSpan(lblTableCount, 2);
            Grid.SetColumn(lblTableCount, 8);
            lblTableCount.SetBinding(Label.TextProperty, new Binding("TableCount", stringFormat: " {0}", source: App.objMainUserViewModel));
            topBarGrid.Children.Add(lblTableCount);

            lblUsername = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 0, 0, 2)
            };
            Grid.SetRow(lblUsername, 1);
            Grid.SetRowSpan(lblUsername, 2);
            Grid.SetColumn(lblUsername, 1);
            Grid.SetColumnSpan(lblUsername, 8);
            lblUsername.SetBinding(Label.TextProperty, new Binding("UserEmail", stringFormat: " {0}", source: App.objMainUserViewModel));
            var nicknameTap = new TapGestureRecognizer();
            nicknameTap.Tapped += OnNickname_Tapped;
            lblUsername.GestureRecognizers.Add(nicknameTap);
            topBarGrid.Children.Add(lblUsername);

            IconShowCashier = new Image
            {
                Source = "Icon_bank",
                IsVisible = false,
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(12, 1, -12, -1),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(IconShowCashier, 1);
            Grid.SetRowSpan(IconShowCashier, 2);
            Grid.SetColumn(IconShowCashier, 7);
            var cashierTap = new TapGestureRecognizer();
            cashierTap.Tapped += OnOpenCashierTapped;
            IconShowCashier.GestureRecognizers.Add(cashierTap);
            topBarGrid.Children.Add(IconShowCashier);

            IconNotification = new Image
            {
                Source = "icon_bell",
                IsVisible = false,
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(-2, 1, 2, -1),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetRow(IconNotification, 1);
            Grid.SetRowSpan(IconNotification, 2);
            Grid.SetColumn(IconNotification, 8);
            var bellTap = new TapGestureRecognizer();
            bellTap.Tapped += OnBellTap;
            IconNotification.GestureRecognizers.Add(bellTap);
            topBarGrid.Children.Add(IconNotification);

            mainGrid.Children.Add(topBarGrid);

            CV_AdvertiseBanner = new WebView
            {
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(CV_AdvertiseBanner, 1);
            Grid.SetColumn(CV_AdvertiseBanner, 0);
            Grid.SetColumnSpan(CV_AdvertiseBanner, 2);
            mainGrid.Children.Add(CV_AdvertiseBanner);

            mainGrid2 = new Grid
            {
                RowSpacing = 2,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -2, 0, 0)
            };
            Grid.SetRow(mainGrid2, 2);
            Grid.SetColumn(mainGrid2, 0);
            Grid.SetColumnSpan(mainGrid2, 2);
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34, GridUnitType.Star) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(6, GridUnitType.Star) });
            mainGrid2.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            ImgNoDataFound = new Image
            {
                Source = "Tournament_Coming_Soon",
                IsVisible = false,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 336,
                HeightRequest = 110
            };
            Grid.SetRow(ImgNoDataFound, 2);
            mainGrid2.Children.Add(ImgNoDataFound);

            TourImg = new Image
            {
                Aspect = Aspect.Fill,
                Opacity = 0,
                Source = "HomeTabs",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(TourImg, 1);
            var tourImgTap = new TapGestureRecognizer();
            tourImgTap.Tapped += tournament_Expand;
            TourImg.GestureRecognizers.Add(tourImgTap);
            mainGrid2.Children.Add(TourImg);

            TourImg1 = new Image
            {
                Aspect = Aspect.Fill,
                Opacity = 1,
                Source = "HomeTabsOver",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(TourImg1, 1);
            var tourImg1Tap = new TapGestureRecognizer();
            tourImg1Tap.Tapped += tournament_Expand;
            TourImg1.GestureRecognizers.Add(tourImg1Tap);
            mainGrid2.Children.Add(TourImg1);

            lblTournaments = new Label
            {
                Text = (string)((IMarkupExtension)new TranslateExtension { Text = "lblHomeLobbyTourney" }).ProvideValue(null),
                FontSize = 20,
                TextColor = Color.FromRgb(228, 228, 228),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 0, 0, 2)
            };
            Grid.SetRow(lblTournaments, 1);
            var tournamentsLabelTap = new TapGestureRecognizer();
            tournamentsLabelTap.Tapped += tournament_Expand;
            lblTournaments.GestureRecognizers.Add(tournamentsLabelTap);
            mainGrid2.Children.Add(lblTournaments);

            var tournamentIcon = new Image
            {
                Source = "icon_tournaments",
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(7, 0, -7, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(tournamentIcon, 1);
            var tournamentIconTap = new TapGestureRecognizer();
            tournamentIconTap.Tapped += tournament_Expand;
            tournamentIcon.GestureRecognizers.Add(tournamentIconTap);
            mainGrid2.Children.Add(tournamentIcon);

            img_tourry_expand_collaps = new Image
            {
                Source = "icon_minus",
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(-7, 0, 7, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(img_tourry_expand_collaps, 1);
            var expandCollapseTap = new TapGestureRecognizer();
            expandCollapseTap.Tapped += tournament_Expand;
            img_tourry_expand_collaps.GestureRecognizers.Add(expandCollapseTap);
            mainGrid2.Children.Add(img_tourry_expand_collaps);

            PageLoderParent = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            ActPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            AbsoluteLayout.SetLayoutBounds(ActPageLoder, new Rectangle(0.5, 0.5, 0.25, 0.25));
            AbsoluteLayout.SetLayoutFlags(ActPageLoder, AbsoluteLayoutFlags.All);
            PageLoderParent.Children.Add(ActPageLoder);
            mainGrid2.Children.Add(PageLoderParent);

            Tournaments_List = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.Transparent,
                IsVisible = false,
                IsPullToRefreshEnabled = true,
                SeparatorVisibility = SeparatorVisibility.Default,
                SeparatorColor = Color.Transparent,
                HasUnevenRows = true,
                Margin = new Thickness(0, -5, 0, 0)
            };
            Grid.SetRow(Tournaments_List, 2);
            Tournaments_List.SetBinding(ListView.ItemsSourceProperty, "Items");
            Tournaments_List.ItemTapped += Handle_ItemTapped;
            Tournaments_List.SetBinding(ListView.IsRefreshingProperty, "IsRefreshing");
            Tournaments_List.SetBinding(ListView.RefreshCommandProperty, "RefreshCommand");
            Tournaments_List.ItemTemplate = new DataTemplate(LoadTournamentTemplate);
            mainGrid2.Children.Add(Tournaments_List);

            mainGrid.Children.Add(mainGrid2);

            FrameTourn = new BoxView
            {
                IsVisible = false,
                BackgroundColor = Color.FromRgba(7, 8, 10, 153)
            };
            Grid.SetRow(FrameTourn, 0);
            Grid.SetColumn(FrameTourn, 0);
            Grid.SetColumnSpan(FrameTourn, 2);
            Grid.SetRowSpan(FrameTourn, 3);
            mainGrid.Children.Add(FrameTourn);

            MenuOption = new Views.Menu.MenuOption
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(0, 0, 0, 50),
                IsVisible = false
            };
            Grid.SetRow(MenuOption, 0);
            Grid.SetRowSpan(MenuOption, 3);
            Grid.SetColumn(MenuOption, 0);
            MenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            mainGrid.Children.Add(MenuOption);

            IPhoneMenuOption = new Views.IPhone.IPhoneMenuOption
            {
                HeightRequest = 100,
                WidthRequest = 550,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                IsVisible = false
            };
            Grid.SetRow(IPhoneMenuOption, 0);
            Grid.SetRowSpan(IPhoneMenuOption, 3);
            Grid.SetColumn(IPhoneMenuOption, 0);
            IPhoneMenuOption.OnMenuClicked += MenuOption_OnMenuClicked;
            mainGrid.Children.Add(IPhoneMenuOption);

            LoginPageLoder = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Color = Color.White
            };
            Grid.SetRow(LoginPageLoder, 0);
            Grid.SetRowSpan(LoginPageLoder, 3);
            Grid.SetColumn(LoginPageLoder, 0);
            Grid.SetColumnSpan(LoginPageLoder, 2);
            LoginPageLoder.SetBinding(ActivityIndicator.IsRunningProperty, "IsBusy");
            LoginPageLoder.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
            mainGrid.Children.Add(LoginPageLoder);

            mainLayout.Children.Add(mainGrid,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            Content = mainLayout;
        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                ViewModel.GlobalData = App.objLoginRes;
                ViewModel.BadBeatJackPotUpdateData();
                ViewModel.UpdateTournaments();

                UpdateExpandCollapsTournament();
                // Both menus are hidden each time the page appears, so neither stays open after
                // navigating back.
                MenuOption.ControlSetVisible = false;
                IPhoneMenuOption.ControlSetVisible = false;

                // This uses the selected betting setting, or else the first stored row.
                // betSettings stays null if the table has no rows.
                ViewModel.betSettings = Services.Gryffindor.Instance.SelectRow<FenneTra.Models.CommonClasses.BettingSettings>().Where(x => x.Selected == true).FirstOrDefault();
                if (ViewModel.betSettings == null)
                    ViewModel.betSettings = Services.Gryffindor.Instance.SelectRow<FenneTra.Models.CommonClasses.BettingSettings>().FirstOrDefault();

                // An empty string is passed when there is no login response.
                UpdateProfileImage((App.objLoginRes == null) ? "" : App.objLoginRes.Data.User.Image);

                if (App.objMainUserViewModel == null)
                    SocketServices.Instance.GetVIPStarData();
                else
                {
                    // Cached VIPStarData counts are used only when at least one row is stored.
                    // Otherwise the data is requested over the socket.
                    if (Services.Gryffindor.Instance.SelectRow<VIPStarData>().ToList().Count > 0)
                    {
                        App.objMainUserViewModel.PlayerCount = Services.DBService.Instance.CommonLoginRes().Data.User.PlayerCount;
                        App.objMainUserViewModel.TableCount = Services.Gryffindor.Instance.SelectRow<VIPStarData>().FirstOrDefault().NumberOfTables;
                    }
                    else
                        SocketServices.Instance.GetVIPStarData();

                    CustomStatus();
                    // For Facebook or Google logins with a linked social account, Username is
                    // written straight into Text. This replaces the UserEmail value set through
                    // the binding.
                    if (App.isDefaultProfile == FacebookAuth.DefaultProfile.Facebook || App.isDefaultProfile == FacebookAuth.DefaultProfile.Google)
                    {
                        if (App.objLoginRes.Data.User.isSocialLinked.GetValueOrDefault())
                        {
                            lblUsername.Text = App.objLoginRes.Data.User.Username;
                        }
                    }
                }

                // When CheckLoginDevice is false, the server session is logged out at the end of
                // every appearance.
                if (!App.CheckLoginDevice)
                    Gryffindor.Instance.LogoutFromServer();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("WindowsAzure Error : " + ex.Message);
            }
        }

        public void UpdateProfileImage(string ImageURL)
        {
            try
            {
                SocketServices.Instance.CallGetServerTime();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("UpdateProfileImage Error : " + ex.Message);
            }
        }

        public void CustomStatus()
        {
            try
            {

            }
            catch (Exception ex)
            {
                Debug.WriteLine("CustomStatus Error : " + ex.Message);
            }
        }

        /// <summary>
        /// K == 1 shows the tournament list and stores "0"; K == 0 hides it and stores "1". K
        /// starts at 0, so the first OnAppearing opens the lobby with the list collapsed.
        /// </summary>
        int K = 0;
        async void UpdateExpandCollapsTournament()
        {
            try
            {
                if (K == 1)
                {
                    // This key is written before ChangeOutsideTourny runs, because that method
                    // reads it to choose the header image.
                    App.Current.Properties["isLobbyMTTVisibleCollaps"] = "0";

                    // The opacities are reset at once before the header swap. The animated fades
                    // below then run one after another, because each is awaited.
                    FrameTourn.SetOpacity(0, 100).Wait();
                    Tournaments_List.SetOpacity(0, 100).Wait();
                    img_tourry_expand_collaps.SetOpacity(0, 0).Wait();
                    await this.ChangeOutsideTourny();

                    // On iOS the file name carries its extension, while other platforms use the
                    // bare resource name.
                    img_tourry_expand_collaps.Source = new FileImageSource
                    {
                        File = (Device.RuntimePlatform == "iOS") ? "icon_minus.png" : "icon_minus"
                    };

                    // Each element fades in first and is then marked visible.
                    await FrameTourn.SetOpacity(.6, 100);
                    FrameTourn.IsVisible = true;

                    await Tournaments_List.SetOpacity(1, 100);
                    Tournaments_List.IsVisible = true;

                    await img_tourry_expand_collaps.SetOpacity(1, 100);
                    img_tourry_expand_collaps.IsVisible = true;
                }
                else
                {
                    App.Current.Properties["isLobbyMTTVisibleCollaps"] = "1";

                    FrameTourn.SetOpacity(.6, 100).Wait();
                    Tournaments_List.SetOpacity(1, 100).Wait();
                    img_tourry_expand_collaps.SetOpacity(1, 0).Wait();
                    await this.ChangeOutsideTourny();

                    img_tourry_expand_collaps.Source = new FileImageSource
                    {
                        File = (Device.RuntimePlatform == "iOS") ? "icon_plus.png" : "icon_plus"
                    };

                    // When collapsing, each element fades out first and is only then hidden, so
                    // the fade is seen.
                    await FrameTourn.SetOpacity(0, 100);
                    FrameTourn.IsVisible = false;

                    await Tournaments_List.SetOpacity(0, 100);
                    Tournaments_List.IsVisible = false;

                    await img_tourry_expand_collaps.SetOpacity(1, 100);
                    img_tourry_expand_collaps.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine("UpdateExpandCollapsTournament Error : " + ex.Message);
            }
        }

        /// <summary>
        /// The view model is read from BindingContext on first access and cached. Later changes to
        /// BindingContext are not picked up.
        /// </summary>
        HomeViewModel _ViewModel = null;
        public HomeViewModel ViewModel
        {
            get
            {
                if (_ViewModel == null)
                    _ViewModel = this.BindingContext as HomeViewModel;
                return _ViewModel;
            }
        }

        public void btnExit_clicked()
        {
            try
            {
                ViewModel.btnExit_Clicked();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("btnExit_clicked Error : " + ex.Message);
            }
        }

        public void SettingTapped()
        {
            try
            {
                ViewModel.SettingTapped();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("SettingTapped Error : " + ex.Message);
            }
        }

        private void NavigationTapped()
        {
            try
            {
                ViewModel.NavigateDrawer();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("NavigationTapped Error : " + ex.Message);

            }
        }

        private void ImageTapped()
        {
            try
            {
                ViewModel.ImageTapped();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("ImageTapped Error : " + ex.Message);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                // The loader is hidden and the view model timer is stopped when the page leaves.
                PageLoderParent.IsVisible = false;
                ViewModel.timer_stop();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("OnDisappearing Error : " + ex.Message);

            }
        }
        
        protected override bool OnBackButtonPressed()
        {
            try
            {
                // The back press replaces the root page with MainPage. Returning true marks the
                // press as handled, so the platform does not act on it further.
                App.Current.MainPage = new MainPage();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("OnBackButtonPressed Error : " + ex.Message);

            }
            return true;
        }
        
        public void StopLoader()
        {
            try
            {
                ViewModel.IsBusy = false;
            }
            catch (Exception ex)
            {
                Debug.WriteLine("StopLoader Error : " + ex.Message);

            }
        }

        public void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {

            }
            catch (Exception ex)
            {
                Debug.WriteLine("OnImageBGTap Error : " + ex.Message);

            }
        }

        public void tournament_Expand(object sender, EventArgs args)
        {
            try
            {
                // K flips between 0 and 1 before the redraw, because UpdateExpandCollapsTournament
                // reads K to pick which state to show.
                K = (K == 0) ? 1 : 0;
                UpdateExpandCollapsTournament();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("tournament_Expand Error : " + ex.Message);

            }

        }

        public void OnNickname_Tapped(object sender, EventArgs args)
        {
            try
            {
                App.objViewChatConfirmation = false;
                App.objViewChat = 0;
                App.objFinishView = OPMCommon.ViewFinishView.HomeLobby;
                // The loader is shown and GameLobbyLoader is set before the profile request is
                // sent. The view is tagged so that it comes back to HomeLobby when it finishes.
                PageLoderParent.IsVisible = true;
                ViewModel.GameLobbyLoader = true;

                OPMServices.Instance.SendProfileInfo();
            }
            catch (Exception ex)
            {
                Debug.WriteLine("OnNickname_Tapped Error : " + ex.Message);

            }
        }

        public void OnBell_Tapped(object sender, EventArgs args)
        {
            try
            {
                PageLoderParent.IsVisible = true;
                ViewModel.GetNotificationCount();
                ViewModel.GetNotifications();
                ViewModel.CallGetBadgeNotification();
                // The notification refresh ends with sync request 3.
                Models.SocketDataClasses.OPMSocketServices.Instance.SendSyncRequest(3);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("OnBell_Tapped Error : " + ex.Message);

            }
        }

        public void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                ViewModel.GetBankingBonus(true);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("OnOpenCashierTapped Error : " + ex.Message);

            }
        }
        
        public void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ViewModel.TappedItemCommand.Execute(e.Item);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("Handle_ItemTapped Error : " + ex.Message);

            }
        }

        async Task ChangeOutsideTourny()
        {
            try
            {
                PageLoderParent.IsVisible = true;
                lblTournaments.IsVisible = false;
                TourImg.IsVisible = false;
                TourImg1.IsVisible = false;
                img_tourry_expand_collaps.IsVisible = false;

                // "1" is the collapsed state and shows TourImg1 (HomeTabsOver); "0" shows TourImg.
                // Callers must write isLobbyMTTVisibleCollaps before this call. If the key is
                // missing, the indexer throws and the catch below only logs it.
                if (App.Current.Properties["isLobbyMTTVisibleCollaps"].ToString() == "1")
                {

                    lblTournaments.IsVisible = true;
                    TourImg.IsVisible = false;
                    TourImg1.IsVisible = true;
                }
                else
                {

                    lblTournaments.IsVisible = true;
                    TourImg.IsVisible = true;
                    TourImg1.IsVisible = false;
                }
                // The loader stays visible for 500 ms while the header images swap, then it is
                // hidden.
                await System.Threading.Tasks.Task.Delay(500);

                PageLoderParent.IsVisible = false;

                CallImageAnimation(ImgNoDataFound);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("ChangeOutsideTourny Error : " + ex.Message);

            }
        }

        public void MenuOption_OnMenuClicked(OPMCommon.HomeMenu homeMenu)
        {
            try
            {
                PageLoderParent.IsVisible = true;

                // The switch reads MenuOption.currentHomeMenu, not the homeMenu argument.
                // IPhoneMenuOption is also wired to this handler, so its taps are routed by the
                // same field.
                switch (MenuOption.currentHomeMenu)
                {
                    case OPMCommon.HomeMenu.VIPProgram:
                        App.Current.MainPage = new Views.Menu.VIPProgramPage();
                        break;
                    case OPMCommon.HomeMenu.PokerCalculator:
                        App.Current.MainPage = new Views.Menu.ClassicPokerCardCalculator();
                        break;

                    case OPMCommon.HomeMenu.HandHistory:
                        App.Current.MainPage = new Views.Menu.HandHistoryPage();
                        break;

                    case OPMCommon.HomeMenu.AvatarSelection:
                        App.Current.MainPage = new Views.Menu.AvatarSelectionPage();
                        break;

                    case OPMCommon.HomeMenu.Notification:
                        App.Current.MainPage = new Views.Menu.NotificationPage();
                        break;

                    case OPMCommon.HomeMenu.Regulations:
                        App.Current.MainPage = new Views.Menu.RegulationsPage();
                        break;

                    case OPMCommon.HomeMenu.Downloads:
                        App.Current.MainPage = new Views.Menu.DownloadsPage();
                        break;

                    case OPMCommon.HomeMenu.Logout:
                        Services.DBService.Instance.ResetPreviousData();
                        SocketServices.Instance.clearData();
                        Gryffindor.Instance.LogoutFromServer();

                        // On Android, logout restarts MainActivity. Other platforms go back to the
                        // splash page.
                        if (Device.RuntimePlatform == "Android")
                        {
                            Android.App.Application.Context.StartActivity(typeof(MainActivity));
                        }
                        else
                            App.Current.MainPage = new FenneTra.Views.Splash.SplashPage();
                        break;

                    case OPMCommon.HomeMenu.Table3Bet:
                        ViewModel.SettingTapped();
                        break;

                    default:
                        break;
                }
                // Sync request 2 is sent after every menu choice, including ones that match no
                // case.
                Models.SocketDataClasses.OPMSocketServices.Instance.SendSyncRequest(2);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("MenuOption_OnMenuClicked Error : " + ex.Message);

            }
        }

        public void MenuOption_OnLogoutMenuClicked(OPMCommon.HomeMenu homeMenu)
        {
            try
            {
                PageLoderParent.IsVisible = true;

                switch (MenuOption.currentHomeMenu)
                {
                    case OPMCommon.HomeMenu.Logout:
                        // The stored data is reset on a background task that is not awaited, so
                        // the navigation below may run before it finishes.
                        Task.Run(new System.Action(() => Services.DBService.Instance.ResetPreviousData()));
                        Models.SocketDataClasses.OPMSocketServices.Instance.LogoutFromServer();

                        if (Device.RuntimePlatform == "Android")
                        {
                            // Before MainActivity restarts, MainPage is cleared and the login
                            // flags are reset.
                            App.Current.MainPage = null;
                            MainActivity.fromLoginScreen = false;
                            App.isLoginRequested = false;
                            App.CheckLoginDevice = false;
                            Android.App.Application.Context.StartActivity(typeof(MainActivity));
                        }
                        else
                        {
                            App.Current.MainPage = null;
                            App.Current.MainPage = new FenneTra.Views.Splash.SplashPage();
                        }
                        break;

                    default:
                        break;
                }
                Models.SocketDataClasses.OPMSocketServices.Instance.SendSyncRequest(2);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("MenuOption_OnLogoutMenuClicked Error : " + ex.Message);
            }
        }

        #region IPhone Menu
        public void IPhoneMenuOption_OnMenuClicked(OPMCommon.HomeMenu homeMenu)
        {
            try
            {
                PageLoderParent.IsVisible = true;
                // IsLoggedIn is cleared for every menu choice, not only for logout.
                Services.DBService.Instance.IsLoggedIn = false;

                // This reads the static currentHomeMenu on IPhoneMenuOption, not the homeMenu
                // argument.
                switch (FenneTra.Views.IPhone.IPhoneMenuOption.currentHomeMenu)
                {
                    case OPMCommon.HomeMenu.VIPProgram:
                        App.Current.MainPage = new Views.Menu.VIPProgramPage();
                        break;
                    case OPMCommon.HomeMenu.PokerCalculator:
                        App.Current.MainPage = new Views.Menu.ClassicPokerCardCalculator();
                        break;

                    case OPMCommon.HomeMenu.HandHistory:
                        App.Current.MainPage = new Views.Menu.HandHistoryPage();
                        break;

                    case OPMCommon.HomeMenu.AvatarSelection:
                        App.Current.MainPage = new Views.Menu.AvatarSelectionPage();
                        break;

                    case OPMCommon.HomeMenu.Notification:
                        App.Current.MainPage = new Views.Menu.NotificationPage();
                        break;

                    case OPMCommon.HomeMenu.Regulations:
                        App.Current.MainPage = new Views.Menu.RegulationsPage();
                        break;

                    case OPMCommon.HomeMenu.Downloads:
                        App.Current.MainPage = new Views.Menu.DownloadsPage();
                        break;

                    case OPMCommon.HomeMenu.Logout:
                        Services.DBService.Instance.ResetPreviousData();
                        SocketServices.Instance.clearData();
                        Gryffindor.Instance.LogoutFromServer();

                        if (Device.RuntimePlatform == "Android")
                        {
                            Android.App.Application.Context.StartActivity(typeof(MainActivity));
                        }
                        else
                            App.Current.MainPage = new FenneTra.Views.Splash.SplashPage();
                        break;

                    case OPMCommon.HomeMenu.Table3Bet:
                        ViewModel.SettingTapped();
                        break;

                    default:
                        break;
                }
                Models.SocketDataClasses.OPMSocketServices.Instance.SendSyncRequest(2);
            }
            catch (Exception ex)
            {
                Debug.WriteLine("IPhoneMenuOption_OnLogoutMenuClicked Error : " + ex.Message);

            }
        }
        #endregion
    }
}
