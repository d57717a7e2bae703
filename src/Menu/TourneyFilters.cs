/*
 * Shows a buy-in picker and an Apply button; Apply raises ItemClicked_Reset with this overlay as
 * sender, and the listener reads BuyInFilter for the choice.
 */
using System;
using Xamarin.Forms;

namespace FenneTra.Views.Menu
{
    // The tournament lobby's filter overlay: which buy-ins to list; Apply hands the choice to the lobby.
    public class TourneyFilters : ContentView
    {
        public static readonly string[] BuyIns = { "All", "Freeroll", "Paid" };
        public event EventHandler ItemClicked_Reset;
        readonly Picker BuyInPicker = new Picker { Title = "Buy-in", ItemsSource = BuyIns, SelectedIndex = 0, TextColor = Color.White };
        /// <summary>
        /// A SelectedIndex of -1 (no selection) is raised to 0, so the filter reads "All" rather
        /// than failing on the array.
        /// </summary>
        public string BuyInFilter => BuyIns[Math.Max(0, BuyInPicker.SelectedIndex)];

        public TourneyFilters()
        {
            var apply = new Button { Text = "Apply" };
            apply.Clicked += (s, e) => ItemClicked_Reset?.Invoke(this, e);
            Content = new StackLayout { BackgroundColor = Color.FromHex("#E0101418"), Padding = 15, Children = { BuyInPicker, apply } };
        }
    }
}
