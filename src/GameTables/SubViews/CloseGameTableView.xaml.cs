/*
 * Confirms closing a game table: tapping OK raises PopupCommand with the single argument
 * "CLOSETABLE", then hides this view. Errors are logged, not rethrown.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FenneTra.Views.CocossharpGameTable.POPUPPAGES;
using FenneTra.UtilityClasses;

namespace FenneTra.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CloseGameTableView : ContentView
    {

        public event PopupCommandDelegate PopupCommand;

        public CloseGameTableView()
        {
            InitializeComponent();
        }

        void OnBtnOK(object sender, EventArgs args)
        {
            try
            {
                // Without subscribers nothing is raised. If a handler throws, ClosePopup is
                // skipped and the view stays visible.
                PopupCommand?.Invoke(new string[] { "CLOSETABLE" });
                ClosePopup();
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView OnBtnClosePopup " + ex.Message + ex.StackTrace);
            }
        }

        public void ClosePopup()
        {
            try
            {
                var anim = new Animation(v => this.IsVisible = false, 0, 1);
                // Runs for 1 ms; each callback sets IsVisible to false whatever the animated
                // value.
                this.Animate("HIDECLOSEGAMETABLEVIEW", anim, 1, 1, Easing.Linear, null, null);
            }
            catch(Exception ex)
            {
                ModCommon.TraceLog("Error CloseGameTableView-ClosePopup " + ex.Message);
            }
        }
    }
}
