using FenneTra.Views.Lobby;
using Xunit;

namespace FenneTra.Tests
{
    public class LoginTests
    {
        [Fact]
        public void GoodLoginShowsTheLobbyTabsWithTheServersBalance()
        {
            using var s = new Session();
            Assert.Contains("txtEmail", s.Phone.Show());
            s.Login("alice@example.com", "alice123");
            Assert.IsType<MainTabPage>(s.Phone.App.MainPage);
            Assert.Equal(2500, App.objMainUserViewModel.PlayerChip);
        }

        [Fact]
        public void WrongPasswordIsRefusedAndStaysOnLogin()
        {
            using var s = new Session();
            s.Login("alice@example.com", "nope");
            Assert.Contains("Invalid email or password.", s.Phone.Show());
            Assert.Contains("txtEmail", s.Phone.Show());
        }
    }
}
