/*
 * Popup page holding a 300-high WebView that loads notifications.asp under ModCommon.BaseURL, with
 * a Close button that removes the page from the popup stack.
 */
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace FenneTra.Views.CommanPages
{
    // The server's notification banner page, shown after login and from the bell.
    public class NotificationBaners : PopupPage
    {
        public NotificationBaners()
        {
            var BtnClose = new Button { Text = "Close" };
            BtnClose.Clicked += (s, e) => PopupNavigation.Instance.RemovePageAsync(this);
            Content = new StackLayout
            {
                Padding = 20, VerticalOptions = LayoutOptions.Center,
                Children = { new WebView { Source = ModCommon.BaseURL + "/app/notifications.asp", HeightRequest = 300 }, BtnClose }
            };
        }
    }
}
