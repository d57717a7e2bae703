/*
 * Shows a player color list loaded from its own ProfilePageViewModel and marks one tapped entry as
 * selected. A tap sets ImageOpacity2 to 1 on that entry only, stores its BackColor in
 * SelectedThemeColor and raises PlayerColorCommand; errors go to the trace log.
 */
using System;
using System.Linq;
using Plugin.SimpleAudioPlayer;
using FenneTra.UtilityClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.ViewModels.Profile;

namespace FenneTra.Views.Menu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]

	public partial class PlayerColorPicker : ContentView
	{
		public event PlayerColorCommandDelegate PlayerColorCommand = null;
		ProfilePageViewModel vm = new ProfilePageViewModel();
		public PlayerColorPicker()
		{
			BindingContext = vm;
			InitializeComponent();

			// Loading is not awaited here, so the list fills in after the constructor returns.
			GetPColorList();

		}

		public async void GetPColorList()
		{
			await vm.ShowPlayerColorList();

			ColorItemList.FlowItemsSource = vm._ChoosePlayerColor;

		}


		void ColorItemTapped(Object sender, ItemTappedEventArgs e)
		{
			try
			{
				if (e.Item == null) return;
				ColorTapped(e.Item);

			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error PlayerColorPicker" + "-" + "ItemTapped" + " " + ex.Message);
			}
		}

		void ColorTapped(Object tappedItem)
		{
			try
			{
				foreach (var item in vm._ChoosePlayerColor)
				{
					item.ImageOpacity2 = 0;
				}

				((dynamic)tappedItem).ImageOpacity2 = 1;

				var selectedSoundIds = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
				var selectedColors = vm._ChoosePlayerColor.Where(x => x.ImageOpacity2 == 1).Select(x => x.BackColor).ToList();


              
                // Count is zero when the tapped object is not in the list, so no color is sent.
                if (selectedSoundIds.Count > 0)
				{
					vm.SelectedThemeColor = selectedColors[0];

					PlayerColorCommand?.Invoke(vm.SelectedThemeColor);
                   
				}

			}
			catch (Exception ex)
			{
				ModCommon.TraceLog("Error PlayerColorPicker" + "-" + "BankListItemTapped" + " " + ex.Message);

			}

		}


	}
	public delegate void PlayerColorCommandDelegate(object color);
}
