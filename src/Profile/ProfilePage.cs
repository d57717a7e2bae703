/*
 * Builds the profile page in code, bound to the shared user model. A table of binding paths and
 * formats produces one white label per value; for example, PlayerChip 500 shows "Chips: 500". A
 * second table of captions and actions produces one button per target, opening Career modally and
 * the other pages as popups.
 */
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.Profile
{
    // The player's own profile: name, e-mail and balances; back when opened from a lobby.
    public class ProfilePage : ContentPage
    {
        public ProfilePage()
        {
            var user = App.objMainUserViewModel;
            // This is the shared user model instance, so the labels track its values through their
            // bindings.
            BindingContext = user;
            // IsVisible is read once here, not bound, so a later change to isBackBtnVisible does
            // not show or hide the button.
            var BtnBack = new Button { Text = "Back", IsVisible = user.isBackBtnVisible };
            BtnBack.Clicked += (s, e) => Navigation.PopModalAsync();
            var details = new StackLayout { Padding = 20, BackgroundColor = Color.FromHex("#101418"), Children = { BtnBack } };
            // Each pair is a binding path on the user model and the format that wraps it. The
            // labels are added in this order below the Back button.
            foreach (var (path, format) in new[] { ("NickName", "{0}"), ("UserEmail", "{0}"), ("PlayerChip", "Chips: {0}"), ("PlayerTourneyChips", "Tourney chips: {0}"),
                ("VIPChips", "VIP points: {0}"), ("VIPLevel", "VIP level: {0}") })
            {
                var label = new Label { TextColor = Color.White, FontSize = 15 };
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                details.Children.Add(label);
            }
            // The player's career, his feedback messages, the contact page and the site's pages.
            foreach (var (text, open) in new (string, System.Action)[] { ("Career", () => Navigation.PushModalAsync(new Career.Career())),
                ("My feedback", () => PopupNavigation.Instance.PushAsync(new FeedbackRecordList())), ("Contact", () => PopupNavigation.Instance.PushAsync(new ContactPopup())),
                ("Privacy policy", () => PopupNavigation.Instance.PushAsync(new CommanPages.ProfileWebView("PrivacyPolicy"))),
                ("Fair gaming", () => PopupNavigation.Instance.PushAsync(new CommanPages.ProfileWebView("FairGaming"))),
                ("Terms", () => PopupNavigation.Instance.PushAsync(new CommanPages.ProfileWebView("TermsOfServices"))) })
            {
                // Each action builds a new page on every tap, so nothing carries over from one
                // opening to the next.
                var BtnOpen = new Button { Text = text };
                BtnOpen.Clicked += (s, e) => open();
                details.Children.Add(BtnOpen);
            }
            Content = details;
        }
    }
}
