// Stand-in for the game server's web side: POST /api/{method} with a JSON body answers JSON (see ApiMethods);
// GET of any .asp page answers a plain HTML page naming it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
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
            ["GetGameList"] = GetGameList,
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

        void ServeHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try { context = http.GetContext(); } catch (Exception) { return; }
                Task.Run(() => Answer(context));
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
