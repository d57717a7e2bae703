/*
 * Shows a popup list of the player's saved withdraw banks and hands the chosen bank back to the
 * caller through the WithdrawBankMenuCommand event. The constructor copies each dynamic saved bank
 * into a CashierViewModel.AllBanks item. BankListData, vm.WithdrawSavedBankList and the list
 * view's source all refer to that one collection. A tap marks the item as selected, fetches the
 * account details for that bank, raises the events and then closes the popup.
 */
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Cashier;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Cashier
{
    public delegate void WithdrawBankMenuCommandDelegate(List<string> MyParamList);
    public delegate void DisableAcctNumFieldWithDrawDelegate();

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BankListForWithdrawPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Each popup gets its own view model, set as BindingContext before InitializeComponent so
        /// the XAML bindings resolve against it.
        /// </summary>
        CashierViewModel vm = new CashierViewModel();
        IEnumerable<CashierViewModel.AllBanks> BankListData;
        public event WithdrawBankMenuCommandDelegate WithdrawBankMenuCommand;
        public event DisableAcctNumFieldWithDrawDelegate DisableAcctNumFieldWithDraw;
        public BankListForWithdrawPopup(dynamic savedBanks)
        {
            BindingContext = vm;
            InitializeComponent();

            ObservableCollection<CashierViewModel.AllBanks> lists = new ObservableCollection<CashierViewModel.AllBanks>();
            // Every saved bank must expose MyBankName and BankID, since they are read dynamically
            // at run time.
            foreach (var savedBank in savedBanks)
            {
                CashierViewModel.AllBanks m = new CashierViewModel.AllBanks()
                {
                    ImageOpacity1 = 1,
                    ImageOpacity2 = 0,
                    MyBankName = savedBank.MyBankName,
                    BankID = savedBank.BankID
                };
                lists.Add(m);
            }

            vm.WithdrawSavedBankList = lists;
            BankListData = vm.WithdrawSavedBankList;
            BankListView.ItemsSource = vm.WithdrawSavedBankList;
        }

        void BankItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                BankListItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankItemTapped " + ex.Message.ToString());
            }
        }

        public async void BankListItemTapped(dynamic tappedBank)
        {
            try
            {
                // All items are reset first, so only the tapped one ends up selected.
                foreach (CashierViewModel.AllBanks bank in BankListData)
                {
                    bank.ImageOpacity2 = 0;
                    bank.ImageOpacity1 = 1;
                }

                tappedBank.ImageOpacity1 = 0;
                tappedBank.ImageOpacity2 = 1;

                List<string> ArrBank = new List<string>();
                // The break keeps only the first selected item, so ArrBank holds just its name and
                // ID.
                foreach (CashierViewModel.AllBanks m in BankListData.Where(x => x.ImageOpacity2 == 1))
                {
                    ArrBank.Add(m.MyBankName);
                    ArrBank.Add(m.BankID);
                    break;
                }

                // The bank name goes to the lookup, and the reply is read as a JSON string; for
                // example "A|B" gives ArrBank = [name, ID, "A", "B"].
                string AccountDetails = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(await vm.GetPlayerWithdrawAccountDetials(ArrBank[0]).ConfigureAwait(true));
                if (!string.IsNullOrWhiteSpace(AccountDetails))
                {
                    string[] strarry;
                    strarry = AccountDetails.Split('|');
                    // Only the first two parts are used, and only when the reply has at least two;
                    // otherwise the account field stays enabled.
                    if (strarry.Length > 1)
                    {
                        ArrBank.Add(strarry[0]);
                        ArrBank.Add(strarry[1]);
                        DisableAcctNumFieldWithDraw?.Invoke();
                    }
                }


                if (ArrBank.Count > 0)
                {
                    // Subscribers receive either two or four entries, depending on whether account
                    // details were found.
                    WithdrawBankMenuCommand?.Invoke(ArrBank);

                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await PopupNavigation.Instance.PopAsync();
                    }
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message.ToString());
            }
        }


        /// <summary>
        /// Any error while closing is swallowed without logging.
        /// </summary>
        async void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {

            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returns false, so this override does not mark the back press as handled.
            return false;
        }
    }
}
