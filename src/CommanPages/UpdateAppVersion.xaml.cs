/*
 * A popup page that either asks the user to install a newer app build or announces maintenance,
 * depending on the string passed to its constructor. Off iOS it subscribes to a downloader
 * service's progress and completion events, which drive a progress bar, a percentage label and
 * whether the update image is enabled. The update button opens a platform-specific download link.
 * On Android it then sends logout, unsubscribes messages, queues the app close on the main thread
 * and closes the socket. The maintenance button runs that same shutdown without opening a link.
 */
using System;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Services;
using TouchEffect;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppVersion : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Resolved only when not on iOS, so it stays null on iOS. Its events are hooked only if
        /// the service resolves.
        /// </summary>
        IDownloader downloader;
        /// <summary>
        /// Set by the progress handler once progress reaches 100 percent.
        /// </summary>
        bool IsDownloadComplete = false;
        int Percentage;
        string FromCall = "";
        public UpdateAppVersion(string CallFrom)
        {
            // FromCall is also assigned only inside this non-iOS branch.
            if (Device.RuntimePlatform != Device.iOS)
            {
                downloader = DependencyService.Get<IDownloader>();
                if (downloader != null)
                {
                    downloader.OnFileDownloaded += OnFileDownloaded;
                    downloader.OnProgressValueChanged += OnProgressValueChanged;
                }
                FromCall = CallFrom;
            }

            // Must run before the lines below, because the named labels and images they touch are
            // created here.
            InitializeComponent();
           
            // Matching is exact and case-sensitive. Any other value leaves the XAML defaults
            // untouched.
            if (CallFrom == "UPDATE")
            {
                if (Device.RuntimePlatform != Device.iOS)
                {
                    lblMessage.Text = "FenneTra has a new version,Please update it!";
                    ImgUpdate.IsVisible = true;
                    DownloadProgressBar.IsVisible = true;
                    lblPercentage.IsVisible = true;
                }
                else
                {
                    // On iOS the update image appears only when ModCommon.IsIOSApproved is set,
                    // and the progress bar and percentage are never shown.
                    if (ModCommon.IsIOSApproved)
                    {
                        lblMessage.Text = "FenneTra has a new version,Please update it!";
                        ImgUpdate.IsVisible = true;

                    }
                }
            }
            else if (CallFrom == "MAINTANANCE")
            {
                lblMessage.Text = "FenneTra is under maintanance!";
                ImgMaintanance.IsVisible = true;
            }
        }

        private async void OnBtnUpdatePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            
            try
            {
                ShowActivityIndicator(true);
                // Disabled to block repeated taps. Only ShowActivityIndicator(false), reached from
                // the download-completed event, enables it again; the call with true above changes
                // nothing.
                ImgUpdate.IsEnabled = false;

                if (Device.RuntimePlatform == Device.Android)
                {
                    // A malformed base URL throws here and is caught by the outer handler, so the
                    // shutdown steps below are skipped.
                    Uri openURI = new Uri(ModCommon.UpdateURL + "/FenneTra.apk");
                    openURL(openURI.ToString());

                    #region

                    try
                    {
                        // Awaited so logout completes before unsubscribing. A failure here is only
                        // logged and the shutdown continues.
                        await App.objMainUserViewModel.SendLogout();

                        ModCommon.UnsubscribeMessage();
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));

                    }
                    // The close is only queued on the main thread. The socket close below runs
                    // right after queuing, without waiting for the app to close.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                        if (closer != null)
                        {
                            closer.closeApplication();
                        }
                    });
                    App.objMainUserViewModel.CloseSocketConnection();

                    #endregion
                }

                else if (Device.RuntimePlatform == Device.iOS)
                {
                    Uri openURI = new Uri(ModCommon.IOSDownloadLink);
                    openURL(openURI.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Performs the same shutdown as the Android update path but opens no link.
        /// </summary>
        private async void OnBtnMaintanance(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                try
                {

                    // Awaited here, as in the update path, so logout finishes before the close is
                    // queued.
                    await App.objMainUserViewModel.SendLogout();

                    ModCommon.UnsubscribeMessage();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog(string.Format("ERROR UpdateAppVersion OnBtnYes MESSAGE : {0} ,STACK TRACE : {1}", ex.Message, ex.StackTrace));

                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    ICloseApplication closer = DependencyService.Get<ICloseApplication>();
                    if (closer != null)
                    {
                        closer.closeApplication();
                    }
                });
                App.objMainUserViewModel.CloseSocketConnection();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnUpdatePopup" + ex.Message.ToString());
            }
        }
        private void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Guards against popping an empty stack. PopAsync is not awaited, so its failures
                // are not caught here.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                    PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AppUpdate_OnBtnCanclePopup" + ex.Message.ToString());
            }
        }

       


        void openURL(String url)
        {
            try
            {
                // Any exception from opening the link is swallowed, so callers carry on as if it
                // opened.
                Device.OpenUri(new Uri(url));
            }
            catch (Exception ex)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the popup stays open.
            return true;
        }

        private void OnFileDownloaded(object sender, DownloadEventArgs e)
        {
            // Both outcomes re-enable the update image the same way.
            if (e.FileSaved)
            {
                ShowActivityIndicator(false);
            }
            else
            {
                ShowActivityIndicator(false);
            }
        }

        private void OnProgressValueChanged(object sender, ProgressEventArgs e)
        {
            try
            {

                DownloadProgressBar.Progress = e.ProgressP;
                // Progress is a fraction scaled to a rounded whole percent. For example, 0.456
                // becomes Convert.ToInt32(45.6) = 46.
                Percentage = Convert.ToInt32(e.ProgressP * 100);
                // Values past 100 are clamped to 100, and the update image is hidden so it cannot
                // be tapped again.
                if (Percentage >= 100)
                {
                    ImgUpdate.IsVisible = false;
                    IsDownloadComplete = true;
                    Percentage = 100;
                }
                // Any exception from updating the controls is silently discarded.
                lblPercentage.Text = Percentage.ToString() + " %";
            }
            catch(Exception ex)
            {

            }
        }


        /// <summary>
        /// Only a false argument has an effect, re-enabling the update image. Passing true does
        /// nothing.
        /// </summary>
        public   void ShowActivityIndicator(bool IsShow)
        {
            try
            {
                if (!IsShow)
                {
                   
                    ImgUpdate.IsEnabled = true;
                    
                }
                
            }
            catch (Exception ex)
            {
                
            }
            
        }
    }
}
