using DLToolkit.Forms.Controls;
using FenneTra.Interface;
using FenneTra.Models;
using FenneTra.Services;
using FenneTra.Utils;
using FenneTra.ViewModels;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// One player is shared by every lobby instance because the field is static; it stays null
        /// until GetPlayer runs.
        /// </summary>
        static Plugin.SimpleAudioPlayer.ISimpleAudioPlayer player = null;

        private static void GetPlayer()
        {
            // Fetches the player only on first use, so repeated calls reuse the same instance.
            if (player == null)
            {
                player = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;
            }
        }

        public NewGameLobby()
        {
            InitializeComponent();
        }
    }
}
