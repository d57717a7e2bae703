/*
 * Shows a popup with a header title and a web view for a given URL. The web view first gets a dark
 * blank HTML page, and the live URL and title replace it about one second later. The close button
 * removes this page from the popup stack, and the content is cleared when the popup disappears.
 * Errors are written to the trace log instead of being thrown.
 */
namespace FenneTra.Views.CommanPages {
    using System;
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class GiftPopup : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        public GiftPopup(string Title, string Link) {
            this.InitializeComponent();
            // SetGiftLink is async void, so the constructor returns before the delay ends and
            // cannot observe its exceptions.
            SetGiftLink(Title, Link);
            FenneTra.UtilityClasses.ModCommon.TraceLog("GiftPopup Shows");
        }
        
        public async void SetGiftLink(string Title, string Link) {
            try {
                var liveSource = new global::Xamarin.Forms.UrlWebViewSource();
                liveSource.Url = Link;
                // A dark blank page fills the web view during the one-second wait.
                WV_AppGift.Source = new global::Xamarin.Forms.HtmlWebViewSource { Html = "<html><body bgcolor=\"#232122\"></body></html>" };
                await System.Threading.Tasks.Task.Delay(1000);
                WV_AppGift.Source = liveSource;
                // The header text is set only after the delay, and not at all if an earlier step
                // throws.
                lblNotifiHeader.Text = Title;
            } catch (Exception ex) {
                FenneTra.UtilityClasses.ModCommon.TraceLog("Error GiftPopup SetGiftLink " + ex.Message);
            }
        }
        
        private void OnBtnClosePopup(object sender, EventArgs args) {
            try {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0) {
                    // The removal is not awaited, so errors after its first await are not caught
                    // by this block.
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.RemovePageAsync(this);
                }
            } catch (Exception ex) {
                FenneTra.UtilityClasses.ModCommon.TraceLog("Error GiftPopup OnBtnClosePopup " + ex.Message);
            }
        }
        
        protected override bool OnBackButtonPressed() {
            // Returning false reports the back press as not handled.
            return false;
        }
        
        protected override void OnDisappearing() {
            try {
                base.OnDisappearing();
                // Clearing Content releases the view tree, including the web view, after the popup
                // leaves.
                base.Content = null;
            } catch (Exception ex) {
                FenneTra.UtilityClasses.ModCommon.TraceLog("Error GiftPopup OnDisappearing " + ex.Message);
            }
        }
    }
}
