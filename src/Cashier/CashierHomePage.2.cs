namespace FenneTra.Views.Cashier
{
    using System;
#pragma warning disable XAOBS001 // Conversion from object to List is not supported by XamlC, you should specify another type to convert to.
    using System.Collections.Generic;
#pragma warning restore XAOBS001 // Conversion from object to List is not supported by XamlC, you should specify another type to convert to.
    using System.Linq;
    using System.Threading.Tasks;
    using FenneTra.UtilityClasses;
    using FenneTra.Views.ActionButton;
    using FenneTra.Views.CommanPages;
    using Scanbot.Forms;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Definition for the CashierHomePage type.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// Loads the page layout at runtime and looks up its named elements.
        /// </summary>
        private void __InitComponentRuntime()
        {
#pragma warning disable CS0612 // Type or member is obsolete
            Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(FenneTra.Views.Cashier.CashierHomePage));
            GlobalGrid = this.FindByName<Xamarin.Forms.Grid>(nameof(GlobalGrid));
            MenuGrid = this.FindByName<Xamarin.Forms.Grid>(nameof(MenuGrid));
            ImgWithdraw = this.FindByName<Xamarin.Forms.Image>(nameof(ImgWithdraw));
            WithdrawBox = this.FindByName<Xamarin.Forms.Image>(nameof(WithdrawBox));
            ImgProfile = this.FindByName<Xamarin.Forms.Image>(nameof(ImgProfile));
            DashboardBox = this.FindByName<Xamarin.Forms.Image>(nameof(DashboardBox));
            ImgAddBank = this.FindByName<Xamarin.Forms.Image>(nameof(ImgAddBank));
            AddBankBox = this.FindByName<Xamarin.Forms.Image>(nameof(AddBankBox));
            TabTitle = this.FindByName<Xamarin.Forms.Label>(nameof(TabTitle));
            DepositListCollectionView = this.FindByName<Xamarin.Forms.CollectionView>(nameof(DepositListCollectionView));
            WithdrawMoney = this.FindByName<Xamarin.Forms.ScrollView>(nameof(WithdrawMoney));
            BtnWithdraw = this.FindByName<Xamarin.Forms.Image>(nameof(BtnWithdraw));
            LblWBank = this.FindByName<Xamarin.Forms.Label>(nameof(LblWBank));
            LblAccountNumber = this.FindByName<Xamarin.Forms.Label>(nameof(LblAccountNumber));
            LblIconWithdraw = this.FindByName<Xamarin.Forms.Image>(nameof(LblIconWithdraw));
            lblEnterAmount = this.FindByName<FenneTra.NativeControls.NativeEntry>(nameof(lblEnterAmount));
            txtAccountNumber = this.FindByName<FenneTra.NativeControls.NativeEntry>(nameof(txtAccountNumber));
            txtAccountHoldName = this.FindByName<FenneTra.NativeControls.NativeEntry>(nameof(txtAccountHoldName));
            BtnWithdrawMoney = this.FindByName<FenneTra.Views.ActionButton.SubmitImage>(nameof(BtnWithdrawMoney));
            KYCDocument = this.FindByName<Xamarin.Forms.ScrollView>(nameof(KYCDocument));
            lblkycomplete = this.FindByName<Xamarin.Forms.Label>(nameof(lblkycomplete));
            UploadDocuments = this.FindByName<Xamarin.Forms.Grid>(nameof(UploadDocuments));
            KYCMessageLbl = this.FindByName<Xamarin.Forms.Label>(nameof(KYCMessageLbl));
            kycButton = this.FindByName<Xamarin.Forms.Image>(nameof(kycButton));
            AddKycImage = this.FindByName<Xamarin.Forms.Image>(nameof(AddKycImage));
            KYCButtonLbl = this.FindByName<Xamarin.Forms.Label>(nameof(KYCButtonLbl));
            BankDetails = this.FindByName<Xamarin.Forms.ScrollView>(nameof(BankDetails));
            lblAccountName = this.FindByName<Xamarin.Forms.Label>(nameof(lblAccountName));
            lblAccountNumber = this.FindByName<Xamarin.Forms.Label>(nameof(lblAccountNumber));
            lblBankName = this.FindByName<Xamarin.Forms.Label>(nameof(lblBankName));
            ImgSelctBank = this.FindByName<Xamarin.Forms.Image>(nameof(ImgSelctBank));
            TextSelectBnkName = this.FindByName<Xamarin.Forms.Label>(nameof(TextSelectBnkName));
            UploadDocumentsOnBackDetails = this.FindByName<Xamarin.Forms.Grid>(nameof(UploadDocumentsOnBackDetails));
            lblFirstAddBankReq = this.FindByName<Xamarin.Forms.Label>(nameof(lblFirstAddBankReq));
            OnBankDetailsImg = this.FindByName<Xamarin.Forms.Image>(nameof(OnBankDetailsImg));
            AddBnkImage = this.FindByName<Xamarin.Forms.Image>(nameof(AddBnkImage));
            LblOnBankDetails = this.FindByName<Xamarin.Forms.Label>(nameof(LblOnBankDetails));
            this.Profile = this.FindByName<Xamarin.Forms.ScrollView>(nameof(Profile));
            BG_PlayerAvatar = this.FindByName<Xamarin.Forms.Image>(nameof(BG_PlayerAvatar));
            PlayerAvatar = this.FindByName<Xamarin.Forms.Image>(nameof(PlayerAvatar));
            lblCash = this.FindByName<Xamarin.Forms.Label>(nameof(lblCash));
            lblVIPPoints = this.FindByName<Xamarin.Forms.Label>(nameof(lblVIPPoints));
            lblHandsPlayed = this.FindByName<Xamarin.Forms.Label>(nameof(lblHandsPlayed));
            lblAgent = this.FindByName<Xamarin.Forms.Label>(nameof(lblAgent));
            lblYourIP = this.FindByName<Xamarin.Forms.Label>(nameof(lblYourIP));
            lblCredits = this.FindByName<Xamarin.Forms.Label>(nameof(lblCredits));
            lblAvailCredit = this.FindByName<Xamarin.Forms.Label>(nameof(lblAvailCredit));
            lblTotalCredit = this.FindByName<Xamarin.Forms.Label>(nameof(lblTotalCredit));
            lblCreditATable = this.FindByName<Xamarin.Forms.Label>(nameof(lblCreditATable));
            lblHistory = this.FindByName<Xamarin.Forms.Label>(nameof(lblHistory));
            HistoryList = this.FindByName<Xamarin.Forms.ListView>(nameof(HistoryList));
            AddBank = this.FindByName<Xamarin.Forms.ScrollView>(nameof(AddBank));
            EntryAccountName = this.FindByName<FenneTra.NativeControls.NativeEntry>(nameof(EntryAccountName));
            EntryAccountNumber = this.FindByName<FenneTra.NativeControls.NativeEntry>(nameof(EntryAccountNumber));
            EntryIFSC = this.FindByName<FenneTra.NativeControls.NativeEntry>(nameof(EntryIFSC));
            Lblsave = this.FindByName<Xamarin.Forms.Label>(nameof(Lblsave));
            lblAdBankNote = this.FindByName<Xamarin.Forms.Label>(nameof(lblAdBankNote));
            AddBankLoder = this.FindByName<Xamarin.Forms.ActivityIndicator>(nameof(AddBankLoder));
            AddBankHideFrame = this.FindByName<Xamarin.Forms.Grid>(nameof(AddBankHideFrame));
            StatusMessage = this.FindByName<Xamarin.Forms.Label>(nameof(StatusMessage));
            PageLoader = this.FindByName<FenneTra.Views.CommanPages.LoadingPage>(nameof(PageLoader));
            TabPageLoder = this.FindByName<Xamarin.Forms.ActivityIndicator>(nameof(TabPageLoder));
#pragma warning restore CS0612 // Type or member is obsolete
        }

        /// <summary>
        /// This method will hide all the tabs.
        /// </summary>
        private async Task HideAllTabs()
        {
            try
            {
                // Each tab is hidden through a one-tick animation instead of a direct assignment,
                // so the change to IsVisible lands on the animation loop rather than immediately;
                // a tab shown right after this call could be hidden again when the animation
                // fires.
                DepositListCollectionView.Animate("HIDETAB1", new Animation(v => DepositListCollectionView.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                WithdrawMoney.Animate("HIDETAB2", new Animation(v => WithdrawMoney.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                KYCDocument.Animate("HIDETAB3", new Animation(v => KYCDocument.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                UploadDocuments.Animate("HIDETAB4", new Animation(v => UploadDocuments.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                BankDetails.Animate("HIDETAB5", new Animation(v => BankDetails.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                UploadDocumentsOnBackDetails.Animate("HIDETAB6", new Animation(v => UploadDocumentsOnBackDetails.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                Profile.Animate("HIDETAB7", new Animation(v => Profile.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                AddBank.Animate("HIDETAB8", new Animation(v => AddBank.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                AddBankHideFrame.Animate("HIDETAB9", new Animation(v => AddBankHideFrame.IsVisible = false, 0, 1), 1, 1, Easing.Linear);
                // The two highlight boxes are only faded to zero opacity, not hidden, so they keep
                // their place in the layout.
                AddBankBox.Opacity = 0;
                DashboardBox.Opacity = 0;
            }
            catch (Exception ex)
            {
                // Any failure is only logged, so a partly hidden set of tabs is possible and the
                // caller is not told.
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
                // The cast throws when the argument is not an AllBanks instance; the catch below
                // then logs it and SelectedBank keeps its previous value.
                var ViewModelData = vm;
                ViewModelData.SelectedBank = (FenneTra.ViewModels.Cashier.CashierViewModel.AllBanks)objAllBanks;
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
                // Only the first element of each list is used; an empty list makes First throw,
                // which is logged and leaves the form unchanged.
                vm.SelectedBankName = objCommandParameter.First();
                // BankIndex is set before the detail lookups, so an index outside objdetails
                // throws after SelectedBankName and BankIndex have already changed and before any
                // detail field is filled.
                vm.BankIndex = Index.First();
                // Every field below reads the same saved entry, so the form always shows one
                // bank's details together when no exception occurs.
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
                // Expected layout: bank name, code, then optionally account number and account
                // name; fewer than two entries throws here and is logged.
                vm.SavedBankName = objBankDetails[0];
                vm.WithdrawIFSCCode = objBankDetails[1];
                // A list of exactly three entries passes this check and then fails on index 3; the
                // account number is already set when that happens.
                if (objBankDetails.Count > 2)
                {
                    vm.BankAccountNumber = objBankDetails[2];
                    vm.BankAccountName = objBankDetails[3];
                }
                else
                {
                    // With only name and code supplied, the account fields are cleared so no
                    // values from a previously chosen bank stay on the form.
                    vm.BankAccountNumber = string.Empty;
                    vm.BankAccountName = string.Empty;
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
        private async void OnBankDetails()
        {
            try
            {
                // The three tap targets are disabled while the tab is switched so a second tap
                // cannot start the same action twice.
                OnBankDetailsImg.IsEnabled = false;
                LblOnBankDetails.IsEnabled = false;
                AddBnkImage.IsEnabled = false;
                // Saved banks are capped at three: a count of 0, 1 or 2 opens the add-bank tab, 3
                // or more only shows the toast.
                if (vm.BankListCount < 3)
                {
                    SetTabs("ADDBANK");
                }
                else
                {
                    CustomToast.ShortMessage("You can add only maximum three banks..");
                }

                // If SetTabs throws, control jumps to the catch and these controls stay disabled.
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
        private async void OnTapSelectBank()
        {
            try
            {
                // The inner try only covers scheduling the work; exceptions thrown inside the
                // main-thread action run later and are not caught by either block here.
                try
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // Tab-separated command ending in a newline: command name, user email,
                        // skin id. The credit info request is sent right after so the displayed
                        // balance can be refreshed.
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("REFILLPLAYMONEY\t" + App.objMainUserViewModel.UserEmail + "\t" + App.objMainUserViewModel.SkinID.ToString() + "\n"));
                        App.objMainUserViewModel.objAsyncSocketClient.SendCommand.Execute(String.Format("CREDITINFO\n"));
                        // The toast is shown as soon as the commands are queued; it does not wait
                        // for any reply from the server.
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
                ModCommon.TraceLog("Error Cashier-OnTapSelectBank " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Closing the email popup only returns to the remembered tab when the email is now
        /// verified; otherwise the page stays where it is.
        /// </summary>
        private async Task Email_PopupCloseCommand()
        {
            try
            {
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

        /// <summary>
        /// Resets the withdrawal form once the confirmation popup closes so the amount and password
        /// are not left on screen for the next withdrawal.
        /// </summary>
        private async Task WithdrawConfirmation_PopupClose()
        {
            try
            {
                vm.WithdrawAmount = "";
                vm.Password = "";
                // Placeholder texts shown when no bank is chosen; they are restored here rather
                // than cleared to empty.
                vm.SavedBankName = "Банк сонгох";
                vm.SavedAccountNumber = "***************";
                vm.WithdrawAcctNo = "";
                vm.WithdrawIFSCCode = "";
                vm.WithdrawMsg = "";
                // The message and loader flags are turned off last, after all form fields have
                // been reset.
                vm.IsShowWithdrawMsg = false;
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-WithdrawConfirmation_PopupClose " + ex.Message.ToString());
            }
        }
    }
}
