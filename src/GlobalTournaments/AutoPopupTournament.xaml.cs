/*
 * Shows the running tournaments held in ModCommon.RunningTourneyList as a popup and lets the user
 * tick them by tapping. On Join, it asks the view model for data on each ticked tournament. That
 * shared list is bound when the page appears, read on Join and cleared when the page disappears.
 * Cancel and close both remove the page from the popup stack, and errors are written to
 * ModCommon.TraceLog rather than thrown.
 */
using Plugin.Multilingual;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.CommanPages;
using FenneTra.Views.ActionButton;
using System;
using System.Collections.Generic;
using System.Linq;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AutoPopupTournament : PopupPage
    {
        public Boolean IsPageOpen = false;
        public AutoPopupTournament()
        {
            InitializeComponent();
        }
        /// <summary>
        /// A single view model instance serves every Join on this page.
        /// </summary>
        CommonPagesViewModel vm = new CommonPagesViewModel();
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                BindRunningTourneyList();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-OnAppearing " + ex.Message.ToString());
            }
        }

        public void BindRunningTourneyList()
        {
            try
            {
                // The list is bound directly, not copied, so its contents and tick flags are the
                // same objects Join reads later.
                ActiveTourneyList.ItemsSource = ModCommon.RunningTourneyList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-BindRunningTourneyList " + ex.Message.ToString());
            }
        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item != null)
                {
                    // The item is read through dynamic, so if it lacks IsTourneyChecked or
                    // TournamentCheckBoxImage the failure happens at run time and lands in the
                    // catch below.
                    dynamic item = e.Item;

                    // Flips the tick and switches the image name to match, e.g. an unticked item
                    // becomes IsTourneyChecked true with "Tourney_TickOn".
                    if (item.IsTourneyChecked)
                    {
                        item.IsTourneyChecked = false;
                        item.TournamentCheckBoxImage = "Tourney_TickOff";
                    }
                    else
                    {
                        item.IsTourneyChecked = true;
                        item.TournamentCheckBoxImage = "Tourney_TickOn";
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament-Handle_ItemTapped " + ex.Message.ToString());
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        private void OnBtnCancelClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }

        private async void OnBtnJoinClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Keeps only ticked entries; with three tournaments and two ticked, this yields
                // two ids and two data requests below.
                List<string> tourneyIds = ModCommon.RunningTourneyList.Where(m => m.IsTourneyChecked == true).Select(m => m.TournamentId).ToList();
                if (tourneyIds.Count > 0)
                {
                    // The popup is removed and the loading page requested before any tournament
                    // data is fetched.
                    ClosePopup();
                    MessagingCenter.Send((App)Application.Current, "AddGameLoadingPage");
                    for (int i = 0; i < tourneyIds.Count; i++)
                    {
                        vm.GetRunningTourneyData(tourneyIds[i]);
                    }
                    // A modal page is popped only if one is on the stack, which avoids popping an
                    // empty stack.
                    if (Navigation.ModalStack.Count > 0)
                    {
                        await Navigation.PopModalAsync();
                    }

                }
                else
                {
                    CustomToast.ShortMessage("Please select tournament to join!");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnBtnJoinClick " + ex.Message.ToString());
            }
        }

        public void ClosePopup()
        {
            try
            {
                // Removal is attempted only when this page is on the popup stack, so a second
                // close does nothing.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this,true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error AutoPopupTournament ClosePopup " + ex.Message.ToString()+ex.StackTrace);
            }
        }

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                // Clearing the shared list also empties this page's bound ItemsSource.
                ModCommon.RunningTourneyList.Clear();
            }
            catch (Exception)
            {
                
            }
        }
    }
}
