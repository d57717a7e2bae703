using FenneTra.Models;
using FenneTra.UtilityClasses;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        ViewModels.Cashier.CashierViewModel vm = new ViewModels.Cashier.CashierViewModel();
        TransHistoryList _TransHistoryList;
        TransHistoryList _TransHistoryListForDeposit;
        BankDetailList _BankDetailList;
        string FromCall = "";
        Regex regexTextItem = new Regex(@"^[a-zA-Z]+$");
        Regex RegexAcctName = new Regex(@"^[A-Za-z ]+$");
        Regex RegexWithdrawAmount = new Regex(@"\d{0,2}(\.\d{1,2})?");
        bool IsLoadingPageOpen;
        CancelWithdrawRequest ObjCancelWithdrawRequest;
        WithdrawConfirmPopup ObjWithdrawConfirmPopup;
        double MaxLength = 1048576;
        bool IsPageOpen;
        string BindEmailFromTab = "";

        public CashierHomePage(string CallFrom)
        {
            // Accepted values are the tab headers handled in SetTabs, such as "DASHBOARD" or
            // "WITHDRAW".
            NavigationPage.SetHasNavigationBar(this, false);
            
            FromCall = CallFrom;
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
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against these defaults from the start.
            this.BindingContext = vm;

            InitializeComponent();
            Profile.IsVisible = true;
            // The view model raises these events to ask the page for a tab change, the withdraw
            // confirmation or a pending-request refresh.
            vm.RefreshCashierTab += (TabName) => OnRefreshTab(TabName);
            vm.WithdrawConfirm += (WithdrawData) => OnShowWithdrawConfirmPopup(WithdrawData);
            vm.RefreshPendingRequests += () => OnActionPendingReq();

            // Attached in code rather than in XAML, after the controls exist.
            this.lblEnterAmount.TextChanged += WithdrawAmount_TextChanged;
            this.SetTabs(FromCall);
        }
        public void DisableAcctNumFieldWithDraw()
        {
            this.txtAccountNumber.IsEnabled = false;
            this.txtAccountHoldName.IsEnabled = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // FromCall is set only once in the constructor. Every return to this page therefore
            // repeats the loads for the tab it was opened with, not for the tab on screen.
            if (FromCall == "DASHBOARD")
            {
                BindDashBoardData();
                GetHistory();
            }

            if (FromCall == "WITHDRAW")
            {
                GetDocumentStatus();
            }

            // The reference id, bank details and payment notes reload on every appearance,
            // whatever tab the page was opened with.
            vm.GetRefrenceId();
            GetBankDetails();
            GetPaymentgatewayNotes();

            // Other parts of the app can trigger these reloads by sending these messages with App
            // as the sender. The subscriptions are added again on each appearance.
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

        /// <summary>
        /// async void, so errors are only logged here and callers cannot await completion.
        /// </summary>
        public async void GetDocumentStatus()
        {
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
                // The list is kept in a field. On failure, the previous value stays in place.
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
                // Caps the account name at 50 characters. Below the cap, only the last character
                // is checked and dropped, which works because this runs on every keystroke. The
                // length guard keeps Remove from being called with -1 on an empty string, since
                // the pattern needs at least one character and so never matches an empty one.
                if (vm.BankAccountName.Length > 50)
                    vm.BankAccountName = vm.BankAccountName.Remove(50);
                else
                {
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
                // Same rule as the account name, but capped at 20 characters. Only letters and
                // spaces are kept, one trailing character at a time.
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
                // Limits the withdrawal amount to its first 18 characters. Setting the view model
                // property raises TextChanged again, and that second pass finds the length within
                // the limit.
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

                // Binds the dashboard history list directly. The deposit tab binds its own copy.
                HistoryList.ItemsSource = _TransHistoryList;
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-GetHistory " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Loads the bank list before switching, so the withdraw tab opens with banks already
        /// bound.
        /// </summary>
        public async void OnWithdrawClick(object sender, EventArgs args)
        {
            await vm.ShowBankListForWithDraw();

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

        /// <summary>
        /// Every branch follows the same order. It disables the page, hides all tabs, sets the
        /// opacity of the three header boxes, shows one view and then re-enables the page. A header
        /// not listed here changes nothing, so the current tab stays on screen.
        /// </summary>
        public async void SetTabs(string Header)
        {
            try
            {
                if (Header == "DEPOSIT")
                {
                    vm.IsEnablePage = false;
                    await this.HideAllTabs();

                    WithdrawBox.Opacity = 0;
                    DashboardBox.Opacity = 0;
                    AddBankBox.Opacity = 0;

                    // The animation's callback only sets IsVisible, so the 1 ms length makes the
                    // view appear at once.
                    DepositListCollectionView.Animate("SHOWTAB1", new Animation(v => DepositListCollectionView.IsVisible = true, 0.0f, 1.0f), 1, 1);

                    vm.TabTitle = "Хадгаламж";
                    // The deposit tab fetches history on its own into a separate list, so it does
                    // not share the dashboard's list.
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
                    vm.IsEnablePage = true;
                    vm.IsAllowWithdraw = true;
                }
                else if (Header == "KYCDocument")
                {
                    vm.IsEnablePage = false;
                    await this.HideAllTabs();

                    vm.TabTitle = "REDEEEM";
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

                    // Both calls are fire-and-forget, so the page is re-enabled before the data
                    // arrives.
                    BindDashBoardData();
                    GetHistory();
                    vm.IsEnablePage = true;
                }
            }
            catch (Exception Ex)
            {
                ModCommon.TraceLog("Error Cashier-SetTabs " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Each hide lasts 100 ms, while a show lasts 1 ms. Nothing here is awaited, so the
        /// awaiting caller continues immediately and its show animation starts during the hide.
        /// </summary>
        async Task HideAllTabs()
        {
            DepositListCollectionView.Animate("HIDETAB1", new Animation(v => DepositListCollectionView.IsVisible = false, 1.0f, 0), 1, (uint)100);
            WithdrawMoney.Animate("HIDETAB2", new Animation(v => WithdrawMoney.IsVisible = false, 1.0f, 0), 1, 100);
            BankDetails.Animate("HIDETAB4", new Animation(v => BankDetails.IsVisible = false, 1.0f, 0), 1, 100);
            this.Profile.Animate("HIDETAB6", new Animation(v => Profile.IsVisible = false, 1.0f, 0), 1, 100);
            AddBank.Animate("HIDETAB8", new Animation(v => AddBank.IsVisible = false, 1.0f, 0), 1, 100);
        }

        async Task PopupCloseCommand()
        {
            SetTabs("DASHBOARD");
        }


        private async Task OnCloseKYCPopup()
        {
            SetTabs("KYCDocument");
        }

        /// <summary>
        /// After a payment, a new reference id is requested so the next deposit does not reuse the
        /// old one.
        /// </summary>
        private async Task OnPaymentSucccessfull()
        {
            SetTabs("DASHBOARD");
            vm.GetRefrenceId();
        }

        public void OnPaymentGatewayTap1(object sender, EventArgs args) //PAYUMONEY
        {
            SetPaymentTab("PayUMoney");
        }
        public void OnPaymentGatewayTap2(object sender, EventArgs args) //PAYTM
        {
            SetPaymentTab("PayTM");
        }

        /// <summary>
        /// Any other name leaves the current gateway type unchanged.
        /// </summary>
        void SetPaymentTab(string StrBtnName)
        {
            try
            {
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
        /// <summary>
        /// GetRandomFileName returns an 8.3 name such as "abcdefgh.xyz". Removing the dot gives an
        /// 11-character random string.
        /// </summary>
        public static string GetRandomString()
        {
            string path = System.IO.Path.GetRandomFileName();
            path = path.Replace(".", "");
            return path;
        }
    }
}
