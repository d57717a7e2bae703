using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using FenneTra.Models;
using FenneTra.Views.CommanPages;
using FenneTra.WebCall;
using Newtonsoft.Json;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.UtilityClasses
{
    public static class ModCommon
    {
        // The one setting that points the app at its server: host:port of the HTTP API; the game socket listens on port + 1.
        public static string ServerAddress => CrossSettings.Current.GetValueOrDefault("ServerAddress", "127.0.0.1:5252");
        public static string BaseURL => "http://" + ServerAddress;
        public static string MyIPAddress => Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork)?.ToString() ?? "127.0.0.1";
        public static string CurrentDevice => Device.RuntimePlatform;
        public static string CurrentVersion = "1.0.0";
        public static string UpdateURL;
        public static string IOSDownloadLink;
        public static bool IsIOSApproved;
        public static bool IsPlayMoneyUser;

        public static void TraceLog(string message) => Trace.WriteLine(message);
        public static void ConsoleWriteLine(string message) => Console.WriteLine(message);

        // Stops the server's messages reaching the app, before the connection is closed.
        public static void UnsubscribeMessage()
        {
            var user = App.objMainUserViewModel;
            if (user?.objAsyncSocketClient != null)
                user.objAsyncSocketClient.MessageReceived -= user.OnSocketMessage;
        }

        public static async Task ClosePopupPage()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                await PopupNavigation.Instance.PopAllAsync(false);
        }

        public static Task DisplayAlertMessage(string message) => Application.Current.MainPage.DisplayAlert("", message, "OK");

        public static string ToKMB(double num)
        {
            if (num >= 1000000000) return (num / 1000000000D).ToString("0.##") + "B";
            if (num >= 1000000) return (num / 1000000D).ToString("0.##") + "M";
            if (num >= 1000) return (num / 1000D).ToString("0.##") + "K";
            return num.ToString("0.##");
        }

        public static string GetRandomString() => Guid.NewGuid().ToString("N").Substring(0, 8);

        public static bool IsGameTableOpen;
        public static GameListData ObjGameTypeList;
        static LoadingPagePopup gameLoading;

        // The game types the server offers, fetched once.
        public static async Task GetGameList() =>
            ObjGameTypeList = JsonConvert.DeserializeObject<GameListData>(await WebServiceCall.GetDataFromAPI("GetGameList", new { App.objMainUserViewModel.SkinID }));

        // The loading overlay while a game table opens; ClosePopHUD takes it away.
        public static async Task ShowGamePageLoading()
        {
            if (gameLoading?.IsPageOpen == true) return;
            gameLoading = new LoadingPagePopup { IsPageOpen = true };
            await PopupNavigation.Instance.PushAsync(gameLoading);
        }

        public static async Task ClosePopHUD()
        {
            if (gameLoading?.IsPageOpen == true) await PopupNavigation.Instance.RemovePageAsync(gameLoading);
        }
        // The face-card deck the tables draw their cards from, as chosen in the theme settings.
        public static string FaceCardDeck;
        public static void SetFaceCard() => FaceCardDeck = SettingsImplementationChanges.CARDDECK;
        // The running tournaments the player is in, for the popup that joins them.
        public static System.Collections.ObjectModel.ObservableCollection<FenneTra.Models.RunningTourney> RunningTourneyList = new System.Collections.ObjectModel.ObservableCollection<FenneTra.Models.RunningTourney>();
        // The game tables open in this app by table id (at most MaxTableOpenCount), the channel that hands a table to
        // the game-table page, and whether that page is on screen.
        public static System.Collections.Generic.Dictionary<string, object> ActiveGameList = new System.Collections.Generic.Dictionary<string, object>();
        public static int MaxTableOpenCount = 4;
        public static string allowBelowMinRealodCredit = "N";
        public static FenneTra.Views.Lobby.ObjInvokeGameTable ImplemultiTable = new FenneTra.Views.Lobby.ObjInvokeGameTable();
    }
}
