/*
 * Tests the cashier screens by driving the app through a Session's phone against the in-process
 * game server, then checking both the screen text and the server's state. FromMenu opens a screen
 * the way a player would, and Chips reads balances straight from the server, so each balance
 * assert checks what the server holds rather than what the app shows. The player starts each test
 * with 2,500 chips, and every expected figure below is worked from that. Several tests stop the
 * server and start it again on the same port, so the app's stored address still reaches it.
 */
using System;
using System.IO;
using System.Linq;
using Rg.Plugins.Popup.Services;
using Xunit;

namespace FenneTra.Tests
{
    /// <summary>
    /// Each test starts its own Session and ends by disposing it through `using`, so no state is
    /// carried over from one test to the next.
    /// </summary>
    public class CashierTests
    {
        // The cashier as the lobby's menu opens it, on that row, then on the cashier's own tab header (an icon) if given.
        static Session FromMenu(string row, string header = null)
        {
            // Logs in with the same test account every time; the balances asserted below assume
            // its starting figure of 2,500.
            var s = new Session();
            s.Login("alice@example.com", "alice123");
            s.Phone.Tap("Menu");
            // The row is tapped with its text in quotes, because Show lists label text in quotes.
            s.Phone.Tap($"\"{row}\"");
            if (header != null) s.Phone.Tap(header);
            return s;
        }

        /// <summary>
        /// Reads the server's player record rather than the app's view model, so an amount the app
        /// displays but never sent to the server would fail here.
        /// </summary>
        static decimal Chips(Session s, string email) => s.Server.State.FindPlayer(email).Chips;

        [Fact]
        public void DashboardShowsTheServersBalanceWhatIsAtTablesAndHistory()
        {
            using var s = GameTableTests.AtTable();
            GameTableTests.BuyIn(s, 120);
            s.Phone.Tap("\"Lobby\"");
            s.Phone.Pick("GameTableList2", 1);
            GameTableTests.BuyIn(s, 560);
            s.Phone.Tap("\"Lobby\"");
            s.Phone.Tap("Menu");
            s.Phone.Tap("\"Dashboard\"");
            var screen = s.Phone.Show();
            // Two buy-ins of 120 and 560 put 680 at the tables, and 2,500 − 680 leaves 1,820 in
            // cash; the total still counts both.
            Assert.Contains("#lblCash \"Cash: 1,820\"", screen);
            Assert.Contains("#lblTotalCredit \"Total: 2,500\"", screen);
            Assert.Contains("#lblCreditATable \"At tables: 680\"", screen);
            // Carriage returns are stripped so the newline in the expected text matches on any
            // line ending; that newline also checks that nothing follows the Withdraw label on its
            // line.
            Assert.Contains("Label \"Withdraw\"\n", screen.Replace("\r", ""));
            Assert.Contains("\"Dec 01, 2026\"", screen);
            // She leaves both from Active tables, each close box in turn once the list has reloaded.
            s.Phone.Back();
            s.Phone.Tap("Active tables");
            // Each pass closes one table. After the first tap one close box should be left, and
            // after the second none.
            for (int left = 1; left >= 0; left--)
            {
                s.Phone.Tap("BoxView");
                // The list reloads after a close, so the count waits until no spinner is running;
                // counting earlier could see the old list.
                s.PumpUntil(() => !s.Phone.Show().Contains("running"));
                // Only tappable close boxes are counted, and the \b keeps longer names ending in
                // BoxView out of the count.
                Assert.Equal(left, System.Text.RegularExpressions.Regex.Matches(s.Phone.Show(), @"\bBoxView \(tap\)").Count);
            }
            Assert.Contains("\"No active tables\"", s.Phone.Show());
            s.Phone.Tap("Menu");
            s.Phone.Tap("\"Dashboard\"");
            Assert.Contains("#lblCreditATable \"At tables: 0\"", s.Phone.Show());
            // Leaving both tables brings the 680 back, so cash is again the full 2,500.
            Assert.Contains("#lblCash \"Cash: 2,500\"", s.Phone.Show());
        }

        [Fact]
        public void DepositThroughTheGatewayIsRefusedUnpaidAndCreditedOncePaid()
        {
            using var s = FromMenu("Deposit");
            // The deposit tab's history cannot come while the server is away; the page stays usable.
            s.Server.Stop();
            s.Phone.Tap("ImgDeposit");
            Assert.DoesNotContain("#GlobalGrid (disabled)", s.Phone.Show());
            // The server restarts on the port it had before, so the app, which keeps its address,
            // reaches it again without a new login.
            s.Server.Start(s.Server.Port);
            s.Phone.Tap("\"PayTM\"");
            Assert.Contains("Gateway: PayTM", s.Phone.Show());
            s.Phone.Tap("\"Банк сонгоно уу\"");
            s.Phone.Pick("BankListView", 1);
            s.Phone.Type("\"Deposit amount\"", "500");
            s.Phone.Tap("\"Deposit\"");
            // A deposit is credited only once the gateway has a payment, so this first try must
            // fail and leave the balance at 2,500.
            Assert.Contains("Deposit failed \nPayment not received.", s.Phone.Show().Replace("\r", ""));
            Assert.Equal(2500, Chips(s, "alice@example.com"));

            // The payment is booked under the player's ReferenceId held on the server, and the
            // next tap of Deposit finds it and credits 2,500 + 500 = 3,000.
            s.Server.Gateway.Pay(s.Server.State.FindPlayer("alice@example.com").ReferenceId, 500);
            s.Phone.Tap("\"Deposit\"");
            Assert.Contains("toast: Deposit done successfully", s.Phone.Show());
            Assert.Equal(3000, Chips(s, "alice@example.com"));
            Assert.Equal("Deposit", (string)s.Server.State.Transactions.Last()["TransType"]);
        }

        [Fact]
        public void WithdrawalGoesPendingAndIsCancelledFromThePendingList()
        {
            using var s = FromMenu("Withdraw");
            s.Phone.Tap("LblWBank");
            s.Phone.Pick("BankListView", 0);
            s.Phone.Type("lblEnterAmount", "700");
            s.Phone.Tap("\"Withdraw\"");
            Assert.Contains("Amount: 700", s.Phone.Show());
            s.Phone.Tap("\"Confirm\"");
            Assert.Contains("toast: Withdraw done successfully with ReferenceId FT", s.Phone.Show());
            // The withdrawal is taken at once while it is pending: 2,500 − 700 = 1,800.
            Assert.Equal(1800, Chips(s, "alice@example.com"));

            s.Phone.Tap("\"Pending requests\"");
            // A cancel sent while the server is away fails: the spinner goes and the player is told.
            s.Phone.Tap("Icon_CancelPendingReq.png");
            // The server is stopped after the cancel icon is tapped but before Yes, so only the
            // confirmation's request meets the dead server.
            s.Server.Stop();
            s.Phone.Tap("\"Yes\"");
            Assert.DoesNotContain("#ActPageLoder running", s.Phone.Show());
            Assert.Contains("toast: Something went wrong, Please try again!!", s.Phone.Show());
            s.Server.Start(s.Server.Port);
            s.Phone.Tap("Icon_CancelPendingReq.png");
            s.Phone.Tap("\"Yes\"");
            Assert.Contains("toast: Withdrawal Request cancelled.", s.Phone.Show());
            Assert.DoesNotContain("Pending requests", s.Phone.Show());
            Assert.Contains("#BtnWithdrawMoney", s.Phone.Show());
            // Cancelling returns the 700, bringing the balance back to 2,500, and the last
            // transaction is marked Cancelled rather than removed.
            Assert.Equal(2500, Chips(s, "alice@example.com"));
            Assert.Equal("Cancelled", (string)s.Server.State.Transactions.Last()["Status"]);
        }

        [Fact]
        public void WithdrawalRefusesAnEmptyOrTooLargeAmount()
        {
            using var s = FromMenu("Withdraw");
            s.Phone.Tap("LblWBank");
            s.Phone.Pick("BankListView", 0);
            // Withdraw is tapped with the amount field still empty, which must be refused before
            // anything is sent.
            s.Phone.Tap("\"Withdraw\"");
            Assert.Contains("Withdraw failed \nPlease enter the amount.", s.Phone.Show().Replace("\r", ""));
            s.Phone.Type("lblEnterAmount", "12345678901234567890");
            // The amount field keeps at most 18 characters: 20 digits are typed, and only the
            // first 18 remain.
            Assert.Contains("#lblEnterAmount \"123456789012345678\"", s.Phone.Show());
            s.Phone.Tap("\"Withdraw\"");
            // Even cut to 18 digits the amount is far above 2,500, so it is refused and the
            // balance stays as it was.
            Assert.Contains("Withdraw failed \nInsufficient balance.", s.Phone.Show().Replace("\r", ""));
            Assert.Equal(2500, Chips(s, "alice@example.com"));
        }

        [Fact]
        public void ABankWithoutStoredDetailsLetsThePlayerTypeThemAfterOneWithDetails()
        {
            using var s = FromMenu("Withdraw");
            // While the server is away the withdraw tab still opens and its bank row stays usable.
            s.Server.Stop();
            s.Phone.Tap("ImgWithdraw");
            s.Phone.Tap("LblWBank");
            // Checks that the bank row did not turn disabled while the server was unreachable.
            Assert.DoesNotContain("#LblWBank \"Банк сонгоно уу\" (tap) (disabled)", s.Phone.Show());
            s.Server.Start(s.Server.Port);
            s.Phone.Tap("LblWBank");
            s.Phone.Pick("BankListView", 0);
            // The first bank comes with a stored account number, which is shown but locked.
            Assert.Contains("\"5001234567\" placeholder \"Account number\" (disabled)", s.Phone.Show());
            s.Phone.Tap("LblWBank");
            s.Phone.Pick("BankListView", 1);
            // The second bank has no stored details, so the field must be empty and editable. The
            // newline right after the placeholder checks that no "(disabled)" follows.
            Assert.Contains("#txtAccountNumber \"\" placeholder \"Account number\"\n", s.Phone.Show().Replace("\r", ""));
        }

        [Fact]
        public void TransferMovesChipsToTheOtherPlayer()
        {
            using var s = FromMenu("Dashboard", "Icon_Transfer");
            s.Phone.Type("EntryAccountName", "Carol");
            // On the transfer tab, the fields used for an account name, an account number and an
            // IFSC code take the recipient's name, the amount and a note.
            s.Phone.Type("EntryAccountNumber", "300");
            s.Phone.Type("EntryIFSC", "for the game");
            s.Phone.Tap("Lblsave");
            Assert.Contains("toast: Transaction done successfully with ReferenceId FT", s.Phone.Show());
            Assert.Equal(2200, Chips(s, "alice@example.com"));
            // 300 moves from 2,500 to 2,200 on the sender's side, and the recipient rises by the
            // same 300.
            Assert.Equal(18300, Chips(s, "carol@example.com"));
            // The app's own view model must show the new balance too, not only the server.
            Assert.Equal(2200, App.objMainUserViewModel.PlayerChip);
        }

        [Fact]
        public void TransferToAnUnknownPlayerIsRefused()
        {
            using var s = FromMenu("Dashboard", "Icon_Transfer");
            s.Phone.Type("EntryAccountName", "Nobody");
            s.Phone.Type("EntryAccountNumber", "300");
            s.Phone.Tap("Lblsave");
            // The transfer is refused when no player has the typed name, and no chips leave the
            // sender.
            Assert.Contains("toast: Unknown player.", s.Phone.Show());
            Assert.Equal(2500, Chips(s, "alice@example.com"));
        }

        [Fact]
        public void KycRefusesEachMissingOrWrongDetailInTurnThenSubmits()
        {
            // A picture of 2 MB or more is refused; once the gallery holds none, the picker hands back its placeholder.
            var gallery = Directory.CreateDirectory(Path.Combine(AppContext.BaseDirectory, "gallery")).FullName;
            var big = Path.Combine(gallery, "big.png");
            // 3 << 20 bytes is a 3 MB file, over the 2 MB limit, so picking it must fail.
            File.WriteAllBytes(big, new byte[3 << 20]);
            Plugin.Media.CrossMedia.Current.Gallery = gallery;
            using var s = FromMenu("KYC Document");
            s.Phone.Tap("\"Upload KYC documents\"");
            s.Phone.Tap("KYCDocument1");
            Assert.Contains("toast: The picture could not be picked; choose one smaller than 2 MB.", s.Phone.Show());
            // With the big file gone the gallery is empty, so each later pick hands back the
            // picker's placeholder picture, which is enough to pass the picture checks.
            File.Delete(big);
            // Each check taps Submit and expects one refusal. The lines below fill one missing
            // detail at a time, so every refusal shows that the checks before it passed.
            void Refused(string text) { s.Phone.Tap("SubmitButton"); Assert.Contains("toast: " + text, s.Phone.Show()); }
            Refused("Please choose a picture of your PAN card.");
            s.Phone.Tap("KYCDocument1");
            Refused("Please enter your PAN number.");
            s.Phone.Type("lblPanNo", "ABCDE1234");
            // Nine characters are refused, and so are eleven in the next try; only ten in the
            // stated pattern pass.
            Refused("Please enter a valid PAN number: five letters, four digits and one letter.");
            s.Phone.Type("lblPanNo", "XABCDE1234F");
            Refused("Please enter a valid PAN number: five letters, four digits and one letter.");
            s.Phone.Type("lblPanNo", "ABCDE1234F");
            Refused("Please choose a picture of your Aadhaar card.");
            s.Phone.Tap("KYCDocument2");
            Refused("Please enter your Aadhaar number.");
            s.Phone.Type("lblAdharNo", "234567890123");
            // Twelve digits can still be refused, so the check goes beyond length and digits; the
            // next number, differing only in its last digit, passes.
            Refused("Please enter a valid 12-digit Aadhaar number.");
            s.Phone.Type("lblAdharNo", "234567890124");
            Refused("Please enter your first name.");
            s.Phone.Type("txt_FirstName", "Alice");
            Refused("Please enter your last name.");
            // Nothing may be stored before every check passes.
            Assert.Empty(s.Server.State.Kyc);
            s.Phone.Type("txt_LastName", "Smith");
            s.Phone.Tap("SubmitButton");
            var kyc = Assert.Single(s.Server.State.Kyc);
            // The stored record holds the account, both numbers and KYC status P.
            Assert.Equal(("alice@example.com", "ABCDE1234F", "234567890124", "P"), (kyc.Email, kyc.PANCardNumber, kyc.PlayerAadharNumber, kyc.KYCStatus));
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.Contains("KYC status: P", s.Phone.Show());
            Assert.Contains("toast: Your KYC documents are being verified.", s.Phone.Show());
        }
    }
}
