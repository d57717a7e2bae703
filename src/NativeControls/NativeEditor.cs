using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // Editor whose flag tells the platform renderer to draw the chat box background.
    public class NativeEditor : Editor
    {
        public static readonly BindableProperty IsShowBGChatProperty = BindableProperty.Create(nameof(IsShowBGChat), typeof(bool), typeof(NativeEditor), false);

        public bool IsShowBGChat { get => (bool)GetValue(IsShowBGChatProperty); set => SetValue(IsShowBGChatProperty, value); }
    }
}
