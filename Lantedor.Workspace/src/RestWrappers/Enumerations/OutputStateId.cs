using Lantedor.Mobile.Core.Attributes;
namespace Lantedor.Workspace.RestWrappers.Enumerations;

/// <summary>
/// The state of an output, named as Security Center reports it.
/// </summary>
public enum OutputStateId
{
    /// <summary>Off.</summary>
    [Text("STE_LABEL_OUTPUT_STATE_INACTIVE", true)]
    [StateColor(1, "#FF43A047")]
    Off,

    /// <summary>Active.</summary>
    [Text("STE_LABEL_OUTPUT_STATE_ACTIVE", true)]
    [StateColor(2, "#FFE53935")]
    Active,
}
