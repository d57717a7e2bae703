using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // A list row the platform renderer draws without the native selection highlight.
    public class NativeViewCell : ViewCell
    {
    }
}
