using Newtonsoft.Json;
using FenneTra.Models;
using FenneTra.NativeControls;
using FenneTra.Services;
using FenneTra.Services.Cashier;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Cashier;
using FenneTra.ViewModels.Configuration;
using FenneTra.Views.CocossharpGameTable.POPUPPAGES;
using Rg.Plugins.Popup.Services;
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using TouchEffect.Controls;
using TouchEffect.EventArgs;
using TouchEffect.Utils;
using Xamarin.Forms;

namespace FenneTra.Views.Cashier
{
    public partial class CashierHomePage : global::Xamarin.Forms.ContentPage
    {
        public async void OnButtonSaveBank(object sender, EventArgs args)
        {
            try
            {
                // Disabled before the await so repeated taps cannot start a second transfer while
                // one is in flight. Every exit path below sets it back to true.
                vm.IsAllowP2PTransfer = false;
                
                    BankTransaction bankTransaction = await vm.SubmitPlayerToPlayerTransfer();
                    // Success is recognised only by this exact STATUS text. Any other value,
                    // including a different spelling, takes the failure branch and re-enables the
                    // button at once.
                    if (bankTransaction.STATUS == "Succesfull")
                    {
                        CustomToast.ShortMessage("Transaction done successfully with ReferenceId " + bankTransaction.REFERENCE);
                        vm.OpponentPlayerName = string.Empty;
                        vm.OpponentPlayerChips = 0;
                        vm.TransferComments = string.Empty;
                    // Keeps the transfer button disabled for five seconds after a success, so the
                    // same transfer cannot be resubmitted straight away.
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
                ModCommon.TraceLog("Error Cashier-OnButtonSaveBank " + ex.Message);
            }
        }

        public async void OnKYCButton(object sender, EventArgs args)
        {
            try
            {
                // These controls stay disabled while the popup is pushed or the tab is switched,
                // so repeated taps do nothing.
                kycButton.IsEnabled = false;
                KYCButtonLbl.IsEnabled = false;
                AddKycImage.IsEnabled = false;

                // The upload popup opens only when BankStatus is "Y" and at most three banks are
                // listed. Otherwise the user is sent to the add-bank tab when BankStatus is "N" or
                // fewer than three banks exist.
                if (vm.BankStatus == "Y" && vm.BankListCount <= 3)
                {
                    UploadKYCDocument popup = new UploadKYCDocument(vm.KYCStatus);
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

                kycButton.IsEnabled = true;
                KYCButtonLbl.IsEnabled = true;
                AddKycImage.IsEnabled = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-Oncontrol3Popup " + ex.Message);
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
                // The loader is shown and the button disabled before the server call. Both the
                // failure branch and the catch clear them again.
                vm.IsShowLoadrPage = true;
                vm.IsAllowWithdraw = false;

               
                    BankTransaction bankTransaction = await vm.CheckWithdrawCriteria();
                    // The withdrawal is treated as successful only when STATUS matches this exact
                    // text. Anything else is reported as a failure, with STATUS shown to the user.
                    if (bankTransaction.STATUS == "Successfull")
                    {
                        CustomToast.ShortMessage("Withdraw done successfully with ReferenceId " + bankTransaction.REFERENCE);
                        vm.DepositAmount = string.Empty;
                        lblEnterAmount.Text = "";
                    // Keeps the withdraw button disabled for five seconds after a success, to stop
                    // a repeated withdrawal.
                    await Task.Delay(TimeSpan.FromSeconds(5));
                    vm.IsAllowWithdraw = true;
                }
                else
                    {
                    CustomToast.ShortMessage("Withdraw failed " + Environment.NewLine + bankTransaction.STATUS);
                    vm.IsAllowWithdraw = true;
                }
                // On success this line runs only after the five-second delay, so the loader stays
                // visible during that delay.
                vm.IsShowLoadrPage = false;
            }
            catch (Exception ex)
            {
                vm.IsAllowWithdraw = true;
                vm.IsShowLoadrPage = false;
                ModCommon.TraceLog("Error Cashier-OnWithdrawMoney " + ex.Message);
            }
        }

        async void OnBtnPendingRequest(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (vm.IsPendingReqTransExists)
                {
                    // Guards against stacking a second cancel popup while one is already open.
                    if (ObjCancelWithdrawRequest != null && ObjCancelWithdrawRequest.IsPageOpen)
                    {
                    }
                    else
                    {
                        ObjCancelWithdrawRequest = new CancelWithdrawRequest(vm.ObjPendingWithdrawTrans);
                        ObjCancelWithdrawRequest.IsPageOpen = true;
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
            // After a cancellation the page returns to the withdraw tab and reloads the gateway
            // notes.
            SetTabs("WITHDRAW");
            GetPaymentgatewayNotes();
        }

        async void OnShowWithdrawConfirmPopup(WithdrawConditionsData ConfirmData)
        {
            try
            {
                // The IsPageOpen flag stops a second confirmation popup from being pushed while
                // one is showing.
                if (ObjWithdrawConfirmPopup != null && ObjWithdrawConfirmPopup.IsPageOpen)
                {
                }
                else
                {
                    ObjWithdrawConfirmPopup = new WithdrawConfirmPopup(ConfirmData);
                    ObjWithdrawConfirmPopup.IsPageOpen = true;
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
                await vm.ShowBankList();

                BankListPopup popup = new BankListPopup(vm.AllBankList,"CallFromSelectDepositBank");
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
                    BtnWithdraw.IsEnabled = false;
                    LblWBank.IsEnabled = false;
                    LblAccountNumber.IsEnabled = false;
                    LblIconWithdraw.IsEnabled = false;

                    // The returned list is stored, but the popup is built from vm.SavedBankList.
                    _BankDetailList = await vm.GetBankDetails();
                    BankListForWithdrawPopup popup = new BankListForWithdrawPopup(vm.SavedBankList);
                    popup.WithdrawBankMenuCommand += LoadWithdrawBankMenuSlide;
                    popup.DisableAcctNumFieldWithDraw += DisableAcctNumFieldWithDraw;
                    await PopupNavigation.Instance.PushAsync(popup, true);

                    BtnWithdraw.IsEnabled = true;
                    LblWBank.IsEnabled = true;
                    LblAccountNumber.IsEnabled = true;
                    LblIconWithdraw.IsEnabled = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-ForWithdrawBank " + ex.Message);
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
                        // The cropper callback may arrive off the UI thread, so view-model updates
                        // that drive bindings are moved onto the main thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            try
                            {
                                // Only Android runs the size check and takes the file name from
                                // the path. iOS accepts any size and uses a fixed name.
                                if (Device.RuntimePlatform == "Android")
                                {
                                    double fileLength = File.ReadAllBytes(imageFile).Length;

                                    if (GetFileSize(fileLength))
                                    {
                                        vm.BankDocImg = ImageSource.FromFile(imageFile);

                                        string[] words = imageFile.Split('/');
                                        // The last path segment is the file name. For
                                        // "/a/b/doc.jpg" it is "doc.jpg".
                                        vm.BankDocPathName = words[words.Length - 1];

                                        vm.BankDocImageArray = File.ReadAllBytes(imageFile);
                                    }
                                }
                                else if (Device.RuntimePlatform == "iOS")
                                {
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
                // Restores the placeholder image shown when no document is attached.
                vm.BankDocImg = (ImageSource)"AddFiles.png";

                if (vm.BankDocImageArray != null)
                {
                    // Zeroes the existing image bytes in place. The array keeps its length and is
                    // not set to null.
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
        }

        public async Task CheckPendingWithdrawRequests()
        {
            try
            {
                // Reset first, so the flag reflects only the result of this fetch.
                vm.IsPendingReqTransExists = false;
                await vm.GetPendingWithdrawRequest();
                if (vm.IsPendingReqTransExists)
                {
                    vm.IsShowPendingWithdrawReqBtn = true;

                    // With a pending request, the withdraw button shrinks to column 2 to make room
                    // for the pending-request button. Otherwise it spans all three columns.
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

        public bool GetFileSize(double legnth)
        {
            // Starts as valid, so if the check throws, the file is still accepted.
            bool isValid = true;
            try
            {
                // Files smaller than MaxLength skip the ratio check and are always accepted.
                if (legnth >= MaxLength)
                {
                    // The ratio is formatted to at most two decimals before converting back, so it
                    // is compared as rounded. With a length of 3.456 times MaxLength, "3.46"
                    // becomes 3.46, which is greater than 3 and is rejected.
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
                ModCommon.TraceLog("Error Cashier-GetFileSize " + ex.Message);
            }

            return isValid;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Subscriptions are removed when the page leaves the screen, so these messages are not
            // handled after that.
            MessagingCenter.Unsubscribe<App>(Application.Current, "GetDocumentsStatus");
            MessagingCenter.Unsubscribe<App>(Application.Current, "GetBankDetails");
        }

    }
}
