/*
 * Shows a popup in which a player registers for a tournament by cash, tourney chips, VIP points or
 * a ticket, then sends the registration as a tab-separated command through the shared socket
 * client. The opener sets tournamentInfo before the page appears. OnAppearing copies it into the
 * bound view model and starts the registration-status and ticket loads without awaiting them. It
 * then enables each payment row the player can afford. The chosen method is held as the opacity of
 * paired radio images, and OnOK reads it back into TournamentType before it builds the command.
 * Every exit path raises TournyRegisterCommand.
 */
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
        /// <summary>
        /// View model used as BindingContext. Labels that have no explicit Source bind to it
        /// (BuyIn, TourneyChips, VipPoints, TicketName, RegisterTicketNote). It is created once per
        /// popup and refilled on each appearance.
        /// </summary>
        TournamentViewModel tvm;
        /// <summary>
        /// Must be assigned by the opener before the popup appears. OnAppearing and
        /// SetRegistrationList read it directly, so a null throws inside their try blocks and is
        /// only logged.
        /// </summary>
        public TournamentInfo tournamentInfo;
        /// <summary>
        /// Holds "R", "TC", "VP" or "TK". SetTab sets it, and CheckRegistrationType derives it
        /// again from the radio opacities. It stays null until one of them runs.
        /// </summary>
        string TournamentType;
        public bool IsPageOpen;
        /// <summary>
        /// Set true only in GetTourTicketList, when the first ticket number is non-null. Nothing
        /// here resets it, so the value carries over if the same instance appears again.
        /// </summary>
        private bool IsTicketExists;
        /// <summary>
        /// Raised with no arguments when the user closes with the icon, cancels, registers
        /// successfully, opens deposit, or presses back.
        /// </summary>
        public event RegisterCommandDelegate TournyRegisterCommand;

        public TournamentRegistration()
        {
            // BindingContext is assigned before InitializeComponent, so bindings created there
            // without a Source resolve against tvm.
            tvm = new TournamentViewModel(0);
            BindingContext = tvm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Copies the tournament values into the view model, where the bound labels display
                // them.
                tvm.GenericTicket = tournamentInfo.GenericTicket;
                tvm.SpecificTicket = tournamentInfo.SpecificTicket;
                tvm.TourID = Convert.ToInt32(tournamentInfo.Tournamentid);
                tvm.BuyIn = tournamentInfo.BuyIn;
                tvm.TourneyChips = tournamentInfo.TourneyChips;
                tvm.VipPoints = tournamentInfo.VipPoints;
                tvm.IsFreeRoll = tournamentInfo.IsFreeRoll;
                // Clears any note left from a previous showing before the status and ticket logic
                // writes a new one.
                tvm.RegisterTicketNote = "";
                // Not awaited, so tvm.playerRegStatus is filled in later. OnOK depends on it when
                // the player presses OK.
                GetTourRegStatus(tvm.TourID);
                // Runs before the ticket list has loaded, so on a first showing IsTicketExists is
                // still false here. Any ticket text it writes is later overwritten by
                // GetTourTicketList.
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

        /// <summary>
        /// Declared async void so OnAppearing can start it without waiting. Exceptions from the
        /// awaited call are caught here because no caller can observe them.
        /// </summary>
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
                // The fetched list replaces tvm.tourTickets. OnTapSelectTicket checks the same
                // field before it opens the picker.
                tvm.tourTickets = await tvm.TourTicketList();
                if (tvm.tourTickets != null)
                {
                    List<string> ticketNos = tvm.tourTickets.Select(x => x.TicketNo).ToList();
                    if (ticketNos.Count > 0)
                    {
                        TicketPicker.ItemsSource = ticketNos;
                        // Shows the first ticket and preselects the ticket row. For example,
                        // numbers ["A", "B"] give TicketName "A", IsTicketExists true, and
                        // SetTab("TICKETS").
                        tvm.TicketName = ticketNos[0];
                        if (tvm.TicketName != null)
                        {
                            IsTicketExists = true;
                            SetTab("TICKETS");
                        }
                    }
                }
                // Also reached when the list is null or empty, so a tournament that accepts
                // tickets still gets the "none" text.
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

        /// <summary>
        /// Enables and styles each payment row from the tournament flags and the player's balances.
        /// Disabled images and labels ignore taps, so only the rows enabled here can be chosen by
        /// tapping.
        /// </summary>
        private void SetRegistrationList()
        {
            try
            {
                if (tournamentInfo.BuyIn == "FREEROLL")
                {
                    tournamentInfo.BuyIn = "FREEROLL";
                }
                else
                {
                    // The buy-in string is split on '-' and both parts are summed. For example,
                    // "10-1" gives 10 + 1 = 11. A value with no '-' or with non-numeric parts
                    // throws, the exception is logged at the end, and every later row stays
                    // disabled.
                    tvm.TourFeeTotal = (Convert.ToInt32(tournamentInfo.BuyIn.Split('-')[0]) + Convert.ToInt32(tournamentInfo.BuyIn.Split('-')[1]));
                }
                // Freeroll branch. Each affordable row is marked selected by showing its Btn2
                // image, so several rows can be marked at once. CheckRegistrationType then takes
                // the first one in the order cash, chips, VIP, tickets.
                if (tvm.IsFreeRoll == "Y")
                {
                    // The comparison uses >=, so an exact balance qualifies. For example, 500
                    // chips against a cost of 500 enables the row.
                    if (tournamentInfo.IsAllowRegWithTournyChip && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        TourneyChipsBtn1.IsEnabled = true;
                        TourneyChipsBtn2.IsEnabled = true;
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
                        // Shows the ticket chooser row, which starts out hidden in the layout.
                        PicketBtn.IsVisible = true;
                        LblTicketName.IsVisible = true;
                        IconSort.IsVisible = true;
                        // IsTicketExists is normally still false here on first showing, because
                        // the ticket load has not finished yet.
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
                    // The cash row is left unselected, and the cash images are never enabled in
                    // the freeroll branch.
                    PayCashBtn1.Opacity = 1;
                    PayCashBtn2.Opacity = 0;
                }
                else
                {
                    // Paid branch. Chip and VIP rows are enabled but not preselected, and only the
                    // cash row can be preselected.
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
                    // Uses the summed fee from above. For example, with BuyIn "10-1", TourFeeTotal
                    // is 11, so a PlayerChip of 11 enables cash and selects it.
                    if (App.objMainUserViewModel.PlayerChip >= tvm.TourFeeTotal)
                    {
                        PayCashBtn1.IsEnabled = true;
                        PayCashBtn2.IsEnabled = true;
                        LblPayCash.IsEnabled = true;
                        PayCashBtn1.Opacity = 0;
                        PayCashBtn2.Opacity = 1;
                        LblPayCash.TextColor = Color.White;
                        tvm.RegisterTicketNote = "Do you wish to pay " + tournamentInfo.BuyIn + " for this event?";
                    }
                    else
                    {
                        tvm.RegisterTicketNote = "Not enough balance to register.";
                    }
                    // Runs last, so its note replaces the cash-balance note whenever the
                    // tournament accepts tickets.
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

        /// <summary>
        /// The tap recognizers on both radio images and the label of the cash row all call this
        /// handler. The other three rows follow the same pattern.
        /// </summary>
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
                // The picker opens only after a ticket fetch has returned a list. The list may be
                // empty.
                if (tvm.tourTickets != null)
                {
                    // Focus opens the platform's choice dialog, and the picker is made visible so
                    // that dialog can show.
                    TicketPicker.Focus();
                    TicketPicker.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration OnTapSelectTicket " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Marks one row as selected by showing its Btn2 image and hiding the other rows' Btn2
        /// images. It also sets TournamentType and the note text. A string that matches no case
        /// changes nothing.
        /// </summary>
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
                        // With no ticket, the earlier "don't have any ticket" note stays in place.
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
            // The event is raised before the popup is removed. This handler has no try block.
            TournyRegisterCommand?.Invoke();
            ClosePopup();
        }

        // This function is checking which button giving event.
        public void CheckRegistrationType()
        {
            // The first row whose Btn2 image is fully shown wins. If none is shown, TournamentType
            // keeps whatever value SetTab last gave it.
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
                // Reads the selection from the opacities so it matches what is currently shown on
                // screen.
                CheckRegistrationType();

                // Anything other than "Y" shows the already-registered toast. A status that has
                // not loaded yet (null) throws, and the exception is logged.
                if (tvm.playerRegStatus.REGALWD == "Y")
                {
                    string command = string.Empty;
                    // Checked first, so a zero MinLimit combined with WithOutTicket "true" sends
                    // the FREEROLLTICKET form whatever row is selected.
                    if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) == 0 && tvm.WithOutTicket == "true")
                    {
                        // Fields are tab-separated and the line ends with a newline: command, tour
                        // ID, email, ticket field, "R", IP address, mode, device.
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\tFREEROLLTICKET\tR\t{2}\tO\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (Convert.ToDouble(tvm.playerRegStatus.MinLimit) >= 0 && TournamentType == "R" && App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(tvm.playerRegStatus.MinLimit))
                    {
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tRM\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips >= tournamentInfo.TourneyChips)
                    {
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tTC\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips >= tournamentInfo.VipPoints)
                    {
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\t\tR\t{2}\tVP\t{3}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    else if (TournamentType == "TK" && tvm.TicketName != "Select Ticket" && tvm.TicketName != "No Ticket Found" && !string.IsNullOrEmpty(tvm.TicketName))
                    {
                        // The ticket ID is the text before the first '|'. For example, "123 |
                        // Gold" gives "123". A name with no '|' is sent whole, trimmed.
                        string TicketID = tvm.TicketName.Split('|')[0].Trim();
                        command = string.Format("REGISTERPLAYER\t{0}\t{1}\t{2}\tR\t{3}\tTK\t{4}\n", tvm.TourID, App.objMainUserViewModel.UserEmail, TicketID, ModCommon.MyIPAddress, ModCommon.CurrentDevice);
                    }
                    // An empty command means no branch matched. The matching toast is then chosen
                    // below.
                    if (!string.IsNullOrWhiteSpace(command))
                    {
                        // If SendCommand is null, nothing is sent, the popup stays open and no
                        // toast appears.
                        if (App.objMainUserViewModel.objAsyncSocketClient.SendCommand != null)
                        {
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(command);
                            // Requests updated credit figures right after the registration
                            // command.
                            App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(string.Format("CREDITINFO\n"));
                            TournyRegisterCommand?.Invoke();
                            ClosePopup();
                        }
                    }
                    else if (TournamentType == "TK" && (string.IsNullOrEmpty(tvm.TicketName) || tvm.TicketName == "Select Ticket" || tvm.TicketName == "No Ticket Found"))
                    {
                        CustomToast.ShortMessage("You don't have any ticket for this tournament");
                    }
                    else if (TournamentType == "TC" && App.objMainUserViewModel.PlayerTourneyChips < tournamentInfo.TourneyChips)
                    {
                        CustomToast.ShortMessage("Not enough tourney chips to register");
                    }
                    else if (TournamentType == "VP" && App.objMainUserViewModel.VIPChips < tournamentInfo.VipPoints)
                    {
                        CustomToast.ShortMessage("Not enough VIP points to register");
                    }
                    else
                    {
                        // Covers a cash shortfall and the case where no method is selected.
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
                // The cashier page is pushed through the main-thread queue. Exceptions inside the
                // queued action are swallowed without logging.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // Pushes nothing if the top modal is already a cashier page, so repeated
                        // taps do not stack copies.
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
                // Closing is requested right away, without waiting for the cashier page to open.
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
                // SelectedIndex is -1 when nothing is selected, which would not index into Items.
                if (TicketPicker.SelectedIndex >= 0)
                {
                    // The chosen text becomes TicketName, which OnOK later splits on '|' to get
                    // the ID.
                    tvm.TicketName = TicketPicker.Items[TicketPicker.SelectedIndex];
                    TicketPicker.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentRegistration TicketPicker_SelectedIndexChanged " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Pops only when the popup stack is non-empty, so repeated close calls do not pop an empty
        /// stack.
        /// </summary>
        public async void ClosePopup()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            TournyRegisterCommand?.Invoke();
            // Returning false leaves the back press to the default handling after the event is
            // raised.
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared so code holding this instance can tell the popup is no longer shown.
            IsPageOpen = false;
        }

        /// <summary>
        /// Named controls assigned when the layout is built. Each Btn1/Btn2 pair shares one grid
        /// cell, and their opacities act as the unselected and selected states of one radio button.
        /// </summary>
        Label TournamentFeesLbl, lblTbuyIn, lblTAvailable, LblPayCash, LblTournyChips, LblVIPPoints, LblUseTickets, LblTicketName, LblAvailableTicket;
        Image ImgClosePopup, PopupBG, PayCashBtn1, PayCashBtn2, TourneyChipsBtn1, TourneyChipsBtn2, VIPPointsBtn1, VIPPointsBtn2, UseTicketsBtn1, UseTicketsBtn2, IconSort;
        BoxView PicketBtn, Bx_Note;
        Picker TicketPicker;
        SubmitImage BtnDeposit, BtnCancel, BtnOk;

        /// <summary>
        /// Builds the popup: an outer grid centres the form, and an inner grid holds the header,
        /// the four payment rows, the ticket chooser, the buttons and the note. Taps on the two
        /// radio images and the label of each row go to one shared handler. Ticket row taps go to
        /// OnTapSelectTicket, and the close icon goes to OnBtnClosePopup. OK, Cancel and Deposit
        /// fire through their Completed events. Background taps are set not to close the popup.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            global::Rg.Plugins.Popup.Animations.ScaleAnimation scaleAnimation;
            global::Xamarin.Forms.Image Icon_PopupBackground;
            global::Xamarin.Forms.Image Icon_PopupHeader;
            this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.CloseWhenBackgroundIsClickedProperty, false);
            this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.HasKeyboardOffsetProperty, false);
            this.SetValue(global::Rg.Plugins.Popup.Pages.PopupPage.AnimationProperty, scaleAnimation = new global::Rg.Plugins.Popup.Animations.ScaleAnimation() {
                        PositionIn = global::Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                        PositionOut = global::Rg.Plugins.Popup.Enums.MoveAnimationOptions.Center,
                        ScaleIn = 1,
                        ScaleOut = 1,
                        DurationIn = ((uint)(new global::Rg.Plugins.Popup.Converters.TypeConverters.UintTypeConverter().ConvertFromInvariantString("200"))),
                        DurationOut = ((uint)(new global::Rg.Plugins.Popup.Converters.TypeConverters.UintTypeConverter().ConvertFromInvariantString("200"))),
                        EasingIn = ((global::Xamarin.Forms.Easing)(new global::Rg.Plugins.Popup.Converters.TypeConverters.EasingTypeConverter().ConvertFromInvariantString("CubicIn"))),
                        EasingOut = ((global::Xamarin.Forms.Easing)(new global::Rg.Plugins.Popup.Converters.TypeConverters.EasingTypeConverter().ConvertFromInvariantString("SpringOut"))),
                        HasBackgroundAnimation = true,
                    });
            global::Xamarin.Forms.Grid Grid_Ticket;
            global::Xamarin.Forms.RelativeLayout MainLayout;
            MainLayout = new global::Xamarin.Forms.RelativeLayout();
            Grid_Ticket = new global::Xamarin.Forms.Grid();
            Grid_Ticket.RowSpacing = 0;
            Grid_Ticket.ColumnSpacing = 0;
            Grid_Ticket.SetValue(global::Xamarin.Forms.RelativeLayout.HeightConstraintProperty, global::Xamarin.Forms.Constraint.RelativeToParent(parent => parent.Height));
            Grid_Ticket.SetValue(global::Xamarin.Forms.RelativeLayout.WidthConstraintProperty, global::Xamarin.Forms.Constraint.RelativeToParent(parent => parent.Width));
            Grid_Ticket.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("3*")))});
            Grid_Ticket.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("94*")))});
            Grid_Ticket.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("3*")))});
            Grid_Ticket.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20*")))});
            Grid_Ticket.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("60*")))});
            Grid_Ticket.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20*")))});
            global::Xamarin.Forms.Grid Grid_TicketForm;
            Grid_TicketForm = new global::Xamarin.Forms.Grid();
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Grid.RowProperty, 1);
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Grid.ColumnProperty, 1);
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Grid.ColumnSpacingProperty, 0);
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Grid.RowSpacingProperty, 0);
            Grid_TicketForm.SetValue(global::Xamarin.Forms.Layout.PaddingProperty, new global::Xamarin.Forms.Thickness(0));
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2*")))});
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("46*")))});
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("20*")))});
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("30*")))});
            Grid_TicketForm.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition {
                        Width = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("2*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("50")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("25*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("15*")))});
            Grid_TicketForm.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition {
                        Height = ((global::Xamarin.Forms.GridLength)(new global::Xamarin.Forms.GridLengthTypeConverter().ConvertFromInvariantString("10*")))});
            Grid_TicketForm.Children.Add(Icon_PopupBackground = new global::Xamarin.Forms.Image {
                        Aspect = global::Xamarin.Forms.Aspect.Fill}, 0, 0);
            Icon_PopupBackground.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 9);
            Icon_PopupBackground.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 5);
            Icon_PopupBackground.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding() {
                        Path = ".",
                        Source = FenneTra.UtilityClasses.AnimationCLS.Icon_PopupBackground});
            Grid_TicketForm.Children.Add(Icon_PopupHeader = new global::Xamarin.Forms.Image {
                        Aspect = global::Xamarin.Forms.Aspect.Fill}, 0, 0);
            Icon_PopupHeader.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 5);
            Icon_PopupHeader.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding() {
                        Path = ".",
                        Source = FenneTra.UtilityClasses.AnimationCLS.Icon_PopupHeader});
            Grid_TicketForm.Children.Add(TournamentFeesLbl = new global::Xamarin.Forms.Label  {
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.7254902124404907, 0.7254902124404907, 0.7254902124404907, 1),
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "TournamentFeesLbl"}.ProvideValue(null))),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("17")))}, 1, 0);
            TournamentFeesLbl.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
            Grid_TicketForm.Children.Add(ImgClosePopup = new global::Xamarin.Forms.Image {
                        WidthRequest = 40,
                        HeightRequest = 40,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
                        Margin = new global::Xamarin.Forms.Thickness(5, 5, 5, 9)}, 3, 0);
            ImgClosePopup.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            ImgClosePopup.SetBinding(global::Xamarin.Forms.Image.SourceProperty, new global::Xamarin.Forms.Binding() {
                        Path = ".",
                        Source = FenneTra.UtilityClasses.AnimationCLS.Icon_PopupPageClose});
            global::Xamarin.Forms.TapGestureRecognizer TGR_ClosePopup;
            ImgClosePopup.GestureRecognizers.Add(TGR_ClosePopup = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_ClosePopup.Tapped += this.OnBtnClosePopup;
            Grid_TicketForm.Children.Add(lblTbuyIn = new global::Xamarin.Forms.Label {
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = global::Xamarin.Forms.Color.White,
                        Text = "Buy In",
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12")))}, 2, 1);
            Grid_TicketForm.Children.Add(lblTAvailable = new global::Xamarin.Forms.Label {
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = global::Xamarin.Forms.Color.White,
                        Text = "Available",
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12")))}, 3, 1);
            Grid_TicketForm.Children.Add(PopupBG = new global::Xamarin.Forms.Image {
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("TourneyRegistrationBG"))),
                        Aspect = global::Xamarin.Forms.Aspect.Fill,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand}, 1, 2);
            PopupBG.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 4);
            PopupBG.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
            Grid_TicketForm.Children.Add(PayCashBtn1 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn1"))),
                        Opacity = 1,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayCash;
            PayCashBtn1.GestureRecognizers.Add(TGR_OnPayCash = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayCash.Tapped += this.OnPayCash;
            Grid_TicketForm.Children.Add(PayCashBtn2 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn2"))),
                        Opacity = 0,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayCash1;
            PayCashBtn2.GestureRecognizers.Add(TGR_OnPayCash1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayCash1.Tapped += this.OnPayCash;
            Grid_TicketForm.Children.Add(LblPayCash = new global::Xamarin.Forms.Label {
                        IsEnabled = false,
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "LblPayCash"}.ProvideValue(null))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        Margin = new global::Xamarin.Forms.Thickness(35, 0, 0, 0)}, 1, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayCash2;
            LblPayCash.GestureRecognizers.Add(TGR_OnPayCash2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayCash2.Tapped += this.OnPayCash;
            global::Xamarin.Forms.Label lblBuyInValue;
            Grid_TicketForm.Children.Add(lblBuyInValue = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 2, 2);
            lblBuyInValue.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "BuyIn"});
            global::Xamarin.Forms.Label lblPlayerChips;
            Grid_TicketForm.Children.Add(lblPlayerChips = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 3, 2);
            lblPlayerChips.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "PlayerChipDisplay",
                        Source = App.objMainUserViewModel});
            Grid_TicketForm.Children.Add(TourneyChipsBtn1 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn1"))),
                        Opacity = 1,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 3);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayTourneyChips;
            TourneyChipsBtn1.GestureRecognizers.Add(TGR_OnPayTourneyChips = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayTourneyChips.Tapped += this.OnPayTourneyChips;
            Grid_TicketForm.Children.Add(TourneyChipsBtn2 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn2"))),
                        Opacity = 0,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 3);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayTourneyChips1;
            TourneyChipsBtn2.GestureRecognizers.Add(TGR_OnPayTourneyChips1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayTourneyChips1.Tapped += this.OnPayTourneyChips;
            Grid_TicketForm.Children.Add(LblTournyChips = new global::Xamarin.Forms.Label {
                        IsEnabled = false,
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "LblTournyChips"}.ProvideValue(null))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        Margin = new global::Xamarin.Forms.Thickness(35, 0, 0, 0)}, 1, 3);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayTourneyChips2;
            LblTournyChips.GestureRecognizers.Add(TGR_OnPayTourneyChips2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayTourneyChips2.Tapped += this.OnPayTourneyChips;
            global::Xamarin.Forms.Label lblTourneyChipsValue;
            Grid_TicketForm.Children.Add(lblTourneyChipsValue = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 2, 3);
            lblTourneyChipsValue.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "TourneyChips"});
            global::Xamarin.Forms.Label lblPlayerTourneyChips;
            Grid_TicketForm.Children.Add(lblPlayerTourneyChips = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 3, 3);
            lblPlayerTourneyChips.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "PlayerTourneyChips",
                        Source = App.objMainUserViewModel});
            Grid_TicketForm.Children.Add(VIPPointsBtn1 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn1"))),
                        Opacity = 1,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 4);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayVIPPoints;
            VIPPointsBtn1.GestureRecognizers.Add(TGR_OnPayVIPPoints = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayVIPPoints.Tapped += this.OnPayVIPPoints;
            Grid_TicketForm.Children.Add(VIPPointsBtn2 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn2"))),
                        Opacity = 0,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 4);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayVIPPoints1;
            VIPPointsBtn2.GestureRecognizers.Add(TGR_OnPayVIPPoints1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayVIPPoints1.Tapped += this.OnPayVIPPoints;
            Grid_TicketForm.Children.Add(LblVIPPoints = new global::Xamarin.Forms.Label {
                        IsEnabled = false,
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "lblVIPPoints"}.ProvideValue(null))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        Margin = new global::Xamarin.Forms.Thickness(35, 0, 0, 0)}, 1, 4);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnPayVIPPoints2;
            LblVIPPoints.GestureRecognizers.Add(TGR_OnPayVIPPoints2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnPayVIPPoints2.Tapped += this.OnPayVIPPoints;
            global::Xamarin.Forms.Label lblVipPointsValue;
            Grid_TicketForm.Children.Add(lblVipPointsValue = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 2, 4);
            lblVipPointsValue.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "VipPoints"});
            global::Xamarin.Forms.Label lblVipChips;
            Grid_TicketForm.Children.Add(lblVipChips = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        TextColor = new global::Xamarin.Forms.Color(0.21960784494876862, 0.9607843160629272, 1, 1),
                        LineBreakMode = global::Xamarin.Forms.LineBreakMode.NoWrap}, 3, 4);
            lblVipChips.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "VIPChips",
                        Source = App.objMainUserViewModel});
            Grid_TicketForm.Children.Add(UseTicketsBtn1 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn1"))),
                        Opacity = 1,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 5);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnUseTickets;
            UseTicketsBtn1.GestureRecognizers.Add(TGR_OnUseTickets = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnUseTickets.Tapped += this.OnUseTickets;
            Grid_TicketForm.Children.Add(UseTicketsBtn2 = new global::Xamarin.Forms.Image {
                        IsEnabled = false,
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("RadioBtn2"))),
                        Opacity = 0,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, -5, 0),
                        WidthRequest = 20,
                        HeightRequest = 20,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start}, 1, 5);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnUseTickets1;
            UseTicketsBtn2.GestureRecognizers.Add(TGR_OnUseTickets1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnUseTickets1.Tapped += this.OnUseTickets;
            Grid_TicketForm.Children.Add(LblUseTickets = new global::Xamarin.Forms.Label {
                        IsEnabled = false,
                        Text = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "LblUseTickets"}.ProvideValue(null))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("14"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        Margin = new global::Xamarin.Forms.Thickness(35, 0, 0, 0)}, 1, 5);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnUseTickets2;
            LblUseTickets.GestureRecognizers.Add(TGR_OnUseTickets2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnUseTickets2.Tapped += this.OnUseTickets;
            Grid_TicketForm.Children.Add(PicketBtn = new global::Xamarin.Forms.BoxView  {
                        IsVisible = ((bool)(new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"))),
                        WidthRequest = 200,
                        HeightRequest = 28,
                        BackgroundColor = new global::Xamarin.Forms.Color(0.09019608050584793, 0.09019608050584793, 0.09019608050584793, 1),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        Margin = new global::Xamarin.Forms.Thickness(10, 0, 15, 0)}, 2, 5);
            PicketBtn.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnTapSelectTicket;
            PicketBtn.GestureRecognizers.Add(TGR_OnTapSelectTicket = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnTapSelectTicket.Tapped += this.OnTapSelectTicket;
            Grid_TicketForm.Children.Add(LblTicketName = new global::Xamarin.Forms.Label {
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.StartAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        Margin = new global::Xamarin.Forms.Thickness(15, 2, 0, 0)}, 2, 5);
            LblTicketName.SetDynamicResource(global::Xamarin.Forms.VisualElement.StyleProperty, "CommonLabelColor");
            LblTicketName.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "TicketName"});
            LblTicketName.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnTapSelectTicket1;
            LblTicketName.GestureRecognizers.Add(TGR_OnTapSelectTicket1 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnTapSelectTicket1.Tapped += this.OnTapSelectTicket;
            Grid_TicketForm.Children.Add(IconSort = new global::Xamarin.Forms.Image {
                        Source = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("icon_sort"))),
                        IsVisible = ((bool)(new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"))),
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        WidthRequest = 13,
                        HeightRequest = 20,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                        Margin = new global::Xamarin.Forms.Thickness(-15, 0, 15, 0)}, 3, 5);
            global::Xamarin.Forms.TapGestureRecognizer TGR_OnTapSelectTicket2;
            IconSort.GestureRecognizers.Add(TGR_OnTapSelectTicket2 = new global::Xamarin.Forms.TapGestureRecognizer());
            TGR_OnTapSelectTicket2.Tapped += this.OnTapSelectTicket;
            Grid_TicketForm.Children.Add(TicketPicker = new global::Xamarin.Forms.Picker {
                        IsVisible = ((bool)(new global::Xamarin.Forms.VisualElement.VisibilityConverter().ConvertFromInvariantString("False"))),
                        TextColor = new global::Xamarin.Forms.Color(0.7568627595901489, 0.7490196228027344, 0.7490196228027344, 1),
                        Title = "Choose Ticket",
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                        Margin = new global::Xamarin.Forms.Thickness(0, 0, 5, 0)}, 2, 3);
            TicketPicker.SetValue(global::Xamarin.Forms.Grid.RowSpanProperty, 3);
            TicketPicker.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            TicketPicker.SelectedIndexChanged += this.TicketPicker_SelectedIndexChanged;
            Grid_TicketForm.Children.Add(BtnDeposit = new global::FenneTra.Views.ActionButton.SubmitImage {
                        RegularSource = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("Btn_Blank5"))),
                        LabelText = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "lblDeposit"}.ProvideValue(null))),
                        WidthRequest = 100,
                        HeightRequest = 45,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                        RegularScale = 1,
                        PressedScale = 0.90000000000000002}, 1, 6);
            BtnDeposit.Completed += this.OnBtnDepositClick;
            Grid_TicketForm.Children.Add(BtnCancel = new global::FenneTra.Views.ActionButton.SubmitImage {
                        RegularSource = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("Btn_Blank6"))),
                        LabelText = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "LblCancel"}.ProvideValue(null))),
                        WidthRequest = 100,
                        HeightRequest = 45,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                        RegularScale = 1,
                        PressedScale = 0.90000000000000002}, 1, 6);
            BtnCancel.Completed += this.OnBtnCancel;
            BtnCancel.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 2);
            Grid_TicketForm.Children.Add(BtnOk = new global::FenneTra.Views.ActionButton.SubmitImage {
                        RegularSource = ((global::Xamarin.Forms.ImageSource)(new global::Xamarin.Forms.ImageSourceConverter().ConvertFromInvariantString("Btn_Blank6"))),
                        LabelText = ((string)(new FenneTra.LanguageHelpers.TranslateExtension() {
                                Text = "lblOK"}.ProvideValue(null))),
                        WidthRequest = 100,
                        HeightRequest = 45,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.End,
                        RegularScale = 1,
                        PressedScale = 0.90000000000000002}, 3, 6);
            BtnOk.Completed += this.OnOK;
            Grid_TicketForm.Children.Add(Bx_Note = new global::Xamarin.Forms.BoxView {
                        WidthRequest = 127,
                        HeightRequest = 50,
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.FillAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        BackgroundColor = new global::Xamarin.Forms.Color(0.09019608050584793, 0.09019608050584793, 0.09019608050584793, 1)}, 1, 7);
            Bx_Note.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
            Grid_TicketForm.Children.Add(LblAvailableTicket = new global::Xamarin.Forms.Label {
                        TextColor = new global::Xamarin.Forms.Color(1, 0.8078431487083435, 0, 1),
                        FontSize = ((double)(new global::Xamarin.Forms.FontSizeConverter().ConvertFromInvariantString("12"))),
                        HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                        Margin = new global::Xamarin.Forms.Thickness(5, 0, 5, 0)}, 1, 7);
            LblAvailableTicket.SetValue(global::Xamarin.Forms.Grid.ColumnSpanProperty, 3);
            LblAvailableTicket.SetBinding(global::Xamarin.Forms.Label.TextProperty, new global::Xamarin.Forms.Binding() {
                        Path = "RegisterTicketNote"});
            Grid_Ticket.Children.Add(Grid_TicketForm);
            MainLayout.Children.Add(Grid_Ticket, (Constraint)null);
            this.Content = MainLayout;
        }
    }
}
