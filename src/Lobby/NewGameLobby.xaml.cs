#region " NUGET  "
using System;
using System.Threading.Tasks;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using Xamarin.Essentials;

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
		RingTables ObjLobbyTables;
		GameLobbyViewModel vm;
		object ObjLobbyData;
		public bool isBlindsAscDscClicked = false;
		public bool isBuyInAscDscClicked = false;
		#endregion

        #region " TAP STATE "
        bool IsTapped;
		#endregion

        #region " DISPOSE "
        private bool disposed = false;
		System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero,true);
        #endregion "DISPOSE"

		#region "CONSTRUCTOR "		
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

			this.BindingContext=vm;
			this.InitializeComponent();

			vm.UpdateGameLobby+=() =>{
				this.LoadLobbydata();
			};

			MessagingCenter.Subscribe<App>((App)Xamarin.Forms.Application.Current, "SetMenuOptionTabActive", (sender) =>{
				Menuoption();
			});

			MessagingCenter.Subscribe<App, dynamic>((App)Xamarin.Forms.Application.Current, "ShowTableFromActiveList", (sender,TableInfo) =>{
				this.OpenTableFromActive(TableInfo);
			});

		}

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
		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();

				this.IsTapped=false;
				this.LoadLobbydata();

				vm.IsShowNoDataFoundIcon = false;

				vm.IsFilterVisible = false;
				vm.IsBGFrameVisible = false;
				vm.IsMenuVisible = false;
				vm.IsIPhoneMenuVisible = false;
				vm.BtnFilterSelected = false;
				vm.ImageFilterSource = "GameLobbyBtnFilterOff";

				if(SettingsImplementationChanges.IsShowGameLobbyGestures)
				{
					vm.IsVisibleGestureAnimation=true;
					IconSwipeDownGesture.Animate("ROTATESCROLLGESTUREANIMATION", this.HandScrollGestureShake(), 16, 1000, Easing.Linear, null, () => true);

					(Task.Delay(6000)).ContinueWith(v=>{
						this.StopGestureAnimation();
					});

					SettingsImplementationChanges.IsShowGameLobbyGestures=false;
				}
			}
			catch(Exception ex)
			{
				ModCommon.TraceLog("Error NewGameLobby-OnAppearing " + ex.Message.ToString());
			}
		}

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
		async void Handle_ItemTapped(System.Object sender, Xamarin.Forms.ItemTappedEventArgs e)
		{
			try
			{
				ObjLobbyData = (dynamic)e.Item;

				await this.OnTapOpenGameTable();
			}
			catch (Exception ex)
			{
				this.IsTapped=false;
                await ModCommon.ClosePopupPage();
				ModCommon.TraceLog("Error Lobby-Handle_ItemTapped [DIRECT] " + ex.Message.ToString());
			}
		}
		 
		public async Task OnTapOpenGameTable()
		{
			 try
			 {
				if (SetOpenTableLimit(((dynamic)ObjLobbyData).tableid.ToString()))
				{
					if (((dynamic)ObjLobbyData).IsPassword)
					{
						PasswordProtectedPanel PassPanel = new PasswordProtectedPanel(((dynamic)ObjLobbyData).Password);
						PassPanel.ProtectedTableCommand += this.GetProtectedCommand;

						await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(PassPanel, true);
						return;
					}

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

		async Task GetProtectedCommand(bool IsPasswordOK)
		{
			try
			{
				if (IsPasswordOK)
				{
					vm.IsBusy=true;
					Device.BeginInvokeOnMainThread(async() =>	
					{
                        if (SetOpenTableLimit(((dynamic)ObjLobbyData).tableid.ToString()))
                        {
							await this.NavigateToGameTable();
                        }
                        else
                        {
                            this.IsTapped = false;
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

		#region SET OPENTABLE LIMIT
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
	}
}
