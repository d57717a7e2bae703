/*
 * Shows a player's pending withdrawal transactions in a popup and lets the user cancel one.
 * Tapping a row's image stores that row, then opens a confirmation popup. When that popup raises
 * PopupClose, OnConfirmCancel sends a CancelPendingRequest call built from the stored row's
 * request and transaction ids. On success it shows a toast, raises RefreshWithdrawTab and closes
 * this popup. The stored row is shared state, so OnCancelRequest must run before the confirmation
 * fires.
 */
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.Views.CommanPages;
using FenneTra.WebCall;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelWithdrawRequest : PopupPage
    {
        /// <summary>
        /// Holds the tapped row: OnCancelRequest sets it and OnConfirmCancel reads its RequestId
        /// and TransId.
        /// </summary>
        private PendingTransList ObjPendingTransList;
        /// <summary>
        /// Backs IsInProcess so XAML can bind to it; it defaults to false and flows one way to the
        /// view.
        /// </summary>
        public static readonly BindableProperty IsInProcessProperty = BindableProperty.Create(nameof(IsInProcess), typeof(bool), typeof(CancelWithdrawRequest), false, defaultBindingMode: BindingMode.OneWay);
        public bool IsPageOpen;
        ConfirmationPage ObjConfirmationPage;
        public event RefreshWithdrawTabDelegate RefreshWithdrawTab;
        public CancelWithdrawRequest(PlayerPendingTransactions ObjPendingWithdrawTrans)
        {
            // Set before InitializeComponent so XAML bindings such as IsInProcess resolve against
            // this page.
            BindingContext = this;
            InitializeComponent();
            // PendingTransList here is the list control declared in XAML, filled from the passed
            // transactions.
            PendingTransList.ItemsSource = ObjPendingWithdrawTrans.ObjPendingTransactions;
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }

        private void OnCancelRequest(object sender, EventArgs e)
        {
            try
            {
                // Cleared first; a tapped image with a null BindingContext leaves it null and no
                // confirmation opens, while a context of another type makes the cast throw and is
                // logged.
                ObjPendingTransList = null;
                Image ObjSender = (Image)sender;
                ObjPendingTransList = (PendingTransList)ObjSender.BindingContext;

                if (ObjPendingTransList != null)
                {
                    ShowConfirmationoPopup();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnCancelRequest " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        public async void ShowConfirmationoPopup()
        {

            try
            {
                // While the earlier confirmation still reports IsPageOpen true, a further tap does
                // nothing.
                if (ObjConfirmationPage != null && ObjConfirmationPage.IsPageOpen == true)
                {
                    return;
                }

                ObjConfirmationPage = new ConfirmationPage();
                ObjConfirmationPage.IsPageOpen = true;
                // Each new confirmation page gets its own subscription, so OnConfirmCancel runs
                // once per page that raises PopupClose.
                ObjConfirmationPage.PopupClose += OnConfirmCancel;
                await PopupNavigation.Instance.PushAsync(ObjConfirmationPage);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ShowConfirmationoPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        public async Task OnConfirmCancel()
        {
            try
            {
                IsInProcess = true;
                CancelPendingRequestFilter ObjFilter = new CancelPendingRequestFilter();
                ObjFilter.SkinId = App.objMainUserViewModel.SkinID;
                ObjFilter.RequestId = ObjPendingTransList.RequestId;
                ObjFilter.TransactionId = ObjPendingTransList.TransId;
                ObjFilter.NickName = App.objMainUserViewModel.UserEmail;
                ObjFilter.IPAddress = ModCommon.MyIPAddress;


                string ObjRes = await WebServiceCall.GetDataFromAPI("CancelPendingRequest", ObjFilter);
                // Success is judged only by a non-null parse result; a body of "null" or an empty
                // body deserializes to null and shows the failure toast.
                dynamic data = Newtonsoft.Json.JsonConvert.DeserializeObject<object>(ObjRes);
                if (data != null)
                {
                    CustomToast.ShortMessage("Withdrawal Request cancelled.");
                    // Raised only on success and before this popup closes, so the withdraw list
                    // can reload.
                    RefreshWithdrawTab?.Invoke();
                    ClosePopup();
                }
                else
                {
                    CustomToast.ShortMessage("Something went wrong, Please try again!!");
                }
                // Only reached when no exception is thrown; after a failure the catch hides the
                // loader.
                IsInProcess = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest OnConfirmCancel " + ex.Message.ToString() + ex.StackTrace);
                IsInProcess = false;
                CustomToast.ShortMessage("Something went wrong, Please try again!!");

            }
        }

        public void ClosePopup()
        {
            try
            {
                // Removes the page only while it is on the popup stack, so a second call does not
                // try to remove it again; the removal is not awaited.
                if (PopupNavigation.Instance.PopupStack.Contains(this))
                {
                    PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error CancelWithdrawRequest ClosePopup " + ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Marks the page as closed whenever it leaves the screen, whatever closed it.
            IsPageOpen = false;

        }


        /// <summary>
        /// Stored in the bindable property, so setting it updates any bound XAML element.
        /// </summary>
        public bool IsInProcess
        {
            get { return (bool)GetValue(IsInProcessProperty); }
            set { SetValue(IsInProcessProperty, value); }
        }
    }
}
