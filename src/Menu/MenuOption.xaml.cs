/*
 * A side menu whose tap handlers open pages or popups and then tell the host to close the menu by
 * raising OnMenuClicked(false). The dashboard, deposit, withdraw and KYC document items open a
 * CashierHomePage as a modal with a mode string, and the invite item opens a ProfilePage the same
 * way. The feedback, settings, account and logout items push Rg.Plugins popups instead. The
 * visualizer item only sends a MessagingCenter message. Most handlers do their work inside
 * Device.BeginInvokeOnMainThread, so navigation runs on the UI thread.
 */
using FenneTra.Services;
using FenneTra.Views.Cashier;
using FenneTra.Views.CommanPages;
using FenneTra.Views.Footer;
using FenneTra.Views.Profile;
using Plugin.Share;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuOption : ContentView
    {
        /// <summary>
        /// Raised with false after each menu action. It is invoked with no null check, so a handler
        /// must be attached before any item is tapped.
        /// </summary>
        public event GlobalMenunDelegate OnMenuClicked;
        public MenuOption()
        {
            InitializeComponent();
        }

        void OnDashboardClick(Object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    //To avoid multiple clicks
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                    {
                        // The guard looks only at the type of the top modal, not its mode. With a
                        // DASHBOARD CashierHomePage on top, tapping Withdraw or Deposit pushes
                        // nothing and only closes the menu. The push is not awaited, so
                        // OnMenuClicked fires while the page is still opening.
                        Navigation.PushModalAsync(new CashierHomePage("DASHBOARD"));
                    }
                    OnMenuClicked(false);
                });
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error MenuOption OnDashboardClick" + ex.Message);
            }
        }

        void OnDepositeClick(Object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        //To avoid multiple clicks
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            // A CashierHomePage opened for any mode on top of the stack also
                            // blocks this DEPOSIT push.
                            Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        }
                        OnMenuClicked(false);
                    }
                    catch (Exception ex)
                    {
                        UtilityClasses.ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message);
                    }
                });
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message);
            }
        }

        /// <summary>
        /// Acts only when CrossShare reports sharing as supported. Otherwise nothing is pushed and
        /// the menu stays open, because OnMenuClicked is not raised either.
        /// </summary>
        public async void OnInviteClickClick(Object sender, EventArgs args)
        {
            try
            {
                if (CrossShare.IsSupported)
                {
                    Xamarin.Forms.Device.BeginInvokeOnMainThread(delegate
                    {
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(ProfilePage))
                        {
                            // Sets the shared view model flag before the profile page is built, so
                            // the page can show a back button.
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new ProfilePage());
                        }
                        OnMenuClicked(false);
                    });
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error OnInviteClickClick " + ex.Message);
            }
        }

        void OnWithdrawClick(Object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    //To avoid multiple clicks
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                    {
                        Navigation.PushModalAsync(new CashierHomePage("WITHDRAW"));
                    }
                    OnMenuClicked(false);
                });
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error OnDepositeClick_Tapped " + ex.Message);
            }
        }

        void OnFeedBackClick(Object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The push is not awaited, so the menu closes at once even while the popup is
                    // still animating in.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SendFeedback());
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    UtilityClasses.ModCommon.TraceLog("Error OnFeedBackClick_Tapped " + ex.Message);
                }
            });
        }

        void OnSettingsClick(Object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async() =>
            {
                try
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new SettingPopup());
                    // Runs only after the awaited push completes. If the push throws, the catch
                    // logs it and the menu is not closed.
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    UtilityClasses.ModCommon.TraceLog("Error OnSettingsClick_Tapped " + ex.Message);
                }
            });
        }

        void OnKYCDocumentClick(Object sender, EventArgs args)
        {
            PerformAction("KYCDocument");
        }
        void OnMyAccountClick(Object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async() =>
            {
                try
                {
			        ProfileWebView objProfileWebView = new ProfileWebView("MyAccount");
			        // The push is not awaited inside the async lambda, so an exception it raises
			        // later is not caught here.
			        Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(objProfileWebView);
			        OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    UtilityClasses.ModCommon.TraceLog("Error OnMyAccountClick " + ex.Message);
                }
            });
        }

        void OnLogoutClick(Object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async() =>
            {
                try
                {
                    // The same popup type is given the LOGOUT mode string, and the menu closes
                    // only after it has been pushed.
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new FenneTra.Views.Profile.SwitchAccountPopup("LOGOUT"));
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    UtilityClasses.ModCommon.TraceLog("Error OnLogoutClick " + ex.Message);
                }
            });
        }

        void OnVisualizerClick(Object sender, EventArgs args)
        {
            // Sends the message straight from the tap handler, without moving to the main thread,
            // and does no navigation itself. The cast throws if Application.Current is not an App
            // instance.
            MessagingCenter.Send<App, string[]>((App)Application.Current, "OPENVISUALIZERFILTER", new string[] { "0" });
            OnMenuClicked(false);
        }

        /// <summary>
        /// Public entry point shared with OnKYCDocumentClick. Only the KYCDocument name opens a
        /// page, as a CashierHomePage with that mode. Any other name, such as "Other", skips
        /// navigation and just raises OnMenuClicked(false).
        /// </summary>
        public void PerformAction(string ActionName)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    if (ActionName == "KYCDocument")
                    {
                        //To avoid multiple clicks
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            Navigation.PushModalAsync(new CashierHomePage(ActionName));
                        }
                    }
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    // The action name goes directly before the exception message with no
                    // separator, so the log reads as one run-on string.
                    UtilityClasses.ModCommon.TraceLog("Error PerformAction Action= " + ActionName + ex.Message);
                }
            });
        }
    }
}
