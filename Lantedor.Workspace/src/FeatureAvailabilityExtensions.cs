using System.Reflection;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Workspace.Attributes;

namespace Lantedor.Workspace;

/// <summary>
/// Tells whether a type marked with <see cref="FeatureAvailabilityAttribute"/>s may be used with
/// the connected server.
/// </summary>
public static class FeatureAvailabilityExtensions
{
    /// <summary>
    /// Gets whether every feature the type's <see cref="FeatureAvailabilityAttribute"/>s name is
    /// enabled on the server; a type without them is always supported.
    /// </summary>
    public static bool IsSupported(this Type type, IWorkspaceSecurityCenterClient client)
        => type.GetCustomAttributes<FeatureAvailabilityAttribute>()
               .All(attribute => client?.FeatureManager?.IsEnabled(attribute.FeatureId) == true);
}
