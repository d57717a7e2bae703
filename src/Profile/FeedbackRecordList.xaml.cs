/*
 * Shows a popup page that loads feedback records through a ProfilePageViewModel and lists them.
 * Tapping a record opens a DetailedFeedbackMessage popup for it. The view model is set as the
 * binding context before InitializeComponent runs. The constructor starts the list fetch without
 * awaiting it, so the list fills in after construction returns.
 */
using FenneTra.Models;
using FenneTra.ViewModels;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.ViewModels.Profile;


namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackRecordList : PopupPage
    {
        private FeedBackData _FeedBackData = null;
        ProfilePageViewModel vm = new ProfilePageViewModel();

        /// <summary>
        /// Blocks a second detail popup from being pushed while an earlier push is still being
        /// awaited.
        /// </summary>
        bool IsClicked = false;

        public FeedbackRecordList()
        {
            BindingContext = vm;

            InitializeComponent();

            GetFeedBackList();
        }
        #region FEEDBACK LIST

        public async void GetFeedBackList()
        {
            try
            {
                _FeedBackData = await vm.BindFeedBackList();
                // A null result leaves ItemsSource unchanged. Exceptions are logged with their
                // message only.
                if (_FeedBackData != null)
                {
                    FeedBackListView.ItemsSource = _FeedBackData.ObjFeedBackList;
                }
            }
            catch (Exception ex) { UtilityClasses.ModCommon.TraceLog("Error FeedbackRecordList-GetFeedBackList " + ex.Message); }
        }

        private void OnItemTapFeedBack(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Taps that carry no item are ignored.
                if (e.Item == null)
                    return;
                OnFeedbackTap(e.Item);
            }
            catch (Exception) { }
        }

        public async void OnFeedbackTap(object feedback)
        {
            try
            {
                if (IsClicked == false)
                {
                    IsClicked = true;
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(new DetailedFeedbackMessage(feedback), true);
                    IsClicked = false;
                }
            }
            catch (Exception) { }
        }
        #endregion

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // Pops only when the popup stack is not empty.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception) { }
        }

        protected override bool OnBackButtonPressed()
        {
            return false;
        }
    }
}
