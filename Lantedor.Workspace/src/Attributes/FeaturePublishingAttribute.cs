namespace Lantedor.Workspace.Attributes;

/// <summary>
/// Names the <see cref="FeaturePublisherBase"/> whose features a module registers on the server
/// before the availability of its features is checked.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class FeaturePublishingAttribute : Attribute
{
    public FeaturePublishingAttribute(Type publisherType)
    {
        PublisherType = publisherType;
    }

    /// <summary>
    /// Gets the publisher type; it derives from <see cref="FeaturePublisherBase"/> and has a
    /// parameterless constructor.
    /// </summary>
    public Type PublisherType { get; }
}
