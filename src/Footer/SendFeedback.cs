/*
 * Popup form whose Send button posts the text, with the signed-in player's email, to the
 * SendFeedback web method and shows the server's Message as a toast. The popup closes by itself
 * only when the reply's Status is true; the Close button removes it at any time.
 */
using System;
using FenneTra.UtilityClasses;
using FenneTra.WebCall;
using Newtonsoft.Json.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.Footer
{
    // The feedback form of the menu: the player's message goes to the server.
    public class SendFeedback : PopupPage
    {
        readonly Editor txtFeedback = new Editor { Placeholder = "Your feedback", HeightRequest = 120, BackgroundColor = Color.White };

        public SendFeedback()
        {
            var BtnSend = new Button { Text = "Send" };
            var BtnClose = new Button { Text = "Close" };
            BtnSend.Clicked += OnSend;
            BtnClose.Clicked += (s, e) => PopupNavigation.Instance.RemovePageAsync(this);
            Content = new StackLayout
            {
                Padding = 20, BackgroundColor = Color.FromHex("#191919"), VerticalOptions = LayoutOptions.Center,
                Children = { new Label { Text = "Feedback", TextColor = Color.White, FontSize = 18 }, txtFeedback, BtnSend, BtnClose }
            };
        }

        async void OnSend(object sender, EventArgs e)
        {
            try
            {
                // Blank or whitespace-only text stops here with a toast and sends no request.
                if (string.IsNullOrWhiteSpace(txtFeedback.Text))
                {
                    CustomToast.ShortMessage("Please write your feedback");
                    return;
                }
                // The reply must be a JSON object with Message and Status; a missing or
                // non-boolean Status throws and ends up in the catch.
                var reply = JObject.Parse(await WebServiceCall.GetDataFromAPI("SendFeedback", new { Email = App.objMainUserViewModel.UserEmail, Message = txtFeedback.Text }));
                CustomToast.ShortMessage((string)reply["Message"]);
                if ((bool)reply["Status"])
                    await PopupNavigation.Instance.RemovePageAsync(this);
            }
            catch (Exception ex)
            {
                // Network and parse failures are only logged; the player sees no message.
                ModCommon.TraceLog("Error SendFeedback-OnSend " + ex.Message);
            }
        }
    }
}
