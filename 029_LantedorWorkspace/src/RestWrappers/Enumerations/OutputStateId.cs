namespace Lantedor.Workspace.RestWrappers.Enumerations;

/// <summary>
/// The state of an output, named as Security Center reports it.
/// </summary>
public enum OutputStateId
{
    /// <summary>Off.</summary>
    [StateColor(1, "#FF43A047")]
    Off,

    /// <summary>Active.</summary>
    [StateColor(2, "#FFE53935")]
    Active,
}
