/*
 * Code-behind for a modal registration page that binds a LoginViewModel and mirrors its
 * IsAcceptPrivacyPolicy flag with two overlaid accept images, while two eye images toggle password
 * masking. The view model drives the page through two events: RegisterSuccess closes the modal,
 * and ShowHideRegistrationLoader shows or hides a loader overlay for the "REGISTERCLICK" name.
 * Handlers catch exceptions and log them with ModCommon.TraceLog.
 */
using System;
using FenneTra.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.IPhone
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IPhoneRegister : ContentPage
    {
        //LoginViewModel
        private ViewModels.LoginViewModel vm = new ViewModels.LoginViewModel();
        public IPhoneRegister()
        {
            // Starts the policy as not accepted before binding, so the form begins in the
            // unaccepted state.
            vm.IsAcceptPrivacyPolicy = false;
            BindingContext = vm;

            // BindingContext is set first, so the XAML bindings resolve against vm as the elements
            // are created.
            InitializeComponent();

            // Subscribed after InitializeComponent because both handlers touch named XAML
            // elements, which are null before it runs.
            vm.RegisterSuccess += () => OnRegisterSuccess();
            vm.ShowHideRegistrationLoader += (LoaderName,  IsShow) => ShowPageLoders(LoaderName, IsShow);
        }

        #region  Utility
        void ShowToastMessage(string msg)
        {
            // Marshals the toast onto the main thread so callers on background threads can use it.
            Device.BeginInvokeOnMainThread(() => {
                CustomToast.ShortMessage(msg);
            });
        }
        void OnBtnClose(object sender, EventArgs args)
        {
            try
            {
                this.Navigation.PopModalAsync();
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnBtnClose " + e.Message.ToString());
            }
        }
        public void OnAcceptBtnClick(object sender, EventArgs args)
        {
            try
            {
                // AcceptBtn1's opacity holds the toggle state: 0 means unaccepted, so a tap shows
                // AcceptBtn1, hides AcceptBtn and sets the flag true, and the next tap reverses
                // all three.
                if (AcceptBtn1.Opacity == 0.0)
                {
                    AcceptBtn1.Opacity = 1.0;
                    AcceptBtn.Opacity = 0.0;
                    vm.IsAcceptPrivacyPolicy = true;
                }
                else
                {
                    AcceptBtn.Opacity = 1.0;
                    AcceptBtn1.Opacity = 0.0;
                    vm.IsAcceptPrivacyPolicy = false;
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptBtnClick " + e.Message.ToString());
            }
        }
        public void OnAcceptLableClick(object sender, EventArgs args)
        {
            try
            {
                var view = new CommanPages.ProfileWebView("TermsOfServices");
                // Shows the terms page as a popup layered over this modal page.
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(view);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnAcceptLableClick " + e.Message.ToString());
            }
        }
        public void OnRegisterSuccess()
        {
            try
            {
                // Closes the modal without animation.
                this.Navigation.PopModalAsync(false);
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnRegisterSuccess " + e.Message.ToString());
            }
        }
        void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // RegPassword is null until any text is typed; the length is 0 then.
                int textLength = vm.RegPassword?.Length ?? 0;
                // EyeOn hidden means the text is currently shown, so this tap masks it and shows
                // EyeOn, while the else branch unmasks it.
                if (EyeOn.Opacity == 0.0)
                {
                    EyeOn.Opacity = 1.0;
                    EyeOff.Opacity = 0.0;
                    txt_Password.IsPassword = true;
                }
                else
                {
                    EyeOn.Opacity = 0.0;
                    EyeOff.Opacity = 1.0;
                    txt_Password.IsPassword = false;
                }
                // Places the cursor at the end after IsPassword changes; for a 6-character
                // password this sets position 6.
                txt_Password.CursorPosition = textLength;
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error IPhoneRegister-OnTapPass " + e.Message.ToString());
            }
        }
        public async void ShowPageLoders(string LoderName, bool IsShow)
        {
            try
            {
                // Only this loader name is handled, and any other name is ignored.
                if (LoderName == "REGISTERCLICK")
                {
                    if (IsShow)
                    {
                        LoderRegisterParent.IsVisible = true;
                        PageRegisterLoder.IsRunning = true;
                        // The overlay is shown first, then the button pulses to 0.95 scale for 100
                        // ms and back over another 100 ms, about 200 ms of press feedback.
                        await Btn_RegisterUser.ScaleTo(0.95, 100);
                        await Btn_RegisterUser.ScaleTo(1, 100);
                    }
                    else
                    {
                        LoderRegisterParent.IsVisible = false;
                        PageRegisterLoder.IsRunning = false;
                    }
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error Register-ShowPageLoders " + e.Message);
            }
        }
        #endregion
    }
}
