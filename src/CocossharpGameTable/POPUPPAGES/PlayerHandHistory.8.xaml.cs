using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {

    }
    public class HandHistoryDetails
    {
        public HandLevelDetails ObjGamestatus { get; set; }
    }
    /// <summary>
    /// Derives from List with no members of its own, so the object itself is the list of stages.
    /// </summary>
    public class HandLevelDetails : List<HandHDetails>
    {
       
    }
    public class HandHDetails
    {
        public string GameStatus { get; set; }
        public string ActionValues { get; set; }
        public double ActionAmount { get; set; }
        /// <summary>
        /// Held as text; nothing here parses or checks the date.
        /// </summary>
        public string TransDate { get; set; }
        /// <summary>
        /// Left null unless assigned, so check before iterating the players.
        /// </summary>
        public List<HandPlayerDetails> GHH { get; set; }
    }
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
