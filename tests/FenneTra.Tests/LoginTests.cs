/*
 * Checks the login and registration screens of a fresh session: a good login reaches MainTabPage
 * with the server's balance, a wrong password stays on the login form, and registration either
 * creates a server player who can then log in or is refused with a toast while the register page
 * stays on the modal stack.
 */
using FenneTra.Views.IPhone;
using FenneTra.Views.Lobby;
using Plugin.Toast;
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
            // 2500 is the balance the other tests' chip sums start from.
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
    
        [Fact]
        public void RegisterThenLogInAsTheNewPlayer()
        {
            using var s = new Session();
            s.Phone.Tap("LblRegister");
            s.Phone.Type("Email", "dave@example.com");
            s.Phone.Type("txt_Password", "dave123");
            // AcceptBtn accepts the privacy policy, which registration requires.
            s.Phone.Tap("AcceptBtn");
            s.Phone.Tap("Btn_RegisterUser");
            Assert.NotNull(s.Server.State.FindPlayer("dave@example.com"));
            // A successful registration closes the register page, leaving the login form as the
            // main page.
            Assert.Empty(s.Phone.App.MainPage.Navigation.ModalStack);
            s.Login("dave@example.com", "dave123");
            Assert.IsType<MainTabPage>(s.Phone.App.MainPage);
        }

        [Fact]
        public void RegisterRefusesAnEmptyEmailAndAnUnacceptedPolicy()
        {
            using var s = new Session();
            s.Phone.Tap("LblRegister");
            s.Phone.Type("txt_Password", "x1");
            // The password alone is refused for the missing email; with the email added but the
            // policy unaccepted the next toast follows and no player is created.
            s.Phone.Tap("Btn_RegisterUser");
            Assert.Equal("Please enter email and password", CrossToastPopUp.Current.LastMessage);
            s.Phone.Type("Email", "erin@example.com");
            s.Phone.Tap("Btn_RegisterUser");
            Assert.Equal("Please accept the privacy policy", CrossToastPopUp.Current.LastMessage);
            Assert.Null(s.Server.State.FindPlayer("erin@example.com"));
            Assert.IsType<IPhoneRegister>(s.Phone.App.MainPage.Navigation.ModalStack[0]);
        }
    }
}
