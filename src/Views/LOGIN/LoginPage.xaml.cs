/*
 * Binds the sign-in page to a LoginViewModel. On a successful login it replaces the app's main
 * page with the page passed in, sends "LoadValuesAfterLogin", and starts loading running
 * tournaments.
 */
using System;
using FenneTra.ViewModels;
using FenneTra.ViewModels.CommanPages;
using FenneTra.Views.IPhone;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.LOGIN
{
    // Sign-in: a good login shows the page it was given and tells the lobbies to load.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        readonly LoginViewModel vm = new LoginViewModel();

        public LoginPage(Page next)
        {
            // Setting BindingContext before InitializeComponent lets the XAML bindings resolve
            // against vm from the start.
            BindingContext = vm;
            InitializeComponent();
            vm.LoginSuccess += () =>
            {
                Application.Current.MainPage = next;
                MessagingCenter.Send((App)Application.Current, "LoadValuesAfterLogin");
                // The task is discarded, so the page switch does not wait for it, and its failures
                // are not observed here.
                _ = new CommonPagesViewModel().ShowRunningTourneys();
            };
        }

        void OnRegisterTapped(object sender, EventArgs args) => Navigation.PushModalAsync(new IPhoneRegister());
    }
}
