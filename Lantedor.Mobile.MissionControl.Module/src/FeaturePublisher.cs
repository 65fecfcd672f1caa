using Lantedor.Sdk.Rest.Client.Role.Config;
using Lantedor.Workspace.Attributes;

namespace Lantedor.Mobile.MissionControl;

/// <summary>
/// Defines the features from the Mission Control module.
/// </summary>
public sealed class FeaturePublisher : FeaturePublisherBase
{
    /// <summary>
    /// Main feature gating the Mission Control module (see the module's FeatureAvailability).
    /// </summary>
    public const string MainFeatureId = "{43de187a-5861-4eeb-b0f3-099192ba0e1b}";

    /// <inheritdoc/>
    public override List<FeatureDescriptor> FeatureDescriptors =>
    [
        new FeatureDescriptor(new Guid(MainFeatureId), new Version(1, 0, 0, 0), "Mission Control", "This feature enables Mission Control incidents support.")
        {
            // Incidents are a released feature: on unless the server turns it off. The module
            // still needs the Mission Control role and the user's privileges to load.
            EnabledByDefault = true,
            GeneralAvailability = true
        },
    ];
}
