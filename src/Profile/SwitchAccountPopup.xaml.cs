/*
 * A confirmation popup for switching user or logging out. The constructor keeps the caller's tag,
 * and OnAppearing uses it to choose the prompt text. Confirming disables the Yes control, sends a
 * logout, unsubscribes messages and closes the socket connection. It then asks a platform service
 * to close the application. Declining or closing pops the top popup from the Rg popup stack.
 */
using XamForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect.EventArgs;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using FenneTra.UtilityClasses;
using FenneTra.Models;
using Plugin.Settings;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SwitchAccountPopup : PopupPage
    {
        string message;
        public bool IsPageOpen;

        public SwitchAccountPopup(dynamic callFrom)
        {
            // callFrom is converted to string at runtime and throws if the passed object is not a
            // string. Values other than "SETTINGS" or "LOGOUT" keep the translated text from the
            // XAML.
            message = callFrom;
            InitializeComponent();
        }

       
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The tag stored by the constructor is checked each time the page appears, so the
            // prompt is set before it is shown.
            if (message == "SETTINGS")
            {
                AlertMessage.Text = "Do you really want to switch user?";
            }
            else if (message == "LOGOUT")
            {
                AlertMessage.Text = "Та үнэхээр гарахыг хүсч байна уу??";
            }
        }

        private async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // ImgYes stays disabled from here until the close request has been queued on the
                // main thread.
                DisableButton(true);

                // If SendLogout throws, unsubscribing and closing the socket are skipped, but the
                // error is only logged and the application close below still runs.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch(System.Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR SwitchAccountPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

                // The close runs on the UI thread; if no ICloseApplication implementation is
                // registered, Get returns null and the application stays open.
                Device.BeginInvokeOnMainThread(() =>
                {
                    ICloseApplication service = DependencyService.Get<ICloseApplication>();
                    if (service != null)
                    {
                        service.closeApplication();
                    }
                });

                DisableButton(false);
            }
            catch (System.Exception)
            {

            }
        }

        private void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The popup is popped only when at least one popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (System.Exception)
            {

            }
        }

        private void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            try
            {
                // This handler has the same pop behaviour as OnBtnNo but uses the plain EventArgs
                // signature.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
            catch (System.Exception)
            {

            }
        }

        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
                ImgYes.IsEnabled = false;
            else
                ImgYes.IsEnabled = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // IsPageOpen is cleared whenever the popup leaves the screen, whichever button closed
            // it.
            IsPageOpen = false;
        }

        /// <summary>
        /// Returning false reports the back press as not handled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
