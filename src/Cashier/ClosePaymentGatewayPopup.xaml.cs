/*
 * A yes/no popup page where Yes removes the popup and then raises PopupClose, while No and the
 * close button only remove it. Every path goes through ClosePopup, which removes the page only
 * while IsPageOpen is true and the page is on the popup stack. OnDisappearing clears IsPageOpen
 * and drops the content.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
using TouchEffect.EventArgs;

namespace FenneTra.Views.Cashier
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePaymentGatewayPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Must be true for ClosePopup to remove the page; OnDisappearing resets it to false.
        /// </summary>
        public bool IsPageOpen;
        public event PopupCloseDelegate PopupClose = null;

        public ClosePaymentGatewayPopup()
        {
            InitializeComponent();
        }

        private async void OnBtnYes(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The popup is removed before PopupClose fires, so subscribers run after the page
                // is gone.
                await ClosePopup();
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnYes " + ex.Message.ToString());
            }
        }

        private async void OnBtnNo(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                await ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup OnBtnNo " + ex.Message.ToString());
            }
        }

        private async void OnBtnClosePopup(object sender, EventArgs args)
        {
            await ClosePopup();
        }
        public async Task ClosePopup()
        {
            try
            {
                // Both checks are needed, because removing a page that is not on the stack throws.
                if (IsPageOpen && PopupNavigation.Instance.PopupStack.Contains(this))//without it checks crashes because popup is not open
                {
                    await PopupNavigation.Instance.RemovePageAsync(this);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClosePaymentGatewayPopup-ClosePopup " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed() => false;

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
            // After the page disappears its view tree is gone, so the same instance shows no
            // content if pushed again.
            Content = null;
        }
    }
}
