/*
 * A popup for the local player that shows their name and id, lists their own emoji sprites and
 * sends a tapped emoji back to the game table. The caller sets the public fields (seat, name, id)
 * before showing the page. OnAppearing copies the name and id into the view model, fills the emoji
 * list and scrolls it to the top, then starts fetching profile data in the background. Tapping an
 * emoji raises PopupCommand and then PopupClose, while the close button raises only PopupClose;
 * both then pop the top popup.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES {
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOwnProfileData : PopupPage, IDisposable {
        
        /// <summary>
        /// Sent as the second element of the EMOJI command, so it must be set before any emoji is
        /// tapped.
        /// </summary>
        public dynamic EmojiSeatNo;
        public dynamic PlayerName;
        public dynamic PlayerID;
        public dynamic EmojiLeft;
        public dynamic TimeBankLeft;
        /// <summary>
        /// OnDisappearing resets this to false, so the caller can check it to decide whether to
        /// show the page again.
        /// </summary>
        public bool IsPageOpen;
        private ProfileDataOnTable ObjProfileData;
        private SetPlayerAvatarPopup ObjSetPlayerAvatarPopup;
        private bool disposed;
        
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        
        /// <summary>
        /// This one instance is both the binding context and the source of the profile data fetch.
        /// </summary>
        private FenneTra.ViewModels.GameTables.GameTablePopupViewModel vm = new FenneTra.ViewModels.GameTables.GameTablePopupViewModel();
        private SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        
        public ShowOwnProfileData() {
            try {
                // Set before InitializeComponent so that bindings created from the XAML resolve
                // against vm straight away.
                BindingContext = vm;
                InitializeComponent();
                // Created once and reused; its own IsPageOpen flag stops OnProfileClick from
                // pushing it twice.
                ObjSetPlayerAvatarPopup = new SetPlayerAvatarPopup();
            }
            catch (Exception ex) {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup ShowOwnEmojiPopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        
        /// <summary>
        /// Because it is async void, callers cannot await it, ObjProfileData is filled only later,
        /// and any failure is swallowed.
        /// </summary>
        public async void GetProfileData() {
            try {
                ObjProfileData = await vm.GetProfileDataOnTable(App.objMainUserViewModel.UserId);
            }
            catch (Exception) {
            }
        }
        
        protected override void OnAppearing() {
            base.OnAppearing();
            try {
                GetUserProfile();
                // ToList takes a fresh copy of the shared sprite collection each time the page
                // appears.
                OwnEmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.ToList();
                // Jumps to the first item without animation, so a reopened page does not keep its
                // old scroll position.
                OwnEmojiItemList.FlowScrollTo(0, ScrollToPosition.Start, false);
                GetProfileData();
            }
            catch (Exception ex) {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnAppearing " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        
        public async void GetUserProfile() {
            try {
                // Copies whatever the caller put in the public fields; if they were never set, the
                // labels receive null.
                vm.lblUserName = PlayerName;
                vm.lblUserId = PlayerID;
            }
            catch (Exception) {
            }
        }
        
        private void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e) {
            try {
                dynamic item = e.Item;
                // Payload order is fixed: command, the seat the emoji goes to (EmojiSeatNo, set by the
                // caller), the tapped item's Key, then the own-emoji marker. Invoked before
                // closing so the table receives it while this page is still on the stack.
                PopupCommand?.Invoke(new string[] { "EMOJI", Convert.ToString(EmojiSeatNo), Convert.ToString(item.Key), "ISOWNEMOJI" });
                PopupClose?.Invoke();
                // Pops only when the popup stack is not empty, and removes the topmost popup.
                // PopAsync is not awaited.
                if (PopupNavigation.Instance.PopupStack.Count > 0) {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex) {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup Handle_EmojiItemTapped " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        
        private void OnProfileClick(object sender, EventArgs args) {
            try {
                // Only non-play-money users can open the avatar popup, and only while it is not
                // already marked open.
                if (!ModCommon.IsPlayMoneyUser && !ObjSetPlayerAvatarPopup.IsPageOpen) {
                    ObjSetPlayerAvatarPopup.IsPageOpen = true;
                    PopupNavigation.Instance.PushAsync(ObjSetPlayerAvatarPopup, true);
                }
            }
            catch (Exception) {
            }
        }
        
        private void OnBtnClosePopup(object sender, EventArgs args) {
            try {
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0) {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex) {
                ModCommon.TraceLog("Error  ShowOwnEmojiPopup OnBtnClosePopup " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        
        protected override void OnDisappearing() {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        
        protected override bool OnBackButtonPressed() {
            return false;
        }
        
        ~ShowOwnProfileData() {
            Dispose();
        }
        
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// The disposed flag turns repeated calls into no-ops. The finalizer also arrives here with
        /// disposing set to true, because it goes through Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            if (disposed) {
                return;
            }
            if (disposing) {
                handle.Dispose();
            }
            disposed = true;
        }
    }
}
