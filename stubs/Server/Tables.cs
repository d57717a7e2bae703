// Stand-in for the game server's cash tables: the lobby's table list (GetLobbyTables, GetActiveTables) and the seats.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace FenneTra.Server
{
    public partial class GameServer
    {
        // A table as the lobby shows it: the seed's fields, the player count, without the seats.
        static JObject LobbyTable(JObject t)
        {
            var row = (JObject)t.DeepClone();
            row.Remove("Seats");
            row["Players"] = ((JArray)t["Seats"]).Count;
            return row;
        }

        static bool InBlinds(JObject t, string blinds)
        {
            var bb = (double)t["BigBlind"];
            return blinds switch { "Low" => bb <= 2, "Medium" => bb > 2 && bb <= 20, "High" => bb > 20, _ => true };
        }

        object GetLobbyTables(JObject d)
        {
            string money = (bool?)d["IsPlayMoneyUser"] == true ? "P" : "R", type = (string)d["GameType"] ?? "AT", blinds = (string)d["Blinds"] ?? "All";
            return new
            {
                RingGameTables = State.Tables.Where(t => (string)t["MoneyType"] == money && (type == "AT" || (string)t["GameType"] == type) && InBlinds(t, blinds))
                    .Select(LobbyTable).ToList()
            };
        }

        // The tables the app has open, and those where the player sits.
        object GetActiveTables(JObject d)
        {
            var ids = d["TableIds"]?.Select(i => (string)i).ToList() ?? new List<string>();
            var user = (int?)d["UserId"] ?? 0;
            return new
            {
                RingGameTables = State.Tables.Where(t => ids.Contains((string)t["tableid"]) || t["Seats"].Any(s => (int)s["UserId"] == user))
                    .Select(LobbyTable).ToList()
            };
        }

        public JObject FindTable(string id) => State.Tables.FirstOrDefault(t => (string)t["tableid"] == id);
    }
}
