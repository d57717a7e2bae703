/*
 * Keeps the full tournament list from GetAllTournaments and shows a filtered copy in Items, hiding
 * the base class's Items and RefreshCommand. BindingForListView reloads and refilters.
 * ApplyFilters can be called alone after GameType or BuyInFilter changes.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FenneTra.Models;
using Xamarin.Forms;

namespace FenneTra.ViewModels.Lobby
{
    // The tournament lobby: the server's tournaments, narrowed to the tab's game and the filter's buy-in.
    public class NewTourneyLobbyVM : GameLobbyViewModel
    {
        List<MTTTable> all = new List<MTTTable>();
        ObservableCollection<MTTTable> items = new ObservableCollection<MTTTable>();
        public ObservableCollection<MTTTable> Items { get => items; set => Set(ref items, value); }
        public string GameType { get; set; } = "ALL";
        public string BuyInFilter { get; set; } = "All";
        public new ICommand RefreshCommand => new Command(async () =>
        {
            IsRefreshing = true;
            await BindingForListView();
            IsRefreshing = false;
        });

        public async Task BindingForListView()
        {
            Device.BeginInvokeOnMainThread(() => IsBusy = true);
            var list = (await GetAllTournaments())?.MTTGameTables;
            Device.BeginInvokeOnMainThread(() =>
            {
                // The list is stored and filtered on the main thread, and a null reply becomes an
                // empty list.
                all = list ?? new List<MTTTable>();
                ApplyFilters();
                IsBusy = false;
            });
        }

        /// <summary>
        /// "ALL" and "All" let everything through. "Freeroll" keeps only tournaments whose BuyInPts
        /// is "FREEROLL", and any other BuyInFilter value keeps every tournament that is not a
        /// freeroll.
        /// </summary>
        public void ApplyFilters() => Items = new ObservableCollection<MTTTable>(all.Where(t => (GameType == "ALL" || t.GameType == GameType)
            && (BuyInFilter == "All" || (BuyInFilter == "Freeroll") == (t.BuyInPts == "FREEROLL"))));
    }
}
