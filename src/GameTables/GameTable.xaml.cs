using Lottie.Forms;
using Microsoft.CSharp.RuntimeBinder;
using Newtonsoft.Json.Linq;
using FenneTra.Custom_Cell;
using FenneTra.Multilingual;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels;
using FenneTra.ViewModels.GameTables;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FenneTra.Views.GameTables
{
    public partial class GameTable : ContentPage, IDisposable
    {
        #region Method

        /// <summary>
        /// Rebuilds the five table helpers and a new view model, then subscribes its events;
        /// exceptions are only traced, so a failure leaves the screen partly wired.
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
    }
}
