namespace Lantedor.Mobile.Core.Log;

/// <summary>
/// Severity of a traced diagnostic.
/// </summary>
public enum SeverityLevel
{
    Warning,
}
