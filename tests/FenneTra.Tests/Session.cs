using System;
using System.Linq;
using FenneTra.Device;
using FenneTra.Server;
using Plugin.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace FenneTra.Tests
{
    // The server stand-in on a free loopback port and the phone running the app against it.
    public sealed class Session : IDisposable
    {
        public readonly GameServer Server = new GameServer();
        public readonly Phone Phone;

        public Session()
        {
            Server.Start(0);
            CrossSettings.Current.AddOrUpdateValue("ServerAddress", $"127.0.0.1:{Server.Port}");
            Phone = Phone.Start(() => new App());
        }

        public void Login(string email, string password) => Login(Phone, email, password);

        public static void Login(Phone Phone, string email, string password)
        {
            Phone.Type("txtEmail", email);
            Phone.Type("txtPassword", password);
            var toast = Plugin.Toast.CrossToastPopUp.Current;
            toast.LastMessage = null;
            Phone.Tap("BtnLogin");
            // A busy machine may answer late: wait (bounded) for the lobby or the refusal's toast.
            PumpUntil(Phone, () => !(Phone.App.MainPage is FenneTra.Views.LOGIN.LoginPage) || toast.LastMessage != null, 20);
            CloseBanners(Phone);
        }

        // A real-money login opens the notification banner over the lobby (queued by the lobby); the player closes it.
        public static void CloseBanners(Phone Phone)
        {
            Phone.Pump();
            for (int i = 0; i < 3 && Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.LastOrDefault() is FenneTra.Views.CommanPages.NotificationBaners; i++) Phone.Tap("Close");
        }

        // Pumps the phone until done, at most that many times: a busy machine may answer late.
        public static void PumpUntil(Phone phone, Func<bool> done, int most = 40) { for (int i = 0; i < most && !done(); i++) phone.Pump(); }

        public void PumpUntil(Func<bool> done) => PumpUntil(Phone, done);

        public void Dispose()
        {
            // The lobbies of this app stop listening, so the next test's app has the app-wide messages to itself.
            foreach (var message in new[] { "LoadValuesAfterLogin", "SetMenuOptionTabActive" }) Xamarin.Forms.MessagingCenter.Unsubscribe<App>(Phone.App, message);
            App.objMainUserViewModel.CloseSocketConnection();
            Server.Stop();
        }
    }
}
