/*
 * Shows a popup listing one tournament's details as header/value rows. Each time the page appears,
 * OnSetTourneyData fetches the data through GetTourneyInfoData, which posts the TourneyId field to
 * the web API and deserializes the JSON reply. The rows are then bound to the TourneyInfoList
 * view. TourneyId and MyRank are public fields, so they must be set before the popup is shown. A
 * close button pops the top popup, and a Dispose pattern guards a handle with a disposed flag.
 */
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.WebCall;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyInfo : PopupPage, IDisposable
    {
        #region--------Variables and Declarations--------------

        /// <summary>
        /// Set to false in OnDisappearing; this page never sets it to true.
        /// </summary>
        public bool IsPageOpen;
        bool disposed = false;
        /// <summary>
        /// MyRank is displayed from its sixth character onward; null shows "-".
        /// </summary>
        public string TourneyId, MyRank;
        /// <summary>
        /// The same collection instance is cleared and refilled on every appearance, then
        /// re-assigned as the list's ItemsSource.
        /// </summary>
        ObservableCollection<TourneyListClass> TourneyDatalist = new ObservableCollection<TourneyListClass>();
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        #endregion

        #region---------Default Constructor for Class--------
        public TourneyInfo()
        {
            InitializeComponent();
        }
        #endregion

        #region--------OnAppearing Method--------

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Not awaited, so the page shows before the data arrives; the method catches its own
            // errors.
            OnSetTourneyData();
        }

        public async void OnSetTourneyData()
        {
            try
            {
                // Clearing before the await removes old rows from the view while the new request
                // is in progress.
                TourneyDatalist.Clear();
                GetTourneyData ObjTourneyData = await GetTourneyInfoData();
                // A null here skips binding entirely, so the list keeps whatever ItemsSource it
                // last had.
                if (ObjTourneyData != null)
                {
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Tournament ID : ", Value = TourneyId });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Type : ", Value = ObjTourneyData.Gametype });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Limit : ", Value = ObjTourneyData.Limit });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Turn Time : ", Value = ObjTourneyData.MoveTime });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Time Bank : ", Value = ObjTourneyData.BonusTime });
                    // Substring(5) drops the first five characters, so "Rank 3" shows "3"; a
                    // shorter string throws, the catch below logs it, and ItemsSource is not set.
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "My Position : ", Value = MyRank != null ? MyRank.Substring(5) : "-" });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Current Level : ", Value = ObjTourneyData.CurrentLevel });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Next Level : ", Value = ObjTourneyData.NextLevel });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Places Paid : ", Value = ObjTourneyData.CurrentPlacesPaid });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Prize Pool : ", Value = ObjTourneyData.TotalPrize });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Highest Stack : ", Value = ObjTourneyData.LargestStack });
                    TourneyDatalist.Add(new TourneyListClass { HeaderName = "Average Stack : ", Value = ObjTourneyData.AverageStack });
                    TourneyInfoList.ItemsSource = TourneyDatalist;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Hand TourneyInfo OnSetTourneyData() " + ex.Message + " " + ex.StackTrace);
            }
        }

        private async Task<GetTourneyData> GetTourneyInfoData()
        {
            // Starts as an empty object so a failed request still returns non-null, which makes
            // the caller bind rows with empty values.
            GetTourneyData ObjTourneyInfo = new GetTourneyData();
            try
            {
                TourneyLobbyFilter Data = new TourneyLobbyFilter()
                {
                    TourId = TourneyId,
                };
                // Only the tournament id is filled in the filter sent to the API.
                string ResponseData = await WebServiceCall.GetDataFromAPI("GetTourneyInfoData", Data);
                ObjTourneyInfo = JsonConvert.DeserializeObject<GetTourneyData>(ResponseData);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TourneyInfo-GetTourneyInfoData " + ex.Message);
            }
            return ObjTourneyInfo;
        }
        #endregion

        #region---------Popup Operation Event---------
        void OnBtnClosePopup(System.Object sender, System.EventArgs args)
        {
            // Guards PopAsync against an empty popup stack; the pop is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false marks the back press as not handled here.
            return false;
        }
        #endregion

        #region---------Destructor,Dispose ans Finalize Methods----------
        // Destructor
        ~TourneyInfo()
        {
            Dispose();
        }

        // Implement IDisposable.
        public void Dispose()
        {
            // Passing true releases the handle, and SuppressFinalize stops the finalizer from
            // running later.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Makes repeated Dispose calls do nothing after the first.
            if (disposed)
                return;

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
        #endregion
    }
}
