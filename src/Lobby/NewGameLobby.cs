using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using Plugin.Settings;
using Plugin.Settings.Abstractions;
using FenneTra.LanguageHelpers;
using FenneTra.ViewModels;
using FenneTra.Requests;
using Rg.Plugins.Popup.Services;
using FenneTra.UtilityClasses;
using FenneTra.Repository;
using FenneTra.Models;
using FenneTra.Helpers;
using FenneTra.Frames;
using System.Collections.ObjectModel;
using TouchTracking;
using FenneTra.NativeControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.Service;

namespace FenneTra.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewGameLobby : ContentPage, IDisposable
    {
        #region Public Properties
        public int GameID { get; set; } = 0;
        public string GamePrefix { get; set; } = "";
        public ObservableCollection<CommonTables> TableListSource { get; set; }
        public string PageTitle { get; set; }
        public int GameType { get; set; }
        #endregion

        #region API Repository        
        List<GameTableList> gameTables = new List<GameTableList>();
        #endregion

        #region Attribute Declaration
        private string buyFilterValue;
        bool IsLobbySet = false;
        bool rotationCheck;
        bool refreshCheck = false;
        private bool disposed = false;
        private bool dataCheck = false;
        private string minBlindGlb;
        #endregion

        #region Common View Model
        GameLobbyViewModel txm;
        CommonMethods commonMethod;
        #endregion

        #region Constructor
        public NewGameLobby()
        {
            try
            {
                InitializeComponent();
                commonMethod = new CommonMethods();
                RegisterAppTheme((int)App.Current.UserTheme);
                UpdateTouchValues((int)App.Current.UserTheme);
                RegisterLanguage((int)App.Current.UserLanguage);
                Title = CrossSettings.Current.GetValueOrDefault(SettingsLanguageConst.GAME_NAME_TITLE, "");
                possibleShowsCat = CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.LOBBY_POSSI_SHOW_CAT, "");
                if (!String.IsNullOrEmpty(possibleShowsCat))
                {
                    // A stored category containing "2" shows the two-column grid; any other
                    // non-empty value shows the single list. When nothing is stored, neither
                    // visibility is set here and the XAML defaults apply.
                    if (possibleShowsCat.Contains("2"))
                        GameTableList2.IsVisible = true;
                    else
                        GameTableList.IsVisible = true;
                }                
                GameTableList2.SeparatorColor = Color.Transparent;
                // Guests cannot refresh. The spinner is stopped at once so it does not stay stuck,
                // and the login prompt opens instead.
                GameTableList.RefreshCommand = new Command(() => {
                    if (CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.IS_GUEST_LOGIN, false))
                    {
                        GameTableList.IsRefreshing = false;
                        commonMethod.OpenLoginPromotionType(1);
                    }
                    else
                        OnDoRefreshing(); 
                });
                GameTableList2.RefreshCommand = new Command(() => {
                    if (CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.IS_GUEST_LOGIN, false))
                    {
                        GameTableList2.IsRefreshing = false;
                        commonMethod.OpenLoginPromotionType(1);
                    }
                    else
                        OnDoRefreshing();
                });
                // A message on this channel re-reads the stored filters and reloads the table
                // list.
                MessagingCenter.Subscribe<string>("aaaaaaaa", "Lobby", (message) => { FilterRefreshListView(); });
            }
            catch(Exception e)
            { }
        }
        #endregion

        #region Set SIze Change
        private void SizeChanged(int UIDeviceOrientation)
        {
            // Cases 1 to 4 set column sizes and list scale. Cases 1 and 2 use equal widths; cases
            // 3 and 4 use narrowing widths and turn on uneven rows. Odd cases scale to 0.9 and
            // even ones to 0.78.
            switch (UIDeviceOrientation)
            {
                case 1:
                    {                        
                        GridLayoutVisibilitySetter(30, 30, 30, 30, 30, 30, 30);
                        gameList.Scale = 0.9;
                        break;
                    }
                case 2:
                    {                        
                        GridLayoutVisibilitySetter(30, 30, 30, 30, 30, 30, 30);
                        gameList.Scale = 0.78;
                        break;
                    }
                case 3:
                    {                       
                        GridLayoutVisibilitySetter(30, 29, 28, 28, 26, 25, 25);
                        gameList.Scale = 0.9;
                        GameTableList.HasUnevenRows = true;                        
                        break;
                    }
                case 4:
                    {                        
                        GridLayoutVisibilitySetter(30, 29, 28, 28, 26, 25, 25);
                        gameList.Scale = 0.78;
                        GameTableList.HasUnevenRows = true;                        
                        break;
                    }
            }
        }
        #endregion

        #region _txm.RequestSuccess Event
        /// <summary>
        /// This method Event handle when Api Response Received Successfully ,call api method
        /// </summary>
        /// <param name="_vm">View model holding the received table list</param>
        private void _txm_RequestSuccess(GameLobbyViewModel _vm)
        {            
            NativeLoader.ShowLoader(false);            
            // While the filter panel is open the two-column list stays hidden, so the rebuild
            // below takes the one-column path.
            if (txm.IsFilterVisible)
                GameTableList2.IsVisible = false;
            else
                GameTableList2.IsVisible = true;
            List<GameTableList> gTables = _vm.lstGameTables;
            if (_vm != null)
            {
                if (gTables != null)
                {                    
                            if (_vm.TableType == "LIMIT")
                            {
                                String setVallnp = _vm.SetMinblinds;
                                // For LIMIT tables the minimum blind is reformatted from its
                                // numeric value using the SetMinblinds string.
                                _vm.MinBlind = commonMethod.AssigStringFromAmt(Convert.ToDouble(_vm.MinBlind), setVallnp);
                            }
                            int possibleShowsCatInt = Convert.ToInt32(possibleShowsCat);
                            if (GameTableList2.IsVisible)
                            {
                                ObservableCollection<CommonTables> lstTablk = new ObservableCollection<CommonTables>();
                                foreach (GameTableList obj in _vm.lstGameTables)
                                {
                                    CommonTables objj = commonMethod.MapGameTableToCommonTable(obj);
                                    objj.AssignedCategory = possibleShowsCatInt;
                                    lstTablk.Add(objj);
                                }
                                if (lstTablk.Count > 0)
                                {
                                    // Only tables whose GameType equals the stored category number
                                    // are kept. Every mapped row is also stamped with that
                                    // category.
                                    var Rslt = lstTablk.Where(I => I.GameType == possibleShowsCatInt).ToList();
                                    // Each bound entry wraps a group of tables in lstCommonTables,
                                    // so one list row carries the cells for both columns.
                                    IEnumerable<List<CommonTables>> lstTable = Rslt.Chunk2(2);
                                    // The old rows are cleared only when the response produced at
                                    // least one table.
                                    _vm.TableListSource.Clear();
                                    foreach(List<CommonTables> objtl in lstTable)
                                    {
                                        _vm.TableListSource.Add(new CommonTables() { lstCommonTables = objtl });
                                    }                                    
                                }
                                txm.CreateTableClickCommand = new Command(async () => OnCreateTableClicked(this, EventArgs.Empty));
                                GameTableList2.FlowColumnTemplate = GTableListTempalte;
                                txm.FlowColumnCount = 2;
                                GameTableList2.FlowColumnCount = 2;      
                                // The empty-state icon follows the bound row count after
                                // rebuilding, not the raw response size.
                                if(_vm.TableListSource.Count <=0)                                
                                    _vm.IsShowNoDataFoundIcon = true;                                
                                else
                                    _vm.IsShowNoDataFoundIcon = false;

                            }
                            else
                            {
                                ObservableCollection<CommonTables> lstTablk = new ObservableCollection<CommonTables>();
                                foreach (GameTableList obj in _vm.lstGameTables)
                                {
                                    CommonTables objj = commonMethod.MapGameTableToCommonTable(obj);
                                    objj.AssignedCategory = possibleShowsCatInt;
                                    lstTablk.Add(objj);
                                }
                                if (lstTablk.Count > 0)
                                {
                                    var Rslt = lstTablk.Where(I => I.GameType == possibleShowsCatInt).ToList();                                    
                                    _vm.TableListSource.Clear();
                                    foreach (CommonTables objtl in Rslt)
                                    {
                                        // The one-column list still wraps each table in a
                                        // single-item lstCommonTables, so both templates read the
                                        // same shape.
                                        _vm.TableListSource.Add(new CommonTables() {lstCommonTables=new List<CommonTables>() { objtl } });
                                    }
                                }
                                txm.CreateTableClickCommand = new Command(async () => OnCreateTableClicked(this, EventArgs.Empty));
                                GameTableList.ItemTemplate = GTableListTempalte;
                                txm.FlowColumnCount = 1;
                                if (_vm.TableListSource.Count <= 0)
                                    _vm.IsShowNoDataFoundIcon = true;
                                else
                                    _vm.IsShowNoDataFoundIcon = false;
                            }                    
                }
                GC.Collect();                                
            }            
            MsgNotificationFall = true;  
        }
        #endregion

        #region _txm.RequestFailed Event
        /// <summary>
        /// This method Event handle when Api Response Failed,call your own code
        /// </summary>
        private void _txm_RequestFailed()
        {
            NativeLoader.ShowLoader(false);
        }
        #endregion

        #region _txm.RequestError Event
        /// <summary>
        /// This method Event handle when Api Response Get Error,call your own code fill textbox values here
        /// </summary>
        /// <param name="errObj">Error Object</param>
        private void _txm_RequestError(ErrorViewModel errObj)
        {
            NativeLoader.ShowLoader(false);
        }
        #endregion

        #region Unhandled ExceptionChange Event
        /// <summary>
        /// This method call when Api call Failed
        /// </summary>
        void DispatcherUnhandledExceptionChange()
        {
            try
            {
                // Hiding the loader is marshalled to the main thread. If scheduling throws, it is
                // called directly instead.
                Device.InvokeOnMainThreadAsync(RequestFailed);
            }
            catch (Exception)
            {
                RequestFailed();
            }
        }

        /// <summary>
        /// This method call when Any Exception Failed
        /// </summary>
        void RequestFailed()
        {
            NativeLoader.ShowLoader(false);
        }
        #endregion

        #region Tap Event Handling
        private void Handle_ItemTapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            if (e.Item is CommonTables)
            {
                //--Handle item tapping here
                var commonItem = (CommonTables)e.Item;
                int tableId = Convert.ToInt32(commonItem.TableID);
                OnTableTapped(tableId);
            }
            // Clearing the selection on the visible list lets the same row be tapped again.
            if (GameTableList.IsVisible)
                GameTableList.SelectedItem = null;
            else
                GameTableList2.SelectedItem = null;
        }

        /// <summary>
        /// This method call Handle Item Tapped Event
        /// </summary>
        /// <param name="tableId">Id of the tapped table</param>
        async void OnTableTapped(int tableId)
        {
            if (CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.IS_GUEST_LOGIN, false))
                commonMethod.OpenLoginPromotionType(1);
            else
            {
                // Ids of zero or less are ignored.
                if (tableId > 0)
                {
                    // Lookup uses gameTables rather than the bound rows. A tapped id with no match
                    // there does nothing.
                    GameTableList tappedTable = gameTables.Find(x => x.TableID == tableId);
                    if (tappedTable != null)
                    {
                        // Tables count as merged when type, ante, seat range, buy-in range and
                        // blind range all match the tapped table's. Only a group of two or more
                        // opens the chooser; a lone table starts directly.
                        var qList = gameTables.Where(c => c.TableType == tappedTable.TableType && c.AnteValue == tappedTable.AnteValue && c.MinSeat == tappedTable.MinSeat && c.MaxSeat == tappedTable.MaxSeat && c.MinBuyIn == tappedTable.MinBuyIn && c.MaxBuyIn == tappedTable.MaxBuyIn && c.MinBlind == tappedTable.MinBlind && c.MaxBlind == tappedTable.MaxBlind).ToList();
                        if (qList != null && qList.Count > 1)
                        {
                            StringBuilder strTbNames = new StringBuilder();
                            foreach (var table in qList)
                            {
                                if (strTbNames.Length > 0)
                                    strTbNames.Append(",");
                                strTbNames.Append(table.TableName);
                            }
                            // The action sheet lists the merged tables' names. Its result is the
                            // chosen name, or null or empty when dismissed, and then nothing
                            // starts.
                            var popAction = await DisplayActionSheet(StrLanguageHelper.Multiple_Tables_Merged, null, null, strTbNames.ToString().Split(',').ToArray());
                            if (!string.IsNullOrEmpty(popAction))
                            {
                                // The chosen table is found again by name in the full list, so the
                                // first table with that name is the one started.
                                GameTableList sTable = gameTables.Find(x => x.TableName == popAction);
                                if (sTable != null)
                                {
                                    OnGameStart(sTable);
                                }
                            }
                        }
                        else
                        {
                            OnGameStart(tappedTable);
                        }
                    }
                }
            }
        }

        private void TableHeaderTapEvent()
        {

        }
        #endregion

        #region Text and Others methods

        /// <summary>
        /// This method call when Back button press
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Two parents up is cast to MasterDetail, so the page must be hosted in that layout.
            // Back toggles the side menu: it closes the menu if open and opens it otherwise.
            MasterDetail masterDetail = (MasterDetail)Parent.Parent;
            if (masterDetail.IsPresented)
            {
                masterDetail.IsPresented = false;
            }
            else
            {
                masterDetail.IsPresented = !masterDetail.IsPresented;
            }
            // Returning true consumes the back press, so the lobby is never popped by it.
            return true;
        }

        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            txm.IsFilterVisible = false;
            OnDoRefreshing();
        }
        public void FilterRefreshListView()
        {
            buyFilterValue = CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.BUYIN_FILTER, "");
            String gameTypeFilterValue = CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.GAMETYPE_FILTER, "");
            // A stored buy-in filter of "1" sends an empty blind filter. Any other value sends the
            // stored blind filter.
            if (buyFilterValue == "1")
                txm.TableFilterByBlinds = "";
            else
            {
                txm.TableFilterByBlinds = CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.BLIND_FILTER, "");
            }
            // The same rule applies to game type: "1" clears it, and any other value passes it
            // through unchanged.
            if (gameTypeFilterValue == "1")
            {
                txm.TableFilterByGameType = "";
            }
            else
            {
                txm.TableFilterByGameType = CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.GAMETYPE_FILTER, "");
            }
            GetApiTableLists();
        }

        /// <summary>
        /// This method call for same as Refresh and call Refreshing methods
        /// </summary>
        void OnDoRefreshing()
        {
            // The flag marks the next load as a user refresh before the request is sent.
            AppConstants.IsRefresh = true;
            GetApiTableLists();
        }

        /// <summary>
        /// This method will call when Webservice request received successfully
        /// </summary>
        /// <param name="_vm">This method set some values tables Grid values</param>
        void SuccessRefreshMethods(GameLobbyViewModel _vm)
        {
            // dataCheck records the inverse of RefreshControl's result and later picks the loading
            // bar value.
            if (RefreshControl(_vm))
                dataCheck = false;
            else
                dataCheck = true;
        }
        #endregion

        #region On Navigated OR Disappearing Methods
        async protected override void OnNavigatedTo(NavigatedToEventArgs args)
        {
            // A non-empty bonus setting shows the unit dialog, and the setting is rewritten to "2"
            // before awaiting it.
            if (!String.IsNullOrEmpty((String)CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.LOGIN_IST_HALF_BONUS, "")))
            {
                CrossSettings.Current.AddOrUpdateValue(SettingsPokerConst.LOGIN_IST_HALF_BONUS, "2");
                await commonMethod.UnitDialog(0, "");
            }
            AppConstants.LastPageTitle = "Lobby";            
            // Unsubscribing first means repeated visits to the page keep a single handler instead
            // of stacking them.
            MessagingCenter.Unsubscribe<string>("Lobby", "Lobby");
            MessagingCenter.Subscribe<string>("Lobby", "Lobby", async(message) =>
            {
                if (message == "LobbyGame")
                {
                    if (!String.IsNullOrEmpty((String)CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.LOGIN_IST_HALF_BONUS, "")))
                    {
                        CrossSettings.Current.AddOrUpdateValue(SettingsPokerConst.LOGIN_IST_HALF_BONUS, "2");
                        await commonMethod.UnitDialog(0, "");
                    }
                }
            });
            // Loading starts only after the message handler is in place.
            StartRefresh();
        }

        protected override void OnDisappearing()
        {
            // The loading bar value depends on whether the last refresh check succeeded: 0 when
            // dataCheck is set, 5 otherwise.
            if (dataCheck)
                commonMethod.AssigLoadingBar(0);
            else
                commonMethod.AssigLoadingBar(5);
            // These handlers are detached here, and the cached and bound tables are dropped, so a
            // later visit reloads from scratch.
            App.RefreshTouch -= Rotation;
            App.CoinsMsg -= CoinsValue;
            gameTables.Clear();
            txm.TableListSource.Clear();
            NativeLoader.ShowLoader(false);
        }
        #endregion

        async void OnCreateTableClicked(object sender, EventArgs e)
        {
            // Any open popup is closed first, and the popup flag is set even when the guest prompt
            // follows.
            if (App.IsPopupOpen)
                await PopupNavigation.Instance.PopAsync();
            App.IsPopupOpen = true;
            if (CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.IS_GUEST_LOGIN, false))
                commonMethod.OpenLoginPromotionType(1);
            else
            {
                // Taps are throttled through a stored timestamp. Only when more than 3 seconds
                // have passed, or the span is exactly zero, is the action taken and the stamp
                // renewed; otherwise only a click sound plays.
                DateTime btnTime = DateTime.Now;
                string minTimeStamp = CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.GAMEBTNTIME, "");
                if (!String.IsNullOrEmpty(minTimeStamp))
                    btnTime = DateTime.Parse(minTimeStamp);
                TimeSpan span = DateTime.Now - btnTime;
                if (span.TotalSeconds == 0 || span.TotalSeconds > 3)
                {
                    CrossSettings.Current.AddOrUpdateValue(SettingsPokerConst.GAMEBTNTIME, DateTime.Now.ToString());
                    CrossSettings.Current.AddOrUpdateValue(SettingsPokerConst.CREATE_TABLE_FLAG, 1);
                    // A new table is described with GameID 0. GameType 1 maps to NOLIMIT and any
                    // other value to LIMIT, and the page's GameID is passed as the category.
                    TableDetails td = new TableDetails() { GameID = 0, TableType = GameType == 1 ? "NOLIMIT" : "LIMIT", GameName = PageTitle, Category = GameID, SubCategory = GamePrefix, MinBlinds = minBlindGlb, MinPlayerCount = 1 };
                    await Navigation.PushAsync(new StartGameClubVariation(td));
                }
                else
                {
                    SoundFile.Btn_Click_Sound();
                }
            }
        }

        private async void ItemTapping(GameTableList sTable)
        {
            // Guests are sent to login only for tables in category 1 or 2; other categories stay
            // open to them.
            if (CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.IS_GUEST_LOGIN, false) && sTable != null && (sTable.Category == 1 || sTable.Category == 2))
                commonMethod.OpenLoginPromotionType(1);
            else
            {
                DateTime btnTime = DateTime.Now;
                string minTimeStamp = CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.GAMEBTNTIME, "");
                if (!String.IsNullOrEmpty(minTimeStamp))
                    btnTime = DateTime.Parse(minTimeStamp);
                TimeSpan span = DateTime.Now - btnTime;
                if (span.TotalSeconds == 0 || span.TotalSeconds > 3)
                {
                    CrossSettings.Current.AddOrUpdateValue(SettingsPokerConst.GAMEBTNTIME, DateTime.Now.ToString());
                    if (sTable != null)
                    {
                        // The bot-game setting chooses the bot Hold'em screen over the regular
                        // game screen.
                        if (CrossSettings.Current.GetValueOrDefault(SettingsPokerConst.IS_BOT_GAME, false))
                            await Navigation.PushAsync(new StartGameBotHoldem(sTable));
                        else
                        {
                            await Navigation.PushAsync(new StartGameClubVariation(sTable));
                        }
                    }
                }
                else
                {
                    SoundFile.Btn_Click_Sound();
                }
            }
        }
    }
}
