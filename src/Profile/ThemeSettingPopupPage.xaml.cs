using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using DLToolkit.Forms.Controls;
using FenneTra.ViewModels.Profile;
using FenneTra.UtilityClasses;
using FenneTra.Implementations;
using Newtonsoft.Json;
using Plugin.SimpleAudioPlayer;
using Plugin.Settings;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : PopupPage
    {
        public bool IsPageOpen;
        /// <summary>
        /// Selections live in this page's own view model until they are saved.
        /// </summary>
        private ProfilePageViewModel vm = new ProfilePageViewModel();
        public ThemeSettingPopupPage()
        {
            // The binding context is set before InitializeComponent, so the XAML bindings find the
            // view model as soon as they are created.
            BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // These async void loaders are not awaited. The three lists load side by side, each
            // appears when its own load ends, and a failure only gets logged. They run again every
            // time the popup appears.
            GetTableList();
            GetFaceCardList();
            GetBackCardList();
        }
        public async void GetBackCardList()
        {
            try
            {
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetBackCardList " + ex.Message);
            }
        }
        public async void GetFaceCardList()
        {
            try
            {
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetFaceCardList " + ex.Message);
            }
        }
        public async void GetTableList()
        {
            try
            {
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetTableList " + ex.Message);
            }
        }
        void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap that carries no item is ignored.
                if (e.Item == null)
                    return;
                TableItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }
        void FaceCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                FaceItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }
        void BackCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                BackItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// ObjTemp is dynamic, so ImageOpacity2 and BackCardName are resolved at run time. An item
        /// without them throws here, and the error is logged instead of failing the tap.
        /// </summary>
        void BackItemTapped(dynamic ObjTemp)
        {
            try
            {
                // Every item is dimmed before the tapped one is lit, so at most one back card
                // shows as selected. This holds only while the tapped item belongs to
                // vm.BackCardList.
                foreach (var item in vm.BackCardList)
                {
                    item.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                vm.SelectedBackCard = ObjTemp.BackCardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Cashier-BankListItemTapped " + ex.Message);
            }
        }
        void FaceItemTapped(dynamic ObjTemp)
        {
            try
            {
                foreach (var item in vm.CardList)
                {
                    item.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                vm.SelectedFaceCard = ObjTemp.CardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-FaceItemTapped " + ex.Message);
            }
        }
        void TableItemTapped(dynamic ObjTemp)
        {
            try
            {
                foreach (var item in vm.TableList)
                {
                    item.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                vm.SelectedTable = ObjTemp.TableName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme setting-TableItemTapped " + ex.Message);
            }
        }
        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }
        void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // SaveThemeSetting catches and logs its own errors, so the toast and the close
                // still run when saving fails.
                SaveThemeSetting();
                CustomToast.ShortMessage("Theme settings saved successfully!!!");
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-Handle_TouchCompleted " + ex.Message);
            }
        }
        public void SaveThemeSetting()
        {
            try
            {
                // The settings are written before SetFaceCard runs and before the message is sent,
                // so anything those trigger reads the new choice.
                SettingsImplementationChanges.TABLENAME = vm.SelectedTable;
                SettingsImplementationChanges.CARDDECK = vm.SelectedFaceCard;
                SettingsImplementationChanges.BACKCARDNAME = vm.SelectedBackCard;
                ModCommon.SetFaceCard();
                // The sender is the current App instance, so a subscriber must name App as the
                // sender type and use the same message text.
                Xamarin.Forms.MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "ChangeTableTheme");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-SaveThemeSetting " + ex.Message);
            }

        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        public void ClosePopup()
        {
            try
            {
                // PopAsync removes the topmost popup and is not awaited. The count check keeps it
                // from running on an empty stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-ClosePopup " + ex.Message);
            }
        }
        public async void OnTableResetClick(object sender, EventArgs args)
        {
            try
            {
                // The chained assignment writes the setting and the view model together.
                // SaveThemeSetting then rewrites all three settings from the view model, so any
                // face-card or back-card pick made but not yet saved is stored as well.
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable4";
                SaveThemeSetting();
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Table settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnTableResetClick " + ex.Message);
            }
        }
        public async void OnFaceCardResetClick(object sender, EventArgs args)
        {
            try
            {
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                SaveThemeSetting();
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                CustomToast.ShortMessage("Facecard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnFaceCardResetClick " + ex.Message);
            }
        }
        public async void OnBackCardResetClick(object sender, EventArgs args)
        {
            try
            {
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                SaveThemeSetting();
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                CustomToast.ShortMessage("Backcard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnBackCardResetClick " + ex.Message);
            }
        }
        public void OnResetTapClick(object sender, EventArgs args)
        {
            OnResetClick();
        }
        /// <summary>
        /// The lists reload one after another. This is async void, so failures are only logged
        /// here.
        /// </summary>
        public async void OnResetClick()
        {
            try
            {
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable4";
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                SaveThemeSetting();
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Theme settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-OnResetClick " + ex.Message);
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
    }

}
