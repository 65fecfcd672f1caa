namespace Lantedor.Workspace.Attributes;

/// <summary>
/// Ties an enumeration value to the privilege the user needs for it.
/// </summary>
[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
public sealed class PrivilegeAttribute : Attribute
{
    public PrivilegeAttribute(string privilege)
    {
        Privilege = new Guid(privilege);
    }

    /// <summary>
    /// Gets the privilege.
    /// </summary>
    public Guid Privilege { get; }
}
