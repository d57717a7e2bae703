/*
 * These tests drive the app on a simulated phone through the tournament flows: opening details
 * from the home lobby, registering and unregistering with cash, tourney chips, VIP points or a
 * ticket, the server's refusals, lobby filters, private passwords and joining a running table.
 * Each test takes a fresh Session, logged in through HomeTests.LogIn, and disposes it with using,
 * which stops that test's server. Assertions check both the app's view-model balances and the
 * server's in-memory state, so the expected numbers follow from the server's seed data. Tests run
 * one at a time because the assembly disables parallel test runs.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using FenneTra.Views.CommanPages;
using Xunit;

namespace FenneTra.Tests
{
    public class TournamentTests
    {
        // A tournament's details as the home lobby's list opens them (a private one with the password its row carries).
        static Session Open(string email, string password, string tourName)
        {
            var s = HomeTests.LogIn(email, password);
            s.Phone.Tap($"\"{tourName}\"");
            return s;
        }

        /// <summary>
        /// Counts the registrations the server holds for a tour id: if the tournament has no
        /// "Registered" entry, the null count falls back to 0, and First throws if no tournament
        /// has that id.
        /// </summary>
        static int Registered(Session s, string tourId) => s.Server.State.Tournaments.First(t => (string)t["TourID"] == tourId)["Registered"]?.Count() ?? 0;

        [Fact]
        public void RegisterWithCashThenUnregisterGivesTheBuyInBack()
        {
            using var s = Open("alice@example.com", "alice123", "Sunday Million");
            Assert.Contains("Sunday Million", s.Phone.Show());
            s.Phone.Tap("Register");
            Assert.Contains("Label \"2.5K\"", s.Phone.Show());
            s.Phone.Tap("LblPayCash");
            s.Phone.Tap("BtnOk");
            // The cash balance drops from 2500 to 2390, a buy-in of 110.
            Assert.Equal(2390, App.objMainUserViewModel.PlayerChip);
            Assert.Contains("Chips: 2390", s.Phone.Show());
            Assert.Contains("Unregister", s.Phone.Show());
            s.Phone.Tap("Unregister");
            s.Phone.Tap("lblBtnConfirm");
            // Unregistering refunds the whole buy-in: 2390 + 110 = 2500.
            Assert.Equal(2500, App.objMainUserViewModel.PlayerChip);
            Assert.Contains("\"Register\"", s.Phone.Show());
        }

        [Fact]
        public void RegisterWithTourneyChipsOrVipPoints()
        {
            using var s = Open("carol@example.com", "carol123", "Sunday Million");
            s.Phone.Tap("Register");
            s.Phone.Tap("LblTournyChips");
            s.Phone.Tap("BtnOk");
            // Tourney chips go from 1500 to 1300, and the unregister below restores the 200.
            Assert.Equal(1300, App.objMainUserViewModel.PlayerTourneyChips);
            s.Phone.Tap("Unregister");
            s.Phone.Tap("lblBtnConfirm");
            Assert.Equal(1500, App.objMainUserViewModel.PlayerTourneyChips);
            s.Phone.Tap("Register");
            s.Phone.Tap("LblVIPPoints");
            s.Phone.Tap("BtnOk");
            Assert.Equal(800, App.objMainUserViewModel.VIPChips);
        }

        [Fact]
        public void TourneyChipsAreCheckedAgainstTheirOwnPriceNotTheCashBuyIn()
        {
            using var s = Open("carol@example.com", "carol123", "Omaha Turbo");
            s.Phone.Tap("Register");
            s.Phone.Tap("LblTournyChips");
            s.Phone.Tap("BtnOk");
            // Only tourney chips are charged here; the cash balance stays at 18000.
            Assert.Equal(500, App.objMainUserViewModel.PlayerTourneyChips);
            Assert.Equal(18000, App.objMainUserViewModel.PlayerChip);
        }

        [Fact]
        public void TheTournamentLobbyListsNarrowsAndOpensTournaments()
        {
            using var s = HomeTests.LogIn("alice@example.com", "alice123");
            s.Phone.Tab("Tournaments");
            Assert.Contains("Omaha Turbo", s.Phone.Show());
            s.Phone.Tap("BtnTexas");
            Assert.DoesNotContain("Omaha Turbo", s.Phone.Show());
            Assert.Contains("Sunday Million", s.Phone.Show());
            s.Phone.Tap("BtnFilter");
            // The second buy-in choice filters out Sunday Million, which the Texas filter had
            // kept.
            s.Phone.Pick("BuyInPicker", 1);
            s.Phone.Tap("Apply");
            Assert.DoesNotContain("Sunday Million", s.Phone.Show());
            // Picking the first remaining row opens Daily Freeroll's details, which list its table
            // 1031.
            s.Phone.Pick("TourneyList2", 0);
            Assert.Contains("Daily Freeroll", s.Phone.Show());
            Assert.Contains("1031", s.Phone.Show());
        }

        // Frank (seed) plays the running Daily Freeroll at its table 1031.
        [Fact]
        public void JoiningARunningTournamentOpensItsTableWhichTheWatcherTabOpensToo()
        {
            using var s = HomeTests.LogIn("frank@example.com", "frank123");
            Assert.Contains("\"Daily Freeroll\"", s.Phone.Show());
            s.Phone.Tap("ImgJoin");
            // Tapping join with no row selected gives a toast and opens nothing.
            Assert.Contains("toast: Please select tournament to join!", s.Phone.Show());
            s.Phone.Pick("ActiveTourneyList", 0);
            s.Phone.Tap("ImgJoin");
            // The login's notification banner, under the running-tournaments popup, is still up; the loading page has gone.
            Assert.DoesNotContain(Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack, p => p is LoadingPagePopup);
            Session.CloseBanners(s.Phone);
            Assert.Contains("\"Frank 3000\"", s.Phone.Show());
            s.Phone.Tap("\"Lobby\"");
            s.Phone.Tap("Active tables");
            s.Phone.Tap("lblWatcherTab");
            Assert.Contains("\"Daily Freeroll\"", s.Phone.Show());
            s.Phone.Pick("ActiveTableList", 0);
            Assert.Contains("\"Frank 3000\"", s.Phone.Show());
            // A watcher of a tournament table gets no "Add chips" option.
            Assert.DoesNotContain("Add chips", s.Phone.Show());
            s.Phone.Tap("\"Exit\"");
            s.Phone.Tap("ImgExit");
            s.Phone.Tap("lblWatcherTab");
            // After leaving the table, the watcher tab no longer lists the tournament.
            Assert.DoesNotContain("\"Daily Freeroll\"", s.Phone.Show());
        }

        [Fact]
        public void RegisterWithTicketUsesTheTicket()
        {
            using var s = Open("alice@example.com", "alice123", "Sunday Million");
            s.Phone.Tap("Register");
            Assert.Contains("T-5001 | Sunday Million ticket", s.Phone.Show());
            s.Phone.Tap("BtnOk");
            // The server consumes the ticket, and the cash balance stays at 2500.
            Assert.Empty(s.Server.State.Tickets);
            Assert.Equal(2500, App.objMainUserViewModel.PlayerChip);
            Assert.Contains("Unregister", s.Phone.Show());
        }

        [Fact]
        public void NotEnoughBalanceIsRefusedWithItsToast()
        {
            using var s = Open("alice@example.com", "alice123", "Omaha Turbo");
            s.Phone.Tap("Register");
            s.Phone.Tap("BtnOk");
            Assert.Contains("toast: Not Enough Balance to register", s.Phone.Show());
            // The refusal leaves tournament 102 with no registration and the balance unchanged.
            Assert.Equal(0, Registered(s, "102"));
            Assert.Equal(2500, App.objMainUserViewModel.PlayerChip);
        }

        [Fact]
        public void ASecondRegistrationIsRefused()
        {
            using var s = Open("alice@example.com", "alice123", "Daily Freeroll");
            s.Phone.Tap("Register");
            s.Phone.Tap("BtnOk");
            // With her registration, tournament 103 holds two entries.
            Assert.Equal(2, Registered(s, "103"));
            s.Phone.Tap("Unregister");
            s.Phone.Tap("lblBtnConfirm");
            // She registers again from elsewhere while her page still offers Register.
            ((JArray)s.Server.State.Tournaments.First(t => (string)t["TourID"] == "103")["Registered"]).Add(new JObject { ["Email"] = "alice@example.com", ["Pay"] = "O", ["Amount"] = 0 });
            s.Phone.Tap("Register");
            s.Phone.Tap("BtnOk");
            Assert.Contains("toast: You are already Registered for this tournament", s.Phone.Show());
            // The count stays at 2 because the server refused the duplicate registration.
            Assert.Equal(2, Registered(s, "103"));
        }

        [Fact]
        public void APrivateTournamentOpensOnlyWithItsPassword()
        {
            using (var s = Open("alice@example.com", "alice123", "Club Cup"))
            {
                Assert.Contains("Club Cup", s.Phone.Show());
                // The row's password is accepted, so the details page opens and shows its buy-in.
                Assert.Contains("Buy-in: 20-2", s.Phone.Show());
            }
            using (var s = HomeTests.LogIn("alice@example.com", "alice123"))
            {
                // The club changes its password after the lobby loaded its row: the row carries the old one.
                s.Server.State.Tournaments.First(t => (string)t["TourID"] == "104")["Password"] = "club2";
                s.Phone.Tap("\"Club Cup\"");
                Assert.Contains("toast: Wrong tournament password.", s.Phone.Show());
                // An empty modal stack shows that no details page was pushed after the refusal.
                Assert.Empty(s.Phone.App.MainPage.Navigation.ModalStack);
            }
        }

        [Fact]
        public void BountyInfoShowsAndCloses()
        {
            using var s = Open("alice@example.com", "alice123", "Sunday Million");
            s.Phone.Tap("Bounty Info");
            Assert.Contains("Progressive", s.Phone.Show());
            s.Phone.Tap("lblOK");
            // Tapping OK closes the bounty info, so its text leaves the screen.
            Assert.DoesNotContain("Progressive", s.Phone.Show());
        }

        [Fact]
        public void DetailsShowTablesAndPlayers()
        {
            using var s = Open("alice@example.com", "alice123", "Daily Freeroll");
            Assert.Contains("1031", s.Phone.Show());
            s.Phone.Tap("Players");
            // The Players tab replaces the tables list, so table 1031 is no longer shown.
            Assert.DoesNotContain("1031", s.Phone.Show());
        }
    }
}
