using Lantedor.Sdk.Rest.Client.Role.Config;

namespace Lantedor.Workspace.Attributes;

/// <summary>
/// The features a module publishes to the server.
/// </summary>
public abstract class FeaturePublisherBase
{
    /// <summary>
    /// Gets the descriptors of the published features.
    /// </summary>
    public abstract List<FeatureDescriptor> FeatureDescriptors { get; }
}
