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
            Content = details;
        }
    }
}
