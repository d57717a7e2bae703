/*
 * Builds the home lobby page in code and keeps it current. The page has a top bar of user figures
 * bound to the shared user view model, a banner WebView, a collapsible tournament list and a side
 * menu, and it fills the list from the page's GameLobbyViewModel. The constructor sets that view
 * model as binding context, builds the control tree, and only then subscribes to events. The view
 * model's tournament-update event and OnAppearing both rerun GetUpcomingTournaments. The login
 * message loads the banner and, for users who are not play-money, the rewards data, the
 * notification popup and the top-bar icons. Row taps go through Handle_ItemTapped to
 * OpenTourneyLobby, and IsPlayMoneyUser picks which of two menu controls the menu methods act on.
 */
using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using FenneTra.ViewModels.Lobby;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using System.Linq;
using FenneTra.Views.CommanPages;
using FenneTra.UtilityClasses;
using FenneTra.Models;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using FenneTra.Views.GlobalTournaments;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using FenneTra.LanguageHelpers;
using FenneTra.NativeControls;

namespace FenneTra.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        #region Fields
        /// <summary>
        /// Every control field from here to LoginPageLoder is created and assigned in
        /// InitializeComponent, so the handlers below assume InitializeComponent has already run.
        /// </summary>
        Label lblVIPPoints;
        Label lblVIPLevel;
        Label lblJackpot;
        Label lblPlayerCount;
        Label lblTableCount;
        Label lblUsername;
        Image IconShowCashier;
        Image IconNotification;
        Image IconGift;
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
        /// <summary>
        /// Full-page dimming box shown and hidden together with whichever menu is open; it is added
        /// to mainGrid before both menus, so the menus draw above it.
        /// </summary>
        BoxView FrameTourn;
        /// <summary>
        /// Only one of these two menus is used at a time: IsPlayMoneyUser true selects
        /// IPhoneMenuOption and false selects MenuOption, in Menuoption, OnImageBGTap and
        /// MenuOption_OnMenuClicked alike.
        /// </summary>
        Views.Menu.MenuOption MenuOption;
        Views.IPhone.IPhoneMenuOption IPhoneMenuOption;
        ActivityIndicator LoginPageLoder;
        /// <summary>
        /// Set as the page's BindingContext, so the list's Items, IsRefreshing and RefreshCommand
        /// bindings and the loader's IsBusy bindings all read from this instance.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// Holds the latest GetAllTournaments result and is replaced on each refresh.
        /// </summary>
        MTTTables MTTListObj;
        /// <summary>
        /// Shared by the cashier, bell and gift tap handlers: while one of them is awaiting its
        /// push, taps on any of the three are ignored; each handler clears it after the push and in
        /// its catch.
        /// </summary>
        bool IsClicked = false;
        /// <summary>
        /// Defaults that OnGiftTap uses until GetRewardsDetails replaces the title, link and
        /// version with server values; RewardsVersion stays 0 until then.
        /// </summary>
        string RewardsURL = ModCommon.BaseURL + "/app/rewards.asp";
        string RewardsTitle = "Rewards";
        int RewardsVersion;
        RewardDetails ObjRewardsData;
        Animation RequestAnimation = new Animation();
        #endregion

        #region Constructor
        /// <summary>
        /// The binding context is set and the controls are built before any subscription, because
        /// every handler wired below touches fields that InitializeComponent assigns.
        /// </summary>
        public HomeLobby()
        {
            BindingContext = vm;
            InitializeComponent();
            vm.UpdateTournamentLobby += new Action(() =>
            {
                GetUpcomingTournaments();
            });
            // Runs when App sends LoadValuesAfterLogin. The banner is set for every user, while
            // rewards, the notification popup and the top-bar icons apply only to users who are
            // not play-money. Admin messages are routed to a toast when the shared user view model
            // exists.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "LoadValuesAfterLogin", (sender) =>
            {
                try
                {
                    SetLeaderBoardPage();

                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        GetRewardsDetails();
                        ShowNotifications();
                        IconNotification.IsVisible = true;
                        IconShowCashier.IsVisible = IconGift.IsVisible = true;
                    }
                    if (App.objMainUserViewModel != null)
                    {
                        App.objMainUserViewModel.DisplayAdminMessages += new Action<string>((obj) =>
                        {
                            DisplayAdminMSG(obj);
                        });
                    }
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage MessagingCenter LoadValuesAfterLogin " + ex.Message.ToString());
                }
            });
            // Toggles whichever menu applies when App sends SetMenuOptionTabActive.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "SetMenuOptionTabActive", (sender) =>
            {
                Menuoption();
            });
        }

        /// <summary>
        /// Queues the popup push on the UI thread so it can be started from the messaging callback;
        /// a failed push is logged inside the queued work, since the caller has already returned by
        /// then.
        /// </summary>
        private void ShowNotifications()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomePage-ShowNotifications " + ex.Message.ToString());
                }
            });
        }

        /// <summary>
        /// Each time the page shows, the no-data image is hidden, the tournament list is reloaded,
        /// and any open menu is closed together with its dimming box.
        /// </summary>
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                if (ImgNoDataFound.IsVisible)
                {
                    ImgNoDataFound.IsVisible = false;
                }
                GetUpcomingTournaments();
                MenuOption_OnMenuClicked(false);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message.ToString());
            }
        }
        #endregion

        #region TapPageOpenEvents
        async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    // Opens the cashier on its deposit view unless that page is already the top
                    // modal: with an empty modal stack it pushes, and with the cashier already on
                    // top it only resets the flag.
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(FenneTra.Views.Cashier.CashierHomePage))
                    {
                        await Navigation.PushModalAsync(new Cashier.CashierHomePage("DEPOSIT"));
                    }
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnOpenCashierTapped " + ex.Message.ToString());
                IsClicked = false;
            }
        }
        async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    // Same popup as ShowNotifications, pushed directly because gesture taps
                    // already arrive on the UI thread.
                    await PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
                IsClicked = false;
            }
        }
        async void OnGiftTap(object sender, EventArgs args)
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new GiftPopup(RewardsTitle, RewardsURL), true);
                    IsClicked = false;
                    // The current rewards version is stored only after the popup push completes,
                    // so a push that throws leaves the stored version unchanged.
                    SettingsImplementationChanges.GiftVersionCode = RewardsVersion;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
                IsClicked = false;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Background taps only close things: an open menu is hidden together with its dimming box,
        /// and a closed menu stays closed.
        /// </summary>
        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnImageBGTap " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Flips the relevant menu and the dimming box together, so after this runs both share one
        /// visibility value.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible == true)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible == true)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage Menuoption " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Reloads the tournament section: the list height is reset to 170 and the no-data image
        /// hidden, then the view model is awaited and one of two outcomes is applied.
        /// </summary>
        async void GetUpcomingTournaments()
        {
            try
            {
                Tournaments_List.HeightRequest = 170;
                // Visibility changes here go through one-millisecond named animations on the
                // control rather than direct assignment; a new Animate call with the same name on
                // the same control replaces one still running.
                ImgNoDataFound.Animate("HIDEIMAGENODATAFOUND", new Animation(v => ImgNoDataFound.IsVisible = false, 0, 1), 1, 1);
                MTTListObj = await vm.GetAllTournaments();
                // A null result and a result whose MTTGameTables is null are handled alike: the
                // list is cleared and hidden and the coming-soon image is shown. A non-null but
                // empty collection still takes the first branch, so the list shows with no rows
                // and the image stays hidden.
                if (MTTListObj != null)
                {
                    if (MTTListObj.MTTGameTables != null)
                    {
                        Tournaments_List.ItemsSource = MTTListObj.MTTGameTables;
                        Tournaments_List.Animate("SHOWTOURNEYLIST", new Animation(v => Tournaments_List.IsVisible = true, 0, 1), 1, 1);
                    }
                    else
                    {
                        Tournaments_List.ItemsSource = null;
                        Tournaments_List.Animate("HIDETOURNEYLIST", new Animation(v => Tournaments_List.IsVisible = false, 0, 1), 1, 1);
                        ImgNoDataFound.Animate("SHOWIMAGENODATAFOUND", new Animation(v => ImgNoDataFound.IsVisible = true, 0, 1), 1, 1);
                    }
                }
                else
                {
                    Tournaments_List.ItemsSource = null;
                    Tournaments_List.Animate("HIDETOURNEYLIST", new Animation(v => Tournaments_List.IsVisible = false, 0, 1), 1, 1);
                    ImgNoDataFound.Animate("SHOWIMAGENODATAFOUND", new Animation(v => ImgNoDataFound.IsVisible = true, 0, 1), 1, 1);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage-GetUpcomingTournaments " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// TournamentData is read late-bound, so any row object with TourID and Password members
        /// works; a missing member throws at run time inside the queued block and is logged there.
        /// The returned task completes as soon as the work is queued, not when the details page
        /// opens.
        /// </summary>
        public async Task OpenTourneyLobby(dynamic TournamentData)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // A tap while a TournamentGameDetails page is already the top modal pushes
                        // nothing.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(FenneTra.Views.GlobalTournaments.TournamentGameDetails))
                        {
                            await Navigation.PushModalAsync(new TournamentGameDetails(TournamentData.TourID, true, TournamentData.Password));
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error HomeLobby-OpenTourneyLobby[INNER] " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby OpenTourneyLobby" + ex.Message.ToString() + ex.StackTrace.ToString());
            }

        }

        /// <summary>
        /// Handler for taps on the header images, title, icon and plus/minus sign. With rows 1, 3
        /// and 5 at 6 stars each, the list row gets 34 of 52 star parts of the height left after
        /// the two 1-unit rows and the spacing. The highlighted header image is shown and the sign
        /// is set to minus.
        /// </summary>
        private void tournament_Expand(object sender, EventArgs e)
        {
            try
            {
                // Rows 2, 4 and 6 hold the three sections. Here row 2 (the list) takes the height
                // and rows 4 and 6 shrink to 1 unit each.
                mainGrid2.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Absolute);
                mainGrid2.RowDefinitions[2].Height = new GridLength(34, GridUnitType.Star);
                mainGrid2.RowDefinitions[6].Height = new GridLength(1, GridUnitType.Absolute);
                Tournaments_List.IsVisible = true;
                TourImg1.Opacity = 1;
                TourImg.Opacity = 0;
                img_tourry_expand_collaps.Source = "icon_minus";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-tournament_Expand " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Collapses the list in favour of row 4, which becomes a fixed 34 units. The list row
        /// drops to 1 star, so with rows 1, 3 and 5 at 6 stars and row 6 at 1 it gets 1 of 20 star
        /// parts; the plain header image and the plus sign return.
        /// </summary>
        private void Promo_Expand(object sender, EventArgs e)
        {
            try
            {
                mainGrid2.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
                mainGrid2.RowDefinitions[4].Height = new GridLength(34, GridUnitType.Absolute);
                mainGrid2.RowDefinitions[6].Height = new GridLength(1, GridUnitType.Star);
                Tournaments_List.IsVisible = false;
                TourImg1.Opacity = 0;
                TourImg.Opacity = 1;
                img_tourry_expand_collaps.Source = "icon_plus";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Promo_Expand " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Mirror of Promo_Expand with rows 4 and 6 swapped: row 6 becomes a fixed 34 units and row
        /// 4 takes one star, while the header shows its plain image and the plus sign.
        /// </summary>
        private void VIP_Expand(object sender, EventArgs e)
        {
            try
            {
                mainGrid2.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
                mainGrid2.RowDefinitions[6].Height = new GridLength(34, GridUnitType.Absolute);
                mainGrid2.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Star);
                Tournaments_List.IsVisible = false;
                TourImg1.Opacity = 0;
                TourImg.Opacity = 1;
                img_tourry_expand_collaps.Source = "icon_plus";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-VIP_Expand " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Called from the shared user view model's DisplayAdminMessages event; the toast is queued
        /// on the UI thread whichever thread raised the event.
        /// </summary>
        private void DisplayAdminMSG(string obj)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    UtilityClasses.CustomToast.ShortMessage(obj);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error HomeLobby DisplayAdminMSG" + ex.Message.ToString() + ex.StackTrace.ToString());
                }
            });
        }

        /// <summary>
        /// Sets visibility explicitly instead of toggling: true opens the relevant menu and the
        /// dimming box, false closes both. Both menu controls raise OnMenuClicked into this method,
        /// and OnAppearing calls it with false.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick == true)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick == true)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-MenuOption_OnMenuClicked " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Fetches reward data through the view model and, when a result arrives, replaces the
        /// title, link and version that OnGiftTap uses. If the version conversion throws, the catch
        /// logs it and the title and link keep their new values; a null result leaves all three as
        /// they were.
        /// </summary>
        public async void GetRewardsDetails()
        {
            try
            {
                ObjRewardsData = await vm.GetRewardDetails();
                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    RewardsVersion = Convert.ToInt32(ObjRewardsData.Version);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-GetRewardsDetails " + ex.Message.ToString());
            }
        }
        public void PlayNewGiftAnimation()
        {
        }
        internal Animation GiftAnimation()
        {
            Animation animation = new Animation();
            return animation;
        }
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                App.objMainUserViewModel.isBackBtnVisible = true;
                Navigation.PushModalAsync(new FenneTra.Views.Profile.ProfilePage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Builds the whole page in code. The converters are registered first so that
        /// ResourceConverter finds them in the page's own dictionary. A RelativeLayout fills the
        /// page with mainGrid, whose rows of 14, 15 and 71 stars hold the top bar, the banner
        /// WebView and mainGrid2. The dimming box, both menus and the loader span all three rows
        /// and are added last, so they draw on top. The list and loader bind by path to the page's
        /// BindingContext, and the top-bar labels bind to App.objMainUserViewModel.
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

            IconGift = new Image { Source = "icon_gift", IsVisible = false, WidthRequest = 25, HeightRequest = 25, VerticalOptions = LayoutOptions.CenterAndExpand };
            Grid.SetRow(IconGift, 1);
            Grid.SetRowSpan(IconGift, 2);
            Grid.SetColumn(IconGift, 6);
            var giftTap = new TapGestureRecognizer();
            giftTap.Tapped += OnGiftTap;
            IconGift.GestureRecognizers.Add(giftTap);
            topBarGrid.Children.Add(IconGift);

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
            Tournaments_List.ItemTemplate = new DataTemplate(LoadDataTemplate);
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

        #region Event HandleMethods

        /// <summary>
        /// Attached to the list's ItemTapped in InitializeComponent. Taps without an item are
        /// ignored, and the call is not awaited because OpenTourneyLobby only queues its work on
        /// the UI thread.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // The row goes to OpenTourneyLobby as it is; that method reads its TourID and
                    // Password at run time and logs its own errors.
                    dynamic tournament = e.Item;
                    OpenTourneyLobby(tournament);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the banner WebView's page by account type: play-money users get the iOS banner page
        /// and all others the Android one. The banner is created disabled, so it shows content
        /// without taking touches.
        /// </summary>
        async void SetLeaderBoardPage()
        {
            try
            {
                Encryption objUtils = new Encryption();
                string dataToEncrypt = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + App.objMainUserViewModel.SkinID;
                objUtils.Encrypt(dataToEncrypt);

                if (ModCommon.IsPlayMoneyUser == true)
                {
                    CV_AdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp";
                }
                else
                {
                    CV_AdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// Looks up a converter by key in the page's resources first and falls back to the
        /// application's. A key found in neither makes the application dictionary's indexer throw,
        /// and a value that is not an IValueConverter fails the cast.
        /// </summary>
        IValueConverter ResourceConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// Factory passed to the list's DataTemplate; the ListView calls it to create cells. With
        /// RecycleElement caching a cell is reused for other rows by swapping its binding context,
        /// so every per-row value here comes from bindings. The grid has columns of 45, 25, 15 and
        /// 15 stars and rows of 0, 30 and 30 units, so content starts in row 1.
        /// </summary>
        internal object LoadDataTemplate()
        {
            RippleViewCell viewCell = new RippleViewCell();

            Grid mainLayout = new Grid { RowSpacing = 1, ColumnSpacing = 0 };
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Absolute) });
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            // Row background spanning rows 1 and 2 and all four columns; Children.Add takes the
            // column first, then the row.
            Image blinkImg = new Image { Source = AnimationCLS.newrowbg, Aspect = Aspect.Fill, Opacity = 0.5 };
            mainLayout.Children.Add(blinkImg, 0, 1);
            Grid.SetRowSpan(blinkImg, 2);
            Grid.SetColumnSpan(blinkImg, 4);
            blinkImg.Aspect = Aspect.Fill;
            blinkImg.HorizontalOptions = blinkImg.VerticalOptions = LayoutOptions.FillAndExpand;

            Label tourNameLbl = new Label { FontSize = 15, HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 5, 0, 0) };
            tourNameLbl.SetBinding(Label.TextProperty, new Binding("TourName"));
            // Text colour comes from the row's ColorCode through the converter registered as
            // TourneyNameColor.
            tourNameLbl.SetBinding(Label.TextColorProperty, new Binding("ColorCode", BindingMode.Default, ResourceConverter("TourneyNameColor")));
            mainLayout.Children.Add(tourNameLbl, 0, 1);
            tourNameLbl.Margin = new Thickness(5, 5, 0, 0);
            tourNameLbl.LineBreakMode = LineBreakMode.TailTruncation;

            // Icon strip under the name: the game-type image always shows, while each small badge
            // after it shows only when its bound flag on the row is true.
            StackLayout stLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };
            Image flightIcon = new Image { WidthRequest = 35, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, -5, 0, 5) };
            flightIcon.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
            stLayout.Children.Add(flightIcon);

            Image lateRegIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_LateReg, Margin = new Thickness(0, -5, 0, 5) };
            lateRegIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsLateReg"));

            stLayout.Children.Add(lateRegIcon);

            Image PrivateIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Private, Margin = new Thickness(0, -5, 0, 5) };
            PrivateIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsPassword"));

            stLayout.Children.Add(PrivateIcon);

            Image TurboIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Turbo, Margin = new Thickness(0, -5, 0, 5) };
            TurboIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsTourbo"));
            stLayout.Children.Add(TurboIcon);

            Image FastIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Fast, Margin = new Thickness(0, -5, 0, 5) };
            FastIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsFast"));
            stLayout.Children.Add(FastIcon);

            Image ReEntryIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Reentry, Margin = new Thickness(0, -5, 0, 5) };
            ReEntryIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsReEntry"));
            stLayout.Children.Add(ReEntryIcon);

            Image BountyIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Bounty, Margin = new Thickness(0, -5, 0, 5) };
            BountyIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsBounty"));
            stLayout.Children.Add(BountyIcon);

            mainLayout.Children.Add(stLayout, 0, 2);

            Label startAndTimeLbl = new Label { TextColor = Color.White, FontSize = 11, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.NoWrap, Margin = new Thickness(0, 5, 0, -5) };
            // StartAndTime passes through the converter registered as UTCTimeConverter, and the
            // label spans columns 2 and 3 of the first content row.
            startAndTimeLbl.SetBinding(Label.TextProperty, new Binding("StartAndTime", BindingMode.Default, ResourceConverter("UTCTimeConverter")));
            mainLayout.Children.Add(startAndTimeLbl, 2, 1);
            startAndTimeLbl.SetValue(Grid.ColumnSpanProperty, 2);
            Image statusIcon = new Image { WidthRequest = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Cup, Margin = new Thickness(0, 5, 0, -5) };
            mainLayout.Children.Add(statusIcon, 1, 1);

            // These labels share a cell with an icon; a left margin of 16 with a matching negative
            // right margin shifts the text past the 15-wide icon without narrowing the cell.
            Label walletValue = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(16, 5, -16, -5) };
            walletValue.SetBinding(Label.TextProperty, new Binding("WinningAmt"));
            mainLayout.Children.Add(walletValue, 1, 1);

            Label txtBuyIn = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(16, -5, -16, 5) };
            txtBuyIn.SetBinding(Label.TextProperty, new Binding("BuyInPts"));
            mainLayout.Children.Add(txtBuyIn, 1, 2);

            Image FriendsIcon = new Image { WidthRequest = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_User, Margin = new Thickness(0, -5, 0, 5) };
            mainLayout.Children.Add(FriendsIcon, 2, 2);
            Label FriendsCountLbl = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(16, -5, -16, 5) };
            FriendsCountLbl.SetBinding(Label.TextProperty, new Binding("Players"));
            mainLayout.Children.Add(FriendsCountLbl, 2, 2);

            Image StatusImg = new Image { WidthRequest = 22, HeightRequest = 22, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.End, Margin = new Thickness(5, -10, 5, 10) };
            // The key InverseBoolConverter is registered to TournamentsStatusConverterTournament,
            // whose output becomes the image source for the row's Status; the image spans both
            // content rows in the last column.
            StatusImg.SetBinding(Image.SourceProperty, new Binding("Status", BindingMode.Default, ResourceConverter("InverseBoolConverter")));
            mainLayout.Children.Add(StatusImg, 3, 1);
            Grid.SetRowSpan(StatusImg, 2);

            viewCell.View = mainLayout;
            return viewCell;
        }

        #region Dispose
        ~HomeLobby()
        {
            Dispose();
        }
        /// <summary>
        /// Runs the disposal path once, then SuppressFinalize stops the finalizer from running for
        /// this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Created over IntPtr.Zero with ownsHandle false, so disposing it releases no
        /// operating-system handle.
        /// </summary>
        private readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        private bool disposed = false;
        /// <summary>
        /// The disposed flag makes every call after the first a no-op, and only the disposing path
        /// touches the handle.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed) return;
            if (disposing)
            {
                handle.Dispose();
            }
            disposed = true;
        }
        #endregion

    }

}
