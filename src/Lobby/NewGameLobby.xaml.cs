/*
 * Shows the list of ring-game tables, binds it into one of two list controls, filters it by game
 * tab and opens a table when one is tapped. A tap runs a chain: Handle_ItemTapped records the item
 * and sets IsTapped, and OnTapOpenGameTable checks the open-table limit. For a password table it
 * pushes a popup whose answer comes back to GetProtectedCommand. GetProtectedCommand rechecks the
 * limit on the main thread, and NavigateToGameTable then notifies the shared multi-table control
 * and sends a message to show the table. The visibility of the menu, the filter panel and the
 * background frame lives on the view model, and several handlers switch these flags together.
 * ObjInvokeGameTable forwards a table object to whatever handler subscribed to its event.
 */
#region " NUGET  "
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;
using System.Linq;

using Plugin.Toast;

using FenneTra.NativeControls;

#endregion

using FenneTra.Models; 
using FenneTra.ViewModels.Lobby;
using FenneTra.UtilityClasses;
using FenneTra.Views.Menu;
using FenneTra.Views.IPhone;

namespace FenneTra.Views.Lobby
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewGameLobby : ContentPage, IDisposable
	{
		#region " MODEL / OBJECTS "
		/// <summary>
		/// Last result of vm.GetLobbyTables, read by SetDataToList and both sort handlers; it stays
		/// null until the first load finishes, and the sort handlers then throw, catch and log.
		/// </summary>
		RingTables ObjLobbyTables;
		GameLobbyViewModel vm;
		/// <summary>
		/// The tapped list item, read through dynamic for tableid, IsPassword and Password. It is
		/// shared by every step of the tap chain, including the popup callback that runs later.
		/// </summary>
		object ObjLobbyData;
		/// <summary>
		/// Direction toggle for the blinds sort: false means the next tap sorts ascending and sets
		/// it true, and true means the next tap sorts descending and sets it back.
		/// </summary>
		public bool isBlindsAscDscClicked = false;
		/// <summary>
		/// Direction toggle for the buy-in sort, kept apart from the blinds flag, so each header
		/// alternates on its own.
		/// </summary>
		public bool isBuyInAscDscClicked = false;
		#endregion

        #region " TAP STATE "
        /// <summary>
        /// Set when a tap is accepted and cleared on the refusal, failure and completion branches
        /// of the tap chain. OnAppearing also resets it, so a chain left pending, such as a
        /// password popup closed without an answer, does not block taps after the page returns.
        /// </summary>
        bool IsTapped;
		#endregion

        #region " DISPOSE "
        /// <summary>
        /// Guards Dispose(bool) so a second call returns at once.
        /// </summary>
        private bool disposed = false;
		/// <summary>
		/// Built over IntPtr.Zero with ownsHandle false, so disposing it releases no
		/// operating-system handle; Dispose(true) is the only place it is disposed.
		/// </summary>
		System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        #endregion "DISPOSE"

		#region "CONSTRUCTOR "		
		/// <summary>
		/// The tab flags and images are set before the binding context, so the "All" tab shows as
		/// selected as soon as the XAML bindings resolve.
		/// </summary>
		public NewGameLobby ()
		{
			vm = new GameLobbyViewModel();

			vm.ImageAllSource = "GameLobbyBtnAllOn"; 
			vm.ImageTexasSource = "GameLobbyBtnTexasOff";
			vm.ImagePLOSource = "GameLobbyBtnPLOOff";
			vm.ImageHILOSource = "GameLobbyBtnHILOOff";
			vm.Image5CardsSource = "GameLobbyBtn5CardsOff";

			vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
			vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
			vm.ImageFilterSource = "GameLobbyBtnFilterOff";

			vm.BtnAllSelected = true;
			vm.BtnTexasSelected = false;
			vm.BtnPLOSelected = false;
			vm.BtnHiLoSelected = false;
			vm.Btn5CardsSelected = false;

			vm.BtnFilterSelected = false;
			vm.Btn6CardsSelected = false;

			// BindingContext is assigned before InitializeComponent, so bindings created while the
			// XAML loads already resolve against vm.
			this.BindingContext=vm;
			this.InitializeComponent();

			// Whenever the view model raises UpdateGameLobby, the tables are fetched and bound
			// again through LoadLobbydata.
			vm.UpdateGameLobby+=() =>{
				this.LoadLobbydata();
			};

			// Both subscriptions are keyed on the current App instance, so a message sent from
			// elsewhere with that App as sender reaches this page.
			MessagingCenter.Subscribe<App>((App)Xamarin.Forms.Application.Current, "SetMenuOptionTabActive", (sender) =>{
				Menuoption();
			});

			// The message carries the table as a dynamic payload, which is passed unchanged into
			// the open-from-active path.
			MessagingCenter.Subscribe<App, dynamic>((App)Xamarin.Forms.Application.Current, "ShowTableFromActiveList", (sender,TableInfo) =>{
				this.OpenTableFromActive(TableInfo);
			});

		}

        /// <summary>
        /// Toggles the menu that belongs to the user type: play-money users get the IPhone menu and
        /// others get the regular menu. Opening either one shows the background frame and hides the
        /// filter panel, and closing it hides the frame again, so a tap on the frame can close
        /// whatever is open.
        /// </summary>
        public void Menuoption()
		{
			try
			{
            	if (ModCommon.IsPlayMoneyUser)
            	{
            	    if (vm.IsIPhoneMenuVisible)
            	    {
            	        vm.IsIPhoneMenuVisible = false;
            	        vm.IsBGFrameVisible = false;
					}
            	    else
            	    {
            	        vm.IsIPhoneMenuVisible = true;
            	        vm.IsBGFrameVisible = true;
            	        vm.IsFilterVisible = false;
					}
            	}
            	else
            	{
            	    if (vm.IsMenuVisible)
            	    {
            	        vm.IsMenuVisible = false;
            	        vm.IsBGFrameVisible = false;
					}
            	    else
					{
						vm.IsMenuVisible = true;
						vm.IsBGFrameVisible = true;
            	        vm.IsFilterVisible = false;
            	    }
            	}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error NewGameLooby-Menuoption " + ex.Message.ToString());
			}
		}
		#endregion

		#region " ON APPEARING "
		/// <summary>
		/// Each time the page appears, the tap guard is reset, a reload starts and every overlay is
		/// closed.
		/// </summary>
		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();

				this.IsTapped=false;
				// LoadLobbydata is async void and runs only until its first await, so the lines
				// below run before the data arrives. SetDataToList can later set the no-data icon
				// again when it binds the result.
				this.LoadLobbydata();

				vm.IsShowNoDataFoundIcon = false;

				vm.IsFilterVisible = false;
				vm.IsBGFrameVisible = false;
				vm.IsMenuVisible = false;
				vm.IsIPhoneMenuVisible = false;
				vm.BtnFilterSelected = false;
				vm.ImageFilterSource = "GameLobbyBtnFilterOff";

				// The gesture hint is shown once: the setting is cleared right after the animation
				// starts, so later appearances skip this block.
				if(SettingsImplementationChanges.IsShowGameLobbyGestures)
				{
					vm.IsVisibleGestureAnimation=true;
					// Ticks every 16 ms over a 1000 ms cycle, and the repeat callback always
					// returns true, so the animation loops until it is aborted by name.
					IconSwipeDownGesture.Animate("ROTATESCROLLGESTUREANIMATION", this.HandScrollGestureShake(), 16, 1000, Easing.Linear, null, () => true);

					(Task.Delay(6000)).ContinueWith(v=>{
						Device.BeginInvokeOnMainThread(this.StopGestureAnimation);
					});

					SettingsImplementationChanges.IsShowGameLobbyGestures=false;
				}
			}
			catch(Exception ex)
			{
				ModCommon.TraceLog("Error NewGameLobby-OnAppearing " + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Builds a 1000 ms timeline in three segments by fraction: 0.2 to 0.4 moves the icon down
		/// from 0 to 50, 0.4 to 0.7 from 50 to 100, and 0.7 to 0.8 back to 50. For example, at 550
		/// ms the second segment is half done and TranslationY is 75; no segment is defined before
		/// 0.2 or after 0.8.
		/// </summary>
		internal Xamarin.Forms.Animation HandScrollGestureShake()
		{
			Xamarin.Forms.Animation animation = new Xamarin.Forms.Animation();
			try
			{
				animation.WithConcurrent((f) => this.IconSwipeDownGesture.TranslationY = f,0, 50, Easing.Linear, 0.2, 0.4);
				animation.WithConcurrent((f) => this.IconSwipeDownGesture.TranslationY = f, 50, 100, Easing.Linear, 0.4, 0.7);
				animation.WithConcurrent((f) => this.IconSwipeDownGesture.TranslationY = f, 100, 50, Easing.Linear, 0.7, 0.8);
			}
			catch(Exception ex)
			{
				ModCommon.TraceLog("Error HandScrollGestureShake " + ex.Message.ToString()+ex.StackTrace);
			}

			return animation;
		}

		/// <summary>
		/// The name passed to AbortAnimation must match the one given to Animate in OnAppearing, or
		/// the loop keeps running. Any exception here is swallowed without a log.
		/// </summary>
		public void StopGestureAnimation()
		{
			try
			{
				IconSwipeDownGesture.AbortAnimation("ROTATESCROLLGESTUREANIMATION");

				vm.IsVisibleGestureAnimation=false;
			}
			catch (Exception)
			{
			}
		}
		#endregion

		#region " TAPPED EVENT "
		/// <summary>
		/// As an async void event handler, anything thrown past its own catch would be raised on
		/// the UI context. The catch therefore resets the tap guard and closes the popup so the
		/// list accepts taps again.
		/// </summary>
		async void Handle_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
		{
			try
			{
                ModCommon.ConsoleWriteLine("APPLICATION LOADING 1 " + DateTime.Now.ToLongTimeString());
                // A null item, which some list controls report, is ignored and leaves IsTapped as
                // it was.
                if (e.Item != null)
                {
                    // IsTapped stays set until the table opens or the tap is refused, so taps meanwhile are
                    // ignored and keep the remembered table.
                    if (!IsTapped)
                    {
                        IsTapped = true;
                        ObjLobbyData = e.Item;
                        await this.OnTapOpenGameTable();
                    }
                }
			}
			catch (Exception ex)
			{
				this.IsTapped=false;
                await ModCommon.ClosePopupPage();
				ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [DIRECT] " + ex.Message.ToString());
			}
		}
		 
		/// <summary>
		/// First gate of the tap chain. A table that passes the limit either opens the password
		/// popup or goes straight to GetProtectedCommand with true. A refused table clears the
		/// guard, closes the popup and shows the toast with ModCommon.MaxTableOpenCount.
		/// </summary>
		public async Task OnTapOpenGameTable()
		{
			 try
			 {
				// A tableid already in ModCommon.ActiveGameList passes no matter how many tables
				// are open, so reopening a running table is never refused here.
				if (SetOpenTableLimit(((dynamic)ObjLobbyData).tableid.ToString()))
				{
					if (((dynamic)ObjLobbyData).IsPassword)
					{
						// The expected password goes into the panel, which reports the result
						// through ProtectedTableCommand. IsTapped stays set while the popup is up.
						PasswordProtectedPanel PassPanel = new PasswordProtectedPanel(((dynamic)ObjLobbyData).Password);
						PassPanel.ProtectedTableCommand += this.GetProtectedCommand;

						await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(PassPanel, true);
						return;
					}

					// The task is discarded rather than awaited. GetProtectedCommand only
					// schedules its work on the main thread and has its own catch, so this method
					// returns at once.
					_ = this.GetProtectedCommand(true);
					return;
				}

				this.IsTapped=false;
                await ModCommon.ClosePopupPage();
                CustomToast.LongMessage("You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!");
			}
			catch (Exception ex)
			{
				this.IsTapped=false;
                await ModCommon.ClosePopupPage();
				ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [INNER]" + ex.Message.ToString());
			}
		}

		/// <summary>
		/// Called directly for open tables and from the password panel for protected ones. A false
		/// result clears the guard and closes the popup. A true result sets IsBusy and schedules
		/// the real open on the main thread.
		/// </summary>
		async Task GetProtectedCommand(bool IsPasswordOK)
		{
			try
			{
				if (IsPasswordOK)
				{
					vm.IsBusy=true;
					Device.BeginInvokeOnMainThread(async() =>	
					{
                        // The limit is checked again inside the scheduled callback, so a table
                        // opened while the password popup was shown is counted before this one
                        // opens.
                        if (SetOpenTableLimit(((dynamic)ObjLobbyData).tableid.ToString()))
                        {
							await this.NavigateToGameTable();
                        }
                        else
                        {
                            this.IsTapped = false;
                            vm.IsBusy = false;
                            await ModCommon.ClosePopHUD();
                            CustomToast.LongMessage("You can play " + ModCommon.MaxTableOpenCount + " tables at a time!!!");
                        }
					});
				}
				else
				{	
					this.IsTapped=false;
                    await ModCommon.ClosePopupPage();
				}
			}
			catch (Exception ex)
			{
				this.IsTapped=false;
				ModCommon.TraceLog("Error Lobby-GetProtectedCommand " + ex.Message.ToString());
			}
		}
		#endregion

        /// <summary>
        /// Hands the tapped item to ModCommon.ImplemultiTable and sends "ShowTableGameTable" only
        /// when no game table is shown. If one is already shown, only the busy and tap flags are
        /// cleared, and this method sends nothing.
        /// </summary>
        async Task NavigateToGameTable()
        {

            try
            {

                if (!ModCommon.IsGameTableOpen)
                {
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(ObjLobbyData);
                    MessagingCenter.Send((App)Application.Current, "ShowTableGameTable", true);
                }

                vm.IsBusy = false;
                IsTapped = false;
            }
            catch (Exception ex)
            {
                IsTapped = false;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-GetProtectedCommand[INNER] " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Shared by all instances of the page and filled lazily by GetPlayer.
        /// </summary>
        static Plugin.SimpleAudioPlayer.ISimpleAudioPlayer player = null;

        /// <summary>
        /// The first call caches CrossSimpleAudioPlayer.Current and later calls reuse it.
        /// </summary>
        private static void GetPlayer()
        {
            if (player == null)
            {
                player = Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.Current;
            }
        }

		#region SET OPENTABLE LIMIT
        /// <summary>
        /// Returns true for a table already active and false for a new table once the active count
        /// has reached the maximum. For example, with a maximum of 4 and 4 active tables, a fifth
        /// id gives false and any of the 4 ids gives true. If an exception occurs, such as a null
        /// ActiveGameList, it is logged and true is returned, so the tap goes ahead.
        /// </summary>
        public bool SetOpenTableLimit(string TableId)
        {
			try
			{
            	if (ModCommon.ActiveGameList.ContainsKey(TableId))
            	{
					return true;
            	    
            	}

				if (ModCommon.ActiveGameList.Count >= ModCommon.MaxTableOpenCount)
				{
					return false;
				}

				return true;
			}
			catch(Exception ex)
			{
				ModCommon.TraceLog(string.Format("GameTable - SetTableLimit {0} {1}", ex.Message, ex.StackTrace));
			}

			return true;
		}
		#endregion
        /// <summary>
        /// Each game-tab case runs only when its tab is not already selected. It selects its own
        /// flag and "On" image, turns every other tab and the filter button off, stores a type code
        /// in LobbyFilters.GameType and calls the matching LobbyFilters tab method.
        /// </summary>
        public void SetGameType(string FilterType)
        {
            try
            {
                switch (FilterType)
                {
                    // Every case sets its image strings as well as its flags, since the view binds
                    // images and selection state separately and both must agree.
                    case "ALL":
                        if (!vm.BtnAllSelected)
                        {
                            vm.BtnAllSelected = true;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageAllSource = "GameLobbyBtnAllOn";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";


                            LobbyFilters.GameType = "AT";
                            LobbyFilters.SetGameType();
                        }
                        break;

                    case "TEXAS":
                        if (!vm.BtnTexasSelected)
                        {
                            vm.BtnTexasSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageTexasSource = "GameLobbyBtnTexasOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            LobbyFilters.GameType = "TX";
                            LobbyFilters.SetTexasTab();
                        }
                        break;

                    case "PLO":
                        if (!vm.BtnPLOSelected)
                        {
                            vm.BtnPLOSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImagePLOSource = "GameLobbyBtnPLOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            LobbyFilters.GameType = "OH";
                            LobbyFilters.SetOmahaTab();
                        }
                        break;

                    case "HILO":
                        if (!vm.BtnHiLoSelected)
                        {
                            vm.BtnHiLoSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.ImageHILOSource = "GameLobbyBtnHILOOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            LobbyFilters.GameType = "HILO";
                            LobbyFilters.SetOmahaHILOTab();
                        }
                        break;

                    case "5CARD":
                        if (!vm.Btn5CardsSelected)
                        {
                            vm.Btn5CardsSelected = true;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;
                            vm.Btn6CardsSelected = false;
                            vm.Btn7CardsSelected = false;

                            vm.Image5CardsSource = "GameLobbyBtn5CardsOn";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";

                            LobbyFilters.GameType = "5CARD";
                            LobbyFilters.SetOmaha5CardTab();
                        }
                        break;

                    case "6CARD":
                        if (!vm.Btn6CardsSelected)
                        {
                            vm.Btn6CardsSelected = true;
                            vm.Btn7CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;

                            vm.Image6CardsSource = "GameLobbyBtn6CardsOn";
                            vm.Image7CardsSource = "GameLobbyBtn7CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            LobbyFilters.GameType = "6CARD";
                            LobbyFilters.SetOmaha6CardTab();
                        }
                        break;

                    case "7CARD":
                        if (!vm.Btn7CardsSelected)
                        {
                            vm.Btn7CardsSelected = true;
                            vm.Btn6CardsSelected = false;
                            vm.Btn5CardsSelected = false;
                            vm.BtnAllSelected = false;
                            vm.BtnTexasSelected = false;
                            vm.BtnPLOSelected = false;
                            vm.BtnHiLoSelected = false;
                            vm.BtnFilterSelected = false;

                            vm.Image7CardsSource = "GameLobbyBtn7CardsOn";
                            vm.Image6CardsSource = "GameLobbyBtn6CardsOff";
                            vm.Image5CardsSource = "GameLobbyBtn5CardsOff";
                            vm.ImageAllSource = "GameLobbyBtnAllOff";
                            vm.ImageTexasSource = "GameLobbyBtnTexasOff";
                            vm.ImagePLOSource = "GameLobbyBtnPLOOff";
                            vm.ImageHILOSource = "GameLobbyBtnHILOOff";
                            vm.ImageFilterSource = "GameLobbyBtnFilterOff";

                            LobbyFilters.GameType = "7CARD";
                            LobbyFilters.SetOmaha7CardTab();
                        }
                        break;

                    // FILTER only opens the filter panel and leaves the game-tab selection as it
                    // is. The panel is closed through OnImageBGTap or ItemClicked_Reset, not by
                    // tapping this tab again.
                    case "FILTER":
                        if (!vm.BtnFilterSelected)
                        {
                            vm.BtnFilterSelected = true;
                            vm.ImageFilterSource = "GameLobbyBtnFilterOn";
                            vm.IsFilterVisible = true;

                            vm.IsBGFrameVisible = true;
                            vm.IsMenuVisible = false;
                            vm.IsIPhoneMenuVisible = false;
                        }
                        break;
                }

                // Runs outside the cases, so tapping the tab already selected still reloads, and
                // so does an unmatched string. Only FILTER skips the reload, because opening the
                // panel changes no data.
                if (FilterType != "FILTER")
                {
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog(string.Format("Error Lobby-SetGameType {0} {1}", ex.Message, ex.StackTrace));
            }
        }

        /// <summary>
        /// Each tab handler passes a fixed string that must match a case label in SetGameType
        /// exactly; an unmatched string only triggers a reload.
        /// </summary>
        private void OnTabAll_Tapped(object sender, EventArgs e)
        {
            SetGameType("ALL");
        }

        private void OnTabTexas_Tapped(object sender, EventArgs e)
        {
            SetGameType("TEXAS");
        }

        private void OnTabPLO_Tapped(object sender, EventArgs e)
        {
            SetGameType("PLO");
        }

        private void OnTabHILO_Tapped(object sender, EventArgs e)
        {
            SetGameType("HILO");
        }

        private void OnTab5Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("5CARD");
        }

        private void OnTab6Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("6CARD");
        }

        private void OnTab7Card_Tapped(object sender, EventArgs e)
        {
            SetGameType("7CARD");
        }

        private void OnTabFilter_Tapped(object sender, EventArgs e)
        {
            SetGameType("FILTER");
        }

        /// <summary>
        /// The result is stored in ObjLobbyTables and bound through SetDataToList. Callers do not
        /// await it, so loads can overlap, and whichever finishes last sets the list and clears
        /// IsBusy.
        /// </summary>
        public async void LoadLobbydata()
        {
            try
            {
                // The icon is hidden at the start of each load, and SetDataToList decides again
                // from the fetched result.
                vm.IsShowNoDataFoundIcon = false;
                vm.IsBusy = true;

                ObjLobbyTables = await vm.GetLobbyTables();

                SetDataToList();
                vm.IsBusy = false;
            }
            catch (Exception ex)
            {
                vm.IsBusy = false;
                ModCommon.TraceLog("Error Lobby-LoadLobbydata " + ex.Message);
            }
        }

        /// <summary>
        /// Sorts the current tables by Max_Limit converted to double, ascending on the first tap
        /// and then alternating. For example, "200", "50" and "1000" ascending give 50, 200, 1000.
        /// Only GameTableList is rebound, not GameTableList2.
        /// </summary>
        public void OnBuyInAscDescTap(object sender, EventArgs e)
        {
            try
            {
                if (!isBuyInAscDscClicked)
                {
                    isBuyInAscDscClicked = true;
                    // Clearing ItemsSource first makes the list rebind. If a Max_Limit value does
                    // not convert, the sort throws after this line, so the list stays empty until
                    // the next load.
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
                else
                {
                    isBuyInAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OnBuyInAscDescTap " + ex.Message);
            }
        }

        /// <summary>
        /// Works like the buy-in sort, keyed on Max_Limit, but with its own direction flag; it also
        /// rebinds only GameTableList.
        /// </summary>
        public void OnBlindAscDescTap(object sender, EventArgs e)
        {
            try
            {
                if (!isBlindsAscDscClicked)
                {
                    isBlindsAscDscClicked = true;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderBy(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
                else
                {
                    isBlindsAscDscClicked = false;
                    GameTableList.ItemsSource = null;
                    GameTableList.ItemsSource = ObjLobbyTables.RingGameTables.OrderByDescending(x => Convert.ToDouble(x.Max_Limit)).ToList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OnBlindAscDescTap " + ex.Message);
            }
        }

        /// <summary>
        /// Binds the tables into whichever list is visible and clears the other, so only one list
        /// holds data at a time. A null result or a null RingGameTables clears both lists and shows
        /// the no-data icon. An empty but non-null list is bound with the icon hidden.
        /// </summary>
        public void SetDataToList()
        {
            try
            {
                if (ObjLobbyTables != null)
                {
                    if (ObjLobbyTables.RingGameTables != null)
                    {
                        // When GameTableList is hidden, the data goes to GameTableList2 even if
                        // GameTableList2 is also hidden.
                        if (GameTableList.IsVisible)
                        {
                            GameTableList.ItemsSource = null;
                            GameTableList.ItemsSource = ObjLobbyTables.RingGameTables;

                            GameTableList2.FlowItemsSource = null;
                        }
                        else
                        {
                            GameTableList2.FlowItemsSource = null;
                            GameTableList2.FlowItemsSource = ObjLobbyTables.RingGameTables;

                            GameTableList.ItemsSource = null;
                        }
                        vm.IsShowNoDataFoundIcon = false;
                    }
                    else
                    {
                        GameTableList.ItemsSource = null;
                        GameTableList2.FlowItemsSource = null;
                        vm.IsShowNoDataFoundIcon = true;
                    }
                }
                else
                {
                    GameTableList.ItemsSource = null;
                    GameTableList2.FlowItemsSource = null;
                    vm.IsShowNoDataFoundIcon = true;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-SetDataToList " + ex.Message);
            }
        }

        /// <summary>
        /// A rotate gesture on a cell switches the layout in the same way as a finished pinch.
        /// </summary>
        private void Cell_Rotated(object sender, MR.Gestures.RotateEventArgs e)
        {
            ChangeGameTableStyle();
        }

        private void ChangeGameTable_PinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            // Only the Completed status switches the layout, so one pinch swaps it once rather
            // than on every update.
            if (e.Status == GestureStatus.Completed)
            {
                ChangeGameTableStyle();
            }
        }

        /// <summary>
        /// Swaps between GameTableList, shown with its column header, and GameTableList2, then
        /// rebinds the data into whichever list is now visible. Nothing changes while the filter
        /// panel is open. If neither list is visible, no swap happens, and SetDataToList binds
        /// GameTableList2.
        /// </summary>
        public void ChangeGameTableStyle()
        {
            try
            {
                if (!vm.IsFilterVisible)
                {
                    if (GameTableList.IsVisible)
                    {
                        GameTableList.IsVisible = false;
                        GameTableList2.IsVisible = true;

                        TableColumnHeader.IsVisible = false;
                    }
                    else if (GameTableList2.IsVisible)
                    {
                        GameTableList2.IsVisible = false;
                        GameTableList.IsVisible = true;

                        TableColumnHeader.IsVisible = true;
                    }
                    SetDataToList();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChangeGameTableStyle " + ex.Message);
            }
        }

        /// <summary>
        /// A tap on the background frame closes the menu open for the user type. If the filter
        /// panel is open, it also closes the panel, applies the filters and reloads.
        /// </summary>
        private void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (vm.IsIPhoneMenuVisible)
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (vm.IsMenuVisible)
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }

                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;

                    // ApplyFilters is called before LoadLobbydata, so the fetch starts only after
                    // the filter settings have been applied.
                    LobbyFilters.ApplyFilters();
                    LoadLobbydata();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + ex.Message);
            }
        }

        /// <summary>
        /// Toggles the filter panel. Closing it reloads and shows a confirmation toast but does not
        /// call LobbyFilters.ApplyFilters, unlike closing through the background. Opening it shows
        /// the frame and hides both menus.
        /// </summary>
        public void ItemClicked_Reset(object sender, EventArgs e)
        {
            try
            {
                if (vm.IsFilterVisible)
                {
                    vm.BtnFilterSelected = false;
                    vm.ImageFilterSource = "GameLobbyBtnFilterOff";
                    vm.IsFilterVisible = false;
                    vm.IsBGFrameVisible = false;
                    LoadLobbydata();
                    CustomToast.ShortMessage("Game lobby settings set successfully!!!");
                }
                else
                {
                    vm.IsFilterVisible = true;
                    vm.IsBGFrameVisible = true;

                    vm.IsMenuVisible = false;
                    vm.IsIPhoneMenuVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ItemClicked_Reset" + ex.Message);
            }
        }

        public void OnMainLobbyItemClicked(string SomeData)
        {

        }

        /// <summary>
        /// Opens a table chosen from the active-table list. The work runs on the main thread
        /// because it sends navigation messages and may pop a modal page.
        /// </summary>
        public void OpenTableFromActive(dynamic TableInfo)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The multi-table control is notified even when a game table is already
                        // shown, unlike NavigateToGameTable, which notifies only when none is
                        // open.
                        ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableInfo);

                        if (!ModCommon.IsGameTableOpen)
                        {
                            // On iOS the top modal page, if any, is popped first, so the game
                            // table does not open beneath it.
                            if (Device.RuntimePlatform == Device.iOS)
                            {
                                if (Navigation.ModalStack.Count > 0)
                                {
                                    await Navigation.PopModalAsync();
                                }
                            }
                            MessagingCenter.Send(((App)Application.Current), "ShowTableGameTable", true);
                        }
                        // "RemoveGameLoadingPage" is sent on success and in the inner catch, so
                        // the loading page is removed whether or not the open succeeds.
                        MessagingCenter.Send(((App)Application.Current), "RemoveGameLoadingPage");
                    }
                    catch (Exception ex)
                    {
                        MessagingCenter.Send(((App)Application.Current), "RemoveGameLoadingPage");
                        ModCommon.TraceLog("Error Lobby-OpenTableFromActive [INNER] " + ex.Message + ex.StackTrace);
                    }
                });                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Lobby-OpenTableFromActive " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the menu state from IsClick rather than toggling it, choosing the menu by user type
        /// as Menuoption does. The background frame follows the menu, and the filter panel is left
        /// unchanged.
        /// </summary>
        private void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        vm.IsIPhoneMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsIPhoneMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        vm.IsMenuVisible = true;
                        vm.IsBGFrameVisible = true;
                    }
                    else
                    {
                        vm.IsMenuVisible = false;
                        vm.IsBGFrameVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-MenuOption_OnMenuClicked " + ex.Message);
            }
        }

        /// <summary>
        /// Pushes the profile page modally unless it is already the top modal, so repeated taps do
        /// not stack copies. isBackBtnVisible is set before the push so the new page starts with
        /// its back button shown, and the push is not awaited.
        /// </summary>
        private void OnNickname_Tapped(object sender, EventArgs e)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack.Last().GetType() != typeof(FenneTra.Views.Profile.ProfilePage))
                    {
                        App.objMainUserViewModel.isBackBtnVisible = true;
                        Navigation.PushModalAsync(new FenneTra.Views.Profile.ProfilePage());
                    }

                });
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error GameLobby-OnNickname_Tapped " + ex.Message);
            }
        }

        /// <summary>
        /// The finalizer runs only the unmanaged part, leaving the handle to its own finalizer; the
        /// disposed flag makes repeated calls return early.
        /// </summary>
        ~NewGameLobby()
        {
            Dispose(false);
        }

        /// <summary>
        /// Dispose(true) releases the handle, and SuppressFinalize then keeps the finalizer from
        /// running for this instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// disposing is true only from Dispose() and false from the finalizer, where the handle is
        /// left alone. The flag is set on both paths, so any later call does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            if (disposing)
            {
                handle.Dispose();
            }

            disposed = true;
        }
	}

    /// <summary>
    /// Signature of UpdateMultiTable handlers; the payload is the table object passed to
    /// NotifyMultiGameTableControl.
    /// </summary>
    public delegate void NotifyChildDelegate(object tableData);

    /// <summary>
    /// Small relay: whoever holds an instance subscribes to UpdateMultiTable, and callers push
    /// table data through NotifyMultiGameTableControl.
    /// </summary>
    public class ObjInvokeGameTable
    {
        /// <summary>
        /// Raises UpdateMultiTable with tableData when at least one handler is attached; with none
        /// attached the call does nothing.
        /// </summary>
        public void NotifyMultiGameTableControl(object tableData)
        {
            if (UpdateMultiTable != null)
                UpdateMultiTable(tableData);
        }
        public event NotifyChildDelegate UpdateMultiTable;
    }
}
