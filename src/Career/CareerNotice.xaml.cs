/*
 * Code-behind for a popup notice page that builds its compiled XAML layout and removes the topmost
 * popup from the shared popup stack when its close handler runs.
 */
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Career
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CareerNotice : Rg.Plugins.Popup.Pages.PopupPage
    {
        #region CONSTRUCTOR
        public CareerNotice()
        {
            // Builds the XAML-defined elements; this has to run before any of them are touched.
            InitializeComponent();
        }

        #endregion

        #region PRIVATE METHODS
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            // Close this popup if the popup stack is not empty
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception)
            {
                
            }            
        }

        #endregion

        #region OVERRIDE METHODS
        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled here, so the library's default back
            // behaviour applies.
            return false;
        }
        #endregion
    }
}
