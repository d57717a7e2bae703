// Stand-in for the game server (not a rebuilt one): serves the client's HTTP API and pages (Api.cs) and its
// tab-separated socket protocol (Socket.cs) on 127.0.0.1, over the in-memory state seeded from seed.json (State.cs).
// The console program serves on 5252 (HTTP) and 5253 (socket); typed lines `kick EMAIL`, `admin TEXT`,
// `endtourney TOURID` and `break TOURID [addon]` push the admin commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace FenneTra.Server
{
    public partial class GameServer
    {
        HttpListener http;
        TcpListener socket;
        readonly List<Session> sessions = new List<Session>();
        public int Port { get; private set; }
        public ServerState State { get; }

        public GameServer(string seedPath = null) { State = ServerState.Load(seedPath); }

        public void Start(int port = 5252)
        {
            for (int attempt = 0; ; attempt++)
            {
                int p = port != 0 ? port : FreePort();
                try
                {
                    socket = new TcpListener(IPAddress.Loopback, p + 1);
                    socket.Start();
                    http = new HttpListener();
                    http.Prefixes.Add($"http://127.0.0.1:{p}/");
                    http.Start();
                    Port = p;
                    break;
                }
                catch (Exception) when (port == 0 && attempt < 20)
                {
                    socket?.Stop();
                    http?.Close();
                }
            }
            new Thread(AcceptSockets) { IsBackground = true }.Start();
            new Thread(ServeHttp) { IsBackground = true }.Start();
        }

        static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int p = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return p;
        }

        public void Stop()
        {
            try { http?.Close(); } catch (Exception) { }
            socket?.Stop();
            lock (sessions) foreach (var s in sessions.ToList()) s.Close();
        }

        public bool Kick(string email)
        {
            var kicked = LoggedIn(email);
            foreach (var s in kicked) { s.Send("KICKED"); Forget(s); }
            return kicked.Count > 0;
        }

        public void AdminMessage(string text)
        {
            foreach (var s in LoggedIn(null)) s.Send("ADMINMSG\t" + text);
        }

        List<Session> LoggedIn(string email)
        {
            lock (sessions)
                return sessions.Where(s => s.Email != null && (email == null || string.Equals(s.Email, email, StringComparison.OrdinalIgnoreCase))).ToList();
        }

        void Forget(Session s)
        {
            lock (sessions) sessions.Remove(s);
            s.Close();
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            var server = new GameServer();
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 5252);
            Console.WriteLine($"FenneTra server stand-in: http://127.0.0.1:{server.Port}/ socket 127.0.0.1:{server.Port + 1}");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 2);
                if (parts[0] == "kick" && parts.Length == 2) Console.WriteLine(server.Kick(parts[1]) ? "kicked" : "not logged in");
                else if (parts[0] == "admin" && parts.Length == 2) server.AdminMessage(parts[1]);
                else if (parts[0] == "endtourney" && parts.Length == 2) Console.WriteLine(server.EndTournament(parts[1]) ? "ended" : "no such running tournament");
                else if (parts[0] == "break" && parts.Length == 2) Console.WriteLine(server.StartBreak(parts[1].Split(' ')[0], parts[1].EndsWith(" addon")) ? "break" : "no such running tournament");
                else if (parts[0] != "") Console.WriteLine("commands: kick EMAIL | admin TEXT | endtourney TOURID | break TOURID [addon]");
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
