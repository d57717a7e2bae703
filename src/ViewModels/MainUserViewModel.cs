/*
 * Owns the signed-in player's socket connection and the figures the server pushes over it. Login
 * replaces any earlier client, connects and sends a LOGIN line. It then waits on a
 * TaskCompletionSource that OnSocketMessage completes when the server's LOGIN line arrives. Other
 * lines update balances and counts, forward admin messages or open a logout popup. Table view
 * models take this client when they are created and attach their own handlers to it.
 */
using System;
using System.Threading.Tasks;
using FenneTra.Services;
using FenneTra.UtilityClasses;
using FenneTra.Views.CommanPages;
using Rg.Plugins.Popup.Services;

namespace FenneTra.ViewModels
{
    // The signed-in player: the game connection and the balances and counts the server sends over it.
    public class MainUserViewModel : BaseViewModel
    {
        public event Action<string> DisplayAdminMessages;
        public AsyncSocketClient objAsyncSocketClient;
        /// <summary>
        /// A new one is made for each login attempt; the LOGIN case completes it, and TrySetResult
        /// ignores any later LOGIN line.
        /// </summary>
        TaskCompletionSource<string[]> loginReply;

        string userEmail;
        public string UserEmail { get => userEmail; set => Set(ref userEmail, value); }
        public string Password { get; set; }
        public int UserId { get; set; }
        public string NickName { get; set; }
        public int SkinID { get; set; } = 1;
        public bool IsEmailVerified { get; set; }
        public bool IsDirectLogin { get; set; }
        public bool isBackBtnVisible { get; set; }

        double playerChip, playerPlayChip, playerTourneyChips, vipChips;
        int vipLevel, playerCount, tableCount;
        public double PlayerChip { get => playerChip; set => Set(ref playerChip, value); }
        public double PlayerPlayChip { get => playerPlayChip; set => Set(ref playerPlayChip, value); }
        public double PlayerTourneyChips { get => playerTourneyChips; set => Set(ref playerTourneyChips, value); }
        public double VIPChips { get => vipChips; set => Set(ref vipChips, value); }
        public int VIPLevel { get => vipLevel; set => Set(ref vipLevel, value); }
        public int PlayerCount { get => playerCount; set => Set(ref playerCount, value); }
        public int TableCount { get => tableCount; set => Set(ref tableCount, value); }

        // Connects and signs in; returns null on success, else the server's reason.
        public async Task<string> Login(string email, string password)
        {
            // ServerAddress is "host:port", and the connection goes to the port after the
            // configured one.
            var address = ModCommon.ServerAddress.Split(':');
            objAsyncSocketClient?.Close();
            objAsyncSocketClient = new AsyncSocketClient();
            // The handler is attached before connecting, so no line from the server is missed.
            objAsyncSocketClient.MessageReceived += OnSocketMessage;
            if (!await objAsyncSocketClient.ConnectAsync(address[0], Convert.ToInt32(address[1]) + 1))
                return "Cannot reach the server";
            // Created after the connection succeeds and before the LOGIN line goes out, so the
            // reply has something to complete.
            loginReply = new TaskCompletionSource<string[]>();
            objAsyncSocketClient.SendCommand.Execute($"LOGIN\t{email}\t{password}\t{SkinID}\t{ModCommon.CurrentVersion}\n");
            var reply = await loginReply.Task;
            // The reply's second field is the status. On success the next fields are the user id,
            // the nickname, the play-money flag and the email-verified flag, with "1" meaning
            // true. On failure the third field is the reason, when present.
            if (reply[1] != "OK")
            {
                objAsyncSocketClient.Close();
                return reply.Length > 2 ? reply[2] : "Login failed";
            }
            UserEmail = email;
            Password = password;
            UserId = Convert.ToInt32(reply[2]);
            NickName = reply[3];
            ModCommon.IsPlayMoneyUser = reply[4] == "1";
            IsEmailVerified = reply[5] == "1";
            return null;
        }

        public void OnSocketMessage(string[] msg)
        {
            try
            {
                // Lines are routed by their first field, and unknown kinds are ignored. A short or
                // non-numeric line throws inside the try and is only logged.
                switch (msg[0])
                {
                    case "LOGIN":
                        loginReply?.TrySetResult(msg);
                        break;
                    case "CREDITINFO":
                        // CREDITINFO carries cash, play chips, tournament chips, VIP chips and VIP
                        // level, in that order.
                        PlayerChip = Convert.ToDouble(msg[1]);
                        PlayerPlayChip = Convert.ToDouble(msg[2]);
                        PlayerTourneyChips = Convert.ToDouble(msg[3]);
                        VIPChips = Convert.ToDouble(msg[4]);
                        VIPLevel = Convert.ToInt32(msg[5]);
                        break;
                    case "COUNTS":
                        PlayerCount = Convert.ToInt32(msg[1]);
                        TableCount = Convert.ToInt32(msg[2]);
                        break;
                    case "ADMINMSG":
                        DisplayAdminMessages?.Invoke(msg[1]);
                        break;
                    case "KICKED":
                        // The popups are pushed without awaiting, because this handler is
                        // synchronous.
                        PopupNavigation.Instance.PushAsync(new LogoutPopup("KICKED"));
                        break;
                    case "LOGGEDELSEWHERE":
                        PopupNavigation.Instance.PushAsync(new LogoutPopup("LOGOUT"));
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error MainUserViewModel-OnSocketMessage " + ex.Message);
            }
        }

        public Task SendLogout()
        {
            // Sent as a tab-separated line ending in a newline, like every command here. The
            // returned task is already complete and does not wait for the server.
            objAsyncSocketClient?.SendCommand.Execute($"LOGOUT\t{UserEmail}\n");
            return Task.CompletedTask;
        }

        public void CloseSocketConnection() => objAsyncSocketClient?.Close();

        // The cash balance as the tournament registration popup shows it.
        public string PlayerChipDisplay => ModCommon.ToKMB(PlayerChip);
        string profileImageSource;
        public string ProfileImageSource { get => profileImageSource; set => Set(ref profileImageSource, value); }
    }
}
