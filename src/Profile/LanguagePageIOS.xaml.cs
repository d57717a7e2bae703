/*
 * Lets the user choose English or Hindi and applies that choice across the app. Each time the page
 * appears, the stored language seeds the view model's SelectedLang and the button highlight. The
 * language buttons and reset change only SelectedLang and the highlight. Nothing is stored until
 * OnConfirm or the touch handler calls OnSaveClick, which writes the setting, switches the culture
 * and replaces the main page. Each handler catches and logs its own exceptions.
 */
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Profile;
using Plugin.Multilingual;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguagePageIOS : ContentPage
    {
        string callFrom;
        public bool IsPageOpen = false;
        ProfilePageViewModel vm;

        public LanguagePageIOS(string CallFrom)
        {
            callFrom = CallFrom;
            // The view model is bound before InitializeComponent, so the XAML bindings already
            // have their context when they are created.
            vm = new ProfilePageViewModel();
            this.BindingContext = vm;
            NavigationPage.SetHasNavigationBar(this, false);
            InitializeComponent();
        }

        #region OVERRIDE METHODS

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Reloading the stored language on every appearance discards any choice from an
                // earlier visit that was never saved.
                vm.SelectedLang = SettingsImplementationChanges.Lang;
                SetLangTab(vm.SelectedLang);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnAppearing " + ex.Message.ToString());
            }
        }

        #endregion OVERRIDE METHODS

        #region EVENTS

        public void OnEnglishBtnClick(object sender, EventArgs args)
        {
            try
            {
                SetLangTab("en");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message.ToString());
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
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + ex.Message.ToString());
            }
        }

        void SetLangTab(string lang)
        {
            try
            {
                // Each language has a pair of buttons. The chosen language hides its first button
                // and shows its second, and the other language's pair does the reverse. Any value
                // other than "en" or "hi" changes nothing here, so SelectedLang keeps whatever
                // value it already had.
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
                ModCommon.TraceLog("Error Language Settings-SetLangTab " + ex.Message.ToString());
            }
        }

        public async void OnConfirm(object sender, EventArgs args)
        {
            // OnSaveClick is not awaited; it runs synchronously because it contains no await.
            OnSaveClick();
        }

        void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                OnSaveClick();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-Handle_TouchCompleted " + ex.Message.ToString());
            }
        }

        public async void OnSaveClick()
        {
            try
            {
                SaveLanguageSetting();

                // Assigning MainPage drops this page and its navigation stack, and builds a new
                // login page wrapping a new tab page.
                App.Current.MainPage = new LOGIN.LoginPage(new Lobby.MainTabPage());
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnSaveClick " + ex.Message.ToString());
            }
        }

        public void SaveLanguageSetting()
        {
            try
            {
                SettingsImplementationChanges.Lang = vm.SelectedLang;
                // The popup flag is set to "NO" only when it is empty; any existing value is kept.
                if (SettingsImplementationChanges.ShowLangPopup == "") { SettingsImplementationChanges.ShowLangPopup = "NO"; }

                // If this constructor throws, the error is only logged, but Lang has already been
                // stored and OnSaveClick still replaces the main page.
                System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo(vm.SelectedLang);
                CrossMultilingual.Current.CurrentCultureInfo = ci;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-SaveLanguageSetting " + ex.Message.ToString());
            }
        }

        public void OnResetButton(object sender, EventArgs args)
        {
            try
            {
                // Reset selects English only in the view model; it is stored once the user
                // confirms.
                SetLangTab("en");
                CustomToast.ShortMessage("Language settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Language Settings-OnResetButton " + ex.Message.ToString());
            }
        }
        #endregion EVENTS

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Clears the flag whenever the page leaves the screen.
            IsPageOpen = false;
        }
    }
}
