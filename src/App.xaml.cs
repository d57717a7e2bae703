using System.Globalization;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels;
using FenneTra.Views.Lobby;
using FenneTra.Views.LOGIN;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public static MainUserViewModel objMainUserViewModel = new MainUserViewModel();
        // The screen in pixels and its density, as the platform head reports them.
        public static double DisplayScreenWidth = 1920, DisplayScreenHeight = 1080, DSF = 3, DisplayScaleX = 1, DisplayScaleY = 1, BarHeight = 24;

        public App()
        {
            CrossMultilingual.Current.CurrentCultureInfo = new CultureInfo(SettingsImplementationChanges.Lang);
            InitializeComponent();
            MainPage = new LoginPage(new MainTabPage());
            // The loading overlay while a game table opens, asked for by the lobbies and the tournament popups.
            MessagingCenter.Subscribe<App>(this, "AddGameLoadingPage", sender => ModCommon.ShowGamePageLoading());
            MessagingCenter.Subscribe<App>(this, "RemoveGameLoadingPage", sender => ModCommon.ClosePopHUD());
        }
    }
}
