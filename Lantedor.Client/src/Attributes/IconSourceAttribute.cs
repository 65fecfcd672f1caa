/*
 * Attribute that stores an icon source name, given at construction and settable afterwards.
 */
using System;

namespace Lantedor.Client.Attributes;

public class IconSourceAttribute : Attribute
{
    #region Properties

    public string Name { get; set; }

    #endregion

    public IconSourceAttribute(string name)
    {
        Name = name;
    }
}
