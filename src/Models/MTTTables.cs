/*
 * Deserialisation shapes for the tournament list: a wrapper holding MTTGameTables, and one
 * MTTTable per tournament with its id, name, game type, boolean flags, start time and amounts kept
 * as strings. The list isn't initialised, so it stays null when a reply omits it.
 */
using System;
using System.Collections.Generic;

namespace FenneTra.Models
{
    // The server's tournament list for the lobbies, one row per tournament.
    public class MTTTables
    {
        public List<MTTTable> MTTGameTables { get; set; }
    }

    public class MTTTable
    {
        public string TourID { get; set; }
        public string TourName { get; set; }
        public string GameType { get; set; }
        public string Password { get; set; }
        public string ColorCode { get; set; }
        public string ShowGameType { get; set; }
        public bool IsPassword { get; set; }
        public bool IsLateReg { get; set; }
        public bool IsTourbo { get; set; }
        public bool IsFast { get; set; }
        public bool IsReEntry { get; set; }
        public bool IsBounty { get; set; }
        public bool IsSTT { get; set; }
        public bool IsDoubleUp { get; set; }
        public DateTime StartAndTime { get; set; }
        public string WinningAmt { get; set; }
        public string BuyInPts { get; set; }
        public string Players { get; set; }
        public string Status { get; set; }
    }
}
