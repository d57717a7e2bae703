/*
 * Data shapes that the game-table popups exchange with the server: a tournament lookup, a
 * tournament's clock and stack summary, a hand-history lookup, rebuy and add-on figures, a
 * player's table profile, hand-history rows and visualizer hands. They hold values only and carry
 * no logic. Most fields are strings, so any arithmetic on them needs parsing first.
 */
using System.Collections.Generic;

namespace FenneTra.Models
{
    // What the game-table popups send to the server and read back.
    public class TourneyLobbyFilter
    {
        public string TourId { get; set; }
    }

    /// <summary>
    /// Holds the tournament's clock, levels, places paid, prize and stack sizes, all as text in the
    /// form received.
    /// </summary>
    public class GetTourneyData
    {
        public string Gametype { get; set; }
        public string Limit { get; set; }
        public string MoveTime { get; set; }
        public string BonusTime { get; set; }
        public string CurrentLevel { get; set; }
        public string NextLevel { get; set; }
        public string CurrentPlacesPaid { get; set; }
        public string TotalPrize { get; set; }
        public string LargestStack { get; set; }
        public string AverageStack { get; set; }
    }

    /// <summary>
    /// Identifies a hand by hand, game and tournament number. All three are integers here, while
    /// TourneyLobbyFilter carries its TourId as a string.
    /// </summary>
    public class HandHistoryFilter
    {
        public int HandId { get; set; }
        public int GameId { get; set; }
        public int TournamentId { get; set; }
    }

    /// <summary>
    /// Holds the figures for the rebuy and add-on popup. IsDeactivateRebuy is its only flag; every
    /// amount, count and time is text.
    /// </summary>
    public class TournamentRebuyAddOnData
    {
        public string HeaderText { get; set; }
        public string TotalTime { get; set; }
        public string EligibleBalance { get; set; }
        public string RubuyCost { get; set; }
        public string ChipsToAdded { get; set; }
        public string TotalRebuys { get; set; }
        public bool IsDeactivateRebuy { get; set; }
        public string AddOnChips { get; set; }
        public string AddOnAmount { get; set; }
    }
}

namespace FenneTra.Models
{
    public class ProfileDataOnTable
    {
        public string VIPI { get; set; }
        public string TotalHands { get; set; }
        public string TotalGames { get; set; }
        public string Winner { get; set; }
        public string Fish { get; set; }
        public string Avatar { get; set; }
    }
}

namespace FenneTra.Models
{
    // One hand of the hand-history list: its number, the winner, the viewer's cards and the board.
    public class HandHistoryItem
    {
        /// <summary>
        /// MyCard1 to MyCard7 leave room for up to seven of the viewer's own cards, and OpenCard1
        /// to OpenCard5 for up to five board cards. Unused slots simply stay unset.
        /// </summary>
        public string HandNumber { get; set; }
        public string PlayerName { get; set; }
        public string MyCard1 { get; set; }
        public string MyCard2 { get; set; }
        public string MyCard3 { get; set; }
        public string MyCard4 { get; set; }
        public string MyCard5 { get; set; }
        public string MyCard6 { get; set; }
        public string MyCard7 { get; set; }
        public string OpenCard1 { get; set; }
        public string OpenCard2 { get; set; }
        public string OpenCard3 { get; set; }
        public string OpenCard4 { get; set; }
        public string OpenCard5 { get; set; }
    }
}

namespace FenneTra.Models
{
    /// <summary>
    /// PotValue is the only number here; the winner's cards come as a single string rather than one
    /// field per card.
    /// </summary>
    public class VisualizerHand
    {
        public string HandID { get; set; }
        public string WinnerName { get; set; }
        public double PotValue { get; set; }
        public string WinnerCards { get; set; }
    }

    // The game types the server offers, for the game-type pickers.
}
