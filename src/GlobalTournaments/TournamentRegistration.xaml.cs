using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Tournament;
using FenneTra.Views.ActionButton;
using FenneTra.Views.Cashier;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentRegistration : PopupPage
    {
        TournamentViewModel tvm;
        public TournamentInfo tournamentInfo;
        string TournamentType;
        public bool IsPageOpen;
        private bool IsTicketExists;
        public event RegisterCommandDelegate TournyRegisterCommand;

        public TournamentRegistration()
        {
            // The view model starts with 0. The real TourID is set in OnAppearing.
            tvm = new TournamentViewModel(0);
            BindingContext = tvm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // tournamentInfo must be assigned before the popup appears. A null value throws
                // here, is logged, and leaves the view model unfilled.
                tvm.GenericTicket = tournamentInfo.GenericTicket;
                tvm.SpecificTicket = tournamentInfo.SpecificTicket;
                tvm.TourID = Convert.ToInt32(tournamentInfo.Tournamentid);
                tvm.BuyIn = tournamentInfo.BuyIn;
                tvm.TourneyChips = tournamentInfo.TourneyChips;
                tvm.VipPoints = tournamentInfo.VipPoints;
                tvm.IsFreeRoll = tournamentInfo.IsFreeRoll;
                tvm.RegisterTicketNote = "";
                // Both async methods return at their first await. SetRegistrationList therefore
                // runs before the ticket list arrives and still sees IsTicketExists as false. When
                // GetTourTicketList finishes, it sets its own ticket name, note and tab.
                GetTourRegStatus(tvm.TourID);
                SetRegistrationList();
                if (tournamentInfo.AcceptTicket == "Y")
                {
                    GetTourTicketList();
                }
                else
                {
                    tvm.TicketName = "No Ticket Found";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnAppearing " + ex.Message.ToString());
            }
        }

        public async void GetTourRegStatus(long TourID)
        {
            try
            {
                await tvm.GetTournamentRegStatus(TourID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourRegStatus " + ex.Message.ToString());
            }
        }

        public async void GetTourTicketList()
        {
            try
            {
                tvm.tourTickets = await tvm.TourTicketList();
                if (tvm.tourTickets != null)
                {
                    // The picker shows TicketNo strings. The first one becomes the current name
                    // until the player picks another.
                    List<string> tiket = tvm.tourTickets.Select(x => x.TicketNo).ToList();
                    if (tiket.Count > 0)
                    {
                        TicketPicker.ItemsSource = tiket;
                        tvm.TicketName = tiket[0];
                        if (tvm.TicketName != null)
                        {
                            IsTicketExists = true;
                            // When the player holds a ticket, the tickets option is preselected.
                            SetTab("TICKETS");
                        }
                    }
                }
                // This covers both a null list and a list with no entries.
                if (!IsTicketExists)
                {
                    tvm.TicketName = "No Ticket Found";
                    tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration GetTourTicketList " + ex.Message.ToString());
            }
        }

        private void SetRegistrationList()
        {
            try
            {
                // A freeroll buy-in has no fee parts, so TourFeeTotal keeps its previous value.
                if (tournamentInfo.BuyIn == "FREEROLL")
                {
                    tournamentInfo.BuyIn = "FREEROLL";
                }
                else
                {
                    // BuyIn is read as two whole numbers joined by '-', and the fee is their sum,
                    // so "10-1" gives 11. A value without '-' or with non-numeric parts throws,
                    // and the rest of this method is skipped, so no option is enabled here.
                    tvm.TourFeeTotal = (Convert.ToInt32(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToInt32(tournamentInfo.BuyIn.Split('-')[1]));
                }
                // In a freeroll, the cash button is shown as unselected and not enabled here.
                if (tvm.IsFreeRoll == "Y")
                {
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        // In a freeroll, each affordable option is shown as selected. The last
                        // lines of this branch then mark cash as unselected, so
                        // CheckRegistrationType picks TC before VP or TK.
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            // "Select Ticket" is a placeholder. OnOK refuses to register with it
                            // until a ticket is picked.
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                    PayCashBtn1.Opacity = 1;
                    PayCashBtn2.Opacity = 0;
                }
                else
                {
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
                        LblTournyChips.IsEnabled = true;
                        LblTournyChips.TextColor = Color.White;
                    }
                    if (tournamentInfo.IsAllowRegWithVIPPoints && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        VIPPointsBtn1.IsEnabled = true;
                        VIPPointsBtn2.IsEnabled = true;
                        LblVIPPoints.IsEnabled = true;
                        LblVIPPoints.TextColor = Color.White;
                    }
                    // The cash option is enabled only when the balance covers buy-in plus fee.
                    if (App.objMainUserViewModel.PlayerChip >= tvm.TourFeeTotal)
                    {
                        PayCashBtn1.IsEnabled = true;
                        PayCashBtn2.IsEnabled = true;
                        LblPayCash.IsEnabled = true;
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        LblPayCash.TextColor = Color.White;
                        // This note stays only until the ticket check below, which may overwrite
                        // it.
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                    }
                    else
                    {
                        tvm.RegisterTicketNote = "Not enough balance to register.";
                    }
                    if (tournamentInfo.AcceptTicket == "Y")
                    {
                        UseTicketsBtn1.IsEnabled = true;
                        UseTicketsBtn2.IsEnabled = true;
                        LblUseTickets.IsEnabled = true;
                        LblUseTickets.TextColor = Color.White;
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        if (!IsTicketExists)
                        {
                            tvm.TicketName = "No Ticket Found";
                            tvm.RegisterTicketNote = "You don't have any ticket for this tournament.";
                        }
                        else
                        {
                            tvm.TicketName = "Select Ticket";
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetRegistrationList " + ex.Message.ToString());
            }
        }

        public void OnPayCash(object sender, EventArgs args)
        {
            try
            {
                SetTab("CASH");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayCash " + ex.Message.ToString());
            }
        }

        public void OnPayTourneyChips(object sender, EventArgs args)
        {
            try
            {
                SetTab("TOURNEYCHIPS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayTourneyChips " + ex.Message.ToString());
            }
        }

        public void OnPayVIPPoints(object sender, EventArgs args)
        {
            try
            {
                SetTab("VIPPOINTS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnPayVIPPoints " + ex.Message.ToString());
            }
        }

        public void OnUseTickets(object sender, EventArgs args)
        {
            try
            {
                SetTab("TICKETS");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnUseTickets " + ex.Message.ToString());
            }
        }

        public void OnTapSelectTicket(object sender, EventArgs args)
        {
            try
            {
                // The picker opens once a ticket list has arrived, even if that list is empty.
                if (tvm.tourTickets != null)
                {
                    TicketPicker.Focus();
                    TicketPicker.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnTapSelectTicket " + ex.Message.ToString());
            }
        }

        private void SetTab(string RegisterOn)
        {
            try
            {
                switch (RegisterOn)
                {
                    case "CASH":
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        // TournamentType is also rederived from button opacity in OnOK, so the
                        // opacities set here are what counts.
                        TournamentType = "R";
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                        break;
                    case "TOURNEYCHIPS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 0;
                        TourneyChipsBtn2.Opacity = 1;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        TournamentType = "TC";
                        tvm.RegisterTicketNote = "Do you wish to pay by Tournament chips " + tournamentInfo.TourneyChips.ToString() + " for this event?";
                        break;
                    case "VIPPOINTS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 0;
                        VIPPointsBtn2.Opacity = 1;
                        UseTicketsBtn1.Opacity = 1;
                        UseTicketsBtn2.Opacity = 0;
                        TournamentType = "VP";
                        tvm.RegisterTicketNote = "Do you wish to pay by VIP Points " + tournamentInfo.VipPoints.ToString() + " for this event?";
                        break;
                    case "TICKETS":
                        PayCashBtn1.Opacity = 1;
                        PayCashBtn2.Opacity = 0;
                        TourneyChipsBtn1.Opacity = 1;
                        TourneyChipsBtn2.Opacity = 0;
                        VIPPointsBtn1.Opacity = 1;
                        VIPPointsBtn2.Opacity = 0;
                        UseTicketsBtn1.Opacity = 0;
                        UseTicketsBtn2.Opacity = 1;
                        TournamentType = "TK";
                        // Without a ticket, the note set by GetTourTicketList or
                        // SetRegistrationList is kept.
                        if (IsTicketExists)
                        {
                            tvm.RegisterTicketNote = "Congratulations!!! You already have a ticket for this tournament.";
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration SetTab " + ex.Message.ToString());
            }
        }

        //Close Popup
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Every way out of the popup raises TournyRegisterCommand, whether or not a
            // registration was sent.
            TournyRegisterCommand?.Invoke();
            ClosePopup();
        }

        // This function is checking which button giving event.
        public void CheckRegistrationType()
        {
            // The selected option is the one whose Btn2 has opacity 1. SetTab and
            // SetRegistrationList only ever assign 0 or 1. If several are at 1, the first match in
            // the order R, TC, VP, TK wins.
            if (PayCashBtn2.Opacity == 1)
            {
                TournamentType = "R";
            }
            else if (TourneyChipsBtn2.Opacity == 1)
            {
                TournamentType = "TC";
            }
            else if (VIPPointsBtn2.Opacity == 1)
            {
                TournamentType = "VP";
            }
            else if (UseTicketsBtn2.Opacity == 1)
            {
                TournamentType = "TK";
            }
        }

        //Register Button
        private void OnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                CheckRegistrationType();

                // playerRegStatus comes from the status request started in OnAppearing. If it is
                // still null, this line throws and the error is only logged. Any REGALWD other
                // than "Y" shows the already-registered message.
                if (tvm.playerRegStatus.REGALWD == "Y")
                {
                    string command = string.Empty;
                    // A zero MinLimit with WithOutTicket "true" sends the FREEROLLTICKET form
                    // regardless of the selected option.
                    if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) == 0 && tvm.WithOutTicket == "true")
                    {
                        // Fields are tab-separated and the command ends with a newline: command,
                        // tournament id, email, ticket id (empty unless paying by ticket), R, IP,
                        // payment method, device.
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\t{2}\tO\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) >= 0 && TournamentType == "R" && App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        // Cash uses RM in the payment field, while TournamentType holds R.
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tRM\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tTC\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tVP\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TK" && tvm.TicketName != "Select Ticket" && tvm.TicketName != "No Ticket Found" && !string.IsNullOrEmpty(tvm.TicketName))
                    {
                        // The ticket id is the trimmed text before the first '|', so "1234 | Main"
                        // gives "1234". Without a '|', the whole name is used.
                        string TicketID = tvm.TicketName.Split('|')[0].ToString().Trim();
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\t{2}\tR\t{3}\tTK\t{4}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, TicketID, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    // An empty command means no payment branch matched. The branches below pick
                    // the message to show.
                    if (!string.IsNullOrWhiteSpace(command))
                    {
                        // If SendCommand is null, nothing is sent, no message appears and the
                        // popup stays open.
                        if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(command);
                            // CREDITINFO follows the registration on the same socket, after it in
                            // order.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                            TournyRegisterCommand?.Invoke();
                            ClosePopup();
                        }
                    }
                    else if (TournamentType == "TK" && (string.IsNullOrEmpty(tvm.TicketName) || tvm.TicketName == "Select Ticket" || tvm.TicketName == "No Ticket Found"))
                    {
                        CustomToast.ShortMessage("You don't have any ticket for this tournament");
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage("Not enough tourney chips to register");
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips < Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        CustomToast.ShortMessage("Not enough VIP points to register");
                    }
                    else
                    {
                        CustomToast.ShortMessage("Not Enough Balance to register");
                    }
                }
                else
                {
                    CustomToast.ShortMessage("You are already Registered for this tournament");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnOK " + ex.Message.ToString());
            }
        }

        //Cancel Button
        private void OnBtnCancel(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                TournyRegisterCommand?.Invoke();
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnCancel " + ex.Message.ToString());
            }
        }

        //Deposite nav button 
        private void OnBtnDepositClick(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // This skips the push when CashierHomePage is already on top, so taps
                        // never stack a second cashier page.
                        if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(CashierHomePage))
                        {
                            App.objMainUserViewModel.isBackBtnVisible = true;
                            Navigation.PushModalAsync(new CashierHomePage("DEPOSIT"));
                        }
                    }
                    catch (Exception)
                    {

                    }
                });
                // The push is queued on the main thread, so this popup starts closing before
                // CashierHomePage is pushed.
                ClosePopup();
                TournyRegisterCommand?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnDeposit " + ex.Message.ToString());
            }
        }

        private void TicketPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // SelectedIndex is -1 when nothing is selected. That case is ignored so Items is
                // not indexed out of range.
                if (TicketPicker.SelectedIndex >= 0)
                {
                    tvm.TicketName = TicketPicker.Items[TicketPicker.SelectedIndex];
                    // The picker is hidden again after a choice. OnTapSelectTicket shows it again.
                    TicketPicker.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration TicketPicker_SelectedIndexChanged " + ex.Message.ToString());
            }
        }

        public async void ClosePopup()
        {
            // PopAsync on an empty popup stack is avoided. Otherwise the top popup is popped.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            // Returning false leaves the back press unhandled here, so the default back handling
            // still runs after the callback.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This is cleared whenever the popup leaves the screen.
            IsPageOpen = false;
        }
    }
}
