/*
 * A popup page that shows the app version, logs screen metrics when created, and opens a mail
 * address or social-media pages through the device's URI handler. Each tap handler builds a Uri,
 * turns it back into text and hands it to openURL, which opens it with Device.OpenUri; exceptions
 * at either step are caught and ignored.
 */
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Services;

namespace FenneTra.Views.Profile
{    
    [global::Xamarin.Forms.Xaml.XamlCompilation(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ContactPopup : global::Rg.Plugins.Popup.Pages.PopupPage
    {

        public ContactPopup()
        {
            InitializeComponent();
            lblVersionNumber.Text = "V " + ModCommon.CurrentVersion;
            // Logs the display metrics held as static values on App, once for each popup instance
            // built.
            ModCommon.TraceLog("Height= " + App.DisplayScreenHeight.ToString() + " Width= " + App.DisplayScreenWidth.ToString() + " Density= " + App.DSF.ToString() + " ScaleX= " + App.DisplayScaleX.ToString() + " ScaleY= " + App.DisplayScaleY.ToString() + " BarHeight= " + App.BarHeight.ToString());
        }

        private void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            try
            {
                // Popping only when the popup stack is non-empty keeps PopAsync off an empty
                // stack; the returned task is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (System.Exception)
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Runs after the base handling, so an instance shown again after it disappears has no
            // content.
            Content = null;
        }

        private void onTapMail(object sender, System.EventArgs args)
        {
            try
            {
                System.Uri uri;
                // The mailto address depends on ModCommon.IsPlayMoneyUser.
                if (ModCommon.IsPlayMoneyUser)
                {
                    uri = new System.Uri("mailto:info@FenneTra.com");
                }
                else
                {
                    uri = new System.Uri("mailto:care@FenneTra.com");
                }
                openURL(uri.ToString());
            }
            catch (System.Exception)
            {
            }
        }

        private void onTapFB(object sender, System.EventArgs args)
        {
            try
            {
                System.Uri uri = new System.Uri("https://www.facebook.com/FenneTra/");
                openURL(uri.ToString());
            }
            catch (System.Exception)
            {
            }
        }

        private void onTapTwitter(object sender, System.EventArgs args)
        {
            try
            {
                System.Uri uri = new System.Uri("https://twitter.com/FenneTra");
                openURL(uri.ToString());
            }
            catch (System.Exception)
            {
            }
        }

        private void openURL(string url)
        {
            try
            {
                Xamarin.Forms.Device.OpenUri(new System.Uri(url));
            }
            catch (System.Exception)
            {
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false does not consume the back press, so it gets default handling.
            return false;
        }
    }
}
