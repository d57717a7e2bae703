using FenneTra.Views.CommanPages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.Lobby
{
    // The lobbies as tabs; the hardware back button here asks to close the app.
    public class MainTabPage : TabbedPage
    {
        public MainTabPage()
        {
        }

        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PushAsync(new CloseApplicationPopup());
            return true;
        }
    }
}
