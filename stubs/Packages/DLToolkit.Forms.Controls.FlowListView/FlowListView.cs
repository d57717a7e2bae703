// Stand-in for the DLToolkit.Forms.Controls.FlowListView package, which the registry does not serve: a ListView that lays its FlowItemsSource out in rows of FlowColumnCount cells.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).OnFlowItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
            propertyChanged: (b, o, n) => ((FlowListView)b).LayOutRows());
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null,
            propertyChanged: (b, o, n) => ((FlowListView)b).LayOutRows());

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new RowCell(this));
        }

        public IList FlowItemsSource { get => (IList)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }
        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }
        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }

        // Every cell taps through here; whoever reads the touch screen can call it too.
        public void FlowPerformTap(object item) => FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, FlowItemsSource?.IndexOf(item) ?? -1));

        public void FlowScrollTo(object item, ScrollToPosition position, bool animated)
        {
            var row = (ItemsSource as IEnumerable<IList>)?.FirstOrDefault(r => r.Contains(item));
            if (row != null)
                ScrollTo(row, position, animated);
        }

        void OnFlowItemsSourceChanged(INotifyCollectionChanged oldSource, INotifyCollectionChanged newSource)
        {
            if (oldSource != null)
                oldSource.CollectionChanged -= OnFlowItemsChanged;
            if (newSource != null)
                newSource.CollectionChanged += OnFlowItemsChanged;
            LayOutRows();
        }

        void OnFlowItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => LayOutRows();

        void LayOutRows()
        {
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var columns = Math.Max(1, FlowColumnCount);
            ItemsSource = Enumerable.Range(0, (items.Count + columns - 1) / columns).Select(r => (IList)items.Skip(r * columns).Take(columns).ToList()).ToList();
        }

        class RowCell : ViewCell
        {
            readonly FlowListView list;

            public RowCell(FlowListView list) => this.list = list;

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();
                var row = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
                for (var c = 0; c < list.FlowColumnCount; c++)
                    row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                if (BindingContext is IList items && list.FlowColumnTemplate != null)
                    for (var c = 0; c < items.Count; c++)
                    {
                        var item = items[c];
                        var cell = (View)list.FlowColumnTemplate.CreateContent();
                        cell.BindingContext = item;
                        var tap = new TapGestureRecognizer();
                        tap.Tapped += (s, e) => list.FlowPerformTap(item);
                        cell.GestureRecognizers.Add(tap);
                        row.Children.Add(cell, c, 0);
                    }
                View = row;
            }
        }
    }
}
