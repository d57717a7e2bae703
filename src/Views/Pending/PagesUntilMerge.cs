// Until this branch meets the cashier (src/Cashier), settings (src/Profile) and common-pages (src/CommanPages) work,
// which brings these pages into the build (main has them): the pages the menus, the home lobby and the registration
// popup open, with only the constructors they call. Delete this file when merging with main.
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace FenneTra.Views.Cashier
{
    public class CashierHomePage : ContentPage
    {
        public CashierHomePage(string CallFrom) { }
    }
}

namespace FenneTra.Views.Profile
{
    public class SettingPopup : PopupPage
    {
    }

    public class SwitchAccountPopup : PopupPage
    {
        public SwitchAccountPopup(dynamic TempObj) { }
    }
}

namespace FenneTra.Views.CommanPages
{
    public class GiftPopup : PopupPage
    {
        public GiftPopup(string Title, string Link) { }
    }
}
