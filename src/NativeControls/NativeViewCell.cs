using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // ViewCell drawn by the platform's own renderer (no selection highlight).
    public class NativeViewCell : ViewCell
    {
    }
}
