// Stand-in for the game server's tournament side: the lobby list, a tournament's details, registration status,
// tickets, rewards and the running tournaments a player is in with his table there (HTTP), and REGISTERPLAYER /
// UNREGISTERPLAYER (socket), over State.Tournaments, State.Tickets and the tournaments' tables in State.Tables;
// a running tournament's breaks (rebuys, add-on) and its end.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace FenneTra.Server
{
    public partial class GameServer
    {
        JObject Tournament(object id) => State.Tournaments.FirstOrDefault(t => (string)t["TourID"] == Convert.ToString(id));
        static JArray Registered(JObject t) => (JArray)(t["Registered"] ??= new JArray());
        static JObject Registration(JObject t, string email) =>
            Registered(t).Cast<JObject>().FirstOrDefault(r => string.Equals((string)r["Email"], email, StringComparison.OrdinalIgnoreCase));
        static decimal Fee(JObject t) => (string)t["BuyIn"] == "FREEROLL" ? 0 : ((string)t["BuyIn"]).Split('-').Sum(decimal.Parse);

        object TourneyRow(JObject t) => new
        {
            TourID = (string)t["TourID"], TourName = (string)t["TourName"], GameType = (string)t["GameType"], Password = (string)t["Password"] ?? "",
            IsPassword = !string.IsNullOrEmpty((string)t["Password"]), ColorCode = (string)t["ColorCode"], ShowGameType = "icon_" + ((string)t["GameType"]).ToLower(),
            IsLateReg = (bool?)t["IsLateReg"] ?? false, IsTourbo = (bool?)t["IsTourbo"] ?? false, IsFast = (bool?)t["IsFast"] ?? false,
            IsReEntry = (bool?)t["IsReEntry"] ?? false, IsBounty = (bool?)t["IsBounty"] ?? false, IsSTT = (bool?)t["IsSTT"] ?? false,
            IsDoubleUp = (bool?)t["IsDoubleUp"] ?? false, StartAndTime = (string)t["StartAndTime"], WinningAmt = (string)t["WinningAmt"],
            BuyInPts = (string)t["BuyIn"], Players = Registered(t).Count + "/" + (int)t["MaxPlayers"], Status = (string)t["Status"],
        };

        // No tournaments: no list at all, which the lobby shows as "coming soon".
        object GetAllTournaments(JObject d) => new { MTTGameTables = State.Tournaments.Count == 0 ? null : State.Tournaments.Select(TourneyRow).ToList() };

        object GetRewardDetails(JObject d) => new { Title = (string)State.Rewards["Title"], PageLink = $"http://127.0.0.1:{Port}/app/rewards.asp", Version = (int?)State.Rewards["Version"] ?? 0 };

        object GetTournamentDetails(JObject d)
        {
            var t = Tournament(d["TourID"]);
            if (t == null) return new { Status = false, Message = "No such tournament." };
            if (!string.IsNullOrEmpty((string)t["Password"]) && (string)t["Password"] != (string)d["Password"]) return new { Status = false, Message = "Wrong tournament password." };
            var info = JObject.FromObject(TourneyRow(t));
            foreach (var key in new[] { "BuyIn", "TourneyChips", "VipPoints", "IsFreeRoll", "AcceptTicket", "GenericTicket", "SpecificTicket",
                "IsAllowRegWithTournyChip", "IsAllowRegWithVIPPoints", "BountyType", "BountyFees", "BountyPlayer", "BountyPool", "BountyDesc" })
                if (t[key] != null) info[key] = t[key];
            info["Tournamentid"] = t["TourID"];
            info["Status"] = true;
            info["IsRegistered"] = Registration(t, (string)d["Email"]) != null;
            info["Tables"] = t["Tables"] ?? new JArray();
            info["PlayerList"] = new JArray(Registered(t).Cast<JObject>().Select((r, i) => new JObject
            {
                ["Sr"] = i + 1, ["Players"] = State.FindPlayer((string)r["Email"])?.NickName, ["Chips"] = t["StartChips"], ["TicketPayout"] = "-",
                ["ShowTableId"] = "-", ["Bounty"] = t["BountyFees"], ["IsBounty"] = (bool?)t["IsBounty"] ?? false, ["ProfileImageURL"] = "",
            }));
            return info;
        }

        object GetTournamentRegStatus(JObject d)
        {
            var t = Tournament(d["TourID"]);
            bool open = t != null && Registration(t, (string)d["Email"]) == null && Registered(t).Count < (int)t["MaxPlayers"];
            return new { REGALWD = open ? "Y" : "N", MinLimit = t == null ? 0 : Fee(t), WithOutTicket = (bool?)t?["WithOutTicket"] == true ? "true" : "false" };
        }

        object GetTourTicketList(JObject d) =>
            State.Tickets.Where(k => string.Equals((string)k["Email"], (string)d["Email"], StringComparison.OrdinalIgnoreCase) && (string)k["TourID"] == (string)d["TourID"])
                .Select(k => new { TicketNo = (string)k["TicketNo"] }).ToList();

        // The running tournaments the player is registered in, for the popup that offers to join them.
        object GetRunningTourneyList(JObject d) => State.Tournaments.Where(t => (string)t["Status"] == "Running" && Registration(t, (string)d["Email"]) != null)
            .Select(t => new { TournamentId = (string)t["TourID"], TournamentName = (string)t["TourName"], TournamentGameType = "icon_" + ((string)t["GameType"]).ToLower() });

        // The player's table of a running tournament (else its first): the tournament, the table's id and the table's own data.
        object GetRunningTourneyData(JObject d)
        {
            var p = State.FindPlayer((string)d["Email"]);
            var tables = State.Tables.Where(x => (string)x["Tournamentid"] == (string)d["TourId"]).ToList();
            var table = tables.FirstOrDefault(x => p != null && SeatOf(x, p) != null) ?? tables.FirstOrDefault();
            if (table == null) return null;
            var row = LobbyTable(table);
            row["TableId"] = table["tableid"];
            return row;
        }

        // REGISTERPLAYER \t TourID \t Email \t TicketID \t R \t IP \t pay (O freeroll | RM cash | TC tourney chips | VP VIP points | TK ticket) \t device
        void RegisterPlayer(Session s, string[] f)
        {
            var t = Tournament(f.ElementAtOrDefault(1));
            var p = State.FindPlayer(f.ElementAtOrDefault(2) ?? s.Email);
            if (t == null || p == null || Registration(t, p.Email) != null || Registered(t).Count >= (int)t["MaxPlayers"]) return;
            string pay = f.ElementAtOrDefault(6), ticket = f.ElementAtOrDefault(3);
            decimal amount = pay == "RM" ? Fee(t) : pay == "TC" ? (decimal)t["TourneyChips"] : pay == "VP" ? (decimal)t["VipPoints"] : 0;
            JObject used = null;
            if (pay == "RM" && p.Chips < amount || pay == "TC" && p.TourneyChips < amount || pay == "VP" && p.VipChips < amount || pay == "O" && Fee(t) != 0) return;
            if (pay == "TK" && (used = State.Tickets.FirstOrDefault(k => string.Equals((string)k["Email"], p.Email, StringComparison.OrdinalIgnoreCase)
                && (string)k["TourID"] == (string)t["TourID"] && ((string)k["TicketNo"]).Split('|')[0].Trim() == ticket)) == null) return;
            if (!new[] { "O", "RM", "TC", "VP", "TK" }.Contains(pay)) return;
            if (pay == "RM") p.Chips -= amount;
            if (pay == "TC") p.TourneyChips -= amount;
            if (pay == "VP") p.VipChips -= amount;
            if (used != null) State.Tickets.Remove(used);
            Registered(t).Add(new JObject { ["Email"] = p.Email, ["Pay"] = pay, ["Amount"] = amount, ["Ticket"] = used });
        }

        // UNREGISTERPLAYER \t TourID \t M : the player of this connection gets back what the registration took.
        void UnregisterPlayer(Session s, string[] f)
        {
            var t = Tournament(f.ElementAtOrDefault(1));
            var p = State.FindPlayer(s.Email);
            var r = t == null || p == null ? null : Registration(t, p.Email);
            if (r == null) return;
            decimal amount = (decimal)r["Amount"];
            switch ((string)r["Pay"])
            {
                case "RM": p.Chips += amount; break;
                case "TC": p.TourneyChips += amount; break;
                case "VP": p.VipChips += amount; break;
                case "TK": State.Tickets.Add((JObject)r["Ticket"]); break;
            }
            r.Remove();
        }
    }
}

namespace FenneTra.Server
{
    // A running tournament's tables (in State.Tables with its Tournamentid): at a break their players are
    // offered rebuys or the add-on (REBUYBREAK1, REBUYBREAK2, ADDON), at the end each gets his place and prize.
    public partial class GameServer
    {
        const int SecondsToRebuy = 60;

        IEnumerable<(JObject table, JObject seat, Player player)> TourneySeats(JObject t) => State.Tables.Where(x => (string)x["Tournamentid"] == (string)t["TourID"])
            .SelectMany(x => Seats(x).Cast<JObject>().Select(seat => (x, seat, State.Players.First(p => p.UserId == (int)seat["UserId"]))));

        // rebuys: 1 or 2 rebuys, 0 the add-on. The chips leave the player's balance and his stack grows by the tournament's amounts.
        void BuyTourneyChips(Session s, Player p, JObject table, int rebuys)
        {
            var t = Tournament(table["Tournamentid"]);
            var seat = SeatOf(table, p);
            if (t == null || seat == null) return;
            int taken = (int?)seat["Rebuys"] ?? 0;
            decimal cost = rebuys == 0 ? (decimal)t["AddOnCost"] : rebuys * (decimal)t["RebuyCost"], chips = rebuys == 0 ? (decimal)t["AddOnChips"] : rebuys * (decimal)t["RebuyChips"];
            var refused = cost > p.Chips ? "Not enough Chips." : taken + rebuys > (int)t["MaxRebuys"] ? "No more rebuys." : null;
            if (refused != null) { s.Send($"RESERVEFAIL\t{table["tableid"]}\t{refused}"); return; }
            p.Chips -= cost;
            seat["Chips"] = (decimal)seat["Chips"] + chips;
            seat["Rebuys"] = taken + rebuys;
            SendSeats(table);
            CreditInfo(s);
        }

        // A break at a running tournament: each of its players gets the rebuy offer, or the add-on offer.
        public bool StartBreak(string tourId, bool addOn)
        {
            lock (State)
            {
                var t = Tournament(tourId);
                if ((string)t?["Status"] != "Running") return false;
                foreach (var (table, seat, p) in TourneySeats(t))
                    foreach (var s in LoggedIn(p.Email))
                        s.Send(string.Join("\t", "TOURNEYBREAK", table["tableid"], addOn ? "Add on" : "Rebuy", SecondsToRebuy, Amount(p.Chips), t["RebuyCost"], t["RebuyChips"],
                            (int?)seat["Rebuys"] ?? 0, (int?)seat["Rebuys"] >= (int)t["MaxRebuys"] ? 1 : 0, t["AddOnChips"], t["AddOnCost"]));
                return true;
            }
        }

        // The end of a running tournament: the players are placed by their stacks, the first wins the prize.
        public bool EndTournament(string tourId)
        {
            lock (State)
            {
                var t = Tournament(tourId);
                if ((string)t?["Status"] != "Running") return false;
                var places = TourneySeats(t).OrderByDescending(x => (decimal)x.seat["Chips"]).ToList();
                t["Status"] = "Finished";
                for (int i = 0; i < places.Count; i++)
                {
                    var prize = i == 0 ? decimal.Parse((string)t["WinningAmt"]) : 0;
                    places[i].player.Chips += prize;
                    foreach (var s in LoggedIn(places[i].player.Email))
                    {
                        s.Send(string.Join("\t", "TOURNEYWINNER", places[i].table["tableid"], t["TourName"], Ordinal(i + 1), Amount(prize)));
                        CreditInfo(s);
                    }
                }
                return true;
            }
        }

        static string Ordinal(int n) => n + (n % 100 / 10 == 1 ? "th" : (n % 10) switch { 1 => "st", 2 => "nd", 3 => "rd", _ => "th" });
    }
}
