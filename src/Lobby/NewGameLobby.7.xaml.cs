using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Plugin.Multilingual;
using Newtonsoft.Json.Linq;
using TouchEffect.Effects;
using Lottie.Forms;
using FenneTra.Views.RGraph;

using Newtonsoft.Json;



namespace FenneTra.Views.Lobby
{
    public partial class NewGameLobby : ContentPage

    {
    }

    public class ObjInvokeGameTable
    {
        public void NotifyMultiGameTableControl(object tableData)
        {
            // With no subscribers the event is null, so calling it would throw; the notice is
            // dropped instead.
            if (UpdateMultiTable != null)
                UpdateMultiTable(tableData);
        }
        public event NotifyChildDelegate UpdateMultiTable;
    }
}
