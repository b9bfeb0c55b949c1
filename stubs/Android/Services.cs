// Stand-in for the services that Xamarin.Forms' Android platform installs in Forms.Init: the
// platform services (main thread, timers, animation ticker, named font sizes, app storage,
// opening addresses), the screen's size, the system resources and the store of
// Application.Properties. The app's files live in its data folder: the folder of
// CYVEVEL_SETTINGS, else CyveVel under the user's local application data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using DisplayMetrics = Android.Util.DisplayMetrics;

namespace CyveVel.Stubs
{
    sealed class PlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        public bool IsInvokeRequired => !MainThread.Current.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// This is always Light here, where Xamarin.Forms on Android reads the system's night-mode
        /// setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainThread.Current.Post(_ => action(), null);

        public Ticker CreateTicker() => new PhoneTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").ToLowerInvariant();
        }

        // Android's text sizes in device-independent units.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Default:
                    return typeof(InputView).IsAssignableFrom(targetElementType) || typeof(SearchBar).IsAssignableFrom(targetElementType) ? 18 : 14;
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Medium: return 14;
                case NamedSize.Large: return 18;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Title: return 24;
                default: throw new ArgumentOutOfRangeException(nameof(size));
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();

        /// <summary>
        /// The address is only recorded for the launcher to print; Android's platform starts an
        /// activity to view it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Phone.Opened.Add(uri);

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                    StartTimer(interval, callback);
            }));
        }

        public void QuitApplication() => Phone.Activity = null;

        // Nothing is drawn, so nothing has a native size.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(Size.Zero);
    }

    /// <summary>Drives animations: while enabled, signals every 16 ms on the main thread.</summary>
    sealed class PhoneTicker : Ticker
    {
        Timer timer;
        int signalling;

        internal static bool Running { get; private set; }

        protected override void EnableTimer()
        {
            Running = true;
            timer = new Timer(_ =>
            {
                if (Interlocked.Exchange(ref signalling, 1) == 0)
                    MainThread.Current.Post(__ =>
                    {
                        signalling = 0;
                        SendSignals(-1);
                    }, null);
            }, null, 0, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
            Running = false;
        }
    }

    sealed class PhoneInfo : DeviceInfo
    {
        readonly DisplayMetrics metrics;

        public PhoneInfo(DisplayMetrics metrics)
        {
            this.metrics = metrics;
        }

        public override Size PixelScreenSize => new Size(metrics.WidthPixels, metrics.HeightPixels);
        public override Size ScaledScreenSize => new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
        public override double ScalingFactor => metrics.Density;
    }

    /// <summary>No theme styles are offered: nothing in the app asks for one.</summary>
    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// Device.Styles keys such as TitleStyle resolve to nothing here, where Android's provider
        /// fills them from the theme.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    /// <summary>The application's private files, in the files folder of its data folder.</summary>
    sealed class AppStorage : IIsolatedStorageFile
    {
        /// <summary>The app's data folder, where its settings are kept.</summary>
        internal static string DataFolder
        {
            get
            {
                var settings = Environment.GetEnvironmentVariable("CYVEVEL_SETTINGS");
                return string.IsNullOrEmpty(settings)
                    ? System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyveVel")
                    : System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(settings));
            }
        }

        internal static string Folder => System.IO.Path.Combine(DataFolder, "files");

        static string Full(string path) => System.IO.Path.Combine(Folder, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Folder);
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }

    /// <summary>Application.Properties, kept in PropertyStore.forms as on Android.</summary>
    sealed class Deserializer : IDeserializer
    {
        const string PropertyStoreFile = "PropertyStore.forms";

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            return Task.Run(async () =>
            {
                var storage = new AppStorage();
                if (!await storage.GetFileExistsAsync(PropertyStoreFile))
                    return null;
                using (var stream = await storage.OpenFileAsync(PropertyStoreFile, FileMode.Open, FileAccess.Read))
                {
                    try
                    {
                        return (IDictionary<string, object>)new DataContractSerializer(typeof(Dictionary<string, object>)).ReadObject(stream);
                    }
                    catch (SerializationException)
                    {
                        return null;
                    }
                }
            });
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            return Task.Run(async () =>
            {
                using (var stream = await new AppStorage().OpenFileAsync(PropertyStoreFile, FileMode.Create, FileAccess.Write))
                    new DataContractSerializer(typeof(Dictionary<string, object>)).WriteObject(stream, new Dictionary<string, object>(properties));
            });
        }
    }
}
