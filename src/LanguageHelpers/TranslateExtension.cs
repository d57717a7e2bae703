using System;
using System.Resources;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.LanguageHelpers
{
    // {i18n:Translate key}: the key's text in the language chosen in the settings; a key with no text shows itself.
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "FenneTra.Resx.AppResources";
        static readonly Lazy<ResourceManager> resmgr = new Lazy<ResourceManager>(() => new ResourceManager(ResourceId, typeof(TranslateExtension).Assembly));

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";
            try
            {
                return resmgr.Value.GetString(Text, CrossMultilingual.Current.CurrentCultureInfo) ?? Text;
            }
            catch (MissingManifestResourceException)
            {
                return Text;
            }
        }
    }
}
