// Until src/Menu/MenuOption*, src/IPhone/IPhoneMenuOption* and the profile page join the build (their own issues): the
// controls the lobby pages embed, with only the members the pages use. Delete each when its real one joins.
using Xamarin.Forms;

namespace FenneTra.Views.Menu
{
    public class MenuOption : ContentView
    {
        public event GlobalMenunDelegate OnMenuClicked;
    }
}

namespace FenneTra.Views.IPhone
{
    public class IPhoneMenuOption : ContentView
    {
        public event FenneTra.Views.Menu.GlobalMenunDelegate OnMenuClicked;
    }
}

namespace FenneTra.Views.Profile
{
    // Until the profile page joins the build (the profile issue): the page NewGameLobby.OnNickname_Tapped opens.
    public class ProfilePage : ContentPage
    {
    }
}
