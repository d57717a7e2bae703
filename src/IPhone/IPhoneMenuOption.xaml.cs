/*
 * Provides the iPhone menu's two tap handlers: one sends play-money refill and credit-info
 * commands over the app's shared socket client and shows a toast, and the other opens a
 * switch-account popup in logout mode. Each handler runs its work on the main thread and then
 * raises OnMenuClicked with false.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBoxView.Forms.Plugin.Abstractions;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Services;
using FenneTra.Views.Profile;
using FenneTra.Views.Menu;
namespace FenneTra.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneMenuOption : ContentView
    {
        /// <summary>
        /// Raised with false by both handlers once their action has been issued.
        /// </summary>
        public event GlobalMenunDelegate OnMenuClicked;
        public IPhoneMenuOption()
        {
            InitializeComponent();


        }
        void OnReloadChipsClick(object sender, EventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The refill command carries the user's email and skin ID, separated by tabs
                    // and ending in a newline, and CREDITINFO is queued after it on the same
                    // client.
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(
                           string.Format("REFILLPLAYMONEY\t" + App.objMainUserViewModel.UserEmail +
                           "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n"));
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(
                          string.Format("CREDITINFO\n"));
                    CustomToast.ShortMessage("Chips reload successfully");
                    OnMenuClicked(false);
                });
            }

            catch (Exception ex)
            {
                ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message.ToString());
            }
        }

        void OnLogoutClick(object sender, EventArgs args)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // Awaiting the push means OnMenuClicked fires only after the popup is shown;
                    // if the push throws, the event is skipped and the error is logged.
                    await PopupNavigation.Instance.PushAsync(new SwitchAccountPopup("LOGOUT"), true);
                    OnMenuClicked(false);
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnLogoutClick " + ex.Message.ToString());
                }
            });
        }
    }

}
