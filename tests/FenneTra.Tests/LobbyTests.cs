/*
 * Drives the cash-games lobby of a logged-in session: the game tabs and blind filter that narrow
 * the table list, the rotated list and its sorting headers, the limit on open tables,
 * password-protected tables and tables seated in an earlier run. CashLobby stores the All blind
 * filter in CrossSettings before the session starts and opens the cash-games tab, and
 * GameTableTests builds on it as well.
 */
using System.Collections;
using System.Linq;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.Views.Lobby;
using Plugin.Settings;
using Xamarin.Forms;
using Xunit;

namespace FenneTra.Tests
{
    public class LobbyTests
    {
        internal static Session CashLobby(string email = "alice@example.com", string password = "alice123")
        {
            // Written before the session exists, so the lobby opens on the unfiltered list that
            // the index-based picks here and in GameTableTests assume.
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
            // The Texas tab keeps Khangai and drops Gobi; the five-card tab keeps Altai and drops
            // Khangai.
            s.Phone.Tap("BtnTexasGames");
            screen = s.Phone.Show();
            Assert.Contains("Khangai", screen);
            Assert.DoesNotContain("Gobi", screen);
            s.Phone.Tap("Btn5CardsGames");
            Assert.Contains("Altai", s.Phone.Show());
            Assert.DoesNotContain("Khangai", s.Phone.Show());
        }

        [Fact]
        public void FilterOverlayNarrowsByBlindsAndResetWidensAgain()
        {
            using var s = CashLobby();
            s.Phone.Tap("BtnFilterGames");
            // Stakes index 3 is applied when the overlay closes through the MainGrid tap, leaving
            // Khangai but not Ulaanbaatar.
            s.Phone.Pick("StakesPicker", 3);
            s.Phone.Tap("MainGrid");
            var screen = s.Phone.Show();
            Assert.Contains("Khangai", screen);
            Assert.DoesNotContain("Ulaanbaatar", screen);
            s.Phone.Tap("BtnFilterGames");
            // Reset widens the list back to every table and confirms with a toast.
            s.Phone.Tap("\"Reset\"");
            screen = s.Phone.Show();
            Assert.Contains("Ulaanbaatar", screen);
            Assert.Contains("toast: Game lobby settings set successfully!!!", screen);
        }

        [Fact]
        public void RotationSwitchesToTheListWhoseHeadersSortBothWaysAndBackToTheGrid()
        {
            using var s = CashLobby();
            // In the rotated layout the ListView GameTableList is shown; First reads the table
            // name of its first row.
            s.Phone.Rotate();
            var list = ((NewGameLobby)((MainTabPage)s.Phone.App.MainPage).CurrentPage).FindByName<ListView>("GameTableList");
            Assert.True(list.IsVisible);
            string First() => ((RingGameTable)((IList)list.ItemsSource)[0]).TableName;
            s.Phone.Tap("\"Buy-in\"");
            Assert.Equal("Khuvsgul", First());
            // Each second tap on the same header reverses the order, so the first row alternates
            // between Khuvsgul and Khangai.
            s.Phone.Tap("\"Buy-in\"");
            Assert.Equal("Khangai", First());
            s.Phone.Tap("\"Blinds\"");
            Assert.Equal("Khuvsgul", First());
            s.Phone.Tap("\"Blinds\"");
            Assert.Equal("Khangai", First());
            // Rotating back hides the list and the grid GameTableList2 is shown again.
            s.Phone.Rotate();
            Assert.False(list.IsVisible);
            Assert.Contains("#GameTableList2", s.Phone.Show());
        }

        [Fact]
        public void OverTheOpenTableLimitATapIsRefused()
        {
            using var s = CashLobby();
            // Four entries reach the limit of 4 open tables, so the tap on a fifth is refused and
            // the lobby tabs stay in front.
            foreach (var id in new[] { "1", "2", "3", "4" }) ModCommon.ActiveGameList[id] = new object();
            s.Phone.Pick("GameTableList2", 0);
            var screen = s.Phone.Show();
            Assert.Contains("toast: You can play 4 tables at a time!!!", screen);
            Assert.Contains("tabs:", screen);
        }

        [Fact]
        public void ProtectedTableRefusesAWrongPasswordAndOpensWithTheRightOne()
        {
            using var s = CashLobby();
            // Index 2 is a password-protected table; a wrong password is refused with a toast and
            // the prompt stays for the next try.
            s.Phone.Pick("GameTableList2", 2);
            s.Phone.Type("Password", "guess");
            s.Phone.Tap("ImgOK");
            Assert.Contains("toast: Invalid Password !!!", s.Phone.Show());
            s.Phone.Type("Password", "secret");
            s.Phone.Tap("ImgOK");
            Assert.Contains("\"Khangai\"", s.Phone.Show());
        }

        [Fact]
        public void ACloseBoxLeavesATableSeatedBeforeThisRunAndTheListReloads()
        {
            using var s = CashLobby("carol@example.com", "carol123");
            // Read before leaving: the close box returns this player's 150 chips from the table
            // seated earlier.
            var chips = App.objMainUserViewModel.PlayerChip;
            s.Phone.Tap("Active tables");
            Assert.Contains("Ulaanbaatar", s.Phone.Show());
            s.Phone.Tap("BoxView");
            // Waits until the active tables list has reloaded empty before checking it.
            s.PumpUntil(() => s.Phone.Show().Contains("\"No active tables\""));
            var screen = s.Phone.Show();
            Assert.DoesNotContain("Ulaanbaatar", screen);
            Assert.DoesNotContain("running", screen);
            Assert.Equal(chips + 150, App.objMainUserViewModel.PlayerChip);
            s.Phone.Tap("Cash games");
            // The lobby then shows the table with 0 of 9 seats taken.
            Assert.Matches("\"Ulaanbaatar\"\\s+Label \"0/9\"", s.Phone.Show());
        }

        [Fact]
        public void ATableSeatedBeforeThisRunOpensFromActiveTablesAndAgainFromTheLobby()
        {
            using var s = CashLobby("carol@example.com", "carol123");
            s.Phone.Tap("Active tables");
            Assert.Contains("Ulaanbaatar", s.Phone.Show());
            // The seat kept from the earlier run opens straight at the table with its 150 chips,
            // and opening the same table from the lobby shows the same stack without a new buy-in.
            s.Phone.Tap("\"Ulaanbaatar\"");
            Assert.Contains("\"Carol 150\"", s.Phone.Show());
            s.Phone.Tap("\"Lobby\"");
            s.Phone.Tap("Cash games");
            s.Phone.Pick("GameTableList2", 0);
            Assert.Contains("\"Carol 150\"", s.Phone.Show());
        }
    }
}
