using Lantedor.Mobile.Core.Attributes;
namespace Lantedor.Workspace.RestWrappers.Enumerations;

/// <summary>
/// The state of an input, named as Security Center reports it.
/// </summary>
public enum InputStateId
{
    /// <summary>The state is not known.</summary>
    [StateColor(0)]
    NotDefined,

    /// <summary>Normal.</summary>
    [Text("STE_LABEL_NORMAL", true)]
    [StateColor(1, "#FF43A047")]
    Normal,

    /// <summary>Active.</summary>
    [Text("STE_LABEL_ACTIVE", true)]
    [StateColor(2, "#FFE53935")]
    ActiveNoMask,

    /// <summary>In trouble and active.</summary>
    [Text("STE_LABEL_TROUBLE", true)]
    [StateColor(3, "#FFFB8C00")]
    TroubleActive,

    /// <summary>In trouble, otherwise normal.</summary>
    [Text("STE_LABEL_TROUBLE", true)]
    [StateColor(4, "#FFFB8C00")]
    TroubleNormal,

    /// <summary>In trouble, active and masked.</summary>
    [Text("STE_LABEL_TROUBLE", true)]
    [StateColor(5, "#FFFB8C00")]
    TroubleActiveMasked,

    /// <summary>Unavailable.</summary>
    [Text("STE_LABEL_UNAVAILABLE", true)]
    [StateColor(6, "#FF9E9E9E")]
    Unavailable,
}
