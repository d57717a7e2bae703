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
            BindingContext = user;
            var BtnBack = new Button { Text = "Back", IsVisible = user.isBackBtnVisible };
            BtnBack.Clicked += (s, e) => Navigation.PopModalAsync();
            var details = new StackLayout { Padding = 20, BackgroundColor = Color.FromHex("#101418"), Children = { BtnBack } };
            foreach (var (path, format) in new[] { ("NickName", "{0}"), ("UserEmail", "{0}"), ("PlayerChip", "Chips: {0}"), ("PlayerTourneyChips", "Tourney chips: {0}"),
                ("VIPChips", "VIP points: {0}"), ("VIPLevel", "VIP level: {0}") })
            {
                var label = new Label { TextColor = Color.White, FontSize = 15 };
                label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: format));
                details.Children.Add(label);
            }
            // The player's career, his feedback messages and the contact page.
            var BtnCareer = new Button { Text = "Career" };
            BtnCareer.Clicked += (s, e) => Navigation.PushModalAsync(new Career.Career());
            var BtnFeedback = new Button { Text = "My feedback" };
            BtnFeedback.Clicked += (s, e) => PopupNavigation.Instance.PushAsync(new FeedbackRecordList());
            var BtnContact = new Button { Text = "Contact" };
            BtnContact.Clicked += (s, e) => PopupNavigation.Instance.PushAsync(new ContactPopup());
            details.Children.Add(new StackLayout { Orientation = StackOrientation.Horizontal, Children = { BtnCareer, BtnFeedback, BtnContact } });
            Content = details;
        }
    }
}
