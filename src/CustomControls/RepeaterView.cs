/*
 * Grid that rebuilds all its children whenever ItemsSource, NoOfColumns or ItemTemplate is set.
 * Each item gets a view from ItemTemplate, either a View or the View inside a ViewCell, with the
 * item as its BindingContext, and the views are placed row by row. Adding to or removing from the
 * collection itself doesn't trigger a rebuild; only assigning one of the three properties does.
 */
using System.Collections;
using Xamarin.Forms;

namespace FenneTra.CustomControls
{
    // Lays out one view per item of ItemsSource from ItemTemplate, NoOfColumns to a row, without scrolling.
    public class RepeaterView : Grid
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RepeaterView), propertyChanged: Repeat);
        public static readonly BindableProperty NoOfColumnsProperty = BindableProperty.Create(nameof(NoOfColumns), typeof(string), typeof(RepeaterView), "1", propertyChanged: Repeat);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(RepeaterView), propertyChanged: Repeat);

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string NoOfColumns { get => (string)GetValue(NoOfColumnsProperty); set => SetValue(NoOfColumnsProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }

        static void Repeat(BindableObject b, object o, object n)
        {
            var r = (RepeaterView)b;
            r.Children.Clear();
            // Clearing first means a null source or template leaves the grid empty.
            if (r.ItemsSource == null || r.ItemTemplate == null) return;
            // NoOfColumns is text; anything that isn't a positive integer counts as 1. With 3
            // columns, the fifth item (i = 4) goes to column 4 % 3 = 1, row 4 / 3 = 1.
            int columns = int.TryParse(r.NoOfColumns, out var c) && c > 0 ? c : 1, i = 0;
            foreach (var item in r.ItemsSource)
            {
                var content = r.ItemTemplate.CreateContent();
                var view = content as View ?? (content as ViewCell)?.View;
                view.BindingContext = item;
                r.Children.Add(view, i % columns, i++ / columns);
            }
        }
    }
}
