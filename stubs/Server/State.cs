// Stand-in for the game server's player database: the live state, held in memory and seeded from seed.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FenneTra.Server
{
    public class Player
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public int UserId { get; set; }
        public string NickName { get; set; }
        public bool IsPlayMoney { get; set; }
        public decimal Chips { get; set; }
        public decimal PlayChips { get; set; }
        public decimal TourneyChips { get; set; }
        public decimal VipChips { get; set; }
        public int VipLevel { get; set; }
        public bool EmailVerified { get; set; }
        public int HandsPlayed { get; set; }
        public string Agent { get; set; }
        public string ReferenceId { get; set; }
        public string Avatar { get; set; }
        public JObject Career { get; set; } = new JObject();
    }

    public class ServerState
    {
        public decimal RefillPlayChips { get; set; } = 10000;
        public List<Player> Players { get; set; } = new List<Player>();
        public List<JObject> Tables { get; set; } = new List<JObject>();
        public List<JObject> Tournaments { get; set; } = new List<JObject>();
        public List<JObject> Transactions { get; set; } = new List<JObject>();
        public string AppVersion { get; set; } = "1.0.0";
        public bool Maintenance { get; set; }
        public string IOSDownloadLink { get; set; }
        public bool IsIOSApproved { get; set; }
        public List<JObject> GameTypes { get; set; } = new List<JObject>();
        public List<JObject> CareerSessions { get; set; } = new List<JObject>();
        public List<JObject> Feedbacks { get; set; } = new List<JObject>();
        public List<SavedBank> Banks { get; set; } = new List<SavedBank>();
        public List<JObject> DepositBanks { get; set; } = new List<JObject>();
        public List<KycRecord> Kyc { get; set; } = new List<KycRecord>();
        public string PaymentNotes { get; set; }
        public decimal MinWithdraw { get; set; }
        public int LastReference { get; set; }
        public List<JObject> Reports { get; set; } = new List<JObject>();
        public List<JObject> Hands { get; set; } = new List<JObject>();

        public static ServerState Load(string path = null) =>
            JsonConvert.DeserializeObject<ServerState>(File.ReadAllText(path ?? Path.Combine(AppContext.BaseDirectory, "seed.json")));

        public Player FindPlayer(string email) =>
            Players.FirstOrDefault(p => string.Equals(p.Email, email?.Trim(), StringComparison.OrdinalIgnoreCase));

        public List<JObject> Tickets { get; set; } = new List<JObject>();
        public JObject Rewards { get; set; } = new JObject();
    }
}
