// Stand-in for the phone's Xamarin.Forms platform layer, which does not run here. It does what the
// Android platform does for the shared code and draws nothing: it gives Forms its platform
// services, marks each page that is shown as platform-enabled (without that, DisplayAlert waits
// forever), sends Appearing and Disappearing when the main page is set, a page is pushed or
// popped, or a tab or flyout detail changes, and answers alerts: each is recorded, printed, and
// answered by Answer (accept unless a test says otherwise). Like the phone it has one main thread:
// the thread that calls Init; what the app awaits there comes back to it when the host runs the
// main loop (RunUntil).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FormsStandIn
{
    public static class PhonePlatform
    {
        private static readonly object Subscriber = new object();
        private static bool _initialized;

        /// <summary>Every alert shown, as "Title: Message".</summary>
        public static List<string> Alerts { get; } = new List<string>();

        /// <summary>How the user answers an alert: true taps accept, false taps cancel.</summary>
        public static Func<AlertArguments, bool> Answer { get; set; } = alert => true;

        private static MainLoop _mainLoop;

        /// <summary>
        /// Forms.Init's part: a new main thread (the calling thread, with a loop of its own, as a
        /// newly started app has), platform services, system resources and the alert handler.
        /// </summary>
        public static void Init()
        {
            _mainLoop = new MainLoop();
            SynchronizationContext.SetSynchronizationContext(_mainLoop);
            if (_initialized) return;
            _initialized = true;
            Device.PlatformServices = new PlatformServices();
            Device.Info = new PhoneDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            MessagingCenter.Subscribe<Page, AlertArguments>(Subscriber, Page.AlertSignalName, (page, alert) =>
            {
                var answer = Answer(alert);
                lock (Alerts) Alerts.Add($"{alert.Title}: {alert.Message}");
                Console.WriteLine($"[alert] {alert.Title}: {alert.Message} -> {(answer ? alert.Accept : alert.Cancel)}");
                // A person reads the alert before tapping: the answer comes a moment later.
                var loop = _mainLoop;
                Task.Delay(50).ContinueWith(_ => loop.Post(state => alert.SetResult(answer), null));
            });
        }

        /// <summary>
        /// Runs the main loop, as the phone's UI thread does, until the condition holds or the time
        /// is up; returns whether it holds.
        /// </summary>
        public static bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            var deadline = DateTime.UtcNow + timeout;
            while (!condition())
            {
                if (DateTime.UtcNow > deadline) return false;
                _mainLoop.RunNext(TimeSpan.FromMilliseconds(10));
            }
            return true;
        }

        /// <summary>LoadApplication's part: shows the app's pages from now on, starting with its main page.</summary>
        public static void LoadApplication(Application application)
        {
            application.DescendantAdded += (sender, e) => Show(e.Element);
            application.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage)) application.MainPage?.SendDisappearing();
            };
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage) || application.MainPage == null) return;
                ShowTree(application.MainPage);
                application.MainPage.SendAppearing();
            };
            foreach (var page in ((IElementController)application).LogicalChildren)
                ShowTree(page);
            application.MainPage?.SendAppearing();
        }

        private static void ShowTree(Element element)
        {
            Show(element);
            foreach (var child in ((IElementController)element).LogicalChildren)
                ShowTree(child);
        }

        private static void Show(Element element)
        {
            if (!(element is Page page) || page.IsPlatformEnabled) return;
            page.IsPlatformEnabled = true;
            switch (page)
            {
                case NavigationPage navigation:
                    navigation.Pushed += (sender, e) =>
                    {
                        var stack = navigation.Navigation.NavigationStack;
                        if (stack.Count > 1) stack[stack.Count - 2].SendDisappearing();
                        e.Page.SendAppearing();
                    };
                    navigation.Popped += (sender, e) =>
                    {
                        e.Page.SendDisappearing();
                        navigation.CurrentPage?.SendAppearing();
                    };
                    navigation.PoppedToRoot += (sender, e) => navigation.CurrentPage?.SendAppearing();
                    break;
                case TabbedPage tabs:
                    SwitchesOn(tabs, nameof(TabbedPage.CurrentPage), () => tabs.CurrentPage);
                    break;
                case FlyoutPage flyout:
                    // Its menu and its detail are on screen with it.
                    flyout.Appearing += (sender, e) =>
                    {
                        flyout.Flyout?.SendAppearing();
                        flyout.Detail?.SendAppearing();
                    };
                    flyout.Disappearing += (sender, e) =>
                    {
                        flyout.Flyout?.SendDisappearing();
                        flyout.Detail?.SendDisappearing();
                    };
                    SwitchesOn(flyout, nameof(FlyoutPage.Detail), () => flyout.Detail);
                    break;
            }
        }

        /// <summary>The page shown in a container's slot disappears when it changes and the new one appears.</summary>
        private static void SwitchesOn(Page container, string property, Func<Page> shown)
        {
            container.PropertyChanging += (sender, e) =>
            {
                if (e.PropertyName == property) shown()?.SendDisappearing();
            };
            container.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == property) shown()?.SendAppearing();
            };
        }

        /// <summary>The main thread's queue: work posted to it runs when the host runs the loop.</summary>
        private class MainLoop : SynchronizationContext
        {
            private readonly System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback Callback, object State)> _queue =
                new System.Collections.Concurrent.BlockingCollection<(SendOrPostCallback, object)>();

            public Thread Thread { get; } = Thread.CurrentThread;

            public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (Thread.CurrentThread == Thread)
                {
                    d(state);
                    return;
                }
                using var done = new ManualResetEventSlim();
                Post(s => { try { d(s); } finally { done.Set(); } }, state);
                done.Wait();
            }

            public override SynchronizationContext CreateCopy() => this;

            public void RunNext(TimeSpan wait)
            {
                if (_queue.TryTake(out var work, wait)) work.Callback(work.State);
            }
        }

        private class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private class PhoneDeviceInfo : Xamarin.Forms.Internals.DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 2340);
            public override Size ScaledScreenSize => new Size(411, 891);
            public override double ScalingFactor => 2.625;
        }

        private class PhoneTicker : Ticker
        {
            private Timer _timer;

            protected override void EnableTimer() =>
                _timer = new Timer(_ => _mainLoop.Post(state => SendSignals(), null), null, 16, 16);

            protected override void DisableTimer()
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        private class PlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => Thread.CurrentThread != _mainLoop.Thread;
            public string RuntimePlatform => Device.Android;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action)
            {
                if (IsInvokeRequired) _mainLoop.Post(_ => action(), null);
                else action();
            }
            public Ticker CreateTicker() => new PhoneTicker();
            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input)
            {
                using var md5 = MD5.Create();
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
            {
                NamedSize.Micro => 10,
                NamedSize.Small => 12,
                NamedSize.Medium => 16,
                NamedSize.Large => 20,
                NamedSize.Title => 24,
                NamedSize.Header => 20,
                NamedSize.Caption => 12,
                _ => 14
            };

            public Color GetNamedColor(string name) => Color.Default;
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Task.FromResult<Stream>(null);
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => Console.WriteLine($"[open] {uri}");

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
                Timer timer = null;
                timer = new Timer(_ => _mainLoop.Post(state =>
                {
                    if (!callback()) timer.Dispose();
                }, null), null, interval, interval);
            }

            public void QuitApplication()
            {
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
                new SizeRequest(new Size(0, 0));
        }
    }
}
