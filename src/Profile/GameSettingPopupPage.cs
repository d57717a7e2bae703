/*
 * Popup for two game settings, each shown as a switch with a translated label. OnAppearing loads
 * both switches from SettingsImplementationChanges every time the popup shows, so unsaved edits
 * from an earlier visit are dropped. Save writes both values back, shows a toast and closes, while
 * Back closes without writing. The reset icon restores the defaults (table pop-up off, gesture
 * hints on) and saves them at once without closing.
 */
using System;
using System.Linq;
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.Profile
{
    // Game settings: bring the table up on the player's turn, and show the game lobby's gesture hints again.
    public class GameSettingPopupPage : PopupPage
    {
        public bool IsPageOpen;
        /// <summary>
        /// The switches hold the edited values between OnAppearing and Save; the stored settings
        /// change only in SaveGameSetting.
        /// </summary>
        readonly Switch PopTableSwitch = new Switch(), GesturesSwitch = new Switch();

        static string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

        public GameSettingPopupPage()
        {
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            var reset = new Image { Source = "IconReset", WidthRequest = 30, HeightRequest = 30, HorizontalOptions = LayoutOptions.End };
            reset.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(OnResetButton) });
            // Local helpers build both buttons and both switch rows the same way; each button runs
            // its action when its Completed event fires.
            SubmitImage Button(string key, Action done)
            {
                var button = new SubmitImage { RegularSource = "BtnBlank", LabelText = Translate(key), WidthRequest = 164, HeightRequest = 40, PressedScale = 0.9 };
                button.Completed += (s, e) => done();
                return button;
            }
            View Row(string key, Switch toggle) => new StackLayout { Orientation = StackOrientation.Horizontal, Children = { toggle, new Label { Text = Translate(key), TextColor = Color.White, VerticalOptions = LayoutOptions.Center } } };
            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.Center, Margin = new Thickness(30, 0), Padding = 10, BackgroundColor = Color.FromHex("#1C1C1C"),
                Children =
                {
                    new Label { Text = Translate("Game settings"), FontSize = 20, TextColor = Color.FromHex("#B9B9B9"), HorizontalOptions = LayoutOptions.Center },
                    reset, Row("Bring the table up on my turn", PopTableSwitch), Row("Show the game lobby gestures", GesturesSwitch),
                    new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Children = { Button("Буцах", Close), Button("Хадгалах", Save) } }
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Read on every appearance, not in the constructor, so the switches show the stored
            // values even when the same page instance is shown again.
            PopTableSwitch.IsToggled = SettingsImplementationChanges.IsPopTable;
            GesturesSwitch.IsToggled = SettingsImplementationChanges.IsShowGameLobbyGestures;
        }

        /// <summary>
        /// The one place that writes the settings. Save and OnResetButton both call it, so the two
        /// values are always written together.
        /// </summary>
        void SaveGameSetting()
        {
            SettingsImplementationChanges.IsPopTable = PopTableSwitch.IsToggled;
            SettingsImplementationChanges.IsShowGameLobbyGestures = GesturesSwitch.IsToggled;
        }

        void Save()
        {
            SaveGameSetting();
            CustomToast.ShortMessage("Game settings saved successfully!!!");
            Close();
        }

        void OnResetButton()
        {
            // Defaults are PopTableSwitch off and GesturesSwitch on. They are saved immediately,
            // so pressing Back after a reset does not undo it.
            PopTableSwitch.IsToggled = false;
            GesturesSwitch.IsToggled = true;
            SaveGameSetting();
            CustomToast.ShortMessage("Game settings Reset successfully!!!");
        }

        /// <summary>
        /// Removes only this page, and only while it is on the popup stack, so a second tap after
        /// closing does nothing.
        /// </summary>
        void Close()
        {
            if (PopupNavigation.Instance.PopupStack.Contains(this))
                PopupNavigation.Instance.RemovePageAsync(this);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed() => false;
    }
}
