/*
 * Exercises the settings popups reached from the menu, and also profile pages, language change,
 * password change, logout and e-mail binding, against a logged-in session. Open brings up the
 * settings list only when it is not already in front, then taps an entry by its text. Top and
 * Field read the front popup and its fields by reflection, so the tests can check image opacities
 * and item sources that the screen text does not show. Saved values are checked in the static
 * SettingsImplementationChanges, and several tests set the statics they changed back at the end,
 * because the next test sees the same values.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using DLToolkit.Forms.Controls;
using FenneTra.UtilityClasses;
using FenneTra.Views.Menu;
using FenneTra.Views.Profile;
using Plugin.Multilingual;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace FenneTra.Tests
{
    public class ProfileTests
    {
        /// <summary>
        /// Last throws InvalidOperationException when no popup is open.
        /// </summary>
        static PopupPage Top => PopupNavigation.Instance.PopupStack.Last();
        /// <summary>
        /// Finds public or non-public instance fields only; a missing name makes GetField return
        /// null and GetValue throw, and a field of another type fails the cast.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        static Session LoggedIn(string email = "alice@example.com", string password = "alice123")
        {
            var s = new Session();
            s.Login(email, password);
            return s;
        }

        // The settings list as the lobby's menu opens it, then the entry showing that text.
        static void Open(Session s, string entry)
        {
            // After Back from a settings page the list is in front again, so the menu is only used
            // the first time.
            if (!(PopupNavigation.Instance.PopupStack.LastOrDefault() is SettingPopup))
            {
                s.Phone.Tap("Menu");
                s.Phone.Tap("\"Settings\"");
            }
            s.Phone.Tap($"\"{entry}\"");
        }

        [Fact]
        public void EachSettingsEntryOpensItsPageAndBackReturnsToTheList()
        {
            using var s = LoggedIn();
            // Switch account is listed twice to check that its page opens again after Back.
            var pages = new (string, Type)[] { ("General", typeof(GeneralSettingPopupPage)), ("Sound", typeof(SoundSettingPopupPage)), ("Theme", typeof(ThemeSettingPopupPage)),
                ("Chat", typeof(ChatSettingPopup)), ("Game", typeof(GameSettingPopupPage)), ("Language", typeof(LanguagePopup)), ("Change password", typeof(Changepassword)),
                ("Switch account", typeof(SwitchAccountPopup)), ("Switch account", typeof(SwitchAccountPopup)) };
            foreach (var (entry, page) in pages)
            {
                Open(s, entry);
                Assert.IsType(page, Top);
                Assert.NotNull(Top.Content);
                s.Phone.Back();
                Assert.IsType<SettingPopup>(Top);
            }
            // The Bind e-mail row is absent for this player; UnverifiedPlayerBindsAnEmail shows
            // when it appears.
            Assert.DoesNotContain("Bind e-mail", s.Phone.Show());
        }

        [Fact]
        public void GeneralSettingsAreSavedShownAgainAndReset()
        {
            using var s = LoggedIn();
            // Set first so the check after saving shows that General leaves IsPopTable as it was.
            SettingsImplementationChanges.IsPopTable = true;
            Open(s, "General");
            s.Phone.Tap("lblPopuppg");
            s.Phone.Tap("lblBlkInvite");
            s.Phone.Tap("lblSaveButton");
            Assert.Contains("General settings saved", s.Phone.Show());
            Assert.True(SettingsImplementationChanges.IsDisablePopup && SettingsImplementationChanges.IsBlockInvite && SettingsImplementationChanges.IsPopTable);
            Open(s, "General");
            // On reopening, the saved choice shows as opacity 1 on DisableBtn1 and 0 on
            // EnableSponsorBtn1.
            Assert.Equal(1, Field<Image>(Top, "DisableBtn1").Opacity);
            Assert.Equal(0, Field<Image>(Top, "EnableSponsorBtn1").Opacity);
            s.Phone.Tap("IconReset");
            Assert.False(SettingsImplementationChanges.IsDisablePopup || SettingsImplementationChanges.IsBlockInvite);
            s.Phone.Back();
            Open(s, "General");
            Assert.Equal(0, Field<Image>(Top, "DisableBtn1").Opacity);
            // Restored because the static outlives this test.
            SettingsImplementationChanges.IsPopTable = false;
        }

        static IList Rows(Session s) => (IList)Field<ListView>(Top, "SoundList").ItemsSource;

        [Fact]
        public void SoundSettingsAreSavedShownAgainAndReset()
        {
            using var s = LoggedIn();
            Open(s, "Sound");
            // The mute tap clears IsMuteAll, and the tap on row 8 turns off the sound stored in
            // IsPlayerFold while IsPlayerBet stays on.
            s.Phone.Tap("RB_MuteImage1");
            s.Phone.Pick("SoundList", 8);
            s.Phone.Tap("lblSaveButton");
            Assert.False(SettingsImplementationChanges.IsMuteAll || SettingsImplementationChanges.IsPlayerFold);
            Assert.True(SettingsImplementationChanges.IsPlayerBet);
            Open(s, "Sound");
            Assert.Equal(0, Field<Image>(Top, "RB_MuteImage").Opacity);
            // On reopening only row 8 shows opacity 0 among the ten rows.
            Assert.Equal(new double[] { 1, 1, 1, 1, 1, 1, 1, 1, 0, 1 }, Rows(s).Cast<dynamic>().Select(r => (double)r.ImageOpacity2));
            s.Phone.Tap("IconReset");
            Assert.True(SettingsImplementationChanges.IsMuteAll && SettingsImplementationChanges.IsPlayerFold);
            s.Phone.Back();
            Open(s, "Sound");
            Assert.Equal(1, Field<Image>(Top, "RB_MuteImage").Opacity);
            // After the reset, row 8 is on again, so the same tap turns it off once more.
            s.Phone.Pick("SoundList", 8);
            s.Phone.Tap("lblSaveButton");
            Assert.False(SettingsImplementationChanges.IsPlayerFold);
            // Both flags are set back to the values the reset gave them.
            SettingsImplementationChanges.IsPlayerFold = SettingsImplementationChanges.IsMuteAll = true;
        }

        [Fact]
        public void ThemeSettingsKeepUntouchedChoicesAndReset()
        {
            using var s = LoggedIn();
            // Set before opening so the save can show that an untouched deck choice is kept:
            // facecards3 stays in CARDDECK and ModCommon.FaceCardDeck.
            SettingsImplementationChanges.CARDDECK = "facecards3";
            Open(s, "Theme");
            // Table index 0 stores GameTable1 and back index 1 stores backcard2.
            s.Phone.Pick("TableItemList", 0);
            s.Phone.Pick("BackCardItemList", 1);
            s.Phone.Tap("lblSaveButton");
            Assert.Equal(("GameTable1", "facecards3", "backcard2", "facecards3"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME, ModCommon.FaceCardDeck));
            Open(s, "Theme");
            // On reopening only the chosen first table shows opacity 1.
            Assert.Equal(new double[] { 1, 0, 0, 0 }, ((IList)Field<FlowListView>(Top, "TableItemList").FlowItemsSource).Cast<dynamic>().Select(t => (double)t.ImageOpacity2));
            s.Phone.Pick("FaceCardItemList", 1);
            s.Phone.Pick("BackCardItemList", 2);
            // The second save leaves the back at backcard3, which the deck reset below keeps.
            s.Phone.Tap("lblSaveButton");
            Open(s, "Theme");
            // The table's, the deck's and the back's reset icons, in that order: the deck alone, then the back alone.
            s.Phone.Tap("IconReset", 2);
            Assert.Equal(("GameTable1", "facecards1", "backcard3"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
            s.Phone.Tap("IconReset", 3);
            Assert.Equal(("GameTable1", "facecards1", "backcard1"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
            // Reset all also resets the table, to GameTable4, so the fourth table is the one lit
            // on reopening.
            s.Phone.Tap("IconResetAll");
            Assert.Equal(("GameTable4", "facecards1", "backcard1"), (SettingsImplementationChanges.TABLENAME, SettingsImplementationChanges.CARDDECK, SettingsImplementationChanges.BACKCARDNAME));
            s.Phone.Back();
            Open(s, "Theme");
            Assert.Equal(new double[] { 0, 0, 0, 1 }, ((IList)Field<FlowListView>(Top, "TableItemList").FlowItemsSource).Cast<dynamic>().Select(t => (double)t.ImageOpacity2));
        }

        [Fact]
        public void ChatColoursAndFontSizeAreSavedShownAgainAndReset()
        {
            using var s = LoggedIn();
            Open(s, "Chat");
            s.Phone.Tap("DealerChatPicker");
            s.Phone.Pick("ColorItemList", 2);
            s.Phone.Tap("WinningTextPicker");
            s.Phone.Pick("ColorItemList", 3);
            s.Phone.Tap("FontSizePicker");
            s.Phone.Tap("\"Large\"");
            // Dealer colour index 2 stores #FFFF00, winning-text index 3 stores #00FF00, Large
            // stores font size "18", and the untouched player colour stays #FFFFFF.
            s.Phone.Tap("lblDisableEmo");
            s.Phone.Tap("lblSaveButton");
            Assert.Equal(("#FFFF00", "#FFFFFF", "#00FF00", "Large", "18", true), (SettingsImplementationChanges.DColor, SettingsImplementationChanges.PColor,
                SettingsImplementationChanges.WColor, SettingsImplementationChanges.ChatFontSizeText, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.DisableEmoticons));
            Open(s, "Chat");
            Assert.Equal(Color.FromHex("#FFFF00"), Field<View>(Top, "DealerChatPicker").BackgroundColor);
            Assert.Contains("Label \"Large\"", s.Phone.Show());
            // Reopening loads the saved values into the page, so saving again unchanged keeps
            // "18".
            s.Phone.Tap("lblSaveButton");
            Assert.Equal("18", SettingsImplementationChanges.ChatFontSize);
            Open(s, "Chat");
            s.Phone.Tap("IconReset");
            // The reset restores the dealer colour to #00ffff, the winning colour to #FFFFFF,
            // Small with "12", and emoticons enabled.
            Assert.Equal(("#00ffff", "#FFFFFF", "Small", "12", false), (SettingsImplementationChanges.DColor, SettingsImplementationChanges.WColor,
                SettingsImplementationChanges.ChatFontSizeText, SettingsImplementationChanges.ChatFontSize, SettingsImplementationChanges.DisableEmoticons));
            s.Phone.Back();
            Open(s, "Chat");
            Assert.Equal(Color.FromHex("#00ffff"), Field<View>(Top, "DealerChatPicker").BackgroundColor);
        }

        [Fact]
        public void GameSettingsAreSavedShownAgainAndReset()
        {
            using var s = LoggedIn();
            Open(s, "Game");
            // The switch is shown as "on" or "off" in the screen text, so the saved state can be
            // read back after reopening.
            s.Phone.Tap("PopTableSwitch");
            s.Phone.Tap("\"Save\"");
            Assert.True(SettingsImplementationChanges.IsPopTable);
            Open(s, "Game");
            Assert.Contains("#PopTableSwitch on", s.Phone.Show());
            s.Phone.Tap("IconReset");
            Assert.False(SettingsImplementationChanges.IsPopTable);
            s.Phone.Back();
            Open(s, "Game");
            Assert.Contains("#PopTableSwitch off", s.Phone.Show());
        }

        [Fact]
        public void ChosenLanguageIsConfirmedAndTheRestartedAppShowsIt()
        {
            using var s = LoggedIn();
            try
            {
                Open(s, "Language");
                s.Phone.Tap("\"हिंदी\"");
                s.Phone.Tap("lblSaveButton");
                Assert.IsType<ConfirmLanguageSetting>(Top);
                // Confirming stores "hi", quits the app and disconnects the socket; the restarted
                // app shows the login placeholder in Hindi.
                s.Phone.Tap("ImgYes");
                Assert.True(s.Phone.HasQuit);
                Assert.False(App.objMainUserViewModel.objAsyncSocketClient.IsConnected);
                Assert.Equal("hi", SettingsImplementationChanges.Lang);
                s.Phone.Start();
                Assert.Contains("placeholder \"ईमेल\"", s.Phone.Show());
            }
            finally
            {
                // Runs even when an assertion fails, so later tests read English strings.
                SettingsImplementationChanges.Lang = "en";
                CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("en");
            }
        }

        [Fact]
        public void LanguagePageShowsTheSignInInTheChosenLanguage()
        {
            using var s = new Session();
            try
            {
                // The language page is set as the main page directly; confirming Hindi shows the
                // sign-in form in that language.
                s.Phone.App.MainPage = new LanguagePageIOS("LOGIN");
                s.Phone.Tap("HindiBtn");
                s.Phone.Tap("btnConfirm");
                Assert.Contains("placeholder \"ईमेल\"", s.Phone.Show());
            }
            finally
            {
                SettingsImplementationChanges.Lang = "en";
                CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo("en");
            }
        }

        [Fact]
        public void PasswordChangeRefusesBadInputAndTheNewPasswordLogsIn()
        {
            using var s = LoggedIn();
            Open(s, "Change password");
            // Each save is refused in turn: all fields empty, a confirmation that differs, then a
            // wrong current password; the fourth save with all three right succeeds and returns to
            // the settings list.
            s.Phone.Tap("lblSaveButton");
            Assert.Contains("toast: Please enter all the passwords", s.Phone.Show());
            s.Phone.Type("EntryCurrentPass", "alice123");
            s.Phone.Type("EntryNewpass", "secret99");
            s.Phone.Type("EntryConpass", "secret98");
            s.Phone.Tap("lblSaveButton");
            Assert.Contains("toast: New password and confirm password do not match", s.Phone.Show());
            s.Phone.Type("EntryCurrentPass", "wrong1");
            s.Phone.Type("EntryConpass", "secret99");
            s.Phone.Tap("lblSaveButton");
            Assert.Contains("toast: The current password is wrong.", s.Phone.Show());
            s.Phone.Type("EntryCurrentPass", "alice123");
            s.Phone.Tap("lblSaveButton");
            Assert.Contains("toast: Password changed successfully.", s.Phone.Show());
            Assert.IsType<SettingPopup>(Top);
            // Switching account and restarting lets the login prove the new password works.
            Open(s, "Switch account");
            s.Phone.Tap("ImgYes");
            s.Phone.Start();
            s.Login("alice@example.com", "secret99");
            Assert.IsType<Views.Lobby.MainTabPage>(s.Phone.App.MainPage);
        }

        [Fact]
        public void FeedbackListShowsTheServersMessagesAndOnesDetails()
        {
            using var s = LoggedIn();
            s.Phone.Tap("lblUsername");
            s.Phone.Tap("My feedback");
            var list = s.Phone.Show();
            Assert.Contains("\"Game suggestion\"", list);
            Assert.Contains("\"Payment\"", list);
            // Index 1 is the Payment entry, whose detail popup shows its full message.
            s.Phone.Pick("FeedBackListView", 1);
            Assert.IsType<DetailedFeedbackMessage>(Top);
            Assert.Contains("My deposit took a day to show in the cashier.", s.Phone.Show());
        }

        [Fact]
        public void ContactShowsTheVersionAndOpensTheLink()
        {
            using var s = LoggedIn();
            s.Phone.Tap("lblUsername");
            s.Phone.Tap("Contact");
            // The contact page shows the running version with a "V " prefix.
            Assert.Contains("\"V " + ModCommon.CurrentVersion + "\"", s.Phone.Show());
            s.Phone.Tap("ImgEmail");
            Assert.Equal("https://www.facebook.com/FenneTra/", s.Phone.OpenedUri.ToString());
        }

        [Fact]
        public void LogoutSendsLogoutClosesTheAppWhichStartsAgainAtTheLogin()
        {
            using var s = LoggedIn();
            s.Phone.Tap("Menu");
            s.Phone.Tap("\"Logout\"");
            // The confirmation text comes from the Mongolian strings; Yes quits and disconnects
            // the socket.
            Assert.Contains("Та үнэхээр гарахыг хүсч байна уу??", s.Phone.Show());
            s.Phone.Tap("ImgYes");
            Assert.True(s.Phone.HasQuit);
            Assert.False(App.objMainUserViewModel.objAsyncSocketClient.IsConnected);
            // Kick must report false once the player has logged out.
            Assert.False(s.Server.Kick("alice@example.com"));
            s.Phone.Start();
            Assert.Contains("#txtEmail", s.Phone.Show());
            s.Login("alice@example.com", "alice123");
            Assert.IsType<Views.Lobby.MainTabPage>(s.Phone.App.MainPage);
        }

        [Fact]
        public void UnverifiedPlayerBindsAnEmail()
        {
            // Only the real-money menu has a settings row; this player has not verified his e-mail.
            using var s = new Session();
            // Marked unverified before login so the settings list offers the Bind e-mail row.
            s.Server.State.FindPlayer("carol@example.com").EmailVerified = false;
            s.Login("carol@example.com", "carol123");
            Open(s, "Bind e-mail");
            s.Phone.Type("EntryEmail", "alice@example.com");
            s.Phone.Tap("lblSaveButton");
            // An address already registered is refused and the form stays open for another entry.
            Assert.Contains("toast: This email is already registered.", s.Phone.Show());
            s.Phone.Type("EntryEmail", "robert@example.com");
            s.Phone.Tap("lblSaveButton");
            // The server player under the new address is verified, the client flag follows, and
            // the settings list is back in front.
            Assert.True(s.Server.State.FindPlayer("robert@example.com").EmailVerified);
            Assert.True(App.objMainUserViewModel.IsEmailVerified);
            Assert.IsType<SettingPopup>(Top);
        }
    }
}
