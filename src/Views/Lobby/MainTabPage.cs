using System;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Lobby;
using FenneTra.Views.CommanPages;
using FenneTra.Views.Home;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.Lobby
{
    // The lobbies as tabs; the hardware back button here asks to close the app.
    public class MainTabPage : TabbedPage
    {
        readonly Page MenuTab = new ContentPage { Title = "Menu", IconImageSource = "icon_menu" };
        Page lastTab;
        object currentTable;

        public MainTabPage()
        {
            Children.Add(new HomeLobby { Title = "Home", IconImageSource = "icon_home" });
            Children.Add(new NewGameLobby { Title = "Cash games" });
            Children.Add(new NewTourneyLobby { Title = "Tournaments", IconImageSource = "icon_tournaments" });
            Children.Add(new ActiveTablePage { Title = "Active tables" });
            TableMessages();
            // The tab bar's menu button: it opens or closes the menu of the lobby on screen, which stays on screen.
            Children.Add(MenuTab);
            lastTab = CurrentPage;
            CurrentPageChanged += (s, e) =>
            {
                if (CurrentPage != MenuTab) { lastTab = CurrentPage; return; }
                CurrentPage = lastTab;
                MessagingCenter.Send((App)Application.Current, "SetMenuOptionTabActive");
            };
        }

        protected override bool OnBackButtonPressed()
        {
            PopupNavigation.Instance.PushAsync(new CloseApplicationPopup());
            return true;
        }

        // The game tables: the lobby or the active list hands over a table (of an active list's row, the table it holds),
        // "ShowTableGameTable" shows it, and "CloseTableFromActiveList" ("tableid" or "tourid-tableid") leaves it.
        // The menu's "OPENVISUALIZERFILTER" opens the hand replayer.
        void TableMessages()
        {
            var app = (App)Application.Current;
            ModCommon.ImplemultiTable = new ObjInvokeGameTable();
            ModCommon.ActiveGameList.Clear();
            ModCommon.IsGameTableOpen = false;
            ModCommon.ImplemultiTable.UpdateMultiTable += table =>
            {
                var id = Convert.ToString(((dynamic)table).tableid);
                currentTable = ModCommon.ActiveGameList.TryGetValue(id, out object open) ? open : (table as GameLobbyViewModel.ActiveTableTabModel)?.Table ?? table;
                ModCommon.ActiveGameList[id] = currentTable;
                MessagingCenter.Send(app, "ActiveTableList");
            };
            MessagingCenter.Subscribe<App, string[]>(this, "OPENVISUALIZERFILTER", (s, args) => PopupNavigation.Instance.PushAsync(new CocossharpGameTable.POPUPPAGES.SelectHandForVisualizer()), app);
            MessagingCenter.Subscribe<App, bool>(this, "ShowTableGameTable", (s, show) => ShowGameTable(show), app);
            MessagingCenter.Subscribe<App, string>(this, "CloseTableFromActiveList", (s, id) =>
            {
                id = id.Substring(id.IndexOf('-') + 1);
                ModCommon.ActiveGameList.Remove(id);
                App.objMainUserViewModel.objAsyncSocketClient?.SendCommand.Execute($"EXITTABLE\t{App.objMainUserViewModel.UserEmail}\t{id}\n");
                MessagingCenter.Send(app, "ActiveTableList");
            }, app);
        }

        async void ShowGameTable(bool show)
        {
            if (show && currentTable != null && !ModCommon.IsGameTableOpen)
                await Navigation.PushModalAsync(new Views.GameTables.GameTable(currentTable));
        }
    }
}
