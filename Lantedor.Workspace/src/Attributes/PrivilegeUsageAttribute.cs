namespace Lantedor.Workspace.Attributes;

/// <summary>
/// Declares the privileges a class checks, so the sign-in token is requested with them.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
public sealed class PrivilegeUsageAttribute : Attribute
{
    public PrivilegeUsageAttribute(params string[] privileges)
    {
        Privileges = privileges.Select(privilege => new Guid(privilege)).ToArray();
    }

    /// <summary>
    /// Gets the privileges used.
    /// </summary>
    public IReadOnlyList<Guid> Privileges { get; }
}
