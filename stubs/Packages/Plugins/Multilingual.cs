// Stand-in for the Plugin.Multilingual package, which the registry does not serve: the culture the app shows its texts in.
using System.Globalization;

namespace Plugin.Multilingual
{
    public class CrossMultilingual
    {
        public static CrossMultilingual Current { get; } = new CrossMultilingual();

        public CultureInfo CurrentCultureInfo
        {
            get => CultureInfo.CurrentUICulture;
            set => CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = value;
        }
    }
}
