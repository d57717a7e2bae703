using Xamarin.Forms;

namespace FenneTra.NativeControls
{
    // The player's picture; the platform renderer clips it to a circle.
    public class NativeProfileImage : Image
    {
    }
}
