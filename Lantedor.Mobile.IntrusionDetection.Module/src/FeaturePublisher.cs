namespace Lantedor.Mobile.IntrusionDetection;

using global::Lantedor.Mobile.Interface.Configuration;
using global::Lantedor.Workspace.Attributes;
using List = System.Collections.Generic.List<Sdk.Rest.Client.Role.Config.FeatureDescriptor>;

/// <summary>
/// The feature publisher for Intrusion Detection
/// </summary>
public sealed class FeaturePublisher : FeaturePublisherBase
{
    /// <summary>
    /// Class constructor
    /// </summary>
    public FeaturePublisher()
    {
    }

    /// <summary>
    /// Gets the list of feature descriptors
    /// </summary>
    public override List FeatureDescriptors =>
    [
        new(
            id: KnownFeatures.IntrusionDetectionId,
            version: new Version(major: 1, minor: 0, build: 0, revision: 0),
            name: "Intrusion Detection",
            description: "This feature enables Intrusion Detection support.")
        {
            // The feature starts off and is not generally available; both flags go in the
            // published descriptor, so changing them alters what is offered to every deployment
            // that reads it.
            EnabledByDefault = false,
            GeneralAvailability = false
        },
    ];

    /// <summary>
    /// Gets the feature identifier
    /// </summary>
    public const string MainFeatureIdString = "{F6314195-56FA-43A7-AE0E-375FCCC1172D}";
}
