/*
 * Covers the home tab after login: the header labels and counts, the tournament list and its empty
 * state, the header icons, the menu rows and a server admin message. LogIn builds a session
 * already past the login form, and Top finds the page in front by taking the last popup first and
 * falling back to the last modal page, which is what the type assertions check after each tap.
 */
using System.Linq;
using FenneTra.Views.CommanPages;
using FenneTra.Views.Home;
using FenneTra.Views.Lobby;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace FenneTra.Tests
{
    public class HomeTests
    {
        public static Session LogIn(string email, string password)
        {
            var s = new Session();
            s.Login(email, password);
            return s;
        }

        /// <summary>
        /// LastOrDefault gives null on an empty popup stack, so ?? falls through to the modal
        /// stack; with both empty Top is null and IsType fails.
        /// </summary>
        static Page Top(Session s) => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? s.Phone.App.MainPage.Navigation.ModalStack.LastOrDefault();

        [Fact]
        public void HomeShowsThePlayerTheCountsAndTheTournaments()
        {
            // Logs in by hand rather than through LogIn so the notification banners can be seen
            // appearing.
            using var s = new Session();
            s.Phone.Type("txtEmail", "carol@example.com");
            s.Phone.Type("txtPassword", "carol123");
            s.Phone.Tap("BtnLogin");
            Session.PumpUntil(s.Phone, () => Top(s) is NotificationBaners, 20);
            Assert.IsType<NotificationBaners>(Top(s));
            while (Top(s) is NotificationBaners) s.Phone.Tap("Close");
            var screen = s.Phone.Show();
            // The username, VIP points and player count labels carry a leading space in their
            // text.
            Assert.Contains("lblUsername \" carol@example.com\"", screen);
            Assert.Contains("lblVIPPoints \" 900\"", screen);
            Assert.Contains("lblVIPLevel \"4\"", screen);
            Assert.Contains("lblPlayerCount \" 1\"", screen);
            Assert.Contains("Sunday Million", screen);
            // Tapping the tournaments header expands the section and turns its icon into a minus.
            s.Phone.Tap("lblTournaments");
            Assert.Contains("img_tourry_expand_collaps icon_minus", s.Phone.Show());
        }

        [Fact]
        public void AnAdminMessageShowsAsAToast()
        {
            using var s = LogIn("alice@example.com", "alice123");
            s.Server.AdminMessage("Server restarts at midnight");
            s.Phone.Pump();
            Assert.Contains("toast: Server restarts at midnight", s.Phone.Show());
        }

        [Fact]
        public void NoTournamentsShowsComingSoon()
        {
            using var s = new Session();
            // Tournaments are cleared on the server before login, so the home tab loads none and
            // shows the coming-soon image.
            s.Server.State.Tournaments.Clear();
            s.Login("bob@example.com", "bob123");
            Assert.Contains("ImgNoDataFound Tournament_Coming_Soon", s.Phone.Show());
        }

        [Fact]
        public void TappingATournamentOpensItsDetails()
        {
            using var s = LogIn("alice@example.com", "alice123");
            s.Phone.Pick("Tournaments_List", 0);
            Assert.Contains("Sunday Million", s.Phone.Show());
            Assert.Contains("\"Register\"", s.Phone.Show());
        }

        [Fact]
        public void GiftBellAndCashierIcons()
        {
            using var s = LogIn("alice@example.com", "alice123");
            s.Phone.Tap("IconGift");
            Assert.IsType<GiftPopup>(Top(s));
            s.Phone.Back();
            s.Phone.Tap("IconNotification");
            Assert.IsType<NotificationBaners>(Top(s));
            s.Phone.Tap("Close");
            s.Phone.Tap("IconShowCashier");
            Assert.IsType<FenneTra.Views.Cashier.CashierHomePage>(Top(s));
        }

        [Fact]
        public void TappingTheUserNameOpensTheProfile()
        {
            using var s = LogIn("alice@example.com", "alice123");
            s.Phone.Tap("lblUsername");
            Assert.Contains("Alice", s.Phone.Show());
            s.Phone.Tap("Back");
            Assert.Contains("lblUsername", s.Phone.Show());
        }

        [Fact]
        public void TheMenuOpensFromTheTabBarAndItsRowsOpenTheirPages()
        {
            using var s = LogIn("alice@example.com", "alice123");
            // Menu opens the #MenuOption overlay over the Home tab; each row below is tapped from
            // a freshly opened menu.
            s.Phone.Tap("Menu");
            Assert.Contains("#MenuOption", s.Phone.Show());
            Assert.Contains("[Home]", s.Phone.Show());
            s.Phone.Tap("icon_feedback");
            s.Phone.Type("txtFeedback", "More tables please");
            // Sending stores the message as the server's last feedback and closes the menu.
            s.Phone.Tap("Send");
            Assert.Equal("More tables please", (string)s.Server.State.Feedbacks.Last()["Message"]);
            Assert.DoesNotContain("#MenuOption", s.Phone.Show());
            s.Phone.Tap("Menu");
            s.Phone.Tap("icon_withdraw");
            Assert.IsType<FenneTra.Views.Cashier.CashierHomePage>(Top(s));
            s.Phone.Back();
            s.Phone.Tap("Menu");
            s.Phone.Tap("icon_account");
            Assert.IsType<ProfileWebView>(Top(s));
            s.Phone.Back();
            s.Phone.Tap("Menu");
            s.Phone.Tap("icon_logout");
            Assert.IsType<FenneTra.Views.Profile.SwitchAccountPopup>(Top(s));
            s.Phone.Back();
            s.Phone.Tap("Menu");
            s.Phone.Tap("icon_setting");
            Assert.IsType<FenneTra.Views.Profile.SettingPopup>(Top(s));
            s.Phone.Back();
            string[] visualizer = null;
            // The subscription is made just before the tap to capture the arguments the menu sends
            // and removed right after, so later sends from other tests do not reach this closure.
            MessagingCenter.Subscribe<App, string[]>(this, "OPENVISUALIZERFILTER", (a, args) => visualizer = args);
            s.Phone.Tap("Menu");
            s.Phone.Tap("icon_visualizer");
            MessagingCenter.Unsubscribe<App, string[]>(this, "OPENVISUALIZERFILTER");
            // The visualizer row sends a single "0" and then opens the hand picker.
            Assert.Equal(new[] { "0" }, visualizer);
            Assert.IsType<FenneTra.Views.CocossharpGameTable.POPUPPAGES.SelectHandForVisualizer>(Top(s));
            s.Phone.Back();
            s.Phone.Tap("Menu");
            // FrameTourn closes the menu without opening a page.
            s.Phone.Tap("FrameTourn");
            Assert.DoesNotContain("#MenuOption", s.Phone.Show());
        }

        [Fact]
        public void PlayMoneyMenuReloadsChips()
        {
            using var s = LogIn("bob@example.com", "bob123");
            // This play-money player starts at 750 chips; the dashboard row reloads them to 10000,
            // confirms with a toast and closes the play-money menu.
            Assert.Equal(750, App.objMainUserViewModel.PlayerPlayChip);
            s.Phone.Tap("Menu");
            s.Phone.Tap("icon_dashboard");
            Assert.Equal(10000, App.objMainUserViewModel.PlayerPlayChip);
            Assert.Contains("toast: Chips reload successfully", s.Phone.Show());
            Assert.DoesNotContain("#IPhoneMenuOption", s.Phone.Show());
        }
    }
}
