/*
 * Password-change popup whose layout comes from XAML and whose fields bind to a
 * ProfilePageViewModel. Each of the three password entries has an eye pair that switches its text
 * between hidden and shown. The new password's length sets a note colour in the view model as the
 * user types. Save validates locally, asks the view model to change the password, shows the server
 * message and, on success, stores the new password in the shared user model and closes.
 */
using System;
using FenneTra.NativeControls;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Profile;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace FenneTra.Views.Profile
{
    // Change password: the current one, the new one twice (6-12 characters); the server keeps the new one.
    public partial class Changepassword : PopupPage
    {
        public bool IsPageOpen;
        /// <summary>
        /// Set as BindingContext before InitializeComponent, so the XAML bindings attach to this
        /// instance from the start.
        /// </summary>
        readonly ProfilePageViewModel vm = new ProfilePageViewModel();
        Label lblChangePass, lblchngpassnote1, lblchngpassnote2, lblchngpassnote3;
        Image ImgClosePopup, EyeOn, EyeOff, EyeOn1, EyeOff1, EyeOn2, EyeOff2, ImgFooterBG;
        NativeEntry EntryCurrentPass, EntryNewpass, EntryConpass;
        Views.ActionButton.SubmitImage LblBack, lblSaveButton;

        public Changepassword()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        void OnTapCurrentPass(object sender, EventArgs args) => ToggleEye(EyeOn, EyeOff, EntryCurrentPass);
        void OnTapNewpass(object sender, EventArgs args) => ToggleEye(EyeOn1, EyeOff1, EntryNewpass);
        void OnTapConpass(object sender, EventArgs args) => ToggleEye(EyeOn2, EyeOff2, EntryConpass);

        // The open eye shows while the text is hidden; a tap shows the text and the closed eye, and back.
        static void ToggleEye(Image eyeOn, Image eyeOff, NativeEntry entry)
        {
            // hidden refers to the open eye, not the text. Example: with the text shown,
            // eyeOn.Opacity is 0, so hidden is true; the tap sets eyeOn to 1, eyeOff to 0 and
            // IsPassword to true, hiding the text again.
            var hidden = eyeOn.Opacity == 0;
            eyeOn.Opacity = hidden ? 1 : 0;
            eyeOff.Opacity = hidden ? 0 : 1;
            entry.IsPassword = hidden;
        }

        // The note under the new password turns green once its length is allowed.
        void Newpass_TextChanged(object sender, TextChangedEventArgs e)
        {
            var length = e.NewTextValue?.Length ?? 0;
            // Example: empty text gives grey (169,169,169), 5 characters red, 8 light green and 13
            // red. This is the same 6 to 12 range UpdatePassword enforces, and a null text counts
            // as empty.
            vm.strPasswordColor = length == 0 ? Color.FromRgb(169, 169, 169) : length >= 6 && length <= 12 ? Color.LightGreen : Color.Red;
        }

        async void UpdatePassword(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                string message = null;
                // Checks run in order and only the first failure is shown. For example, a
                // 5-character new password that also differs from the confirmation reports only
                // the length.
                if (string.IsNullOrEmpty(vm.Obj_CurrentPassword) || string.IsNullOrEmpty(vm.Obj_NewPassword) || string.IsNullOrEmpty(vm.Obj_ConfirmPassword))
                    message = "Please enter all the passwords";
                else if (vm.Obj_NewPassword.Length < 6 || vm.Obj_NewPassword.Length > 12)
                    message = "Password must be 6-12 characters";
                else if (vm.Obj_NewPassword != vm.Obj_ConfirmPassword)
                    message = "New password and confirm password do not match";
                if (message != null)
                {
                    CustomToast.ShortMessage(message);
                    return;
                }
                // Disabled while the request runs so repeated taps do not send it twice; the catch
                // re-enables it if the call throws.
                lblSaveButton.IsEnabled = false;
                var reply = await vm.ChangePassword();
                lblSaveButton.IsEnabled = true;
                CustomToast.ShortMessage((string)reply["Message"]);
                if ((bool)reply["Status"])
                {
                    // The shared user model keeps the new password only after the server's Status
                    // is true.
                    App.objMainUserViewModel.Password = vm.Obj_NewPassword;
                    await PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                lblSaveButton.IsEnabled = true;
                ModCommon.TraceLog("Error Changepassword-UpdatePassword " + ex.Message);
            }
        }

        /// <summary>
        /// Cancel reuses the close handler, so both routes behave the same.
        /// </summary>
        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args) => OnBtnClosePopup(sender, args);

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Pops whichever popup is on top rather than this page specifically, and does nothing
            // when the stack is empty.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed() => false;
    }
}
