// Stand-in for the game server's socket side: tab-separated text lines, one command per line (see Commands).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace FenneTra.Server
{
    public class Session
    {
        readonly TcpClient client;
        readonly StreamWriter writer;
        public string Email { get; set; }
        public HashSet<string> Tables { get; } = new HashSet<string>();

        public Session(TcpClient client)
        {
            this.client = client;
            writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { NewLine = "\n", AutoFlush = true };
        }

        public StreamReader Reader() => new StreamReader(client.GetStream(), Encoding.UTF8);

        public void Send(string line)
        {
            try { lock (writer) writer.WriteLine(line); } catch (Exception) { }
        }

        public void Close() { try { client.Close(); } catch (Exception) { } }
    }

    public partial class GameServer
    {
        Dictionary<string, Action<Session, string[]>> commands;

        Dictionary<string, Action<Session, string[]>> Commands => commands ??= new Dictionary<string, Action<Session, string[]>>
        {
            ["LOGIN"] = Login,
            ["CREDITINFO"] = (s, f) => CreditInfo(s),
            ["REFILLPLAYMONEY"] = (s, f) =>
            {
                var player = State.FindPlayer(f.ElementAtOrDefault(1) ?? s.Email);
                if (player != null) player.PlayChips = State.RefillPlayChips;
            },
            ["LOGOUT"] = (s, f) => Forget(s),
            ["SENDCHAT"] = SendChat,
            ["REGISTERPLAYER"] = RegisterPlayer,
            ["UNREGISTERPLAYER"] = UnregisterPlayer,
            ["OPENTABLE"] = AtTable((s, p, t, f) => { s.Tables.Add((string)t["tableid"]); s.Send(TableSeats(t)); }),
            ["RESERVE"] = AtTable(Reserve, 4),
            ["SEATONTABLE"] = AtTable(SeatOnTable),
            ["CLOSECREDITPOPUP"] = AtTable((s, p, t, f) => { if ((string)Reserved(t)[f[3]] == p.Email) Reserved(t).Remove(f[3]); }),
            ["CREDIT"] = AtTable(Credit),
            ["EXITTABLE"] = AtTable(ExitTable),
            ["EMOJI"] = AtTable(Emoji),
            ["REBUYBREAK1"] = AtTable((s, p, t, f) => BuyTourneyChips(s, p, t, 1)),
            ["REBUYBREAK2"] = AtTable((s, p, t, f) => BuyTourneyChips(s, p, t, 2)),
            ["ADDON"] = AtTable((s, p, t, f) => BuyTourneyChips(s, p, t, 0)),
        };

        void Login(Session s, string[] f)
        {
            var player = State.FindPlayer(f.ElementAtOrDefault(1));
            if (player == null || player.Password != f.ElementAtOrDefault(2)) { s.Send("LOGIN\tFAIL\tInvalid email or password."); return; }
            foreach (var other in LoggedIn(player.Email).Where(o => o != s)) { other.Send("LOGGEDELSEWHERE"); Forget(other); }
            s.Email = player.Email;
            s.Send($"LOGIN\tOK\t{player.UserId}\t{player.NickName}\t{(player.IsPlayMoney ? 1 : 0)}\t{(player.EmailVerified ? 1 : 0)}");
            CreditInfo(s);
            s.Send($"COUNTS\t{LoggedIn(null).Count}\t{State.Tables.Count}");
        }

        void CreditInfo(Session s)
        {
            var p = State.FindPlayer(s.Email);
            if (p != null) s.Send(string.Join("\t", "CREDITINFO", Amount(p.Chips), Amount(p.PlayChips), Amount(p.TourneyChips), Amount(p.VipChips), p.VipLevel));
        }

        // SENDCHAT\t{email}\t{tableId}\t{text}: the sender is at that table; everyone at it, the sender too, gets CHAT\t{tableId}\t{email}\t{text}\t{avatar}.
        void SendChat(Session s, string[] f)
        {
            string table = f.ElementAtOrDefault(2), text = f.ElementAtOrDefault(3);
            if (s.Email == null || table == null || string.IsNullOrWhiteSpace(text)) return;
            s.Tables.Add(table);
            foreach (var other in LoggedIn(null).Where(o => o.Tables.Contains(table))) other.Send($"CHAT\t{table}\t{s.Email}\t{text}\t");
        }

        static string Amount(decimal value) => value.ToString(CultureInfo.InvariantCulture);

        void AcceptSockets()
        {
            try
            {
                while (true)
                {
                    // Accepted only once pending: Stop cannot end a blocking accept on every platform, and would hang.
                    while (!socket.Pending()) Thread.Sleep(5);
                    var s = new Session(socket.AcceptTcpClient());
                    lock (sessions) sessions.Add(s);
                    // A thread of its own: the blocking reads of a connection would hold a pool thread for its whole life.
                    new Thread(() => Serve(s)) { IsBackground = true }.Start();
                }
            }
            catch (Exception) { }
        }

        void Serve(Session s)
        {
            try
            {
                using var reader = s.Reader();
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var fields = line.TrimEnd('\r').Split('\t');
                    if (Commands.TryGetValue(fields[0], out var command)) lock (State) command(s, fields);
                    else if (fields[0] != "") Console.WriteLine("unknown socket command: " + line);
                }
            }
            catch (Exception) { }
            lock (sessions) sessions.Remove(s);
            s.Close();
        }
    }
}
