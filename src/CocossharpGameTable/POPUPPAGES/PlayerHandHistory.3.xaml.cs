using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using System.Threading.Tasks;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Services;
using FenneTra.Controls;
using FenneTra.Helpers;
using FenneTra.Selectors;
using FenneTra.Views.PopUP;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage
    {
        async Task LoadHandHistory()
        {
            try
            {
                if (objHandHistoryList.Count > 0)
                {
                    lblNoHandsPlayed.IsVisible = false;
                    lblHandNumber.IsVisible = true;
                    lblHandBlinds.IsVisible = true;
                    if (IsTourney)
                    {
                        lblTourId.IsVisible = true;
                    }
                    vm.HHCurentHandBlinds = Blinds;
                    vm.HHTourId = TourneyId;
                    HandHistoryListview.ItemsSource = objHandHistoryList;
                    // The count check above guarantees index 0 exists, and the first entry is the
                    // one opened. Convert.ToInt32 throws on a non-numeric HandNumber, which lands
                    // in the catch below.
                    int theTappedHandNbr = Convert.ToInt32(objHandHistoryList[0].HandNumber);
                    OnHandTap(theTappedHandNbr);
                }
                else
                {
                    LastHandDetails.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    lblNoHandsPlayed.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, never rethrown, so a failure leaves the labels partly
                // toggled.
                ModCommon.TraceLog("Hand History LoadHandHistory() " + ex.Message + " " + ex.StackTrace);
            }
        }
    }
}
