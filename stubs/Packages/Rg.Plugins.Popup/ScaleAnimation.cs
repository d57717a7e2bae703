// Stand-in for the Rg.Plugins.Popup package, which the registry does not serve: the popup's appearing and disappearing animation and its XAML converters.
using System.Globalization;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Left, Right }
}

namespace Rg.Plugins.Popup.Converters.TypeConverters
{
    public class UintTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => uint.Parse(value, CultureInfo.InvariantCulture);
    }

    public class EasingTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value) => new Xamarin.Forms.EasingTypeConverter().ConvertFromInvariantString(value);
    }
}

namespace Rg.Plugins.Popup.Animations
{
    // Content comes in from PositionIn at ScaleIn and leaves to PositionOut at ScaleOut; the page's dimmed background fades with it.
    public class ScaleAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
        [TypeConverter(typeof(Converters.TypeConverters.UintTypeConverter))] public uint DurationIn { get; set; } = 200;
        [TypeConverter(typeof(Converters.TypeConverters.UintTypeConverter))] public uint DurationOut { get; set; } = 200;
        [TypeConverter(typeof(Converters.TypeConverters.EasingTypeConverter))] public Easing EasingIn { get; set; } = Easing.SinOut;
        [TypeConverter(typeof(Converters.TypeConverters.EasingTypeConverter))] public Easing EasingOut { get; set; } = Easing.SinIn;
        public bool HasBackgroundAnimation { get; set; } = true;

        public Task Appearing(View content, PopupPage page) => Run(content, page, true);

        public Task Disappearing(View content, PopupPage page) => Run(content, page, false);

        Task Run(View content, PopupPage page, bool appearing)
        {
            var scale = appearing ? ScaleIn : ScaleOut;
            var position = appearing ? PositionIn : PositionOut;
            var offset = position == MoveAnimationOptions.Left ? -page.Width : position == MoveAnimationOptions.Right ? page.Width : 0;
            // A running animation of this page ends first, so the background read here is the page's own.
            page.AbortAnimation(nameof(ScaleAnimation));
            var background = page.BackgroundColor;
            // shown = 1 is the popup in place, 0 is the popup gone.
            void Show(double shown)
            {
                if (content != null)
                {
                    content.Scale = scale + (1 - scale) * shown;
                    content.TranslationX = offset * (1 - shown);
                }
                if (HasBackgroundAnimation && background != Color.Default)
                    page.BackgroundColor = background.MultiplyAlpha(shown);
            }
            var done = new TaskCompletionSource<bool>();
            Show(appearing ? 0 : 1);
            new Xamarin.Forms.Animation(Show, appearing ? 0 : 1, appearing ? 1 : 0).Commit(page, nameof(ScaleAnimation), 16, appearing ? DurationIn : DurationOut, appearing ? EasingIn : EasingOut,
                (v, cancelled) => { Show(1); done.TrySetResult(!cancelled); });
            return done.Task;
        }
    }
}
