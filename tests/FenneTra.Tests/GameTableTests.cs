/*
 * Drives the poker table screens end to end: a cash table opened from the lobby, or a running
 * tournament table joined after login, is worked through taps, slides and picks on the phone.
 * Results are checked against the rendered screen text and against the server's table, seat and
 * player data. AtTable and AtTourneyTable build the starting point, BuyIn runs the three-tap
 * buy-in, and Seat reads one player's seat entry from the server's copy of a table. Several tests
 * also read the static App.objMainUserViewModel and ModCommon state, so their chip sums start from
 * the balance the login loads.
 */
using System.Linq;
using FenneTra.UtilityClasses;
using FenneTra.Views.GameTables;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace FenneTra.Tests
{
    public class GameTableTests
    {
        // Alice at the lobby's first table (Ulaanbaatar: buy-in 40-200, Carol on seat 3).
        internal static Session AtTable(string email = "alice@example.com", string password = "alice123", int table = 0)
        {
            // CashLobby stores the All blind filter before logging in, so the table index given
            // here counts over the unfiltered list rather than a filtered subset.
            var s = LobbyTests.CashLobby(email, password);
            // In these tests index 0 opens server table "101" and index 1 opens table "202".
            s.Phone.Pick("GameTableList2", table);
            return s;
        }

        /// <summary>
        /// Returns null when no seat of the table carries that UserId; ExitPopupLeavesTheTable
        /// relies on this to prove the player left.
        /// </summary>
        static JToken Seat(Session s, string table, int userId) => s.Server.FindTable(table)["Seats"].FirstOrDefault(x => (int)x["UserId"] == userId);

        /// <summary>
        /// The order matters: the seat tap opens the credit form, the slider sets the amount, and
        /// ImgSeatOnTable confirms it. Callers pass amounts inside the 40/200 range the form shows
        /// for table 101.
        /// </summary>
        internal static void BuyIn(Session s, float amount)
        {
            s.Phone.Tap("\"Seat here\"");
            s.Phone.Slide("BlindsRangeSlider", amount);
            s.Phone.Tap("ImgSeatOnTable");
        }

        [Fact]
        public void SeatTapReservesAndTheBuyInSeatsThePlayer()
        {
            using var s = AtTable();
            s.Phone.Tap("\"Seat here\"");
            // Show gives the screen as a string, and the assertions search it for view names and
            // quoted label text.
            var form = s.Phone.Show();
            Assert.Contains("CreditForm", form);
            Assert.Contains("\"40/200\"", form);
            s.Phone.Slide("BlindsRangeSlider", 120);
            Assert.Contains("\"120 Chips\"", s.Phone.Show());
            s.Phone.Tap("ImgSeatOnTable");
            Assert.Contains("\"Alice 120\"", s.Phone.Show());
            // User id 1 is the logged-in player; the server's seat holds exactly the slid amount.
            Assert.Equal(120, (int)Seat(s, "101", 1)["Chips"]);
            // The wallet drops by the buy-in: 2500 after login minus 120 leaves 2380.
            Assert.Equal(2380, App.objMainUserViewModel.PlayerChip);
        }

        [Fact]
        public void MaxBuysInTheTablesMaximum()
        {
            using var s = AtTable();
            s.Phone.Tap("\"Seat here\"");
            // btnMax alone seats the player at the top of the range, 200 chips, with no
            // ImgSeatOnTable tap.
            s.Phone.Tap("btnMax");
            Assert.Equal(200, (int)Seat(s, "101", 1)["Chips"]);
            s.Phone.Tap("ImgClosePopupSeatOnTable");
        }

        [Fact]
        public void ClosingTheBuyInReleasesTheSeat()
        {
            using var s = AtTable();
            s.Phone.Tap("\"Seat here\"");
            // The seat tap reserves the seat on the server before any chips are chosen; closing
            // the form has to empty Reserved again.
            Assert.NotEmpty((JObject)s.Server.FindTable("101")["Reserved"]);
            s.Phone.Tap("ImgClosePopupSeatOnTable");
            Assert.Empty((JObject)s.Server.FindTable("101")["Reserved"]);
            Assert.DoesNotContain("CreditForm", s.Phone.Show());
            // Left open, it closes itself after its 30 seconds, also when the phone is busy at their end.
            s.Phone.Tap("\"Seat here\"");
            // Waits past the 30-second limit in real time, so this test runs for over half a
            // minute; pumping afterwards lets the timed close reach the screen.
            System.Threading.Thread.Sleep(31000);
            s.Phone.Pump();
            Assert.DoesNotContain("CreditForm", s.Phone.Show());
        }

        [Fact]
        public void TopUpAddsChipsUpToTheLimitAndRefusesBeyondIt()
        {
            using var s = AtTable();
            BuyIn(s, 40);
            s.Phone.Tap("BtnAddChips");
            // Top-ups add to the stack: 40 plus 60 gives 100, then 100 more gives 200, the table
            // maximum.
            s.Phone.Slide("BlindsRangeSlider", 60);
            s.Phone.Tap("ImgConfirm");
            Assert.Contains("\"Alice 100\"", s.Phone.Show());
            s.Phone.Tap("BtnAddChips");
            s.Phone.Slide("BlindsRangeSlider", 100);
            s.Phone.Tap("ImgConfirm");
            Assert.Contains("\"Alice 200\"", s.Phone.Show());
            s.Phone.Tap("BtnAddChips");
            // A confirm with the stack already at 200 is refused with a toast and the server keeps
            // 200.
            s.Phone.Tap("ImgConfirm");
            Assert.Contains("toast: Cannot Buy-In any more chips.", s.Phone.Show());
            Assert.Equal(200, (int)Seat(s, "101", 1)["Chips"]);
            // She wins a pot (her stack shows with the emoji she sends): above the maximum, the minimum is no top-up either.
            s.Phone.Tap("ImgClosePopup");
            // Only the server copy is changed here; the phone shows 250 once the emoji it sends to
            // the other seat brings the table update back.
            Seat(s, "101", 1)["Chips"] = 250;
            s.Phone.Tap("\"Carol 150\"");
            s.Phone.Pick("EmojiItemList", 2);
            Assert.Contains("\"Alice 250\"", s.Phone.Show());
            s.Phone.Tap("BtnAddChips");
            // At 250, above the 200 maximum, the top-up form offers 0 chips.
            Assert.Contains("\"0 Chips\"", s.Phone.Show());
        }

        [Fact]
        public void ExitPopupLeavesTheTable()
        {
            using var s = AtTable();
            BuyIn(s, 150);
            s.Phone.Tap("\"Exit\"");
            s.Phone.Tap("ImgExit");
            // Leaving clears the seat on the server, returns the 150 chips so the wallet is back
            // at 2500, shows the tabs again and empties ActiveGameList.
            Assert.Null(Seat(s, "101", 1));
            Assert.Equal(2500, App.objMainUserViewModel.PlayerChip);
            Assert.Contains("tabs:", s.Phone.Show());
            Assert.Empty(ModCommon.ActiveGameList);
        }

        [Fact]
        public void PlayMoneyPlayerWithoutTheMinimumIsRefused()
        {
            // This player lacks the table's minimum, so the seat tap is refused before anything is
            // reserved: Reserved stays null, not an empty object.
            using var s = AtTable("bob@example.com", "bob123", 1);
            s.Phone.Tap("\"Seat here\"");
            Assert.Contains("toast: Not enough Chips.", s.Phone.Show());
            Assert.Null(s.Server.FindTable("202")["Reserved"]);
        }

        [Fact]
        public void TableInfoShowsTheServersData()
        {
            using var s = AtTable();
            s.Phone.Tap("\"Info\"");
            var info = s.Phone.Show();
            Assert.Contains("\"Ulaanbaatar\"", info);
            Assert.Contains("\"No Limit\"", info);
            s.Phone.Tap("ImgConfirm");
        }

        [Fact]
        public void InfoAtATournamentTableShowsTheTournamentsInfoFromTheServer()
        {
            using var s = AtTourneyTable();
            s.Phone.Tap("\"Info\"");
            var info = s.Phone.Show();
            // At a tournament table Info shows tournament 103's data, not the cash-table info, and
            // closing it returns to the table with the stack unchanged.
            Assert.Contains("TourneyInfo", info);
            Assert.Contains("\"103\"", info);
            Assert.Contains("\"75/150\"", info);
            s.Phone.Tap("ImgClosePopup");
            Assert.Contains("\"Frank 3000\"", s.Phone.Show());
        }

        [Fact]
        public void ProfilePopupsOpenFromTheSeatsAndTheAvatarIsSet()
        {
            using var s = AtTable();
            BuyIn(s, 100);
            s.Phone.Tap("\"Carol 150\"");
            var other = s.Phone.Show();
            Assert.Contains("\"Carol\"", other);
            Assert.Contains("\"9800\"", other);
            s.Phone.Tap("ImgClosePopup");
            s.Phone.Tap("\"Alice 100\"");
            Assert.Contains("ShowOwnProfileData", s.Phone.Show());
            s.Phone.Tap("BG_PlayerAvatar");
            s.Phone.Pick("DefaultAvatarList", 2);
            Assert.Equal("Avatar3.png", s.Server.State.FindPlayer("alice@example.com").Avatar);
            Assert.Equal("Avatar3.png", App.objMainUserViewModel.ProfileImageSource);
            s.Phone.Tap("BG_PlayerAvatar");
            s.Phone.Tap("GallryIcon");
            Assert.Equal("/profileimages/1.png", s.Server.State.FindPlayer("alice@example.com").Avatar);
            Assert.Equal("/profileimages/1.png", App.objMainUserViewModel.ProfileImageSource);
        }

        [Fact]
        public void LostConnectionShowsTheCloseTableViewWhichLeavesTheTable()
        {
            using var s = AtTable();
            s.Server.Stop();
            s.Phone.Pump();
            Assert.Contains("\"Could not connect to server!!\"", s.Phone.Show());
            s.Phone.Tap("ImgExit");
            Assert.Contains("tabs:", s.Phone.Show());
        }

        // Frank (seed) joins his running Daily Freeroll (rebuy 3000 chips for 10, at most 2; add-on 5000 for 20) from the popup
        // after login: its table 1031 opens.
        static Session AtTourneyTable()
        {
            var s = HomeTests.LogIn("frank@example.com", "frank123");
            s.Phone.Pick("ActiveTourneyList", 0);
            s.Phone.Tap("ImgJoin");
            // Banners that appear after joining are closed so later taps reach the table.
            Session.CloseBanners(s.Phone);
            return s;
        }

        [Fact]
        public void TournamentBreaksOfferRebuysAndTheAddOnAndItsEndShowsThePlaceAndPrize()
        {
            using var s = AtTourneyTable();
            Assert.Contains("\"Frank 3000\"", s.Phone.Show());
            // The flag picks the break type: false brings the rebuy offer and true the add-on
            // offer, as the checks that follow show.
            s.Server.StartBreak("103", false);
            s.Phone.Pump();
            var offer = s.Phone.Show();
            Assert.Contains("\"Rebuy\"", offer);
            Assert.Contains("\"500\"", offer);
            // The offer again before it is closed: its countdown still takes a second a tick, on the main thread.
            s.Server.StartBreak("103", false);
            s.Phone.Pump();
            var countdown = ((GameTable)s.Phone.App.MainPage.Navigation.ModalStack.Last()).ObjTourneyAddOnRebuyView;
            // main records the thread running the test; each PropertyChanged raised on any other
            // thread adds one to offMain, which must stay 0.
            int main = System.Environment.CurrentManagedThreadId, offMain = 0;
            countdown.PropertyChanged += (o, e) => offMain += System.Environment.CurrentManagedThreadId == main ? 0 : 1;
            s.PumpUntil(() => countdown.TimerCount != "60 sec");
            Assert.Equal(("59 sec", 0), (countdown.TimerCount, offMain));
            // ImgRebuy2 buys two rebuys at once: 3000 plus 2 × 3000 gives 9000 chips, and 2 × 10
            // off the wallet leaves 480.
            s.Phone.Tap("ImgRebuy2");
            Assert.Contains("\"Frank 9000\"", s.Phone.Show());
            Assert.Equal(480, App.objMainUserViewModel.PlayerChip);
            // With both allowed rebuys used, the next rebuy break only shows the REBUY END notice,
            // which ImgCancel closes.
            s.Server.StartBreak("103", false);
            s.Phone.Pump();
            Assert.Contains("\"* REBUY END\"", s.Phone.Show());
            s.Phone.Tap("ImgCancel");
            Assert.DoesNotContain("REBUY END", s.Phone.Show());
            s.Server.StartBreak("103", true);
            s.Phone.Pump();
            Assert.Contains("\"Do you want to buy add on 5000 chips for 20?\"", s.Phone.Show());
            // ImgDeposit opens the cashier on top of the table; Back returns to the add-on offer.
            s.Phone.Tap("ImgDeposit");
            Assert.IsType<Views.Cashier.CashierHomePage>(s.Phone.App.MainPage.Navigation.ModalStack.Last());
            s.Phone.Back();
            // The add-on adds 5000 for 20: 9000 becomes 14000 and the wallet 480 becomes 460.
            s.Phone.Tap("ImgAddOn");
            Assert.Contains("\"Frank 14000\"", s.Phone.Show());
            Assert.Equal(460, App.objMainUserViewModel.PlayerChip);
            // Ending the tournament shows the place and prize and pays the 500 prize into the
            // wallet: 460 plus 500 gives 960.
            s.Server.EndTournament("103");
            s.Phone.Pump();
            var end = s.Phone.Show();
            Assert.Contains("Daily Freeroll Tournament.\n\nYou placed 1st in the tournament and won 500", end);
            Assert.Equal(960, App.objMainUserViewModel.PlayerChip);
            s.Phone.Tap("ImgOk");
            Assert.DoesNotContain("You placed", s.Phone.Show());
        }

        [Fact]
        public void AnEmojiSentToAPlayerShowsAtTheSendersSeat()
        {
            using var s = AtTable();
            BuyIn(s, 100);
            s.Phone.Tap("\"Carol 150\"");
            // The third emoji, Emoji3.png, appears beside the sender's own seat label rather than
            // the receiver's.
            s.Phone.Pick("EmojiItemList", 2);
            Assert.Contains("\"Alice 100\" Emoji3.png", s.Phone.Show());
        }

        [Fact]
        public void HandHistoryListsTheServersHandsAndShowsOnesSteps()
        {
            using var s = AtTable();
            // Swiping up opens the hand history list built from the server's hands, with 5001
            // shown first along with its showdown and win marks.
            s.Phone.Swipe(SwipeDirection.Up);
            var screen = s.Phone.Show();
            Assert.Contains("\"Hand Id : 5001\"", screen);
            Assert.Contains("\"Showdown\"", screen);
            Assert.Contains("ActionWIN.png", screen);
            // The image tap opens the detail of hand 5002.
            s.Phone.Tap("OnClickHandHistoryImage");
            Assert.Contains("\"Hands ID: 5002\"", s.Phone.Show());
            // A hand whose every step carries an action value.
            s.Server.State.Hands.First(h => (string)h["HandNumber"] == "5002")["Steps"][0]["ActionValues"] = "QS,QD";
            s.Phone.Pick("HandHistoryListview", 1);
            screen = s.Phone.Show();
            Assert.Contains("\"Hand Id : 5002\"", screen);
            Assert.DoesNotContain("PageLoader", screen);
            Assert.Contains("CardQH.png", screen);
        }

        // The menu's hand replayer: the dates from its calendar, the server's game types (the picked one taken), won hands only.
        [Fact]
        public void VisualizerListsThePlayersHandsByGameTypeAndOpensOne()
        {
            // Clears the static game type list that earlier tests may have filled, so the picker's
            // entries are loaded during this run.
            ModCommon.ObjGameTypeList = null;
            using var s = HomeTests.LogIn("alice@example.com", "alice123");
            s.Phone.Tab("Menu");
            s.Phone.Tap("HandVisualizer");
            // The popup's view model holds the dates; tapping the label showing the start date
            // opens its calendar.
            var vm = (ViewModels.GameTables.HandVisualizerViewModel)PopupNavigation.Instance.PopupStack.Last().BindingContext;
            s.Phone.Tap($"\"{vm.V_StartDate}\"");
            // Months from the current month to December of the target year: in March of that same
            // year it is 0 × 12 + 12 − 3 = 9 taps on ">"; a negative count taps "<" instead.
            var months = (2026 - System.DateTime.Today.Year) * 12 + 12 - System.DateTime.Today.Month;
            for (var i = 0; i < System.Math.Abs(months); i++) s.Phone.Tap(months > 0 ? "\">\"" : "\"<\"");
            s.Phone.Tap("\"1\"");
            s.Phone.Tap($"\"{vm.V_EndDate}\"");
            // The end-date calendar is already on the start date's month, so only the day is
            // picked.
            s.Phone.Tap("\"2\"");
            Assert.Equal(("2026-12-01", "2026-12-02"), (vm.V_StartDate, vm.V_EndDate));
            s.Phone.Tap("lblGameType");
            Assert.Contains("\"5 Card Omaha\"", s.Phone.Show());
            s.Phone.Pick("ListGameType", 1);
            // Index 1 of the game type list is Omaha with id 2; the next pick goes back to index
            // 0, Texas Hold'em, for the search.
            Assert.Equal(("Omaha", 2), (vm.SelectedGameName, vm.SelectedGameID));
            s.Phone.Tap("lblGameType");
            s.Phone.Pick("ListGameType", 0);
            Assert.Contains("\"Texas Hold'em\"", s.Phone.Show());
            s.Phone.Tap("btnSearch");
            var screen = s.Phone.Show();
            Assert.Contains("\"5001\"", screen);
            Assert.Contains("\"5002\"", screen);
            // BtnWonHandsOff switches the search to won hands only, which drops hand 5001.
            s.Phone.Tap("BtnWonHandsOff");
            s.Phone.Tap("btnSearch");
            screen = s.Phone.Show();
            Assert.DoesNotContain("\"5001\"", screen);
            s.Phone.Pick("HandDetailList", 0);
            Assert.Contains("\"Hand Id : 5002\"", s.Phone.Show());
            // Back from the hand returns to the replayer popup, whose header stays on screen.
            s.Phone.Back();
            s.Phone.Tap("lblGameType");
            Assert.Contains("\"HAND REPLAYER\"", s.Phone.Show());
        }
    }
}
