using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.WebCall;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace FenneTra.ViewModels.Lobby
{
    // The lobbies' view model: overlays and busy state shared by the lobby pages, then the ring tables, then the tournaments.
    public class GameLobbyViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void Set<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        bool isBusy, isRefreshing, isMenuVisible, isIPhoneMenuVisible, isBGFrameVisible, isVisibleGestureAnimation;
        public bool IsBusy { get => isBusy; set => Set(ref isBusy, value); }
        public bool IsRefreshing { get => isRefreshing; set => Set(ref isRefreshing, value); }
        public bool IsMenuVisible { get => isMenuVisible; set => Set(ref isMenuVisible, value); }
        public bool IsIPhoneMenuVisible { get => isIPhoneMenuVisible; set => Set(ref isIPhoneMenuVisible, value); }
        public bool IsBGFrameVisible { get => isBGFrameVisible; set => Set(ref isBGFrameVisible, value); }
        public bool IsVisibleGestureAnimation { get => isVisibleGestureAnimation; set => Set(ref isVisibleGestureAnimation, value); }

        #region TOURNAMENTS
        // Raised to make the home lobby reload its tournament list (pull to refresh).
        public event Action UpdateTournamentLobby;
        public ICommand RefreshCommand => new Command(() =>
        {
            IsRefreshing = true;
            UpdateTournamentLobby?.Invoke();
            IsRefreshing = false;
        });

        // The server's tournaments and the rewards page of the gift icon; null when the server cannot be read.
        public Task<MTTTables> GetAllTournaments() => GetData<MTTTables>("GetAllTournaments");
        public Task<RewardDetails> GetRewardDetails() => GetData<RewardDetails>("GetRewardDetails");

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
