/*
 * A Xamarin.Forms page lists the user's active tables and watched tournament tables from
 * GameLobbyViewModel, and opens the game table for an item the user taps. Data comes from the view
 * model's async loaders and reaches ActiveTableList through SetTab, which shows vm.Items or
 * vm.WatcherItems depending on ActiveTab. App-wide MessagingCenter messages, subscribed in the
 * constructor, trigger reloads, toggle the menu overlay and add or remove tournament watcher
 * entries. IsTapped stops a second table from opening while one is loading, and it is cleared when
 * the open finishes or fails.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Lobby;
using System.Diagnostics;
using FenneTra.Services;
using System.Runtime.InteropServices;

namespace FenneTra.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActiveTablePage : ContentPage, IDisposable
    {
        /// <summary>
        /// The page creates its own view model, and all list data and the busy state come from it.
        /// </summary>
        GameLobbyViewModel vm = new GameLobbyViewModel();
        /// <summary>
        /// Holds the id of the table last closed from the list: the bare table id for a cash table,
        /// or "tournamentid-tableid" for a tournament table, so tournament 12, table 3 gives
        /// "12-3".
        /// </summary>
        string TableID = null;
        /// <summary>
        /// The tapped list item, kept for OnTableTap, which hands it to
        /// NotifyMultiGameTableControl.
        /// </summary>
        dynamic TableData;
        /// <summary>
        /// Set by the first tap and cleared when OnTableTap finishes or any step throws. While it
        /// is true, further taps are ignored.
        /// </summary>
        bool IsTapped;
        /// <summary>
        /// Remembers the current tab, "Active" or "Watcher", so a reload through BindDataToListView
        /// shows the same tab again.
        /// </summary>
        string ActiveTab = "Active";

        /// <summary>
        /// Makes Dispose(bool) do its work once, whether the first call comes from Dispose() or
        /// from the finalizer.
        /// </summary>
        bool disposed = false;
        /// <summary>
        /// Created with ownsHandle set to false around IntPtr.Zero, and released only in
        /// Dispose(true).
        /// </summary>
        SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        public ActiveTablePage()
        {
            // Set before InitializeComponent, so the bindings it creates resolve against vm at
            // once.
            this.BindingContext = vm;
            InitializeComponent();

            vm.UpdateActiveTableLobby += () =>
            {
                // The view model raises UpdateActiveTableLobby to ask for a full reload of the
                // list.
                BindDataToListView();
            };


            //Events
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "SetMenuOptionTabActive", (sender) =>
            {
                // This message toggles the menu overlay, unlike OnAppearing, which always hides
                // it.
                Menuoption();
            });

            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "ActiveTableList", (sender) =>
            {
                // Both this message and LoadValuesAfterLogin only refresh the count and leave the
                // list as it is.
                GetActiveTablesCount();
            });

            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "LoadValuesAfterLogin", (sender) =>
            {
                GetActiveTablesCount();
            });

            MessagingCenter.Subscribe<App, TournamentInfo>(Xamarin.Forms.Application.Current as App, "AddTourneyWatcherTables", (sender, ObjData) =>
            {
                // The tournament payload from the message becomes a watcher entry in the view
                // model.
                vm.AddWatcherTourney(ObjData);
            });

            MessagingCenter.Subscribe<App, string>(Xamarin.Forms.Application.Current as App, "RemoveTourneyWatcherTables", (sender, TableId) =>
            {
                // Watcher entries are removed by the table id string carried in the message.
                vm.CloseWatcherFromTable(TableId);
            });
            MessagingCenter.Subscribe<App>(Xamarin.Forms.Application.Current as App, "ActiveTableListAndCount", (sender) =>
            {
                // The refresh is posted to the main thread because it touches page controls.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        UpdateActivePlayerList();
                    }
                    catch (Exception)
                    {
                    }
                   
                    
                });
            });
        }

        /// <summary>
        /// Because the method is async void, callers return at once and the refresh runs four
        /// seconds later, first the count and then the full list.
        /// </summary>
        public async void UpdateActivePlayerList()
        {
            try
            {
                await Task.Delay(4000);
                GetActiveTablesCount();
                BindDataToListView();
            }
            catch (Exception)
            {
            }
        }
        public async void GetActiveTablesCount()
        {
            // The count is loaded into vm, and nothing on this page reads it directly.
            await vm.GetActiveTablesCount();
            Device.BeginInvokeOnMainThread(() =>
            {
            });
        }

        /// <summary>
        /// Play-money users get IPhoneMenuOption and other users get MenuOption. FrameTourn always
        /// ends with the same visibility as the menu that was toggled.
        /// </summary>
        public void Menuoption()
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                    else
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                }
            }
            catch (Exception)
            {

            }
          }

        /// <summary>
        /// A tap on the background can only hide the open menu, never show it.
        /// </summary>
        void OnImageBGTap(object sender, EventArgs args)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IPhoneMenuOption.IsVisible)
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (MenuOption.IsVisible)
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error OnImageBGTap " + e.Message + "");
            }
        }

        public async void OnCloseTable(object sender, EventArgs args)
        {
            try
            {
                ActiveTableList.IsEnabled = false;
                vm.IsBusy = true;

                // The sender must be a BoxView whose BindingContext is an ActiveTableTabModel. Any
                // other sender throws here, and the catch below logs it.
                GameLobbyViewModel.ActiveTableTabModel obj = (GameLobbyViewModel.ActiveTableTabModel)((BoxView)sender).BindingContext;
                // Cash tables are sent by bare id, tournament tables by the composite id described
                // at TableID.
                if (obj.IsTable)
                {
                    TableID = obj.tableid.ToString();
                }
                else
                {
                    TableID = obj.Tournamentid + "-" + obj.tableid;
                }

                // The list is re-enabled right after the send, so it does not wait for anything
                // the subscribers of this message do; the reload after the server's answer clears the busy mark.
                MessagingCenter.Send<App, string>(Xamarin.Forms.Application.Current as App, "CloseTableFromActiveList", TableID);
                ActiveTableList.IsEnabled = true;
                // The watcher entry is removed locally first, and the delayed reload then brings
                // the list in line.
                vm.RemoveWatcherTourney(obj);
                UpdateActivePlayerList();

            }
            catch (Exception e)
            {

                ModCommon.TraceLog("Error ActiveTab-OnCloseTable " + e.Message + "");
            }


        }

        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();

                // Cleared on each appearance so that returning to the page accepts taps again.
                IsTapped = false;

                BindDataToListView();
                GetActiveTablesCount();
                // Passing false hides both menu overlays whenever the page appears.
                MenuOption_OnMenuClicked(false);
            }
            catch (Exception e)
            {

                ModCommon.TraceLog("Error ActiveTab-OnAppearing " + e.Message + "");
            }
        }
        public async void BindDataToListView()
        {
            try
            {
                // The list is disabled and the busy mark set for the whole load, so a tap cannot
                // act on a half-loaded list.
                vm.IsBusy = true;
                ActiveTableList.IsEnabled = false;
                await vm.GetActiveTables();
                // Clearing the source first makes the list re-read its items, because SetTab may
                // assign the same collection instance, and assigning an equal value does not raise
                // a change.
                ActiveTableList.FlowItemsSource = null;
                SetTab(ActiveTab);
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
            }
            catch (Exception e)
            {
                // On failure the list and busy mark are restored, so an error does not leave the
                // list disabled.
                ActiveTableList.IsEnabled = true;
                vm.IsBusy = false;
                ModCommon.TraceLog("Error ActiveTab-BindDataToListView " + e.Message + "");
            }

        }

        private async void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {

            try
            {
                // A tap with no item does nothing and leaves IsTapped unchanged.
                if (e.Item == null)
                    return;

                if (!IsTapped)
                {
                    IsTapped = true;
                    // Stored on the page because OnTableTap reads it later on the main thread; a
                    // tap ignored meanwhile does not replace it.
                    TableData = e.Item;
                    //Get and start game table
                    await ModCommon.ShowGamePageLoading();
                    // This is not awaited; OnTableTap only posts its work, and IsTapped stays true
                    // until that posted block ends.
                    OnTableTap();

                }

            }
            catch (Exception ex)
            {
                IsTapped = false;
                ModCommon.TraceLog("Error ActiveTables-Handle_ItemTapped " + ex.Message + "");
            }

        }

        public async Task OnTableTap()
        {
            // The method returns before this block runs. The tapped item is first passed to the
            // multi-table control, and a new game table is requested only when none is open.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    //Open current game table
                    ModCommon.ImplemultiTable.NotifyMultiGameTableControl(TableData);
                    if (!ModCommon.IsGameTableOpen)
                    {
                        MessagingCenter.Send<App, bool>(Xamarin.Forms.Application.Current as App, "ShowTableGameTable", true);
                    }
                    // The popup page is closed after the table is notified, and only then is
                    // IsTapped cleared.
                    ModCommon.ClosePopupPage();
                    IsTapped = false;
                }
                catch (Exception e)
                {
                    IsTapped = false;
                    ModCommon.TraceLog("Error ActiveTables-OpenTableFromActive [INNER] " + e.Message + e.StackTrace + "");
                }

            });
            
        }
        void Active_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Active");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Active_Clicked " + ex.Message + "");
            }
        }
        void Watcher_Clicked(object sender, EventArgs e)
        {
            try
            {
                SetTab("Watcher");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ActiveTables-Watcher_Clicked " + ex.Message + "");
            }
        }
        /// <summary>
        /// A header other than "Active" or "Watcher" changes nothing. The empty-list label is shown
        /// when the chosen collection has zero items and left as it is when the collection is null.
        /// </summary>
        void SetTab(string Header)
        {
            try
            {
                if (Header == "Active")
                {
                    ImgActiveTabBG.Opacity = 1;
                    ImgWatcherTabBG.Opacity = 0;
                    ActiveTab = "Active";
                    // The list is bound to the collection itself, so later changes to vm.Items
                    // appear without another SetTab.
                    ActiveTableList.FlowItemsSource = vm.Items;

                    if(vm.Items != null)
                    {
                        if(vm.Items.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }
                else if (Header == "Watcher")
                {
                    ImgWatcherTabBG.Opacity = 1;
                    ImgActiveTabBG.Opacity = 0;
                    ActiveTab = "Watcher";
                    ActiveTableList.FlowItemsSource = vm.WatcherItems;

                    if (vm.WatcherItems != null)
                    {
                        if (vm.WatcherItems.Count > 0)
                        {
                            lblActiveTable.IsVisible = false;
                        }
                        else
                        {
                            lblActiveTable.IsVisible = true;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ActiveTab-SetTab " + e.Message + "");
            }
        }
        /// <summary>
        /// Unlike Menuoption, this sets the visibility explicitly, true showing and false hiding
        /// the menu chosen by user type together with FrameTourn.
        /// </summary>
        void MenuOption_OnMenuClicked(bool IsClick)
        {
            try
            {
                if (ModCommon.IsPlayMoneyUser)
                {
                    if (IsClick)
                    {
                        IPhoneMenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        IPhoneMenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
                else
                {
                    if (IsClick)
                    {
                        MenuOption.IsVisible = true;
                        FrameTourn.IsVisible = true;
                    }
                    else
                    {
                        MenuOption.IsVisible = false;
                        FrameTourn.IsVisible = false;
                    }
                }
            }
            catch (Exception e)
            {
                ModCommon.TraceLog("Error ActiveTab-MenuOption_OnMenuClicked " + e.Message + "");
            }
        }
        /// <summary>
        /// The finalizer runs only the unmanaged part, leaving the handle to its own finalizer.
        /// </summary>
        ~ActiveTablePage()
        {
            Dispose(false);
        }


        /// <summary>
        /// Managed resources are released first, and then the finalizer is suppressed because
        /// nothing is left for it to do.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing) {
            if (disposed)
                return;

            // The handle is touched only when disposing is true, since during finalization it may
            // already have been finalized.
            if (disposing) {
                handle.Dispose();
            }

            // Set whichever path ran, so a later Dispose call returns at once.
            disposed = true;
        }
    }
}
