using FenneTra.Views.Lobby;
using Plugin.Settings;
using Xunit;

namespace FenneTra.Tests
{
    public class LobbyTests
    {
        internal static Session CashLobby(string email = "alice@example.com", string password = "alice123")
        {
            CrossSettings.Current.AddOrUpdateValue("BLIND_FILTER", "All");
            var s = new Session();
            s.Login(email, password);
            s.Phone.Tap("Cash games");
            return s;
        }

        [Fact]
        public void LobbyListsTheServersTablesAndTheTabsNarrowIt()
        {
            using var s = CashLobby();
            var screen = s.Phone.Show();
            Assert.Contains("Ulaanbaatar", screen);
            Assert.Contains("Gobi", screen);
            Assert.DoesNotContain("Play Texas", screen);
            s.Phone.Tap("BtnTexasGames");
            screen = s.Phone.Show();
            Assert.Contains("Khangai", screen);
            Assert.DoesNotContain("Gobi", screen);
            s.Phone.Tap("Btn5CardsGames");
            Assert.Contains("Altai", s.Phone.Show());
            Assert.DoesNotContain("Khangai", s.Phone.Show());
        }
    }
}
