/*
 * Named text lookups: each property passes its own name, through CallerMemberName, as the key to
 * TranslateExtension, so every read returns the text for the current culture.
 */
using System.Runtime.CompilerServices;

namespace FenneTra.LanguageHelpers
{
    // The app's texts by key, in the language chosen in the settings (see TranslateExtension).
    public static class AppResources
    {
        /// <summary>
        /// A null service provider works here because ProvideValue doesn't use it.
        /// </summary>
        static string T([CallerMemberName] string key = null) => (string)new TranslateExtension { Text = key }.ProvideValue(null);
        public static string lblKycPopup => T();
        public static string FileError => T();
        public static string valid1 => T();
        public static string valid4 => T();
        public static string valid5 => T();
        public static string valid6 => T();
        public static string valid9 => T();
        public static string valid10 => T();
        public static string valid12 => T();
        public static string valid13 => T();
        public static string valid14 => T();
        public static string valid16 => T();
        public static string SomethingWentWrong => T();
        public static string ServerErrorMsg => T();
    }
}
