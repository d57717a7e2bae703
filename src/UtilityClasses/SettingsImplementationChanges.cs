/*
 * Typed properties over the device's CrossSettings store. Each getter reads the stored value or
 * its default, and each setter writes straight back. Nothing is cached, so a write is visible to
 * the next read anywhere in the app. The key is the property's own name through nameof, so
 * renaming a property changes its key and leaves any value saved under the old name unread.
 */
using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace FenneTra.UtilityClasses
{
    // The player's settings, stored on the device under their own names.
    public static class SettingsImplementationChanges
    {
        /// <summary>
        /// Fetched on every access rather than held in a field.
        /// </summary>
        static ISettings AppSettings => CrossSettings.Current;

        /// <summary>
        /// Default is "en" until a language is saved.
        /// </summary>
        public static string Lang { get => AppSettings.GetValueOrDefault(nameof(Lang), "en"); set => AppSettings.AddOrUpdateValue(nameof(Lang), value); }
        /// <summary>
        /// Empty text is the default, so any non-empty stored value is distinguishable from never
        /// set.
        /// </summary>
        public static string ShowLangPopup { get => AppSettings.GetValueOrDefault(nameof(ShowLangPopup), ""); set => AppSettings.AddOrUpdateValue(nameof(ShowLangPopup), value); }
        /// <summary>
        /// The colour settings are stored as hex strings. This one and two of the others default to
        /// "#FFFFFF".
        /// </summary>
        public static string PColor { get => AppSettings.GetValueOrDefault(nameof(PColor), "#FFFFFF"); set => AppSettings.AddOrUpdateValue(nameof(PColor), value); }
        public static string DColor { get => AppSettings.GetValueOrDefault(nameof(DColor), "#00ffff"); set => AppSettings.AddOrUpdateValue(nameof(DColor), value); }
        public static string WColor { get => AppSettings.GetValueOrDefault(nameof(WColor), "#FFFFFF"); set => AppSettings.AddOrUpdateValue(nameof(WColor), value); }
        public static string FColor { get => AppSettings.GetValueOrDefault(nameof(FColor), "#FFFFFF"); set => AppSettings.AddOrUpdateValue(nameof(FColor), value); }
        /// <summary>
        /// Font size is stored as text, "12" by default, and is kept separately from
        /// ChatFontSizeText below. This class does not keep the two in step.
        /// </summary>
        public static string ChatFontSize { get => AppSettings.GetValueOrDefault(nameof(ChatFontSize), "12"); set => AppSettings.AddOrUpdateValue(nameof(ChatFontSize), value); }
        public static string ChatFontSizeText { get => AppSettings.GetValueOrDefault(nameof(ChatFontSizeText), "Small"); set => AppSettings.AddOrUpdateValue(nameof(ChatFontSizeText), value); }
        /// <summary>
        /// ModCommon.SetFaceCard copies this into ModCommon.FaceCardDeck. A new deck reaches the
        /// tables only after SetFaceCard runs again.
        /// </summary>
        public static string CARDDECK { get => AppSettings.GetValueOrDefault(nameof(CARDDECK), "facecards1"); set => AppSettings.AddOrUpdateValue(nameof(CARDDECK), value); }
        public static string BACKCARDNAME { get => AppSettings.GetValueOrDefault(nameof(BACKCARDNAME), "backcard1"); set => AppSettings.AddOrUpdateValue(nameof(BACKCARDNAME), value); }
        /// <summary>
        /// Defaults to "GameTable4" when nothing is saved.
        /// </summary>
        public static string TABLENAME { get => AppSettings.GetValueOrDefault(nameof(TABLENAME), "GameTable4"); set => AppSettings.AddOrUpdateValue(nameof(TABLENAME), value); }
        /// <summary>
        /// This and the following toggles through IsShowGameLobbyGestures default to true when
        /// never saved.
        /// </summary>
        public static bool IsYourTurn { get => AppSettings.GetValueOrDefault(nameof(IsYourTurn), true); set => AppSettings.AddOrUpdateValue(nameof(IsYourTurn), value); }
        public static bool IsTurnEnd { get => AppSettings.GetValueOrDefault(nameof(IsTurnEnd), true); set => AppSettings.AddOrUpdateValue(nameof(IsTurnEnd), value); }
        public static bool IsPlayerRaise { get => AppSettings.GetValueOrDefault(nameof(IsPlayerRaise), true); set => AppSettings.AddOrUpdateValue(nameof(IsPlayerRaise), value); }
        public static bool IsPlayerFold { get => AppSettings.GetValueOrDefault(nameof(IsPlayerFold), true); set => AppSettings.AddOrUpdateValue(nameof(IsPlayerFold), value); }
        public static bool IsPlayerCheck { get => AppSettings.GetValueOrDefault(nameof(IsPlayerCheck), true); set => AppSettings.AddOrUpdateValue(nameof(IsPlayerCheck), value); }
        public static bool IsPlayerBet { get => AppSettings.GetValueOrDefault(nameof(IsPlayerBet), true); set => AppSettings.AddOrUpdateValue(nameof(IsPlayerBet), value); }
        public static bool IsPlayerAllIn { get => AppSettings.GetValueOrDefault(nameof(IsPlayerAllIn), true); set => AppSettings.AddOrUpdateValue(nameof(IsPlayerAllIn), value); }
        public static bool IsChipMove { get => AppSettings.GetValueOrDefault(nameof(IsChipMove), true); set => AppSettings.AddOrUpdateValue(nameof(IsChipMove), value); }
        public static bool IsCardShuffle { get => AppSettings.GetValueOrDefault(nameof(IsCardShuffle), true); set => AppSettings.AddOrUpdateValue(nameof(IsCardShuffle), value); }
        public static bool IsCardDeal { get => AppSettings.GetValueOrDefault(nameof(IsCardDeal), true); set => AppSettings.AddOrUpdateValue(nameof(IsCardDeal), value); }
        public static bool IsShowGameLobbyGestures { get => AppSettings.GetValueOrDefault(nameof(IsShowGameLobbyGestures), true); set => AppSettings.AddOrUpdateValue(nameof(IsShowGameLobbyGestures), value); }
        /// <summary>
        /// Defaults to true, like the toggles above.
        /// </summary>
        public static bool IsMuteAll { get => AppSettings.GetValueOrDefault(nameof(IsMuteAll), true); set => AppSettings.AddOrUpdateValue(nameof(IsMuteAll), value); }
        /// <summary>
        /// The flags from here through IsPopTable default to false.
        /// </summary>
        public static bool IsEnableSponsor { get => AppSettings.GetValueOrDefault(nameof(IsEnableSponsor), false); set => AppSettings.AddOrUpdateValue(nameof(IsEnableSponsor), value); }
        public static bool IsDisablePopup { get => AppSettings.GetValueOrDefault(nameof(IsDisablePopup), false); set => AppSettings.AddOrUpdateValue(nameof(IsDisablePopup), value); }
        public static bool IsBlockInvite { get => AppSettings.GetValueOrDefault(nameof(IsBlockInvite), false); set => AppSettings.AddOrUpdateValue(nameof(IsBlockInvite), value); }
        public static bool DisableEmoticons { get => AppSettings.GetValueOrDefault(nameof(DisableEmoticons), false); set => AppSettings.AddOrUpdateValue(nameof(DisableEmoticons), value); }
        public static bool IsPopTable { get => AppSettings.GetValueOrDefault(nameof(IsPopTable), false); set => AppSettings.AddOrUpdateValue(nameof(IsPopTable), value); }
        /// <summary>
        /// Stored as text with default "1", not as a number.
        /// </summary>
        public static string MaxVolume { get => AppSettings.GetValueOrDefault(nameof(MaxVolume), "1"); set => AppSettings.AddOrUpdateValue(nameof(MaxVolume), value); }
        /// <summary>
        /// An integer setting with default 0.
        /// </summary>
        public static int GiftVersionCode { get => AppSettings.GetValueOrDefault(nameof(GiftVersionCode), 0); set => AppSettings.AddOrUpdateValue(nameof(GiftVersionCode), value); }
    }
}
