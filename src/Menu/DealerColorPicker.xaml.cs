/*
 * View that loads the dealer colours from ProfilePageViewModel into the flow list ColorItemList.
 * On a tap it clears ImageOpacity2 on every colour, sets it on the tapped one, and hands that
 * colour's BackColor to DealerColorCommand subscribers. The load starts unawaited from the
 * constructor, so the list fills in once ShowDealerColorList finishes.
 */
using System;
using System.Linq;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Profile;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Menu
{
    public delegate void DealerColorCommandDelegate(object color);

    // The chat colour slide for the dealer's messages, as PlayerColorPicker is for the players'.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DealerColorPicker : ContentView
    {
        public event DealerColorCommandDelegate DealerColorCommand;
        ProfilePageViewModel vm = new ProfilePageViewModel();

        public DealerColorPicker()
        {
            BindingContext = vm;
            InitializeComponent();
            GetDColorList();
        }

        public async void GetDColorList()
        {
            await vm.ShowDealerColorList();
            ColorItemList.FlowItemsSource = vm._ChooseDealerColor;
        }

        void ColorItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null) return;
                foreach (var item in vm._ChooseDealerColor)
                    item.ImageOpacity2 = 0;
                ((dynamic)e.Item).ImageOpacity2 = 1;
                // The selection is found again by ImageOpacity2 == 1; if the tapped item isn't in
                // the list, no item matches, First throws, and the catch only logs it.
                vm.SelectedThemeColor = vm._ChooseDealerColor.First(x => x.ImageOpacity2 == 1).BackColor;
                DealerColorCommand?.Invoke(vm.SelectedThemeColor);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error DealerColorPicker-ItemTapped " + ex.Message);
            }
        }
    }
}
