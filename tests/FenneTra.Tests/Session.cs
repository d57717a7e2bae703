using System;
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

        public void Login(string email, string password)
        {
            Phone.Type("txtEmail", email);
            Phone.Type("txtPassword", password);
            Phone.Tap("BtnLogin");
        }

        public void Dispose()
        {
            App.objMainUserViewModel.CloseSocketConnection();
            Server.Stop();
        }
    }
}
