namespace Lantedor.Workspace.Attributes;

/// <summary>
/// Marks a module or a page that is available only when the feature <see cref="FeatureId"/> is
/// enabled on the connected server.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
public sealed class FeatureAvailabilityAttribute : Attribute
{
    public FeatureAvailabilityAttribute(string featureId)
    {
        FeatureId = new Guid(featureId);
    }

    /// <summary>
    /// Gets the feature that must be enabled.
    /// </summary>
    public Guid FeatureId { get; }
}
