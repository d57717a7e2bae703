/*
 * Shows a popup listing the hands a player has played and the step-by-step details of one selected
 * hand. Before showing it, the caller fills objHandHistoryList, Blinds, HandGameId, IsTourney and
 * TourneyId. OnAppearing calls LoadHandHistory, which binds the list and passes the first item's
 * HandNumber to OnHandTap. OnHandTap fetches that hand from the web API, through either the cash
 * or the tourney endpoint, and binds its steps and header values through the shared view model.
 * Two buttons in the same cell switch between the details pane and the list pane.
 * InitializeComponent and the template builders create the whole visual tree in code.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Newtonsoft.Json;
using FenneTra.Models;
using FenneTra.Views.ActionButton;
using FenneTra.Views.CommanPages;
using FenneTra.NativeControls;
using FenneTra.CustomControls;
using System.Collections.Generic;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.GameTables;
using FenneTra.WebCall;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using Microsoft.Win32.SafeHandles;
using Xamarin.Forms.PlatformConfiguration;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {

        /// <summary>
        /// Raised from OnDisappearing after the page has cleared its list sources, so subscribers
        /// learn the popup has closed.
        /// </summary>
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        /// <summary>
        /// Supplied by the caller before the page appears. Each item is read through dynamic as
        /// HandNumber, and the row template binds MyCard1–MyCard7, OpenCard1–OpenCard5, HandNumber
        /// and PlayerName on it, so items must expose those members.
        /// </summary>
        public ObservableCollection<object> objHandHistoryList;
        /// <summary>
        /// Copied into vm.HHCurentHandBlinds only when the list has hands; it is shown through
        /// BigNumberToKMBConverter with the format "Blinds:{0}".
        /// </summary>
        public string Blinds = "";
        /// <summary>
        /// Cleared in OnDisappearing; nothing in this class sets it to true.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// Parsed with Convert.ToInt32 on every fetch. A value that doesn't parse makes the fetch
        /// throw, and the fetch then returns an empty result.
        /// </summary>
        public string HandGameId = "";
        /// <summary>
        /// Chooses the tourney endpoint in OnHandTap and makes lblTourId visible in
        /// LoadHandHistory.
        /// </summary>
        public bool IsTourney = false;
        /// <summary>
        /// Parsed to an int only on the tourney path, and also shown as text through vm.HHTourId.
        /// </summary>
        public string TourneyId = "";
        /// <summary>
        /// The page's BindingContext. The header labels bind to its HHCurentHandNo,
        /// HHCurentHandStartDate, HHCurentHandBlinds and HHTourId, so writing those properties
        /// updates the header.
        /// </summary>
        GameTablePopupViewModel vm = new GameTablePopupViewModel();
        // Flag: Has Dispose already been called?
        bool disposed = false;
        // Instantiate a SafeHandle instance.
        SafeHandle handle = new SafeFileHandle(IntPtr.Zero, false);
        /// <summary>
        /// The last fetched hand, overwritten on each OnHandTap. It is only read inside that
        /// method.
        /// </summary>
        HandHistoryDetails HandData;

        /// <summary>
        /// Seeds the hand number to "0" so the header reads "Hand Id : 0" until a hand loads. It
        /// then sets the view model as BindingContext so the bindings created in
        /// InitializeComponent resolve against it.
        /// </summary>
        public PlayerHandHistory()
        {
            vm.HHCurentHandNo = "0";
            BindingContext = vm;
            InitializeComponent();
        }


        /// <summary>
        /// Starts with the header labels hidden. LoadHandHistory shows them again only when there
        /// are hands, so an empty list leaves them hidden beside "No Hands Played". If
        /// objHandHistoryList was never set, the Count check throws and the catch here logs it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                lblHandNumber.IsVisible = false;
                lblHandBlinds.IsVisible = false;
                lblTourId.IsVisible = false;

                // LoadHandHistory has no await of its own, so it runs to completion here. The
                // fetch it starts through OnHandTap finishes later and then sets the same pane
                // visibility again.
                LoadHandHistory();

                // With hands present, the popup opens on the details pane. The "Hand History"
                // button is visible and its "Last Hand" twin is hidden, because both sit in the
                // same grid cell.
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
        /// PageLoader spans content row 1 and button row 2, so while it is visible it covers both
        /// panes and the toggle buttons during a fetch.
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
        /// <summary>
        /// Binds the caller's list and loads the newest details, or switches to the empty state.
        /// The caller must set Blinds and TourneyId first, because they are copied into the view
        /// model here.
        /// </summary>
        async Task LoadHandHistory()
        {
            try
            {
                if (objHandHistoryList.Count > 0)
                {
                    lblNoHandsPlayed.IsVisible = false;
                    lblHandNumber.IsVisible = true;
                    lblHandBlinds.IsVisible = true;
                    // The tour ID line is shown only for tourney hands; cash tables keep it
                    // hidden.
                    if (IsTourney)
                    {
                        lblTourId.IsVisible = true;
                    }
                    vm.HHCurentHandBlinds = Blinds;
                    vm.HHTourId = TourneyId;
                    // The hand list is bound on every appearance, because OnDisappearing sets this
                    // ItemsSource back to null.
                    HandHistoryListview.ItemsSource = objHandHistoryList;
                    // The first item of the caller's list is the hand shown on open. Its
                    // HandNumber goes through Convert.ToInt32, so a string such as "1024" or a
                    // numeric value both work.
                    int theTappedHandNbr = Convert.ToInt32(((dynamic)objHandHistoryList[0]).HandNumber);
                    OnHandTap(theTappedHandNbr);
                }
                else
                {
                    // Empty list: both panes are hidden and only the "No Hands Played" label
                    // remains in the content row.
                    LastHandDetails.IsVisible = false;
                    HandHistoryListGrid.IsVisible = false;
                    lblNoHandsPlayed.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Hand History LoadHandHistory() " + ex.Message + " " + ex.StackTrace);
            }
        }

        #region Click Events

        /// <summary>
        /// Switches to the list pane. Each pane swap flips both panes and both buttons together, so
        /// exactly one pane and one button stay visible.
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
        /// Returns to the details pane of the hand most recently fetched, without fetching again.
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

        /// <summary>
        /// Wired to the transparent tap area in the right 20% column of the popup grid. The
        /// stack-count check keeps PopAsync from running on an empty popup stack; PopAsync removes
        /// the topmost popup.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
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

        /// <summary>
        /// A tapped list item must expose HandNumber convertible to int. Otherwise the conversion
        /// throws here and is logged, and no fetch starts.
        /// </summary>
        private void HandHistoryListview_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                dynamic obj = e.Item;
                int currentHandNo = Convert.ToInt32(obj.HandNumber);
                OnHandTap(currentHandNo);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History HandHistoryListview_ItemTapped() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Fetches one hand and shows it. It is async void, so callers can't await it; every
        /// failure is caught inside, and the loader is hidden on both paths. It is public, so code
        /// that holds the page can load a chosen hand number directly.
        /// </summary>
        public async void OnHandTap(int CurrentHandNo)
        {
            try
            {
                ShowLoder(true);
                // Cash hands are looked up by hand and game; tourney hands also send the
                // tournament ID, through a separate endpoint.
                if (IsTourney == false)
                {
                    HandData = await GetHandData(CurrentHandNo);
                }
                else
                {
                    HandData = await GetTourneyHandData(CurrentHandNo);
                }

                // When the response has no step list, as with the empty object the fetch helpers
                // return on error, the list view and header keep what they showed before.
                if (HandData.ObjGamestatus != null)
                {
                    // Last Hand Details list
                    LastHandDetailsListView.ItemsSource = HandData.ObjGamestatus.ToList();

                    if (HandData.ObjGamestatus.Count > 0)
                    {
                        // The start time is the TransDate of the first step whose ActionValues is
                        // empty. For example, with steps "", "10", "" the first step's date is
                        // used; with no such step, the first step's date is used too.
                        var lstFilterData = HandData.ObjGamestatus.Where(x => x.ActionValues == "").Select(x => x.TransDate).ToList();
                        // The header hand number changes only when the hand has at least one step,
                        // so it stays in step with the start date set just below.
                        vm.HHCurentHandNo = CurrentHandNo.ToString();
                        vm.HHCurentHandStartDate = lstFilterData.DefaultIfEmpty(HandData.ObjGamestatus[0].TransDate).First();
                    }
                }
                // After a fetch, the details pane is shown again even if the tap came from the
                // list pane. This is why tapping a list row jumps back to the details view.
                LastHandDetails.IsVisible = true;
                HandHistoryListGrid.IsVisible = false;
                OnClickHandHistoryImage.IsVisible = true;
                OnClickReturnImage.IsVisible = false;
                ShowLoder(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnHandTap() {0} {1}", ex.Message, ex.StackTrace));
                // Hides the loader on failure so the overlay doesn't stay over the buttons. A null
                // result from the deserializer ends up here too.
                ShowLoder(false);
            }
        }

        /// <summary>
        /// Posts a filter with the hand ID and the parsed game ID to "GetHandDetailsData" and
        /// deserializes the JSON reply. On any exception it returns the pre-built empty object,
        /// whose ObjGamestatus is null, so OnHandTap skips the binding step.
        /// </summary>
        private async Task<HandHistoryDetails> GetHandData(int HandNumber)
        {
            // Connet api Integration
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                // HandGameId is parsed here on each call. If it doesn't parse, control jumps to
                // the catch before the request is sent.
                HandHistoryFilter objFilter = new HandHistoryFilter { HandId = HandNumber, GameId = Convert.ToInt32(HandGameId) };
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(await WebServiceCall.GetDataFromAPI("GetHandDetailsData", objFilter));
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error HandHistory-GetHandData " + ex.Message.ToString()); }

            return ObjHandData;
        }

        /// <summary>
        /// Same as GetHandData, but it calls "GetTourneyHandDetailsData" and adds the tournament ID
        /// to the filter.
        /// </summary>
        private async Task<HandHistoryDetails> GetTourneyHandData(int HandNumber)
        {
            // Connet api Integration
            HandHistoryDetails ObjHandData = new HandHistoryDetails();
            try
            {
                // Both HandGameId and TourneyId must parse as ints; if either fails, the request
                // is skipped and the empty object is returned.
                HandHistoryFilter objFilter = new HandHistoryFilter { HandId = HandNumber, GameId = Convert.ToInt32(HandGameId), TournamentId = Convert.ToInt32(TourneyId) };
                ObjHandData = JsonConvert.DeserializeObject<HandHistoryDetails>(await WebServiceCall.GetDataFromAPI("GetTourneyHandDetailsData", objFilter));
            }
            catch (Exception ex)
            { ModCommon.TraceLog("Error HandHistory-GetTourneyHandData " + ex.Message.ToString()); }

            return ObjHandData;
        }

        #endregion

        /// <summary>
        /// Clears page state when the popup leaves the screen. The two item sources are set to null
        /// so the list views drop their rows; LoadHandHistory rebinds the hand list on the next
        /// appearance.
        /// </summary>
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                IsPageOpen = false;
                LastHandDetailsListView.ItemsSource = null;
                HandHistoryListview.ItemsSource = null;

                // Raised last, after the lists are cleared, and only when no earlier step threw.
                PopupClose?.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Hand History OnDisappearing() {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Returning false leaves the back press unhandled by this page, so the default back
        /// handling applies.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// The finalizer goes through the public Dispose, which runs Dispose(true) and then
        /// suppresses further finalization.
        /// </summary>
        ~PlayerHandHistory()
        {
            Dispose();
        }

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            // The disposed flag in Dispose(bool) makes repeated calls no-ops, so the handle is
            // disposed at most once.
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
        /// <summary>
        /// These controls are created and laid out in InitializeComponent and read by the event
        /// handlers. They stay null until the constructor has called InitializeComponent.
        /// </summary>
        SubmitImage OnClickHandHistoryImage, OnClickReturnImage;
        Grid LastHandDetails, HandHistoryListGrid;
        Label lblHandStartTime, lblHandNumber, lblHandBlinds, lblTourId, lblNoHandsPlayed;
        ListView LastHandDetailsListView, HandHistoryListview;
        LoadingPage PageLoader;
        /// <summary>
        /// Builds the entire visual tree in code and registers each named control in the page's
        /// NameScope under its field name. Resources must be assigned before any binding or
        /// template is created, because the start-date and blinds bindings index Resources directly
        /// and the templates look their converters up there. Built in the reverse order, the
        /// indexer would throw, and the template lookups would return null converters that show raw
        /// values.
        /// </summary>
        private void InitializeComponent()
        {
            var mainLayout = new RelativeLayout();
            var popupGrid = new Grid();
            var contentGrid = new Grid();

            OnClickHandHistoryImage = new SubmitImage();
            OnClickReturnImage = new SubmitImage();
            LastHandDetails = new Grid();
            lblHandStartTime = new Label();
            lblHandNumber = new Label();
            lblHandBlinds = new Label();
            lblTourId = new Label();
            LastHandDetailsListView = new ListView();
            HandHistoryListGrid = new Grid();
            HandHistoryListview = new ListView(ListViewCachingStrategy.RecycleElement);
            lblNoHandsPlayed = new Label();
            PageLoader = new LoadingPage();

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("OnClickHandHistoryImage", OnClickHandHistoryImage);
            OnClickHandHistoryImage.StyleId = "OnClickHandHistoryImage";
            nameScope.RegisterName("OnClickReturnImage", OnClickReturnImage);
            OnClickReturnImage.StyleId = "OnClickReturnImage";
            nameScope.RegisterName("LastHandDetails", LastHandDetails);
            LastHandDetails.StyleId = "LastHandDetails";
            nameScope.RegisterName("lblHandStartTime", lblHandStartTime);
            lblHandStartTime.StyleId = "lblHandStartTime";
            nameScope.RegisterName("lblHandNumber", lblHandNumber);
            lblHandNumber.StyleId = "lblHandNumber";
            nameScope.RegisterName("lblHandBlinds", lblHandBlinds);
            lblHandBlinds.StyleId = "lblHandBlinds";
            nameScope.RegisterName("lblTourId", lblTourId);
            lblTourId.StyleId = "lblTourId";
            nameScope.RegisterName("LastHandDetailsListView", LastHandDetailsListView);
            LastHandDetailsListView.StyleId = "LastHandDetailsListView";
            nameScope.RegisterName("HandHistoryListGrid", HandHistoryListGrid);
            HandHistoryListGrid.StyleId = "HandHistoryListGrid";
            nameScope.RegisterName("HandHistoryListview", HandHistoryListview);
            HandHistoryListview.StyleId = "HandHistoryListview";
            nameScope.RegisterName("lblNoHandsPlayed", lblNoHandsPlayed);
            lblNoHandsPlayed.StyleId = "lblNoHandsPlayed";
            nameScope.RegisterName("PageLoader", PageLoader);
            PageLoader.StyleId = "PageLoader";

            Resources = new ResourceDictionary
            {
                { "cardConverter", new CardConverter() },
                { "intToBool", new IntToBoolConverter() },
                { "ShowdownUser", new ShowdownView() },
                { "HHGameStatus", new HandHistoryGameStatus() },
                { "HHFaceCards", new HandHistoryFaceCards() },
                { "HHPlayerPosition", new HandHistoryPlayerPosition() },
                { "HHPlayerAction", new HandHistoryPlayerAction() },
                { "HHHidePreflop", new HandHistoryHidePreflop() },
                { "HHStartDate", new HandHistoryStartDate() },
                { "HHHandStrength", new HandHistoryHandStrength() },
                { "HHWinnerTextColor", new HandHistoryWinnerText() },
                { "BigNumberToKMBConverter", new BigNumberToKMBConverter() }
            };

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = new Color(0.027450980618596077, 0.0313725508749485, 0.03921568766236305, 0.6000000238418579);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            popupGrid.RowSpacing = 0;
            popupGrid.ColumnSpacing = 0;
            RelativeLayout.SetHeightConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Width));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(closeArea, 0);
            Grid.SetColumn(closeArea, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(closeArea);

            var panelBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = new Color(0.16078431904315948, 0.1764705926179886, 0.20000000298023224, 1),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(panelBackground, 0);
            Grid.SetColumn(panelBackground, 0);
            popupGrid.Children.Add(panelBackground);

            contentGrid.RowSpacing = 0;
            contentGrid.ColumnSpacing = 0;
            Grid.SetRow(contentGrid, 0);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var headerBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = new Color(0.12941177189350128, 0.125490203499794, 0.16078431904315948, 1),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            Grid.SetColumnSpan(headerBackground, 3);
            contentGrid.Children.Add(headerBackground);

            var headerLabel = new Label
            {
                Text = "Hand Details",
                TextColor = Color.White,
                FontSize = 19,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 0);
            Grid.SetColumnSpan(headerLabel, 3);
            contentGrid.Children.Add(headerLabel);

            Grid.SetRow(OnClickHandHistoryImage, 2);
            Grid.SetColumn(OnClickHandHistoryImage, 1);
            OnClickHandHistoryImage.VerticalOptions = LayoutOptions.Center;
            OnClickHandHistoryImage.HorizontalOptions = LayoutOptions.Center;
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickHandHistoryImage.WidthRequest = 164;
            OnClickHandHistoryImage.HeightRequest = 40;
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelTextProperty, "Hand History");
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickHandHistoryImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickHandHistoryImage.Completed += OnClickHandHistory;
            contentGrid.Children.Add(OnClickHandHistoryImage);

            Grid.SetRow(OnClickReturnImage, 2);
            Grid.SetColumn(OnClickReturnImage, 1);
            OnClickReturnImage.VerticalOptions = LayoutOptions.Center;
            OnClickReturnImage.HorizontalOptions = LayoutOptions.Center;
            OnClickReturnImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickReturnImage.WidthRequest = 164;
            OnClickReturnImage.HeightRequest = 40;
            OnClickReturnImage.SetValue(SubmitImage.LabelTextProperty, "Last Hand");
            OnClickReturnImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickReturnImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickReturnImage.Completed += OnClickReturn;
            OnClickReturnImage.IsVisible = false;
            contentGrid.Children.Add(OnClickReturnImage);

            Grid.SetRow(LastHandDetails, 1);
            Grid.SetColumn(LastHandDetails, 0);
            Grid.SetColumnSpan(LastHandDetails, 3);
            LastHandDetails.Padding = new Thickness(0);
            LastHandDetails.BackgroundColor = Color.Transparent;
            LastHandDetails.RowSpacing = 0;
            LastHandDetails.ColumnSpacing = 0;
            LastHandDetails.IsVisible = true;
            RelativeLayout.SetWidthConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Height));
            LastHandDetails.VerticalOptions = LayoutOptions.FillAndExpand;
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            var detailsHeaderBackground = new BoxView
            {
                BackgroundColor = new Color(0.14901961386203766, 0.14901961386203766, 0.19607843458652496, 1)
            };
            Grid.SetRow(detailsHeaderBackground, 0);
            Grid.SetColumn(detailsHeaderBackground, 0);
            Grid.SetColumnSpan(detailsHeaderBackground, 2);
            LastHandDetails.Children.Add(detailsHeaderBackground);

            Grid.SetRow(lblHandStartTime, 0);
            Grid.SetColumn(lblHandStartTime, 0);
            lblHandStartTime.SetBinding(Label.TextProperty, new Binding("HHCurentHandStartDate", converter: (IValueConverter)Resources["HHStartDate"]));
            lblHandStartTime.VerticalOptions = LayoutOptions.StartAndExpand;
            lblHandStartTime.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandStartTime.TextColor = Color.White;
            lblHandStartTime.FontSize = 12;
            lblHandStartTime.Margin = new Thickness(5, 7, 0, 0);
            LastHandDetails.Children.Add(lblHandStartTime);

            Grid.SetRow(lblHandNumber, 0);
            Grid.SetColumn(lblHandNumber, 0);
            lblHandNumber.SetBinding(Label.TextProperty, new Binding("HHCurentHandNo", stringFormat: "Hand Id : {0}"));
            lblHandNumber.VerticalOptions = LayoutOptions.EndAndExpand;
            lblHandNumber.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandNumber.TextColor = Color.White;
            lblHandNumber.FontSize = 12;
            lblHandNumber.Margin = new Thickness(5, 0, 0, 7);
            LastHandDetails.Children.Add(lblHandNumber);

            Grid.SetRow(lblHandBlinds, 0);
            Grid.SetColumn(lblHandBlinds, 1);
            lblHandBlinds.SetBinding(Label.TextProperty, new Binding("HHCurentHandBlinds", converter: (IValueConverter)Resources["BigNumberToKMBConverter"], stringFormat: "Blinds:{0}"));
            lblHandBlinds.VerticalOptions = LayoutOptions.StartAndExpand;
            lblHandBlinds.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandBlinds.TextColor = Color.White;
            lblHandBlinds.FontSize = 12;
            lblHandBlinds.Margin = new Thickness(0, 7, 0, 0);
            LastHandDetails.Children.Add(lblHandBlinds);

            Grid.SetRow(lblTourId, 0);
            Grid.SetColumn(lblTourId, 1);
            lblTourId.SetBinding(Label.TextProperty, new Binding("HHTourId", stringFormat: "Tour ID:{0}"));
            lblTourId.VerticalOptions = LayoutOptions.EndAndExpand;
            lblTourId.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblTourId.TextColor = Color.White;
            lblTourId.FontSize = 12;
            lblTourId.Margin = new Thickness(0, 0, 0, 7);
            LastHandDetails.Children.Add(lblTourId);

            Grid.SetRow(LastHandDetailsListView, 1);
            Grid.SetColumn(LastHandDetailsListView, 0);
            Grid.SetColumnSpan(LastHandDetailsListView, 2);
            LastHandDetailsListView.HasUnevenRows = true;
            LastHandDetailsListView.BackgroundColor = new Color(0.12156862765550613, 0.12156862765550613, 0.16078431904315948, 1);
            LastHandDetailsListView.SeparatorVisibility = SeparatorVisibility.None;
            LastHandDetailsListView.ItemTemplate = CreateHandHistoryTemplate();
            LastHandDetails.Children.Add(LastHandDetailsListView);
            contentGrid.Children.Add(LastHandDetails);

            Grid.SetRow(HandHistoryListGrid, 1);
            Grid.SetColumn(HandHistoryListGrid, 0);
            Grid.SetColumnSpan(HandHistoryListGrid, 3);
            HandHistoryListGrid.BackgroundColor = Color.Transparent;
            HandHistoryListGrid.IsVisible = false;
            HandHistoryListGrid.ColumnSpacing = 0;
            HandHistoryListGrid.RowSpacing = 0;
            HandHistoryListGrid.Padding = new Thickness(0);
            RelativeLayout.SetWidthConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Height));

            HandHistoryListview.BackgroundColor = Color.Transparent;
            HandHistoryListview.SeparatorVisibility = SeparatorVisibility.None;
            HandHistoryListview.HasUnevenRows = true;
            HandHistoryListview.ItemTapped += HandHistoryListview_ItemTapped;
            HandHistoryListview.Margin = new Thickness(0, 0, 0, 10);
            HandHistoryListview.ItemTemplate = CreateHandRowTemplate();
            HandHistoryListGrid.Children.Add(HandHistoryListview);
            contentGrid.Children.Add(HandHistoryListGrid);

            Grid.SetRow(lblNoHandsPlayed, 1);
            Grid.SetColumn(lblNoHandsPlayed, 0);
            Grid.SetColumnSpan(lblNoHandsPlayed, 3);
            lblNoHandsPlayed.Text = "No Hands Played";
            lblNoHandsPlayed.TextColor = Color.White;
            lblNoHandsPlayed.FontSize = 18;
            lblNoHandsPlayed.HorizontalOptions = LayoutOptions.Center;
            lblNoHandsPlayed.VerticalOptions = LayoutOptions.Center;
            lblNoHandsPlayed.HorizontalTextAlignment = TextAlignment.Center;
            lblNoHandsPlayed.VerticalTextAlignment = TextAlignment.Center;
            lblNoHandsPlayed.IsVisible = false;
            contentGrid.Children.Add(lblNoHandsPlayed);

            Grid.SetRow(PageLoader, 1);
            Grid.SetRowSpan(PageLoader, 2);
            Grid.SetColumn(PageLoader, 0);
            Grid.SetColumnSpan(PageLoader, 3);
            PageLoader.HorizontalOptions = LayoutOptions.FillAndExpand;
            PageLoader.VerticalOptions = LayoutOptions.FillAndExpand;
            PageLoader.IsVisible = false;
            contentGrid.Children.Add(PageLoader);

            popupGrid.Children.Add(contentGrid);
            ((Layout<View>)mainLayout).Children.Add(popupGrid);
            Content = mainLayout;
        }
        /// <summary>
        /// Star widths for the twelve columns of a step row; they sum to 100, so each reads as a
        /// percentage. Column 1 holds the game status, columns 2, 3, 4, 6 and 8 hold cards, columns
        /// 5 and 7 are thin gaps, and columns 9–10 hold the amount.
        /// </summary>
        private static readonly double[] HandHistoryColumnWidths = { 1, 24, 10, 10, 10, 1, 10, 1, 10, 12, 10, 1 };

        /// <summary>
        /// One cell per HandHDetails step. Row 0 shows the status, up to five cards taken from
        /// ActionValues, a hand-strength text and the amount. Row 1 lists the step's players from
        /// GHH. Both rows start at column 1, leaving column 0 as a 1% left margin.
        /// </summary>
        private DataTemplate CreateHandHistoryTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(0),
                    ColumnSpacing = 0,
                    RowSpacing = 0
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                foreach (var width in HandHistoryColumnWidths)
                {
                    grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(width, GridUnitType.Star) });
                }

                var actionsRepeater = new RepeaterView();
                Grid.SetRow(actionsRepeater, 1);
                Grid.SetColumn(actionsRepeater, 1);
                Grid.SetColumnSpan(actionsRepeater, 11);
                // Each step's player list comes from its GHH property and is laid out in a single
                // column, one player per line.
                actionsRepeater.SetBinding(RepeaterView.ItemsSourceProperty, new Binding("GHH"));
                actionsRepeater.SetValue(RepeaterView.NoOfColumnsProperty, "1");
                actionsRepeater.IsVisible = true;
                actionsRepeater.SetValue(RepeaterView.ItemTemplateProperty, CreateHandActionTemplate());
                grid.Children.Add(actionsRepeater);

                var headerBackground = new BoxView
                {
                    BackgroundColor = Color.FromRgb(38, 38, 50)
                };
                Grid.SetRow(headerBackground, 0);
                Grid.SetColumn(headerBackground, 1);
                Grid.SetColumnSpan(headerBackground, 11);
                // The header background and the amount label use the same converter and parameter
                // on GameStatus, so they always show or hide together.
                headerBackground.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("GameStatus", converter: FindHandHistoryConverter("HHHidePreflop"), converterParameter: "0"));
                grid.Children.Add(headerBackground);

                var gameStatusLabel = new Label
                {
                    IsVisible = true,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.White,
                    FontSize = 13,
                    Margin = new Thickness(5, 0, 0, 0)
                };
                Grid.SetRow(gameStatusLabel, 0);
                Grid.SetColumn(gameStatusLabel, 1);
                Grid.SetColumnSpan(gameStatusLabel, 3);
                // Spans columns 1–3, 24+10+10 = 44% of the row, so a long status can run under the
                // first card columns.
                gameStatusLabel.SetBinding(Label.TextProperty,
                    new Binding("GameStatus", converter: FindHandHistoryConverter("HHGameStatus")));
                grid.Children.Add(gameStatusLabel);

                // The index string tells HHFaceCards which card to take from ActionValues, "0"
                // through "4". The first three sit in adjacent columns 2–4, and the last two are
                // placed past the 1% gap columns 5 and 7.
                grid.Children.Add(CreateFaceCardImage(2, "0", LayoutOptions.Center));
                grid.Children.Add(CreateFaceCardImage(3, "1", LayoutOptions.Center));
                grid.Children.Add(CreateFaceCardImage(4, "2", LayoutOptions.Center));
                grid.Children.Add(CreateFaceCardImage(6, "3", LayoutOptions.Start));
                grid.Children.Add(CreateFaceCardImage(8, "4", LayoutOptions.Start));

                var handStrengthLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = Color.FromRgb(240, 240, 30),
                    FontSize = 10,
                    Margin = new Thickness(5, 0, 0, 0),
                    LineBreakMode = LineBreakMode.CharacterWrap
                };
                Grid.SetRow(handStrengthLabel, 0);
                Grid.SetColumn(handStrengthLabel, 3);
                Grid.SetColumnSpan(handStrengthLabel, 6);
                // Shows the raw ActionValues text across columns 3–8, the same cells as the card
                // images. Each element's converter on ActionValues decides whether it appears for
                // a given value.
                handStrengthLabel.SetBinding(Label.TextProperty, new Binding("ActionValues"));
                handStrengthLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("ActionValues", converter: FindHandHistoryConverter("HHHandStrength")));
                grid.Children.Add(handStrengthLabel);

                var actionAmountLabel = new Label
                {
                    Margin = new Thickness(0, 0, 5, 0),
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = Color.White,
                    FontSize = 12
                };
                Grid.SetRow(actionAmountLabel, 0);
                Grid.SetColumn(actionAmountLabel, 9);
                Grid.SetColumnSpan(actionAmountLabel, 2);
                // The format trims the number to at most two decimals, so 12.5 shows as "12.5", 10
                // as "10" and 3.456 as "3.46".
                actionAmountLabel.SetBinding(Label.TextProperty, new Binding("ActionAmount", stringFormat: "{0:0.##}"));
                actionAmountLabel.SetBinding(VisualElement.IsVisibleProperty,
                    new Binding("GameStatus", converter: FindHandHistoryConverter("HHHidePreflop"), converterParameter: "0"));
                grid.Children.Add(actionAmountLabel);

                // Cells are wrapped in NativeViewCell because the ListView item template must
                // produce a cell, not a bare view.
                return new NativeViewCell { View = grid };
            });
        }

        /// <summary>
        /// Builds one 30×35 card image in row 0 of a step row. ActionValues and the index go to the
        /// HHFaceCards converter, which picks the image source.
        /// </summary>
        private Image CreateFaceCardImage(int column, string cardIndex, LayoutOptions horizontalOptions)
        {
            var cardImage = new Image
            {
                HeightRequest = 35,
                WidthRequest = 30,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = horizontalOptions
            };
            Grid.SetRow(cardImage, 0);
            Grid.SetColumn(cardImage, column);
            cardImage.SetBinding(Image.SourceProperty,
                new Binding("ActionValues", converter: FindHandHistoryConverter("HHFaceCards"), converterParameter: cardIndex));
            return cardImage;
        }

        /// <summary>
        /// Looks for the converter in the page's Resources first, then in the application's. It
        /// returns null when the key is missing or the entry isn't an IValueConverter, and a
        /// binding with a null converter passes the value through unchanged.
        /// </summary>
        private IValueConverter FindHandHistoryConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
        /// <summary>
        /// One line per player in a step, 20 units high. The six star columns are
        /// 15/35/15/15/10/10, summing to 100. It returns the bare Grid for the RepeaterView, unlike
        /// the ListView templates, which wrap theirs in NativeViewCell.
        /// </summary>
        private DataTemplate CreateHandActionTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Padding = new Thickness(4)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

                var positionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                // PlayerPosition is turned into an image by the HHPlayerPosition converter in
                // column 0.
                positionImage.SetBinding(Image.SourceProperty,
                    new Binding("PlayerPosition", converter: GetResourceConverter("HHPlayerPosition")));
                grid.Children.Add(positionImage, 0, 0);

                var nicknameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12
                };
                // The nickname, amount and credit all take their text color from ActionType
                // through HHWinnerTextColor, so one player line is colored uniformly.
                nicknameLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: GetResourceConverter("HHWinnerTextColor")));
                nicknameLabel.SetBinding(Label.TextProperty, new Binding("Nickname"));
                grid.Children.Add(nicknameLabel, 1, 0);

                var actionImage = new Image
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0)
                };
                // ActionType also selects the action image shown in column 2.
                actionImage.SetBinding(Image.SourceProperty,
                    new Binding("ActionType", converter: GetResourceConverter("HHPlayerAction")));
                grid.Children.Add(actionImage, 2, 0);

                var amountLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12
                };
                // The converter runs first and StringFormat is applied to its result. A string
                // result passes through "{0:0.##}" unchanged.
                amountLabel.SetBinding(Label.TextProperty,
                    new Binding("ActionAmount", converter: GetResourceConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                amountLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: GetResourceConverter("HHWinnerTextColor")));
                grid.Children.Add(amountLabel, 3, 0);
                // The amount spans columns 3–4 and the credit spans columns 4–5. They share column
                // 4, with the amount aligned to the start and the credit to the end.
                Grid.SetColumnSpan(amountLabel, 2);

                var creditLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new Thickness(0, 0, 5, 0),
                    FontSize = 12
                };
                creditLabel.SetBinding(Label.TextProperty,
                    new Binding("PlayerCurrentCredit", converter: GetResourceConverter("BigNumberToKMBConverter"), stringFormat: "{0:0.##}"));
                creditLabel.SetBinding(Label.TextColorProperty,
                    new Binding("ActionType", converter: GetResourceConverter("HHWinnerTextColor")));
                grid.Children.Add(creditLabel, 4, 0);
                Grid.SetColumnSpan(creditLabel, 2);

                return grid;
            });
        }

        /// <summary>
        /// Same two-level lookup as FindHandHistoryConverter, page Resources first and then
        /// application Resources, returning null when the key is absent.
        /// </summary>
        private IValueConverter GetResourceConverter(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value as IValueConverter;
            return null;
        }
        /// <summary>
        /// The per-row template of the hand list, built in code.
        /// </summary>
        DataTemplate CreateHandRowTemplate()
        {
                // Each row has an 82-unit content row plus a 3-unit absolute spacer row. The ten
                // star columns are 1/15/20/5/12/12/12/12/12/3; own cards go in columns 1–2 and the
                // five OpenCard images in columns 4–8.
                return new DataTemplate(() =>
                {
                    Grid ClubGrid = new Grid
                    {
                        StyleId = "ClubGrid",
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        Padding = new Thickness(0),
                        ColumnDefinitions =
                    {
                        new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(15,GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(20,GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(5, GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(3, GridUnitType.Star) }
                    },
                        RowDefinitions =
                    {
                        new RowDefinition{Height=new GridLength(82) },
                        new RowDefinition{Height=new GridLength(3, GridUnitType.Absolute) }
                    }

                    };
                    // The background spans all ten columns and is added to the grid first, so
                    // everything added after it is drawn on top.
                    Image rowBackground = new Image
                    {
                        Aspect = Aspect.Fill,
                        Source = "HandCardsBG",
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Margin = new Thickness(5, 5, 5, 5),
                    };
                    Grid.SetRow(rowBackground, 0);
                    Grid.SetColumnSpan(rowBackground, 10);
                    Grid.SetColumn(rowBackground, 0);
                    // MyCard1–MyCard3 share column 1. Each has an equal left margin and negative
                    // right margin (2/−2, 15/−15, 28/−28), which keeps its width while shifting it
                    // about 13 units further right, so the cards fan out overlapping.
                    Image image1 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(2, 0, -2, 0),

                    };
                    Grid.SetRow(image1, 0);
                    Grid.SetColumn(image1, 1);
                    image1.SetBinding(Image.SourceProperty, new Binding("MyCard1"));
                    Image image2 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(15, 0, -15, 0),
                        IsVisible = true
                    };
                    Grid.SetRow(image2, 0);
                    Grid.SetColumn(image2, 1);
                    image2.SetBinding(Image.SourceProperty, new Binding("MyCard2"));
                    Image image3 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(28, 0, -28, 0),
                        IsVisible = true
                    };
                    Grid.SetRow(image3, 0);
                    Grid.SetColumn(image3, 1);
                    image3.SetBinding(Image.SourceProperty, new Binding("MyCard3"));
                    // MyCard4–MyCard7 share column 2 with growing left margins. The first two are
                    // also translated 12 units left, pulling them back toward the cards in column
                    // 1.
                    Image image4 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(1.5, 0, -1.5, 0),
                        TranslationX = -12
                    };
                    Grid.SetRow(image4, 0);
                    Grid.SetColumn(image4, 2);
                    image4.SetBinding(Image.SourceProperty, new Binding("MyCard4"));
                    Image image5 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(14.5, 0, -14.5, 0),
                        TranslationX = -12
                    };
                    Grid.SetRow(image5, 0);
                    Grid.SetColumn(image5, 2);
                    image5.SetBinding(Image.SourceProperty, new Binding("MyCard5"));
                    Image image6 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(18.5, 0, -14.5, 0)
                    };
                    Grid.SetRow(image6, 0);
                    Grid.SetColumn(image6, 2);
                    image6.SetBinding(Image.SourceProperty, new Binding("MyCard6"));
                    Image image7 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(22, 0, -35, 0),
                    };
                    Grid.SetRow(image7, 0);
                    Grid.SetColumn(image7, 2);
                    image7.SetBinding(Image.SourceProperty, new Binding("MyCard7"));
                    // The OpenCard1–OpenCard5 images each get their own column, 4 through 8, and
                    // are converted to image sources by the page's cardConverter.
                    Image image8 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image8, 0);
                    Grid.SetColumn(image8, 4);
                    // The converter is the page's own "cardConverter" resource, looked up on every row.
                    image8.SetBinding(Image.SourceProperty, new Binding("OpenCard1", converter: Resources["cardConverter"] as IValueConverter));
                    Image image9 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image9, 0);
                    Grid.SetColumn(image9, 5);
                    image9.SetBinding(Image.SourceProperty, new Binding("OpenCard2", converter: Resources["cardConverter"] as IValueConverter));
                    Image image10 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image10, 0);
                    Grid.SetColumn(image10, 6);
                    image10.SetBinding(Image.SourceProperty, new Binding("OpenCard3", converter: Resources["cardConverter"] as IValueConverter));
                    Image image11 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image11, 0);
                    Grid.SetColumn(image11, 7);
                    image11.SetBinding(Image.SourceProperty, new Binding("OpenCard4", converter: Resources["cardConverter"] as IValueConverter));
                    Image image12 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image12, 0);
                    Grid.SetColumn(image12, 8);
                    image12.SetBinding(Image.SourceProperty, new Binding("OpenCard5", converter: Resources["cardConverter"] as IValueConverter));

                    // The hand number sits at the top left across all ten columns, formatted as
                    // "Hands ID: {0}".
                    Label HandNo = new Label
                    {
                        TextColor = Color.White,
                        FontSize = 8,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(10, 5, 0, 0)
                    };
                    Grid.SetRow(HandNo, 0);
                    Grid.SetColumn(HandNo, 0);
                    Grid.SetColumnSpan(HandNo, 10);
                    HandNo.SetBinding(Label.TextProperty, new Binding("HandNumber", BindingMode.Default, stringFormat: "Hands ID: {0}"));
                    // The player name sits at the bottom left, across the first six columns.
                    Label playerName = new Label
                    {
                        TextColor = Color.White,
                        FontSize = 8,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(10, 0, 0, 6)
                    };
                    Grid.SetRow(playerName, 0);
                    Grid.SetColumn(playerName, 0);
                    Grid.SetColumnSpan(playerName, 6);
                    playerName.SetBinding(Label.TextProperty, new Binding("PlayerName"));
                    Label bestHandRolName = new Label
                    {
                        Text = "",
                        TextColor = Color.White,
                        FontSize = 8,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 0, 5)
                    };
                    Grid.SetRow(bestHandRolName, 0);
                    Grid.SetColumn(bestHandRolName, 0);
                    Grid.SetColumnSpan(bestHandRolName, 10);
                    Label winAmt = new Label
                    {
                        Text = "",
                        TextColor = Color.FromRgba(245, 99, 96, 255),
                        FontSize = 8,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.End,
                        Margin = new Thickness(0, 0, 10, 5)
                    };
                    Grid.SetRow(winAmt, 0);
                    Grid.SetColumn(winAmt, 0);
                    Grid.SetColumnSpan(winAmt, 10);
                    // Add order sets drawing order: background, then own cards, then OpenCard
                    // images, then the text labels on top.
                    ClubGrid.Children.Add(rowBackground);
                    ClubGrid.Children.Add(image1);
                    ClubGrid.Children.Add(image2);
                    ClubGrid.Children.Add(image3);
                    ClubGrid.Children.Add(image4);
                    ClubGrid.Children.Add(image5);
                    ClubGrid.Children.Add(image6);
                    ClubGrid.Children.Add(image7);
                    ClubGrid.Children.Add(image8);
                    ClubGrid.Children.Add(image9);
                    ClubGrid.Children.Add(image10);
                    ClubGrid.Children.Add(image11);
                    ClubGrid.Children.Add(image12);
                    ClubGrid.Children.Add(HandNo);
                    ClubGrid.Children.Add(playerName);
                    ClubGrid.Children.Add(bestHandRolName);
                    ClubGrid.Children.Add(winAmt);
                    return new NativeViewCell { View = ClubGrid };
                });
        }

    }
    /// <summary>
    /// Shape of the hand-details JSON reply. ObjGamestatus stays null when the reply lacks it, and
    /// also on the empty object returned after a fetch error.
    /// </summary>
    public class HandHistoryDetails
    {
        public HandLevelDetails ObjGamestatus { get; set; }
    }
    /// <summary>
    /// Derives from List so Json.NET reads a JSON array straight into it, and so LINQ and Count
    /// work on it in OnHandTap.
    /// </summary>
    public class HandLevelDetails : List<HandHDetails>
    {
       
    }
    /// <summary>
    /// One step of a hand, bound by the step-row template. GameStatus drives the status text and
    /// header visibility, ActionValues drives the cards and strength text, and GHH feeds the player
    /// repeater.
    /// </summary>
    public class HandHDetails
    {
        public string GameStatus { get; set; }
        public string ActionValues { get; set; }
        public double ActionAmount { get; set; }
        /// <summary>
        /// Kept as a string. OnHandTap picks one step's TransDate, and the HHStartDate converter
        /// formats it for the header.
        /// </summary>
        public string TransDate { get; set; }
        public List<HandPlayerDetails> GHH { get; set; }
    }
    /// <summary>
    /// One player line in a step's repeater. Nickname, PlayerPosition, ActionType, ActionAmount and
    /// PlayerCurrentCredit are bound by the player-line template; Userid isn't bound in these
    /// templates.
    /// </summary>
    public class HandPlayerDetails
    {
        public string Userid { get; set; }
        public string Nickname { get; set; }
        public string PlayerPosition { get; set; }
        public double PlayerCurrentCredit { get; set; }
        public string ActionType { get; set; }
        public double ActionAmount { get; set; }
    }
}
