/*
 * Data shapes for one tournament: its buy-in and registration options, bounty terms, the server's
 * status and message, and its tables and players as two lists. TournamentInfo owns the lists, and
 * TournamentTable and TournamentPlayer are the row types they hold. None of the three carries
 * logic.
 */
using System.Collections.Generic;

namespace FenneTra.Models
{
    // One tournament as its details page, the registration popup and the active tables know it.
    public class TournamentInfo
    {
        public string Tournamentid { get; set; }
        public string TournamentName { get; set; }
        public string TableId { get; set; }
        public string TourName { get; set; }
        public string BuyIn { get; set; }
        public double TourneyChips { get; set; }
        public double VipPoints { get; set; }
        /// <summary>
        /// IsFreeRoll and the three ticket fields are strings, while the registration options below
        /// are real booleans. Compare them as text, not as flags.
        /// </summary>
        public string IsFreeRoll { get; set; }
        public string AcceptTicket { get; set; }
        public string GenericTicket { get; set; }
        public string SpecificTicket { get; set; }
        public bool IsAllowRegWithTournyChip { get; set; }
        public bool IsAllowRegWithVIPPoints { get; set; }
        public bool IsRegistered { get; set; }
        public bool IsBounty { get; set; }
        public string BountyType { get; set; }
        public string BountyFees { get; set; }
        public string BountyPlayer { get; set; }
        public string BountyPool { get; set; }
        public string BountyDesc { get; set; }
        public string WinningAmt { get; set; }
        public string Players { get; set; }
        public bool Status { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Neither list is created here, so both are null until something assigns them; code that
        /// iterates them must allow for that.
        /// </summary>
        public List<TournamentTable> Tables { get; set; }
        public List<TournamentPlayer> PlayerList { get; set; }
    }

    public class TournamentTable
    {
        public string TableID { get; set; }
        public bool IsPlayerSeated { get; set; }
        public int Cnt { get; set; }
        /// <summary>
        /// TTChips is a double and Cnt an integer, unlike CurrentLevel, which stays text.
        /// </summary>
        public double TTChips { get; set; }
        public string CurrentLevel { get; set; }
    }

    public class TournamentPlayer
    {
        public int Sr { get; set; }
        public string Players { get; set; }
        /// <summary>
        /// Chips is numeric so rows can be compared or sorted by stack; the other columns are
        /// display text.
        /// </summary>
        public double Chips { get; set; }
        public string TicketPayout { get; set; }
        public string ShowTableId { get; set; }
        public string Bounty { get; set; }
        public bool IsBounty { get; set; }
        public string ProfileImageURL { get; set; }
    }
}
