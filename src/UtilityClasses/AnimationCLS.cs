/*
 * Shared static images, loaded when the class is first used, plus a sound helper and two
 * dictionaries of numbered images. PlayGameSoundEffect parses the saved volume with the invariant
 * culture, falls back to 1 when it is not a number, then plays "{soundId}.mp3" on the shared
 * player only if loading succeeds. Named builds keys and file names from a prefix and a count, so
 * each dictionary maps eight keys to eight files.
 */
using System.Linq;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    // The images the pages share, loaded once.
    public static class AnimationCLS
    {
        /// <summary>
        /// Static fields, so every page shares these ImageSource objects rather than creating its
        /// own.
        /// </summary>
        public static ImageSource Icon_PopupBackground = ImageSource.FromFile("popup_bg.png");
        public static ImageSource Icon_PopupHeader = ImageSource.FromFile("popup_header.png");
        public static ImageSource Icon_PopupFooter = ImageSource.FromFile("popup_footer.png");
        public static ImageSource Icon_PopupPageClose = ImageSource.FromFile("popup_close.png");
        public static ImageSource IconCircle_PopupPageClose = ImageSource.FromFile("popup_close_circle.png");
        public static ImageSource HomeLobbyBG = ImageSource.FromFile("home_lobby_bg.png");
        public static ImageSource GameLobbyBG = ImageSource.FromFile("game_lobby_bg.png");
        public static ImageSource newrowbg = ImageSource.FromFile("lobby_row_bg.png");
        public static ImageSource Image_User = ImageSource.FromFile("icon_user.png");
        public static ImageSource Image_Cup = ImageSource.FromFile("icon_cup.png");
        public static ImageSource Image_LateReg = ImageSource.FromFile("icon_late_reg.png");
        public static ImageSource Image_Private = ImageSource.FromFile("icon_private.png");
        public static ImageSource Image_Turbo = ImageSource.FromFile("icon_turbo.png");
        public static ImageSource Image_Fast = ImageSource.FromFile("icon_fast.png");
        public static ImageSource Image_Reentry = ImageSource.FromFile("icon_reentry.png");
        public static ImageSource Image_Bounty = ImageSource.FromFile("icon_bounty.png");
        public static ImageSource Image_SNG = ImageSource.FromFile("icon_sng.png");
        public static ImageSource Image_DoubleUp = ImageSource.FromFile("icon_double_up.png");

        // Plays one of the game's sounds (file "{soundId}.mp3") at the volume chosen in the sound settings.
        public static void PlayGameSoundEffect(string soundId)
        {
            var player = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;
            // Example: "0.5" gives 0.5, while an empty or non-numeric setting gives full volume 1.
            // InvariantCulture keeps "0.5" readable on devices whose decimal separator is a comma.
            player.Volume = double.TryParse(SettingsImplementationChanges.MaxVolume, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var volume) ? volume : 1;
            if (player.Load(soundId + ".mp3"))
                player.Play();
        }
        // The emojis a player sends at the table and the avatars he may pick, by key.
        public static System.Collections.Generic.Dictionary<string, ImageSource> objOwnEmojiSpriteBtn = Named("Emoji", 8);
        public static System.Collections.Generic.Dictionary<string, ImageSource> ObjDefaultAvatar = Named("Avatar", 8);
        /// <summary>
        /// Example: Named("Avatar", 8) maps "Avatar1" to "Avatar1.png" up through "Avatar8" to
        /// "Avatar8.png". Range starts at 1, so there is no key ending in 0.
        /// </summary>
        static System.Collections.Generic.Dictionary<string, ImageSource> Named(string prefix, int count) =>
            System.Linq.Enumerable.Range(1, count).ToDictionary(i => prefix + i, i => ImageSource.FromFile(prefix + i + ".png"));
    }
}
