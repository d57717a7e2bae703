// Stand-in for the Rg.Plugins.Popup package, which the registry does not serve: the page shown as a popup above the app's pages.
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty HasKeyboardOffsetProperty = BindableProperty.Create(nameof(HasKeyboardOffset), typeof(bool), typeof(PopupPage), true);
        public static readonly BindableProperty AnimationProperty = BindableProperty.Create(nameof(Animation), typeof(ScaleAnimation), typeof(PopupPage), defaultValueCreator: b => new ScaleAnimation());

        public bool CloseWhenBackgroundIsClicked { get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty); set => SetValue(CloseWhenBackgroundIsClickedProperty, value); }
        public bool HasKeyboardOffset { get => (bool)GetValue(HasKeyboardOffsetProperty); set => SetValue(HasKeyboardOffsetProperty, value); }
        public ScaleAnimation Animation { get => (ScaleAnimation)GetValue(AnimationProperty); set => SetValue(AnimationProperty, value); }

        // The dimmed area around the content unless the page sets its own.
        public PopupPage() { BackgroundColor = Color.FromHex("#80000000"); }

        // A tap on the dimmed area around the content: the page closes when OnBackgroundClicked says so.
        public async Task SendBackgroundClick()
        {
            if (OnBackgroundClicked() && PopupNavigation.Instance.PopupStack.Contains(this))
                await PopupNavigation.Instance.RemovePageAsync(this);
        }

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        // The back button closes the popup unless the page takes it.
        protected override bool OnBackButtonPressed() => false;
    }
}
