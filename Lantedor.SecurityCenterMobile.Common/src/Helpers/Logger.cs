using Lantedor.Mobile.Core;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Events;

namespace Lantedor.SecurityCenterMobile.Common.Helpers;

/// <summary>
/// Used to log message to for the native module.
/// </summary>
public static class Logger
{
    /// <summary>
    /// Used to trace message that will be logged.
    /// </summary>
    /// <param name="sender">The trace sender</param>
    /// <param name="logSeverity">The log severity</param>
    /// <param name="message">The message</param>
    /// <param name="details">The details</param>
    public static void Trace(object sender, string logSeverity, string message, string details)
    {
        // The sender argument is ignored and the source is always "Unknown"; nothing is logged
        // when no event is resolved.
        InstanceResolver.Resolve<TraceFromNativeRequestedEvent>()?.Publish(new DiagnosticEventArgs(new DiagnosticData("Unknown", logSeverity, message, details)), false);
    }
}
