using System;

namespace Lantedor.Client.Attributes;

/// <summary>
///  If an assembly has this attribute set, it can be linked in a parent/child relationship with the assembly specified in the name.
/// </summary>
[AttributeUsage(AttributeTargets.Assembly)]
public sealed class ParentAssemblyAttribute : Attribute
{
    #region Properties

    /// <summary>
    /// Name must be the parent's simple assembly name, without version or culture parts.
    /// </summary>
    public string Name { get; }

    #endregion

    public ParentAssemblyAttribute(string name)
    {
        Name = name;
    }
}
