// Stand-in for the Rg.Plugins.Popup package, which the registry does not serve: the stack of open popups above the app's pages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupStackNavigation();

        class PopupStackNavigation : IPopupNavigation
        {
            readonly List<PopupPage> stack = new List<PopupPage>();

            public IReadOnlyList<PopupPage> PopupStack => stack.AsReadOnly();

            public async Task PushAsync(PopupPage page, bool animate = true)
            {
                if (stack.Contains(page))
                    throw new InvalidOperationException("The page has been pushed already. Pop or remove the page before pushing it again");
                // The popup hangs off the application, so App resources resolve and its Navigation reaches the app's pages.
                page.Parent = Application.Current;
                if (Application.Current != null)
                    page.NavigationProxy.Inner = Application.Current.NavigationProxy;
                stack.Add(page);
                // This stub only keeps the page in the list and sends it Appearing, and nothing
                // puts it on screen, unlike the package, which shows the popup above the app's
                // window.
                page.SendAppearing();
                if (animate && page.Animation != null)
                    await page.Animation.Appearing(page.Content, page);
            }

            public Task PopAsync(bool animate = true)
            {
                if (stack.Count == 0)
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                return RemovePageAsync(stack[stack.Count - 1], animate);
            }

            public Task PopAllAsync(bool animate = true) => Task.WhenAll(stack.AsEnumerable().Reverse().ToList().Select(p => RemovePageAsync(p, animate)));

            public async Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (!stack.Remove(page))
                    throw new InvalidOperationException("The page has not been pushed yet or has been removed already");
                page.SendDisappearing();
                if (animate && page.Animation != null)
                    await page.Animation.Disappearing(page.Content, page);
                if (!stack.Contains(page))
                    page.Parent = null;
            }
        }
    }
}
