/*
 * Asks the user to confirm quitting the application. On Yes, it disables the Yes image, then sends
 * a logout, unsubscribes messages and closes the socket connection before asking a platform
 * service to close the application. Errors in the logout steps are logged and do not stop the app
 * from closing. No and the close button both pop the topmost popup. When the page disappears, it
 * resets IsPageOpen and clears its content.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseApplicationPopup : PopupPage
    {
        #region -- Public properties --

        public bool IsPageOpen;

        #endregion

        #region -- Constructor --

        public CloseApplicationPopup()
        {
            // The context is set before the component loads, so bindings declared in the XAML
            // resolve against the page's own members.
            this.BindingContext = this;
            InitializeComponent();
        }

        #endregion

        #region -- Private helpers --

        /// <summary>
        /// On Button Yes
        /// </summary>
        private async void OnBtnYes(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The Yes image is disabled first, so further taps are blocked while the logout is
                // awaited. It is re-enabled only after the close request returns.
                DisableButton(true);
                // The logout, unsubscribe and socket close share one inner try. A failure in any
                // step skips the later ones, but the close request below still runs.
                try
                {
                    await App.objMainUserViewModel.SendLogout();
                    UtilityClasses.ModCommon.UnsubscribeMessage();
                    App.objMainUserViewModel.CloseSocketConnection();
                }
                catch (Exception ex)
                {
                    UtilityClasses.ModCommon.TraceLog($"ERROR CloseApplicationPopup OnBtnYes MESSAGE : {ex.Message} ,STACK TRACE : {ex.StackTrace}");
                }

                var closeApp = DependencyService.Get<Models.ICloseApplication>();
                // The close step is skipped when no platform implementation is registered.
                if (closeApp != null)
                {
                    closeApp.closeApplication();
                }
                DisableButton(false);
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error CloseApplicationPopup OnBtnYes " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// On Button No
        /// </summary>
        private void OnBtnNo(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        /// <summary>
        /// on Btn Close Popup
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        /// <summary>
        /// Close Popup
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                // The popup is popped only when the stack is non-empty. The popup removed is
                // whichever one is topmost, which need not be this page.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error CloseApplicationPopup ClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Disable Button
        /// </summary>
        /// <param name="IsDisable"></param>
        public void DisableButton(bool IsDisable)
        {
            try
            {
                if (IsDisable)
                {
                    ImgYes.IsEnabled = false;
                }
                else
                {
                    ImgYes.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error CloseApplicationPopup DisableButton " + ex.Message.ToString());
            }
        }

        #endregion

        #region -- Override Methods --

        /// <summary>
        /// Did you pressed the back button?
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this override.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // Content is set to null after the base handling and the flag reset, so the page holds
            // no visual tree once it has disappeared.
            this.Content = null;
        }
        #endregion
    }
}
