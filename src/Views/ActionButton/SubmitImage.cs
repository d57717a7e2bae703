/*
 * An image with a centred white caption, stacked in one grid cell. The image and caption follow
 * their bindable properties. A tap on an enabled control scales it to PressedScale and back over
 * two 50 ms animations, then raises Completed. Completed fires only after both animations finish.
 */
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;

namespace FenneTra.Views.ActionButton
{
    /// <summary>
    /// Completed's handler type; it receives the control and TouchEffect's completion arguments.
    /// </summary>
    public delegate void SubmitImageCompletedHandler(VisualElement sender, TouchCompletedEventArgs args);

    // An image button with a caption: a tap scales it to PressedScale and back, then raises Completed.
    public class SubmitImage : Grid
    {
        /// <summary>
        /// The change callbacks copy each new value straight onto the child image or label.
        /// </summary>
        public static readonly BindableProperty RegularSourceProperty = BindableProperty.Create(nameof(RegularSource), typeof(ImageSource), typeof(SubmitImage), null,
            propertyChanged: (b, o, n) => ((SubmitImage)b).image.Source = (ImageSource)n);
        public static readonly BindableProperty LabelTextProperty = BindableProperty.Create(nameof(LabelText), typeof(string), typeof(SubmitImage), null,
            propertyChanged: (b, o, n) => ((SubmitImage)b).label.Text = (string)n);
        /// <summary>
        /// Both scales default to 1. Until PressedScale is set, a tap shows no visible change but
        /// still waits about 100 ms before Completed.
        /// </summary>
        public static readonly BindableProperty RegularScaleProperty = BindableProperty.Create(nameof(RegularScale), typeof(double), typeof(SubmitImage), 1d);
        public static readonly BindableProperty PressedScaleProperty = BindableProperty.Create(nameof(PressedScale), typeof(double), typeof(SubmitImage), 1d);

        public event SubmitImageCompletedHandler Completed;
        readonly Image image = new Image { Aspect = Aspect.Fill };
        readonly Label label = new Label { TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };

        public SubmitImage()
        {
            Children.Add(image);
            Children.Add(label);
            var tap = new TapGestureRecognizer();
            tap.Tapped += async (s, e) =>
            {
                // IsEnabled is checked only when the tap starts; disabling the control
                // mid-animation does not stop Completed.
                if (!IsEnabled) return;
                await this.ScaleTo(PressedScale, 50);
                await this.ScaleTo(RegularScale, 50);
                // The arguments carry a null parameter.
                Completed?.Invoke(this, new TouchCompletedEventArgs(null));
            };
            GestureRecognizers.Add(tap);
        }

        public ImageSource RegularSource { get => (ImageSource)GetValue(RegularSourceProperty); set => SetValue(RegularSourceProperty, value); }
        public string LabelText { get => (string)GetValue(LabelTextProperty); set => SetValue(LabelTextProperty, value); }
        public double RegularScale { get => (double)GetValue(RegularScaleProperty); set => SetValue(RegularScaleProperty, value); }
        public double PressedScale { get => (double)GetValue(PressedScaleProperty); set => SetValue(PressedScaleProperty, value); }
    }
}
