namespace Lantedor.Client;

/// <summary>
/// A feature flag that can be used to control client and plugins behaviors.
/// </summary>
/// <param name="Id">The identifier of the feature flag.</param>
public sealed record FeatureFlag(string Id);
