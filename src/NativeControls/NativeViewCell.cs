using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // ViewCell drawn by the platform renderer without the selection highlight.
    public class NativeViewCell : ViewCell
    {
    }
}
