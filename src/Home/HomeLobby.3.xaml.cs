using FenneTra.UtilityClasses;
using FenneTra.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using PopUp=Rg.Plugins.Popup.Services;
using Plugin.SimpleAudioPlayer;
using FenneTra.Models;

namespace FenneTra.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomeLobby : ContentPage, IDisposable
    {

        #region Event HandleMethods

        /// <summary>
        /// Async void is required to match the ItemTapped event signature, so exceptions cannot
        /// reach the caller; the catch below is the only place a failure is recorded.
        /// </summary>
        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // Binding through dynamic picks the OpenTourneyLobby overload at run time from
                    // the tapped item's actual type, so an unmatched type throws here and is only
                    // logged.
                    dynamic tournamenttype = e.Item;
                    OpenTourneyLobby(tournamenttype);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomeLobby-Handle_ItemTapped " + ex.Message);
            }
        }

        #endregion

        #region Methods

        async void SetLeaderBoardPage()
        {
            try
            {
                Encryption objUtils = new Encryption();
                // Encrypt's result is discarded, so this string never reaches the banner URL.
                string dataToEncrypt = "name=" + App.objMainUserViewModel.UserEmail + "&id=" + App.objMainUserViewModel.SkinID;
                objUtils.Encrypt(dataToEncrypt);

                // Play-money users get the iOS banner page, all others the Android page.
                if (ModCommon.IsPlayMoneyUser == true)
                {
                    CV_AdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-ios.asp";
                }
                else
                {
                    CV_AdvertiseBanner.Source = ModCommon.BaseURL + "/APP/mobile/topbanner-android.asp";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error HomePage SetLeaderBoardPage " + ex.Message);
            }
        }

        #endregion
    }
}
