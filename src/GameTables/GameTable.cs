/*
 * Runs one poker table screen. The constructor builds the view in code, and ReInitializeComponent
 * then creates the table helpers and the view model, connects the view model's server events to
 * this page's handlers, and lays out one seat per place before asking the server to open the
 * table. Incoming lines (seats, credit requests, tournament breaks and results, chat) arrive as
 * tab-split string arrays and update seats or open popups and overlays. Seat reservations, chat
 * and most popup commands go out as tab-separated, newline-ended lines that carry the user's email
 * and the table id. ModCommon.IsGameTableOpen is set when the page is built, is cleared by
 * CloseTable, and gates the profile popups.
 */
using Newtonsoft.Json;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.GameTables;
using System.Threading.Tasks;
using FenneTra.Views.CocossharpGameTable.POPUPPAGES;
using FenneTra.Views.GameTables.SubViews;
using Plugin.Geolocator;
using Plugin.SimpleAudioPlayer;
using Rg.Plugins.Popup.Services;
using RoundedBoxView.Forms.Plugin.Abstractions;
using System;
using System.Diagnostics;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        /// <summary>
        /// Empties both boards and hides every player-side control. After a lost connection, this
        /// keeps the old hand from staying on screen under the close-table overlay.
        /// </summary>
        private void ClearTableOnDisconnect()
        {
            try
            {
                TableCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                TableCard5.SetCardValue(GameCardValues.CLEARIMAGE);

                // The second board is only cleared on run-it-twice tables, because only those
                // boards are in use there.
                if (IsRITTable)
                {
                    TableRITCard1.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard2.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard3.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard4.SetCardValue(GameCardValues.CLEARIMAGE);
                    TableRITCard5.SetCardValue(GameCardValues.CLEARIMAGE);
                }

                // Seat 0 is used here rather than a player's seat. The action and pre-play helpers
                // carry the hide commands for the player controls.
                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", new string[] { "" });
                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", new string[] { "" });

                HideActionControlButtons();
                ShowHideBetBar(false);

                // Runs last, after the view-side reset. If the action is null, the invoke throws
                // and the error is only logged.
                objGameTablesViewModel.SetClearTableAction.Invoke();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ClearTableOnDisconnect : " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Only tables with StakeType "BL" use the bet bar; on any other table, nothing happens.
        /// The bar is reset on both show and hide, so a hidden bar comes back with its default
        /// values.
        /// </summary>
        private void ShowHideBetBar(bool isShow)
        {
            try
            {
                if (objTable.StakeType == "BL")
                {
                    BetBar.ResetBetbar();

                    if (isShow)
                    {
                        // A one-millisecond animation whose callback sets the visibility. The
                        // change is applied on the animation's tick instead of immediately.
                        BetBar.Animate("BetBarShow", new Animation((d) =>
                        {
                            BetBar.IsVisible = true;
                        }, 1, 0, Easing.Linear), 1, 1, null);
                    }
                    else
                    {
                        BetBar.Animate("BetBarHide", new Animation((d) =>
                        {
                            BetBar.IsVisible = false;
                        }, 1, 0, Easing.Linear), 1, 1, null);
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable -  ShowHideBetBar " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void TabCardCommand(string TableID)
        {
            try
            {
                // Broadcasts the table id under "CardTabInfo" with the application as sender, for
                // any MessagingCenter subscriber.
                MessagingCenter.Send((App)App.Current, "CardTabInfo", TableID);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog($"GameTable - TabCardCommand: {ex.Message} -> {ex.StackTrace}");
            }
        }

        /// <summary>
        /// Handles a seat tap. SEATONTABLE on an empty seat starts a reservation, and EMOJIBOX
        /// while seated opens a profile popup for the tapped seat. All failures end in a log entry
        /// or a toast, not an exception.
        /// </summary>
        async void PlayerControl_OnSeatHereClicked(int SeatNo, string ActionType)
        {
            try
            {
                // A reservation is still pending, so further taps are ignored. This prevents
                // sending a second RESERVE before the server answers.
                if (objGameTablesViewModel.SeatNoForReserve > 0)
                {
                    return;
                }

                // Only real-money users who are not yet seated need GPS, and only on tables with
                // IsGPSEnable. Without a granted permission, the tap stops here.
                if (!ModCommon.IsPlayMoneyUser)
                {
                    try
                    {
                        if (objGameTablesViewModel.MySeatNo < 0 && ActionType == "SEATONTABLE")
                        {
                            if (objTable.IsGPSEnable && !CrossGeolocator.Current.IsListening)
                            {
                                if (!await SetGPSOn())
                                {
                                    CustomToast.ShortMessage("Please allow GPS permissions!!");
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        ModCommon.TraceLog($"ERROR GameTable PlayerControl_OnSeatHereClicked : {ex.Message} STACK STRACE : {ex.StackTrace} ");
                        CustomToast.ShortMessage("Please allow GPS permissions!!");
                        return;
                    }
                }

                // Taken when the user has no seat (negative MySeatNo) or has stood up. Tournament
                // seats are not reserved from here.
                if (objGameTablesViewModel.MySeatNo < 0 || objGameTablesViewModel.isStandup)
                {
                    if (ActionType == "SEATONTABLE")
                    {
                        if (!IsTourney)
                        {
                            // Real-chip balance on "R" tables, play chips otherwise. For example,
                            // with Min_Limit 100, a balance of 250 reserves the seat, while 80
                            // only shows "Not enough Chips."
                            var BalanceCheck = objGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip;
                            if (BalanceCheck >= Convert.ToDouble(objGameTablesViewModel.Min_Limit))
                            {
                                try
                                {
                                    // Set before sending, so any tap that arrives while the
                                    // RESERVE is in flight is rejected by the guard above.
                                    objGameTablesViewModel.SeatNoForReserve = SeatNo;
                                    if (objGameTablesViewModel.objAsyncSocketClient.SendCommand != null)
                                    {
                                        // Field order of the RESERVE line is: email, seat, game
                                        // id, table id, 0, money type, min stake, max stake, min
                                        // limit. The server answers with ASKCREDIT or RESERVEFAIL.
                                        objGameTablesViewModel.objAsyncSocketClient.SendCommand.Execute($"RESERVE\t{App.objMainUserViewModel.UserEmail}\t{SeatNo}\t{objGameTablesViewModel.GameID}\t{objGameTablesViewModel.tableid}\t0\t{objGameTablesViewModel.MoneyType}\t{objGameTablesViewModel.MinStake}\t{objGameTablesViewModel.MaxStake}\t{objGameTablesViewModel.Min_Limit}\n");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    ModCommon.TraceLog($"ERROR CMD CUSTOMCREDIT : {ex.Message} STACK STRACE : {ex.StackTrace} ");
                                }
                            }
                            else
                            {
                                CustomToast.ShortMessage("Not enough Chips.");
                            }
                        }
                    }
                }
                else if (objGameTablesViewModel.MySeatNo > 0 && ActionType == "EMOJIBOX")
                {
                    // Tapping another player's seat opens that player's profile. Tapping your own
                    // seat opens your own profile, which also shows the remaining emoji and
                    // time-bank counts.
                    if (objGameTablesViewModel.MySeatNo != SeatNo)
                    {
                        // IsPageOpen on the reused popup instance stops a second push while it is
                        // already showing.
                        if (ModCommon.IsGameTableOpen && !ObjShowOtherProfileData.IsPageOpen)
                        {
                            var PlayerName = GetPlayerComponent(SeatNo).PlayerDisplayName;
                            var PlayerID = GetPlayerComponent(SeatNo).PlayerId;

                            ObjShowOtherProfileData.IsPageOpen = true;
                            ObjShowOtherProfileData.EmojiSeatNo = SeatNo;
                            ObjShowOtherProfileData.PlayerID = PlayerID;
                            ObjShowOtherProfileData.PlayerName = PlayerName;
                            ObjShowOtherProfileData.SeatNo = SeatNo;
                            ObjShowOtherProfileData.ProfileURL = GetPlayerComponent(SeatNo).PlayerImageURL;
                            PopupNavigation.Instance.PushAsync(ObjShowOtherProfileData);
                        }
                    }
                    else if (objGameTablesViewModel.MySeatNo == SeatNo)
                    {
                        if (ModCommon.IsGameTableOpen && !ObjShowOwnProfileData.IsPageOpen)
                        {
                            var PlayerName = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerDisplayName;
                            var PlayerID = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerId;
                            var EmojiLeft = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerEmojiCount;
                            var TimeBankLeft = GetPlayerComponent(objGameTablesViewModel.MySeatNo).PlayerTimeBankCount;


                            ObjShowOwnProfileData.IsPageOpen = true;
                            ObjShowOwnProfileData.EmojiSeatNo = SeatNo;
                            ObjShowOwnProfileData.PlayerID = PlayerID;
                            ObjShowOwnProfileData.PlayerName = PlayerName;
                            ObjShowOwnProfileData.EmojiLeft = EmojiLeft;
                            ObjShowOwnProfileData.TimeBankLeft = TimeBankLeft;
                            PopupNavigation.Instance.PushAsync(ObjShowOwnProfileData);
                        }
                    }
                }
                else
                {
                    // Reached by any other tap while already seated. Tournament players get no
                    // toast.
                    if (!IsTourney)
                    {
                        CustomToast.ShortMessage("You are already on table");
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PlayerControl_OnSeatHereClicked " + ex.Message.ToString() + ex.StackTrace);
            }
        }
        #region Method

        /// <summary>
        /// Rebuilds all table state from objTable: five BaseGameTable helpers with the same id and
        /// name (the tournament name on tournament tables), a new view model, its event handlers,
        /// the seats and the chat. PlayersServerActions must come after the view model exists,
        /// because it sends OPENTABLE through it. The body has no await, so it runs to completion
        /// synchronously when called. Any exception is logged, which leaves the page partly set up.
        /// </summary>
        public async Task ReInitializeComponent()
        {
            #region Table Checked
            try
            {
                objBaseGameTable = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                objBaseGameTableAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                objBaseGameTablePrePlayeAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                objBaseGameTableAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                objBaseGamePlayerAllCommandAction = new BaseGameTable(Convert.ToInt32(objTable.tableid), Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName));
                objGameTablesViewModel = new GameTablesViewModel(objTable);
                objGameTablesViewModel.UpdateGameTable += NotifyLiveBaseGameTable;
                objGameTablesViewModel.UpdateGameTableMove += UpdateGameTableMove;
                objGameTablesViewModel.UpdateGameTableAllCommands += UpdateGameTableAllCommands;
                objGameTablesViewModel.UpdateGameTablePlayerCommands += UpdateAllCommandsForPlayers;
                objGameTablesViewModel.NoInternetConnection += ObjGameTablesViewModel_NoInternetConnection;
                objGameTablesViewModel.IsTourneyWatcher += ObjGameTablesViewModel_IsTourneyWatcher;
                objGameTablesViewModel.SetDefaultSponserSize += ObjGameTablesViewModel_SetDefaultSponserSize;
                // The table's chat: SENDCHAT lines go out for this table, its CHAT lines (sender, text, avatar) come in.
                ObjChatBox.ChatCommand += c => objGameTablesViewModel.Send($"{c[0]}\t{App.objMainUserViewModel.UserEmail}\t{objGameTablesViewModel.tableid}\t{c[1]}\n");
                objGameTablesViewModel.UpdateChat += msg => ObjChatBox.ReceiveChat(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Skip(msg, 2)));
                PlayersServerActions();
                BindingContext = objGameTablesViewModel;
                SetTableTheme();
                objBaseGameTableAction?.NotifyPlayerControl(0, "HIDECONTROL", "");
                objBaseGameTablePrePlayeAction?.NotifyPlayerControl(0, "HIDEPREPLAY", "");
                ShowHideBetBar(false);
                if (IsTourney)
                    objBaseGameTable?.NotifyPlayerControl(0, "TOURNAMENTSTRINGFORMAT", "TOURNAMENTSTRINGFORMAT");
                SwipeUpGeasture.Swiped += SwipeGestureRecognizer_Swiped;
                MainGridLayout.GestureRecognizers.Add(SwipeUpGeasture);
                HideActionControlButtons();
                objGameTablesViewModel.SetAnimationDuration(false);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Gametable InitializeComponent" + ex.Message);
            }
            #endregion
        }
        #endregion

        #region View
        // The table as the lobby handed it over, the helpers its seats listen to, and its popups.
        dynamic objTable;
        /// <summary>
        /// IsTourney is true when the table has a non-empty TournamentName. IsRITTable selects the
        /// second board.
        /// </summary>
        bool IsTourney, IsRITTable;
        /// <summary>
        /// The seats listen to objBaseGameTable. The action and pre-play helpers take the hide
        /// commands for the player controls.
        /// </summary>
        BaseGameTable objBaseGameTable, objBaseGameTableAction, objBaseGameTablePrePlayeAction, objBaseGameTableAllCommandAction, objBaseGamePlayerAllCommandAction;
        GameTablesViewModel objGameTablesViewModel;
        /// <summary>
        /// The same profile popup instances are reused for every tap. Their IsPageOpen flags decide
        /// whether they can be pushed again.
        /// </summary>
        ShowOtherProfileData ObjShowOtherProfileData = new ShowOtherProfileData();
        ShowOwnProfileData ObjShowOwnProfileData = new ShowOwnProfileData();
        readonly Chat.ChatBox ObjChatBox = new Chat.ChatBox();
        /// <summary>
        /// The upward swipe on the main grid that opens the hand history.
        /// </summary>
        public readonly SwipeGestureRecognizer SwipeUpGeasture = new SwipeGestureRecognizer { Direction = SwipeDirection.Up };
        Grid MainGridLayout, SeatGrid;
        Label lblTableName;
        Button BtnAddChips;
        /// <summary>
        /// Five cards form the main board; the RIT cards form the second board, shown only on
        /// run-it-twice tables.
        /// </summary>
        TableCardView TableCard1, TableCard2, TableCard3, TableCard4, TableCard5, TableRITCard1, TableRITCard2, TableRITCard3, TableRITCard4, TableRITCard5;
        BetBarView BetBar;
        /// <summary>
        /// Index is seat number minus one. Sized from objTable.MaxPlayers.
        /// </summary>
        PlayerSeatView[] PlayerSeats;
        /// <summary>
        /// Full-page overlays kept hidden in the main grid until a disconnect, a tournament result
        /// or a tournament break shows them.
        /// </summary>
        public CloseGameTableView ObjCloseGameTableView;
        public TournamentWinnerView ObjTournamentWinnerView;
        public TourneyAddOnRebuyView ObjTourneyAddOnRebuyView;
        /// <summary>
        /// Makes Dispose run its close only once.
        /// </summary>
        bool disposed;

        /// <summary>
        /// The table arrives as a dynamic object, so its members are resolved at run time. A
        /// missing member throws here.
        /// </summary>
        public GameTable(object table)
        {
            objTable = table;
            // Set before the view is built, because the header label uses it to choose the
            // tournament or table name.
            IsTourney = !string.IsNullOrEmpty((string)objTable.TournamentName);
            InitializeComponent();
            ObjShowOwnProfileData.PopupCommand += OnPopupCommand;
            ObjShowOtherProfileData.PopupCommand += OnPopupCommand;
            // The returned task is discarded. Its errors are already logged inside the method.
            _ = ReInitializeComponent();
            ModCommon.IsGameTableOpen = true;
        }

        /// <summary>
        /// Builds the whole view in code. The overlays are added to the main grid after the table
        /// stack so they draw on top of it when shown. The RIT row's visibility is fixed here from
        /// IsRITTable.
        /// </summary>
        void InitializeComponent()
        {
            TableCardView Card() => new TableCardView { WidthRequest = 40, HeightRequest = 56 };
            TableCard1 = Card(); TableCard2 = Card(); TableCard3 = Card(); TableCard4 = Card(); TableCard5 = Card();
            TableRITCard1 = Card(); TableRITCard2 = Card(); TableRITCard3 = Card(); TableRITCard4 = Card(); TableRITCard5 = Card();
            Button Action(string text, EventHandler clicked) { var b = new Button { Text = text }; b.Clicked += clicked; return b; }
            lblTableName = new Label { Text = Convert.ToString(IsTourney ? objTable.TournamentName : objTable.TableName), TextColor = Color.White };
            BtnAddChips = Action("Add chips", OnAddChips);
            var top = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { lblTableName, Action("Lobby", (s, e) => CloseTable(false)), Action("Info", OnTableInfo), Action("Chat", (s, e) => PopupNavigation.Instance.PushAsync(ObjChatBox)), BtnAddChips, Action("Exit", (s, e) => OpenExitPopup()) } };
            SeatGrid = new Grid();
            BetBar = new BetBarView { IsVisible = false };
            ObjCloseGameTableView = new CloseGameTableView { IsVisible = false };
            ObjTournamentWinnerView = new TournamentWinnerView { IsVisible = false };
            ObjTourneyAddOnRebuyView = new TourneyAddOnRebuyView { IsVisible = false };
            ObjCloseGameTableView.PopupCommand += OnPopupCommand;
            ObjTourneyAddOnRebuyView.PopupCommand += OnPopupCommand;
            MainGridLayout = new Grid { BackgroundColor = Color.DarkGreen };
            MainGridLayout.Children.Add(new StackLayout
            {
                Children = { top, SeatGrid, new StackLayout { Orientation = StackOrientation.Horizontal, Children = { TableCard1, TableCard2, TableCard3, TableCard4, TableCard5 } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, IsVisible = IsRITTable, Children = { TableRITCard1, TableRITCard2, TableRITCard3, TableRITCard4, TableRITCard5 } }, BetBar }
            });
            MainGridLayout.Children.Add(ObjCloseGameTableView);
            MainGridLayout.Children.Add(ObjTournamentWinnerView);
            MainGridLayout.Children.Add(ObjTourneyAddOnRebuyView);
            Content = MainGridLayout;
        }

        // The seats (one per place at the table) listen to the table helper; their taps go to the seat handler. The
        // server then sends the seats.
        void PlayersServerActions()
        {
            // Cleared first because ReInitializeComponent is public and may run again, which would
            // otherwise add a second set of seats.
            SeatGrid.Children.Clear();
            PlayerSeats = new PlayerSeatView[(int)objTable.MaxPlayers];
            for (int i = 0; i < PlayerSeats.Length; i++)
            {
                PlayerSeats[i] = new PlayerSeatView(i + 1, objBaseGameTable);
                PlayerSeats[i].OnSeatHereClicked += PlayerControl_OnSeatHereClicked;
                // Three seats per row. For example, with 9 seats, i = 4 (seat 5) lands in column
                // 1, row 1.
                SeatGrid.Children.Add(PlayerSeats[i], i % 3, i / 3);
            }
            // Asks the server for the table. Its TABLESEATS reply fills the seats through
            // NotifyLiveBaseGameTable.
            objGameTablesViewModel.Send($"OPENTABLE\t{App.objMainUserViewModel.UserEmail}\t{objGameTablesViewModel.tableid}\n");
        }

        /// <summary>
        /// Seat numbers are 1-based, so seat 3 is PlayerSeats[2]. A seat outside 1..MaxPlayers
        /// throws, which the callers' try blocks log.
        /// </summary>
        PlayerSeatView GetPlayerComponent(int SeatNo) => PlayerSeats[SeatNo - 1];

        /// <summary>
        /// Replaces the green set in InitializeComponent with blue unless the chosen table theme is
        /// "GameTable4".
        /// </summary>
        void SetTableTheme() => MainGridLayout.BackgroundColor = SettingsImplementationChanges.TABLENAME == "GameTable4" ? Color.DarkGreen : Color.DarkBlue;

        /// <summary>
        /// Add chips is shown only on non-tournament tables while the user holds a seat (MySeatNo
        /// above zero).
        /// </summary>
        void HideActionControlButtons() => BtnAddChips.IsVisible = !IsTourney && objGameTablesViewModel.MySeatNo > 0;

        async Task<bool> SetGPSOn()
        {
            // True only for Granted. Denied, restricted, unknown or a thrown exception all count
            // as no GPS.
            try { return await Permissions.RequestAsync<Permissions.LocationWhenInUse>() == PermissionStatus.Granted; }
            catch (Exception) { return false; }
        }

        // TABLESEATS\t{tableid}\t{seat},{userId},{nick},{chips},{image},{emojis},{timebank},{last emoji sent}...
        void NotifyLiveBaseGameTable(string[] msg)
        {
            // All seats are cleared before the list is replayed, so any seat missing from the list
            // ends up empty. Each entry needs all eight comma fields, or the indexing throws.
            objBaseGameTable.NotifyPlayerControl(0, "CLEARSEATS");
            for (int i = 2; i < msg.Length; i++)
            {
                var seat = msg[i].Split(',');
                objBaseGameTable.NotifyPlayerControl(Convert.ToInt32(seat[0]), "SEAT", seat[1], seat[2], seat[3], seat[4], seat[5], seat[6], seat[7]);
            }
            // Re-checks Add chips against the current MySeatNo after the seats have changed.
            HideActionControlButtons();
        }

        // TOURNEYWINNER\t{tableid}\t{tournament}\t{rank}\t{prize}: the player's tournament is over, he leaves its table with his place.
        void UpdateGameTableMove(string[] msg)
        {
            // The prize is parsed with the invariant culture, so "12.5" reads the same on any
            // device locale. The rank is passed last, after the prize.
            ObjTournamentWinnerView.AddMessage(msg[2], Convert.ToDouble(msg[4], System.Globalization.CultureInfo.InvariantCulture), msg[3]);
            ObjTournamentWinnerView.IsVisible = true;
        }

        // TOURNEYBREAK\t{tableid}\t{Rebuy|Add on}\t{seconds}\t{balance}\t{rebuy cost}\t{rebuy chips}\t{rebuys}\t{rebuys over 0|1}\t{add-on chips}\t{add-on cost}
        void UpdateAllCommandsForPlayers(string[] msg)
        {
            // Needs all eleven fields. "1" in field 8 turns rebuy off, and any other value leaves
            // it on.
            ObjTourneyAddOnRebuyView.LoadTourneyAddonRebuyInfo(new Models.TournamentRebuyAddOnData
            {
                HeaderText = msg[2], TotalTime = msg[3], EligibleBalance = msg[4], RubuyCost = msg[5], ChipsToAdded = msg[6], TotalRebuys = msg[7],
                IsDeactivateRebuy = msg[8] == "1", AddOnChips = msg[9], AddOnAmount = msg[10]
            });
            ObjTourneyAddOnRebuyView.IsVisible = true;
        }

        // ASKCREDIT\t{tableid}\t{seat}\t{balance}\t{Min_Limit}\t{Max_Limit}\t{BigBlind}\t{seconds}; RESERVEFAIL\t{tableid}\t{message}
        void UpdateGameTableAllCommands(string[] msg)
        {
            // RESERVEFAIL shows the server's text. Any other line is read as ASKCREDIT, whose
            // credit form starts with the server's countdown and a seat button, because the user
            // is not yet seated.
            if (msg[0] == "RESERVEFAIL") { CustomToast.ShortMessage(msg[2]); return; }
            OpenCreditForm(new Models.AskCreditData
            {
                SeatNo = Convert.ToInt32(msg[2]), Credit = Convert.ToDouble(msg[3]), Min_Limit = Convert.ToDouble(msg[4]), Max_Limit = Convert.ToDouble(msg[5]),
                BigBlind = Convert.ToDouble(msg[6])
            }, false, Convert.ToInt32(msg[7]));
        }

        void OpenCreditForm(Models.AskCreditData credit, bool IsSeated, int TimeToWait)
        {
            // Each call builds a new form with its own timer. A time of 0 is what OnAddChips
            // passes for a manual top-up.
            var form = new CreditForm(TimeToWait) { ObjCreditBox = credit, IsSeated = IsSeated, IsPageOpen = true };
            // The seat button appears only while the user is still taking a seat.
            form.IsShowSeatButton(!IsSeated);
            form.PopupCommand += OnPopupCommand;
            PopupNavigation.Instance.PushAsync(form);
        }

        /// <summary>
        /// Manual top-up for a seated player: the same balance choice as reserving, plus the chips
        /// already on the table and IsManually.
        /// </summary>
        void OnAddChips(object sender, EventArgs e) => OpenCreditForm(new Models.AskCreditData
        {
            SeatNo = objGameTablesViewModel.MySeatNo, Credit = objGameTablesViewModel.MoneyType == "R" ? App.objMainUserViewModel.PlayerChip : App.objMainUserViewModel.PlayerPlayChip,
            Min_Limit = objGameTablesViewModel.Min_Limit, Max_Limit = objGameTablesViewModel.Max_Limit, BigBlind = objGameTablesViewModel.BigBlind,
            TableCredit = objGameTablesViewModel.MyTableCredit, IsManually = true
        }, true, 0);

        // A tournament table's Info is the tournament's, from the server.
        void OnTableInfo(object sender, EventArgs e) => PopupNavigation.Instance.PushAsync(IsTourney ? new TourneyInfo { TourneyId = objTable.Tournamentid, IsPageOpen = true } : new GameTableInfoPopup { BindingContext = objTable });

        /// <summary>
        /// A new exit popup for each call. Its commands go through OnPopupCommand like the other
        /// popups.
        /// </summary>
        void OpenExitPopup()
        {
            var exit = new TableExitPopup();
            exit.PopupCommand += OnPopupCommand;
            PopupNavigation.Instance.PushAsync(exit);
        }

        void SwipeGestureRecognizer_Swiped(object sender, SwipedEventArgs e) => OpenHandHistory();

        // The player's hands at this table as the server lists them, in the hand-history popup.
        async void OpenHandHistory()
        {
            try
            {
                // Deserializes to null on a "null" response, which makes the collection
                // constructor throw. The error is then only logged, and no popup opens.
                var hands = JsonConvert.DeserializeObject<System.Collections.Generic.List<Models.HandHistoryItem>>(await WebCall.WebServiceCall.GetDataFromAPI("GetTableHandHistory",
                    new { App.objMainUserViewModel.UserId, TableId = objGameTablesViewModel.tableid }));
                await PopupNavigation.Instance.PushAsync(new PlayerHandHistory
                {
                    objHandHistoryList = new System.Collections.ObjectModel.ObservableCollection<object>(hands), IsTourney = IsTourney,
                    Blinds = ModCommon.ToKMB(objGameTablesViewModel.MinStake) + "/" + ModCommon.ToKMB(objGameTablesViewModel.MaxStake), HandGameId = objGameTablesViewModel.GameID.ToString()
                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameTable-OpenHandHistory " + ex.Message);
            }
        }

        void ObjGameTablesViewModel_NoInternetConnection()
        {
            // The table is cleared before the close overlay appears, so no stale cards or controls
            // show behind it.
            ClearTableOnDisconnect();
            ObjCloseGameTableView.IsVisible = true;
        }

        void ObjGameTablesViewModel_IsTourneyWatcher() { }

        void ObjGameTablesViewModel_SetDefaultSponserSize() { }

        // The popups' commands as the server's lines for this table.
        void OnPopupCommand(string[] cmd)
        {
            // Maps popup commands to server lines. Field positions differ per command: SEATONTABLE
            // sends cmd[3] before cmd[2], EMOJI uses cmd[1] and cmd[2]. Unknown commands are
            // ignored.
            string email = App.objMainUserViewModel.UserEmail, id = objGameTablesViewModel.tableid;
            switch (cmd[0])
            {
                case "SEATONTABLE": objGameTablesViewModel.Send($"SEATONTABLE\t{email}\t{id}\t{cmd[3]}\t{cmd[2]}\n"); break;
                case "CREDIT": objGameTablesViewModel.Send($"CREDIT\t{email}\t{id}\t{cmd[2]}\n"); break;
                case "CLOSECREDITPOPUP": objGameTablesViewModel.Send($"CLOSECREDITPOPUP\t{email}\t{id}\t{cmd[2]}\n"); break;
                case "EMOJI": objGameTablesViewModel.Send($"EMOJI\t{email}\t{id}\t{cmd[1]}\t{cmd[2]}\n"); break;
                // Exit leaves the table for good; Close only leaves the screen (see CloseTable).
                case "EXITTABLE": CloseTable(true); break;
                case "CLOSETABLE": CloseTable(false); break;
                // The break commands are forwarded under their own names, with no extra fields.
                case "REBUYBREAK1": case "REBUYBREAK2": case "ADDON": objGameTablesViewModel.Send($"{cmd[0]}\t{email}\t{id}\n"); break;
                case "DEPOSIT": Navigation.PushModalAsync(new Cashier.CashierHomePage("DEPOSIT")); break;
            }
        }

        /// <summary>
        /// Returning true consumes the hardware back button, so leaving always goes through the
        /// exit popup.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            OpenExitPopup();
            return true;
        }

        // Leaves the screen; on exit also the table (the server gets EXITTABLE and the active list forgets it, a tournament's its watcher row).
        async void CloseTable(bool exit)
        {
            // Only a real exit updates the active table list and, for tournaments, removes the
            // watcher entry keyed "{Tournamentid}-{tableid}". The Lobby button's CloseTable(false)
            // skips these.
            if (exit) MessagingCenter.Send((App)Application.Current, "CloseTableFromActiveList", objGameTablesViewModel.tableid);
            if (exit && IsTourney) MessagingCenter.Send((App)Application.Current, "RemoveTourneyWatcherTables", $"{objTable.Tournamentid}-{objTable.tableid}");
            objGameTablesViewModel.Close();
            ModCommon.IsGameTableOpen = false;
            // Pops only when this page is on the modal stack, so a page shown any other way is
            // left in place.
            if (System.Linq.Enumerable.Contains(Navigation.ModalStack, this)) await Navigation.PopModalAsync();
            // Sent after the pop, so the count is refreshed once the table screen is gone.
            if (exit) MessagingCenter.Send((App)Application.Current, "ActiveTableListAndCount");
        }

        public void Dispose()
        {
            // A second call returns at once. The view model may already have been closed by
            // CloseTable.
            if (disposed) return;
            disposed = true;
            objGameTablesViewModel?.Close();
        }
        #endregion
    }
}
