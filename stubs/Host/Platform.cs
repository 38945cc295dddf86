// Stand-in for the phone's Xamarin.Forms platform (Xamarin.Forms.Platform.Android): main-thread loop, timers, device info.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Calvovo.Host
{
    /// <summary>The phone's main thread: a queue of work run by the thread that calls Pump or RunUntilIdle.</summary>
    public class MainLoop : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        public int ThreadId { get; private set; } = -1;

        /// <summary>Raised with an exception that escaped a piece of work (the phone's crash report).</summary>
        public event Action<Exception> Unhandled;

        public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread.ManagedThreadId == ThreadId) d(state);
            else { var done = new ManualResetEventSlim(); Post(s => { try { d(s); } finally { done.Set(); } }, state); done.Wait(); }
        }
        public void Invoke(Action action) => queue.Add(action);

        public void Attach()
        {
            ThreadId = Thread.CurrentThread.ManagedThreadId;
            SetSynchronizationContext(this);
        }

        /// <summary>Runs queued work until nothing has arrived for quietMs (work in flight, such as a request, posts back here).</summary>
        public void RunUntilIdle(int quietMs = 250, int maxMs = 30000)
        {
            var started = Environment.TickCount64;
            while (Environment.TickCount64 - started < maxMs && queue.TryTake(out var action, quietMs))
                Run(action);
        }

        /// <summary>Runs one piece of work, or waits up to timeoutMs for one.</summary>
        public bool Pump(int timeoutMs)
        {
            if (!queue.TryTake(out var action, timeoutMs)) return false;
            Run(action);
            return true;
        }

        private void Run(Action action)
        {
            try { action(); }
            catch (Exception ex) { Console.WriteLine($"! unhandled: {ex.GetType().Name}: {ex.Message}"); Log.Write("unhandled " + ex); Unhandled?.Invoke(ex); }
        }
    }

    /// <summary>Where the host writes what the phone would log (the text screen stays clean).</summary>
    public static class Log
    {
        public static string FilePath { get; set; }
        public static void Write(string line)
        {
            if (FilePath != null) File.AppendAllText(FilePath, $"{DateTime.Now:HH:mm:ss.fff} {line}{Environment.NewLine}");
        }
    }

    /// <summary>Xamarin.Forms keeps one ticker for the process: its ticks go to the main loop of the platform set now.</summary>
    internal class HostTicker : Ticker
    {
        private Timer timer;
        protected override void EnableTimer() => timer = new Timer(_ => Device.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    internal class HostDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(375, 667);
        public override Size ScaledScreenSize => new Size(375, 667);
        public override double ScalingFactor => 1;
    }

    /// <summary>Xamarin.Forms' platform services as the host phone offers them.</summary>
    public class HostPlatformServices : IPlatformServices
    {
        private readonly MainLoop loop;
        public HostPlatformServices(MainLoop loop) { this.loop = loop; }

        /// <summary>Addresses the app asked the phone to open (calls, links, mail).</summary>
        public event Action<Uri> UriOpened;

        public bool IsInvokeRequired => Thread.CurrentThread.ManagedThreadId != loop.ThreadId;
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => "Host";

        public void BeginInvokeOnMainThread(Action action) => loop.Invoke(action);
        public Ticker CreateTicker() => new HostTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        }
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 14;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(new MemoryStream());
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
        public void OpenUriAction(Uri uri)
        {
            Console.WriteLine($"* phone opens {uri}");
            UriOpened?.Invoke(uri);
        }
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => loop.Invoke(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
        }
        public void QuitApplication() { }
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            // No renderer measures text here: a line of text is about 8 wide a character and 20 high.
            string text = (view as Label)?.Text ?? (view as Button)?.Text ?? (view as Entry)?.Text ?? string.Empty;
            double width = Math.Min(double.IsInfinity(widthConstraint) ? 1000 : widthConstraint, Math.Max(8 * text.Length, 10));
            return new SizeRequest(new Size(width, 20));
        }
    }

    internal class HostSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    public static class HostPlatform
    {
        public static MainLoop Loop { get; private set; }
        public static HostPlatformServices Services { get; private set; }

        /// <summary>Sets up Xamarin.Forms' platform on the calling thread, which becomes the main thread.</summary>
        public static void Init()
        {
            Loop = new MainLoop();
            Loop.Attach();
            Services = new HostPlatformServices(Loop);
            Device.PlatformServices = Services;
            Device.Info = new HostDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlowDirection(FlowDirection.LeftToRight);
            DependencyService.Register<ISystemResourcesProvider, HostSystemResources>();
        }
    }
}
