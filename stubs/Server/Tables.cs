// Stand-in for the game server's cash tables: the lobby's table list (GetLobbyTables, GetActiveTables), the seats
// (OPENTABLE, RESERVE, SEATONTABLE, CLOSECREDITPOPUP, CREDIT, EXITTABLE, EMOJI) and the table popups' calls.
using System;
using System.Collections.Generic;
using System.Globalization;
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

namespace FenneTra.Server
{
    // The table side of the socket: opening a table, reserving a seat, buying in, topping up and leaving.
    public partial class GameServer
    {
        const int EmojisPerSeat = 10, TimeBankSeconds = 30, SecondsToBuyIn = 30;

        static JArray Seats(JObject t) => (JArray)t["Seats"];
        static JObject Reserved(JObject t) => (JObject)(t["Reserved"] ??= new JObject());
        static JToken SeatOf(JObject t, Player p) => Seats(t).FirstOrDefault(x => (int)x["UserId"] == p.UserId);

        static decimal Balance(JObject t, Player p) => (string)t["MoneyType"] == "R" ? p.Chips : p.PlayChips;

        static void Pay(JObject t, Player p, decimal amount)
        {
            if ((string)t["MoneyType"] == "R") p.Chips -= amount; else p.PlayChips -= amount;
        }

        string TableSeats(JObject t) => string.Join("\t", new[] { "TABLESEATS", (string)t["tableid"] }.Concat(Seats(t).Select(x =>
            string.Join(",", x["SeatNo"], x["UserId"], x["NickName"], Amount((decimal)x["Chips"]), State.Players.FirstOrDefault(p => p.UserId == (int)x["UserId"])?.Avatar, EmojisPerSeat, TimeBankSeconds, x["Emoji"]))));

        void SendSeats(JObject t)
        {
            var line = TableSeats(t);
            foreach (var other in LoggedIn(null)) other.Send(line);
        }

        // Runs a table command for a signed-in player at a known table: f = command, email, tableid, ...
        Action<Session, string[]> AtTable(Action<Session, Player, JObject, string[]> command, int tableField = 2) => (s, f) =>
        {
            var p = State.FindPlayer(s.Email);
            var t = FindTable(f.ElementAtOrDefault(tableField));
            if (p != null && t != null) command(s, p, t, f);
        };

        // RESERVE email seat gameId tableid 0 moneyType minStake maxStake minLimit
        void Reserve(Session s, Player p, JObject t, string[] f)
        {
            var seat = f[2];
            string id = (string)t["tableid"], taken = SeatOf(t, p) != null ? "You are already on table"
                : Seats(t).Any(x => (string)x["SeatNo"] == seat) || Reserved(t).ContainsKey(seat) || int.Parse(seat) > (int)t["MaxPlayers"] ? "This seat is taken." : null;
            if (taken != null) { s.Send($"RESERVEFAIL\t{id}\t{taken}"); return; }
            Reserved(t)[seat] = p.Email;
            s.Send(string.Join("\t", "ASKCREDIT", id, seat, Amount(Balance(t, p)), t["Min_Limit"], t["Max_Limit"], t["BigBlind"], SecondsToBuyIn));
        }

        // SEATONTABLE email tableid seat amount
        void SeatOnTable(Session s, Player p, JObject t, string[] f)
        {
            var amount = decimal.Parse(f[4], CultureInfo.InvariantCulture);
            string id = (string)t["tableid"], refused = (string)Reserved(t)[f[3]] != p.Email ? "The seat is no longer reserved for you."
                : amount < (decimal)t["Min_Limit"] || amount > (decimal)t["Max_Limit"] ? "The buy-in is outside the table's limits."
                : amount > Balance(t, p) ? "Not enough Chips." : null;
            if (refused != null) { s.Send($"RESERVEFAIL\t{id}\t{refused}"); return; }
            Reserved(t).Remove(f[3]);
            Pay(t, p, amount);
            Seats(t).Add(new JObject { ["SeatNo"] = int.Parse(f[3]), ["UserId"] = p.UserId, ["NickName"] = p.NickName, ["Chips"] = amount });
            SendSeats(t);
            CreditInfo(s);
        }

        // CREDIT email tableid amount: a top-up of the player's stack, up to the table's maximum.
        void Credit(Session s, Player p, JObject t, string[] f)
        {
            var seat = SeatOf(t, p);
            var amount = decimal.Parse(f[3], CultureInfo.InvariantCulture);
            if (seat == null) return;
            if (amount > Balance(t, p) || (decimal)seat["Chips"] + amount > (decimal)t["Max_Limit"]) { s.Send($"RESERVEFAIL\t{t["tableid"]}\tCannot Buy-In any more chips."); return; }
            Pay(t, p, amount);
            seat["Chips"] = (decimal)seat["Chips"] + amount;
            SendSeats(t);
            CreditInfo(s);
        }

        // EXITTABLE email tableid: the stack goes back to the player's balance (a tournament's stack stays in the tournament).
        void ExitTable(Session s, Player p, JObject t, string[] f)
        {
            var seat = SeatOf(t, p);
            if (seat == null || t["Tournamentid"] != null) return;
            Pay(t, p, -(decimal)seat["Chips"]);
            seat.Remove();
            SendSeats(t);
            CreditInfo(s);
        }

        // EMOJI email tableid toSeat emoji: the emoji shows at the sender's seat.
        void Emoji(Session s, Player p, JObject t, string[] f)
        {
            var seat = SeatOf(t, p);
            if (seat == null) return;
            seat["Emoji"] = f[4];
            SendSeats(t);
        }
    }
}

namespace FenneTra.Server
{
    // The table popups' HTTP calls: a player's profile, the own avatar, a report, a tournament's figures.
    public partial class GameServer
    {
        Player PlayerById(JObject d, string field = "UserId") => State.Players.FirstOrDefault(p => p.UserId.ToString() == (string)d[field]);

        object GetProfileDataOnTable(JObject d)
        {
            var p = PlayerById(d);
            if (p == null) return null;
            var career = (JObject)p.Career.DeepClone();
            career["Avatar"] = p.Avatar;
            return career;
        }

        object SaveProfileImage(JObject d, string image)
        {
            var p = PlayerById(d);
            if (p == null) return new { Status = false, Message = "Unknown player." };
            p.Avatar = image;
            return new { Status = true, ProfileImage = image };
        }

        object ReportAbuse(JObject d)
        {
            if (PlayerById(d) == null || PlayerById(d, "PlayerId") == null) return new { Status = false, Message = "Unknown player." };
            State.Reports.Add(new JObject { ["UserId"] = d["UserId"], ["PlayerId"] = d["PlayerId"] });
            return new { Status = true, Message = "The player has been reported." };
        }

        object GetTourneyInfoData(JObject d) =>
            State.Tournaments.FirstOrDefault(t => (string)t["TourID"] == (string)d["TourId"])?["Info"] ?? new JObject();
    }
}

namespace FenneTra.Server
{
    // The hands played: a table's list for a player (his cards, the board, the winner) and one hand's steps.
    public partial class GameServer
    {
        object GetTableHandHistory(JObject d) => State.Hands.Where(h => (string)h["TableId"] == (string)d["TableId"] && h["Cards"][(string)d["UserId"]] != null).Select(h =>
        {
            var row = new JObject { ["HandNumber"] = h["HandNumber"], ["PlayerName"] = h["PlayerName"] };
            var mine = ((string)h["Cards"][(string)d["UserId"]]).Split(',');
            var board = ((string)h["Board"]).Split(',');
            for (int i = 0; i < mine.Length; i++) row["MyCard" + (i + 1)] = mine[i];
            for (int i = 0; i < board.Length; i++) row["OpenCard" + (i + 1)] = board[i];
            return row;
        }).ToList();

        object GetHandDetailsData(JObject d) => new
        {
            ObjGamestatus = State.Hands.FirstOrDefault(h => (string)h["HandNumber"] == (string)d["HandId"] && (string)h["GameId"] == (string)d["GameId"]
                && (string)h["TournamentId"] == ((int?)d["TournamentId"] > 0 ? (string)d["TournamentId"] : null))?["Steps"] ?? new JArray()
        };
    }
}

namespace FenneTra.Server
{
    // The hand replayer's search: the player's hands of a game type between two dates, won, lost or all.
    public partial class GameServer
    {
        object GetVisualizerHands(JObject d)
        {
            var me = PlayerById(d);
            DateTime from = DateTime.Parse((string)d["StartDate"], CultureInfo.InvariantCulture), to = DateTime.Parse((string)d["EndDate"], CultureInfo.InvariantCulture).AddDays(1);
            return State.Hands.Where(h => (string)h["GameId"] == (string)d["GameId"] && me != null && h["Cards"][me.UserId.ToString()] != null)
                .Select(h => new { h, start = DateTime.Parse((string)h["Steps"][0]["TransDate"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal), won = (string)h["PlayerName"] == me.NickName })
                .Where(x => x.start >= from && x.start < to && ((string)d["HandFilter"] == "WON" ? x.won : (string)d["HandFilter"] == "LOST" ? !x.won : true))
                .Select(x => new
                {
                    HandID = (string)x.h["HandNumber"], WinnerName = (string)x.h["PlayerName"], PotValue = (decimal)x.h["Steps"].Last()["ActionAmount"],
                    WinnerCards = x.h["Cards"][State.Players.FirstOrDefault(p => p.NickName == (string)x.h["PlayerName"])?.UserId.ToString() ?? ""] + "," + x.h["Board"]
                }).ToList();
        }
    }
}
