/*
 * Holds the cashier screens' fields and calls the server for each cashier action. Each call sends
 * the player's e-mail as NickName and deserializes the JSON reply through Call. Bindable
 * properties live in one name-keyed dictionary, read by Get and written by Set, which raises
 * PropertyChanged for the caller's property name. A withdrawal spans two calls.
 * CheckWithdrawCriteria raises WithdrawConfirm and waits, and InitializeWithdrawProcess completes
 * that wait with the server's answer. The events let the page react without the model knowing it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using FenneTra.Models;
using FenneTra.WebCall;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace FenneTra.ViewModels.Cashier
{
    // The cashier's state and its server calls (dashboard, history, banks, withdrawals, transfers, deposits).
    public class CashierViewModel : BaseViewModel
    {
        /// <summary>
        /// Declared for the page to subscribe to; it is never raised here.
        /// </summary>
        public event Action<string> RefreshCashierTab;
        /// <summary>
        /// Raised with the server's conditions when a withdrawal passes its checks; the subscriber
        /// shows the confirmation.
        /// </summary>
        public event Action<WithdrawConditionsData> WithdrawConfirm;
        /// <summary>
        /// Raised after a withdrawal is started with the status "Successfull", so the pending list
        /// can be reloaded.
        /// </summary>
        public event Action RefreshPendingRequests;
        /// <summary>
        /// Backing store for every dictionary-backed property below, keyed by property name.
        /// </summary>
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>
        /// The conditions of the withdrawal awaiting confirmation. InitializeWithdrawProcess reads
        /// them, so it needs an earlier CheckWithdrawCriteria that reached confirmation.
        /// </summary>
        WithdrawConditionsData withdrawConditions;

        /// <summary>
        /// Before a property is first set, string properties read "" and others read their type
        /// default, such as 0, false or null. A stored value of another type makes the cast throw.
        /// </summary>
        T Get<T>([CallerMemberName] string name = null) => values.TryGetValue(name, out var v) ? (T)v : typeof(T) == typeof(string) ? (T)(object)"" : default;
        /// <summary>
        /// Always raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        void Set(object value, [CallerMemberName] string name = null)
        {
            values[name] = value;
            OnPropertyChanged(name);
        }

        /// <summary>
        /// A bank row. The two opacities notify bindings, while the name and id are plain
        /// properties fixed when the row is built.
        /// </summary>
        public class AllBanks : BaseViewModel
        {
            double opacity1, opacity2;
            public double ImageOpacity1 { get => opacity1; set => Set(ref opacity1, value); }
            public double ImageOpacity2 { get => opacity2; set => Set(ref opacity2, value); }
            public string MyBankName { get; set; }
            public string BankID { get; set; }
        }

        public string ReferenceId { get => Get<string>(); set => Set(value); }
        public string PaymentGatewayType { get => Get<string>(); set => Set(value); }
        public string PaymentNotes { get => Get<string>(); set => Set(value); }
        public string PANCardNumber { get => Get<string>(); set => Set(value); }
        public string TabTitle { get => Get<string>(); set => Set(value); }
        public string SelectedBankName { get => Get<string>(); set => Set(value); }
        public string SelectBankName { get => Get<string>(); set => Set(value); }
        public string SavedBankName { get => Get<string>(); set => Set(value); }
        public string SavedAccountNumber { get => Get<string>(); set => Set(value); }
        public string AddAccountType { get => Get<string>(); set => Set(value); }
        public string KYCStatus { get => Get<string>(); set => Set(value); }
        public string KYCNote { get => Get<string>(); set => Set(value); }
        public string BankStatus { get => Get<string>(); set => Set(value); }
        public string MyIP { get => Get<string>(); set => Set(value); }
        public string WithdrawMsg { get => Get<string>(); set => Set(value); }
        public string BankAccountName { get => Get<string>(); set => Set(value); }
        public string BankBranchName { get => Get<string>(); set => Set(value); }
        public string WithdrawAmount { get => Get<string>(); set => Set(value); }
        public string OpponentPlayerName { get => Get<string>(); set => Set(value); }
        public decimal OpponentPlayerChips { get => Get<decimal>(); set => Set(value); }
        public string TransferComments { get => Get<string>(); set => Set(value); }
        public string DepositAmount { get => Get<string>(); set => Set(value); }
        public string BankDocPathName { get => Get<string>(); set => Set(value); }
        public string BankName { get => Get<string>(); set => Set(value); }
        public string AccountName { get => Get<string>(); set => Set(value); }
        public string AccountNumber { get => Get<string>(); set => Set(value); }
        public string IFSCCode { get => Get<string>(); set => Set(value); }
        public string BranchName { get => Get<string>(); set => Set(value); }
        public string UserCity { get => Get<string>(); set => Set(value); }
        public string AccountType { get => Get<string>(); set => Set(value); }
        public string ShowBankAddress { get => Get<string>(); set => Set(value); }
        public string WithdrawIFSCCode { get => Get<string>(); set => Set(value); }
        public string BankAccountNumber { get => Get<string>(); set => Set(value); }
        public string Password { get => Get<string>(); set => Set(value); }
        public string WithdrawAcctNo { get => Get<string>(); set => Set(value); }
        public decimal Cash { get => Get<decimal>(); set => Set(value); }
        public decimal VIPPoints { get => Get<decimal>(); set => Set(value); }
        public int HandsPlayed { get => Get<int>(); set => Set(value); }
        public string AgentName { get => Get<string>(); set => Set(value); }
        public decimal AvailCredit { get => Get<decimal>(); set => Set(value); }
        public decimal TotalCredit { get => Get<decimal>(); set => Set(value); }
        public decimal CreditATable { get => Get<decimal>(); set => Set(value); }
        public bool IsEnablePage { get => Get<bool>(); set => Set(value); }
        public bool IsShowWithdrawMsg { get => Get<bool>(); set => Set(value); }
        public bool IsAllowWithdraw { get => Get<bool>(); set => Set(value); }
        public bool IsAllowP2PTransfer { get => Get<bool>(); set => Set(value); }
        public bool IsShowLoadrPage { get => Get<bool>(); set => Set(value); }
        public bool IsPendingReqTransExists { get => Get<bool>(); set => Set(value); }
        public bool IsShowPendingWithdrawReqBtn { get => Get<bool>(); set => Set(value); }
        public int BankListCount { get => Get<int>(); set => Set(value); }
        public int BankIndex { get => Get<int>(); set => Set(value); }
        public ImageSource BankDocImg { get => Get<ImageSource>(); set => Set(value); }
        public byte[] BankDocImageArray { get => Get<byte[]>(); set => Set(value); }
        public PlayerPendingTransactions ObjPendingWithdrawTrans { get => Get<PlayerPendingTransactions>(); set => Set(value); }
        /// <summary>
        /// Also copies the chosen bank's name into SelectedBankName; clearing the selection sets it
        /// to null.
        /// </summary>
        public AllBanks SelectedBank { get => Get<AllBanks>(); set { Set(value); SelectedBankName = value?.MyBankName; } }
        public List<AllBanks> SavedBankList { get => Get<List<AllBanks>>(); set => Set(value); }
        public List<AllBanks> AllBankList { get => Get<List<AllBanks>>(); set => Set(value); }
        public ObservableCollection<AllBanks> WithdrawSavedBankList { get => Get<ObservableCollection<AllBanks>>(); set => Set(value); }

        /// <summary>
        /// The server's NickName is the signed-in user's e-mail.
        /// </summary>
        static string NickName => App.objMainUserViewModel.UserEmail;

        /// <summary>
        /// Every server reply is JSON, including replies that are a single string.
        /// </summary>
        static async Task<T> Call<T>(string method, object data) => JsonConvert.DeserializeObject<T>(await WebServiceCall.GetDataFromAPI(method, data));

        public async Task GetRefrenceId() => ReferenceId = await Call<string>("GetRefrenceId", new { NickName });

        public async Task GetDocmentStatus()
        {
            // These casts expect every field in the reply. BankListCount set here is later
            // overwritten by GetBankDetails.
            var r = await Call<JObject>("GetDocumentStatus", new { NickName });
            KYCStatus = (string)r["KYCStatus"];
            KYCNote = (string)r["KYCNote"];
            BankStatus = (string)r["BankStatus"];
            BankListCount = (int)r["BankListCount"];
        }

        /// <summary>
        /// Only PANCardNumber is read from the reply.
        /// </summary>
        public async Task GetUploadDocuments() => PANCardNumber = (string)(await Call<JObject>("GetUploadDocuments", new { NickName }))["PANCardNumber"];

        public async Task PaymentGatewayNotes() => PaymentNotes = await Call<string>("PaymentGatewayNotes", new { NickName });

        public async Task BindDashBoardData()
        {
            var r = await Call<JObject>("GetDashBoardData", new { NickName });
            Cash = (decimal)r["Cash"];
            VIPPoints = (decimal)r["VIPPoints"];
            HandsPlayed = (int)r["HandsPlayed"];
            AgentName = (string)r["Agent"];
            TotalCredit = (decimal)r["TotalCredit"];
            AvailCredit = (decimal)r["AvailCredit"];
            CreditATable = (decimal)r["CreditATable"];
        }

        public Task<TransHistoryList> ShowTransactionHistory() => Call<TransHistoryList>("GetTransactionHistory", new { NickName });

        /// <summary>
        /// Replaces the whole list; bindings see a new list rather than per-row changes.
        /// </summary>
        public async Task ShowBankList() => AllBankList = await Call<List<AllBanks>>("GetBankList", new { NickName });

        /// <summary>
        /// Runs GetBankDetails for its side effects and drops the returned list.
        /// </summary>
        public Task ShowBankListForWithDraw() => GetBankDetails();

        public async Task<BankDetailList> GetBankDetails()
        {
            var list = await Call<BankDetailList>("GetBankDetails", new { NickName });
            // Each saved row's BankID holds the bank's IFSC code, not a separate id.
            SavedBankList = list.objdetails.Select(d => new AllBanks { MyBankName = d.BankName, BankID = d.IFSC_Code }).ToList();
            BankListCount = list.objdetails.Count;
            return list;
        }

        /// <summary>
        /// Returns the raw reply text without deserializing it.
        /// </summary>
        public Task<string> GetPlayerWithdrawAccountDetials(string BankName) => WebServiceCall.GetDataFromAPI("GetPlayerWithdrawAccountDetails", new { NickName, BankName });

        // Checks the amount and bank here and on the server, then asks the player to confirm the server's conditions;
        // the answer is the withdrawal's outcome, or "Cancelled" when the confirmation closes unconfirmed.
        public async Task<BankTransaction> CheckWithdrawCriteria()
        {
            // These two checks return a message as STATUS without calling the server. A blank
            // amount is checked before the missing bank.
            if (string.IsNullOrWhiteSpace(WithdrawAmount)) return new BankTransaction { STATUS = "Please enter the amount." };
            if (string.IsNullOrEmpty(WithdrawIFSCCode)) return new BankTransaction { STATUS = "Please select a bank." };
            // The bank fields sent come from SavedBankName, BankAccountNumber and BankAccountName,
            // not from WithdrawIFSCCode.
            var r = await Call<JObject>("CheckWithdrawCriteria", new { NickName, Amount = WithdrawAmount, BankName = SavedBankName, AccountNo = BankAccountNumber, AccountName = BankAccountName });
            // Any STATUS other than "OK" is handed back as the result at once, and no confirmation
            // is raised.
            if ((string)r["STATUS"] != "OK") return r.ToObject<BankTransaction>();
            withdrawConditions = r.ToObject<WithdrawConditionsData>();
            WithdrawConfirm?.Invoke(withdrawConditions);
            // Completes only when something sets Result, such as the TrySetResult in
            // InitializeWithdrawProcess.
            return await withdrawConditions.Result.Task;
        }

        public async Task InitializeWithdrawProcess()
        {
            var d = withdrawConditions;
            // Sends the amount and account saved from the check, not the current fields, plus the
            // current ReferenceId.
            var t = await Call<BankTransaction>("InitializeWithdrawProcess", new { NickName, d.Amount, d.BankName, d.AccountNo, d.AccountName, ReferenceId });
            // TrySetResult ends the wait in CheckWithdrawCriteria. If the result was already set,
            // this call leaves it as it was.
            d.Result.TrySetResult(t);
            // The match is exact, spelling included, so any other STATUS skips the refresh.
            if (t.STATUS == "Successfull") RefreshPendingRequests?.Invoke();
        }

        public async Task GetPendingWithdrawRequest()
        {
            ObjPendingWithdrawTrans = await Call<PlayerPendingTransactions>("GetPendingWithdrawRequest", new { NickName });
            // Reads the count of the reply's list, so the reply must contain that list.
            IsPendingReqTransExists = ObjPendingWithdrawTrans.ObjPendingTransactions.Count > 0;
        }

        /// <summary>
        /// Transfers OpponentPlayerChips to OpponentPlayerName with the comments; the server's
        /// status is returned unchanged.
        /// </summary>
        public Task<BankTransaction> SubmitPlayerToPlayerTransfer() =>
            Call<BankTransaction>("PlayerToPlayerTransfer", new { NickName, OpponentPlayerName, Chips = OpponentPlayerChips, Comments = TransferComments });

        // Pays DepositAmount through the chosen gateway and bank under ReferenceId.
        public Task<BankTransaction> DepositMoney() =>
            Call<BankTransaction>("DepositMoney", new { NickName, ReferenceId, Amount = DepositAmount, Gateway = PaymentGatewayType, BankId = SelectedBank?.BankID });
    }
}
