using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.Views.GlobalTournaments;
using FenneTra.WebCall;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.ViewModels.CommanPages
{
    public class CommonPagesViewModel
    {
        // After login: the running tournaments the player is in; when there are some, the popup offers to join them.
        public async Task ShowRunningTourneys()
        {
            try
            {
                var list = JsonConvert.DeserializeObject<List<RunningTourney>>(await WebServiceCall.GetDataFromAPI("GetRunningTourneyList", new { Email = App.objMainUserViewModel.UserEmail }));
                if (list.Count == 0)
                    return;
                ModCommon.RunningTourneyList.Clear();
                list.ForEach(ModCommon.RunningTourneyList.Add);
                await PopupNavigation.Instance.PushAsync(new AutoPopupTournament());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-ShowRunningTourneys " + ex.Message);
            }
        }

        // Joins a running tournament the player is in: its table goes to the active tables' watcher list and opens
        // (the server's answer is also that table's own data).
        public async Task GetRunningTourneyData(string tourneyId)
        {
            try
            {
                var json = await WebServiceCall.GetDataFromAPI("GetRunningTourneyData", new { TourId = tourneyId, Email = App.objMainUserViewModel.UserEmail });
                var tourney = JsonConvert.DeserializeObject<TournamentInfo>(json);
                if (tourney != null)
                {
                    MessagingCenter.Send((App)Application.Current, "AddTourneyWatcherTables", tourney);
                    MessagingCenter.Send<App, object>((App)Application.Current, "ShowTableFromActiveList", JsonConvert.DeserializeObject<RingGameTable>(json));
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetRunningTourneyData " + ex.Message);
            }
        }
    }
}
