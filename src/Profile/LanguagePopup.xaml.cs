/*
 * Lets the user pick English or Hindi, shows the choice by swapping the opacity of paired button
 * visuals, and on save writes the choice to the stored settings and switches the app's current
 * culture. The pending choice lives in this page's own profile view model, which is seeded from
 * the stored language each time the page appears, so taps change only the view model until a save
 * runs. The caller tag passed to the constructor controls extra behaviour. When it is "Settings",
 * the reset, back, save and note controls are shown, the background image is hidden, and saving
 * pushes a confirmation popup on top. Closing pops the top of the popup stack.
 */
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using System.Globalization;
using Plugin.Multilingual;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region CONSTRUCTOR
        public bool IsPageOpen;
        /// <summary>
        /// Created per popup instance and used as the binding context; its SelectedLang holds the
        /// unsaved choice.
        /// </summary>
        ViewModels.Profile.ProfilePageViewModel vm = new ViewModels.Profile.ProfilePageViewModel();
        /// <summary>
        /// Compared against "Settings" in OnAppearing and OnSaveClick; any other value keeps the
        /// default layout and skips the confirmation popup.
        /// </summary>
        string callFrom;
        public LanguagePopup(string CallFrom)
        {
            callFrom = CallFrom;
            BindingContext = vm;
            InitializeComponent();
        }
        #endregion CONSTRUCTOR
        #region Method
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Re-read from settings on every appearance, so an unsaved choice from an earlier
                // showing of this same instance is discarded.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);
                if (callFrom == "Settings")
                {
                    IconReset.IsVisible = true;
                    ImgBackgroundImagePopup.IsVisible = false;
                    LblBack.IsVisible = true;
                    lblSaveButton.IsVisible = true;
                    LblLanguageNote.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message);
            }
        }
        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }
        public void OnHindiBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("hi");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message);
            }
        }
        /// <summary>
        /// Each language has two overlapping visuals, one at opacity 0 and the other at 1. For
        /// "en", EnglishBtn goes to 0 and EnglishBtn1 to 1, while the Hindi pair is set the other
        /// way round. Any code other than "en" or "hi" changes nothing, including vm.SelectedLang,
        /// so a stored "fr" leaves the view model holding "fr".
        /// </summary>
        void SetLangTab(string lang)
        {
            try
            {
                if (lang == "en")
                {
                    EnglishBtn.Opacity = 0;
                    EnglishBtn1.Opacity = 1;
                    HindiBtn.Opacity = 1;
                    HindiBtn1.Opacity = 0;
                    vm.SelectedLang = "en";
                }
                else if (lang == "hi")
                {
                    EnglishBtn.Opacity = 1;
                    EnglishBtn1.Opacity = 0;
                    HindiBtn.Opacity = 0;
                    HindiBtn1.Opacity = 1;
                    vm.SelectedLang = "hi";
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SetLangTab " + ex.Message);
            }
        }

        #region EVENT
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // PopAsync is called only when at least one popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnBtnClosePopup " + ex.Message);
            }
        }
        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        #endregion EVENT
        #endregion Method
        public async void OnConfirm(object sender, EventArgs args)
        {
            try
            {
                // Press feedback shrinks the button to 0.6 scale and then brings it to 0.7, 100 ms
                // each; the save waits for both animations.
                await btnConfirm.ScaleTo(0.6, 100);
                await btnConfirm.ScaleTo(0.7, 100);
                OnSaveClick();
            }
            catch (Exception) { }
        }
        private void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                OnSaveClick();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + ex.Message);
            }
        }
        public async void OnSaveClick()
        {

            try
            {
                // Settings are written before the confirmation popup is pushed, so it opens with
                // the new language already stored.
                SaveLanguageSetting();
                if (callFrom == "Settings")
                {
                    await PopupNavigation.Instance.PushAsync(new ConfirmLanguageSetting(), true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnSaveClick " + ex.Message);
            }
        }
        public void SaveLanguageSetting()
        {
            try
            {
                SettingsImplementationChanges.Lang = vm.SelectedLang;
                // An empty ShowLangPopup becomes "NO" on the first save; any non-empty value is
                // kept.
                if (SettingsImplementationChanges.ShowLangPopup == "")
                { SettingsImplementationChanges.ShowLangPopup = "NO"; }
                // CultureInfo throws for an unrecognised culture name, and the catch then only
                // logs it, after Lang has already been written.
                var culture = new CultureInfo(vm.SelectedLang);
                CrossMultilingual.Current.CurrentCultureInfo = culture;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message);
            }
        }
        #region OverrideMethods
        /// <summary>
        /// Returning false leaves the back press unhandled here, so default back handling proceeds.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
        #endregion OverrideMethods
        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Reset only selects English in the view model; nothing is stored until a save
                // runs.
                SetLangTab("en");
                FenneTra.UtilityClasses.CustomToast.ShortMessage("Language settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnResetButton " + ex.Message);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

    }
}
