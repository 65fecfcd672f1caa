namespace Lantedor.Workspace.Attributes;

/// <summary>
/// Marks a module that is loaded only when the licence of the connected server has the option
/// <see cref="LicenseOption"/>; the option is the name of a licence flag of the server's licence
/// details (for example "VideoEnabled").
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
public sealed class LicensableAttribute : Attribute
{
    public LicensableAttribute(string licenseOption)
    {
        LicenseOption = licenseOption;
    }

    /// <summary>
    /// Gets the licence option the module needs.
    /// </summary>
    public string LicenseOption { get; }
}
