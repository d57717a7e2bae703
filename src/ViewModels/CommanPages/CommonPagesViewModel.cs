using System;
using System.Threading.Tasks;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.WebCall;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace FenneTra.ViewModels.CommanPages
{
    public class CommonPagesViewModel
    {
        // Joins a running tournament the player is in: its table goes to the active tables.
        public async Task GetRunningTourneyData(string tourneyId)
        {
            try
            {
                var tourney = JsonConvert.DeserializeObject<TournamentInfo>(await WebServiceCall.GetDataFromAPI("GetRunningTourneyData",
                    new { TourId = tourneyId, Email = App.objMainUserViewModel.UserEmail }));
                if (tourney != null)
                    MessagingCenter.Send((App)Application.Current, "AddTourneyWatcherTables", tourney);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CommonPagesViewModel-GetRunningTourneyData " + ex.Message);
            }
        }
    }
}
