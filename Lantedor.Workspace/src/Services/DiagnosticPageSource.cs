namespace Lantedor.Workspace.Services;

/// <summary>
/// The screen the insights are gathered for.
/// </summary>
public enum DiagnosticPageSource
{
    /// <summary>
    /// A feedback: only the insights of the providers.
    /// </summary>
    General,

    /// <summary>
    /// A diagnostics export: the insights, the filter, the network test and the diagnostics.
    /// </summary>
    Export,
}
