using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // Label drawn by the platform's own renderer.
    public class NativeLabel : Label
    {
    }
}
