/*
 * Shows a settings menu loaded from the profile view model and, when an entry is tapped, pushes
 * the matching settings popup onto the popup stack. The constructor binds the view model, builds
 * the XAML and starts the list load without waiting for it. Most sub-popups are created once with
 * this page and reused. The password and bind-mail popups are created anew on each opening. Before
 * each push, the sub-popup's IsPageOpen flag is set to true, and a tap on an entry whose popup is
 * flagged open is ignored; nothing in this page clears the flag again.
 */
using System;
using FenneTra.NativeControls;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Profile;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPopup : PopupPage
    {
        /// <summary>
        /// The same instance serves as the binding context and as the source of the menu list.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Stays null until the first "Password" tap and is then replaced on every opening; the
        /// field is kept so the next tap can check the previous instance's IsPageOpen flag.
        /// </summary>
        Changepassword ObjChangepassword;
        BindMailBox ObjBindMailBox;
        /// <summary>
        /// These popups are built together with this page, so the same objects are pushed on every
        /// tap for as long as this page lives.
        /// </summary>
        GeneralSettingPopupPage ObjGeneralSettingPopupPage = new GeneralSettingPopupPage();
        SoundSettingPopupPage ObjSoundSettingPopupPage = new SoundSettingPopupPage();
        ThemeSettingPopupPage ObjThemeSettingPopupPage = new ThemeSettingPopupPage();
        GameSettingPopupPage ObjGameSettingPopupPage = new GameSettingPopupPage();
        LanguagePopup ObjLanguagePopup = new LanguagePopup("Settings");
        SwitchAccountPopup ObjSwitchAccountPopup = new SwitchAccountPopup("SETTINGS");
        ChatSettingPopup ObjChatSettingPopup = new ChatSettingPopup();
        public SettingPopup()
        {
            // The binding context is set before InitializeComponent, so the bindings declared in
            // XAML resolve against vm as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
            // The call is async void, so the constructor returns before the menu is filled; any
            // failure is logged inside the method.
            BindDataToSettingsListView();
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Calling PopAsync on an empty stack is avoided by checking the count first. The
                // returned task is not awaited, so this catch only receives exceptions thrown
                // before the call returns.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {

            }
        }
        public async void BindDataToSettingsListView()
        {
            try
            {
                // ItemsSource is assigned only after the list has been built; if ShowSettingList
                // throws, the menu stays unbound and the error is logged.
                await vm.ShowSettingList();
                SettingsMenu.ItemsSource = vm.SettingsMenuList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-BindDataToSettingsListView " + ex.Message);
            }
        }
        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item does nothing.
                if (e.Item == null)
                    return;
                OnSetttingTap(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-Handle_ItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// SMenuName is resolved at runtime through dynamic. An item without that member throws,
        /// and the outer catch logs the error. A branch runs only when both the name matches and
        /// the popup is not flagged open. For example, tapping "Sound" while its popup is open
        /// matches no later branch either, so nothing is pushed.
        /// </summary>
        public async void OnSetttingTap(dynamic ObjSettings)
        {
            try
            {
                if (ObjSettings.SMenuName == "General" && !ObjGeneralSettingPopupPage.IsPageOpen)
                {
                    // The flag is set before the awaited push, so a second tap during the push
                    // animation already sees the page as open.
                    ObjGeneralSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjGeneralSettingPopupPage, true);
                }
                else if (ObjSettings.SMenuName == "Sound" && !ObjSoundSettingPopupPage.IsPageOpen)
                {
                    ObjSoundSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjSoundSettingPopupPage, true);
                }
                else if (ObjSettings.SMenuName == "Theme" && !ObjThemeSettingPopupPage.IsPageOpen)
                {
                    ObjThemeSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjThemeSettingPopupPage, true);
                }
                else if (ObjSettings.SMenuName == "Password")
                {
                    try
                    {
                        if (ObjChangepassword != null && ObjChangepassword.IsPageOpen)
                        {
                            return;
                        }
                        ObjChangepassword = new Changepassword();

                        ObjChangepassword.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjChangepassword, true);
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN CHANNGE PASSWORD] " + ex.Message);
                    }
                }
                else if (ObjSettings.SMenuName == "Game" && !ObjGameSettingPopupPage.IsPageOpen)
                {
                    ObjGameSettingPopupPage.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjGameSettingPopupPage, true);
                }
                else if (ObjSettings.SMenuName == "Language" && !ObjLanguagePopup.IsPageOpen)
                {
                    ObjLanguagePopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjLanguagePopup, true);
                }
                else if (ObjSettings.SMenuName == "SwitchAccount" && !ObjSwitchAccountPopup.IsPageOpen)
                {
                    ObjSwitchAccountPopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjSwitchAccountPopup, true);
                }
                else if (ObjSettings.SMenuName == "Chat" && !ObjChatSettingPopup.IsPageOpen)
                {
                    ObjChatSettingPopup.IsPageOpen = true;
                    await PopupNavigation.Instance.PushAsync(ObjChatSettingPopup, true);
                }
                else if (ObjSettings.SMenuName == "BINDEMAIL")
                {
                    try
                    {
                        if (ObjBindMailBox != null && ObjBindMailBox.IsPageOpen)
                        {
                            return;
                        }
                        ObjBindMailBox = new BindMailBox();
                        ObjBindMailBox.IsPageOpen = true;
                        await PopupNavigation.Instance.PushAsync(ObjBindMailBox, true);
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog("Error Settings-OnSetttingTap[OPEN BINDEMAIL POPUP] " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Settings-OnSetttingTap " + ex.Message);
            }
        }

        /// <summary>
        /// Returning false reports the back press as not handled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // The content tree is released each time the page disappears.
            Content = null;
        }
    }
}
