/*
 * Builds the lists behind the settings screens from the stored settings and sends profile changes
 * to the server. Each Show method rebuilds its collection from SettingsImplementationChanges and
 * returns an already completed task. A row whose value matches the stored choice gets
 * ImageOpacity2 = 1. Server calls post to WebServiceCall.GetDataFromAPI with the signed-in user's
 * email or id, then parse the JSON reply. The list properties are replaced whole, and their plain
 * setters do not go through Set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using FenneTra.LanguageHelpers;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.WebCall;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace FenneTra.ViewModels.Profile
{
    // The settings pages: the choices on screen, the lists they pick from, and the calls to the server.
    public class ProfilePageViewModel : BaseViewModel
    {

        // A row of the sound and colour lists: ImageOpacity2 = 1 marks it chosen, ImageOpacity1 = 1 not chosen.
        public class AllSoundType : BaseViewModel
        {
            /// <summary>
            /// Backing fields for the opacity pair. Their setters go through Set, unlike the plain
            /// properties, so a row can be redrawn when its mark changes.
            /// </summary>
            double imageOpacity1, imageOpacity2;
            public string SoundID { get; set; }
            public string SoundName { get; set; }
            public string BackColor { get; set; }
            /// <summary>
            /// Colors and Themes set only ImageOpacity2, so on those rows ImageOpacity1 stays 0.
            /// </summary>
            public double ImageOpacity1 { get => imageOpacity1; set => Set(ref imageOpacity1, value); }
            public double ImageOpacity2 { get => imageOpacity2; set => Set(ref imageOpacity2, value); }
        }

        // A table, face-card deck or card back to pick in the theme settings.
        public class ThemeType : AllSoundType
        {
            public string TableName { get; set; }
            /// <summary>
            /// Each image name is the stored name itself: a row named "GameTable2" shows the image
            /// "GameTable2".
            /// </summary>
            public string TableImage => TableName;
            public string TableDisplayName { get; set; }
            public string CardName { get; set; }
            public string FaceCardImage => CardName;
            public string FaceCardDisplayName { get; set; }
            public string BackCardName { get; set; }
            public string BackCardImage => BackCardName;
            public string BackCardDisplayName { get; set; }
        }

        /// <summary>
        /// SMenuName holds the untranslated key, SettingMenuName holds its translated text, and
        /// ImageUrl holds the row's icon.
        /// </summary>
        public class SettingMenu
        {
            public string SMenuName { get; set; }
            public string SettingMenuName { get; set; }
            public string ImageUrl { get; set; }
        }

        /// <summary>
        /// Looks the key up through TranslateExtension.ProvideValue with no service provider and
        /// casts the result to string.
        /// </summary>
        static string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

        /// <summary>
        /// Backing fields for the properties below whose setters go through Set.
        /// </summary>
        string selectedDealerColor, selectedPlayerColor, selectedWinningTextColor, selectedFontColor, chatFontSizeText, feedbackType, feedbackMessage;
        public string SelectedDealerColor { get => selectedDealerColor; set => Set(ref selectedDealerColor, value); }
        public string SelectedPlayerColor { get => selectedPlayerColor; set => Set(ref selectedPlayerColor, value); }
        public string SelectedWinningTextColor { get => selectedWinningTextColor; set => Set(ref selectedWinningTextColor, value); }
        public string SelectedFontColor { get => selectedFontColor; set => Set(ref selectedFontColor, value); }
        public string ChatFontSizeText { get => chatFontSizeText; set => Set(ref chatFontSizeText, value); }
        /// <summary>
        /// ChatFontSize is a plain property; only ChatFontSizeText goes through Set.
        /// </summary>
        public string ChatFontSize { get; set; }
        public bool DisableEmo { get; set; }

        public bool IsDisablePopup { get; set; }
        public bool IsEnableSponsor { get; set; }
        public bool IsBlockInvite { get; set; }
        public bool IsPopTable { get; set; }
        public string LangStatus { get; set; }
        public string SelectedLang { get; set; }

        public string lblVolume { get; set; }
        public bool IsMuteAll { get; set; }
        public bool IsTurnEnd { get; set; }
        public bool IsCardShuffle { get; set; }
        public bool IsYourTurn { get; set; }
        public bool IsPlayerFold { get; set; }
        public bool IsPlayerBet { get; set; }
        public bool IsPlayerCheck { get; set; }
        public bool IsPlayerAllIn { get; set; }
        public bool IsPlayerRaise { get; set; }
        public bool IsCardDeal { get; set; }
        public bool IsChipMove { get; set; }

        public ObservableCollection<SettingMenu> SettingsMenuList { get; set; }
        public ObservableCollection<AllSoundType> SoundList { get; set; }
        public ObservableCollection<ThemeType> TableList { get; set; }
        public ObservableCollection<ThemeType> CardList { get; set; }
        public ObservableCollection<ThemeType> BackCardList { get; set; }
        public string SelectedTable { get; set; }
        public string SelectedFaceCard { get; set; }
        public string SelectedBackCard { get; set; }

        public ObservableCollection<AllSoundType> _ChoosePlayerColor { get; set; }
        public ObservableCollection<AllSoundType> _ChooseDealerColor { get; set; }
        public ObservableCollection<AllSoundType> _ChooseWinningTextColor { get; set; }
        public string SelectedThemeColor { get; set; }

        public string FeedbackType { get => feedbackType; set => Set(ref feedbackType, value); }
        public string FeedbackMessage { get => feedbackMessage; set => Set(ref feedbackMessage, value); }

        /// <summary>
        /// The password colour starts as grey (169, 169, 169).
        /// </summary>
        Color passwordColor = Color.FromRgb(169, 169, 169);
        public string Obj_CurrentPassword { get; set; }
        public string Obj_NewPassword { get; set; }
        public string Obj_ConfirmPassword { get; set; }
        public Color strPasswordColor { get => passwordColor; set => Set(ref passwordColor, value); }

        public Task ShowSettingList()
        {
            // Each name is both the row's key and its translation key. "BINDEMAIL" is added last,
            // and only while the user's email is unverified, giving nine rows instead of eight.
            var names = new[] { "General", "Sound", "Theme", "Chat", "Game", "Language", "Password", "SwitchAccount" }.ToList();
            if (!App.objMainUserViewModel.IsEmailVerified)
                names.Add("BINDEMAIL");
            // Every row uses the same icon, "iconmore".
            SettingsMenuList = new ObservableCollection<SettingMenu>(names.Select(n => new SettingMenu { SMenuName = n, SettingMenuName = Translate(n), ImageUrl = "iconmore" }));
            return Task.CompletedTask;
        }

        // The sounds in the order the settings list shows them, each with the setting that holds it.
        public Task ShowSoundList()
        {
            // Each tuple is (SoundID, translation key, on). The assignments inside the initializer
            // copy each stored setting into its property as the array is built. The tuples
            // therefore keep the stored values even after the mute-all override below, which is
            // why the rows also test IsMuteAll.
            var flags = new (string, string, bool)[]
            {
                ("YOURTURN", "Your turn", IsYourTurn = SettingsImplementationChanges.IsYourTurn), ("ENDTURN", "Turn ends", IsTurnEnd = SettingsImplementationChanges.IsTurnEnd),
                ("CARDSHUFF", "Card shuffle", IsCardShuffle = SettingsImplementationChanges.IsCardShuffle), ("DEALCARD", "Card deal", IsCardDeal = SettingsImplementationChanges.IsCardDeal),
                ("POT", "Chips to pot", IsChipMove = SettingsImplementationChanges.IsChipMove), ("CHECK", "Check", IsPlayerCheck = SettingsImplementationChanges.IsPlayerCheck),
                ("BET", "Bet", IsPlayerBet = SettingsImplementationChanges.IsPlayerBet), ("RAISE", "Raise", IsPlayerRaise = SettingsImplementationChanges.IsPlayerRaise),
                ("FOLD", "Fold", IsPlayerFold = SettingsImplementationChanges.IsPlayerFold), ("ALLIN", "All in", IsPlayerAllIn = SettingsImplementationChanges.IsPlayerAllIn)
            };
            // Mute all stands for every sound chosen.
            if (IsMuteAll)
                IsYourTurn = IsTurnEnd = IsCardShuffle = IsCardDeal = IsChipMove = IsPlayerCheck = IsPlayerBet = IsPlayerRaise = IsPlayerFold = IsPlayerAllIn = true;
            SoundList = new ObservableCollection<AllSoundType>(flags.Select(f => new AllSoundType
            {
                SoundID = f.Item1, SoundName = Translate(f.Item2), ImageOpacity2 = f.Item3 || IsMuteAll ? 1 : 0, ImageOpacity1 = f.Item3 || IsMuteAll ? 0 : 1
            }));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds count rows named name + 1 … name + count, each shown as the translated name plus
        /// its number. Only the row whose name equals chosen exactly, case-sensitive, is marked.
        /// For example, count 4, "GameTable" and "GameTable3" give GameTable1 to GameTable4 with
        /// the third marked. A chosen value matching no row leaves all four unmarked.
        /// </summary>
        static ObservableCollection<ThemeType> Themes(int count, string name, string chosen, System.Func<string, string, ThemeType> make) =>
            new ObservableCollection<ThemeType>(Enumerable.Range(1, count).Select(i => { var t = make(name + i, Translate(name) + " " + i); t.ImageOpacity2 = name + i == chosen ? 1 : 0; return t; }));

        public Task ShowTableList()
        {
            // SelectedTable takes the stored TABLENAME as the argument is evaluated, so it always
            // matches the list just built.
            TableList = Themes(4, "GameTable", SelectedTable = SettingsImplementationChanges.TABLENAME, (n, d) => new ThemeType { TableName = n, TableDisplayName = d });
            return Task.CompletedTask;
        }

        public Task ShowFaceCardList()
        {
            CardList = Themes(4, "facecards", SelectedFaceCard = SettingsImplementationChanges.CARDDECK, (n, d) => new ThemeType { CardName = n, FaceCardDisplayName = d });
            return Task.CompletedTask;
        }

        public Task ShowBackCardList()
        {
            BackCardList = Themes(4, "backcard", SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME, (n, d) => new ThemeType { BackCardName = n, BackCardDisplayName = d });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Nine colours given as hex strings. Each row's SoundID and BackColor are both the hex
        /// string. The match ignores case, so a stored "#00FFFF" marks "#00ffff". A stored colour
        /// not in the table marks no row.
        /// </summary>
        static readonly string[] ChatColors = { "#FFFFFF", "#00ffff", "#FFFF00", "#00FF00", "#FF8C00", "#FF69B4", "#ADD8E6", "#FF4500", "#C0C0C0" };
        static ObservableCollection<AllSoundType> Colors(string chosen) => new ObservableCollection<AllSoundType>(ChatColors.Select(c => new AllSoundType
        {
            SoundID = c, BackColor = c, ImageOpacity2 = string.Equals(c, chosen, System.StringComparison.OrdinalIgnoreCase) ? 1 : 0
        }));

        /// <summary>
        /// The player, dealer and winning-text lists differ only in the stored colour they mark:
        /// PColor, DColor or WColor.
        /// </summary>
        public Task ShowPlayerColorList()
        {
            _ChoosePlayerColor = Colors(SettingsImplementationChanges.PColor);
            return Task.CompletedTask;
        }

        public Task ShowDealerColorList()
        {
            _ChooseDealerColor = Colors(SettingsImplementationChanges.DColor);
            return Task.CompletedTask;
        }

        public Task ShowWinningTextColorList()
        {
            _ChooseWinningTextColor = Colors(SettingsImplementationChanges.WColor);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Posts the user's email and deserializes the reply text straight into FeedBackData.
        /// </summary>
        public async Task<FeedBackData> BindFeedBackList() =>
            JsonConvert.DeserializeObject<FeedBackData>(await WebServiceCall.GetDataFromAPI("GetFeedbackList", new { Email = App.objMainUserViewModel.UserEmail }));

        // Asks the server to change the password; returns the server's answer (Status, Message).
        public async Task<JObject> ChangePassword() => JObject.Parse(await WebServiceCall.GetDataFromAPI("ChangePassword",
            new { Email = App.objMainUserViewModel.UserEmail, OldPassword = Obj_CurrentPassword, NewPassword = Obj_NewPassword }));

        // The player's own picture, one of the app's avatars or an uploaded photo, kept by the server.
        public string AvatarName { get; set; }
        /// <summary>
        /// The photo's raw bytes. UploadProfileImage sends them as Base64, so they must be set
        /// first; Convert.ToBase64String throws on null.
        /// </summary>
        public byte[] ImageArray { get; set; }

        /// <summary>
        /// The anonymous object's property names, UserId and AvatarName, come from the members it
        /// copies.
        /// </summary>
        public Task SavePlayerAvatar() => SaveProfileImage("SavePlayerAvatar", new { App.objMainUserViewModel.UserId, AvatarName });

        public Task UploadProfileImage() => SaveProfileImage("UploadProfileImage", new { App.objMainUserViewModel.UserId, Image = Convert.ToBase64String(ImageArray) });

        /// <summary>
        /// A reply that is not JSON makes JObject.Parse throw and fails the task.
        /// ProfileImageSource changes only when Status is true. A missing or false Status casts to
        /// null or false and leaves the picture as it was.
        /// </summary>
        async Task SaveProfileImage(string method, object data)
        {
            var reply = JObject.Parse(await WebServiceCall.GetDataFromAPI(method, data));
            if ((bool?)reply["Status"] == true) App.objMainUserViewModel.ProfileImageSource = (string)reply["ProfileImage"];
        }
    }
}
