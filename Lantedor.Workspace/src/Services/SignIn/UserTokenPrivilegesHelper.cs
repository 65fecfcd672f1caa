using System.Reflection;
using Lantedor.Workspace.Attributes;

namespace Lantedor.Workspace.Services.SignIn;

/// <summary>
/// Collects the privileges named by the <see cref="PrivilegeUsageAttribute"/>s of the
/// application's assemblies, so the token carries every privilege the screens check.
/// </summary>
public sealed class UserTokenPrivilegesHelper : IUserTokenPrivilegesHelper
{
    private const string ApplicationAssemblyPrefix = "Lantedor.";

    /// <inheritdoc />
    public IReadOnlyCollection<Guid> GetRequestedPrivileges()
    {
        return AppDomain.CurrentDomain.GetAssemblies()
            .Where(assembly => assembly.GetName().Name?.StartsWith(ApplicationAssemblyPrefix, StringComparison.Ordinal) == true)
            .SelectMany(TypesOf)
            .SelectMany(type => type.GetCustomAttributes<PrivilegeUsageAttribute>(false))
            .SelectMany(attribute => attribute.Privileges)
            .Distinct()
            .ToList();
    }

    private static IEnumerable<Type> TypesOf(Assembly assembly)
    {
        try
        {
            return assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            return exception.Types.Where(type => type != null);
        }
    }
}
