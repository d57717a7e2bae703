/*
 * Entry subclass that adds seven boolean bindable properties, each false by default, for the
 * platform renderer to read. They cover plain background, custom password, background, borderless,
 * login-password background, digits only and player entry. Each follows the same pattern: a static
 * BindableProperty registered under the wrapper's name, and a wrapper that reads and writes it
 * through GetValue and SetValue. Because of that, XAML, styles and bindings can set them like any
 * built-in Entry property.
 */
using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // Entry whose flags tell the platform renderer how to draw it (plain background, password eye, border, digits only).
    public class NativeEntry : Entry
    {
        /// <summary>
        /// nameof ties each registered name to its wrapper property, so a XAML setter or binding on
        /// the wrapper name reaches this store entry.
        /// </summary>
        public static readonly BindableProperty IsPlaneTextBGProperty = BindableProperty.Create(nameof(IsPlaneTextBG), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsCustomtPasswordProperty = BindableProperty.Create(nameof(IsCustomtPassword), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsShowBGCProperty = BindableProperty.Create(nameof(IsShowBGC), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsBorderlessProperty = BindableProperty.Create(nameof(IsBorderless), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsLoginPassBGProperty = BindableProperty.Create(nameof(IsLoginPassBG), typeof(bool), typeof(NativeEntry), false);
        public static readonly BindableProperty IsOnlyNumbersProperty = BindableProperty.Create(nameof(IsOnlyNumbers), typeof(bool), typeof(NativeEntry), false);

        /// <summary>
        /// The wrappers hold no state of their own. The value lives in the bindable property store,
        /// so setting it from code, a style or a binding all land in the same place.
        /// </summary>
        public bool IsPlaneTextBG { get => (bool)GetValue(IsPlaneTextBGProperty); set => SetValue(IsPlaneTextBGProperty, value); }
        public bool IsCustomtPassword { get => (bool)GetValue(IsCustomtPasswordProperty); set => SetValue(IsCustomtPasswordProperty, value); }
        public bool IsShowBGC { get => (bool)GetValue(IsShowBGCProperty); set => SetValue(IsShowBGCProperty, value); }
        public bool IsBorderless { get => (bool)GetValue(IsBorderlessProperty); set => SetValue(IsBorderlessProperty, value); }
        public bool IsLoginPassBG { get => (bool)GetValue(IsLoginPassBGProperty); set => SetValue(IsLoginPassBGProperty, value); }
        public bool IsOnlyNumbers { get => (bool)GetValue(IsOnlyNumbersProperty); set => SetValue(IsOnlyNumbersProperty, value); }
        /// <summary>
        /// IsPlayerEntry is declared after the others but follows the same pattern and also
        /// defaults to false.
        /// </summary>
        public static readonly BindableProperty IsPlayerEntryProperty = BindableProperty.Create(nameof(IsPlayerEntry), typeof(bool), typeof(NativeEntry), false);
        public bool IsPlayerEntry { get => (bool)GetValue(IsPlayerEntryProperty); set => SetValue(IsPlayerEntryProperty, value); }
    }
}
