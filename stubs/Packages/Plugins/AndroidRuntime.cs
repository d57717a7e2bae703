// Stand-in for Xamarin.Android's Android.Runtime, which only an Android build has: the app loads no Android library whose resource ids would need updating.
namespace Android.Runtime
{
    public static class ResourceIdManager { public static void UpdateIdValues() { } }
}
