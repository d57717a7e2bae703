// Stand-in for the Xam.Plugin.Geolocator package, which the registry does not serve: this device has no GPS, so nothing ever listens for positions.
namespace Plugin.Geolocator
{
    public class CrossGeolocator
    {
        public static CrossGeolocator Current { get; } = new CrossGeolocator();

        public bool IsListening => false;
    }
}
