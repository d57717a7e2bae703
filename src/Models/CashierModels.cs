/*
 * Plain data classes the cashier fills from server replies and sends back. The lists start empty,
 * so code reading them can iterate without null checks unless a deserialised reply sets them to
 * null. WithdrawConditionsData also carries a TaskCompletionSource: code awaiting Result gets the
 * outcome, and WithdrawConfirmPopup completes it as cancelled if it disappears before anything
 * else has completed it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace FenneTra.Models
{
    // The cashier's server data: history rows, saved banks, a transaction's outcome and the pending withdrawals.
    public class TransHistory
    {
        public DateTime TransDate { get; set; }
        public string TransType { get; set; }
        public decimal Amount { get; set; }
        public string Status { get; set; }
        public string Reference { get; set; }
    }

    /// <summary>
    /// Named list type, usable as the target when an array of history rows is deserialised.
    /// </summary>
    public class TransHistoryList : List<TransHistory> { }

    public class BankDetail
    {
        public string BankName { get; set; }
        public string AccountName { get; set; }
        public string AccountNo { get; set; }
        public string IFSC_Code { get; set; }
        public string Branch { get; set; }
        public string City { get; set; }
        public string AccountType { get; set; }
        public string Address { get; set; }
    }

    public class BankDetailList
    {
        public List<BankDetail> objdetails { get; set; } = new List<BankDetail>();
    }

    public class BankTransaction
    {
        public string STATUS { get; set; }
        public string REFERENCE { get; set; }
    }

    // What the server asks the player to confirm before a withdrawal; Result gets the withdrawal's outcome.
    public class WithdrawConditionsData
    {
        public decimal Amount { get; set; }
        public string BankName { get; set; }
        public string AccountNo { get; set; }
        public string AccountName { get; set; }
        public string Conditions { get; set; }
        /// <summary>
        /// Get-only and created with the object, so each conditions instance has its own single-use
        /// outcome; once it is completed, later TrySetResult calls leave it unchanged.
        /// </summary>
        public TaskCompletionSource<BankTransaction> Result { get; } = new TaskCompletionSource<BankTransaction>();
    }

    public class PendingTransList
    {
        public int RequestId { get; set; }
        public string TransId { get; set; }
        public DateTime WithdrawDate { get; set; }
        public decimal Amount { get; set; }
        public string Status { get; set; }
    }

    public class PlayerPendingTransactions
    {
        public List<PendingTransList> ObjPendingTransactions { get; set; } = new List<PendingTransList>();
    }

    /// <summary>
    /// The fields sent to cancel one pending withdrawal, identified by RequestId and TransactionId.
    /// </summary>
    public class CancelPendingRequestFilter
    {
        public int SkinId { get; set; }
        public int RequestId { get; set; }
        public string TransactionId { get; set; }
        public string NickName { get; set; }
        public string IPAddress { get; set; }
    }
}
