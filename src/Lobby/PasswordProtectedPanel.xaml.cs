/*
 * Shows a popup that asks for a table password and reports the outcome to subscribers of
 * ProtectedTableCommand. The expected password is stored at construction and compared with
 * vm.Password when OK is tapped. A match closes the popup and raises true, while a mismatch clears
 * vm.Password and shows a toast. Close and cancel both raise false, and the back button is
 * swallowed, so one of these buttons must end the popup.
 */
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Lobby;
using Plugin.Settings;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Lobby
{
    /// <summary>
    /// Handlers return a Task, but the page invokes the event without awaiting it, so the popup
    /// never waits for subscribers.
    /// </summary>
    public delegate Task ProtectedTableCommandDelegate(bool IsPasswordOK);

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PasswordProtectedPanel : Rg.Plugins.Popup.Pages.PopupPage
    {
        GameLobbyViewModel vm = new GameLobbyViewModel();
        private string _Password;
        public PasswordProtectedPanel(dynamic password)
        {
            // The dynamic argument is converted to string at runtime, and a value with no
            // conversion to string throws here.
            _Password = password;
            this.BindingContext = vm;
            InitializeComponent();

        }

        public event ProtectedTableCommandDelegate ProtectedTableCommand;

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            try
            {
                ProtectedTableCommand?.Invoke(false);

                // Pops only when a popup is on the stack, so with none open this only raises the
                // event.
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

                }
            }
            catch (Exception)
            {
            }

        }

        void OnTapPass(object sender, EventArgs args)
        {
            try
            {
                // EyeOn at opacity 0 means the text is currently shown, so this branch masks it
                // again.
                if (EyeOn.Opacity == 0)
                {
                    EyeOn.Opacity = 1;
                    EyeOff.Opacity = 0;
                    Password.IsPassword = true;

                }
                else
                {
                    EyeOn.Opacity = 0;
                    EyeOff.Opacity = 1;
                    Password.IsPassword = false;

                }

                if (Password.Text != null)
                {
                    // Keeps the caret at the end of the text after masking is toggled.
                    Password.CursorPosition = Password.Text.Length;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnTapPass" + ex.Message);
            }
        }
        async void OnBtnCanclePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
                ProtectedTableCommand?.Invoke(false);

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnCanclePopup" + ex.Message);
            }
        }

        async void OnBtnOK(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Case-sensitive string equality, and two null values also count as a match.
                if (vm.Password == _Password)
                {
                    if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                    }
                    ProtectedTableCommand?.Invoke(true);

                }
                else
                {
                    vm.Password = "";
                    CustomToast.ShortMessage("Invalid Password !!!");
                }

            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error PasswordProtectedPanel OnBtnOK" + ex.Message);
            }
        }


        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the popup stays open.
            return true;
        }
    }
}
