/*
 * Tests the shared pages of the app by driving it through a Session's phone against the in-process
 * server. The pages covered are the web pages, the update and maintenance pages at login, the
 * table chat, the career pages, the close and logout popups, and page disposal. Some tests open a
 * raw TCP connection to the server's socket port, which is one above its HTTP port, and speak the
 * line protocol themselves, fields separated by tabs, to act as a second player or a second login.
 * PumpUntil lets the app process what arrives until a condition holds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Chat;
using FenneTra.Views.Chat;
using FenneTra.Views.CommanPages;
using FenneTra.Views.Lobby;
using FenneTra.Views.Menu;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace FenneTra.Tests
{
    // Common pages, the table chat and the career pages.
    public class CommonTests
    {
        [Theory]
        [InlineData("Privacy policy", "/privacy.asp")]
        [InlineData("Fair gaming", "/app/fair-gaming.asp")]
        [InlineData("Terms", "/terms.asp")]
        [InlineData("My Account", "/myaccount/setSession2.asp?sid=")]
        [InlineData("IconGift", "/app/rewards.asp")]
        public void EachWebPageOpensOnItsServerPageAndCloses(string opener, string page)
        {
            // Each case gets a fresh Session; My Account opens from the Menu tab, the gift icon
            // straight from the lobby, and every other page from the profile.
            using var s = new Session();
            s.Login("alice@example.com", "alice123");
            if (opener == "My Account") s.Phone.Tab("Menu");
            else if (opener != "IconGift") s.Phone.Tap("lblUsername");
            s.Phone.Tap(opener == "IconGift" ? opener : $"\"{opener}\"");
            // The page's address is read from the WebView line of the screen dump, whose last word
            // is its URL.
            var url = s.Phone.Show().Split('\n').First(l => l.TrimStart().StartsWith("WebView")).Split(' ').Last();
            Assert.StartsWith(ModCommon.BaseURL + page, url);
            // Fetching the URL checks that the server actually serves the page, not just that the
            // app built the right address.
            var reply = new HttpClient().Send(new HttpRequestMessage(HttpMethod.Get, url));
            Assert.True(reply.IsSuccessStatusCode);
            s.Phone.Tap("ImgClosePopup");
            // Closing must leave no popup open.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
        }

        [Fact]
        public void AnOldAppVersionAtLoginOpensUpdateWhichDownloadsAndCloses()
        {
            using var s = new Session();
            // With the server announcing version 2.0.0, login must stop at the update page rather
            // than reach the main tab page.
            s.Server.State.AppVersion = "2.0.0";
            s.Login("alice@example.com", "alice123");
            Assert.Contains("FenneTra has a new version,Please update it!", s.Phone.Show());
            Assert.IsNotType<MainTabPage>(s.Phone.App.MainPage);
            s.Phone.Tap("ImgUpdate");
            // The update button opens the APK's address on the server and quits the app.
            Assert.Equal(ModCommon.BaseURL + "/app/FenneTra.apk", s.Phone.OpenedUri.ToString());
            Assert.True(s.Phone.HasQuit);
        }

        [Fact]
        public void MaintenanceAtLoginOpensMaintenanceWhichLogsOutAndCloses()
        {
            using var s = new Session();
            s.Server.State.Maintenance = true;
            s.Login("alice@example.com", "alice123");
            Assert.Contains("FenneTra is under maintanance!", s.Phone.Show());
            s.Phone.Back();
            // Back must not leave the maintenance page.
            Assert.Contains("FenneTra is under maintanance!", s.Phone.Show());
            s.Phone.Tap("ImgMaintanance");
            Assert.True(s.Phone.HasQuit);
            // Kick finding nobody shows the app's connection was closed when it quit.
            Assert.False(s.Server.Kick("alice@example.com"));
        }

        [Fact]
        public void ChatSendsALineAndShowsItWithTheOtherPlayersLinesButNotAnEmptyLine()
        {
            using var s = GameTableTests.AtTable();
            s.Phone.Tap("\"Chat\"");
            var chat = (ChatBox)PopupNavigation.Instance.PopupStack.Last();
            var messages = ((MainChatViewModel)chat.BindingContext).Messages;
            s.Phone.Type("TxtMessage", "   ");
            s.Phone.Tap("iconsend.png");
            // A message of spaces only is not sent and adds nothing to the list.
            Assert.Empty(messages);
            s.Phone.Type("TxtMessage", "hello table");
            s.Phone.Tap("iconsend.png");
            // A sent line shows only once it comes back, so the test waits for it.
            s.PumpUntil(() => messages.Count == 1);

            using var bob = new TcpClient("127.0.0.1", s.Server.Port + 1);
            var bobOut = new StreamWriter(bob.GetStream()) { AutoFlush = true, NewLine = "\n" };
            // The raw connection logs in as a second player with the same LOGIN fields the app
            // uses, then chats to table 101.
            bobOut.WriteLine("LOGIN\tbob@example.com\tbob123\t1\t1.0.0");
            bobOut.WriteLine("SENDCHAT\tbob@example.com\t101\thi alice");
            s.PumpUntil(() => messages.Count == 2);

            var screen = s.Phone.Show();
            Assert.Contains("\"hello table\"", screen);
            Assert.Contains("bob@example.com", screen);
            Assert.Contains("\"hi alice\"", screen);
            // The player's own line is outgoing and the other player's is incoming, in the order
            // they arrived.
            Assert.False(messages[0].IsIncoming);
            Assert.True(messages[1].IsIncoming);
            // The input is cleared after a send.
            Assert.Equal("", ((MainChatViewModel)chat.BindingContext).OutGoingText);
        }

        // Nothing in the app or the server sends the dealer's lines yet: the test hands them to the table's chat itself.
        [Fact]
        public void DealerLinesAreColouredByWhatTheySay()
        {
            using var s = GameTableTests.AtTable();
            s.Phone.Tap("\"Chat\"");
            var chat = (ChatBox)PopupNavigation.Instance.PopupStack.Last();
            s.Phone.Tap("\"Dealer Chat\"");
            chat.AddMessagesToChat("Dealing flop");
            chat.AddMessagesToChat("Bob won 400");
            chat.AddMessagesToChat("Dealing *river*");
            Assert.Contains("\"Bob won 400\"", s.Phone.Show());
            var colours = ((MainChatViewModel)chat.BindingContext).AdminMessages.Select(m => m.MessageColor);
            // Each line gets its own colour, in the order the lines were added: a dealing line, a
            // win line, and a line with a starred word.
            Assert.Equal(new[] { SettingsImplementationChanges.DColor, SettingsImplementationChanges.WColor, SettingsImplementationChanges.PColor }, colours);
        }

        // The career page's game-type menu (from the profile); picking a tournament after a variant leaves only it marked.
        [Fact]
        public void CareerMenuSectionsExpandAndCollapseAndEachRowRaisesItsItem()
        {
            using var s = new Session();
            s.Login("alice@example.com", "alice123");
            s.Phone.Tap("lblUsername");
            s.Phone.Tap("Career");
            var menu = s.Phone.App.MainPage.Navigation.ModalStack.Last().Descendants().OfType<CareerMainMenu>().Single();
            var items = new List<string>();
            // Collects the item each row raises, for the ordered check at the end.
            menu.ClubItemClicked += items.Add;
            Assert.Contains("Texas Holdem", s.Phone.Show());
            foreach (var row in new[] { "Texas Holdem", "Omaha", "Texas RIT", "Omaha RIT", "PLO5", "PLO5 RIT", "PLO6" }) s.Phone.Tap($"\"{row}\"");
            s.Phone.Tap("\"Tournament\"");
            // Opening the Tournament section closes the ring-game section.
            Assert.DoesNotContain("Texas Holdem", s.Phone.Show());
            s.Phone.Tap("\"SNG\"");
            // Counts the radio images that are fully visible: after SNG follows the variants, only
            // one may be marked.
            Assert.Equal(1, menu.Descendants().OfType<Image>().Count(i => ((FileImageSource)i.Source)?.File == "RadioBtn2" && i.Opacity == 1));
            s.Phone.Tap("\"MTT\"");
            Assert.Contains("\"MTT\"", s.Phone.Show());
            s.Phone.Tap("\"Ring Game\"");
            Assert.Contains("Texas Holdem", s.Phone.Show());
            // Opening Ring Game again closes the tournament section.
            Assert.DoesNotContain("\"MTT\"", s.Phone.Show());
            Assert.DoesNotContain("#tornament", s.Phone.Show());
            s.Phone.Tap("\"Ring Game\"");
            Assert.DoesNotContain("Texas Holdem", s.Phone.Show());
            // One item per tap, in tap order: the seven variants, then SNG and MTT; the header
            // taps raise nothing.
            Assert.Equal(new[] { "CashGameTexas", "CashGameOmaha", "CashGameTexasRTI", "CashGameOmahaRTI", "CashGameOmaha5Card", "CashGameOmahaRIT5Card", "CashGameOmaha6Card", "GlobalSNG", "GlobalMTT" }, items);
        }

        [Fact]
        public void CareerOpensFromTheProfileListsTheSessionsOfThePickedGameTypeAndExplainsItsFigures()
        {
            using var s = new Session();
            s.Login("alice@example.com", "alice123");
            s.Phone.Tap("lblUsername");
            s.Phone.Tap("Career");
            var screen = s.Phone.Show();
            Assert.Contains("\"S-1001\"", screen);
            // At first only the default game type's session is listed; S-1003 matches neither type
            // picked here.
            Assert.DoesNotContain("S-1002", screen);
            Assert.DoesNotContain("S-1003", screen);
            s.Phone.Tap("\"Omaha\"");
            // The list for Omaha comes from the server, so the test waits for it.
            s.PumpUntil(() => s.Phone.Show().Contains("S-1002"));
            Assert.DoesNotContain("S-1001", s.Phone.Show());
            s.Phone.Tap("?");
            Assert.Contains("lblVPIP", s.Phone.Show());
            s.Phone.Tap("ImgConfirm");
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            s.Phone.Tap("Back");
            // Back returns to the profile page, which shows My feedback.
            Assert.Contains("\"My feedback\"", s.Phone.Show());
        }

        [Fact]
        public void BackOnTheLobbyAsksToCloseAndYesLogsOutAndClosesTheApp()
        {
            using var s = new Session();
            s.Login("alice@example.com", "alice123");
            s.Phone.Back();
            Assert.IsType<CloseApplicationPopup>(PopupNavigation.Instance.PopupStack.Single());
            s.Phone.Tap("ImgNo");
            // No closes the popup and keeps the app running.
            Assert.Empty(PopupNavigation.Instance.PopupStack);
            Assert.False(s.Phone.HasQuit);
            s.Phone.Back();
            s.Phone.Tap("ImgYes");
            Assert.True(s.Phone.HasQuit);
            // Yes also closes the app's socket, and the server then has nothing left to kick.
            Assert.False(App.objMainUserViewModel.objAsyncSocketClient.IsConnected);
            Assert.False(s.Server.Kick("alice@example.com"));
        }

        [Fact]
        public void AKickOpensLogoutPopupWhoseOkClosesTheApp()
        {
            using var s = new Session();
            s.Login("alice@example.com", "alice123");
            s.Server.Kick("alice@example.com");
            // The kick arrives over the socket, so the test waits for the popup.
            s.PumpUntil(() => PopupNavigation.Instance.PopupStack.Count > 0);
            Assert.Contains("alice@example.com, You are kicked by our administrator.", s.Phone.Show());
            // Back leaves the popup open, so its button can still be tapped.
            s.Phone.Back();
            s.Phone.Tap("ImgYes");
            Assert.True(s.Phone.HasQuit);
        }

        [Fact]
        public void ALoginElsewhereOpensLogoutPopup()
        {
            using var s = new Session();
            s.Login("alice@example.com", "alice123");
            using var other = new TcpClient("127.0.0.1", s.Server.Port + 1);
            // A second connection logs in to the same account; the app's session must be told it
            // was logged in elsewhere.
            new StreamWriter(other.GetStream()) { AutoFlush = true }.Write("LOGIN\talice@example.com\talice123\t1\t1.0.0\n");
            s.PumpUntil(() => PopupNavigation.Instance.PopupStack.Count > 0);
            Assert.Contains("Logged in elsewhere", s.Phone.Show());
        }

        // The pages' disposable handle is a placeholder: disposing a page leaves the process's standard input (fd 0)
        // open, where a socket or file opened later would otherwise land and then be closed under its owner.
        [Fact]
        public void DisposingAPageLeavesStandardInputOpen()
        {
            using var s = new Session();
            // Checks that fd 0 exists before the dispose, so that the check after it proves
            // something.
            Assert.True(File.Exists("/proc/self/fd/0"));
            new Views.CocossharpGameTable.POPUPPAGES.TableExitPopup().Dispose();
            Assert.True(File.Exists("/proc/self/fd/0"));
        }
    }
}
