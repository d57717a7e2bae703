/*
 * Keeps the hand replayer's search filters and fetches the matching hands. The date range starts
 * as the last 30 days in yyyy-MM-dd form. The won/lost/all choice is one string, from which three
 * button image names are computed. GetHands sends the filters and shows a loader while the request
 * runs.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenneTra.Models;
using FenneTra.WebCall;
using Newtonsoft.Json;

namespace FenneTra.ViewModels.GameTables
{
    // The hand replayer's search: dates, game type and won/lost/all, and the player's hands the server finds.
    public class HandVisualizerViewModel : BaseViewModel
    {

        string startDate = DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"), endDate = DateTime.Today.ToString("yyyy-MM-dd"), gameName = "Select game", filter;
        bool enableFilters = true, isShowLoader;
        public string V_StartDate { get => startDate; set => Set(ref startDate, value); }
        public string V_EndDate { get => endDate; set => Set(ref endDate, value); }
        public string SelectedGameName { get => gameName; set => Set(ref gameName, value); }
        public int SelectedGameID;
        public bool EnableVisualizerFilters { get => enableFilters; set => Set(ref enableFilters, value); }
        public bool IsShowLoader { get => isShowLoader; set => Set(ref isShowLoader, value); }
        public string MyWonHandImageSource => filter == "WON" ? "BtnWonHandsOn" : "BtnWonHandsOff";
        public string MyLostHandImageSource => filter == "LOST" ? "BtnLostHandsOn" : "BtnLostHandsOff";
        public string AllHandsImageSource => filter == "ALL" ? "BtnAllHandsOn" : "BtnAllHandsOff";

        public HandVisualizerViewModel() => SetHandFilter("ALL");

        /// <summary>
        /// The three image properties are computed from filter and have no setters, so their change
        /// is announced here by name. The constructor calls this with "ALL", which lights only the
        /// all-hands button.
        /// </summary>
        public void SetHandFilter(string HandFilter)
        {
            filter = HandFilter;
            foreach (var name in new[] { nameof(MyWonHandImageSource), nameof(MyLostHandImageSource), nameof(AllHandsImageSource) })
                OnPropertyChanged(name);
        }

        public async Task<List<VisualizerHand>> GetHands()
        {
            IsShowLoader = true;
            EnableVisualizerFilters = false;
            try
            {
                return JsonConvert.DeserializeObject<List<VisualizerHand>>(await WebServiceCall.GetDataFromAPI("GetVisualizerHands", new
                {
                    App.objMainUserViewModel.UserId, GameId = SelectedGameID, StartDate = V_StartDate, EndDate = V_EndDate, HandFilter = filter
                }));
            }
            finally
            {
                // The loader is hidden and the filters are re-enabled even when the call or the
                // parse throws; the exception itself still reaches the caller.
                IsShowLoader = false;
                EnableVisualizerFilters = true;
            }
        }
    }
}
