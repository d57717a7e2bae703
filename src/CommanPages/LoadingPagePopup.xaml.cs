/*
 * Shows a loading popup that the back button cannot close; a tap closes the top popup only while a
 * game table is open, and the open flag is cleared when the page disappears.
 */
using System;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CommanPages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LoadingPagePopup : PopupPage
	{
		/// <summary>
		/// Only cleared here, in OnDisappearing; nothing in this class sets it true.
		/// </summary>
		public bool IsPageOpen;

		public LoadingPagePopup()
		{
			this.InitializeComponent();
		}

		public void OnGridTap(object sender, EventArgs args)
		{
			try
			{
				if (ModCommon.IsGameTableOpen && PopupNavigation.Instance.PopupStack.Count > 0)
				{
					// Pops whichever popup is on top of the stack, which may not be this page.
					PopupNavigation.Instance.PopAsync();
				}
			}
			catch (Exception ex)
			{
				ModCommon.TraceLog(string.Format("LoadingPagePopup - OnGridTap {0} {1}", ex.Message, ex.StackTrace));
			}
		}

		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the back press, so the popup stays up.
			return true;
		}

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
    }
}
