// Stand-in for the Plugin.Share package, which the registry does not serve: this device can hand text on to other apps.
namespace Plugin.Share
{
    public static class CrossShare
    {
        public static bool IsSupported => true;
    }
}
