/*
 * Holds one tournament's registration data and fetches it from the server. GetTournamentRegStatus
 * posts the tour id and the user's email, keeps the reply in playerRegStatus and copies its
 * WithOutTicket. TourTicketList posts TourID with the GenericTicket and SpecificTicket values and
 * returns the tickets without storing them.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FenneTra.UtilityClasses;
using FenneTra.WebCall;
using Newtonsoft.Json;

namespace FenneTra.ViewModels.Tournament
{
    // One tournament's registration: what it costs, whether the player may still register, and the player's tickets for it.
    public class TournamentViewModel : BaseViewModel
    {

        /// <summary>
        /// The constructor only stores the id; nothing is loaded until a method is called.
        /// </summary>
        public TournamentViewModel(long tourID) { TourID = tourID; }

        public long TourID { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public string IsFreeRoll { get; set; }
        public string WithOutTicket { get; set; }
        public int TourFeeTotal { get; set; }
        public PlayerRegStatus playerRegStatus { get; set; }
        public List<TourTicket> tourTickets { get; set; }

        string buyIn, registerTicketNote, ticketName;
        double tourneyChips, vipPoints;
        public string BuyIn { get => buyIn; set => Set(ref buyIn, value); }
        public double TourneyChips { get => tourneyChips; set => Set(ref tourneyChips, value); }
        public double VipPoints { get => vipPoints; set => Set(ref vipPoints, value); }
        public string RegisterTicketNote { get => registerTicketNote; set => Set(ref registerTicketNote, value); }
        public string TicketName { get => ticketName; set => Set(ref ticketName, value); }

        /// <summary>
        /// Uses its own tourID argument, not the TourID property. Both ids are sent as strings. A
        /// null reply leaves WithOutTicket null through the ?. operator.
        /// </summary>
        public async Task GetTournamentRegStatus(long tourID)
        {
            playerRegStatus = JsonConvert.DeserializeObject<PlayerRegStatus>(await WebServiceCall.GetDataFromAPI("GetTournamentRegStatus",
                new { TourID = tourID.ToString(), Email = App.objMainUserViewModel.UserEmail }));
            WithOutTicket = playerRegStatus?.WithOutTicket;
        }

        /// <summary>
        /// tourTickets is not set here; the caller gets the list back.
        /// </summary>
        public async Task<List<TourTicket>> TourTicketList() =>
            JsonConvert.DeserializeObject<List<TourTicket>>(await WebServiceCall.GetDataFromAPI("GetTourTicketList",
                new { TourID = TourID.ToString(), Email = App.objMainUserViewModel.UserEmail, GenericTicket, SpecificTicket }));

        /// <summary>
        /// Every field stays as the string the reply JSON carries.
        /// </summary>
        public class PlayerRegStatus
        {
            public string REGALWD { get; set; }
            public string MinLimit { get; set; }
            public string WithOutTicket { get; set; }
        }

        public class TourTicket
        {
            public string TicketNo { get; set; }
        }
    }
}
