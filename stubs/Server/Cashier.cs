// Stand-in for the game server's cashier (HTTP API methods registered in ApiMethods): dashboard, history, saved and
// deposit banks, deposits through the payment gateway, withdrawal requests, player-to-player transfers and KYC.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace FenneTra.Server
{
    public class SavedBank
    {
        public string Email { get; set; }
        public string BankName { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string IFSC_Code { get; set; }
        public string Branch { get; set; }
        public string City { get; set; }
        public string AccountType { get; set; }
        public string Address { get; set; }
    }

    public class KycRecord
    {
        public string Email { get; set; }
        public string Opkey { get; set; }
        public string PANCardNumber { get; set; }
        public string PlayerAadharNumber { get; set; }
        public string PlayerFirstName { get; set; }
        public string PlayerLastName { get; set; }
        public string KYCStatus { get; set; }
    }

    // Stand-in for the payment gateway (a billing service): it has received no payment for any reference, so every
    // deposit answers unpaid; only a test's own call to Pay records a payment.
    public class PaymentGateway
    {
        readonly Dictionary<string, decimal> payments = new Dictionary<string, decimal>();
        public void Pay(string reference, decimal amount) { lock (payments) payments[reference] = amount; }
        public decimal AmountPaid(string reference) { lock (payments) return payments.TryGetValue(reference ?? "", out var a) ? a : 0; }
    }

    public partial class GameServer
    {
        public PaymentGateway Gateway { get; } = new PaymentGateway();

        Player Caller(JObject d) => State.FindPlayer((string)d["NickName"]) ?? throw new InvalidOperationException("Unknown player.");

        static decimal? Money(JToken t) => decimal.TryParse((string)t, NumberStyles.Number, CultureInfo.InvariantCulture, out var v) && v > 0 ? v : (decimal?)null;

        string NewReference() => "FT" + (++State.LastReference).ToString("D6");

        JObject AddTransaction(Player p, string type, decimal amount, string status, string reference)
        {
            var t = JObject.FromObject(new { p.Email, TransDate = DateTime.UtcNow, TransType = type, Amount = amount, Status = status, Reference = reference, RequestId = State.Transactions.Count + 1 });
            State.Transactions.Add(t);
            return t;
        }

        void SendCredit(Player p) { foreach (var s in LoggedIn(p.Email)) CreditInfo(s); }

        IEnumerable<SavedBank> BanksOf(Player p) => State.Banks.Where(b => b.Email == p.Email);

        object GetRefrenceId(JObject d) => Caller(d).ReferenceId = NewReference();

        object GetDocumentStatus(JObject d)
        {
            var p = Caller(d);
            var kyc = State.Kyc.LastOrDefault(k => k.Email == p.Email);
            var status = kyc?.KYCStatus ?? "NS";
            return new { KYCStatus = status, KYCNote = status == "Y" ? "Your documents are verified." : status == "P" ? "Your documents are being verified." : "Upload your KYC documents to withdraw.",
                BankStatus = BanksOf(p).Any() ? "Y" : "N", BankListCount = BanksOf(p).Count() };
        }

        object GetUploadDocuments(JObject d) => new { State.Kyc.LastOrDefault(k => k.Email == Caller(d).Email)?.PANCardNumber };

        object PaymentGatewayNotes(JObject d) => State.PaymentNotes;

        object GetDashBoardData(JObject d)
        {
            var p = Caller(d);
            // What the player has at cash tables (a tournament's stack is not cash).
            var atTables = State.Tables.Where(t => (string)t["MoneyType"] == "R").Select(t => SeatOf(t, p)).Where(x => x != null).Sum(x => (decimal)x["Chips"]);
            return new { Cash = p.Chips, VIPPoints = p.VipChips, p.HandsPlayed, p.Agent, TotalCredit = p.Chips + atTables, AvailCredit = p.Chips, CreditATable = atTables };
        }

        object GetTransactionHistory(JObject d)
        {
            var email = Caller(d).Email;
            return State.Transactions.Where(t => (string)t["Email"] == email).OrderByDescending(t => (DateTime)t["TransDate"]).ToList();
        }

        object GetBankList(JObject d) => State.DepositBanks;

        object GetBankDetails(JObject d) => new { objdetails = BanksOf(Caller(d)).ToList() };

        object GetPlayerWithdrawAccountDetails(JObject d)
        {
            var bank = BanksOf(Caller(d)).FirstOrDefault(b => b.BankName == (string)d["BankName"]);
            return string.IsNullOrEmpty(bank?.AccountNo) ? "" : bank.AccountNo + "|" + bank.AccountName;
        }

        // The withdrawal's refusal, or null when the player may withdraw that amount to that account.
        string WithdrawRefusal(Player p, JObject d, decimal? amount)
        {
            if (amount == null) return "Invalid amount.";
            if (amount < State.MinWithdraw) return "The minimum withdrawal is " + State.MinWithdraw + ".";
            if (amount > p.Chips) return "Insufficient balance.";
            if (!BanksOf(p).Any(b => b.BankName == (string)d["BankName"])) return "Unknown bank.";
            if (string.IsNullOrWhiteSpace((string)d["AccountNo"]) || string.IsNullOrWhiteSpace((string)d["AccountName"])) return "Please enter the account details.";
            return null;
        }

        object CheckWithdrawCriteria(JObject d)
        {
            var p = Caller(d);
            var amount = Money(d["Amount"]);
            var refusal = WithdrawRefusal(p, d, amount);
            if (refusal != null) return new { STATUS = refusal };
            return new { STATUS = "OK", Amount = amount, BankName = (string)d["BankName"], AccountNo = (string)d["AccountNo"], AccountName = (string)d["AccountName"],
                Conditions = "The amount leaves your balance now and is paid out once the request is processed." };
        }

        object InitializeWithdrawProcess(JObject d)
        {
            var p = Caller(d);
            var amount = Money(d["Amount"]);
            var refusal = WithdrawRefusal(p, d, amount);
            if (refusal != null) return new { STATUS = refusal };
            p.Chips -= amount.Value;
            var reference = NewReference();
            AddTransaction(p, "Withdraw", amount.Value, "Pending", reference);
            SendCredit(p);
            return new { STATUS = "Successfull", REFERENCE = reference };
        }

        object GetPendingWithdrawRequest(JObject d)
        {
            var email = Caller(d).Email;
            return new { ObjPendingTransactions = State.Transactions.Where(t => (string)t["Email"] == email && (string)t["TransType"] == "Withdraw" && (string)t["Status"] == "Pending")
                .Select(t => new { RequestId = t["RequestId"], TransId = t["Reference"], WithdrawDate = t["TransDate"], Amount = t["Amount"], Status = t["Status"] }).ToList() };
        }

        // A pending withdrawal goes back to the balance; null (no such request) tells the client it failed.
        object CancelPendingRequest(JObject d)
        {
            var p = Caller(d);
            var t = State.Transactions.FirstOrDefault(x => (string)x["Email"] == p.Email && (int)x["RequestId"] == (int)d["RequestId"] && (string)x["Status"] == "Pending");
            if (t == null) return null;
            t["Status"] = "Cancelled";
            p.Chips += (decimal)t["Amount"];
            SendCredit(p);
            return new { Status = true, Message = "Withdrawal request cancelled." };
        }

        object PlayerToPlayerTransfer(JObject d)
        {
            var p = Caller(d);
            var name = ((string)d["OpponentPlayerName"])?.Trim();
            var to = State.Players.FirstOrDefault(x => string.Equals(x.NickName, name, StringComparison.OrdinalIgnoreCase)) ?? State.FindPlayer(name);
            var chips = Money(d["Chips"]);
            if (to == null) return new { STATUS = "Unknown player." };
            if (to == p) return new { STATUS = "You cannot transfer chips to yourself." };
            if (chips == null) return new { STATUS = "Invalid amount." };
            if (chips > p.Chips) return new { STATUS = "Insufficient balance." };
            p.Chips -= chips.Value;
            to.Chips += chips.Value;
            var reference = NewReference();
            AddTransaction(p, "Transfer to " + to.NickName, chips.Value, "Successful", reference);
            AddTransaction(to, "Transfer from " + p.NickName, chips.Value, "Successful", reference);
            SendCredit(p);
            SendCredit(to);
            return new { STATUS = "Successfull", REFERENCE = reference };
        }

        // Credits a deposit once the gateway has received its payment under the reference the server issued.
        object DepositMoney(JObject d)
        {
            var p = Caller(d);
            var amount = Money(d["Amount"]);
            var reference = (string)d["ReferenceId"];
            if (amount == null) return new { STATUS = "Invalid amount." };
            if (!State.DepositBanks.Any(b => (string)b["BankID"] == (string)d["BankId"])) return new { STATUS = "Please select a bank." };
            if (string.IsNullOrEmpty(reference) || reference != p.ReferenceId) return new { STATUS = "Unknown reference." };
            if (Gateway.AmountPaid(reference) < amount) return new { STATUS = "Payment not received.", REFERENCE = reference };
            p.Chips += amount.Value;
            p.ReferenceId = null;
            AddTransaction(p, "Deposit", amount.Value, "Successful", reference);
            SendCredit(p);
            return new { STATUS = "Successfull", REFERENCE = reference };
        }

        object UploadDocumentApi(JObject d)
        {
            var p = Caller(d);
            var fields = new[] { "PANCardNumber", "PlayerAadharNumber", "PlayerFirstName", "PlayerLastName" };
            if (fields.Any(f => string.IsNullOrWhiteSpace((string)d[f]))) return new { Status = "Fail", ErrorCode = "All KYC details are required." };
            if (State.Kyc.Any(k => k.Email == p.Email && k.KYCStatus == "Y")) return new { Status = "Fail", ErrorCode = "Your KYC is already verified." };
            var kyc = d.ToObject<KycRecord>();
            kyc.Email = p.Email;
            kyc.Opkey = NewReference();
            kyc.KYCStatus = "P";
            State.Kyc.Add(kyc);
            return new { Status = "Success", kyc.Opkey };
        }

        object KYCStatus(JObject d) => new { State.Kyc.FirstOrDefault(k => k.Opkey == (string)d["Opkey"])?.KYCStatus };
    }
}
