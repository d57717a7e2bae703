/*
 * Shows one feedback entry in a popup. The constructor binds a new profile view model and then
 * copies the feedback type and message from a dynamically typed argument into it. The close
 * handler pops the top popup and logs any exception it catches.
 */
namespace FenneTra.Views.Profile {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class DetailedFeedbackMessage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        private global::FenneTra.ViewModels.Profile.ProfilePageViewModel vm = new global::FenneTra.ViewModels.Profile.ProfilePageViewModel();

        public DetailedFeedbackMessage(dynamic obj) {
            BindingContext = vm;
            InitializeComponent();
            // Because obj is dynamic, a missing property fails here at runtime, not at compile
            // time.
            vm.FeedbackType = obj.FeedbackTypeDetail;
            vm.FeedbackMessage = obj.Message;
        }

        private void OnBtnClosePopup(object sender, System.EventArgs args) {
            try {

                // Checking the stack count skips the pop when no popup is open.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0) {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
                }
            } catch (global::System.Exception ex) {
                FenneTra.UtilityClasses.ModCommon.TraceLog("Error Tournament-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returning false marks the back press as not handled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed() {
            return false;
        }
    }
}
