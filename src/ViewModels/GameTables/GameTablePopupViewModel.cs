/*
 * Holds what a player's profile popup on a table binds to: name, id, avatar, note text, career
 * figures, the shown hand's details and six fixed note colours. GetProfileDataOnTable fetches one
 * player's profile and copies the career figures and avatar into the bound properties, so the
 * popup refreshes through the notifications each setter raises via Set.
 */
using System.Threading.Tasks;
using FenneTra.Models;
using FenneTra.WebCall;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace FenneTra.ViewModels.GameTables
{
    // A player's profile on the table: name, id, picture, the viewer's note on him and his career figures from the server.
    public class GameTablePopupViewModel : BaseViewModel
    {

        string userName, userId, imageUrl, tagText, vipi, hands, games, winner, fish;
        public string lblUserName { get => userName; set => Set(ref userName, value); }
        public string lblUserId { get => userId; set => Set(ref userId, value); }
        public string PlayerImageURL { get => imageUrl; set => Set(ref imageUrl, value); }
        public string TagText { get => tagText; set => Set(ref tagText, value); }
        public string Career_VIPI { get => vipi; set => Set(ref vipi, value); }
        public string Career_TotalHands { get => hands; set => Set(ref hands, value); }
        public string Career_TotalGames { get => games; set => Set(ref games, value); }
        public string Career_Winner { get => winner; set => Set(ref winner, value); }
        public string Career_Fish { get => fish; set => Set(ref fish, value); }
        string handNo, handStartDate, handBlinds, tourId;
        public string HHCurentHandNo { get => handNo; set => Set(ref handNo, value); }
        public string HHCurentHandStartDate { get => handStartDate; set => Set(ref handStartDate, value); }
        public string HHCurentHandBlinds { get => handBlinds; set => Set(ref handBlinds, value); }
        public string HHTourId { get => tourId; set => Set(ref tourId, value); }
        /// <summary>
        /// Six fixed colours, red, orange, yellow, green, blue and purple; they are getter-only and
        /// raise no change notification.
        /// </summary>
        public Color FNoteColor => Color.Red;
        public Color SNoteColor => Color.Orange;
        public Color TNoteColor => Color.Yellow;
        public Color FourNoteColor => Color.Green;
        public Color FifthNoteColor => Color.Blue;
        public Color SixNoteColor => Color.Purple;

        /// <summary>
        /// The id goes out as the request's only field, UserId. A null reply leaves every bound
        /// property as it was, and any exception from the call or the parse reaches the caller.
        /// </summary>
        public async Task<ProfileDataOnTable> GetProfileDataOnTable(object UserId)
        {
            var data = JsonConvert.DeserializeObject<ProfileDataOnTable>(await WebServiceCall.GetDataFromAPI("GetProfileDataOnTable", new { UserId }));
            if (data != null)
            {
                // The career figures are copied as the strings the server sends, with no
                // formatting here.
                Career_VIPI = data.VIPI; Career_TotalHands = data.TotalHands; Career_TotalGames = data.TotalGames; Career_Winner = data.Winner; Career_Fish = data.Fish;
                PlayerImageURL = data.Avatar;
            }
            return data;
        }
    }
}
