/*
 * Horizontal stack of a CheckBox and a white caption label. CheckText is copied into the label on
 * each change, and CheckID is carried so callers can tell boxes apart. The inner box's
 * CheckedChanged is re-raised as OnCheckedChanged with this control as sender, and IsChecked reads
 * and writes the box directly.
 */
using System;
using Xamarin.Forms;

namespace FenneTra.Views.GameTables.SubViews
{
    // A check box with its caption; CheckID names the option.
    public class CSTCheckBox : StackLayout
    {
        public static readonly BindableProperty CheckIDProperty = BindableProperty.Create(nameof(CheckID), typeof(string), typeof(CSTCheckBox));
        public static readonly BindableProperty CheckTextProperty = BindableProperty.Create(nameof(CheckText), typeof(string), typeof(CSTCheckBox),
            propertyChanged: (b, o, n) => ((CSTCheckBox)b).caption.Text = (string)n);
        public event EventHandler<CheckedChangedEventArgs> OnCheckedChanged;
        public readonly CheckBox Box = new CheckBox();
        readonly Label caption = new Label { TextColor = Color.White, VerticalOptions = LayoutOptions.Center };

        public CSTCheckBox()
        {
            Orientation = StackOrientation.Horizontal;
            Box.CheckedChanged += (s, e) => OnCheckedChanged?.Invoke(this, e);
            Children.Add(Box);
            Children.Add(caption);
        }

        public string CheckID { get => (string)GetValue(CheckIDProperty); set => SetValue(CheckIDProperty, value); }
        public string CheckText { get => (string)GetValue(CheckTextProperty); set => SetValue(CheckTextProperty, value); }
        /// <summary>
        /// Not a bindable property, so it can't be a binding target; setting it to a new value in
        /// code still raises OnCheckedChanged.
        /// </summary>
        public bool IsChecked { get => Box.IsChecked; set => Box.IsChecked = value; }
    }
}
