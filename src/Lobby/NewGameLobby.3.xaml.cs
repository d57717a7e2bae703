using FenneTra.JsonClasses;
using FenneTra.Models;
using FenneTra.Resources.Language;
using FenneTra.ServiceClasses;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels;
using Plugin.Settings;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Lobby
{
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        /// <summary>
        /// Handles the item tapped.
        /// </summary>
        /// <param name="e">The e.</param>
        public async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ModCommon.ConsoleWriteLine("APPLICATION LOADING 1 " + DateTime.Now.ToLongTimeString());
                if (e.Item != null)
                {
                    // Set before the IsTapped check, so even an ignored tap replaces the
                    // remembered table.
                    ObjLobbyData = e.Item;


                    // IsTapped stays set until OnTapOpenGameTable clears it, so taps meanwhile are
                    // ignored.
                    if (!IsTapped)
                    {
                        IsTapped = true;
                        OnTapOpenGameTable();

                    }

                }
            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error NewGameLobby-Handle_ItemTapped " + ex.Message.ToString());
            }
        }
        public async void OnTapOpenGameTable()
        {

            try
            {

                // With a table already open nothing is sent, but busy and tap state are still
                // cleared.
                if (!ModCommon.IsGameTableOpen)
                {
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(ObjLobbyData);
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
                }

                vm.IsBusy = false;
                IsTapped = false;
            }
            catch (Exception ex)
            {
                // Reset on failure too, or every later tap would be ignored.
                IsTapped = false;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand[INNER] " + ex.Message.ToString());
            }
        }
    }
}
