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
        // Logged in, with the notification popup of a real-money login closed.
        public static Session LogIn(string email, string password)
        {
            var s = new Session();
            s.Login(email, password);
            PopupNavigation.Instance.PopAllAsync(false);
            s.Phone.Pump();
            return s;
        }

        // A menu row: the finger lands on the transparent box laid over the row's label.
        public static void TapRow(Session s, string text)
        {
            var root = (Element)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? ((TabbedPage)s.Phone.App.MainPage).CurrentPage;
            var label = root.Descendants().OfType<Label>().First(l => l.Text == text && l.IsVisible && ((View)l.Parent).IsVisible);
            var box = ((Grid)label.Parent).Children.First(c => c is BoxView && Grid.GetRow(c) == Grid.GetRow(label) && c.GestureRecognizers.Count > 0);
            ((TapGestureRecognizer)box.GestureRecognizers[0]).SendTapped(box);
            s.Phone.Pump();
        }

        static Page Top(Session s) => (Page)PopupNavigation.Instance.PopupStack.LastOrDefault() ?? s.Phone.App.MainPage.Navigation.ModalStack.LastOrDefault();

        [Fact]
        public void HomeShowsThePlayerTheCountsAndTheTournaments()
        {
            using var s = new Session();
            s.Login("carol@example.com", "carol123");
            Assert.IsType<NotificationBaners>(Top(s));
            PopupNavigation.Instance.PopAllAsync(false);
            var screen = s.Phone.Show();
            Assert.Contains("lblUsername \" carol@example.com\"", screen);
            Assert.Contains("lblVIPPoints \" 900\"", screen);
            Assert.Contains("lblVIPLevel \"4\"", screen);
            Assert.Contains("lblPlayerCount \" 1\"", screen);
            Assert.Contains("Sunday Million", screen);
            s.Phone.Tap("lblTournaments");
            Assert.Contains("img_tourry_expand_collaps icon_minus", s.Phone.Show());
        }

        [Fact]
        public void NoTournamentsShowsComingSoon()
        {
            using var s = new Session();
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
            PopupNavigation.Instance.PopAsync();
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
            s.Phone.Tap("Menu");
            Assert.Contains("Санал хүсэлт", s.Phone.Show());
            Assert.Contains("[Home]", s.Phone.Show());
            TapRow(s, "Санал хүсэлт");
            s.Phone.Type("txtFeedback", "More tables please");
            s.Phone.Tap("Send");
            Assert.Equal("More tables please", (string)s.Server.State.Feedbacks.Single()["Message"]);
            Assert.DoesNotContain("Санал хүсэлт", s.Phone.Show());
            s.Phone.Tap("Menu");
            TapRow(s, "Withdraw");
            Assert.IsType<FenneTra.Views.Cashier.CashierHomePage>(Top(s));
            s.Phone.Back();
            s.Phone.Tap("Menu");
            TapRow(s, "My Account");
            Assert.IsType<ProfileWebView>(Top(s));
            PopupNavigation.Instance.PopAsync();
            s.Phone.Tap("Menu");
            TapRow(s, "Гарах");
            Assert.IsType<FenneTra.Views.Profile.SwitchAccountPopup>(Top(s));
            PopupNavigation.Instance.PopAsync();
            s.Phone.Tap("Menu");
            TapRow(s, "Тохиргоо");
            Assert.IsType<FenneTra.Views.Profile.SettingPopup>(Top(s));
            PopupNavigation.Instance.PopAsync();
            string[] visualizer = null;
            MessagingCenter.Subscribe<App, string[]>(this, "OPENVISUALIZERFILTER", (a, args) => visualizer = args);
            s.Phone.Tap("Menu");
            TapRow(s, "Дүрслэгч");
            MessagingCenter.Unsubscribe<App, string[]>(this, "OPENVISUALIZERFILTER");
            Assert.Equal(new[] { "0" }, visualizer);
            s.Phone.Tap("Menu");
            s.Phone.Tap("FrameTourn");
            Assert.DoesNotContain("Санал хүсэлт", s.Phone.Show());
        }

        [Fact]
        public void PlayMoneyMenuReloadsChips()
        {
            using var s = LogIn("bob@example.com", "bob123");
            Assert.Equal(750, App.objMainUserViewModel.PlayerPlayChip);
            s.Phone.Tap("Menu");
            TapRow(s, "Reload Chips");
            Assert.Equal(10000, App.objMainUserViewModel.PlayerPlayChip);
            Assert.Contains("toast: Chips reload successfully", s.Phone.Show());
            Assert.DoesNotContain("Reload Chips", s.Phone.Show());
        }
    }
}
