namespace Lantedor.Workspace.RestWrappers.Enumerations;

/// <summary>
/// Whether an input is bypassed, named as Security Center reports it.
/// </summary>
public enum BypassStateId
{
    /// <summary>Not bypassed.</summary>
    [StateColor(1)]
    NotBypassed,

    /// <summary>Bypassed.</summary>
    [StateColor(2, "#FF9E9E9E")]
    Bypassed,
}
