namespace Lantedor.Mobile.Core.ApplicationCenter;

/// <summary>
/// Starts the application's crash reporting, given the app secrets of the Android and iOS apps:
/// from then on, an exception nothing caught is traced as a crash to the application's
/// diagnostics. Starting it again does nothing.
/// </summary>
public static class AppCenterHelper
{
    private static int s_started;

    public static void Initialize(string androidAppSecret, string iosAppSecret)
    {
        if (Interlocked.Exchange(ref s_started, 1) == 1)
        {
            return;
        }

        AppDomain.CurrentDomain.UnhandledException += (_, args) =>
            Application.Current?.Trace("Crash", "Unhandled exception", args.ExceptionObject as Exception);
        TaskScheduler.UnobservedTaskException += (_, args) =>
            Application.Current?.Trace("Crash", "Unobserved task exception", args.Exception);
    }
}
