namespace Lantedor.Mobile.Core.Events
{
    /// <summary>
    /// Published by the platform's native code with a diagnostic to add to the application's
    /// diagnostics.
    /// </summary>
    public sealed class TraceFromNativeRequestedEvent : BroadcastEvent<DiagnosticEventArgs>
    {
    }
}
