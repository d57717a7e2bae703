// Stands in for what Xamarin.Forms' Android head (Forms.Init, the main looper, the Choreographer, the system styles,
// MainActivity's services) gives the shared code: the main thread's queue, timers, the animation ticker, device info.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FenneTra.Models;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FenneTra.Device
{
    // The main thread's looper: work posted from anywhere runs when the phone pumps it; also the thread's
    // SynchronizationContext, so awaits on the main thread come back to it. Counts the async void handlers under way.
    public sealed class MainLoop : SynchronizationContext
    {
        readonly ConcurrentQueue<(Action work, bool counts)> queue = new ConcurrentQueue<(Action, bool)>();
        readonly SemaphoreSlim signal = new SemaphoreSlim(0);
        readonly int threadId = Environment.CurrentManagedThreadId;
        int running;
        public bool OnLoop => Environment.CurrentManagedThreadId == threadId;
        public int Running => Volatile.Read(ref running);
        public bool Idle => queue.IsEmpty;
        public void Enqueue(Action work, bool counts = true) { queue.Enqueue((work, counts)); signal.Release(); }
        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (OnLoop) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Enqueue(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }
        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref running);
        public override void OperationCompleted() => Interlocked.Decrement(ref running);
        // Runs one queued item; null when there was none, else whether it was the app's own work (not a timer tick).
        public bool? RunOne()
        {
            if (!queue.TryDequeue(out var item)) return null;
            item.work();
            return item.counts;
        }
        public void Wait(TimeSpan timeout) => signal.Wait(timeout);
    }

    // The Choreographer: while an animation runs, a frame every 16 ms is sent from the main thread.
    sealed class FrameTicker : Ticker
    {
        readonly MainLoop loop;
        Timer timer;
        int framePending;
        public bool Running => timer != null;
        public FrameTicker(MainLoop loop) => this.loop = loop;
        protected override void EnableTimer() => timer ??= new Timer(_ =>
        {
            if (Interlocked.Exchange(ref framePending, 1) == 0) loop.Enqueue(() => { framePending = 0; if (timer != null) SendSignals(); });
        }, null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    sealed class PhoneInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    // Android's system styles (Device.Styles), sized as the platform's named sizes.
    sealed class SystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var styles = new ResourceDictionary();
            void Add(string key, NamedSize size) => styles[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = PlatformServices.Size(size) } } };
            Add(Xamarin.Forms.Device.Styles.TitleStyleKey, NamedSize.Title);
            Add(Xamarin.Forms.Device.Styles.SubtitleStyleKey, NamedSize.Subtitle);
            Add(Xamarin.Forms.Device.Styles.BodyStyleKey, NamedSize.Body);
            Add(Xamarin.Forms.Device.Styles.CaptionStyleKey, NamedSize.Caption);
            Add(Xamarin.Forms.Device.Styles.ListItemTextStyleKey, NamedSize.Default);
            Add(Xamarin.Forms.Device.Styles.ListItemDetailTextStyleKey, NamedSize.Small);
            return styles;
        }
    }

    // The head's ICloseApplication: ends the app as finishing the activity would.
    sealed class CloseApplication : ICloseApplication
    {
        public void closeApplication() => Xamarin.Forms.Device.PlatformServices.QuitApplication();
    }

    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();
        readonly MainLoop loop;
        readonly HashSet<Timer> timers = new HashSet<Timer>();
        public Uri OpenedUri;
        public bool Quit;
        public PlatformServices(MainLoop loop) => this.loop = loop;

        public static double Size(NamedSize size) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22, NamedSize.Body => 16,
            NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16, NamedSize.Caption => 12, _ => 14
        };
        public bool IsInvokeRequired => !loop.OnLoop;
        public string RuntimePlatform => Xamarin.Forms.Device.Android;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => loop.Enqueue(action);
        public Ticker CreateTicker() => new FrameTicker(loop);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => Size(size);
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStore();
        public void OpenUriAction(Uri uri) => OpenedUri = uri;
        public void QuitApplication() => Quit = true;
        // The app starts again in a new process: the closed one's timers went with it.
        public void Restart()
        {
            Quit = false;
            lock (timers) { foreach (var t in timers) t.Dispose(); timers.Clear(); }
        }
        // What the native control would measure: text at its font size, anything else a finger's size.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var (text, size) = view switch { Label l => (l.Text, l.FontSize), Button b => (b.Text, b.FontSize), Entry e => (e.Text ?? e.Placeholder, e.FontSize), _ => (null, 0d) };
            var want = text == null ? new Size(40, 40) : new Size(text.Length * size * 0.55, size * 1.4);
            return new SizeRequest(new Size(Math.Min(want.Width, widthConstraint), Math.Min(want.Height, heightConstraint)));
        }
        // Timers as the main looper's postDelayed: the callback runs on the main thread and is posted again while it returns true.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Enqueue(() =>
            {
                lock (timers) if (!timers.Contains(timer)) return;
                if (callback()) timer.Change(interval, Timeout.InfiniteTimeSpan);
                else lock (timers) { timers.Remove(timer); timer.Dispose(); }
            }, false), null, Timeout.Infinite, Timeout.Infinite);
            lock (timers) timers.Add(timer);
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }
    }

    // The app's private storage folder.
    sealed class AppStore : IIsolatedStorageFile
    {
        static readonly string root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "FenneTra");
        static string At(string path) => Path.Combine(Directory.CreateDirectory(root).FullName, path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(At(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(At(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(At(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(At(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(At(path), mode, access, share));
    }
}
