/*
 * Fills a Xamarin.Forms list with game types and passes the tapped entry to subscribers. The
 * shared ModCommon game list is fetched only when it is still null, then bound as ItemsSource. A
 * tap reads GameName and GameID from the item and raises OnSelectGameType. Errors in both paths
 * are logged rather than thrown.
 */
using System;
using System.Threading.Tasks;
using FenneTra.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Menu
{
    public delegate void SelectedGameTypeDelegate(string GameName, int GameID);

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTypeList : ContentView
    {
        public event SelectedGameTypeDelegate OnSelectGameType;
        dynamic TapData;
        public GameTypeList()
        {
            InitializeComponent();
            // Not awaited, so the constructor returns before the items load.
            ShowGameList();
        }

        public async Task ShowGameList()
        {
            try
            {
                if(ModCommon.ObjGameTypeList ==null)
                {
                    await ModCommon.GetGameList();
                }
                ListGameType.ItemsSource = ModCommon.ObjGameTypeList.ObjGameListDetails;
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error ShowSettingList : " + ex.Message);
            }
        }

        void Handle_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                // Because this is dynamic, an item without GameName or GameID fails at run time
                // and is logged by the catch below.
                TapData = e.Item;

                if(OnSelectGameType!=null)
                {
                    OnSelectGameType(TapData.GameName,TapData.GameID);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Visualizer-Handle_ItemTapped " + ex.Message);
            }
        }
    }
}
