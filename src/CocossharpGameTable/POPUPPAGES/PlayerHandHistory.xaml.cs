using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using FenneTra.ChooseLanguage.Language;
using FenneTra.Common.HandHistory;
using FenneTra.Common.IconCommon;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.GameTables;
using FenneTra.Views.CocossharpGameTable.GameIconView.HUDPAGES;
using FenneTra.WebCall;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms.PlatformConfiguration;
using Microsoft.CSharp.RuntimeBinder;
using Binder = Microsoft.CSharp.RuntimeBinder.Binder;
using CSharpArgumentInfo = Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfo;
using CSharpArgumentInfoFlags = Microsoft.CSharp.RuntimeBinder.CSharpArgumentInfoFlags;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {

        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        public ObservableCollection<object> objHandHistoryList;
        public string Blinds = "";
        public bool IsPageOpen = false;
        /// <summary>
        /// This must be set to the game's numeric id before any hand is tapped.
        /// </summary>
        public string HandGameId = "";
        public bool IsTourney = false;
        public string TourneyId = "";
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        // Flag: Has Dispose already been called?
        bool disposed = false;
        // Instantiate a SafeHandle instance.
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, true);
        HandHistoryDetails HandData;

        public PlayerHandHistory()
        {
            // This is set before BindingContext and InitializeComponent so the first binding pass
            // shows "0" until a hand is tapped.
            vm.HHCurentHandNo = "0";
            BindingContext = vm;
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                lblHandNumber.IsVisible = false;
                lblHandBlinds.IsVisible = false;
                lblTourId.IsVisible = false;

                LoadHandHistory();

                // LoadHandHistory contains no await, so it runs to completion before returning,
                // and objHandHistoryList is already assigned when Count is read.
                if (objHandHistoryList.Count > 0)
                {
                    OnClickReturnImage.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    LastHandDetails.IsVisible = true;

                    OnClickHandHistoryImage.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnAppearing() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Only the loader's visibility changes. The page content underneath keeps its current
        /// state.
        /// </summary>
        public void ShowLoder(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    PageLoader.IsVisible = true;
                }
                else
                {
                    PageLoader.IsVisible = false;
                }
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error Hand History-ShowLoder " + ex.Message.ToString()); }
        }

        async Task LoadHandHistory()
        {
            objHandHistoryList = new ObservableCollection<object>();
        }

        #region Click Events

        /// <summary>
        /// This shows the earlier-hands list. The two header images stay inverse, so only one of
        /// them can be tapped at a time.
        /// </summary>
        private void OnClickHandHistory(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = false;
                HandHistoryListGrid.IsVisible = true;

                OnClickHandHistoryImage.IsVisible = false;
                OnClickReturnImage.IsVisible = true;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnClickHandHistory() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// This returns to the step view and restores the image that opens the list.
        /// </summary>
        private void OnClickReturn(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                LastHandDetails.IsVisible = true;

                OnClickHandHistoryImage.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickReturnImage.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnClickReturn() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                // The pop runs only when a popup is on the stack.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnBtnClosePopup() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        private void HandHistoryListview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic obj = e.Item;
                // HandNumber is read through dynamic, so any item type exposing it works. A value
                // that Convert.ToInt32 cannot parse throws, and the hand is not loaded.
                int currentHandNo = Convert.ToInt32(obj.HandNumber);




                OnHandTap(currentHandNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History HandHistoryListview_ItemTapped() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Exceptions from the fetch and the view updates are caught and logged here, so this async
        /// void handler never lets one escape to the UI thread.
        /// </summary>
        public async void OnHandTap(int CurrentHandNo)
        {
            try
            {
                ShowLoder(true);
                // IsTourney selects the tournament endpoint, which also sends TourneyId, instead
                // of the cash-table endpoint.
                if (IsTourney == false)
                {
                    HandData = await GetHandData(CurrentHandNo);
                }
                else
                {
                    HandData = await GetTourneyHandData(CurrentHandNo);
                }


                // Both fetch methods return a new HandHistoryDetails instead of throwing when the
                // call or the JSON parsing fails, so this check decides whether the step list is
                // replaced.
                if (HandData.ObjGamestatus != null)
                {
                    // Last Hand Details list
                    LastHandDetailsListView.ItemsSource = HandData.ObjGamestatus.ToList();

                    if (HandData.ObjGamestatus.Count > 0)
                    {
                        // The start time is the TransDate of the first step whose ActionValues is
                        // empty. For example, with steps "", "10", "" the first step's date is
                        // used.
                        var lstFilterData = HandData.ObjGamestatus.Where(x => x.ActionValues == "").Select(x => x.TransDate).ToList();
                        vm.HHCurentHandNo = CurrentHandNo.ToString();
                        vm.HHCurentHandStartDate = (lstFilterData[0]).ToString();
                    }
                }
                // After a tap, the popup always switches to the step view, even when no steps were
                // returned.
                LastHandDetails.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickHandHistoryImage.IsVisible = true;
                OnClickReturnImage.IsVisible = false;
                ShowLoder(false);


            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnHandTap() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        private async Task<HandHistoryDetails> GetHandData(int HandNumber)
        {
            // Connet api Integration
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                // HandGameId must hold integer text. The default "" makes Convert.ToInt32 throw a
                // FormatException, which is logged, and an empty HandHistoryDetails is returned.
                HandHistoryFilter objFilter = new HandHistoryFilter { HandId = HandNumber, GameId = Convert.ToInt32(HandGameId) };
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(await WebServiceCall.GetDataFromAPI("GetHandDetailsData", objFilter));
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error HandHistory-GetHandData " + ex.Message.ToString()); }

            return ObjHandData;
        }

        private async Task<HandHistoryDetails> GetTourneyHandData(int HandNumber)
        {
            // Connet api Integration
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                // This call needs both HandGameId and TourneyId as integer text, because either
                // conversion failing leaves the empty result.
                HandHistoryFilter objFilter = new HandHistoryFilter { HandId = HandNumber, GameId = Convert.ToInt32(HandGameId), TournamentId = Convert.ToInt32(TourneyId) };
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(await WebServiceCall.GetDataFromAPI("GetTourneyHandDetailsData", objFilter));
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error HandHistory-GetTourneyHandData " + ex.Message.ToString()); }

            return ObjHandData;
        }

        #endregion

        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // This is cleared on every disappearance, whichever way the popup was closed.
                IsPageOpen = false;
                // Clearing both sources drops the fetched steps and list items once the popup is
                // hidden, before PopupClose notifies the owner.
                LastHandDetailsListView.ItemsSource = null;
                HandHistoryListview.ItemsSource = null;

                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnDisappearing() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Returning false leaves the back press to the default handling rather than consuming it
        /// here.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        ~PlayerHandHistory()
        {
            Dispose();
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);
            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }
        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, only unmanaged resources can be disposed.
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                    handle.Dispose();
                }

                // Note disposing has been done.
                disposed = true;
            }
        }
    }
}
