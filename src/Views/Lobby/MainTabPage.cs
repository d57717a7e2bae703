using FenneTra.Views.CommanPages;
using FenneTra.Views.Home;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.Lobby
{
    // The lobbies as tabs; the hardware back button here asks to close the app.
    public class MainTabPage : TabbedPage
    {
        readonly Page MenuTab = new ContentPage { Title = "Menu", IconImageSource = "icon_menu" };
        Page lastTab;

        public MainTabPage()
        {
            Children.Add(new HomeLobby { Title = "Home", IconImageSource = "icon_home" });
            Children.Add(new NewTourneyLobby { Title = "Tournaments", IconImageSource = "icon_tournaments" });
            // The tab bar's menu button: it opens or closes the menu of the lobby on screen, which stays on screen.
            Children.Add(MenuTab);
            lastTab = CurrentPage;
            CurrentPageChanged += (s, e) =>
            {
                if (CurrentPage != MenuTab) { lastTab = CurrentPage; return; }
                CurrentPage = lastTab;
                MessagingCenter.Send((App)Application.Current, "SetMenuOptionTabActive");
            };
        }

        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PushAsync(new CloseApplicationPopup());
            return true;
        }
    }
}
