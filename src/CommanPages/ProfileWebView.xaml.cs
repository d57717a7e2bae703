using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using FenneTra.UtilityClasses;

namespace FenneTra.Views.CommanPages {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfileWebView : PopupPage {

        UrlWebViewSource liveSource;
        HtmlWebViewSource htmlSource;
        public bool IsPageOpen;

        public ProfileWebView(string CallFrom) {

            InitializeComponent();
            liveSource = new UrlWebViewSource();
            htmlSource = new HtmlWebViewSource();
            // A dark placeholder page is shown during the delay.
            htmlSource.Html = "<html><body bgcolor=\"#232122\"></body></html>";
            // LoadContent is async void, so the constructor returns before the live page is set.
            // Its errors are only traced, never thrown to the caller.
            LoadContent(CallFrom);
        }
        public async void LoadContent(string CallFrom) {

            try {

                if (CallFrom == "PrivacyPolicy") {

                    lblHeader.Text = "Нууцлалын бодлого";

                    liveSource.Url = ModCommon.BaseURL + "/privacy.asp";
                    Browser.Source = htmlSource; //We load html source here for sometimes webview stuck on loading.Sometimes native error also comes(Android).
                    // The one-second pause keeps the blank placeholder on screen before the live
                    // URL replaces it, and the same order is kept in every branch.
                    await System.Threading.Tasks.Task.Delay(1000);
                    Browser.Source = liveSource;

                } else if (CallFrom == "FairGaming") {

                    lblHeader.Text = "Шударга тоглоом";

                    liveSource.Url = ModCommon.BaseURL + "/app/fair-gaming.asp";
                    Browser.Source = htmlSource; //We load html source here for sometimes webview stuck on loading.Sometimes native error also comes(Android).
                    await System.Threading.Tasks.Task.Delay(1000);
                    Browser.Source = liveSource;

                } else if (CallFrom == "MyAccount") {

                    lblHeader.Text = "My Account";

                    Encryption encObj = new Encryption();
                    // Fields are joined with "|" in this fixed order: email, password, skin id, a
                    // literal 0, then a random string. Keep the order and separator when changing
                    // it.
                    string data = App.objMainUserViewModel.UserEmail + "|" + App.objMainUserViewModel.Password + "|" + App.objMainUserViewModel.SkinID.ToString()
                       + "|" + (0).ToString() + "|" + ModCommon.GetRandomString();//Sid Make
                    string SID = encObj.Encrypt(data);

                    liveSource.Url = ModCommon.BaseURL + "/myaccount/setSession2.asp?sid=" + SID;
                    Browser.Source = htmlSource; //We load html source here for sometimes webview stuck on loading.Sometimes native error also comes(Android).
                    await System.Threading.Tasks.Task.Delay(1000);
                    Browser.Source = liveSource;

                } else if (CallFrom == "TermsOfServices") {

                    lblHeader.Text = "Нөхцөл";

                    liveSource.Url = ModCommon.BaseURL + "/terms.asp";
                    Browser.Source = htmlSource; //We load html source here for sometimes webview stuck on loading.Sometimes native error also comes(Android).
                    await System.Threading.Tasks.Task.Delay(1000);
                    Browser.Source = liveSource;

                } else if (CallFrom == "IOSPrivacyPolicy") {

                    lblHeader.Text = "Нууцлалын бодлого";

                    liveSource.Url = ModCommon.BaseURL + "/privacy.asp";
                    Browser.Source = htmlSource; //We load html source here for sometimes webview stuck on loading.Sometimes native error also comes(Android).
                    await System.Threading.Tasks.Task.Delay(1000);
                    Browser.Source = liveSource;

                } else //(Sponsers Page Link)
                {
                    lblHeader.Text = "Sponser";

                    // Any CallFrom that matches no known key lands here and is used as the URL
                    // itself. Keys are compared exactly and case-sensitively, and a null CallFrom
                    // also ends up here.
                    liveSource.Url = CallFrom;
                    Browser.Source = htmlSource; //We load html source here for sometimes webview stuck on loading.Sometimes native error also comes(Android).
                    await System.Threading.Tasks.Task.Delay(1000);
                    Browser.Source = liveSource;
                }

            } catch (Exception ex) {

                ModCommon.TraceLog("Error  " + nameof(ProfileWebView) + " " + nameof(LoadContent) + " " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args) {

            try {

                // PopAsync runs only when something is on the popup stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0) {
                    PopupNavigation.Instance.PopAsync(true);
                }

            } catch (Exception ex) {

                ModCommon.TraceLog("Error  " + nameof(ProfileWebView) + " " + nameof(OnBtnClosePopup) + " " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        protected override bool OnBackButtonPressed() {
            // Returning false leaves the back press to the default handling.
            return false;
        }
        protected override void OnDisappearing() {

            base.OnDisappearing();

            // Dropping Content releases the WebView. This instance shows an empty page if it is
            // displayed again.
            Content = null;

            IsPageOpen = false;
        }
    }
}
