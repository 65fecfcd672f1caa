namespace Lantedor.Mobile.Core;

/// <summary>
/// Owns a diagnostic tracer.
/// </summary>
public interface IDiagnosticHost
{
    IDiagnosticTracer DiagnosticTracer { get; }
}
