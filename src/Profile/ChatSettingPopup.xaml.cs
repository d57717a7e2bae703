using Newtonsoft.Json;
using FenneTra.APIService.APIWrapper;
using FenneTra.config;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Profile;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static FenneTra.config.Cache;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        public bool IsPageOpen = false;
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Sets the binding context before InitializeComponent so the XAML bindings resolve against
        /// this view model as the page is built.
        /// </summary>
        public ChatSettingPopup()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// Reloads every choice from stored settings each time the popup shows, so edits closed
        /// without saving are dropped on the next open.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            vm.SelectedDealerColor = SettingsImplementationChanges.DColor;
            vm.SelectedPlayerColor = SettingsImplementationChanges.PColor;
            vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor;
            vm.SelectedFontColor = SettingsImplementationChanges.FColor;
            vm.ChatFontSizeText = SettingsImplementationChanges.ChatFontSizeText;
            vm.DisableEmo = SettingsImplementationChanges.DisableEmoticons;

            // Starts with every picker slide collapsed, whatever was open when the popup last
            // closed.
            ColorPickerSlide1.IsVisible = false;
            ColorPickerSlide2.IsVisible = false;
            ColorPickerSlide3.IsVisible = false;
            FontSizeSLide.IsVisible = false;
            try
            {
                // Check and Uncheck overlap, and only the one at opacity 1 shows. OnDisableEmo and
                // ResetSetting read Check.Opacity as the current state, so it has to match
                // DisableEmo here.
                if(vm.DisableEmo)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                }
                else
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                }

                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Tapping the same row again collapses its slide. Opening it collapses the other three, so
        /// at most one slide is visible.
        /// </summary>
        void OnDealerChatPicker(object sender, EventArgs args)
        {
            try
            {
                if (ColorPickerSlide1.IsVisible)
                {
                    ColorPickerSlide1.IsVisible = false;
                    return;
                }
                else
                {
                    ColorPickerSlide1.IsVisible = true;
                    ColorPickerSlide1.DealerColorCommand += LoadColorSlide1;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnDealerChatPicker " + ex.Message.ToString());
            }
        }

        void OnPlayerChatPicker(object sender, EventArgs args)
        {
            try
            {
                if (ColorPickerSlide2.IsVisible)
                {
                    ColorPickerSlide2.IsVisible = false;
                    return;
                }
                else
                {
                    ColorPickerSlide2.IsVisible = true;
                    ColorPickerSlide2.PlayerColorCommand += LoadColorSlide2;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnPlayerChatPicker " + ex.Message.ToString());
            }
        }

        void OnWinningTextPicker(object sender, EventArgs args)
        {
            try
            {
                if (ColorPickerSlide3.IsVisible)
                {
                    ColorPickerSlide3.IsVisible = false;
                    return;
                }
                else
                {
                    ColorPickerSlide3.IsVisible = true;
                    ColorPickerSlide3.WinningColorCommand += LoadColorSlide3;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnWinningTextPicker " + ex.Message.ToString());
            }
        }

        void OnFontSizePicker(object sender, EventArgs args)
        {
            try
            {
                if (FontSizeSLide.IsVisible)
                {
                    FontSizeSLide.IsVisible = false;
                    return;
                }
                else
                {
                    FontSizeSLide.IsVisible = true;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnFontSizePicker " + ex.Message.ToString());
            }
        }

        async public void LoadColorSlide4(object objCommandParameter)
        {
            await ModCommon.DisplayAlertMessage(objCommandParameter.ToString());
        }

        async public void LoadColorSlide3(object objCommandParameter)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup LoadColorSlide3 " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        async public void LoadColorSlide2(object objCommandParameter)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup LoadColorSlide2 " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        async public void LoadColorSlide1(object objCommandParameter)
        {
            try
            {
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup LoadColorSlide1 " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Maps the chosen label to a point size: Small is 12, Medium 15, Large 18. Any other value
        /// leaves both fields unchanged, but the slide still closes.
        /// </summary>
        void FontSizeCommand(dynamic ObjParameter)
        {
            try
            {
                if (ObjParameter == "Small")
                {
                    vm.ChatFontSize = "12";
                    vm.ChatFontSizeText = "Small";
                }
                else if (ObjParameter == "Medium")
                {
                    vm.ChatFontSize = "15";
                    vm.ChatFontSizeText = "Medium";
                }
                else if (ObjParameter == "Large")
                {
                    vm.ChatFontSize = "18";
                    vm.ChatFontSizeText = "Large";
                }
                HideRakeSlide();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup FontSizeCommand " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only collapses the font size slide; the colour slides are not touched.
        /// </summary>
        void HideRakeSlide()
        {
            FontSizeSLide.IsVisible = false;
        }

        void OnDisableEmo(object sender, EventArgs args)
        {
            try
            {
                // The visible image is the toggle state: opacity 0 on Check means emoticons are
                // currently shown, so this tap disables them.
                if(Check.Opacity == 0)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                    vm.DisableEmo = true;
                }
                else
                {
                    Uncheck.Opacity = 1;
                    Check.Opacity = 0;
                    vm.DisableEmo = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup OnDisableEmo " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies the view model into stored settings. Nothing is persisted until this runs, from
        /// Save or Reset.
        /// </summary>
        public void SaveChatSetting()
        {
            try
            {
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor;
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor;
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor;
                SettingsImplementationChanges.ChatFontSizeText = vm.ChatFontSizeText;
                SettingsImplementationChanges.DisableEmoticons = vm.DisableEmo;
                SettingsImplementationChanges.ChatFontSize = vm.ChatFontSize;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup SaveChatSetting " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void HideAllSlides(object sender, EventArgs args)
        {
            try
            {
                ColorPickerSlide1.IsVisible = false;
                ColorPickerSlide2.IsVisible = false;
                ColorPickerSlide3.IsVisible = false;
                FontSizeSLide.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup HideAllSlides " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Closes without saving. The stack count check avoids popping when no popup is on the
        /// stack.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            { 
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }
        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                // Saves before popping, so the stored values are already written when the popup
                // goes away.
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings saved successfully!!!");
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                { 
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup Handle_TouchCompleted " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            { 
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// The reset is stored straight away through SaveChatSetting, so the user does not need to
        /// press Save afterwards.
        /// </summary>
        void ResetSetting(object sender, EventArgs args)
        {
            try
            {
                // The chained assignment gives the setting and the view model the same default
                // before the slide rebuilds its colour list.
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor = "#00ffff";
                ColorPickerSlide1.GetDColorList();
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor = "#FFFFFF";
                ColorPickerSlide2.GetPColorList();
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor = "#FFFFFF";
                ColorPickerSlide3.GetWTColorList();
                vm.ChatFontSizeText = "Small";
                // Emoticons only need switching back on when Check is showing. Otherwise both
                // images and DisableEmo already hold the default.
                if(Check.Opacity == 1)
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                    vm.DisableEmo = false;
                }

                // Refreshes the font size slide so it shows Small, the value just reset.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup ResetSetting " + ex.Message.ToString() + ex.StackTrace);
            }
        }


        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Cleared here so that IsPageOpen stays false once the popup is gone.
            IsPageOpen = false;
        }

        /// <summary>
        /// Returning false leaves the back press unhandled, so the default back handling still
        /// applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
