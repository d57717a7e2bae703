/*
 * Runs a cashier screen whose tabs are panels on one page: dashboard, deposit, withdraw, KYC
 * documents, add bank and bank details. SetTabs shows one panel at a time after HideAllTabs has
 * hidden all of them. All data work goes through one CashierViewModel, which is also the binding
 * context; the page calls its async loaders, opens popups for bank choice, KYC upload,
 * pending-withdraw cancel and withdraw confirmation, and copies each popup's result back into
 * view-model properties. The view model calls back through three events that switch tabs, open the
 * withdraw confirmation and recheck pending withdraws. The MessagingCenter subscriptions made in
 * OnAppearing are removed in OnDisappearing.
 */
using FenneTra.Models;
using FenneTra.UtilityClasses;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Single view model shared by every handler and set as BindingContext, so each write to a
        /// vm property shows up in the bound controls.
        /// </summary>
        ViewModels.Cashier.CashierViewModel vm = new ViewModels.Cashier.CashierViewModel();
        /// <summary>
        /// History shown on the dashboard list; GetHistory replaces it on each call.
        /// </summary>
        TransHistoryList _TransHistoryList;
        /// <summary>
        /// A separate history copy, loaded every time the deposit tab opens and bound to the
        /// deposit collection view only.
        /// </summary>
        TransHistoryList _TransHistoryListForDeposit;
        /// <summary>
        /// Saved bank details. LoadSaveBankMenuSlide reads objdetails at the index a popup returns,
        /// and ForWithdrawBank reloads this list before opening its popup.
        /// </summary>
        BankDetailList _BankDetailList;
        /// <summary>
        /// Start tab passed to the constructor; OnAppearing reads it to decide which data to load
        /// first.
        /// </summary>
        string FromCall = "";
        Regex regexTextItem = new Regex(@"^[a-zA-Z]+$");
        /// <summary>
        /// One or more letters or spaces, nothing else; used for account holder and branch names.
        /// An empty string does not match.
        /// </summary>
        Regex RegexAcctName = new Regex(@"^[A-Za-z ]+$");
        Regex RegexWithdrawAmount = new Regex(@"\d{0,2}(\.\d{1,2})?");
        bool IsLoadingPageOpen;
        /// <summary>
        /// Kept so that a tap while this popup's IsPageOpen is still true does not push a second
        /// copy.
        /// </summary>
        CancelWithdrawRequest ObjCancelWithdrawRequest;
        WithdrawConfirmPopup ObjWithdrawConfirmPopup;
        /// <summary>
        /// One mebibyte in bytes (1024 × 1024); IsFileSizeAllowed measures file lengths in
        /// multiples of it.
        /// </summary>
        double MaxLength = 1048576;
        bool IsPageOpen;
        string BindEmailFromTab = "";

        public CashierHomePage(string CallFrom)
        {
            NavigationPage.SetHasNavigationBar(this, false);
            
            FromCall = CallFrom;
            // The view-model defaults are set before BindingContext and InitializeComponent, so
            // the first binding pass already sees them. The bank pickers start on a prompt string
            // and the saved account number starts masked.
            vm.ReferenceId = "";
            vm.PaymentGatewayType = "PayUMoney";
            vm.PANCardNumber = "";
            vm.TabTitle = "Хяналтын самбар";

            vm.SelectedBankName = "Банк сонгоно уу";
            vm.SelectBankName = "Банк сонгоно уу";

            vm.SavedBankName = "Банк сонгоно уу";
            vm.SavedAccountNumber = "***************";

            vm.AddAccountType = "Saving";
            vm.KYCStatus = "NS";
            vm.BankStatus = "N";
            vm.MyIP = ModCommon.MyIPAddress;
            // Set before InitializeComponent, so the XAML bindings resolve against vm as soon as
            // the controls exist.
            this.BindingContext = vm;

            InitializeComponent();
            Profile.IsVisible = true;
            // The view model raises these events. Each is routed to a page method that switches
            // tab, opens the withdraw confirmation popup or rechecks pending withdraw requests.
            vm.RefreshCashierTab += (TabName) => OnRefreshTab(TabName);
            vm.WithdrawConfirm += (WithdrawData) => OnShowWithdrawConfirmPopup(WithdrawData);
            vm.RefreshPendingRequests += () => OnActionPendingReq();

            // Hooked in code rather than XAML; the handler keeps the amount at 18 characters or
            // fewer.
            this.lblEnterAmount.TextChanged += WithdrawAmount_TextChanged;
            // Runs last because it touches named controls that exist only after
            // InitializeComponent. SetTabs is async void, so the constructor returns before the
            // tab finishes loading.
            this.SetTabs(FromCall);
        }
        public void DisableAcctNumFieldWithDraw()
        {
            // Raised by the withdraw bank popup to lock the account number and holder fields.
            // LoadWithdrawBankMenuSlide unlocks them when the chosen bank has no stored details.
            this.txtAccountNumber.IsEnabled = false;
            this.txtAccountHoldName.IsEnabled = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // DASHBOARD loads the summary and history, and WITHDRAW loads the document status. Any
            // other start tab loads neither here, though SetTabs in the constructor did its own
            // tab loading.
            if (FromCall == "DASHBOARD")
            {
                BindDashBoardData();
                GetHistory();
            }

            if (FromCall == "WITHDRAW")
            {
                GetDocumentStatus();
            }

            // These loads run on every appearance whatever the start tab. GetBankDetails and
            // GetPaymentgatewayNotes are async void and are not awaited, so they overlap and may
            // finish in any order.
            vm.GetRefrenceId();
            GetBankDetails();
            GetPaymentgatewayNotes();

            // Other parts of the app can ask this page to reload document status or bank details
            // by sending these messages from App. The matching Unsubscribe calls are in
            // OnDisappearing.
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "GetDocumentsStatus", (sender) =>
            {
                GetDocumentStatus();
            });

            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current, "GetBankDetails", (sender) =>
            {
                GetBankDetails();
            });

            var _FormattedString = new FormattedString();
            _FormattedString.Spans.Add(new Span { Text = "Note: ", TextColor = Color.FromHex("#2c2d2e"), FontSize = 14 });
            _FormattedString.Spans.Add(new Span { Text = "(Scroll to check all the deposit criteria)", TextColor = Color.FromHex("#2c2d2e"), FontSize = 12 });
        }

        void OnRefreshTab(string TabName)
        {
            this.SetTabs(TabName);
        }

        public async void GetDocumentStatus()
        {
            // The method is async void, so callers cannot await it. Any exception from the view
            // model is caught and logged here; an uncaught one from async void would be raised on
            // the UI synchronization context.
            try
            {
                await vm.GetDocmentStatus();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-GetDocumentStatus " + Ex.Message.ToString());
            }
        }

        public async void GetUploadedDocuments()
        {
            try
            {
                await vm.GetUploadDocuments();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-GetUploadedDocuments " + Ex.Message.ToString());
            }
        }

        public async void GetBankDetails()
        {
            try
            {
                // Keeps the result so LoadSaveBankMenuSlide can look up a saved bank by index.
                _BankDetailList = await vm.GetBankDetails();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-GetBankDetails " + Ex.Message.ToString());
            }
        }

        public async void GetPaymentgatewayNotes()
        {
            try
            {
                await vm.PaymentGatewayNotes();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-GetBankDetails " + Ex.Message.ToString());
            }
        }

        public async void BindDashBoardData()
        {
            try
            {
                await vm.BindDashBoardData();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-BindDashBoardData " + Ex.Message.ToString());
            }
        }

        private void EntryUsrAddre_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void EntryAccountName_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Names over 50 characters are cut to the first 50; for example, 55 typed
                // characters leave characters 1 to 50.
                if (vm.BankAccountName.Length > 50)
                    vm.BankAccountName = vm.BankAccountName.Remove(50);
                else
                {
                    // Otherwise, text that breaks the letters-and-spaces rule loses only its last
                    // character, for example 'Ann3' becomes 'Ann'. The length test skips empty
                    // text, which also fails the regex. A null name throws and the error is only
                    // logged.
                    if (!RegexAcctName.IsMatch(vm.BankAccountName) && (vm.BankAccountName.Length - 1) >= 0)
                        vm.BankAccountName = vm.BankAccountName.Remove(vm.BankAccountName.Length - 1);
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-EntryAccountName_TextChanged " + Ex.Message.ToString());
            }
        }

        private void EntryUsrcity_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void EntryBranch_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Same rule as the account name with a 20-character limit: 25 characters are cut
                // to 20, and 'Main St2' becomes 'Main St'.
                if (vm.BankBranchName.Length > 20)
                    vm.BankBranchName = vm.BankBranchName.Remove(20);
                else
                {
                    if (!RegexAcctName.IsMatch(vm.BankBranchName) && (vm.BankBranchName.Length - 1) >= 0)
                        vm.BankBranchName = vm.BankBranchName.Remove(vm.BankBranchName.Length - 1);
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-EntryBranch_TextChanged " + Ex.Message.ToString());
            }
        }

        private void EntryAccountNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var reg = new Regex(@"^[0-9]+$");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-EntryAccountNumber_TextChanged " + Ex.Message.ToString());
            }
        }

        private void EntryIFSC_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                var reg = new Regex(@"^(?=.*[!@&#$_-]).*$");
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-EntryIFSC_TextChanged " + Ex.Message.ToString());
            }
        }

        private void Promocode_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void WithdrawAmount_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Caps the typed amount at 18 characters by cutting the tail; digits and format
                // are not checked here.
                if (vm.WithdrawAmount.Length > 18)
                    vm.WithdrawAmount = vm.WithdrawAmount.Remove(18);
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawAmount_TextChanged " + Ex.Message.ToString());
            }
        }


        public async void GetHistory()
        {
            try
            {
                _TransHistoryList = await vm.ShowTransactionHistory();

                // The list control gets the fresh history object, replacing whatever it showed
                // before.
                HistoryList.ItemsSource = _TransHistoryList;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-GetHistory " + Ex.Message.ToString());
            }
        }

        public async void OnWithdrawClick(object sender, EventArgs args)
        {
            try
            {
                // The withdraw bank list loads first. The tab switch sits outside the try, so the
                // withdraw tab opens even when that load fails.
                await vm.ShowBankListForWithDraw();
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-OnWithdrawClick " + Ex.Message.ToString());
            }

            this.SetTabs("WITHDRAW");

        }

        public void OnDepositClick(object sender, EventArgs args)
        {
            this.SetTabs("DEPOSIT");
        }

        public void OnKYCDocumentClick(object sender, EventArgs args)
        {
            this.SetTabs("KYCDocument");
        }

        public void OnAddBankClick(object sender, EventArgs args)
        {
            this.SetTabs("ADDBANK");
        }

        public void OnBankListClick(object sender, EventArgs args)
        {
            this.SetTabs("BANKDETAILS");
        }

        public void OnImageProfileClick(object sender,EventArgs args)
        {
            SetTabs("DASHBOARD");
        }

        public async void SetTabs(string Header)
        {
            // Each branch disables the page through vm.IsEnablePage, hides every panel, sets the
            // highlight boxes and the title, shows one panel and then enables the page again. An
            // unknown header changes nothing. Callers carry on before the awaited loads inside
            // finish, because this is async void.
            try
            {
                if (Header == "DEPOSIT")
                {
                    vm.IsEnablePage = false;
                    await this.HideAllTabs();

                    WithdrawBox.Opacity = 0;
                    DashboardBox.Opacity = 0;
                    AddBankBox.Opacity = 0;

                    // The animation lasts one millisecond and its callback only sets IsVisible, so
                    // the panel appears almost at once instead of fading in.
                    DepositListCollectionView.Animate("SHOWTAB1", new Animation(v => DepositListCollectionView.IsVisible = true, 0.0f, 1.0f), 1, 1);

                    vm.TabTitle = "Хадгаламж";
                    // The deposit tab reloads history on every visit into its own list rather than
                    // reusing the dashboard copy.
                    _TransHistoryListForDeposit = await vm.ShowTransactionHistory();

                    DepositListCollectionView.ItemsSource = _TransHistoryListForDeposit;
                    vm.IsEnablePage = true;
                }
                else if (Header == "WITHDRAW")
                {
                    vm.IsEnablePage = false;
                    await this.HideAllTabs();

                    WithdrawBox.Opacity = 1;
                    DashboardBox.Opacity = 0;
                    AddBankBox.Opacity = 0;
                    vm.IsShowWithdrawMsg = false;
                    vm.WithdrawMsg = "";

                    vm.TabTitle = "Татаж авах";
                    WithdrawMoney.Animate("SHOWTAB2", new Animation(v => WithdrawMoney.IsVisible = true, 0.0f, 1.0f), 1, 1);
                    // The page is enabled only after the pending-request check, so the withdraw
                    // button's column and the pending-request button are settled before the player
                    // can tap. Withdrawing is then allowed again.
                    await CheckPendingWithdrawRequests();
                    vm.IsEnablePage = true;
                    vm.IsAllowWithdraw = true;
                }
                else if (Header == "KYCDocument")
                {
                    vm.IsEnablePage = false;
                    await this.HideAllTabs();

                    vm.TabTitle = "REDEEEM";
                    KYCDocument.Animate("SHOWTAB3", new Animation(v => KYCDocument.IsVisible = true, 0.0f, 1.0f), 1, 1);
                    // Not awaited, so the page is enabled while the document status may still be
                    // loading.
                    GetDocumentStatus();
                    vm.IsEnablePage = true;
                }
                else if (Header == "ADDBANK")
                {
                    vm.IsEnablePage = false;
                    await this.HideAllTabs();

                    WithdrawBox.Opacity = 0;
                    DashboardBox.Opacity = 0;
                    AddBankBox.Opacity = 1;

                    vm.TabTitle = "Шилжүүлэг";
                    AddBank.Animate("SHOWTAB8", new Animation(v => AddBank.IsVisible = true, 0.0f, 1.0f), 1, 1);
                    vm.IsEnablePage = true;
                    // Re-enables the transfer flag that OnTransferChips clears while a transfer
                    // runs.
                    vm.IsAllowP2PTransfer = true;
                }
                else if (Header == "BANKDETAILS")
                {
                    vm.IsEnablePage = false;
                    await this.HideAllTabs();

                    vm.TabTitle = "REFILL PLAY MONEY";
                    BankDetails.Animate("SHOWTAB5", new Animation(v => BankDetails.IsVisible = true, 0.0f, 1.0f), 1, 1);
                    vm.IsEnablePage = true;
                }
                else if (Header == "DASHBOARD")
                {
                    vm.IsEnablePage = false;
                    await this.HideAllTabs();

                    WithdrawBox.Opacity = 0;
                    DashboardBox.Opacity = 1;
                    AddBankBox.Opacity = 0;

                    vm.TabTitle = "Хяналтын самбар";
                    this.Profile.Animate("SHOWTAB7", new Animation(v => Profile.IsVisible = true, 0.0f, 1.0f), 1, 1);

                    // Both loads are async void and run without being awaited, so IsEnablePage is
                    // set back to true before they finish.
                    BindDashBoardData();
                    GetHistory();
                    vm.IsEnablePage = true;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-SetTabs " + Ex.Message.ToString());
                // Re-enables the page so that a failure in any branch does not leave it locked.
                vm.IsEnablePage = true;
            }
        }

        /// <summary>
        /// These popup callbacks must return a Task. SetTabs is async void, so the returned Task
        /// completes as soon as the switch starts, not when the new tab has loaded.
        /// </summary>
        async Task PopupCloseCommand()
        {
            SetTabs("DASHBOARD");
        }


        private async Task OnCloseKYCPopup()
        {
            SetTabs("KYCDocument");
        }

        private async Task OnPaymentSucccessfull()
        {
            SetTabs("DASHBOARD");
            // A new reference id is requested after a successful deposit, once the switch to the
            // dashboard has started.
            vm.GetRefrenceId();
        }

        // Pays the deposit through the chosen gateway; the server credits it only once the gateway says it is paid.
        async void OnDepositMoney(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The status is compared exactly with "Successfull"; any other value appears after
                // a line break in the failure toast. A null result throws and the error is only
                // logged.
                BankTransaction bankTransaction = await vm.DepositMoney();
                if (bankTransaction.STATUS == "Successfull")
                {
                    CustomToast.ShortMessage("Deposit done successfully with ReferenceId " + bankTransaction.REFERENCE);
                    await OnPaymentSucccessfull();
                }
                else
                    CustomToast.ShortMessage("Deposit failed " + Environment.NewLine + bankTransaction.STATUS);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnDepositMoney " + ex.Message);
            }
        }

        public void OnPayUMoneyTap(object sender, EventArgs args)
        {
            SetPaymentTab("PayUMoney");
        }
        public void OnPayTMTap(object sender, EventArgs args)
        {
            SetPaymentTab("PayTM");
        }

        void SetPaymentTab(string StrBtnName)
        {
            try
            {
                // Only the names PayTM and PayUMoney change the gateway. Any other name leaves the
                // current choice, which the constructor sets to PayUMoney.
                if (StrBtnName == "PayTM")
                {
                    vm.PaymentGatewayType = "PayTM";
                }
                else if (StrBtnName == "PayUMoney")
                {
                    vm.PaymentGatewayType = "PayUMoney";
                }

            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-SetPaymentTab " + Ex.Message.ToString());
            }
        }
        public static string GetRandomString()
        {
            // GetRandomFileName returns an 8.3-style name of random lowercase letters and digits;
            // removing the dot leaves 11 characters.
            string path = System.IO.Path.GetRandomFileName();
            path = path.Replace(".", "");
            return path;
        }

        public async void OnTransferChips(object sender, EventArgs args)
        {
            try
            {
                // Blocks further transfers while this one is in progress.
                vm.IsAllowP2PTransfer = false;
                
                    BankTransaction bankTransaction = await vm.SubmitPlayerToPlayerTransfer();
                    if (bankTransaction.STATUS == "Successfull")
                    {
                        CustomToast.ShortMessage("Transaction done successfully with ReferenceId " + bankTransaction.REFERENCE);
                        // After a success the player name, chip count and comment are cleared, so
                        // the form starts empty for the next transfer.
                        vm.OpponentPlayerName = string.Empty;
                        vm.OpponentPlayerChips = 0;
                        vm.TransferComments = string.Empty;
                    // After a success the transfer stays blocked for five more seconds. Failures
                    // re-enable it at once, and so do exceptions, including a null result.
                    await Task.Delay(TimeSpan.FromSeconds(5));
                    vm.IsAllowP2PTransfer = true;
                }
                else
                    {
                    CustomToast.ShortMessage(bankTransaction.STATUS + bankTransaction.REFERENCE);
                    vm.IsAllowP2PTransfer = true;
                }
            }
            catch (Exception ex)
            {
                vm.IsAllowP2PTransfer = true;
                ModCommon.TraceLog("Error Cashier-OnTransferChips " + ex.Message);
            }
        }

        public async void OnKYCButton(object sender, EventArgs args)
        {
            try
            {
                // The three KYC controls stay disabled while the check and popup push run; the
                // finally block re-enables them even on error.
                kycButton.IsEnabled = false;
                KYCButtonLbl.IsEnabled = false;
                AddKycImage.IsEnabled = false;

                // The bank status and saved-bank count choose the action. With status Y and 2
                // banks the upload popup opens. With status P and 2 banks the add-bank tab opens.
                // With status Y and 4 banks neither condition holds, so a toast is shown.
                if (vm.BankStatus == "Y" && vm.BankListCount <= 3)
                {
                    UploadKYCDocument popup = new UploadKYCDocument(vm.KYCStatus);
                    // When the upload popup closes, the KYC tab is shown again, which reloads the
                    // document status.
                    popup.PopupClose += OnCloseKYCPopup;
                    await PopupNavigation.Instance.PushAsync(popup, true);
                }
                else if (vm.BankStatus == "N" || vm.BankListCount < 3)
                {
                    SetTabs("ADDBANK");
                }
                else
                {
                    CustomToast.ShortMessage("You add bank details first.");
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnKYCButton " + ex.Message);
            }
            finally
            {
                kycButton.IsEnabled = true;
                KYCButtonLbl.IsEnabled = true;
                AddKycImage.IsEnabled = true;
            }
        }

        public async void OnInfoImage(object sender, EventArgs args)
        {
        }

        public async void OnWithdawInfoImage(object sender, EventArgs args)
        {
        }

        async void OnWithdrawMoney(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The loader shows and further withdraws are blocked until this request ends.
                vm.IsShowLoadrPage = true;
                vm.IsAllowWithdraw = false;

               
                    // The view model checks the withdraw conditions and returns a transaction
                    // whose STATUS decides the branch.
                    BankTransaction bankTransaction = await vm.CheckWithdrawCriteria();
                    if (bankTransaction.STATUS == "Successfull")
                    {
                        CustomToast.ShortMessage("Withdraw done successfully with ReferenceId " + bankTransaction.REFERENCE);
                        vm.WithdrawAmount = string.Empty;
                        lblEnterAmount.Text = "";
                    // After a success the loader stays on through this five-second wait, because
                    // IsShowLoadrPage is cleared only afterwards.
                    await Task.Delay(TimeSpan.FromSeconds(5));
                    vm.IsAllowWithdraw = true;
                }
                else
                    {
                    CustomToast.ShortMessage("Withdraw failed " + Environment.NewLine + bankTransaction.STATUS);
                    vm.IsAllowWithdraw = true;
                }
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                // Exceptions, including a null result, restore the loader and the withdraw flag so
                // the form is usable again.
                vm.IsAllowWithdraw = true;
                vm.IsShowLoadrPage = false;
                ModCommon.TraceLog("Error Cashier-OnWithdrawMoney " + ex.Message);
            }
        }

        async void OnBtnPendingRequest(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Does nothing unless the last pending-withdraw check found a request.
                if (vm.IsPendingReqTransExists)
                {
                    // A popup still marked open is left alone, so repeated taps open at most one.
                    if (ObjCancelWithdrawRequest != null && ObjCancelWithdrawRequest.IsPageOpen)
                    {
                    }
                    else
                    {
                        ObjCancelWithdrawRequest = new CancelWithdrawRequest(vm.ObjPendingWithdrawTrans);
                        ObjCancelWithdrawRequest.IsPageOpen = true;
                        // When the cancel popup raises RefreshWithdrawTab, the withdraw tab and
                        // the gateway notes reload.
                        ObjCancelWithdrawRequest.RefreshWithdrawTab += OnRefreshWithdrawTab;
                        await PopupNavigation.Instance.PushAsync(ObjCancelWithdrawRequest, true);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CashierHomePage OnBtnPendingRequest " + ex.Message + ex.StackTrace);
            }
        }

        public void OnRefreshWithdrawTab()
        {
            // Reopening the withdraw tab reruns CheckPendingWithdrawRequests, so a cancelled
            // request stops showing its button.
            SetTabs("WITHDRAW");
            GetPaymentgatewayNotes();
        }

        async void OnShowWithdrawConfirmPopup(WithdrawConditionsData ConfirmData)
        {
            try
            {
                // Reached through the view model's WithdrawConfirm event. The same single-instance
                // guard as the pending-request popup applies.
                if (ObjWithdrawConfirmPopup != null && ObjWithdrawConfirmPopup.IsPageOpen)
                {
                }
                else
                {
                    ObjWithdrawConfirmPopup = new WithdrawConfirmPopup(ConfirmData);
                    ObjWithdrawConfirmPopup.IsPageOpen = true;
                    // Confirm starts the withdraw through the view model; close resets the
                    // withdraw form.
                    ObjWithdrawConfirmPopup.PopupConfirm += WithdrawConfirmation_PopupConfirm;
                    ObjWithdrawConfirmPopup.PopupClose += WithdrawConfirmation_PopupClose;
                    await PopupNavigation.Instance.PushAsync(ObjWithdrawConfirmPopup, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnShowWithdrawConfirmPopup " + ex.Message);
            }
        }

        async Task WithdrawConfirmation_PopupConfirm()
        {
            try
            {
                // The loader is shown while the view model runs the withdraw.
                vm.IsShowLoadrPage = true;
                await vm.InitializeWithdrawProcess();
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupConfirm " + ex.Message);
            }
        }

        public async void OnSelectBankImg(object sender, EventArgs args)
        {
            try
            {
                // The full bank list must be loaded first, because the popup receives
                // vm.AllBankList when it is built.
                await vm.ShowBankList();

                BankListPopup popup = new BankListPopup(vm.AllBankList,"CallFromSelectDepositBank");
                // The chosen bank comes back through LoadBankMenuSlide.
                popup.SelectDepositBankMenuCommand += LoadBankMenuSlide;
                await PopupNavigation.Instance.PushAsync(popup, true);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnSelectBankImg " + ex.Message);
            } 

        }

        public async void ForWithdrawBank(object sender, EventArgs args)
        {
            try
            {
                {
                    // The four withdraw-bank controls stay disabled while details load and the
                    // popup is pushed; the finally block re-enables them on success or failure.
                    BtnWithdraw.IsEnabled = false;
                    LblWBank.IsEnabled = false;
                    LblAccountNumber.IsEnabled = false;
                    LblIconWithdraw.IsEnabled = false;

                    // Reloads saved banks so _BankDetailList and vm.SavedBankList match what the
                    // popup lists.
                    _BankDetailList = await vm.GetBankDetails();
                    BankListForWithdrawPopup popup = new BankListForWithdrawPopup(vm.SavedBankList);
                    popup.WithdrawBankMenuCommand += LoadWithdrawBankMenuSlide;
                    // The popup can lock the account fields through DisableAcctNumFieldWithDraw
                    // and reports the chosen bank through LoadWithdrawBankMenuSlide.
                    popup.DisableAcctNumFieldWithDraw += DisableAcctNumFieldWithDraw;
                    await PopupNavigation.Instance.PushAsync(popup, true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-ForWithdrawBank " + ex.Message);
            }
            finally
            {
                BtnWithdraw.IsEnabled = true;
                LblWBank.IsEnabled = true;
                LblAccountNumber.IsEnabled = true;
                LblIconWithdraw.IsEnabled = true;
            }
        }

        public void OnUploadBankDocImageClick(object sender, EventArgs args)
        {
            try
            {
                ImageCropper imageCropper = new ImageCropper
                {
                    AspectRatioX = 0,
                    AspectRatioY = 0,
                    Success = (imageFile) =>
                    {
                        // The cropper's callback is moved to the main thread because it writes
                        // view-model properties bound to the UI.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                if (Device.RuntimePlatform == "Android")
                                {
                                    // On Android the file is read to measure it and read again to
                                    // store its bytes. A file refused by IsFileSizeAllowed leaves
                                    // the current image unchanged.
                                    double fileLength = File.ReadAllBytes(imageFile).Length;

                                    if (IsFileSizeAllowed(fileLength))
                                    {
                                        vm.BankDocImg = ImageSource.FromFile(imageFile);

                                        // The stored name is the last path segment, for example
                                        // '/data/pics/IMG_1.jpg' gives 'IMG_1.jpg'.
                                        string[] words = imageFile.Split('/');
                                        vm.BankDocPathName = words[words.Length - 1];

                                        vm.BankDocImageArray = File.ReadAllBytes(imageFile);
                                    }
                                }
                                else if (Device.RuntimePlatform == "iOS")
                                {
                                    // The iOS branch does no size check and stores the fixed name
                                    // BankDoc1. Platforms other than Android and iOS change
                                    // nothing.
                                    vm.BankDocImg = ImageSource.FromFile(imageFile);
                                    vm.BankDocPathName = "BankDoc1";
                                    vm.BankDocImageArray = File.ReadAllBytes(imageFile);
                                }
                            }
                            catch (Exception ex)
                            {
                                ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick[INNER] " + ex.Message);
                            }
                        });
                    }
                };

                // Opens the cropper on this page; all results are handled in the Success callback
                // above.
                imageCropper.Show(this, null);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - OnUploadBankDocImageClick " + ex.Message);
            }
        }

        public void OnDeleteBankDocImageClick(object sender, EventArgs args)
        {
            try
            {
                // The string converts implicitly to a file ImageSource, so the placeholder picture
                // replaces the chosen document.
                vm.BankDocImg = (ImageSource)"AddFiles.png";

                if (vm.BankDocImageArray != null)
                {
                    // The bytes are zeroed in place rather than the array being dropped, so the
                    // array keeps its length and a null check on it still passes.
                    Array.Clear(vm.BankDocImageArray, 0, vm.BankDocImageArray.Length);
                }
                vm.BankDocPathName = "";
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - OnDeleteBankDocImageClick " + ex.Message);
            }
        }

        async void OnActionPendingReq()
        {
            // Hooked to the view model's RefreshPendingRequests event; async void, so the event
            // raiser does not wait for the check.
            await CheckPendingWithdrawRequests();
        }

        public async Task CheckPendingWithdrawRequests()
        {
            try
            {
                // Cleared before the fetch so that a stale true from an earlier check cannot
                // survive a failed one.
                vm.IsPendingReqTransExists = false;
                await vm.GetPendingWithdrawRequest();
                if (vm.IsPendingReqTransExists)
                {
                    vm.IsShowPendingWithdrawReqBtn = true;

                    // With a pending request, the withdraw button moves to column 2 with a span of
                    // 1, which frees room for the pending-request button. Otherwise it spans three
                    // columns from column 0.
                    Grid.SetColumn(BtnWithdrawMoney, 2);
                    Grid.SetColumnSpan(BtnWithdrawMoney, 1);
                }
                else
                {
                    vm.IsShowPendingWithdrawReqBtn = false;

                    Grid.SetColumn(BtnWithdrawMoney, 0);
                    Grid.SetColumnSpan(BtnWithdrawMoney, 3);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier - CheckPendingWithdrawRequests " + ex.Message);
            }
        }

        public bool IsFileSizeAllowed(double legnth)
        {
            bool isValid = true;
            try
            {
                // Files under one mebibyte always pass. Larger ones are measured in mebibytes and
                // rounded to two decimals by the format.
                if (legnth >= MaxLength)
                {
                    // For example, 3,670,016 bytes gives 3.5 and is refused, while 3,145,728 bytes
                    // gives 3, which is not over 3 and passes. Errors are logged and the file is
                    // allowed.
                    double cont = Convert.ToDouble(string.Format("{0:##.##}", (legnth / MaxLength)));
                    if (cont > 3)
                    {
                        isValid = false;
                        CustomToast.ShortMessage("Please Select Document less than 2 MB");
                    }
                }


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-IsFileSizeAllowed " + ex.Message);
            }

            return isValid;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // These match the two subscriptions made in OnAppearing.
            MessagingCenter.Unsubscribe<App>(Application.Current, "GetDocumentsStatus");
            MessagingCenter.Unsubscribe<App>(Application.Current, "GetBankDetails");
        }

        /// <summary>
        /// This method will hide all the tabs.
        /// </summary>
        private async Task HideAllTabs()
        {
            try
            {
                // Hides all nine panels. Each one-millisecond animation only sets IsVisible to
                // false, and every panel uses its own animation name.
                DepositListCollectionView.Animate("HIDETAB1", new Animation(v => DepositListCollectionView.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                WithdrawMoney.Animate("HIDETAB2", new Animation(v => WithdrawMoney.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                KYCDocument.Animate("HIDETAB3", new Animation(v => KYCDocument.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                UploadDocuments.Animate("HIDETAB4", new Animation(v => UploadDocuments.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                BankDetails.Animate("HIDETAB5", new Animation(v => BankDetails.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                UploadDocumentsOnBackDetails.Animate("HIDETAB6", new Animation(v => UploadDocumentsOnBackDetails.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                Profile.Animate("HIDETAB7", new Animation(v => Profile.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                AddBank.Animate("HIDETAB8", new Animation(v => AddBank.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                AddBankHideFrame.Animate("HIDETAB9", new Animation(v => AddBankHideFrame.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                // The highlight boxes are only faded to zero opacity, not hidden, so they keep
                // their place in the layout.
                AddBankBox.Opacity = 0;
                DashboardBox.Opacity = 0;
                WithdrawBox.Opacity = 0;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-HideAllTabs " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method will set banklist.
        /// </summary>
        private async void LoadBankMenuSlide(dynamic objAllBanks)
        {
            try
            {
                // The popup passes an untyped object; anything that is not an AllBanks throws on
                // this cast and the error is only logged.
                vm.SelectedBank = (FenneTra.ViewModels.Cashier.CashierViewModel.AllBanks)objAllBanks;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadBankMenuSlide " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method will select bank.
        /// </summary>
        private async void LoadSaveBankMenuSlide(List<string> objCommandParameter, List<int> Index)
        {
            try
            {
                // Only the first entry of each list is used. The index selects a row of
                // _BankDetailList.objdetails, so that list must hold at least that many rows.
                // Empty lists make First throw, and the error is only logged.
                vm.SelectedBankName = objCommandParameter.First();
                vm.BankIndex = Index.First();
                vm.BankName = _BankDetailList.objdetails[vm.BankIndex].BankName;
                vm.AccountName = _BankDetailList.objdetails[vm.BankIndex].AccountName;
                vm.AccountNumber = _BankDetailList.objdetails[vm.BankIndex].AccountNo;
                vm.IFSCCode = _BankDetailList.objdetails[vm.BankIndex].IFSC_Code;
                vm.BranchName = _BankDetailList.objdetails[vm.BankIndex].Branch;
                vm.UserCity = _BankDetailList.objdetails[vm.BankIndex].City;
                vm.AccountType = _BankDetailList.objdetails[vm.BankIndex].AccountType;
                vm.ShowBankAddress = _BankDetailList.objdetails[vm.BankIndex].Address;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadSaveBankMenuSlide " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method will set banklist when we withdraw the money.
        /// </summary>
        private async void LoadWithdrawBankMenuSlide(List<string> objBankDetails)
        {
            try
            {
                // The list from the withdraw popup holds the bank name at 0 and the code at 1.
                // When it has more than two entries, the account number is at 2 and the holder
                // name at 3.
                vm.SavedBankName = objBankDetails[0];
                vm.WithdrawIFSCCode = objBankDetails[1];
                if (objBankDetails.Count > 2)
                {
                    vm.BankAccountNumber = objBankDetails[2];
                    vm.BankAccountName = objBankDetails[3];
                }
                else
                {
                    vm.BankAccountNumber = string.Empty;
                    vm.BankAccountName = string.Empty;
                    // With no stored details the player types them, also after a bank whose details disabled the fields.
                    txtAccountNumber.IsEnabled = txtAccountHoldName.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-LoadWithdrawBankMenuSlide " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method will open add bank details.
        /// </summary>
        private async void OnBankDetails(object sender, EventArgs args)
        {
            try
            {
                OnBankDetailsImg.IsEnabled = false;
                LblOnBankDetails.IsEnabled = false;
                AddBnkImage.IsEnabled = false;
                // The add-bank tab opens only while fewer than three banks are saved; at three or
                // more a toast is shown instead.
                if (vm.BankListCount < 3)
                {
                    SetTabs("ADDBANK");
                }
                else
                {
                    CustomToast.ShortMessage("You can add only maximum three banks..");
                }

                OnBankDetailsImg.IsEnabled = true;
                LblOnBankDetails.IsEnabled = true;
                AddBnkImage.IsEnabled = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnBankDetails " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// This method will ask the server to reload the play chips.
        /// </summary>
        private async void OnReloadPlayChips(object sender, EventArgs args)
        {
            try
            {
                try
                {
                    // Both commands go through the shared socket client on the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // The refill command sends the user's email and skin id separated by tabs,
                        // ending with a newline. CREDITINFO then asks for the current balance.
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("REFILLPLAYMONEY\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n"));
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("CREDITINFO\n"));
                        // The toast appears as soon as the commands are issued, not after the
                        // server replies.
                        CustomToast.ShortMessage("Chips reload successfully");
                    });
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error IPhoneMenuOption OnDashboardClick" + ex.Message.ToString());
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-OnReloadPlayChips " + ex.Message.ToString());
            }
        }

        private async Task Email_PopupCloseCommand()
        {
            try
            {
                // The tab saved in BindEmailFromTab reopens only once the user's email is
                // verified; otherwise the page stays as it is.
                if (App.objMainUserViewModel.IsEmailVerified == true)
                {
                    SetTabs(BindEmailFromTab);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-PopupCloseCommand " + ex.Message.ToString());
            }
        }

        private async Task WithdrawConfirmation_PopupClose()
        {
            try
            {
                // Closing the confirmation clears the amount, password, bank choice, account
                // fields and message, and hides the loader.
                vm.WithdrawAmount = "";
                vm.Password = "";
                vm.SavedBankName = "Банк сонгох";
                vm.SavedAccountNumber = "***************";
                vm.WithdrawAcctNo = "";
                vm.WithdrawIFSCCode = "";
                vm.WithdrawMsg = "";
                vm.IsShowWithdrawMsg = false;
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupClose " + ex.Message.ToString());
            }
        }

        private DataTemplate CreateTransactionTemplate()
        {
            // The factory runs once for each row view created, so the resource lookups below
            // happen per row.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(5)
                };
                // Two equal star columns: the amount on the left and the date on the right.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

                var amountLabel = new Label
                {
                    TextColor = Color.White,
                    FontSize = 12,
                    Margin = new Thickness(20, 0, 0, 0)
                };
                // n0 rounds to whole numbers with group separators, for example 12345.6 shows as
                // 12,346 under an English culture.
                amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:n0}"));
                Grid.SetRow(amountLabel, 0);
                Grid.SetColumn(amountLabel, 0);
                grid.Children.Add(amountLabel);

                var dateLabel = new Label
                {
                    FontSize = 12,
                    TextColor = Color.White
                };
                // The date passes through the utcdateTimeToDateConverter resource before
                // formatting; a missing resource key throws from FindResource.
                dateLabel.SetBinding(Label.TextProperty, new Binding(
                    "TransDate",
                    converter: FindResource("utcdateTimeToDateConverter") as IValueConverter,
                    stringFormat: "{0:MMM dd, yyyy - hh\\:mm tt}"));
                Grid.SetColumn(dateLabel, 1);
                grid.Children.Add(dateLabel);

                var separator = new BoxView
                {
                    HeightRequest = 1,
                    BackgroundColor = (Color)FindResource("DarkBackgroundColor"),
                    VerticalOptions = LayoutOptions.End
                };
                // The separator spans both columns in row 0; VerticalOptions End pins it to the
                // bottom edge of the row.
                Grid.SetColumnSpan(separator, 2);
                grid.Children.Add(separator);

                return grid;
            });
        }

        private object FindResource(string key)
        {
            // Page resources are searched first and then application resources; a key found in
            // neither throws KeyNotFoundException.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new KeyNotFoundException(key);
        }
}
}
