/*
 * Cashier popups on Rg.Plugins.Popup: the base class builds a white body with a title label and
 * adds buttons that await async actions. It closes by removing itself from the popup stack and
 * then, if asked, awaiting the PopupClose subscribers. Back-button presses are consumed and
 * background taps don't close, so neither dismisses these popups. WithdrawConfirmPopup awaits
 * PopupConfirm before closing, and when it disappears it completes its data's Result with a
 * "Cancelled" transaction unless Result was already completed. BankListPopup hands the tapped bank
 * to its handlers and closes without raising PopupClose.
 */
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using FenneTra.Models;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.Cashier
{
    public delegate Task PopupCloseDelegate();
    public delegate void RefreshWithdrawTabDelegate();
    public delegate void SelectDepositBankMenuCommandDelegate(dynamic objAllBanks);

    // A cashier popup: a title, a body and its buttons; Close removes it once.
    public class CashierPopup : PopupPage
    {
        public bool IsPageOpen;
        public event PopupCloseDelegate PopupClose;
        protected readonly StackLayout Body = new StackLayout { Padding = 20, BackgroundColor = Color.White, VerticalOptions = LayoutOptions.Center };

        protected CashierPopup(string title)
        {
            CloseWhenBackgroundIsClicked = false;
            Body.Children.Add(new Label { Text = title, FontSize = 22 });
            Content = Body;
        }

        protected Button AddButton(string text, System.Func<Task> action)
        {
            var button = new Button { Text = text };
            button.Clicked += async (s, e) => await action();
            Body.Children.Add(button);
            return button;
        }

        protected async Task Close(bool raise)
        {
            // The Contains check lets Close run twice, e.g. after a double tap, without removing a
            // page that is already off the stack; PopupClose is still raised on each call that has
            // raise set.
            if (PopupNavigation.Instance.PopupStack.Contains(this)) await PopupNavigation.Instance.RemovePageAsync(this);
            if (raise && PopupClose != null) await PopupClose();
        }

        protected override bool OnBackButtonPressed() => true;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }

    // Shows the server's withdrawal conditions; Confirm raises PopupConfirm, either button closes it with PopupClose.
    public class WithdrawConfirmPopup : CashierPopup
    {
        public event PopupCloseDelegate PopupConfirm;
        readonly WithdrawConditionsData data;

        public WithdrawConfirmPopup(WithdrawConditionsData ConfirmData) : base("Confirm withdrawal")
        {
            data = ConfirmData;
            Body.Children.Add(new Label { Text = $"Amount: {data.Amount:n0}\nBank: {data.BankName}\nAccount: {data.AccountNo}\n{data.Conditions}" });
            AddButton("Confirm", async () =>
            {
                // Confirm handlers are awaited first, so the popup stays up while they run.
                if (PopupConfirm != null) await PopupConfirm();
                await Close(true);
            });
            AddButton("Cancel", () => Close(true));
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // TrySetResult leaves an already completed Result alone, so an outcome set by a
            // confirm handler survives; otherwise awaiters get STATUS "Cancelled", including after
            // Cancel.
            data.Result.TrySetResult(new BankTransaction { STATUS = "Cancelled" });
        }
    }

    // Asks "Are you sure?"; only Yes raises PopupClose.
    public class ConfirmationPage : CashierPopup
    {
        public ConfirmationPage() : base("Are you sure?")
        {
            AddButton("Yes", () => Close(true));
            AddButton("No", () => Close(false));
        }
    }

    // The banks a deposit can be paid from; a tap hands the bank to SelectDepositBankMenuCommand.
    public class BankListPopup : CashierPopup
    {
        public event SelectDepositBankMenuCommandDelegate SelectDepositBankMenuCommand;
        /// <summary>
        /// Each bank item needs a MyBankName property for the cell text.
        /// </summary>
        public readonly ListView BankListView = new ListView { ItemTemplate = new DataTemplate(() => { var c = new TextCell(); c.SetBinding(TextCell.TextProperty, "MyBankName"); return c; }) };

        public BankListPopup(object BankList, string CallFrom) : base("Select bank")
        {
            BankListView.ItemsSource = (IEnumerable)BankList;
            BankListView.ItemTapped += async (s, e) =>
            {
                SelectDepositBankMenuCommand?.Invoke(e.Item);
                await Close(false);
            };
            Body.Children.Add(BankListView);
            AddButton("Close", () => Close(false));
        }
    }
}
