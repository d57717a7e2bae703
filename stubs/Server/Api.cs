// Stand-in for the game server's web side: POST /api/{method} with a JSON body answers JSON (see ApiMethods);
// GET of any .asp page answers a plain HTML page naming it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FenneTra.Server
{
    public partial class GameServer
    {
        Dictionary<string, Func<JObject, object>> apiMethods;

        Dictionary<string, Func<JObject, object>> ApiMethods => apiMethods ??= new Dictionary<string, Func<JObject, object>>(StringComparer.OrdinalIgnoreCase)
        {
            ["RegisterUser"] = RegisterUser,
            ["GetAppVersion"] = d => new
            {
                Status = State.Maintenance ? "MAINTANANCE" : !Version.TryParse((string)d["Version"], out var v) || v < Version.Parse(State.AppVersion) ? "UPDATE" : "OK",
                UpdateURL = $"http://127.0.0.1:{Port}/app", State.IOSDownloadLink, State.IsIOSApproved
            },
            ["GetGameList"] = d => new { ObjGameListDetails = State.GameTypes },
            ["GetCareerSessions"] = d => State.CareerSessions.Where(x => string.Equals((string)x["Email"], (string)d["UserEmail"], StringComparison.OrdinalIgnoreCase) && (string)x["GameType"] == (string)d["GameType"]),
            ["ChangePassword"] = ChangePassword,
            ["GetFeedbackList"] = d => new { ObjFeedBackList = State.Feedbacks.Where(f => string.Equals((string)f["email"], (string)d["Email"], StringComparison.OrdinalIgnoreCase)) },
            ["BindEmail"] = BindEmail,
            ["GetRefrenceId"] = GetRefrenceId,
            ["GetDocumentStatus"] = GetDocumentStatus,
            ["GetUploadDocuments"] = GetUploadDocuments,
            ["PaymentGatewayNotes"] = PaymentGatewayNotes,
            ["GetDashBoardData"] = GetDashBoardData,
            ["GetTransactionHistory"] = GetTransactionHistory,
            ["GetBankList"] = GetBankList,
            ["GetBankDetails"] = GetBankDetails,
            ["GetPlayerWithdrawAccountDetails"] = GetPlayerWithdrawAccountDetails,
            ["CheckWithdrawCriteria"] = CheckWithdrawCriteria,
            ["InitializeWithdrawProcess"] = InitializeWithdrawProcess,
            ["GetPendingWithdrawRequest"] = GetPendingWithdrawRequest,
            ["CancelPendingRequest"] = CancelPendingRequest,
            ["PlayerToPlayerTransfer"] = PlayerToPlayerTransfer,
            ["DepositMoney"] = DepositMoney,
            ["UploadDocumentApi"] = UploadDocumentApi,
            ["KYCStatus"] = KYCStatus,
            ["GetAllTournaments"] = GetAllTournaments,
            ["GetRewardDetails"] = GetRewardDetails,
            ["GetTournamentDetails"] = GetTournamentDetails,
            ["GetTournamentRegStatus"] = GetTournamentRegStatus,
            ["GetTourTicketList"] = GetTourTicketList,
            ["GetRunningTourneyData"] = GetRunningTourneyData,
            ["GetRunningTourneyList"] = GetRunningTourneyList,
            ["SendFeedback"] = d =>
            {
                State.Feedbacks.Add(new JObject { ["email"] = d["Email"], ["FeedbackTypeDetail"] = "Feedback", ["Message"] = d["Message"] });
                return new { Status = true, Message = "Thank you for your feedback." };
            },
            ["GetLobbyTables"] = GetLobbyTables,
            ["GetActiveTables"] = GetActiveTables,
            ["GetProfileDataOnTable"] = GetProfileDataOnTable,
            ["SavePlayerAvatar"] = d => SaveProfileImage(d, (string)d["AvatarName"] + ".png"),
            ["UploadProfileImage"] = d => SaveProfileImage(d, $"/profileimages/{d["UserId"]}.png"),
            ["ReportAbuse"] = ReportAbuse,
            ["GetTourneyInfoData"] = GetTourneyInfoData,
            ["GetTableHandHistory"] = GetTableHandHistory,
            ["GetHandDetailsData"] = GetHandDetailsData,
            ["GetTourneyHandDetailsData"] = GetHandDetailsData,
            ["GetVisualizerHands"] = GetVisualizerHands,
        };

        object RegisterUser(JObject d)
        {
            string email = ((string)d["Email"])?.Trim(), password = (string)d["Password"];
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password)) return new { Status = false, Message = "Email and password are required." };
            if (State.FindPlayer(email) != null) return new { Status = false, Message = "This email is already registered." };
            State.Players.Add(new Player
            {
                Email = email, Password = password, UserId = State.Players.Select(p => p.UserId).DefaultIfEmpty().Max() + 1,
                NickName = email.Split('@')[0], IsPlayMoney = true, PlayChips = State.RefillPlayChips
            });
            return new { Status = true, Message = "Registration successful." };
        }

        object ChangePassword(JObject d)
        {
            var player = State.FindPlayer((string)d["Email"]);
            string password = (string)d["NewPassword"];
            if (player == null || player.Password != (string)d["OldPassword"]) return new { Status = false, Message = "The current password is wrong." };
            if (string.IsNullOrEmpty(password) || password.Length < 6 || password.Length > 12) return new { Status = false, Message = "The new password must have 6-12 characters." };
            player.Password = password;
            return new { Status = true, Message = "Password changed successfully." };
        }

        object BindEmail(JObject d)
        {
            var player = State.FindPlayer((string)d["Email"]);
            var email = ((string)d["NewEmail"])?.Trim();
            if (player == null || string.IsNullOrEmpty(email) || !email.Contains('@')) return new { Status = false, Message = "Please enter a valid email." };
            if (State.FindPlayer(email) is Player other && other != player) return new { Status = false, Message = "This email is already registered." };
            player.Email = email;
            player.EmailVerified = true;
            return new { Status = true, Message = "Email bound successfully." };
        }

        void ServeHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); } catch (Exception) { return; }
                new Thread(() => Answer(context)) { IsBackground = true }.Start();
            }
        }

        void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var path = request.Url.AbsolutePath;
            int status = 200;
            string body, type = "application/json";
            try
            {
                if (request.HttpMethod == "POST" && path.StartsWith("/api/") && ApiMethods.TryGetValue(path.Substring(5), out var method))
                {
                    var text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
                    var data = text.Trim().StartsWith("{") ? JObject.Parse(text) : new JObject();
                    lock (State) body = JsonConvert.SerializeObject(method(data));
                }
                else if (request.HttpMethod == "GET" && path.EndsWith(".asp", StringComparison.OrdinalIgnoreCase))
                {
                    var title = WebUtility.HtmlEncode(path.TrimStart('/'));
                    body = $"<html><head><title>{title}</title></head><body><h1>{title}</h1></body></html>";
                    type = "text/html; charset=utf-8";
                }
                else { status = 404; body = "{\"Status\":false,\"Message\":\"Not found\"}"; }
            }
            catch (Exception ex) { status = 500; body = JsonConvert.SerializeObject(new { Status = false, ex.Message }); }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = type;
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }
    }
}
