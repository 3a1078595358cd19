// Stand-in for Xamarin.Forms.Platform.Android (a renderer, not rebuilt): Forms.Init installs headless
// platform services with one UI thread; LoadApplication shows the app's pages on the screen
// stand-in, which gives pages the appearing/disappearing calls a renderer makes, creates the custom
// renderers that the app exports for the elements it shows, and shows alerts as dialogs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }
        public static bool IsInitialized { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized) return;
            IsInitialized = true;
            Device.PlatformServices = new HeadlessPlatformServices();
            Device.Info = new HeadlessDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, HeadlessResources>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            Screen.Start();
        }
    }

    class HeadlessDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }

    class HeadlessResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var d = new ResourceDictionary();
            foreach (var key in new[] { Device.Styles.BodyStyleKey, Device.Styles.TitleStyleKey, Device.Styles.SubtitleStyleKey, Device.Styles.CaptionStyleKey, Device.Styles.ListItemTextStyleKey, Device.Styles.ListItemDetailTextStyleKey })
                d[key] = new Style(typeof(Label));
            return d;
        }
    }

    class HeadlessPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Screen.OnUiThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// Always light whatever the system theme, unlike the Android platform, which follows the
        /// device's night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public void BeginInvokeOnMainThread(Action action) => Screen.Post(action);
        public Ticker CreateTicker() => new HeadlessTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => input.GetHashCode().ToString("x");
        /// <summary>
        /// Returns the same value as GetHash instead of an MD5 digest. string.GetHashCode on .NET
        /// Core also differs from one process to the next.
        /// </summary>
        public string GetMD5Hash(string input) => GetHash(input);
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch { NamedSize.Micro => 10, NamedSize.Small => 12, NamedSize.Large => 20, NamedSize.Title => 24, _ => 14 };
        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// Every view measures as 100 by 20, whatever it holds and whatever the constraints. The
        /// real platform measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(100, 20));
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        /// <summary>
        /// Opening a URI does nothing here, whereas the real platform starts an activity to view
        /// it.
        /// </summary>
        public void OpenUriAction(Uri uri) { }
        public void QuitApplication() { }
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Screen.Post(() => { if (!callback()) timer.Dispose(); }), null, interval, interval);
        }
    }

    /// <summary>The app's own storage: a folder under the data folder.</summary>
    class AppStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(global::Android.App.Application.DataDir, "storage", path);
        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    class HeadlessTicker : Ticker
    {
        Timer _timer;
        protected override void EnableTimer() => _timer = new Timer(_ => Screen.Post(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() => _timer?.Dispose();
    }

    /// <summary>
    /// The phone's screen: the one UI thread and what a renderer does for the shown pages. The
    /// launcher reads what it shows and hands it touches.
    /// </summary>
    public static class Screen
    {
        static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();
        static Thread _thread;
        static int _busy, _requests;
        static Page _shown;
        static readonly HashSet<Element> Rendered = new HashSet<Element>();

        public static bool OnUiThread => Thread.CurrentThread == _thread;
        public static Application App { get; set; }
        public static Page Shown => _shown;

        /// <summary>Native views of rendered elements (what a web view holds, a button's Touch).</summary>
        public static readonly Dictionary<Element, object> Renderers = new Dictionary<Element, object>();

        public static void Start()
        {
            if (_thread != null) return;
            _thread = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new UiContext());
                foreach (var action in Queue.GetConsumingEnumerable())
                {
                    try { action(); }
                    catch (Exception e) { Console.Error.WriteLine("UI thread: " + e); }
                    // The renderer's part (appearing calls, which start the page's loads) is work too.
                    if (Queue.Count == 0) Refresh();
                    Interlocked.Decrement(ref _busy);
                }
            }) { IsBackground = true, Name = "UI" };
            _thread.Start();
            DiagnosticListenerObserver.Start();
            MessagingCenter.Subscribe<Page, AlertArguments>(typeof(Screen), Page.AlertSignalName, (page, a) =>
            {
                // Alerts are routed to UserDialogs rather than an Android AlertDialog. The answer
                // text is compared with Accept, so an alert with no Accept button always yields
                // false.
                var buttons = a.Cancel == null ? new[] { a.Accept } : a.Accept == null ? new[] { a.Cancel } : new[] { a.Accept, a.Cancel };
                var dialog = Acr.UserDialogs.UserDialogs.Show(a.Title, a.Message, a.Cancel ?? a.Accept, buttons);
                dialog.Answer.ContinueWith(t => Post(() => a.SetResult(t.Result == a.Accept && a.Accept != null)));
            });
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(typeof(Screen), Page.ActionSheetSignalName, (page, a) =>
            {
                var buttons = (a.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { a.Destruction, a.Cancel }).Where(b => b != null).ToArray();
                var dialog = Acr.UserDialogs.UserDialogs.Show(a.Title, null, a.Cancel, buttons);
                dialog.Answer.ContinueWith(t => Post(() => a.SetResult(t.Result)));
            });
        }

        public static void Post(Action action)
        {
            Interlocked.Increment(ref _busy);
            Queue.Add(action);
        }

        /// <summary>Runs on the UI thread and waits for it.</summary>
        public static T Run<T>(Func<T> func)
        {
            var done = new TaskCompletionSource<T>();
            Post(() => { try { done.SetResult(func()); } catch (Exception e) { done.SetException(e); } });
            return done.Task.GetAwaiter().GetResult();
        }

        public static void Run(Action action) => Run(() => { action(); return 0; });

        internal static void RequestStarted() => Interlocked.Increment(ref _requests);
        internal static void RequestEnded() => Interlocked.Decrement(ref _requests);

        /// <summary>Thread-pool threads running a work item now (queued items are counted apart).</summary>
        static int ThreadPoolRunning()
        {
            ThreadPool.GetMaxThreads(out var max, out _);
            ThreadPool.GetAvailableThreads(out var available, out _);
            return max - available;
        }

        /// <summary>
        /// Waits until, for a short while, the UI queue is empty, no request is in flight (sent and
        /// its body not yet read) and no thread-pool work is queued or running.
        /// </summary>
        public static void WaitIdle(int quietMs = 400, int timeoutMs = 30000)
        {
            var start = System.Environment.TickCount64;
            var quietSince = System.Environment.TickCount64;
            while (System.Environment.TickCount64 - start < timeoutMs)
            {
                if (Volatile.Read(ref _busy) > 0 || Volatile.Read(ref _requests) > 0 || ThreadPool.PendingWorkItemCount > 0 || ThreadPoolRunning() > 0) quietSince = System.Environment.TickCount64;
                else if (System.Environment.TickCount64 - quietSince >= quietMs) return;
                Thread.Sleep(20);
            }
        }

        /// <summary>The page in front: the top modal page, else the current page of the navigation.</summary>
        public static Page TopPage()
        {
            var main = App?.MainPage;
            if (main == null) return null;
            var modal = main.Navigation.ModalStack.LastOrDefault();
            var page = modal ?? main;
            while (true)
            {
                if (page is NavigationPage nav && nav.CurrentPage != null) page = nav.CurrentPage;
                else if (page is MultiPage<Page> multi && multi.CurrentPage != null) page = multi.CurrentPage;
                else return page;
            }
        }

        /// <summary>What a renderer does after a change: appearing calls and custom renderers for the shown page.</summary>
        static void Refresh()
        {
            var top = TopPage();
            if (top != _shown)
            {
                var old = _shown;
                _shown = top;
                if (old != null) ((IPageController)old).SendDisappearing();
                if (top != null)
                {
                    SetPlatformEnabled(top);
                    ((IPageController)top).SendAppearing();
                }
            }
            if (_shown != null) RenderCustom(_shown);
        }

        static readonly PropertyInfo PlatformEnabled = typeof(VisualElement).GetProperty("IsPlatformEnabled", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        static void SetPlatformEnabled(Element element)
        {
            if (element is VisualElement ve) PlatformEnabled?.SetValue(ve, true);
            foreach (var child in ((IElementController)element).LogicalChildren) SetPlatformEnabled(child);
        }

        /// <summary>Creates the exported renderer of each shown element that has one and sets its element.</summary>
        public static void RenderCustom(Element element)
        {
            if (!Rendered.Contains(element))
            {
                Rendered.Add(element);
                var handler = Registrar.Registered.GetHandlerType(element.GetType());
                if (handler != null && typeof(IVisualElementRenderer).IsAssignableFrom(handler))
                {
                    // A renderer is created once per element, and only for handlers that implement
                    // this file's IVisualElementRenderer. Elements without an exported renderer
                    // get no native view, unlike the real platform, which renders every element.
                    var renderer = (IVisualElementRenderer)Activator.CreateInstance(handler, Forms.Context);
                    renderer.SetElement((VisualElement)element);
                    Renderers[element] = renderer;
                }
            }
            foreach (var child in ((IElementController)element).LogicalChildren.ToList()) RenderCustom(child);
        }

        class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Screen.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) { if (OnUiThread) d(state); else Run(() => d(state)); }
        }
    }

    /// <summary>
    /// Counts the HTTP requests in flight, so the screen knows when the app is idle: a request
    /// ends when its response body has been read, or when it fails.
    /// </summary>
    class DiagnosticListenerObserver : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public static void Start() => System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new DiagnosticListenerObserver());
        public void OnNext(System.Diagnostics.DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this);
        }
        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.Request") Screen.RequestStarted();
            else if (e.Key == "System.Net.Http.Response")
            {
                var response = e.Value?.GetType().GetProperty("Response")?.GetValue(e.Value) as System.Net.Http.HttpResponseMessage;
                if (response?.Content != null) response.Content = new ReadContent(response.Content);
                else Screen.RequestEnded();
            }
        }
        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }

    /// <summary>A response body that ends its request once it has been read, or disposed unread.</summary>
    class ReadContent : System.Net.Http.HttpContent
    {
        readonly System.Net.Http.HttpContent _inner;
        int _ended;

        public ReadContent(System.Net.Http.HttpContent inner)
        {
            _inner = inner;
            foreach (var header in inner.Headers) Headers.TryAddWithoutValidation(header.Key, header.Value);
        }

        protected override async Task SerializeToStreamAsync(Stream stream, System.Net.TransportContext context)
        {
            try { await _inner.CopyToAsync(stream).ConfigureAwait(false); }
            finally { End(); }
        }

        protected override bool TryComputeLength(out long length)
        {
            length = 0;
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) { _inner.Dispose(); End(); }
            base.Dispose(disposing);
        }

        void End()
        {
            if (Interlocked.Exchange(ref _ended, 1) == 0) Screen.RequestEnded();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public static int TabLayoutResource { get; set; }
        public static int ToolbarResource { get; set; }

        protected override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

        /// <summary>
        /// Only records the application, where the real method also builds the platform and sets it
        /// as the activity's content. Pages appear here through Screen.Refresh once the UI queue
        /// runs empty.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            Screen.App = application;
        }

        /// <summary>Back with nothing else to handle it: pop the top page, or leave the app at the root.</summary>
        public override void OnBackPressed()
        {
            var main = Screen.App?.MainPage;
            if (main == null) return;
            // At the root, or when the page handles the press, nothing more happens here. The real
            // activity passes an unhandled back press on to Android's default handling.
            if (main.Navigation.ModalStack.Count > 0) main.Navigation.PopModalAsync();
            else if (main is NavigationPage nav && nav.StackDepth > 1 && !nav.CurrentPage.SendBackButtonPressed()) nav.PopAsync();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement) { OldElement = oldElement; NewElement = newElement; }
        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    public class VisualElementRenderer<TElement> : global::Android.Views.View, IVisualElementRenderer where TElement : VisualElement
    {
        public VisualElementRenderer(Context context) { Context = context; }
        protected Context Context { get; }
        public TElement Element { get; private set; }
        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            var old = Element;
            if (old != null) old.PropertyChanged -= ElementPropertyChanged;
            Element = (TElement)element;
            Element.PropertyChanged += ElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(old, Element));
        }

        void ElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) => OnElementPropertyChanged(sender, e);

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e) { }

        protected virtual void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) { }

    }

    public class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView> where TView : View where TNativeView : global::Android.Views.View
    {
        public ViewRenderer(Context context) : base(context) { }
        public TNativeView Control { get; private set; }
        protected void SetNativeControl(TNativeView control) => Control = control;
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context) { }

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            if (Control == null) SetNativeControl(new global::Android.Widget.Button());
            base.OnElementChanged(e);
        }
    }

    public class FrameRenderer : VisualElementRenderer<Frame>
    {
        public FrameRenderer(Context context) : base(context) { }
    }

    public abstract class PlatformEffect : Xamarin.Forms.PlatformEffect<global::Android.Views.View, global::Android.Views.View> { }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color color) =>
            global::Android.Graphics.Color.Argb((int)(color.A * 255), (int)(color.R * 255), (int)(color.G * 255), (int)(color.B * 255));
    }

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }
        void SetElement(VisualElement element);
    }
}
