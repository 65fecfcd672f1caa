// Stands in for the phone and MAUI's Android platform: MAUI Essentials' device features (preferences, secure storage, device, display, files, network, app info, vibration, browser, share, e-mail, location, main thread).
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.ApplicationModel.DataTransfer;

namespace Lantedor.Host;

/// <summary>
/// Gives MAUI Essentials a plain implementation of each device feature, as the Android platform
/// layer gives its own: values kept in files of the host's data folder, a Linux-like device with
/// a phone-sized screen and an internet connection, and URLs, shares and vibrations printed.
/// </summary>
public static class EssentialsStandIns
{
    /// <summary>
    /// Sets the stand-ins as the Essentials defaults, keeping files under <paramref name="dataDirectory"/>.
    /// </summary>
    public static void Install(string dataDirectory, TextWriter output)
    {
        Directory.CreateDirectory(dataDirectory);
        Set(typeof(Preferences), "SetDefault", new FilePreferences(Path.Combine(dataDirectory, "preferences.json")));
        Set(typeof(SecureStorage), "SetDefault", new FileSecureStorage(Path.Combine(dataDirectory, "secure-storage.json")));
        Set(typeof(DeviceInfo), "SetCurrent", new HostDeviceInfo());
        Set(typeof(DeviceDisplay), "SetCurrent", new HostDeviceDisplay());
        Set(typeof(FileSystem), "SetCurrent", new HostFileSystem(dataDirectory));
        Set(typeof(Connectivity), "SetCurrent", new HostConnectivity());
        Set(typeof(AppInfo), "SetCurrent", new HostAppInfo(output));
        Set(typeof(HapticFeedback), "SetDefault", new HostHapticFeedback());
        Set(typeof(Vibration), "SetDefault", new HostVibration());
        Set(typeof(Launcher), "SetDefault", new HostLauncher(output));
        Set(typeof(Browser), "SetDefault", new HostBrowser(output));
        Set(typeof(Share), "SetDefault", new HostShare(output));
        Set(typeof(Microsoft.Maui.ApplicationModel.Communication.Email), "SetDefault", new HostEmail(output));
        Set(typeof(Microsoft.Maui.Devices.Sensors.Geolocation), "SetDefault", new HostGeolocation());

        var setMainThread = typeof(MainThread).GetMethod("SetCustomImplementation", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        setMainThread?.Invoke(null, new object[]
        {
            (Func<bool>)(() => ConsoleDispatcher.Main is { IsDispatchRequired: false }),
            (Action<Action>)(action => ConsoleDispatcher.Main.Dispatch(action)),
        });
    }

    private static void Set(Type holder, string method, object implementation)
    {
        var setter = holder.GetMethod(method, BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
        setter?.Invoke(null, new[] { implementation });
    }

    /// <summary>
    /// A JSON file of string values, written whole on every change.
    /// </summary>
    private sealed class JsonStore
    {
        private readonly string _path;
        private readonly Dictionary<string, string> _values;

        public JsonStore(string path, bool secret)
        {
            _path = path;
            Secret = secret;
            try
            {
                _values = File.Exists(path)
                    ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new()
                    : new();
            }
            catch (JsonException)
            {
                _values = new();
            }
        }

        private bool Secret { get; }

        public bool TryGet(string key, out string value)
        {
            lock (_values)
            {
                return _values.TryGetValue(key, out value);
            }
        }

        public void Set(string key, string value)
        {
            lock (_values)
            {
                if (value == null)
                {
                    _values.Remove(key);
                }
                else
                {
                    _values[key] = value;
                }

                Save();
            }
        }

        public bool Remove(string key)
        {
            lock (_values)
            {
                var removed = _values.Remove(key);
                Save();
                return removed;
            }
        }

        public void RemoveWhere(Func<string, bool> predicate)
        {
            lock (_values)
            {
                foreach (var key in _values.Keys.Where(predicate).ToList())
                {
                    _values.Remove(key);
                }

                Save();
            }
        }

        private void Save()
        {
            var temporary = _path + ".tmp";
            File.WriteAllText(temporary, JsonSerializer.Serialize(_values, new JsonSerializerOptions { WriteIndented = true }));
            if (Secret && !OperatingSystem.IsWindows())
            {
                File.SetUnixFileMode(temporary, UnixFileMode.UserRead | UnixFileMode.UserWrite);
            }

            File.Move(temporary, _path, true);
        }
    }

    private sealed class FilePreferences : IPreferences
    {
        private readonly JsonStore _store;

        public FilePreferences(string path)
        {
            _store = new JsonStore(path, false);
        }

        private static string Key(string key, string sharedName) => string.IsNullOrEmpty(sharedName) ? key : sharedName + "/" + key;

        public bool ContainsKey(string key, string sharedName = null) => _store.TryGet(Key(key, sharedName), out _);

        public void Remove(string key, string sharedName = null) => _store.Remove(Key(key, sharedName));

        public void Clear(string sharedName = null) =>
            _store.RemoveWhere(key => string.IsNullOrEmpty(sharedName) ? !key.Contains('/') : key.StartsWith(sharedName + "/", StringComparison.Ordinal));

        public void Set<T>(string key, T value, string sharedName = null) =>
            _store.Set(Key(key, sharedName), value switch
            {
                null => null,
                DateTime dateTime => dateTime.ToBinary().ToString(CultureInfo.InvariantCulture),
                DateTimeOffset offset => offset.ToString("O", CultureInfo.InvariantCulture),
                IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
                _ => value.ToString(),
            });

        public T Get<T>(string key, T defaultValue, string sharedName = null)
        {
            if (!_store.TryGet(Key(key, sharedName), out var text))
            {
                return defaultValue;
            }

            try
            {
                object value = typeof(T) switch
                {
                    var type when type == typeof(string) => text,
                    var type when type == typeof(DateTime) => DateTime.FromBinary(long.Parse(text, CultureInfo.InvariantCulture)),
                    var type when type == typeof(DateTimeOffset) => DateTimeOffset.Parse(text, CultureInfo.InvariantCulture),
                    _ => Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture),
                };
                return (T)value;
            }
            catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException)
            {
                return defaultValue;
            }
        }
    }

    /// <summary>
    /// Secure storage kept in a file only the user can read (the phone keeps it in its keystore).
    /// </summary>
    private sealed class FileSecureStorage : ISecureStorage
    {
        private readonly JsonStore _store;

        public FileSecureStorage(string path)
        {
            _store = new JsonStore(path, true);
        }

        public Task<string> GetAsync(string key) => Task.FromResult(_store.TryGet(key, out var value) ? value : null);

        public Task SetAsync(string key, string value)
        {
            ArgumentNullException.ThrowIfNull(value);
            _store.Set(key, value);
            return Task.CompletedTask;
        }

        public bool Remove(string key) => _store.Remove(key);

        public void RemoveAll() => _store.RemoveWhere(_ => true);
    }

    private sealed class HostDeviceInfo : IDeviceInfo
    {
        public string Model => "Host";

        public string Manufacturer => "Host";

        public string Name => Environment.MachineName;

        public string VersionString => Environment.OSVersion.Version.ToString();

        public Version Version => Environment.OSVersion.Version;

        public DevicePlatform Platform { get; } = DevicePlatform.Create("Linux");

        public DeviceIdiom Idiom => DeviceIdiom.Phone;

        public DeviceType DeviceType => DeviceType.Virtual;
    }

    private sealed class HostDeviceDisplay : IDeviceDisplay
    {
        /// <summary>
        /// KeepScreenOn is only stored here: setting it keeps no screen awake, unlike MAUI, which
        /// holds the screen on while it is true.
        /// </summary>
        public bool KeepScreenOn { get; set; }

        /// <summary>
        /// The screen is always 1080 by 2340 in portrait at density 2.625 and 60 Hz. Handlers added
        /// to MainDisplayInfoChanged are dropped, so no rotation or change is ever reported, unlike
        /// MAUI, which follows the real display.
        /// </summary>
        public DisplayInfo MainDisplayInfo { get; } = new(1080, 2340, 2.625, DisplayOrientation.Portrait, DisplayRotation.Rotation0, 60);

        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged
        {
            add { }
            remove { }
        }
    }

    private sealed class HostFileSystem : IFileSystem
    {
        public HostFileSystem(string dataDirectory)
        {
            AppDataDirectory = Path.Combine(dataDirectory, "files");
            CacheDirectory = Path.Combine(dataDirectory, "cache");
            Directory.CreateDirectory(AppDataDirectory);
            Directory.CreateDirectory(CacheDirectory);
        }

        public string CacheDirectory { get; }

        public string AppDataDirectory { get; }

        public Task<Stream> OpenAppPackageFileAsync(string filename)
        {
            // Package files are read from the app's base folder on the host, where MAUI on Android
            // reads them from the APK's assets.
            var path = Path.Combine(AppContext.BaseDirectory, filename);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The app package has no such file.", filename);
            }

            return Task.FromResult<Stream>(File.OpenRead(path));
        }

        public Task<bool> AppPackageFileExistsAsync(string filename) =>
            Task.FromResult(File.Exists(Path.Combine(AppContext.BaseDirectory, filename)));
    }

    private sealed class HostConnectivity : IConnectivity
    {
        public IEnumerable<ConnectionProfile> ConnectionProfiles => new[] { ConnectionProfile.Ethernet };

        /// <summary>
        /// The connection is always internet over Ethernet, and ConnectivityChanged never fires,
        /// unlike MAUI, which reports the device's actual network and its changes.
        /// </summary>
        public NetworkAccess NetworkAccess => NetworkAccess.Internet;

        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add { }
            remove { }
        }
    }

    private sealed class HostAppInfo : IAppInfo
    {
        private readonly TextWriter _output;

        public HostAppInfo(TextWriter output)
        {
            _output = output;
        }

        public string PackageName => "com.lantedor.platformmobile";

        public string Name => "Security Center Mobile";

        public string VersionString => Version.ToString(3);

        public Version Version => typeof(EssentialsStandIns).Assembly.GetName().Version ?? new Version(1, 0, 0);

        public string BuildString => Version.Revision.ToString(CultureInfo.InvariantCulture);

        public void ShowSettingsUI() => _output.WriteLine("[phone] (the app's system settings would open)");

        /// <summary>
        /// The theme is always Light, unlike MAUI, which follows the system's theme setting.
        /// </summary>
        public AppTheme RequestedTheme => AppTheme.Light;

        public AppPackagingModel PackagingModel => AppPackagingModel.Packaged;

        public LayoutDirection RequestedLayoutDirection => LayoutDirection.LeftToRight;
    }

    private sealed class HostHapticFeedback : IHapticFeedback
    {
        public bool IsSupported => false;

        public void Perform(HapticFeedbackType type)
        {
        }
    }

    private sealed class HostVibration : IVibration
    {
        public bool IsSupported => false;

        /// <summary>
        /// Every vibration call does nothing here, unlike MAUI, which throws
        /// FeatureNotSupportedException when IsSupported is false.
        /// </summary>
        public void Vibrate()
        {
        }

        public void Vibrate(TimeSpan duration)
        {
        }

        public void Cancel()
        {
        }
    }

    private sealed class HostLauncher : ILauncher
    {
        private readonly TextWriter _output;

        public HostLauncher(TextWriter output)
        {
            _output = output;
        }

        /// <summary>
        /// Every URI counts as openable, unlike MAUI, which checks that some app on the device can
        /// handle it. Opening only prints the URI or file path and reports success.
        /// </summary>
        public Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(true);

        public Task<bool> OpenAsync(Uri uri)
        {
            _output.WriteLine($"[phone] open {uri}");
            return Task.FromResult(true);
        }

        public Task<bool> OpenAsync(OpenFileRequest request)
        {
            _output.WriteLine($"[phone] open file {request?.File?.FullPath}");
            return Task.FromResult(true);
        }

        public Task<bool> TryOpenAsync(Uri uri) => OpenAsync(uri);
    }

    private sealed class HostBrowser : IBrowser
    {
        private readonly TextWriter _output;

        public HostBrowser(TextWriter output)
        {
            _output = output;
        }

        /// <summary>
        /// The launch options are ignored and nothing opens; the URI is printed and true is given
        /// back.
        /// </summary>
        public Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            _output.WriteLine($"[browser] {uri}");
            return Task.FromResult(true);
        }
    }

    private sealed class HostShare : IShare
    {
        private readonly TextWriter _output;

        public HostShare(TextWriter output)
        {
            _output = output;
        }

        /// <summary>
        /// No share sheet appears. Each request only prints its title, text and URI, or its file
        /// paths, and completes at once.
        /// </summary>
        public Task RequestAsync(ShareTextRequest request)
        {
            _output.WriteLine($"[share] {request?.Title} {request?.Text} {request?.Uri}".TrimEnd());
            return Task.CompletedTask;
        }

        public Task RequestAsync(ShareFileRequest request)
        {
            _output.WriteLine($"[share] file {request?.File?.FullPath}");
            return Task.CompletedTask;
        }

        public Task RequestAsync(ShareMultipleFilesRequest request)
        {
            _output.WriteLine($"[share] files {string.Join(", ", request?.Files?.Select(file => file.FullPath) ?? Array.Empty<string>())}");
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The mail app: an e-mail written is printed, with its recipients and attachments.
    /// </summary>
    private sealed class HostEmail(TextWriter output) : Microsoft.Maui.ApplicationModel.Communication.IEmail
    {
        /// <summary>
        /// Composing is always reported as supported. A composed message is printed with its
        /// recipients, subject and attachment paths only; its body, cc and bcc are not shown.
        /// </summary>
        public bool IsComposeSupported => true;

        public Task ComposeAsync() => ComposeAsync(new Microsoft.Maui.ApplicationModel.Communication.EmailMessage());

        public Task ComposeAsync(string subject, string body, params string[] to) =>
            ComposeAsync(new Microsoft.Maui.ApplicationModel.Communication.EmailMessage(subject, body, to));

        public Task ComposeAsync(Microsoft.Maui.ApplicationModel.Communication.EmailMessage message)
        {
            output.WriteLine($"[email] to {string.Join(", ", message?.To ?? [])}: {message?.Subject}");
            foreach (var attachment in message?.Attachments ?? [])
            {
                output.WriteLine($"[email] attached {attachment.FullPath}");
            }

            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The host has no location sensor: no position is known.
    /// </summary>
    private sealed class HostGeolocation : IGeolocation
    {
        public Task<Location> GetLastKnownLocationAsync() => Task.FromResult<Location>(null);

        public Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult<Location>(null);

        public bool IsListeningForeground { get; private set; }

        public bool IsEnabled => false;

        public event EventHandler<GeolocationLocationChangedEventArgs> LocationChanged
        {
            add { }
            remove { }
        }

        public event EventHandler<GeolocationListeningFailedEventArgs> ListeningFailed;

        public Task<bool> StartListeningForegroundAsync(GeolocationListeningRequest request)
        {
            ListeningFailed?.Invoke(this, new GeolocationListeningFailedEventArgs(GeolocationError.PositionUnavailable));
            return Task.FromResult(false);
        }

        public void StopListeningForeground()
        {
            IsListeningForeground = false;
        }
    }
}
