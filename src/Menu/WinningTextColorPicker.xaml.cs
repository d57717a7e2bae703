/*
 * View that fills ColorItemList with the winning-text colours from ProfilePageViewModel. On a tap
 * it clears ImageOpacity2 on every colour, sets it on the tapped one, and passes that colour's
 * BackColor to WinningColorCommand subscribers. GetWTColorList runs unawaited from the
 * constructor, so the list appears once the view model's load finishes.
 */
using System;
using System.Linq;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Menu
{
    public delegate void WinningColorCommandDelegate(object color);

    // The chat colour slide for the winning texts, as PlayerColorPicker is for the players'.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WinningTextColorPicker : ContentView
    {
        public event WinningColorCommandDelegate WinningColorCommand;
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public WinningTextColorPicker()
        {
            BindingContext = vm;
            InitializeComponent();
            GetWTColorList();
        }

        public async void GetWTColorList()
        {
            await vm.ShowWinningTextColorList();
            ColorItemList.FlowItemsSource = vm._ChooseWinningTextColor;
        }

        void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                foreach (var item in vm._ChooseWinningTextColor)
                    item.ImageOpacity2 = 0;
                ((dynamic)e.Item).ImageOpacity2 = 1;
                // If the tapped item isn't in _ChooseWinningTextColor, no item has opacity 1,
                // First throws, and the catch only logs it.
                vm.SelectedThemeColor = vm._ChooseWinningTextColor.First(x => x.ImageOpacity2 == 1).BackColor;
                WinningColorCommand?.Invoke(vm.SelectedThemeColor);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error WinningTextColorPicker-ItemTapped " + ex.Message);
            }
        }
    }
}
