using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms.Xaml;
using FenneTra.UtilityClasses;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        private ViewModels.Profile.ProfilePageViewModel vm;
        public bool IsPageOpen = false;

        /// <summary>
        /// The view model is created and bound before InitializeComponent, so the XAML bindings
        /// resolve against it as soon as the controls load.
        /// </summary>
        public GeneralSettingPopupPage()
        {
            vm = new ViewModels.Profile.ProfilePageViewModel();
            BindingContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// This reloads the stored settings every time the popup appears, so toggles changed but
        /// not saved in an earlier visit are discarded.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                vm.IsDisablePopup = SettingsImplementationChanges.IsDisablePopup;
                // Each option is shown as two overlaid buttons. The "1" button at opacity 1 means
                // the option is on, and exactly one button of each pair is kept visible.
                if (vm.IsDisablePopup)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                }
                else
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                }

                vm.IsEnableSponsor = SettingsImplementationChanges.IsEnableSponsor;
                if (vm.IsEnableSponsor)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                }
                else
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                }


                vm.IsBlockInvite = SettingsImplementationChanges.IsBlockInvite;
                if (vm.IsBlockInvite)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                }
                else
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                }

                vm.LangStatus = SettingsImplementationChanges.ShowLangPopup;
                // Only the exact string "YES" counts as on. "NO", null or any other value shows
                // the option as off.
                if (vm.LangStatus == "YES")
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                }
                else
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + Ex.Message.ToString());
            }
        }

        public void OnDisableBtnClick(object sender, System.EventArgs args)
        {
            try
            {
                // The click handlers read the current state from the button opacity, not from the
                // view model, so opacity and view model must be changed together.
                if (DisableBtn1.Opacity == 0)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                    vm.IsDisablePopup = true;
                }
                else
                {
                    DisableBtn.Opacity = 1;
                    DisableBtn1.Opacity = 0;
                    vm.IsDisablePopup = false;
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + Ex.Message.ToString());
            }
        }

        public void OnEnableSponsorBtnClick(object sender, System.EventArgs args)
        {
            try
            {
                if (EnableSponsorBtn1.Opacity == 0)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                    vm.IsEnableSponsor = true;
                }
                else
                {
                    EnableSponsorBtn.Opacity = 1;
                    EnableSponsorBtn1.Opacity = 0;
                    vm.IsEnableSponsor = false;
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnEnableSponsorBtnClick " + Ex.Message.ToString());
            }
        }

        public void OnBinvitationBtnClick(object sender, System.EventArgs args)
        {
            try
            {
                if (BinvitationBtn1.Opacity == 0)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                    vm.IsBlockInvite = true;
                }
                else
                {
                    BinvitationBtn.Opacity = 1;
                    BinvitationBtn1.Opacity = 0;
                    vm.IsBlockInvite = false;
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnBinvitationBtnClick " + Ex.Message.ToString());
            }
        }

        private void OnExitBtnClick(object sender, System.EventArgs args)
        {
            try
            {
                if (ExitBtn1.Opacity == 0)
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                    // The language prompt is stored as "YES"/"NO" text rather than a bool, to
                    // match the ShowLangPopup setting.
                    vm.LangStatus = "YES";
                }
                else
                {
                    ExitBtn.Opacity = 1;
                    ExitBtn1.Opacity = 0;
                    vm.LangStatus = "NO";
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnExitBtnClick " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// This copies the view model into the persisted settings. IsPopTable is written too,
        /// although no control on this page changes it.
        /// </summary>
        public void SaveGeneralSetting()
        {
            try
            {
                SettingsImplementationChanges.IsEnableSponsor = vm.IsEnableSponsor;
                SettingsImplementationChanges.IsDisablePopup = vm.IsDisablePopup;
                SettingsImplementationChanges.IsBlockInvite = vm.IsBlockInvite;
                SettingsImplementationChanges.IsPopTable = vm.IsPopTable;
                SettingsImplementationChanges.ShowLangPopup = vm.LangStatus;
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-SaveGeneralSetting " + Ex.Message.ToString());
            }
        }

        void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Settings are saved before the popup is popped. The pop is not awaited, so the
                // toast and the close run without waiting for each other.
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings saved successfully!!!");

                // The popup is popped only when the popup stack is not empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-Handle_TouchCompleted " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Cancel closes the popup without saving. The edits in the view model are lost, because
        /// OnAppearing reloads the stored values next time.
        /// </summary>
        void CancelHandle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        /// <summary>
        /// Reset turns every option off and saves at once, without closing the popup. Pairs that
        /// are already off are left untouched.
        /// </summary>
        public void OnResetButton(object sender, System.EventArgs args)
        {
            try
            {
                if (DisableBtn1.Opacity == 1)
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                    vm.IsDisablePopup = false;
                }

                if (BinvitationBtn1.Opacity == 1)
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                    vm.IsBlockInvite = false;
                }

                if (EnableSponsorBtn1.Opacity == 1)
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                    vm.IsEnableSponsor = false;
                }

                if (ExitBtn1.Opacity == 1)
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                    vm.LangStatus = "NO";
                }
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings Reset successfully!!!");
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnResetButton " + Ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // This flag is cleared whenever the page leaves the screen, whether it was closed by
            // save, cancel or close.
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back button to its default handling instead of consuming
            // it.
            return false;
        }
    }
}
