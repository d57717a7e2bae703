/*
 * Shows a confirmation popup for a language change. Confirming logs the user out, unsubscribes
 * messages, closes the socket connection and then asks a platform service to close the app. Cancel
 * and close both pop the top popup when the popup stack is not empty. The Yes control is disabled
 * during the confirm path so a second tap cannot start it again.
 */
using FenneTra.UtilityClasses;
using Plugin.Multilingual;
using Plugin.Settings;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using TouchEffect.EventArgs;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmLanguageSetting : PopupPage
    {
        #region Constructor & Properties
        public ConfirmLanguageSetting()
        {
            BindingContext = this;
            InitializeComponent();
        }
        #endregion

        #region Events
        private async void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                DisableButton(true);
                try
                {
                    // Logout is awaited before unsubscribing and closing the socket. A failure
                    // here is only traced, so the app is still closed.
                    await App.objMainUserViewModel.SendLogout();
                    ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();

                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR ConfirmLanguageSetting OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // This runs queued on the main thread. The null-conditional call means nothing
                    // happens when no close service is registered.
                    var service = DependencyService.Get<Models.ICloseApplication>();
                    service?.closeApplication();
                });
                // This runs right after the close is queued, so Yes becomes tappable again if the
                // app does not close.
                DisableButton(false);
            }
            catch (Exception)
            {
            }
        }
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            // The guard skips PopAsync when no popup is open. The returned task is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        #endregion

        #region Methods
        public void DisableButton(bool IsDisable)
        {
            if (IsDisable)
            {
                ImgYes.IsEnabled = false;
            }
            else
            {
                // Set Default Values
                ImgYes.IsEnabled = true;
            }
        }
        #endregion

        #region Override Events
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        #endregion
    }
}
