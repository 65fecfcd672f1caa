// Stands in for the phone and MAUI's Android platform: starts the app as the phone's launcher and activity do.
namespace Lantedor.Host;

/// <summary>
/// What the host is started with: the Security Center address, the data folder, and the managed
/// (device management) settings the phone would hand the app.
/// </summary>
public sealed class HostOptions
{
    public const string Usage =
        "usage: Lantedor.Host [--server <address>] [--data <folder>] [--fresh] [--location <lat>,<lon>] [--horizon] [--config <file.json>] [--set <name>=<value>]...\n" +
        "  --server   the Security Center address (else the LANTEDOR_SERVER setting); handed to the app as its\n" +
        "             managed directory setting: the sign-in page lists only the saved systems at that address\n" +
        "             and hides the demo system (a new system's address is still typed)\n" +
        "  --data     where the phone's storage is kept (else LANTEDOR_HOST_DATA, else the user's local data folder)\n" +
        "  --fresh    start with empty storage, as a newly installed app\n" +
        "  --set      another managed setting handed to the app\n" +
        "  --location the phone's position, <latitude>,<longitude> in degrees (else the phone has no location)\n" +
        "  --horizon  run as the Horizon (cloud) build: the HORIZON symbol is set, as in the developer settings\n" +
        "  --config   the remote configuration's keys and values, a JSON object (else no key has a value)\n" +
        "Commands are read from the terminal or from piped lines; 'help' lists them.";

    public string Server { get; set; }

    public string DataDirectory { get; set; }

    public bool Fresh { get; set; }

    /// <summary>
    /// Gets or sets the phone's position (latitude, longitude), or null when it has no location.
    /// </summary>
    public (double Latitude, double Longitude)? Location { get; set; }

    /// <summary>
    /// Gets or sets whether the app runs as its Horizon (cloud) build.
    /// </summary>
    public bool Horizon { get; set; }

    /// <summary>
    /// Gets or sets the file of the remote configuration's keys, or null when none is given.
    /// </summary>
    public string ConfigFile { get; set; }

    /// <summary>
    /// The managed settings (Android's application restrictions) handed to the app at start.
    /// </summary>
    public Dictionary<string, string> ManagedSettings { get; } = new();

    /// <summary>
    /// Reads the options from the arguments and the environment; null (with <paramref name="error"/>)
    /// when they don't read.
    /// </summary>
    public static HostOptions Parse(string[] args, out string error)
    {
        error = null;
        var options = new HostOptions
        {
            Server = Environment.GetEnvironmentVariable("LANTEDOR_SERVER"),
            DataDirectory = Environment.GetEnvironmentVariable("LANTEDOR_HOST_DATA"),
        };

        for (var i = 0; i < args.Length; i++)
        {
            string Next()
            {
                if (i + 1 >= args.Length)
                {
                    throw new ArgumentException($"{args[i]} needs a value");
                }

                return args[++i];
            }

            try
            {
                switch (args[i])
                {
                    case "--server":
                        options.Server = Next();
                        break;
                    case "--data":
                        options.DataDirectory = Next();
                        break;
                    case "--fresh":
                        options.Fresh = true;
                        break;
                    case "--location":
                        var position = Next().Split(',');
                        if (position.Length != 2 || !double.TryParse(position[0], System.Globalization.CultureInfo.InvariantCulture, out var latitude)
                            || !double.TryParse(position[1], System.Globalization.CultureInfo.InvariantCulture, out var longitude))
                        {
                            throw new ArgumentException("--location takes <latitude>,<longitude>");
                        }

                        options.Location = (latitude, longitude);
                        break;
                    case "--horizon":
                        options.Horizon = true;
                        break;
                    case "--config":
                        options.ConfigFile = Next();
                        break;
                    case "--set":
                        var pair = Next();
                        var equals = pair.IndexOf('=');
                        if (equals <= 0)
                        {
                            throw new ArgumentException($"--set takes <name>=<value>, not '{pair}'");
                        }

                        options.ManagedSettings[pair[..equals]] = pair[(equals + 1)..];
                        break;
                    case "--help":
                    case "-h":
                        error = string.Empty;
                        return null;
                    default:
                        throw new ArgumentException($"unknown argument '{args[i]}'");
                }
            }
            catch (ArgumentException ex)
            {
                error = ex.Message;
                return null;
            }
        }

        options.DataDirectory = string.IsNullOrWhiteSpace(options.DataDirectory)
            ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Lantedor", "Host")
            : Path.GetFullPath(options.DataDirectory);
        return options;
    }
}

/// <summary>
/// Runs an app on the host: UI thread and dispatcher, device features, the app and its window,
/// then the screen and the typed commands.
/// </summary>
public static class HostRunner
{
    /// <summary>
    /// Gets the running session's command loop.
    /// </summary>
    public static InputLoop Loop { get; private set; }

    /// <summary>
    /// Runs the app made by <paramref name="createApp"/>; <paramref name="created"/> runs once the
    /// application and its window exist, before the window starts (as the Android activity hands
    /// over its managed settings).
    /// </summary>
    public static int Run(HostOptions options, Func<HostOptions, MauiApp> createApp, Action<HostOptions, Window> created = null,
        Func<Window, bool> backButtonHandler = null)
    {
        var output = Console.Out;
        if (options.Fresh && Directory.Exists(options.DataDirectory))
        {
            Directory.Delete(options.DataDirectory, true);
        }

        Window window = null;
        var dispatcher = ConsoleDispatcher.Install();
        dispatcher.UnhandledException += ex => output.WriteLine($"! the app failed on the UI thread: {ex}");
        AppDomain.CurrentDomain.UnhandledException += (_, e) => output.WriteLine($"! the app failed: {e.ExceptionObject}");
        TaskScheduler.UnobservedTaskException += (_, e) =>
        {
            output.WriteLine($"! a task of the app failed unobserved: {e.Exception.InnerException?.Message ?? e.Exception.Message}");
            e.SetObserved();
        };

        EssentialsStandIns.Install(options.DataDirectory, output);
        output.WriteLine($"[phone] storage: {options.DataDirectory}");
        if (!string.IsNullOrEmpty(options.Server))
        {
            output.WriteLine($"[phone] Security Center: {options.Server}");
        }

        var loop = new InputLoop(dispatcher, () => window, HostPlatform.Dialogs, output) { BackButtonHandler = backButtonHandler };
        Loop = loop;
        var mauiApp = createApp(options);
        window = HostPlatform.CreateWindow(mauiApp);
        // Each screen the app brings up is logged as it appears, as the phone's log shows them.
        Application.Current.PageAppearing += (_, page) => output.WriteLine($"[screen] {page.GetType().Name}");
        created?.Invoke(options, window);
        HostPlatform.StartWindow(window);

        var code = loop.Run(Console.In, Console.IsInputRedirected);

        try
        {
            HostPlatform.StopWindow(window);
            dispatcher.RunUntilQuiet(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(3));
        }
        catch (Exception ex)
        {
            output.WriteLine($"! the app failed while stopping: {ex.Message}");
        }

        return code;
    }
}

public static class Program
{
    public static int Main(string[] args)
    {
        var options = HostOptions.Parse(args, out var error);
        if (options == null)
        {
            if (!string.IsNullOrEmpty(error))
            {
                Console.Error.WriteLine(error);
            }

            Console.Error.WriteLine(HostOptions.Usage);
            return string.IsNullOrEmpty(error) ? 0 : 2;
        }

#if WITH_APP
        return HostRunner.Run(options, AppStart.CreateMauiApp, AppStart.Created, AppStart.BackButtonPressed);
#else
        Console.Error.WriteLine("This build of the host carries no app: it was built with -p:WithApp=false.");
        return 2;
#endif
    }
}
