// Stand-in for Xamarin.Forms' Android platform, which needs the Android OS and cannot run here.
// Forms.Init installs what the served Xamarin.Forms needs to run with no renderer: the platform
// services (Android, main-thread calls run one at a time in order, links print) and the system
// resources. Nothing is drawn; the activity passes the back key to the app's pages.
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
    /// <summary>
    /// The stub's lines below differ from the package where it matters for the tests.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Android.Content.Context Context { get; private set; }

        public static void Init(Activity activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new PhoneInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }

        class PhoneInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        class AndroidPlatformServices : IPlatformServices
        {
            static readonly object MainThread = new object();

            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            /// <summary>
            /// The action runs at once on the caller's thread under a lock, whereas Android posts
            /// it to the UI thread's queue to run later.
            /// </summary>
            public void BeginInvokeOnMainThread(Action action)
            {
                lock (MainThread)
                    action();
            }

            public void OpenUriAction(Uri uri) => Console.WriteLine("[browser] " + uri);

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            /// <summary>
            /// Every NamedSize gives 14 here, where Android gives a different size for each.
            /// </summary>
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

            public Color GetNamedColor(string name) => Color.Default;

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public Ticker CreateTicker() => throw new NotSupportedException("Nothing is animated here");
            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void StartTimer(TimeSpan interval, Func<bool> callback) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : Activity
    {
        /// <summary>
        /// Only starts the app: no renderer or main page view is set up, unlike the real
        /// LoadApplication.
        /// </summary>
        protected void LoadApplication(Application application) => application.SendStart();

        public override void OnBackPressed()
        {
            if (!Application.Current.MainPage.SendBackButtonPressed())
                base.OnBackPressed();
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    /// <summary>The base of an Editor's renderer: its native control is an EditText.</summary>
    public class EditorRenderer : IRegisterable
    {
        public EditText Control { get; private set; }
        public Editor Element { get; private set; }

        public void SetElement(VisualElement element)
        {
            var oldElement = Element;
            Element = (Editor)element;
            Control = Control ?? new EditText();
            OnElementChanged(new ElementChangedEventArgs<Editor>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Editor> e)
        {
        }
    }
}
