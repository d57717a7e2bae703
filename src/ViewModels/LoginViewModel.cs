/*
 * Backs the sign-in and sign-up forms with two commands. Sign-in checks the fields and lets
 * MainUserViewModel connect and log in. It then asks the server whether this app version may go on
 * before raising LoginSuccess. Sign-up posts the new account to the web API, shows the server's
 * message and raises RegisterSuccess only when the reply's Status is true, with a loader shown
 * around the call.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FenneTra.UtilityClasses;
using FenneTra.WebCall;
using FenneTra.Views.CommanPages;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Services;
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
                // The email may not be blank or only spaces, and the password may not be empty.
                // The email is trimmed before use, but the password is sent as typed.
                if (string.IsNullOrWhiteSpace(UserEmail) || string.IsNullOrEmpty(Password))
                {
                    CustomToast.ShortMessage("Please enter email and password");
                    return;
                }
                // Login returns null on success or a reason to show the player.
                var error = await App.objMainUserViewModel.Login(UserEmail.Trim(), Password);
                if (error != null)
                    CustomToast.ShortMessage(error);
                else if (await IsAppVersionAllowed())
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
                // The same "REGISTERCLICK" key shows and hides the loader. The hide comes after
                // the try/catch, so it also runs after a failure.
                ShowHideRegistrationLoader?.Invoke("REGISTERCLICK", true);
                try
                {
                    // Status and Message are read from the reply; a reply without them throws and
                    // is only logged.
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

        // The server's answer on this app version: an old version or maintenance opens UpdateAppVersion instead of the lobby.
        async Task<bool> IsAppVersionAllowed()
        {
            try
            {
                var reply = JObject.Parse(await WebServiceCall.GetDataFromAPI("GetAppVersion", new { Version = ModCommon.CurrentVersion, Device = ModCommon.CurrentDevice, App.objMainUserViewModel.SkinID }));
                // The update links and the iOS approval flag are stored before the status is
                // checked, so they are set even when the version is refused.
                ModCommon.UpdateURL = (string)reply["UpdateURL"];
                ModCommon.IOSDownloadLink = (string)reply["IOSDownloadLink"];
                ModCommon.IsIOSApproved = (bool)reply["IsIOSApproved"];
                if ((string)reply["Status"] == "OK")
                    return true;
                await PopupNavigation.Instance.PushAsync(new UpdateAppVersion((string)reply["Status"]));
                return false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error LoginViewModel-IsAppVersionAllowed " + ex.Message);
                // When the check itself fails, the login goes ahead.
                return true;
            }
        }
    }
}
