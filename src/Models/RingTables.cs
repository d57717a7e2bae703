/*
 * Cash-table rows as deserialised from the server, plus computed properties the lobby binds to.
 * Money values are shortened by ModCommon.ToKMB, and several properties are aliases of others.
 */
using System.Collections.Generic;
using FenneTra.UtilityClasses;

namespace FenneTra.Models
{
    // The cash-game tables of the lobby, as the server sends them.
    public class RingTables
    {
        /// <summary>
        /// Not initialised, so null if the reply has no RingGameTables.
        /// </summary>
        public List<RingGameTable> RingGameTables { get; set; }
    }

    public class RingGameTable
    {
        public int tableid { get; set; }
        public string TableName { get; set; }
        public string TournamentName { get; set; }
        public string Tournamentid { get; set; }
        public int GameID { get; set; }
        public string GameType { get; set; }
        public string StakeType { get; set; }
        public string MoneyType { get; set; }
        public double SmallBlind { get; set; }
        public double BigBlind { get; set; }
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public int MaxPlayers { get; set; }
        public int Players { get; set; }
        public int TableIcon { get; set; }
        public bool IsPassword { get; set; }
        public string Password { get; set; }
        public bool IsGPSEnable { get; set; }

        public string MergedTableName => TableName;
        /// <summary>
        /// E.g. 4 players at a 6-seat table give "4/6".
        /// </summary>
        public string FilledSeat => Players + "/" + MaxPlayers;
        public string Blind => ModCommon.ToKMB(SmallBlind) + "/" + ModCommon.ToKMB(BigBlind);
        public string BlindFormatted => Blind;
        public string TableState => ModCommon.ToKMB(Min_Limit) + " - " + ModCommon.ToKMB(Max_Limit);
        public string RemainingTimeMins1 => TableState;
        /// <summary>
        /// Only "TX" is no limit; every other code, including null, shows "Pot Limit".
        /// </summary>
        public string ShowGameLimit => GameType == "TX" ? "No Limit" : "Pot Limit";
        /// <summary>
        /// A new dictionary on each read; a GameType outside these six codes throws
        /// KeyNotFoundException, and a null one throws ArgumentNullException.
        /// </summary>
        public string ShowGameType => new Dictionary<string, string> { ["TX"] = "Texas Hold'em", ["OH"] = "Omaha", ["HILO"] = "Omaha Hi-Lo", ["5CARD"] = "5 Card Omaha", ["6CARD"] = "6 Card Omaha", ["7CARD"] = "7 Card Omaha" }[GameType];
    }
}
