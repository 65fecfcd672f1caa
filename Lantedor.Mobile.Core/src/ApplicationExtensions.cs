using System.Runtime.CompilerServices;
using Lantedor.Mobile.Core.Log;

namespace Lantedor.Mobile.Core;

/// <summary>
/// Helpers on the running <see cref="Application"/>: its current page and tracing to its
/// diagnostic tracer (when the application is an <see cref="IDiagnosticHost"/>; otherwise the
/// traces are dropped).
/// </summary>
public static class ApplicationExtensions
{
    /// <summary>
    /// Gets the page shown: the top modal page if any, else the current page of the main page's
    /// navigation (through a flyout's detail and a tabbed page's current tab).
    /// </summary>
    public static Page GetCurrentPage(this Application application)
    {
        var page = application?.Windows.FirstOrDefault()?.Page ?? application?.MainPage;
        if (page == null)
        {
            return null;
        }

        var modalPage = page.Navigation.ModalStack.LastOrDefault();
        if (modalPage != null)
        {
            page = modalPage;
        }

        while (true)
        {
            switch (page)
            {
                case FlyoutPage flyoutPage:
                    page = flyoutPage.Detail;
                    break;
                case NavigationPage navigationPage:
                    page = navigationPage.CurrentPage;
                    break;
                case TabbedPage tabbedPage when tabbedPage.CurrentPage != null:
                    page = tabbedPage.CurrentPage;
                    break;
                default:
                    return page;
            }
        }
    }

    /// <summary>
    /// Traces an error with its exception.
    /// </summary>
    public static void Trace(this Application application, string message, Exception ex = null, object sender = null,
        [CallerMemberName] string memberName = null)
        => GetTracer(application)?.Trace("Error", message, Describe(ex?.ToString(), sender, memberName));

    /// <summary>
    /// Traces a message of the <paramref name="category"/> severity (such as "Debug" or "Performance").
    /// </summary>
    public static void Trace(this Application application, string category, string message, string extendedInfo = null,
        object caller = null, [CallerMemberName] string memberName = null)
        => GetTracer(application)?.Trace(category, message, Describe(extendedInfo, caller, memberName));

    /// <summary>
    /// Traces an exception with the <paramref name="category"/> severity.
    /// </summary>
    public static void Trace(this Application application, string category, string message, Exception ex,
        object caller = null, [CallerMemberName] string memberName = null)
        => GetTracer(application)?.Trace(category, message, Describe(ex?.ToString(), caller, memberName));

    /// <summary>
    /// Traces an exception with the <paramref name="level"/> severity.
    /// </summary>
    public static void Trace(this Application application, SeverityLevel level, string message, Exception ex,
        object caller = null, [CallerMemberName] string memberName = null)
        => application.Trace(level.ToString(), message, ex, caller, memberName);

    private static IDiagnosticTracer GetTracer(Application application) => (application as IDiagnosticHost)?.DiagnosticTracer;

    private static string Describe(string details, object caller, string memberName)
    {
        var source = caller == null ? memberName : $"{(caller as string ?? caller.GetType().Name)}.{memberName}";
        return string.IsNullOrEmpty(source) ? details ?? string.Empty : $"{details}{Environment.NewLine}[{source}]";
    }
}
