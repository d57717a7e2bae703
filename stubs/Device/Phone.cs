// Stands in for the phone itself: the Android head's start-up (MainActivity: Forms.Init, LoadApplication, OnStart),
// the screen (the page on top as text) and the touches (a tap, typing, a list pick, a swipe, a two-finger rotation, a
// slider's thumb, the hardware back button); and the launcher, which starts the app again once it has closed itself.
using System;
using System.Collections.Generic;
using DiagnosticListener = System.Diagnostics.DiagnosticListener;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using DLToolkit.Forms.Controls;
using FenneTra.Models;
using Plugin.Toast;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.RangeSlider.Forms;

namespace FenneTra.Device
{
    public sealed class Phone
    {
        // Pump returns once no work came for Quiet, or for Patience while async handlers or animations are under way, or after Limit.
        public TimeSpan Quiet = TimeSpan.FromMilliseconds(250), Patience = TimeSpan.FromSeconds(1.5), Limit = TimeSpan.FromSeconds(10);
        static Phone current;
        readonly MainLoop loop = new MainLoop();
        readonly FrameTicker ticker;
        readonly PlatformServices services;
        readonly List<object> dialogs = new List<object>();
        readonly ConditionalWeakTable<object, View> itemViews = new ConditionalWeakTable<object, View>();
        readonly Func<Application> createApp;
        List<Page> shown = new List<Page>();
        public Application App { get; private set; }
        public bool HasQuit => services.Quit;
        public Uri OpenedUri => services.OpenedUri;

        Phone(Func<Application> createApp) { ticker = new FrameTicker(loop); services = new PlatformServices(loop); this.createApp = createApp; }

        // The platform's alert and action sheet dialogs, answered by a tap on one of their buttons or by back.
        static Phone() => Listen();

        static void Listen()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Phone), Page.AlertSignalName, (p, a) => current.dialogs.Add(a));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Phone), Page.ActionSheetSignalName, (p, a) => current.dialogs.Add(a));
        }

        public static Phone Start(Func<Application> createApp)
        {
            WebCalls.Watch();
            var phone = current = new Phone(createApp);
            SynchronizationContext.SetSynchronizationContext(phone.loop);
            Xamarin.Forms.Device.PlatformServices = phone.services;
            Xamarin.Forms.Device.Info = new PhoneInfo();
            Xamarin.Forms.Device.SetIdiom(TargetIdiom.Phone);
            Ticker.SetDefault(phone.ticker);
            DependencyService.Register<ISystemResourcesProvider, SystemResources>();
            DependencyService.Register<ICloseApplication, CloseApplication>();
            phone.Start();
            return phone;
        }

        // The launcher: starts the app (again, once it has closed itself) on this phone, whose settings it keeps.
        public void Start()
        {
            if (App != null && !HasQuit) throw new InvalidOperationException("The app is running");
            if (App != null)
            {
                // The closed app's process went, and its subscriptions to app-wide messages with it.
                typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                Listen();
            }
            foreach (var popup in PopupNavigation.Instance.PopupStack.ToList()) _ = PopupNavigation.Instance.RemovePageAsync(popup, false);
            CrossToastPopUp.Current.LastMessage = null;
            dialogs.Clear();
            shown.Clear();
            services.Restart();
            App = createApp();
            Application.Current = App;
            App.SendStart();
            Pump();
        }

        // Runs the main thread's work until it has been quiet for a while (see Quiet/Patience/Limit); while an alert
        // waits for an answer, async handlers under way wait for the user.
        public void Pump() => Run(true);

        // The web calls under way, seen through HttpClient's diagnostics: a call that has not answered yet is work going on.
        sealed class WebCalls : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public static int Pending;
            static readonly IDisposable watch = DiagnosticListener.AllListeners.Subscribe(new WebCalls());
            public static void Watch() => GC.KeepAlive(watch);
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
            }
            public void OnNext(KeyValuePair<string, object> e)
            {
                if (e.Key.EndsWith(".Start")) Interlocked.Increment(ref Pending);
                else if (e.Key.EndsWith(".Stop")) Interlocked.Decrement(ref Pending);
            }
            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        // Without waiting, runs only the work already due (timer ticks that came while nobody touched the phone).
        void Run(bool wait)
        {
            if (!loop.OnLoop) throw new InvalidOperationException("The phone is driven from the thread that started it.");
            var clock = Stopwatch.StartNew();
            var quiet = TimeSpan.Zero;
            var step = TimeSpan.FromMilliseconds(10);
            while (true)
            {
                for (bool? ran; (ran = loop.RunOne()) != null;) if (ran == true) quiet = TimeSpan.Zero;
                if (Settle()) quiet = TimeSpan.Zero;
                if (!loop.Idle) continue;
                // Work queued on the thread pool (a socket's or a web call's reply on its way) counts as work going on.
                var busy = loop.Running > 0 && dialogs.Count == 0 || ticker.Running || WebCalls.Pending > 0 || ThreadPool.PendingWorkItemCount > 0;
                if (!wait || quiet >= (busy ? Patience : Quiet) || clock.Elapsed >= Limit) return;
                // Quiet counts in waits of at most a step: a pause of the whole process (a garbage collection, a busy
                // machine) that stops the server's threads as well is not taken for quiet.
                var before = clock.Elapsed;
                loop.Wait(step);
                var waited = clock.Elapsed - before;
                quiet += waited < step ? waited : step;
            }
        }

        public string Show()
        {
            Run(false);
            var text = new StringBuilder();
            if (dialogs.LastOrDefault() is AlertArguments alert)
                text.AppendLine($"Alert{Q(alert.Title)}{Q(alert.Message)}").AppendLine($"  Button{Q(alert.Accept)}").Append(alert.Cancel == null ? "" : $"  Button{Q(alert.Cancel)}\n");
            else if (dialogs.LastOrDefault() is ActionSheetArguments sheet)
            {
                text.AppendLine($"ActionSheet{Q(sheet.Title)}");
                foreach (var b in new[] { sheet.Destruction }.Concat(sheet.Buttons).Append(sheet.Cancel).Where(b => b != null)) text.AppendLine($"  Button{Q(b)}");
            }
            else
            {
                if (Tabs() is TabbedPage tabs && tabs.Children.Count > 0) text.AppendLine("tabs: " + string.Join(" | ", tabs.Children.Select(t => t == tabs.CurrentPage ? $"[{t.Title}]" : t.Title)));
                foreach (var (e, depth, name) in Screenful())
                    text.Append(' ', depth * 2).Append(e.GetType().Name).Append(name == null ? "" : " #" + name).Append(Describe(e))
                        .Append(Tappable(e) ? " (tap)" : "").Append(e is VisualElement { IsEnabled: false } ? " (disabled)" : "").Append(e is VisualElement { Opacity: 0 } ? " (transparent)" : "").AppendLine();
            }
            var toast = CrossToastPopUp.Current.LastMessage;
            if (!string.IsNullOrEmpty(toast)) text.AppendLine("toast: " + toast);
            if (OpenedUri != null) text.AppendLine("opened: " + OpenedUri);
            return text.ToString();
        }

        // A tap on the element with that x:Name, or showing that "text", or that image file, or of that type (a bare tap
        // area) as show prints them, the nth of several; the nearest ancestor takes it if the element does not.
        public void Tap(string what, int nth = 1)
        {
            Run(false);
            var text = Unquote(what);
            if (dialogs.Count > 0) { Answer(dialogs.Last(), text); Pump(); return; }
            var found = Find(what, nth);
            if (found == null && Tabs() is TabbedPage tabs && tabs.Children.FirstOrDefault(t => t.Title == text) is Page tab) tabs.CurrentPage = tab;
            else if (found == null) throw new InvalidOperationException($"Nothing to tap: {what}");
            else
                for (var e = Over(found) ?? found; e != null && !(e is Page); e = e.Parent)
                {
                    if (e is VisualElement { IsEnabled: false }) break;
                    if (Touch(e)) break;
                    if (e.Parent is Page) throw new InvalidOperationException($"{what} does not take taps");
                }
            Pump();
        }

        // A finger on the tab bar: the tab with that title.
        public void Tab(string title)
        {
            Run(false);
            var tabs = Tabs();
            tabs.CurrentPage = tabs?.Children.FirstOrDefault(t => t.Title == Unquote(title)) ?? throw new InvalidOperationException($"No tab {title}");
            Pump();
        }

        public void Type(string name, string text)
        {
            Run(false);
            if (!(Find(name) is InputView input)) throw new InvalidOperationException($"No entry {name}");
            input.Text = text;
            Pump();
        }

        public void Pick(string name, int index)
        {
            Run(false);
            switch (Find(name))
            {
                case Picker picker: picker.SelectedIndex = index; break;
                case FlowListView flow: flow.FlowPerformTap(flow.FlowItemsSource[index]); break;
                case ListView list: list.NotifyRowTapped(index, ((ITemplatedItemsView<Cell>)list).TemplatedItems[index]); break;
                case SelectableItemsView items: items.SelectedItem = Items(items).ElementAt(index); break;
                default: throw new InvalidOperationException($"No list {name}");
            }
            Pump();
        }

        // A swipe across the screen: the first view on it that takes a swipe that way gets it.
        public void Swipe(SwipeDirection direction)
        {
            Run(false);
            var view = Screenful().Select(n => n.Item1).OfType<View>().FirstOrDefault(v => v.GestureRecognizers.OfType<SwipeGestureRecognizer>().Any(g => g.Direction.HasFlag(direction)))
                ?? throw new InvalidOperationException($"Nothing takes a swipe {direction}");
            foreach (var swipe in view.GestureRecognizers.OfType<SwipeGestureRecognizer>()) swipe.SendSwiped(view, direction);
            Pump();
        }

        // A two-finger rotation on the screen: the first view on it that reads one gets it.
        public void Rotate()
        {
            Run(false);
            var view = Screenful().Select(n => n.Item1).OfType<MR.Gestures.RelativeLayout>().FirstOrDefault() ?? throw new InvalidOperationException("Nothing takes a rotation");
            view.OnRotated(new MR.Gestures.RotateEventArgs());
            Pump();
        }

        // A finger moving a slider's thumb (the range slider's upper one) to that value: it stops on a step, within the bar.
        public void Slide(string name, float value)
        {
            Run(false);
            if (!(Find(name) is RangeSlider slider)) throw new InvalidOperationException($"No slider {name}");
            if (slider.StepValue > 0) value = MathF.Round(value / slider.StepValue) * slider.StepValue;
            slider.UpperValue = Math.Clamp(value, slider.LowerValue, slider.MaximumValue);
            Pump();
        }

        // The hardware back button: the top popup, else the page on screen, handles it; else the top modal page goes.
        public void Back()
        {
            Run(false);
            if (dialogs.Count > 0) Answer(dialogs.Last(), null);
            else if (PopupNavigation.Instance.PopupStack.LastOrDefault() is Page popup)
            {
                if (!popup.SendBackButtonPressed() && PopupNavigation.Instance.PopupStack.Contains(popup)) _ = PopupNavigation.Instance.PopAsync();
            }
            else if (!Screen().SendBackButtonPressed() && App.MainPage.Navigation.ModalStack.Count > 0) _ = App.MainPage.Navigation.PopModalAsync();
            Pump();
        }

        void Answer(object dialog, string text)
        {
            dialogs.Remove(dialog);
            if (dialog is AlertArguments alert)
            {
                if (text != null && text != alert.Accept && text != alert.Cancel) { dialogs.Add(dialog); throw new InvalidOperationException($"No button {text}"); }
                alert.SetResult(text != null && text == alert.Accept);
            }
            else ((ActionSheetArguments)dialog).SetResult(text ?? ((ActionSheetArguments)dialog).Cancel);
        }

        // Sends Appearing / Disappearing as the platform does when pages come on screen or leave it; a page on screen has its renderer.
        bool Settle()
        {
            if (App?.MainPage == null) return false;
            var now = new List<Page>();
            for (var page = Screen(); page != null; page = Inner(page)) now.Add(page);
            now.AddRange(PopupNavigation.Instance.PopupStack);
            var gone = shown.Except(now).ToList();
            var come = now.Except(shown).ToList();
            shown = now;
            gone.ForEach(p => p.SendDisappearing());
            come.ForEach(p => { ((IVisualElementController)p).IsPlatformEnabled = true; p.SendAppearing(); });
            return gone.Count + come.Count > 0;
        }

        Page Screen() => App.MainPage.Navigation.ModalStack.LastOrDefault() ?? App.MainPage;
        static Page Inner(Page page) => page is FlyoutPage flyout ? (flyout.IsPresented ? flyout.Flyout : flyout.Detail) : (page as IPageContainer<Page>)?.CurrentPage;
        TabbedPage Tabs() { for (var p = Screen(); p != null; p = Inner(p)) if (p is TabbedPage t) return t; return null; }
        Page Top()
        {
            if (PopupNavigation.Instance.PopupStack.LastOrDefault() is Page popup) return popup;
            var page = Screen();
            while (Inner(page) is Page inner) page = inner;
            return page;
        }

        // The visible elements of the page on top in screen order, with their depth and x:Name; plain layouts are left out.
        List<(Element, int, string)> Screenful()
        {
            var names = new Dictionary<Element, string>();
            var nodes = new List<(Element, int, string)>();
            void Walk(Element e, int depth)
            {
                if (e == null || e is VisualElement { IsVisible: false }) return;
                for (var t = e.GetType(); t != null && t.Assembly != typeof(Element).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (typeof(Element).IsAssignableFrom(f.FieldType) && !f.Name.StartsWith("<") && f.GetValue(e) is Element named && named != e) names.TryAdd(named, f.Name);
                names.TryGetValue(e, out var name);
                var own = name != null || e is Page || e is Cell || e is ListView || e is ItemsView || Tappable(e) || Describe(e) != "" || e.GetType().Assembly != typeof(Element).Assembly;
                if (own) nodes.Add((e, depth, name));
                foreach (var child in Children(e).ToList()) Walk(child, own ? depth + 1 : depth);
            }
            Walk(Top(), 0);
            return nodes;
        }

        IEnumerable<Element> Children(Element e) => e switch
        {
            ListView list => new[] { list.HeaderElement }.Concat(((ITemplatedItemsView<Cell>)list).TemplatedItems).Append(list.FooterElement),
            ItemsView items => Items(items).Select(item => ItemView(items, item)),
            ViewCell cell => new[] { cell.View },
            _ => ((IElementController)e).LogicalChildren
        };

        static IEnumerable<object> Items(ItemsView items) => (items.ItemsSource ?? Array.Empty<object>()).Cast<object>();

        // The view a CollectionView's native adapter would make for an item, kept while the item lives.
        View ItemView(ItemsView items, object item) => itemViews.GetValue(item, _ =>
        {
            var template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
            var view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            view.Parent = items;
            return view;
        });

        // The nth (from 1, in show's order) of the elements with that x:Name, else showing that text, that image file or of that type.
        Element Find(string what, int nth = 1)
        {
            var nodes = Screenful();
            var text = Unquote(what);
            var all = nodes.Select(n => n.Item1);
            return new[]
            {
                nodes.Where(n => text == what && n.Item3 == what).Select(n => n.Item1), all.Where(e => Texts(e).Contains(text)),
                all.Where(e => Texts(e).Any(t => string.Equals(t, text, StringComparison.OrdinalIgnoreCase))),
                all.Where(e => Describe(e) == " " + text && (e is Image || e is ImageButton)), all.Where(e => e.GetType().Name == text)
            }.FirstOrDefault(found => found.Any())?.ElementAtOrDefault(nth - 1);
        }

        static string Unquote(string what) => what.Length > 1 && what[0] == '"' && what[^1] == '"' ? what[1..^1] : what;

        static IEnumerable<string> Texts(Element e) => new[]
        {
            (e as Label)?.FormattedText?.ToString() ?? (e as Label)?.Text, (e as Button)?.Text, (e as TextCell)?.Text,
            (e as InputView)?.Placeholder, (e as Picker)?.Title
        }.Where(t => t != null);

        static string Q(string text) => text == null ? "" : $" \"{text}\"";

        static string Describe(Element e) => e switch
        {
            Label l => Q(l.FormattedText?.ToString() ?? l.Text),
            Button b => Q(b.Text) + Source(b.ImageSource),
            Entry n => Q(n.IsPassword && n.Text != null ? new string('*', n.Text.Length) : n.Text) + (n.Placeholder == null ? "" : " placeholder" + Q(n.Placeholder)),
            Editor d => Q(d.Text) + (d.Placeholder == null ? "" : " placeholder" + Q(d.Placeholder)),
            Image i => Source(i.Source),
            ImageButton ib => Source(ib.Source),
            Picker p => Q(p.Title) + (p.SelectedIndex >= 0 && p.SelectedIndex < p.Items.Count ? " =" + Q(p.Items[p.SelectedIndex]) : ""),
            Switch s => s.IsToggled ? " on" : " off",
            CheckBox c => c.IsChecked ? " checked" : " unchecked",
            TextCell t => Q(t.Text) + Q(t.Detail),
            WebView w => w.Source is UrlWebViewSource u ? " " + u.Url : w.Source is HtmlWebViewSource ? " (html)" : "",
            ActivityIndicator a => a.IsRunning ? " running" : "",
            Page p => Q(p.Title),
            _ => ""
        };

        static string Source(ImageSource source) => source switch
        {
            null => "", FileImageSource f => " " + f.File, UriImageSource u => " " + u.Uri, _ => " (image)"
        };

        // A box laid over its grid cell later that takes taps (a row's tap area): the finger lands on that one. A box
        // sized to less than its cell (a close box at one end) covers only what sits at that same end.
        static Element Over(Element e) => e is View v && v.Parent is Grid g ? g.Children.Skip(g.Children.IndexOf(v) + 1).LastOrDefault(o => o is BoxView && o.IsVisible && Tappable(o)
            && Grid.GetRow(o) <= Grid.GetRow(v) && Grid.GetRow(v) < Grid.GetRow(o) + Grid.GetRowSpan(o) && Grid.GetColumn(o) <= Grid.GetColumn(v) && Grid.GetColumn(v) < Grid.GetColumn(o) + Grid.GetColumnSpan(o)
            && Spans(o.HorizontalOptions, o.WidthRequest, v.HorizontalOptions) && Spans(o.VerticalOptions, o.HeightRequest, v.VerticalOptions)) : null;

        static bool Spans(LayoutOptions box, double size, LayoutOptions under) => box.Alignment == LayoutAlignment.Fill || size < 0 || box.Alignment == under.Alignment;

        static bool Tappable(Element e) => e is Button || e is ImageButton || e is Switch || e is CheckBox
            || e is View v && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => t.NumberOfTapsRequired == 1);

        // What the native view does with a finger's tap; false when it takes none.
        bool Touch(Element e)
        {
            switch (e)
            {
                case Button b: b.SendPressed(); b.SendReleased(); b.SendClicked(); return true;
                case ImageButton ib: ib.SendPressed(); ib.SendReleased(); ib.SendClicked(); return true;
                case Switch s: s.IsToggled = !s.IsToggled; return true;
                case CheckBox c: c.IsChecked = !c.IsChecked; return true;
                case Cell cell when cell.Parent is ListView list:
                    // A recycled list makes its cells anew on each look: the row is found by the item it shows.
                    list.NotifyRowTapped(((ITemplatedItemsView<Cell>)list).TemplatedItems.GetGlobalIndexOfItem(cell.BindingContext), cell);
                    return true;
            }
            var taps = e is View view ? view.GestureRecognizers.OfType<TapGestureRecognizer>().Where(t => t.NumberOfTapsRequired == 1).ToList() : new List<TapGestureRecognizer>();
            foreach (var tap in taps) tap.SendTapped((View)e);
            return taps.Count > 0;
        }
    }
}
