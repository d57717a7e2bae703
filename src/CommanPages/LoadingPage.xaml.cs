/*
 * A Xamarin.Forms view whose content comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CommanPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoadingPage : ContentView
    {
        public LoadingPage()
        {
            // Builds the XAML-declared content; without this call the view shows nothing.
            InitializeComponent();
        }
    }
}
