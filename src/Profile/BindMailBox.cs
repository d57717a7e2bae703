/*
 * Popup that binds a new e-mail address to the signed-in account. The entry starts with the
 * address on record. Save checks that the text is non-empty and contains '@', then sends the old
 * and new addresses to the BindEmail API and shows the server's message as a toast. On a true
 * Status it stores the new address, marks it verified and closes; otherwise the popup stays open
 * for another try.
 */
using System;
using System.Linq;
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
using FenneTra.WebCall;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.Profile
{
    // Binds an e-mail address to the account: the server takes it as the account's verified address.
    public class BindMailBox : PopupPage
    {
        /// <summary>
        /// Cleared in OnDisappearing; this class never sets it to true itself.
        /// </summary>
        public bool IsPageOpen;
        readonly Entry EntryEmail = new Entry { Keyboard = Keyboard.Email, TextColor = Color.FromHex("#ADAFAE") };
        readonly SubmitImage lblSaveButton;

        /// <summary>
        /// Resolves a key through TranslateExtension with no service provider, the same way the
        /// markup extension would, and returns the translated text.
        /// </summary>
        static string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

        public BindMailBox()
        {
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            EntryEmail.Placeholder = Translate("LoginEmail");
            EntryEmail.Text = App.objMainUserViewModel.UserEmail;
            var back = new SubmitImage { RegularSource = "BtnBlank", LabelText = Translate("Буцах"), WidthRequest = 164, HeightRequest = 40, PressedScale = 0.9 };
            back.Completed += (s, e) => Close();
            lblSaveButton = new SubmitImage { RegularSource = "BtnBlank", LabelText = Translate("Хадгалах"), WidthRequest = 164, HeightRequest = 40, PressedScale = 0.9 };
            lblSaveButton.Completed += (s, e) => BindEmail();
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center, Margin = new Thickness(30, 0), Padding = 10, BackgroundColor = Color.FromHex("#1C1C1C"),
                Children =
                {
                    new Label { Text = Translate("BINDEMAIL"), FontSize = 20, TextColor = Color.FromHex("#B9B9B9"), HorizontalOptions = LayoutOptions.Center },
                    EntryEmail,
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { back, lblSaveButton } }
                }
            };
        }

        async void BindEmail()
        {
            // Trimmed so spaces around a pasted address neither fail the check nor reach the
            // server. The check asks only for a non-empty value containing '@', so "a@" passes and
            // the server decides the rest.
            var email = EntryEmail.Text?.Trim();
            if (string.IsNullOrEmpty(email) || !email.Contains("@"))
            {
                CustomToast.ShortMessage("Please enter a valid email");
                return;
            }
            // Disabled across the call so a second tap cannot send a duplicate request. It is
            // re-enabled after the try on success, on a refused reply and after an exception.
            lblSaveButton.IsEnabled = false;
            try
            {
                var user = App.objMainUserViewModel;
                // Email is the address on record and NewEmail the typed one. The reply must be
                // JSON with Message and Status; if Status is missing, the bool cast throws and
                // lands in the catch below.
                var reply = JObject.Parse(await WebServiceCall.GetDataFromAPI("BindEmail", new { Email = user.UserEmail, NewEmail = email }));
                CustomToast.ShortMessage((string)reply["Message"]);
                if ((bool)reply["Status"])
                {
                    // The shared user model changes only after the server accepts, so the stored
                    // address and verified flag never run ahead of the server.
                    user.UserEmail = email;
                    user.IsEmailVerified = true;
                    Close();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error BindMailBox-BindEmail " + ex.Message);
            }
            lblSaveButton.IsEnabled = true;
        }

        /// <summary>
        /// Checks the popup stack first, so a repeated Back tap or a close after the page is gone
        /// does not try to remove a page that is not there.
        /// </summary>
        void Close()
        {
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                PopupNavigation.Instance.RemovePageAsync(this);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed() => false;
    }
}
