/*
 * A confirmation popup for leaving a tournament, bound to a view model that carries the tournament
 * id. Confirming sends an unregister command and then a credit-info request through the app's
 * shared socket client. It then raises TournyRegisterCommand and closes itself. The back button
 * also raises that event, and disappearing clears IsPageOpen.
 */
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Tournament;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnregisterTournament : Rg.Plugins.Popup.Pages.PopupPage
    {
        TournamentViewModel vm = new TournamentViewModel(0);
        public bool IsPageOpen;
        public event RegisterCommandDelegate TournyRegisterCommand;
        public UnregisterTournament(dynamic tourId)
        {
            // The id is set before BindingContext and InitializeComponent, so the bindings see it
            // when they are first evaluated.
            vm.TourID = tourId;
            BindingContext = vm;
            InitializeComponent();
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            // The count check avoids calling PopAsync when no popup is on the stack.
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            }
        }
        private async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // Without a SendCommand nothing is sent, no event is raised and the popup stays
                // open.
                if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                {
                    // The command is tab-separated and ends in a newline, so tour id 42 gives
                    // "UNREGISTERPLAYER\t42\tM\n".
                    string command = string.Format("UNREGISTERPLAYER\t{0}\t{1}\n", vm.TourID, "M");
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(command);
                    App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                    // Subscribers are notified after both commands have been passed to
                    // SendCommand, but before the popup closes.
                    TournyRegisterCommand?.Invoke();
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the popup stays open.
                ModCommon.TraceLog("Error Tournament-OnConfirmButtonnClick " + ex.Message);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            // Returning false lets the default back handling go ahead after the event is raised.
            return false;
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
