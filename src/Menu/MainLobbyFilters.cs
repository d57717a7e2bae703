/*
 * Overlay with a game-type caption, a blinds picker and a Reset button. The picker starts at the
 * saved BLIND_FILTER value. ApplyFilters writes the picked stake back, and Reset does so after
 * returning the picker to "All" and before raising ItemClicked_Reset. The game type lives in a
 * static field shared by every instance; the tab methods change only the caption, never that
 * field.
 */
using System;
using Plugin.Settings;
using Xamarin.Forms;

namespace FenneTra.Views.Menu
{
    // The cash-game lobby's filter overlay: the game type of the lobby's tab, and the stakes picked here, kept in the
    // setting BLIND_FILTER; GameLobbyViewModel.GetLobbyTables sends both to the server.
    public class MainLobbyFilters : ContentView
    {
        public static readonly string[] Stakes = { "All", "Low", "Medium", "High" };
        public event EventHandler ItemClicked_Reset;
        readonly Label lblGameType = new Label { TextColor = Color.White, FontSize = 16 };
        readonly Picker StakesPicker = new Picker { Title = "Blinds", ItemsSource = Stakes, TextColor = Color.White };

        public MainLobbyFilters()
        {
            var reset = new Button { Text = "Reset" };
            reset.Clicked += (s, e) =>
            {
                StakesPicker.SelectedIndex = 0;
                ApplyFilters();
                ItemClicked_Reset?.Invoke(this, e);
            };
            // IndexOf returns -1 for an unknown saved value, e.g. "VeryHigh", and Max turns that
            // into 0, "All".
            StakesPicker.SelectedIndex = Math.Max(0, Array.IndexOf(Stakes, CrossSettings.Current.GetValueOrDefault("BLIND_FILTER", "All")));
            Content = new StackLayout { BackgroundColor = Color.FromHex("#E0101418"), Padding = 15, Children = { lblGameType, StakesPicker, reset } };
            // Each new instance resets the shared game type to "AT".
            CurrentGameType = "AT";
            SetGameTypeText();
        }

        public static string CurrentGameType = "AT";
        public string GameType { get => CurrentGameType; set => CurrentGameType = value; }

        /// <summary>
        /// With nothing picked (SelectedIndex -1), Max makes the saved value "All".
        /// </summary>
        public void ApplyFilters() => CrossSettings.Current.AddOrUpdateValue("BLIND_FILTER", Stakes[Math.Max(0, StakesPicker.SelectedIndex)]);

        void SetGameTypeText(string text = null) => lblGameType.Text = text ?? "All games";
        public void SetGameType() => SetGameTypeText("All games");
        public void SetTexasTab() => SetGameTypeText("Texas Hold'em");
        public void SetOmahaTab() => SetGameTypeText("Pot Limit Omaha");
        public void SetOmahaHILOTab() => SetGameTypeText("Omaha Hi-Lo");
        public void SetOmaha5CardTab() => SetGameTypeText("5 Card Omaha");
        public void SetOmaha6CardTab() => SetGameTypeText("6 Card Omaha");
        public void SetOmaha7CardTab() => SetGameTypeText("7 Card Omaha");
    }
}
