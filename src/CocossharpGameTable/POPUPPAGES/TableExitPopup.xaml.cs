/*
 * Asks the player to confirm leaving the table and reports the answer to its owner through two
 * events. OnAppearing picks the message from IsInGame, so the owner should set that flag before
 * the popup is shown. Exit raises PopupCommand with the single string "EXITTABLE" and then
 * PopupClose, while cancel and close raise only PopupClose. Each button then pops the topmost
 * popup if the popup stack is not empty, and logs any exception instead of letting it escape.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableExitPopup : PopupPage, IDisposable
    {
        /// <summary>
        /// Reset to false in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Read only in OnAppearing, so changing it while the popup is already showing does not
        /// change the message.
        /// </summary>
        public bool IsInGame = false;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;

        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public TableExitPopup()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (!IsInGame)
            {
                TableExitMessage.Text = "Are you sure want to leave the table.";
            }
            else
            {
                TableExitMessage.Text = "You are in the middle of a hand.\n Are you sure want to leave the table.";
            }
        }
        void OnBtnExit(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // The command is raised before PopupClose, so handlers see the exit request before
                // the close notice.
                PopupCommand?.Invoke(new string[] { "EXITTABLE" });

                PopupClose?.Invoke();
                // Checking the count first means PopAsync is never called on an empty popup stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnExit " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        void OnBtnCancel(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnCancel " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TableExitPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled by this page.
            return false;
        }
        //### IDISPOSABLE
        bool disposed = false;

        ~TableExitPopup()
        {
            Dispose();
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls do nothing, and the handle is released only
            // when disposing is true.
            if (disposed)
                return;

            if (disposing)
            {

                handle.Dispose();

            }

            disposed = true;
        }
    }
}
