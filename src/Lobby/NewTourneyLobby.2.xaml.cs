using System;
using System.Net.Http;
using FenneTra.Custom;
using Plugin.Multilingual;
using Plugin.Share.Abstractions;
using Plugin.Toast;
using Rg.Plugins.Popup.Services;
using SkiaSharp;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
    }
}
