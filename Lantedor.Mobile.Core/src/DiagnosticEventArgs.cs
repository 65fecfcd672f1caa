namespace Lantedor.Mobile.Core;

/// <summary>
/// Carries a diagnostic just traced.
/// </summary>
public sealed class DiagnosticEventArgs : EventArgs
{
    public DiagnosticEventArgs(DiagnosticData diagnosticData)
    {
        DiagnosticData = diagnosticData;
    }

    public DiagnosticData DiagnosticData { get; }
}
