using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // A list row the platform renderer draws with a touch ripple.
    public class RippleViewCell : ViewCell
    {
    }
}
