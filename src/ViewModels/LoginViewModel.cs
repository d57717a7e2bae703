using System;
using System.Windows.Input;
using FenneTra.UtilityClasses;
using FenneTra.WebCall;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;

namespace FenneTra.ViewModels
{
    // Sign-in and sign-up forms.
    public class LoginViewModel
    {
        public event Action LoginSuccess;
        public event Action RegisterSuccess;
        public event Action<string, bool> ShowHideRegistrationLoader;

        public string UserEmail { get; set; }
        public string Password { get; set; }
        public string RegUserName { get; set; }
        public string RegPassword { get; set; }
        public bool IsAcceptPrivacyPolicy { get; set; }
        public ICommand LoginCommand { get; }
        public ICommand RegisterUserIPhone { get; }

        public LoginViewModel()
        {
            LoginCommand = new Command(async () =>
            {
                if (string.IsNullOrWhiteSpace(UserEmail) || string.IsNullOrEmpty(Password))
                {
                    CustomToast.ShortMessage("Please enter email and password");
                    return;
                }
                var error = await App.objMainUserViewModel.Login(UserEmail.Trim(), Password);
                if (error != null)
                    CustomToast.ShortMessage(error);
                else
                    LoginSuccess?.Invoke();
            });
            RegisterUserIPhone = new Command(async () =>
            {
                if (string.IsNullOrWhiteSpace(RegUserName) || string.IsNullOrEmpty(RegPassword))
                {
                    CustomToast.ShortMessage("Please enter email and password");
                    return;
                }
                if (!IsAcceptPrivacyPolicy)
                {
                    CustomToast.ShortMessage("Please accept the privacy policy");
                    return;
                }
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", true);
                try
                {
                    var reply = JObject.Parse(await WebServiceCall.GetDataFromAPI("RegisterUser", new { Email = RegUserName.Trim(), Password = RegPassword, SkinID = App.objMainUserViewModel.SkinID }));
                    CustomToast.ShortMessage((string)reply["Message"]);
                    if ((bool)reply["Status"])
                        RegisterSuccess?.Invoke();
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error LoginViewModel-RegisterUserIPhone " + ex.Message);
                }
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", false);
            });
        }
    }
}
