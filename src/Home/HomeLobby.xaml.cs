using System;
using Xamarin.Forms;
using System.Threading.Tasks;
using Xamarin.Forms.Xaml;
using FenneTra.ViewModels.Lobby;
using Xamarin.Essentials;
using static FenneTra.UtilityClasses.CommonEnum;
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
using FenneTra.UtilityClasses.Interfaces;

namespace FenneTra.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {
        #region Fields
        GameLobbyViewModel vm = new GameLobbyViewModel();
        MTTTables MTTListObj;
        bool IsClicked = false;
        /// <summary>
        /// Defaults used by the gift popup until GetRewardsDetails replaces them with server
        /// values.
        /// </summary>
        string RewardsURL = ModCommon.BaseURL + "/app/rewards.asp";
        string RewardsTitle = "Rewards";
        int RewardsVersion;
        RewardDetails ObjRewardsData;
        Animation RequestAnimation = new Animation();
        #endregion

        #region Constructor
        public HomeLobby()
        {
            BindingContext = vm;
            InitializeComponent();
            // The view model raises this event to make the page reload its tournament list.
            vm.UpdateTournamentLobby += new Action(() =>
            {
                GetUpcomingTournaments();
            });
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "LoadValuesAfterLogin", (sender) =>
            {
                try
                {
                    SetLeaderBoardPage();

                    // Play-money users get no rewards lookup, no notification popup and no bell
                    // icon.
                    if (!ModCommon.IsPlayMoneyUser)
                    {
                        GetRewardsDetails();
                        ShowNotifications();
                        IconNotification.IsVisible = true;
                    }
                    // With no user view model yet, admin messages are not hooked up on this pass.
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
            // Another part of the app can send this message to toggle the menu overlay.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "SetMenuOptionTabActive", (sender) =>
            {
                Menuoption();
            });
        }

        private void ShowNotifications()
        {
            // Popups must be pushed on the main thread, because this can run from a messaging
            // callback.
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
        /// Every time the page appears, the tournament list is refreshed and the menu overlay is
        /// closed.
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
                // Passing false forces the overlay hidden, whatever its state was before.
                MenuOption_OnMenuClicked(false);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage-OnAppearing " + ex.Message.ToString());
            }
        }
        #endregion

        public async void SetLeaderBoardPage()
        {

        }

        #region TapPageOpenEvents
        async void OnOpenCashierTapped(object sender, EventArgs args)
        {
            try
            {
                // IsClicked is shared by the cashier, bell and gift taps, so only one of these
                // pages can be opening at a time. Further taps are ignored until the current await
                // completes.
                if (IsClicked == false)
                {
                    IsClicked = true;
                    // Only push the cashier when it is not already the top modal page, so a
                    // repeated tap cannot stack a second copy of it.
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
            }
        }
        async void OnBellTap(object sender, EventArgs args)
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    await PopupNavigation.Instance.PushAsync(new NotificationBaners(), true);
                    IsClicked = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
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
                    // The reward version is stored only after the gift popup push has been
                    // awaited. It holds the version loaded by GetRewardsDetails, or 0 if that has
                    // not finished.
                    SettingsImplementationChanges.GiftVersionCode = RewardsVersion;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage OnBellTap " + ex.Message.ToString());
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A background tap only closes the overlay and never opens it. Play-money users use the
        /// IPhoneMenuOption overlay, and all others use MenuOption.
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
        /// Toggles the overlay that matches the user type, together with FrameTourn. The two always
        /// share the same visibility.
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
        async void GetUpcomingTournaments()
        {
            try
            {
                // The list height is reset to 170 on every reload, before the fetch.
                Tournaments_List.HeightRequest = 170;
                // These single-step animations only flip IsVisible through the animation system. A
                // later call with the same name replaces any pending one with that name.
                ImgNoDataFound.Animate("HIDEIMAGENODATAFOUND", new Animation(v => ImgNoDataFound.IsVisible = false, 0, 1), 1, 1);
                MTTListObj = await vm.GetAllTournaments();
                // A null result and a null table list are handled the same way. Both clear the
                // list and show the no-data image.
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

        async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        public async Task OpenTourneyLobby(dynamic TournamentData)
        {
            try
            {
                // The navigation is queued on the main thread, so the returned task completes
                // before the details page is pushed. The outer catch never sees navigation errors.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // Skip the push if tournament details are already the top modal page, so
                        // repeated calls do not stack copies.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(FenneTra.Views.GlobalTournaments.TournamentGameDetails))
                        {
                            // TournamentData is dynamic, so TourID and Password are resolved at
                            // runtime. A missing member throws inside this lambda and is logged by
                            // the inner catch.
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

        private void tournament_Expand(object sender, EventArgs e)
        {
            try
            {
                // Rows 2, 4 and 6 hold the three sections. Here row 2 gets a fixed 34 units and
                // rows 4 and 6 share the remaining height equally.
                mainGrid2.RowDefinitions[4].Height = new GridLength(1, GridUnitType.Star);
                mainGrid2.RowDefinitions[2].Height = new GridLength(34, GridUnitType.Absolute);
                mainGrid2.RowDefinitions[6].Height = new GridLength(1, GridUnitType.Star);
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
        private void Promo_Expand(object sender, EventArgs e)
        {
            try
            {
                // Row 4 gets a fixed 34 units, rows 2 and 6 share the rest, and the tournament
                // list is hidden.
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

        private void VIP_Expand(object sender, EventArgs e)
        {
            try
            {
                // Row 6 gets a fixed 34 units, rows 2 and 4 share the rest, and the tournament
                // list is hidden.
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
        private void DisplayAdminMSG(string obj)
        {
            // The admin message can arrive off the UI thread, so the toast is shown from the main
            // thread.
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
        /// Sets the overlay for the user type, plus FrameTourn, to the given visibility instead of
        /// toggling it.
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

        public async void GetRewardsDetails()
        {
            try
            {
                ObjRewardsData = await vm.GetRewardDetails();
                if (ObjRewardsData != null)
                {
                    RewardsTitle = ObjRewardsData.Title;
                    RewardsURL = ObjRewardsData.PageLink;
                    // Convert.ToInt32 throws on a non-numeric version, and the catch below logs
                    // it. Title and link are already replaced by then, and RewardsVersion keeps
                    // its previous value.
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
                // Set before pushing so the profile page shows its back button.
                App.objMainUserViewModel.isBackBtnVisible = true;
                // The push is not awaited, so errors raised after it starts do not reach this
                // catch.
                Navigation.PushModalAsync(new FenneTra.Views.Profile.ProfilePage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-OnNickname_Tapped " + ex.Message.ToString());
            }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// The finalizer routes through Dispose, so finalization also takes the disposing path.
        /// </summary>
        ~HomeLobby()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is skipped.
            GC.SuppressFinalize(this);
        }
        private readonly SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);
        private bool disposed = false;
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls no-ops, so the finalizer and an explicit
            // Dispose cannot release the handle twice.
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
