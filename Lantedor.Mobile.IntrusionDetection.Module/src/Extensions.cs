namespace Lantedor.Mobile.IntrusionDetection;

using global::Lantedor.Mobile.IntrusionDetection.Enumerations;
using global::Lantedor.Workspace.RestWrappers.Entities;

/// <summary>
/// A null area or a scope other than Master or Perimeter yields false from both methods, so callers
/// never need a separate null or scope check before offering an arming option.
/// </summary>
public static class Extensions
{
    /// <summary>
    /// Return true if area has scope capability for delayed arming.
    /// </summary>
    public static bool CanDelayArm(this IntrusionAreaEntityWrapper area, ArmingScopeId scope) => area is not null && scope switch
        {
            ArmingScopeId.Master => area.HasDelayedMasterArmCapability,
            ArmingScopeId.Perimeter => area.HasDelayedPerimeterArmCapability,
            _ => false,
        };

    /// <summary>
    /// Return true if area has scope capability for instant arming.
    /// </summary>
    public static bool CanInstantArm(this IntrusionAreaEntityWrapper area, ArmingScopeId scope) => area is not null && scope switch
        {
            ArmingScopeId.Master => area.HasInstantMasterArmCapability,
            ArmingScopeId.Perimeter => area.HasInstantPerimeterArmCapability,
            _ => false,
        };
}
