/*
 * Shows a modal popup that tells the user why their session ended and, once confirmed, logs out
 * and closes the app. The constructor picks the message from the case string. The confirm handler
 * disables the button, awaits the logout, unsubscribes messages, and then closes the app on the
 * main thread. The back button cannot dismiss the popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TouchEffect.EventArgs;
using FenneTra.UtilityClasses;

namespace FenneTra.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LogoutPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public LogoutPopup(string FromCase)
        {
            BindingContext = this;
            InitializeComponent();
            try
            {
                // Any other FromCase value leaves the label with the text set in the XAML.
                switch (FromCase)
                {
                    case "LOGOUT":
                        lblLogoutBodyMsg.Text = "Logged in elsewhere";
                        break;
                    case "KICKED":
                        // If the view model is null, the exception is logged by the catch below
                        // and the label keeps its XAML text.
                        lblLogoutBodyMsg.Text = App.objMainUserViewModel.UserEmail + ", You are kicked by our administrator.";
                        break;
                }
            }
            catch (Exception ex)
            { ModCommon.TraceLog(string.Format("ERROR LogoutPopup switch CMD={2}  MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace, FromCase)); }
        }

        #region " Events Area "
        private async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            // The button is disabled before the await so repeated taps cannot start a second
            // logout.
            DisableButton(true);
            try
            {
                await App.objMainUserViewModel.SendLogout();
                ModCommon.UnsubscribeMessage();
                // IsDirectLogin is cleared only when a closer service is registered.
                Device.BeginInvokeOnMainThread(() =>
                {
                    var closer = DependencyService.Get<Models.ICloseApplication>();
                    if (closer != null)
                    {
                        App.objMainUserViewModel.IsDirectLogin = false;
                        closer.closeApplication();
                    }
                });
                // The button is re-enabled after the close is queued, which may be before it runs.
                DisableButton(false);
            }
            catch (Exception ex)
            { ModCommon.TraceLog(string.Format("ERROR LogoutPopup OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace)); DisableButton(false); }
        }

        #endregion " Events Area End "

        #region " Class Block "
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
            // Clearing Content drops the page's visual tree once it leaves the screen.
            Content = null;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the press, so the hardware back button never dismisses the
            // popup.
            return true;
        }
        #endregion " Class Block End"
    }
}
