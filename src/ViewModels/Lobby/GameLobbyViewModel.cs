/*
 * Serves the lobby pages: shared busy, refresh and overlay flags, the ring-table tab images and
 * filter state, the tables and tournament watchers the player has open, and the tournament and
 * reward requests. The refresh commands load nothing themselves. They raise UpdateGameLobby,
 * UpdateActiveTableLobby or UpdateTournamentLobby and leave the reload to whichever page handles
 * the event. Requests go through WebServiceCall with the signed-in player's id or email, and
 * NewTourneyLobbyVM builds on this class for the tournament list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.Views.Menu;
using FenneTra.WebCall;
using Newtonsoft.Json;
using Plugin.Settings;
using Xamarin.Forms;

namespace FenneTra.ViewModels.Lobby
{
    // The lobbies' view model: overlays and busy state shared by the lobby pages, then the ring tables, then the tournaments.
    public class GameLobbyViewModel : BaseViewModel
    {

        bool isBusy, isRefreshing, isMenuVisible, isIPhoneMenuVisible, isBGFrameVisible, isVisibleGestureAnimation;
        public bool IsBusy { get => isBusy; set => Set(ref isBusy, value); }
        public bool IsRefreshing { get => isRefreshing; set => Set(ref isRefreshing, value); }
        public bool IsMenuVisible { get => isMenuVisible; set => Set(ref isMenuVisible, value); }
        public bool IsIPhoneMenuVisible { get => isIPhoneMenuVisible; set => Set(ref isIPhoneMenuVisible, value); }
        public bool IsBGFrameVisible { get => isBGFrameVisible; set => Set(ref isBGFrameVisible, value); }
        public bool IsVisibleGestureAnimation { get => isVisibleGestureAnimation; set => Set(ref isVisibleGestureAnimation, value); }

        #region RING TABLES
        public event Action UpdateGameLobby, UpdateActiveTableLobby;
        string imageAllSource, imageTexasSource, imagePLOSource, imageHILOSource, image5CardsSource, image6CardsSource, image7CardsSource, imageFilterSource, password;
        public string ImageAllSource { get => imageAllSource; set => Set(ref imageAllSource, value); }
        public string ImageTexasSource { get => imageTexasSource; set => Set(ref imageTexasSource, value); }
        public string ImagePLOSource { get => imagePLOSource; set => Set(ref imagePLOSource, value); }
        public string ImageHILOSource { get => imageHILOSource; set => Set(ref imageHILOSource, value); }
        public string Image5CardsSource { get => image5CardsSource; set => Set(ref image5CardsSource, value); }
        public string Image6CardsSource { get => image6CardsSource; set => Set(ref image6CardsSource, value); }
        public string Image7CardsSource { get => image7CardsSource; set => Set(ref image7CardsSource, value); }
        public string ImageFilterSource { get => imageFilterSource; set => Set(ref imageFilterSource, value); }
        public string Password { get => password; set => Set(ref password, value); }
        public bool BtnAllSelected, BtnTexasSelected, BtnPLOSelected, BtnHiLoSelected, Btn5CardsSelected, Btn6CardsSelected, Btn7CardsSelected, BtnFilterSelected;
        bool isFilterVisible, isShowNoDataFoundIcon;
        public bool IsFilterVisible { get => isFilterVisible; set => Set(ref isFilterVisible, value); }
        public bool IsShowNoDataFoundIcon { get => isShowNoDataFoundIcon; set => Set(ref isShowNoDataFoundIcon, value); }

        public ICommand FlowListRefreshCommand => new Command(() => Refresh(UpdateGameLobby));
        public ICommand ActiveTableRefreshCommand => new Command(() => Refresh(UpdateActiveTableLobby));

        /// <summary>
        /// IsRefreshing is cleared as soon as the handlers return, so the spinner lasts only as
        /// long as the handlers run synchronously.
        /// </summary>
        void Refresh(Action update)
        {
            IsRefreshing = true;
            update?.Invoke();
            IsRefreshing = false;
        }

        // The server's tables of the player's money type, narrowed to the lobby's tab and the filter's blinds.
        public async Task<RingTables> GetLobbyTables() => JsonConvert.DeserializeObject<RingTables>(await WebServiceCall.GetDataFromAPI("GetLobbyTables", new
        {
            App.objMainUserViewModel.UserId,
            ModCommon.IsPlayMoneyUser,
            GameType = MainLobbyFilters.CurrentGameType,
            Blinds = CrossSettings.Current.GetValueOrDefault("BLIND_FILTER", "All")
        }));

        /// <summary>
        /// One row of the active-tables tab, either a ring table or a tournament. IsTourney is only
        /// the negation of IsTable, so a row built as a watcher counts as a tournament.
        /// </summary>
        public class ActiveTableTabModel
        {
            public bool IsTable { get; set; }
            public bool IsTourney => !IsTable;
            public bool IsWatcher { get; set; }
            public int tableid { get; set; }
            public string Tournamentid { get; set; }
            public string DisplayTableName { get; set; }
            public string DisplayTournamentName { get; set; }
            public double Blinds { get; set; }
            public string TotalPlayers { get; set; }
            public int GameID { get; set; }
            /// <summary>
            /// For example, GameID 3 gives "GameTypeIcon3.png".
            /// </summary>
            public string ShowGameType => "GameTypeIcon" + GameID + ".png";
            // The table's own data, as the lobby hands it to the game table.
            public RingGameTable Table { get; set; }
        }

        public ObservableCollection<ActiveTableTabModel> Items { get; private set; } = new ObservableCollection<ActiveTableTabModel>();
        public ObservableCollection<ActiveTableTabModel> WatcherItems { get; } = new ObservableCollection<ActiveTableTabModel>();
        int activeTableCount;
        public int ActiveTableCount { get => activeTableCount; set => Set(ref activeTableCount, value); }

        // The tables open in this app, as the server has them now.
        public async Task GetActiveTables()
        {
            // Sends the ids of the tables held in ModCommon.ActiveGameList. A null reply or a
            // missing table list gives an empty list instead of an exception.
            var json = await WebServiceCall.GetDataFromAPI("GetActiveTables", new { App.objMainUserViewModel.UserId, TableIds = ModCommon.ActiveGameList.Keys.ToList() });
            var tables = JsonConvert.DeserializeObject<RingTables>(json)?.RingGameTables ?? new List<RingGameTable>();
            // Items gets a new collection each time instead of being edited in place. Only ring
            // tables are built here, and each row carries its own RingGameTable for opening.
            Items = new ObservableCollection<ActiveTableTabModel>(tables.Select(t => new ActiveTableTabModel
            {
                IsTable = true, tableid = t.tableid, DisplayTableName = t.TableName, Blinds = t.BigBlind, TotalPlayers = t.FilledSeat, GameID = t.GameID, Table = t
            }));
        }

        /// <summary>
        /// Counts both kinds of open entry; for example, two tables in ActiveGameList and one
        /// watcher give 3. The assignment raises the change for ActiveTableCount, and the returned
        /// task is already complete.
        /// </summary>
        public Task<int> GetActiveTablesCount() => Task.FromResult(ActiveTableCount = ModCommon.ActiveGameList.Count + WatcherItems.Count);

        public void AddWatcherTourney(TournamentInfo tourney)
        {
            // A tournament already watched is not added twice, but the update event is raised
            // either way. A TableId that is not numeric throws in Convert.ToInt32.
            if (WatcherItems.All(w => w.Tournamentid != tourney.Tournamentid))
                WatcherItems.Add(new ActiveTableTabModel { IsWatcher = true, Tournamentid = tourney.Tournamentid, tableid = Convert.ToInt32(tourney.TableId), DisplayTournamentName = tourney.TournamentName });
            UpdateActiveTableLobby?.Invoke();
        }

        public void RemoveWatcherTourney(ActiveTableTabModel table)
        {
            // The row is removed from whichever list holds it; Remove on the other list simply
            // returns false. The count is then recomputed.
            Items.Remove(table);
            WatcherItems.Remove(table);
            GetActiveTablesCount();
        }

        // TableId is "tourid-tableid" or the tournament id.
        public void CloseWatcherFromTable(string TableId)
        {
            // The matches are copied with ToList before removal, because removing from
            // WatcherItems while enumerating it would throw. For tournament "12" watching table 5,
            // both "12" and "12-5" close it.
            foreach (var w in WatcherItems.Where(w => w.Tournamentid == TableId || w.Tournamentid + "-" + w.tableid == TableId).ToList())
                WatcherItems.Remove(w);
            UpdateActiveTableLobby?.Invoke();
        }
        #endregion

        #region TOURNAMENTS
        // Raised to make the home lobby reload its tournament list (pull to refresh).
        public event Action UpdateTournamentLobby;
        /// <summary>
        /// Same pattern as Refresh, but for the tournament list.
        /// </summary>
        public ICommand RefreshCommand => new Command(() =>
        {
            IsRefreshing = true;
            UpdateTournamentLobby?.Invoke();
            IsRefreshing = false;
        });

        // The server's tournaments and the rewards page of the gift icon; null when the server cannot be read.
        public Task<MTTTables> GetAllTournaments() => GetData<MTTTables>("GetAllTournaments");
        public Task<RewardDetails> GetRewardDetails() => GetData<RewardDetails>("GetRewardDetails");

        /// <summary>
        /// Used by both requests: the body carries only the player's email, and any failure in the
        /// call or the parse is logged with the method name and returns null.
        /// </summary>
        static async Task<T> GetData<T>(string method) where T : class
        {
            try
            {
                return JsonConvert.DeserializeObject<T>(await WebServiceCall.GetDataFromAPI(method, new { Email = App.objMainUserViewModel.UserEmail }));
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobbyViewModel-" + method + " " + ex.Message);
                return null;
            }
        }
        #endregion
    }
}
